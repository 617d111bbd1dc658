/*
 * Turns the loaded genealogy collections into a set of HTML pages. SaveAsHTM runs the page
 * builders in a fixed order and checks _didCancel after each stage. When help compilation is
 * enabled, it also adds the pages to an HTML Help project and compiles that project at the end.
 * Ahnentafels and descendant outlines are built once for each starting person listed in the
 * configuration. GetAncestors and MakeDescendantOutline walk MyIndividuals, MyFamilies and
 * MyChildren recursively, gathering results in the shared _ancestors collection and
 * _sbDescendantOutline buffer, which their Start methods reset and then write out. Smaller helpers
 * cover name splitting, location punctuation, copying the CSS file and an RSS feed of recently
 * changed people.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.XPath;
using System.Reflection;
using System.Diagnostics;

using UncleGED.Collections;
using UncleGED.Documentation;
using UncleGED.Application;

namespace UncleGED
{
	public partial class GedReader
	{
		/// <summary>
		/// Splits a GEDCOM-style name on '/' characters. For example, "John /Smith/ Jr." splits
		/// into "John ", "Smith" and " Jr.", giving forenames "John", surname "Smith" and suffix
		/// "Jr.". Text after a third slash is ignored.
		/// </summary>
		private void ExtractName(string data, ref string foreNames, ref string surName, ref string suffix) 
		{
			// An empty name clears all three outputs, so the caller never keeps values left over
			// from a previous person.
			if (data.Length == 0)
			{
				foreNames = "";
				surName = "";
				suffix = "";
				return;
			}

			char [] sep = new char [] { '/' };
			string [] words = new string [0];
			words = data.Split(sep);
			// A name with no slash is taken as a bare surname. For example, "Smith" gives surname
			// "Smith" with empty forenames.
			if (words.Length == 1) 
			{
				foreNames = "";
				surName = words[0].Trim();
				suffix = "";
			}
			if (words.Length == 2) 
			{
				foreNames = words[0].Trim();
				surName = words[1].Trim();
				suffix = "";
			}
			if (words.Length > 2) 
			{
				foreNames = words[0].Trim();
				surName = words[1].Trim();
				// Commas are removed from the suffix, so "John /Smith/, Jr" gives the suffix "Jr"
				// rather than ", Jr".
				suffix = words[2].Replace(",","").Trim();
			}
		}

		/// <summary>
		/// Removes any run of ':', ';', ',', '.' and spaces from the end of a place string. For
		/// example, "London, ;" becomes "London".
		/// </summary>
		public string StripLocTrailingPunc(string data) 
		{
			string strdata = data;
			char [] trimChars = new char [] {':', ';', ',', '.', ' '};
			if (data.Length == 0) 
			{
				// nothing to trim
				return data;
			}
			strdata = data.TrimEnd(trimChars);
			return strdata;
		}

		/// <summary>
		/// Mirror of StripLocTrailingPunc for the front of the string. For example, ", ;Paris"
		/// becomes "Paris".
		/// </summary>
		public string StripLocLeadingPunc(string data) 
		{
			string strdata = data;
			char [] trimChars = new char [] {':', ';', ',', '.', ' '};
			if (data.Length == 0) 
			{
				// nothing to trim
				return data;
			}
			strdata = data.TrimStart(trimChars);
			return strdata;
		}

		/// <summary>
		/// Main entry point for writing the site. Any exception stops the remaining stages and is
		/// reported as a status message. The finally block always runs, whether the method ends by
		/// returning early, by cancel or by error.
		/// </summary>
		public void SaveAsHTM() 
		{
			// Tracks whether the help project and contents files are currently open, so that
			// finally knows whether it must close them.
			bool helpFilesOpen = false;
			try 
			{
				// A new Gendices collection is created at the start of each run when gendex output
				// is enabled.
				if (m_cfg.CreateGendexFile)
					MyGendices = new UncleGED.Collections.Gendices();

				// _srcTarget is set before any page is built, so source links open in the same
				// window or a new one according to the setting.
				if (m_cfg.SourcesInNewWindow == false) 
					_srcTarget = "_self";
				else
					_srcTarget = "_blank";

				FireStatusMessage("Writing HTML Pages...");
				_didCancel = false;

				// does the directory exist? any HTML files?
				string[] files = System.IO.Directory.GetFiles(m_cfg.HtmlPath , "*.htm*");
				// Existing HTML only triggers a warning and does not stop the run. If the
				// directory is missing, GetFiles throws and control goes to the catch below.
				if (files.Length > 0) 
				{
					FireStatusMessage("The directory " + m_cfg.HtmlPath + " contains HTML files. Some files may be overwritten.");
				} 

				// create the html help, if selected
				if (m_cfg.DoCompileHtml) 
				{
					// The help project is set up before any page builder runs, so each builder can
					// register its pages. helpFilesOpen becomes true only after both files have
					// opened.
					_HtmlHelp = new HtmlHelp();
					string htmlHelpCompilerPath =  m_cfg.HtmlHelpCompiler + "\\hhc.exe";
					_HtmlHelp.SetNewProject(m_cfg.HtmlPath , m_cfg.ProjectName, m_cfg.HtmlPath + "\\index" + _pext, htmlHelpCompilerPath);
					_HtmlHelp.OpenProjectFile();
					_HtmlHelp.OpenContentsFile();
					helpFilesOpen = true;
				}
						
				if (m_cfg.DoCompileHtml) 
				{
					// The index page is registered first, so it is the first entry in the help
					// contents.
					_HtmlHelp.AddFileToProject(m_cfg.HtmlPath + "\\index" + _pext);
					_HtmlHelp.AddFileToContents("Table Of Contents", m_cfg.HtmlPath + "\\index" + _pext);
				}

				// copy the css file into the help directory
				if (m_cfg.CSSOption == 2 && m_cfg.CSSFile.Length > 0) 
				{
					CopyCssFile();
				}


				// PageStyle 1 builds person pages, and any other value builds family pages. If the
				// builder returns false, the run ends here.
				if (m_cfg.PageStyle == 1) 
				{
					// traditional layout
					FireStatusMessage("Building Person Pages..");
					// After each stage, a set _didCancel skips every remaining stage. The finally
					// block then resets the flag and closes any open help files.
					if (BuildPersonPages() == false) return;
					if (_didCancel) return;
				}
				else
				{
					// view-source layout
					FireStatusMessage("Building Family Pages..");
					if (BuildFamilyPages() == false) return;
					if (_didCancel) return;
				}

				FireStatusMessage("Building Index Page...");
				BuildIndexEach();
				if (_didCancel) return;

				FireStatusMessage("Building Sources Page...");
				BuildBiblio();
				if (_didCancel) return;

				FireStatusMessage("Building Surname Page...");
				BuildSurnamePage();
				if (_didCancel) return;

				if (m_cfg.CreateStatsPage) 
				{
					FireStatusMessage("Building Stats Page...");
					BuildStatisticsPage();
					if (_didCancel) return;
				}

				if (m_cfg.CreateGendexFile) 
				{
					FireStatusMessage("Building Gendex file...");
					BuildGendexFile();
					if (_didCancel) return;
				}

				if (m_cfg.CreateChronoPage) 
				{
					FireStatusMessage("Building Chronology Page...");
					BuildTimeLinePage();
					if (_didCancel) return;
				}

				if (m_cfg.CreateLocPage) 
				{
					FireStatusMessage("Building Locations Page...");
					BuildLocationsReport();
					if (_didCancel) return;
				}

				if (m_cfg.CreateOccupationsPage) 
				{
					FireStatusMessage("Building Occupations Page...");
					BuildOccupationsReport();
					if (_didCancel) return;
				}

				if (m_cfg.CreateRssFeed) 
				{
					FireStatusMessage("Building RSS feed...");
					BuildRssFeed();
					if (_didCancel) return;
				}

				if (m_cfg.DotlCreateDescendantOutline) 
				{
					FireStatusMessage("Building Descendant Outlines...");
					BuildDescendantOutlines();
					if (_didCancel) return;
				}

				if (m_cfg.AhnCreateAhnentafels) 
				{
					FireStatusMessage("Building Ahnentafels...");
					BuildAhnentafels();
					if (_didCancel) return;
				}

				// The table of contents is built after every optional builder. By this point the
				// ahnentafel and outline builders have already registered their pages in
				// MyAhnentafels and MyDescendantOutlines.
				BuildTableOfContents();
				if (_didCancel) return;

				_didCancel = false;
				FireStatusMessage("HTML files have been created in " + m_cfg.HtmlPath + ".");

				// if html help is selected, tell the user & compile it
				if (m_cfg.DoCompileHtml) 
				{
					string returnedMessage = "";
					FireStatusMessage("Please wait. Compiling help file to " + Utils.Tools.LongDirFix(_HtmlHelp.PathToCompiledHtmlFile(),30) + "..." );
					// helpFilesOpen is cleared before the files are closed here, so the finally
					// block does not close them a second time.
					helpFilesOpen = false;
					_HtmlHelp.CloseProjectFile();
					_HtmlHelp.CloseContentsFile();
					// The project files must be closed before compiling. A compile error comes
					// back as text in returnedMessage, not as an exception.
					_HtmlHelp.CompileProject(ref returnedMessage);
					if (returnedMessage.Length > 0) 
					{
						FireErrorMessage("Error compiling HTML: " + returnedMessage);
					}
				}
			}
			catch(Exception se) 
			{
				// The error is reported as a status message and not rethrown, so the caller gets
				// no exception from a failed run.
				FireStatusMessage("The following error occured in SaveAsHTML while processing the GEDCOM file:" + '\n' + "Error: " + se.ToString());
				_didCancel = false;	
			}
			finally
			{
				// Reset on every exit path so the next run does not start out cancelled. Help files
				// left open by a cancel or an error are closed.
				_didCancel = false;
				if (helpFilesOpen)
				{
					_HtmlHelp.CloseProjectFile();
					_HtmlHelp.CloseContentsFile();
				}
			}
		}
			
		/// <summary>
		/// Builds one ahnentafel page for each entry in the comma-separated AhnIndividuals list.
		/// </summary>
		void BuildAhnentafels() 
		{
			if (m_cfg.AhnIndividuals.Length == 0) 
			{
				// yikes! well, the user is an idiot then...
				FireStatusMessage("No individuals listed for ahnentafels. Unable to continue.");
				return;
			}

			// Valid generation counts are 1 to 25. An out-of-range value is replaced in the
			// configuration itself, so the replacement persists after this run.
			if (m_cfg.AhnNumGenerations < 1 || m_cfg.AhnNumGenerations > 25) 
			{
				FireStatusMessage("Invalid number of generations reverting to 10. Valid values are 1 to 25.");
				m_cfg.AhnNumGenerations = 25;
			}

			char [] sep = new char [] { ',' };
			string [] inds = new string [0];
			inds = m_cfg.AhnIndividuals.Split(sep);
			string StartId = "";
			for (int i = 0; i < inds.Length; i++) 
			{
				// A fresh Ancestors collection for each starting person keeps each page limited to
				// that person's own tree.
				this._ancestors = new Ancestors();
				// Config lists bare numbers, e.g. "12" becomes "@I12@". An empty entry, such as
				// one left by a trailing comma, is skipped.
				if (inds[i].Trim() == "") continue;
				StartId = "@I" + inds[i].Trim() + "@";
				StartAhnentafel(StartId);
			}
		}

		/// <summary>
		/// Writes one ahnentafel page. GetAncestors first fills _ancestors, and the entries are
		/// then printed grouped by generation number.
		/// </summary>
		void StartAhnentafel(string StartID) 
		{
			
			string AhnentafelPath;
			string ahnentafelLink;
			string q = "\"";  // double quote

			System.Text.StringBuilder page = new System.Text.StringBuilder();

			// Removes the '@' markers. For example, "@I12@" becomes "I12", which forms part of the
			// file name.
			string sid = StartID.Replace("@"," ").Trim();

			// With the default prefix "fam", the file is named "ahn_I12" plus _pext. With any
			// other prefix, for example "smith", it is named "smith_ahn_I12" plus _pext.
			if (m_cfg.FamFilePrefix == "fam") 
			{
				AhnentafelPath = m_cfg.HtmlPath + "\\ahn_" + sid + _pext;
				ahnentafelLink = "ahn_" + sid + _pext;
			}
			else
			{
				AhnentafelPath = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_ahn_" + sid + _pext;
				ahnentafelLink = m_cfg.FamFilePrefix + "_ahn_" + sid + _pext;
			}

			// open the file
			System.IO.FileStream fs = new System.IO.FileStream(AhnentafelPath, System.IO.FileMode.Create);
			System.IO.StreamWriter file = new System.IO.StreamWriter(fs);


			string dividingLine = "<hr size=\"1\" noshade=\"noshade\"/>";


			// init with a couple of things we will need later
			string topTitle = "";
			string personTitle = "";
			string ahnInfo = "";


			// mark down the title
			topTitle = "";

			// Builds the display name as Title, Forenames, Surname, then ", Suffix", skipping
			// empty parts. For example, Dr / John / Smith / Jr gives "Dr John Smith, Jr".
			if (MyIndividuals[StartID].Title.Length > 0) personTitle = MyIndividuals[StartID].Title + " ";

			if (MyIndividuals[StartID].Forenames.Length > 0) 
				personTitle = personTitle + MyIndividuals[StartID].Forenames + " ";
				
			if (MyIndividuals[StartID].Surname.Length > 0) personTitle += MyIndividuals[StartID].Surname;

			if (MyIndividuals[StartID].Suffix.Length > 0) personTitle = personTitle + ", " + MyIndividuals[StartID].Suffix;

			personTitle = personTitle.Trim();

			topTitle = "Ahnentafel for " + personTitle;
			// Registers the page title, link and start ID so that later stages can link to this
			// page.
			MyAhnentafels.Add(topTitle, ahnentafelLink, StartID);

			if (m_cfg.DoCompileHtml) 
			{
				_HtmlHelp.AddFileToProject(AhnentafelPath);
				_HtmlHelp.AddFileToContents(topTitle, AhnentafelPath);
			}

			// get the header sorted
			WriteHtmlHeader(file, topTitle);

			if (m_cfg.UseBanner == true) 
				file.WriteLine("<p align=" + q +"center" + q + "><img src=" + q + m_cfg.BannerFile + q + "></p>");


			// format and write the title to the top of the page
			file.WriteLine("<h1 align=\"center\">" + System.Security.SecurityElement.Escape(topTitle) + "</h1>");

			// get the menu line and hr
			file.WriteLine(GetMenu());
			file.WriteLine(dividingLine);

			// get the data
			GetAncestors(StartID, 1, 1);

			string genPage = "";
			string linkpage = "";
			string aSID = "";
			int iID;
			bool nonEmptyGen = false;

			// Each pass scans the whole collection for one generation number. Within a generation,
			// entries appear in the collection's enumeration order.
			for (int i = 1; i <= m_cfg.AhnNumGenerations; i ++) 
			{
				genPage = string.Format("<p style=\"text-align:center;\">Generation {0}</p>\r\n<p>", i);
				nonEmptyGen = false;

				foreach(Ancestor a in _ancestors) 
				{
					// check the number
					if (a.GenerationNumber == i) 
					{
						// we dont have an empty generation
						nonEmptyGen = true;
						// create the page content
						// get the name
						personTitle = "";
						if (MyIndividuals[a.PersonId].Title.Length > 0) personTitle = MyIndividuals[a.PersonId].Title + " ";

						if (MyIndividuals[a.PersonId].Forenames.Length > 0) 
							personTitle = personTitle + MyIndividuals[a.PersonId].Forenames + " ";
				
						if (MyIndividuals[a.PersonId].Surname.Length > 0) personTitle += MyIndividuals[a.PersonId].Surname;

						if (MyIndividuals[a.PersonId].Suffix.Length > 0)
							personTitle = personTitle + ", " + MyIndividuals[a.PersonId].Suffix;

						personTitle = personTitle.Trim();
						// get the birth and death dates
						ahnInfo = "";
						// decided to place gender here instead
						ahnInfo = string.Format("({0}) ", GetSexString(MyIndividuals[a.PersonId].Sex));

						if (MyIndividuals[a.PersonId].BirthDateText != "") 
						{
							ahnInfo = ahnInfo + string.Format(", {0} {1}", _pinfoBorn, System.Security.SecurityElement.Escape(MyIndividuals[a.PersonId].BirthDateText));
						}

						if (MyIndividuals[a.PersonId].DeathDateText != "") 
						{
							ahnInfo = ahnInfo + string.Format(", {0} {1}", _pinfoDied, System.Security.SecurityElement.Escape(MyIndividuals[a.PersonId].DeathDateText));
						}

						// get the link

						if (m_cfg.AhnSSLinks == true) 
						{
							aSID = a.PersonId.Replace("@"," ").Trim();
							aSID = aSID.Replace("I"," ").Trim();
							iID = Int32.Parse(aSID);
							linkpage = string.Format("<%=Page.PersonHREF({0})%>",iID);
						}
						else 
						{
							// the page link
							linkpage = MyIndividuals[a.PersonId].LinkPage;
						}

						// Each entry is written as the ahnentafel number, a non-breaking space,
						// the linked escaped name, then the sex and date details.
						genPage = genPage + string.Format("{0}.&nbsp;<a href=\"{1}\">{2}</a> - {3}<br/>\r\n",
							a.AncestorNumber, linkpage, System.Security.SecurityElement.Escape(personTitle), ahnInfo);
					}
				}

				// are we in an empty generation....
				if (nonEmptyGen == true) 
				{
					genPage = genPage + "\r\n</p>\r\n";

					// and append it to the file
					page.Append(genPage);
				}

			}	// end of loop

			file.WriteLine(page.ToString());
			WriteHtmlFooter(file);

			// destroy the file writer
			file.Close();
			fs.Close();
		}

		/// <summary>
		/// Adds this person to _ancestors and then recurses into both parents using ahnentafel
		/// numbering: father 2n, mother 2n+1. For example, person 1 has father 2 and mother 3, and
		/// father 2 has mother 5.
		/// </summary>
		void GetAncestors(string PersonId, int Generation, int AncestorNumber) 
		{
			Ancestor woof = new Ancestor();
			woof.PersonId = PersonId;
			woof.AncestorNumber = AncestorNumber;
			woof.GenerationNumber = Generation;

			_ancestors.Add(woof);

			int newGeneration = Generation + 1;
			// ancestor ID calculations
			int fnum = AncestorNumber * 2;
			int mnum = (AncestorNumber * 2) + 1;

 			string fatherId = "";
			string motherId = "";

			string debugMsg = string.Format("Person ID=:{0} Generation:={1} AncestorNumber:={2}", 
				PersonId, Generation, AncestorNumber);

			FireDebugMessage(debugMsg);

			// The key into MyChildren is FamilyID and ID concatenated. If the lookup fails, c is
			// set to null rather than letting the exception escape.
			string famcid = this.MyIndividuals[PersonId].FamilyID + MyIndividuals[PersonId].ID;
			UncleGED.Collections.Child c = null;
			try 
			{
				c = MyChildren[famcid];
			}
			catch
			{
				c = null;
			}

			// just wrap these calls
			if (c != null) 
			{
				try 
				{
					// A Husband of "?" marks a family with no father. Any failure in this lookup
					// is swallowed, which ends the father's branch.
					if (MyFamilies[c.FamilyID].Husband != "?") 
					{
						fatherId = MyIndividuals[MyFamilies[c.FamilyID].Husband].ID;
						GetAncestors(fatherId, newGeneration, fnum);
					}
				}
				catch 
				{
				}
			}
				
			try 
			{
				// The same applies on the mother's side. Any exception here, including one raised
				// when no child record was found, is swallowed, so that branch simply stops.
				if (MyFamilies[c.FamilyID].Wife != "?") 
				{
					motherId = MyIndividuals[MyFamilies[c.FamilyID].Wife].ID;
					GetAncestors(motherId, newGeneration, mnum);
				}
			}
			catch 
			{
			}
			c = null;
			
		}

		/// <summary>
		/// Builds one descendant outline page for each entry in the comma-separated DotlIndividuals
		/// list.
		/// </summary>
		void BuildDescendantOutlines() 
		{
			if (m_cfg.DotlIndividuals.Length == 0) 
			{
				// yikes! well, the user is an idiot then...
				FireStatusMessage("No individuals listed for descendant outlines. Unable to continue.");
				return;
			}

			// Numbering styles 0 to 2 and generation counts 1 to 15 are accepted. Out-of-range
			// values are replaced in the configuration.
			if (m_cfg.DotlNumberingStyle < 0  || m_cfg.DotlNumberingStyle > 2 ) 
			{
				FireStatusMessage("Invalid numbering style reverting to numbering style 0. Valid values are 0 to 2.");
				m_cfg.DotlNumberingStyle = 0;
			}
			if (m_cfg.DotlNumGenerations < 1 || m_cfg.DotlNumGenerations > 15) 
			{
				FireStatusMessage("Invalid number of generations reverting to 10. Valid values are 1 to 15.");
				m_cfg.DotlNumGenerations = 10;
			}

			char [] sep = new char [] { ',' };
			string [] inds = new string [0];
			inds = m_cfg.DotlIndividuals.Split(sep);
			string StartId = "";
			for (int i = 0; i < inds.Length; i++) 
			{
				StartId = "@I" + inds[i].Trim() + "@";
				StartOutline(StartId);
			}
		}

		/// <summary>
		/// Resets the shared outline buffer, recurses from the start person, then writes the buffer
		/// into the file. The file is named like the ahnentafel pages but uses "dotl".
		/// </summary>
		public void StartOutline(string StartID)
		{
			string OutlinePath;
			string outlineLink;
			string q = "\"";  // double quote

			this._sbDescendantOutline = new System.Text.StringBuilder();

			string sid = StartID.Replace("@"," ").Trim();

			if (m_cfg.FamFilePrefix == "fam") 
			{
				OutlinePath = m_cfg.HtmlPath + "\\dotl_" + sid + _pext;
				outlineLink = "dotl_" + sid + _pext;
			}
			else
			{
				OutlinePath = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_dotl_" + sid + _pext;
				outlineLink = m_cfg.FamFilePrefix + "_dotl_" + sid + _pext;
			}

			// open the file
			System.IO.FileStream fs = new System.IO.FileStream(OutlinePath, System.IO.FileMode.Create);
			System.IO.StreamWriter file = new System.IO.StreamWriter(fs);

			// init with a couple of things we will need later
			string topTitle = "";
			string personTitle = "";

			// mark down the title
			topTitle = "";

			if (MyIndividuals[StartID].Title.Length > 0) personTitle = MyIndividuals[StartID].Title + " ";

			if (MyIndividuals[StartID].Forenames.Length > 0) 
				personTitle = personTitle + MyIndividuals[StartID].Forenames + " ";
				
			if (MyIndividuals[StartID].Surname.Length > 0) personTitle += MyIndividuals[StartID].Surname;

			if (MyIndividuals[StartID].Suffix.Length > 0) personTitle = personTitle + ", " + MyIndividuals[StartID].Suffix;

			personTitle = personTitle.Trim();

			topTitle = "Descendant Outline for " + personTitle;
			MyDescendantOutlines.Add(topTitle, outlineLink, StartID);

			if (m_cfg.DoCompileHtml) 
			{
				_HtmlHelp.AddFileToProject(OutlinePath);
				_HtmlHelp.AddFileToContents(topTitle, OutlinePath);
			}

			// get the header sorted
			WriteHtmlHeader(file, topTitle);

			if (m_cfg.UseBanner == true) 
				file.WriteLine("<p align=" + q +"center" + q + "><img src=" + q + m_cfg.BannerFile + q + "></p>");


			// format and write the title to the top of the page
			file.WriteLine("<h1 align=\"center\">" + System.Security.SecurityElement.Escape(topTitle) + "</h1>");

			// get the menu line and hr
			file.WriteLine(GetMenu());
			file.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");


			// get the data
			MakeDescendantOutline(StartID, 0, "", 0);

			file.WriteLine(this._sbDescendantOutline.ToString());

			WriteHtmlFooter(file);

			// destroy the file writer
			file.Close();
			fs.Close();
		}
		
		/// <summary>
		/// Appends this person to _sbDescendantOutline and then recurses into each child. Levels 0
		/// to DotlNumGenerations are printed, so a cap of 10 yields up to 11 generations including
		/// the root.
		/// </summary>
		private void MakeDescendantOutline(string ID, int level, string parentItem, int item) 
		{

			// check the generations stop
			if (level > m_cfg.DotlNumGenerations) return;

			// create an indentation, this does not need anything but the level
			string indent = "";
			// Each level adds two non-breaking spaces of indentation. For example, level 3 gets
			// six.
			if (level > 0) 
			{
				for (int i = 0; i < level; i++) 
				{
					indent += "&nbsp;&nbsp;";
				}
			}

			// person name
			string personName = "";
			string personInfo = "";

			if (MyIndividuals[ID].Title.Length > 0) personName = MyIndividuals[ID].Title + " ";

			if (MyIndividuals[ID].Forenames.Length > 0) 
				personName = personName + MyIndividuals[ID].Forenames + " ";
				
			if (MyIndividuals[ID].Surname.Length > 0) personName += MyIndividuals[ID].Surname;

			if (MyIndividuals[ID].Suffix.Length > 0) personName = personName + ", " + MyIndividuals[ID].Suffix;

			personName = System.Security.SecurityElement.Escape(personName.Trim());
			
			// build the enumeration
			string number = "";
			if (parentItem.Length > 0) 
			{
				// The parent number is extended by this child's item. Under parent "1", child 2
				// becomes "1.2" in style 0 and "12" in styles 1 and 2. Child 10 becomes "1.10",
				// "1(10)" or "1A" respectively.
				switch(this.m_cfg.DotlNumberingStyle) 
				{
					case 0:
						parentItem = parentItem + "." + item.ToString();
						break;
					case 1:
						if (item > 9) 
							number = "(" + item.ToString() + ")";
						else
							number = item.ToString();

						parentItem = parentItem + number;
						break;
					case 2:
						if (item > 9) 
							number = GetModifiedHenryNumber(item);
						else
							number = item.ToString();

						parentItem = parentItem + number;
						break;
					default:
						break;
				}
			}
			else
			{
				// A child of the root (empty parent, item of at least 1) starts the number with
				// its own item, for example "1".
				if (item > 0) parentItem = item.ToString();
			}

			// decided to place gender here instead
			personInfo = string.Format("({0}) ", GetSexString(MyIndividuals[ID].Sex));

			if (MyIndividuals[ID].BirthDateText != "") 
			{
				personInfo = personInfo + string.Format(", {0} {1}", _pinfoBorn, System.Security.SecurityElement.Escape(MyIndividuals[ID].BirthDateText));
			}

			if (MyIndividuals[ID].DeathDateText != "") 
			{
				personInfo = personInfo + string.Format(", {0} {1}", _pinfoDied, System.Security.SecurityElement.Escape(MyIndividuals[ID].DeathDateText));
			}


			// write the person link
			string linkPage = "";

			if (m_cfg.DotlSSLinks == true) 
			{
				string sid = ID.Replace("@"," ").Trim();
				sid = sid.Replace("I"," ").Trim();
				int iid = Int32.Parse(sid);
				linkPage = string.Format("<%=Page.PersonHREF({0})%>",iid);
			}
			else 
			{
				// the page link
				linkPage = MyIndividuals[ID].LinkPage;
			}


			// write the outline
			
			if ((parentItem.Length != 0)) 
			{
				_sbDescendantOutline.Append(string.Format("<p>{0}<b>{1}</b> <a href=\"{2}\">{3}</a> - {4}</p>\r\n", indent, parentItem, linkPage, personName, personInfo));
			}
			else 
			{
				_sbDescendantOutline.Append(string.Format("<p>{0}<a href=\"{1}\">{2}</a> - {3}</p>\r\n",indent, linkPage, personName, personInfo));
			}

			// write everyone's kids, if any
			int kid = 0;
			for (int i = 0; i <= MyIndividuals[ID].FamList.Count -1;i++) 
			{
				if (MyFamilies[MyIndividuals[ID].FamList[i].FamId].HasChildren == true) 
				{
					// Each family with children triggers a full scan of MyChildren for entries
					// that carry that family's ID.
					foreach(UncleGED.Collections.Child c in MyChildren)
					{
						if (c.FamilyID == MyIndividuals[ID].FamList[i].FamId) 
						{
							kid++;
							MakeDescendantOutline(c.ChildID, level + 1, parentItem, kid);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps 10 to 35 onto the letters A to Z. Any other value returns an empty string, so such
		/// a child gets nothing appended to its number.
		/// </summary>
		private string GetModifiedHenryNumber(int item) 
		{
			// stop at z..
			string number = "";
			if (item == 10) number ="A";
			if (item == 11) number ="B";
			if (item == 12) number ="C";
			if (item == 13) number ="D";
			if (item == 14) number ="E";
			if (item == 15) number ="F";
			if (item == 16) number ="G";
			if (item == 17) number ="H";
			if (item == 18) number ="I";
			if (item == 19) number ="J";
			if (item == 20) number ="K";
			if (item == 21) number ="L";
			if (item == 22) number ="M";
			if (item == 23) number ="N";
			if (item == 24) number ="O";
			if (item == 25) number ="P";
			if (item == 26) number ="Q";
			if (item == 27) number ="R";
			if (item == 28) number ="S";
			if (item == 29) number ="T";
			if (item == 30) number ="U";
			if (item == 31) number ="V";
			if (item == 32) number ="W";
			if (item == 33) number ="X";
			if (item == 34) number ="Y";
			if (item == 35) number ="Z";

			return number;
		}
        
		/// <summary>
		/// Copies the configured stylesheet into the output directory and keeps only its file name
		/// in _cssFile.
		/// </summary>
		private void CopyCssFile() 
		{
			try 
			{
				_cssFile = System.IO.Path.GetFileName(m_cfg.CSSFile);
				// An existing copy is deleted first because File.Copy without the overwrite flag
				// throws when the target already exists.
				if (System.IO.File.Exists(m_cfg.HtmlPath + @"\" + _cssFile)) 
				{
					System.IO.File.Delete(m_cfg.HtmlPath + @"\" + _cssFile);
				}
				System.IO.File.Copy(		
					m_cfg.CSSFile,
					m_cfg.HtmlPath + @"\" + _cssFile);
			}
			catch(Exception sm) 
			{
				// On failure, _cssFile is cleared and the error is reported instead of being
				// thrown.
				_cssFile = "";
				FireErrorMessage("Erroring while copying " + m_cfg.CSSFile + ": " + sm.Message);
			}
			
		}
       
		/// <summary>
		/// Writes rssfeed.xml, listing every individual whose LastChangeDate falls after the cutoff
		/// of DaysRecent days ago.
		/// </summary>
		private void BuildRssFeed() 
		{
			try 
			{
				// build the feed itself. this bit may get a bit messy..
				string fpath = m_cfg.HtmlPath + @"\rssfeed.xml";

				// we are looking for entries dated between now - X days and now.
				// get the baseline date
				DateTime baseDate = DateTime.Now.AddDays(-m_cfg.DaysRecent);

				if (System.IO.File.Exists(fpath)) 
				{
					System.IO.File.Delete(fpath);
				}
				System.IO.FileStream fs = System.IO.File.Create(fpath);

				// create the channel
				IranianExperts.RSS.RSSChannel dChannel = new IranianExperts.RSS.RSSChannel(m_cfg.MainPageTitle, m_cfg.AuthorsUrl, m_cfg.RssDescription);
				dChannel.PubDate = DateTime.Now.ToString();
				// The version is the major part, a dot, then the minor part padded to two digits.
				// For example, file version 3.5 gives "3.05".
				dChannel.Generator = "UncleGed - GEDCOM-to-HTML software ver. " + System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMajorPart + "." + System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMinorPart.ToString("00");
				dChannel.WebMaster = m_cfg.AuthorsEmail;
				dChannel.Copyright = "Copyright &copy; " + System.DateTime.Now.Year.ToString() + "&nbsp;" + m_cfg.AuthorsName;
                
				// create the root
				IranianExperts.RSS.RSSRoot dRoot = new IranianExperts.RSS.RSSRoot(dChannel, fs);

				IranianExperts.RSS.RSSItem dItem = null;
				string title = "";
				string link = "";
				string description = "";

				bool hasMedia = false;
				bool hasNotes = false;

				// loop through the individuals
				foreach (UncleGED.Collections.Individual ind in MyIndividuals) 
				{
					// get the 'last update' date
					// test it
					if (ind.LastChangeDate > baseDate) 
					{
						// the title
						title = string.Format("{0}, {1} ({2}-{3})", ind.Surname, ind.Forenames, ind.BirthDateText, ind.DeathDateText);
						// the link
						if (_RssForSS == false) 
						{
							link = m_cfg.RssRootURL + "/" + ind.LinkPage;
						}
						else 
						{
							link = m_cfg.RssRootURL + "/p" + ind.IdNumber.ToString() + ".htm";
						}

						// build the item
						dItem = new IranianExperts.RSS.RSSItem(title, link);
						dItem.PubDate = ind.LastChangeDate.ToString();
						dItem.Guid = link;

						// the description
						// set the flags
						if (ind.Sources.Count > 0) hasMedia = true; else hasMedia = false;
						if (ind.Notes.Length > 0) hasNotes = true; else hasNotes = false;

						description = string.Format("RIN:{0} DOB:{1} POB:{2} DOD:{3} POD:{4} SRCS:{5} NTS:{6}", 
							ind.ID, ind.BirthDateText, ind.BirthPlace, ind.DeathDateText, ind.DeathPlace, hasMedia, hasNotes);
						dItem.Description = description;

						// add the item to root
						dRoot.Items.Add(dItem);
					}
                    
				}

				// publish it
				IranianExperts.RSS.RSSUtilities.PublishRSS(dRoot);
				
			}
			catch(Exception sm) 
			{
				// Any failure in the feed is reported as an error message and does not stop the
				// remaining stages of SaveAsHTM.
				FireErrorMessage("Erroring while creating RSS feed: " + sm.Message);
			}

		}
	}
}
