/*
 * Reads a GEDCOM file line by line into public collections of individuals, families, sources,
 * notes and related records, reporting status, progress, errors and debug text through the
 * StatusMessage event. The full constructor copies limits and display strings from the project
 * settings and can load a tag-to-text table from the user path. ProcessGedComFile rebuilds the
 * collections and passes each non-blank line to ProcessGedData. After the read it can mark missing
 * spouses and flag private records. Setting Cancel stops the run between lines or between those
 * steps, and a cancelled run returns false with the main collections set to null.
 */
namespace UGed
{
	using System;
	using System.IO;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;

	using ugvbtools;
	using UncleGED.Collections;
	using UncleGED.Utils;
	using UncleGED.Documentation;

public	partial class GedReader
	{
		/// <summary>
		/// Selector values passed to GetFilePart. ProcessGedComFile uses the filename and extension
		/// selectors to build the short file name.
		/// </summary>
		private const short GET_DRIVE		= 0;
		private const short GET_DIRECTORY	= 1;
		private const short GET_FILENAME	= 2;
		private const short GET_EXTENSION	= 3;
		const string Privacy = "[private]";

		// The event that is fired when a status message is available
		public event StatusMessageEventHandler StatusMessage;

		private bool			_didCancel;
		private string			_sFile;
		private bool			_bStart;
		private	HtmlHelp		_HtmlHelp = new HtmlHelp();
		private	StringFunctions		sf = new StringFunctions();
		private	string			_srcTarget = "_self";
		public	Individuals		MyIndividuals;
		public	Children		MyChildren;
		public	Families		MyFamilies;
		public	Sources			MySources;
		public	Notes			MyNotes;
		public	Surnames		MySurnames;
		public	Gendices		MyGendices;
		public	GedcomFileInfo	MyFileInfo;
		public TimeLineEntries	MyTimeLineEntries;
		public Locations		MyLocations;
		public Occupations		MyOccupations;
		public IndiLines		myIndiLines;

		private SortedList<string, string>	_slTagToText = new SortedList<string, string>();
		private DateTime					_newDate = new DateTime();
		private string						_pinfoBorn = "";
		private string						_pinfoDied = "";
		private string						_pinfoMarried = "";
		private string						_pext = ".htm";
		private	UGedProject					m_cfg;
		private LocalApplication			localSettings;
		private LifeEvent.EventTypes		EventType;
		private RecordTypes					RecType;
		private string						_xrefid;
		private string						_prevsrcid = "";
		private string						_prevtag;
		private string						_tag2;
		private string						_tag1;
		private int							_currevent;
		private string						_filesrc;
		private string						_taglevel1;
		private bool						_isevent;
		private int							_lineNumber;
		/// <summary>
		/// These defaults stay in force for the two lighter constructors. The full constructor
		/// overwrites most of them from the project, but not _MaxBaptismAge, _MaxBurialElapsed or
		/// _MinAllowedYear.
		/// </summary>
		private	int							_MaxLivingAge		= 75;
		private int							_MaxBaptismAge		= 10;
		private int							_MaxBurialElapsed	= 1;
		private int							_MinMarrAge			= 20;
		private int							_MinChildBirth		= 20;
		private int							_MaxChildBirth		= 50;
		private int							_AboutEquals		= 2;
		private int							_MaxAgeDifference	= 10;
		private int							_MaxIterations		= 5;
		private int							_MinAllowedYear		= 0;
		private string						_cssFile;

		//----------------------------------------------------
		// Used by classes that fire a message.
		//----------------------------------------------------
		private void FireStatusMessage(string message)
		{
			// With no subscribers, nothing is raised and the message is dropped. The same guard
			// appears in each Fire method.
			if (StatusMessage != null)
			{
				StatusMessageArgs args = new StatusMessageArgs(message, 0, 0, false);
				StatusMessage(this, args);
			}
		}

		//----------------------------------------------------
		// Used by classes that fire an error message.
		//----------------------------------------------------
		private void FireErrorMessage(string message)
		{
			if (StatusMessage != null)
			{
				// The only difference from FireStatusMessage is the trailing true argument to
				// StatusMessageArgs.
				StatusMessageArgs args = new StatusMessageArgs(message, 0, 0, false, true);
				StatusMessage(this, args);
			}
		}

		//----------------------------------------------------
		// Used by classes that fire a debug message.
		//----------------------------------------------------
		private void FireDebugMessage(string message)
		{
			if (StatusMessage != null)
			{
				StatusMessageArgs args = new StatusMessageArgs(message, true);
				StatusMessage(this, args);
			}
		}

		//----------------------------------------------------
		// Used by classes that fire a progress update message.
		//----------------------------------------------------
		private void FireProgressMessage(string message, long cntTotal, long counter)
		{
			if (StatusMessage != null)
			{
				// The total and the counter let a subscriber show a proportion, such as 4096 of
				// 8192 bytes.
				StatusMessageArgs args = new StatusMessageArgs(message, cntTotal, counter, true);
				StatusMessage(this, args);
			}
		}

		//----------------------------------------------------
		// Used to cancel a long running process
		//----------------------------------------------------
		public bool Cancel
		{
			// This property is write-only. ProcessGedComFile checks the flag before each line and
			// between its closing steps, and clears it at the end of every run that gets past
			// opening the file.
			set { _didCancel = value; }
		}

		//----------------------------------------------------
		// Class Construction
		//----------------------------------------------------
		public GedReader(UGedProject ConfigSettings, LocalApplication LocalSettings, string FileName)
		{
			localSettings	= LocalSettings;
			m_cfg	= ConfigSettings;
			_sFile	= FileName;

			// _HtmlHelp already has a value from its field initialiser. This line gives it a fresh
			// instance when HTML compiling is on.
			if (m_cfg.DoCompileHtml)
			{
				_HtmlHelp = new HtmlHelp();
			}
			SetPersonInfoStrings();
			if (m_cfg.UseTagToText)
			{
				GetTagText();
			}
			_MaxChildBirth = m_cfg.MaxChildBirth;
			_MaxAgeDifference = m_cfg.MaxAgeDifference;
			_MaxLivingAge = m_cfg.MaxLivingAge;
			_MinChildBirth = m_cfg.MinChildBirth;
			_MinMarrAge = m_cfg.MinMarrAge;
			_AboutEquals = m_cfg.AboutEquals;
			_MaxIterations = m_cfg.MaxIterations;
			// Only 0 and 1 are mapped. Any other value leaves the ".htm" default.
			if (m_cfg.PageFileExtension == 0)
				_pext = ".html";
			if (m_cfg.PageFileExtension == 1)
				_pext = ".htm";
		}
		public GedReader(string FileName)
		{
			// This constructor and the parameterless one skip SetPersonInfoStrings, GetTagText and
			// the limit copying. Their born, died and married labels stay empty, and Privacy is
			// off, so MarkAsPrivate never runs.
			localSettings	= new LocalApplication();
			m_cfg	= new UGedProject();
			m_cfg.Privacy = false;
			_sFile	= FileName;
		}
		public GedReader()
		{
			localSettings = new LocalApplication();
			m_cfg = new UGedProject();
			m_cfg.Privacy = false;
			_sFile = "";
		}

		//----------------------------------------------------
		// Load TagText file & fill sorted list
		// - This table is loaded and the GEDCOM tags are set
		// to the "Tag Description" before the person or source
		// object is added to the array.
		//----------------------------------------------------
		private void GetTagText()
		{
			_slTagToText = new SortedList<string, string>();
			// Only the first character of "=" is used to split. The limit of 2 means "BIRT=Born=x"
			// gives the key "BIRT" and the value "Born=x".
			string[] splitter = {"="};
			string[] parts = null;
			string sPathName;
			sPathName = VbTools.GetUserPath() + "\\tagtotext.txt";
			if (!File.Exists(sPathName))
			{
				FireStatusMessage("Error getting tag text. Setting UseTagToText to false");
				m_cfg.UseTagToText = false;
				return;
			}
			try
			{
				using (StreamReader sr = new StreamReader(sPathName, Encoding.UTF8))
				{
					string line;
					while((line = sr.ReadLine()) != null)
					{
						parts = line.Split(splitter[0].ToCharArray(), 2);
						try
						{
							// A line with no "=" has no parts[1], and a repeated key makes Add
							// throw. Either error is reported, and reading goes on with the next
							// line.
							_slTagToText.Add(parts[0], parts[1]);
						}
						catch (Exception e)
						{
							FireStatusMessage("Error getting tag text : " + e.Message);
						}
					}
				}
			}
			catch (Exception e)
			{
				// This catch handles failures outside the per-line catch, such as the file failing
				// to open. Any entries loaded before the failure stay in the list, but the feature
				// is turned off.
				FireStatusMessage("Error getting tag text. Setting UseTagToText to false (" + e.Message + ")");
				m_cfg.UseTagToText = false;
			}
		}

		//----------------------------------------------------
		// Set the born, died and married abbreviations.
		//----------------------------------------------------
		private void SetPersonInfoStrings()
		{
			_pinfoBorn = m_cfg.PersonPages.BornString;
			// An empty setting falls back to "b.". The keyword "deg" becomes the HTML degree-sign
			// entity, and "times" does the same for married with the multiplication sign.
			if (_pinfoBorn == "")
				_pinfoBorn = "b.";
			if (_pinfoBorn == "deg")
				_pinfoBorn = "&deg;";
			_pinfoDied = m_cfg.PersonPages.DiedString;
			if (_pinfoDied == "")
				_pinfoDied = "d.";
			_pinfoMarried = m_cfg.PersonPages.MarriedString;
			if (_pinfoMarried == "")
				_pinfoMarried = "m.";
			if (_pinfoMarried == "times")
				_pinfoMarried = "&times;";
		}
		
		//-----------------------------------------------------------------------
		// This is the main loop for the process. Each line is fed to the
		// parser one at a time to process the GEDCOM records.
		//-----------------------------------------------------------------------
		public bool ProcessGedComFile(string sTheFile, bool bFullProcess)
		{
			// Every run starts from fresh collections, so results from an earlier run are lost.
			// MyGendices is not reset here.
			_didCancel		= false;
			MyIndividuals	= new Individuals();
			MyChildren		= new Children();
			MyFamilies		= new Families();
			MySources		= new Sources();
			MyNotes			= new Notes();
			MySurnames		= new Surnames();
			MyFileInfo		= new GedcomFileInfo();
			MyTimeLineEntries = new TimeLineEntries();
			MyLocations		= new Locations();
			MyOccupations	= new Occupations();
			myIndiLines		= new IndiLines();

			string			sPath;
			sPath = sTheFile;
			// m_cfg.FileSource gets the name with its extension, without the drive or directory.
			_sFile = GetFilePart(sTheFile, GET_FILENAME) + GetFilePart(sTheFile, GET_EXTENSION);
			m_cfg.FileSource = _sFile;
			FireStatusMessage("Reading " + sPath + "...");

			long			fl;
			long			linesRead = 0;

			FileStream		fs;
			StreamReader	sr;
			try
			{
				fs = new FileStream(sPath, FileMode.Open, FileAccess.Read);
				sr = new StreamReader(fs, Encoding.UTF8);
				fl = fs.Length;
				FireStatusMessage("The file size is: " + fl.ToString() + " bytes");
			}
			catch (Exception e)
			{
				FireStatusMessage("Error in ProcessGedComFile : " + e.Message);
				// An open failure returns false before the collections are cleared. They stay as
				// the empty ones created above.
				return false;
			}

			bool bCancelled = false;
			string sLine;
			while((sLine = sr.ReadLine()) != null)
			{
				// Cancelling is seen only between lines, so a line already in ProcessGedData
				// finishes first.
				if (_didCancel)
				{
					bCancelled = true;
					break;
				}
				// Blank or whitespace-only lines are skipped, but progress is still updated for
				// them.
				if (sLine.Trim().Length > 0)
				{
					try
					{
						ProcessGedData(sLine);
					}
					catch (Exception e)
					{
						// A failure in one line is reported, and the loop goes on with the next
						// line instead of ending the run.
						FireStatusMessage("Error while reading GEDCOM file: " + e.Message);
					}
				}
				// The running total is the bytes read so far, as fl is the file length in bytes.
				long lastRead = linesRead;
				// StreamReader reads ahead in buffers, so Position moves in buffer-sized steps
				// rather than per line. For example, a jump from 1950 to 2100 crosses the multiple
				// 2000 (1 vs 2) and fires once.
				linesRead = fs.Position;
				// Progress fires each time the total passes another multiple of 1000.
				if ((linesRead / 1000) != (lastRead / 1000))
				{
					FireProgressMessage(string.Format("Processed {0} out of {1} bytes...", linesRead, fl), fl, linesRead);
				}
			}
			// Closing the reader also closes the underlying FileStream.
			sr.Close();

			if (!bCancelled)
			{
				if (bFullProcess)
				{
					FireStatusMessage("Marking missing spouses...");
					// Family fixing runs only when bFullProcess is true. Privacy flagging does not
					// depend on it.
					FixFamiliesEach();
				}
				FireStatusMessage("File process complete!");

				// Cancel may be set while FixFamiliesEach or MarkAsPrivate runs. These checks send
				// the run to the clearing path below instead of reporting success.
				if (!_didCancel)
				{
					if (m_cfg.Privacy)
					{
						FireStatusMessage("Flagging private records...");
						MarkAsPrivate();
					}
					if (!_didCancel)
					{
						// _bStart is set to true on both the success path and the cancel path.
						_bStart = true;
						_didCancel = false;
						return true;
					}
				}
			}

			// Reached only after a cancel. It returns false, and the main collections are set to
			// null.
			_sFile = "";
			_didCancel = false;
			// Only these six collections are cleared. MyFileInfo, the timeline, locations,
			// occupations and myIndiLines keep whatever the cancelled run left in them.
			MyIndividuals = null;
			MyChildren = null;
			MyFamilies = null;
			MySources = null;
			MyNotes = null;
			MySurnames = null;
			_bStart = true;
			return false;
		}
	}
}
