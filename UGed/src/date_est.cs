using System;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using ugvbtools;


namespace UGed
{
    /// <summary>
    /// A class to read and write XML configuration files
    /// </summary>
    public static class ConfigReader
    {

        public static void SaveProject(string projectFile, UGedProject projectData)
        {
            // Save the project data
            XmlSerializer serializer =
                new XmlSerializer(typeof(UGedProject));
            // FileMode.Create truncates an existing file, and the stream is not closed if
            // Serialize throws, leaving the file locked and partly written.
            FileStream fs = new FileStream(projectFile, FileMode.Create);
            serializer.Serialize(fs, projectData);
            fs.Close();
        }

        public static UGedProject LoadProject(string projectFile)
        {
            // Load the project file, creating a new one if needed
            UGedProject rc;
            try
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(UGedProject));
                using (FileStream fs = new FileStream(projectFile, FileMode.Open))
                {
                    rc = (UGedProject)serializer.Deserialize(fs);
                }
            }
            catch
            {
                rc = new UGedProject();
                // Only a missing file is created; an existing file that can't be read is kept.
                if (!File.Exists(projectFile))
                    SaveProject(projectFile, rc);
            }
            return rc;
        }

        public static void SaveSettings(string SettingsFile, LocalApplication SettingsData)
        {
            // Save the last project opened / application configuration to an XML file
            XmlSerializer serializer =
                new XmlSerializer(typeof(LocalApplication));
            // Same truncate-then-write order as SaveProject; a serialization error leaves an empty
            // or partial settings file.
            FileStream fs = new FileStream(SettingsFile, FileMode.Create);
            serializer.Serialize(fs, SettingsData);
            fs.Close();

        }

        public static LocalApplication LoadSettings(string SettingsFile)
        {
            // Load the application settings saved when the
            // app was last run
            LocalApplication rc;
            try
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(LocalApplication));
                using (FileStream fs = new FileStream(SettingsFile, FileMode.Open))
                {
                    rc = (LocalApplication)serializer.Deserialize(fs);
                }
            }
            catch
            {
                // Create a new Settings file if needed....
                rc = new LocalApplication();
                // As with projects, only a missing settings file is created; if the save itself
                // throws, the exception escapes to the caller.
                if (!File.Exists(SettingsFile))
                    SaveSettings(SettingsFile, rc);
            }
            return rc;
        }
    }

    
    class Program
    {
        public static StreamWriter g_sw;

        static int Main(string[] args)
        {
            string sGedComFile = "";
            string sConfigFile = "";
            GedReader gr;
            TimeSpan ts1;
            TimeSpan ts2;
            double ElapsedSec;

            int iRC = 0;

            UGedProject UgProj = new UGedProject();
            LocalApplication LastProject = new LocalApplication();

            string MyAppPath = VbTools.GetAppPath();
            string logfile = MyAppPath + @"\date_est_test.log";

            // The log is opened before anything else so all later Logit output lands in it;
            // AutoFlush keeps it current if the process ends abruptly.
            g_sw = new StreamWriter(logfile);
            Trace.Listeners.Add(new TextWriterTraceListener(g_sw));
            Trace.AutoFlush = true;


            // Read outside Main's try block, so an error while writing the default settings file
            // ends the program before the usage check.
            LastProject = ConfigReader.LoadSettings(MyAppPath + @"\projects.cfg");


            // Display the program banner text
            Console.Write("UncleGED Date Estimation Tool - Ver. ");
            Console.WriteLine(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
            Console.WriteLine(" (RELEASE)");
            

            Tools.Logit("Copyright " + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).LegalCopyright);

            // If called without a filename, display the usage string and 
            // exit..
            if (args.Length == 0)
            {
                Console.WriteLine(@"Usage: date_est.exe gedcom_file");
                // Returns before the log writer is closed; AutoFlush has already pushed the banner
                // lines to disk.
                return 1;
            }

            // If there is a GEDCOM filename, set the variable to it..
            else sGedComFile = args[0];

            try
            {
                sConfigFile = "_dateest.ugproj";
                Tools.Logit("Reading Configuration from...");
                Tools.Logit(sConfigFile);
                UgProj = LoadXmlSettings(sConfigFile);
                // LoadXmlSettings returns null when the config file exists but can't be read.
                if (UgProj != null)
                {
                    UgProj.GedComFile = sGedComFile;
                    // GedComFile keeps only the name given on the command line, while the path
                    // actually read is built from GedcomPath, so an absolute argument is still
                    // prefixed.
                    sGedComFile = UgProj.GedcomPath + @"\" + UgProj.GedComFile;
                    Tools.Logit("Processing " + sGedComFile);
                    ts1 = DateTime.Now.TimeOfDay;

                    gr = new GedReader(UgProj, LastProject, sGedComFile);
                    gr.StatusMessage += new StatusMessageEventHandler(GedReader_StatusMessage);

                    if (gr.ProcessGedComFile(sGedComFile, true))
                    {
                        gr.EstimateBirthDates();

                        Tools.Logit("Saving estimated dates listing file...");
                        gr.SaveEstimatedDatesList();

                        ts2 = DateTime.Now.TimeOfDay;
                        // Both times are taken from time of day, so a run that passes midnight
                        // gives a negative elapsed value.
                        ElapsedSec = ts2.TotalSeconds - ts1.TotalSeconds;
                        Tools.Logit("Total time to process: " + ElapsedSec.ToString() + " seconds");
                    }
                    else
                    {
                        // A failed read skips estimation and the farewell lines but still falls
                        // through to the config save.
                        iRC = -1;
                    }
                }
                else
                {
                    Tools.Logit("Error Processing XML config file!");
                    iRC = -1;
                }
                if (iRC == 0)
                {
                    Tools.Logit("Thank you for using Uncle GED's Date Estimation Tool...");
                    Tools.Logit("Y'all come back now, y'hear!");
                }
            }
            catch (Exception ex)
            {
                Tools.Logit("Error trapped in Main : " + ex.Message);
                iRC = -1;
            }

            // Runs even after a failure, so the config file is rewritten with whatever UgProj
            // holds, including the GedComFile set from the command line, unless it could not be
            // read; save errors are ignored so the log still gets closed.
            try { if (UgProj != null) SaveXmlSettings(sConfigFile, UgProj); }
            catch { };

            g_sw.Close();
            return iRC;

        }

        static void GedReader_StatusMessage(object sender, StatusMessageArgs e)
        {
            // Progress events are dropped so the console shows only status lines.
            if (!e.IsProgress)
                Console.WriteLine(e.Message);
        }

        /// <summary>
        /// Saves a configuration settings class to a file
        /// </summary>
        /// <param name="sXmlConfig">The XML file to save the settings to</param>
        /// <param name="ConfigSettings">The UG_project data class to save</param>
        public static void SaveXmlSettings(string sXmlConfig, UGedProject ConfigSettings)
        {
            // Save the project configuration to an XML file
            XmlSerializer serializer =
                new XmlSerializer(typeof(UGedProject));
            // Truncates before writing; an exception from Serialize leaves the stream open, which
            // the caller's catch in Main silently hides.
            FileStream fs = new FileStream(sXmlConfig, FileMode.Create);
            serializer.Serialize(fs, ConfigSettings);
            fs.Close();
        }

        /// <summary>
        /// Loads configuration settings from an XML file
        /// </summary>
        /// <param name="sXmlConfig">The XML file to read the configuration settings from</param>
        /// <returns>The retrieved settings as a UG_project class</returns>
        public static UGedProject LoadXmlSettings(string sXmlConfig)
        {
            // Load the project configuration file
            UGedProject rc;
            try
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(UGedProject));
                using (FileStream fs = new FileStream(sXmlConfig, FileMode.Open))
                {
                    rc = (UGedProject)serializer.Deserialize(fs);
                }
            }
            catch
            {
                // Create a new configuration file if needed; an existing one that can't be read
                // is kept, and null is returned.
                if (File.Exists(sXmlConfig))
                    return null;
                rc = new UGedProject();
                SaveXmlSettings(sXmlConfig, rc);
            }
            return rc;
        }

    }
}
