/*
 * Writes the three text inputs of an HTML Help project into DirectoryName, all named after
 * ProjectName: a .hhp project file, a .hhc contents sitemap and a .hhk index sitemap. It then
 * launches the configured help compiler on the project file to build the .chm. Each file has its
 * own FileStream/StreamWriter pair that lives from its Open call to its Close call, so each file
 * needs Open, then any number of Add calls, then Close. SetNewProject or the properties must
 * supply the directory, project name, default topic and compiler path before any Open, since every
 * path and the [OPTIONS] text are built at open time. CompileProject should follow the Close calls
 * so all three files are flushed to disk.
 */
namespace UncleGED.Documentation
{
    /// <summary>
    /// Class for documentation (e.g., HTML Help) content
    /// </summary>
    using System;
    using System.Diagnostics;
    using System.IO;

    internal class HtmlHelp
    {
        /// <summary>
        /// Standard Win32 codes compared with Win32Exception.NativeErrorCode in CompileProject.
        /// </summary>
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_ACCESS_DENIED = 5;
        
        /// <summary>
        /// Stream pairs for the project, contents and index files. Each pair is created by its Open
        /// method, written by its Add method and closed by its Close method. Calling an Add or
        /// Close method before the matching Open throws NullReferenceException, because the writer
        /// is still null.
        /// </summary>
        private FileStream fsPrj;
        private StreamWriter swPrj;
        private FileStream fsToc;
        private StreamWriter swToc;
        private FileStream fsIdx;
        private StreamWriter swIdx;
        /// <summary>
        /// Backing fields for the properties. SetNewProject sets four of them at once, while
        /// mvarIncludeFavorites is set only through IncludeFavorites.
        /// </summary>
        private string mvarDirectoryName;
        private string mvarProjectName;
        private string mvarDefaultTopic;
        private string mvarHtmlHelpCompiler;
        private bool mvarIncludeFavorites;

        #region "interface for properties"

        public bool IncludeFavorites
        {
            get { return mvarIncludeFavorites; }
            set { mvarIncludeFavorites = value; }
        }

        public string HtmlHelpCompiler
        {
            get { return mvarHtmlHelpCompiler; }
            set { mvarHtmlHelpCompiler = value; }
        }

        public string DefaultTopic
        {
            get { return mvarDefaultTopic; }
            set { mvarDefaultTopic = value; }
        }

        public string ProjectName
        {
            get { return mvarProjectName; }
            set { mvarProjectName = value; }
        }

        public string DirectoryName
        {
            get { return mvarDirectoryName; }
            set { mvarDirectoryName = value; }
        }
        #endregion "interface for properties"

        #region "public methods"
        /// <summary>
        /// Replaces the directory, project name, default topic and compiler path in one call and
        /// opens nothing. It must come before the Open methods for the new names to take effect,
        /// and it leaves IncludeFavorites as it was.
        /// </summary>
        public void SetNewProject(string sDirectoryName, string sProjectName,
	        string sDefaultTopic, string sHtmlHelpCompiler) {

            this.mvarDirectoryName = sDirectoryName;
            this.mvarProjectName = sProjectName;
            this.mvarDefaultTopic = sDefaultTopic;
            this.mvarHtmlHelpCompiler = sHtmlHelpCompiler;
        }

        /// <summary>
        /// File names are ProjectName plus a fixed extension, so "Smith" gives Smith.hhp,
        /// Smith.hhc, Smith.hhk, Smith.log and Smith.chm. The .hhp text refers to the other files
        /// by these bare names, without a directory.
        /// </summary>
        private string ProjectFilename()
        {
            return mvarProjectName + ".hhp";
        }

        private string ContentsFilename()
        {
            return mvarProjectName + ".hhc";
        }

        private string IndexFilename()
        {
            return mvarProjectName + ".hhk";
        }

        private string LogFilename()
        {
            return mvarProjectName + ".log";
        }

        private string CompiledHtmlFilename()
        {
            return mvarProjectName + ".chm";
        }

        /// <summary>
        /// Full paths join DirectoryName and the file name with one backslash, so C:\Out and Smith
        /// give C:\Out\Smith.hhp.
        /// </summary>
        private string PathToProjectFile()
        {
            return mvarDirectoryName + "\\" + ProjectFilename();
        }

        private string PathToContentsFile()
        {
            return mvarDirectoryName + "\\" + ContentsFilename();
        }

        private string PathToIndexFile()
        {
            return mvarDirectoryName + "\\" + IndexFilename();
        }

        private string PathToLogFile()
        {
            return mvarDirectoryName + "\\" + LogFilename();
        }

        /// <summary>
        /// Public so a caller can locate the .chm that CompileProject builds.
        /// </summary>
        public string PathToCompiledHtmlFile()
        {
            return mvarDirectoryName + "\\" + CompiledHtmlFilename();
        }

        /// <summary>
        /// Creates or overwrites the .hhp file and writes its [OPTIONS] and [WINDOWS] sections,
        /// then the [Files] header. The header must come last because AddFileToProject appends file
        /// names below it until CloseProjectFile.
        /// </summary>
        public void OpenProjectFile()
        {
            string windowStyles = null;

            fsPrj = new FileStream(PathToProjectFile(), FileMode.Create);
            swPrj = new StreamWriter(fsPrj);

            // Only the style string differs between the two choices; the rest of the window entry
            // is the same.
            if (mvarIncludeFavorites) {
                windowStyles = "0x63520,220,0x383e,[86,51,872,558],,,,,,,0"; // Open in Favorites tab
                } else {
                windowStyles = "0x62520,220,0x383e,[86,51,872,558],,,,,,,0"; // Open to Browse tab
            }

            string Options = null;
            Options = "[OPTIONS]" + Environment.NewLine;
            Options = Options + "Auto Index=Yes" + Environment.NewLine;
            Options = Options + "Compatibility=1.1 or later" + Environment.NewLine;
            Options = Options + "Compiled file=" + CompiledHtmlFilename() + Environment.NewLine;
            Options = Options + "Contents file=" + ContentsFilename() + Environment.NewLine;
            // MsdnHelp must match the window name defined under [WINDOWS] below.
            Options = Options + "Default Window=MsdnHelp" + Environment.NewLine;
            Options = Options + "Default topic=" + DefaultTopic + Environment.NewLine;
            Options = Options + "Display compile progress=No" + Environment.NewLine;
            Options = Options + "Error log file=" + LogFilename() + Environment.NewLine;
            Options = Options + "Full-text search=Yes" + Environment.NewLine;
            Options = Options + "Index file=" + IndexFilename() + Environment.NewLine;
            Options = Options + "Language=0x409 English (United States)" + Environment.NewLine + Environment.NewLine;

            Options = Options + "[WINDOWS]" + Environment.NewLine;
            // The window entry holds the title, the quoted contents and index file names, empty
            // fields, and the style string chosen above. For project Smith the title is "Smith
            // Compiled Genealogy".
            Options = Options + "MsdnHelp=" + '"' + mvarProjectName + " Compiled Genealogy" + '"' + ", " +
				'"' + ContentsFilename() + '"' + ", " + '"' + IndexFilename() + '"' + ", , , , , , , " +
				windowStyles + Environment.NewLine + Environment.NewLine;

            Options = Options + "[Files]" + Environment.NewLine;
            // WriteLine adds one more line break after the trailing newline, so an empty line
            // follows the [Files] header.
            swPrj.WriteLine(Options);
        }

        /// <summary>
        /// Appends one name under [Files]. The extra Environment.NewLine plus WriteLine's own line
        /// break leaves an empty line after each entry.
        /// </summary>
        public void AddFileToProject(string filename)
        {
            swPrj.WriteLine(filename + Environment.NewLine);
        }

        /// <summary>
        /// Closing the StreamWriter also closes fsPrj and flushes buffered text; until then the
        /// file on disk may be incomplete.
        /// </summary>
        public void CloseProjectFile()
        {
            swPrj.Close();
        }

        /// <summary>
        /// Creates or overwrites the .hhc file and writes the sitemap header up to an open
        /// &lt;UL&gt;, into which AddFileToContents writes one entry per call.
        /// </summary>
        public void OpenContentsFile()
        {
            fsToc = new FileStream(PathToContentsFile(), FileMode.Create);
            swToc = new StreamWriter(fsToc);

            swToc.WriteLine("<!DOCTYPE HTML PUBLIC " + '"' + "-//IETF//DTD HTML//EN" + '"' + ">");
            swToc.WriteLine("<HTML>");
            swToc.WriteLine("<head>");
            swToc.WriteLine("<meta name=" + '"' + "GENERATOR" + '"' + " content=" + '"' + "Microsoft&reg; HTML Help Workshop 4.1" + '"' + ">");
            swToc.WriteLine("<!-- Sitemap 1.0 -->");
			swToc.WriteLine("</HEAD><BODY>");
            swToc.WriteLine("<UL>");
        }

        /// <summary>
        /// Writes one contents entry: Name is the heading shown and Local is the page it opens.
        /// Both arguments are written into the markup as given.
        /// </summary>
        public void AddFileToContents(string headingName, string htmlFilename)
        {
            char qchar = '"';

            swToc.WriteLine("\t<LI><OBJECT type=" + qchar + "text/sitemap" + qchar + ">");
            swToc.WriteLine("\t\t<param name=" + qchar + "Name" + qchar + " value=" + qchar + headingName + qchar + ">");
            swToc.WriteLine("\t\t<param name=" + qchar + "Local" + qchar + " value=" + qchar + htmlFilename + qchar + ">");
            swToc.WriteLine("\t\t</OBJECT>");
        }

        /// <summary>
        /// Ends the list opened by OpenContentsFile and closes the writer, which flushes the file.
        /// Calling it a second time writes to a closed writer and throws.
        /// </summary>
        public void CloseContentsFile()
        {
            swToc.WriteLine("</UL>");
            swToc.WriteLine("</BODY></HTML>");
            swToc.Close();
        }

        /// <summary>
        /// Writes the same header as the contents file, but to the .hhk file. AddFileToIndex
        /// entries go inside its &lt;UL&gt;, and CloseIndexFile ends it.
        /// </summary>
        public void OpenIndexFile()
        {
            char qchar = '"';

            fsIdx = new FileStream(PathToIndexFile(), FileMode.Create);
            swIdx = new StreamWriter(fsIdx);

            swIdx.WriteLine("<!DOCTYPE HTML PUBLIC " + '"' + "-//IETF//DTD HTML//EN" + '"' + ">");
            swIdx.WriteLine("<HTML>");
            swIdx.WriteLine("<HEAD>");
            swIdx.WriteLine("<meta name=" + qchar + "GENERATOR" + qchar + " content=" + qchar + "Microsoft&reg; HTML Help Workshop 4.1" + qchar + ">");
            swIdx.WriteLine("<!-- Sitemap 1.0 -->");
			swIdx.WriteLine("</HEAD><BODY>");
            swIdx.WriteLine("<UL>");
        }

        public void CloseIndexFile()
        {
            swIdx.WriteLine("</UL>");
            swIdx.WriteLine("</BODY></HTML>");
            swIdx.Close();
        }

        /// <summary>
        /// The entry layout matches AddFileToContents, so the same heading and page can be listed
        /// in both files.
        /// </summary>
        public void AddFileToIndex(string headingName, string htmlFilename)
        {
            char qchar = '"';

            swIdx.WriteLine("\t<LI><OBJECT type=" + qchar + "text/sitemap" + qchar + ">");
            swIdx.WriteLine("\t\t<param name=" + qchar + "Name" + qchar + " value=" + qchar + headingName + qchar + ">");
            swIdx.WriteLine("\t\t<param name=" + qchar + "Local" + qchar + " value=" + qchar + htmlFilename + qchar + ">");
			swIdx.WriteLine("\t\t</OBJECT>");
        }

        /// <summary>
        /// CompileProject
        /// </summary>
        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/system.diagnostics.process.start(v=vs.110).aspx
        /// </remarks>
        public void CompileProject(ref string ErrMsg)
        {
            // Starts the compiler with the quoted project path as its only argument. Start returns
            // once the process is launched, and this method does not wait for it to exit, so the
            // .chm may still be building when the call returns. ErrMsg is assigned only on
            // failure, so the caller's earlier value remains after success.
            Process myProcess = new Process();
            try
            {
                // The argument is quoted so that spaces in it survive.
                myProcess.StartInfo.FileName = mvarHtmlHelpCompiler; // e.g., c:\Program Files\HTML Help Workshop\hhc.exe
                myProcess.StartInfo.Arguments = '"' + PathToProjectFile() + '"';
                myProcess.StartInfo.CreateNoWindow = true;
                myProcess.Start();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Every Win32 error sets ErrMsg.
                if (ex.NativeErrorCode == ERROR_FILE_NOT_FOUND )
                {
                    // Reached, for example, when HtmlHelpCompiler names an executable that does
                    // not exist.
                    ErrMsg = ex.Message;
                }
                else if (ex.NativeErrorCode == ERROR_ACCESS_DENIED )
                {
                    ErrMsg = ex.Message;
                }
                else
                {
                    ErrMsg = ex.Message;
                }
            }
            catch (Exception ex)
            {
                // Other exceptions are reported through ErrMsg instead of propagating, such as
                // InvalidOperationException when HtmlHelpCompiler is null or empty.
                ErrMsg = ex.Message;
            }
        }
        #endregion "public methods"
    }
}
