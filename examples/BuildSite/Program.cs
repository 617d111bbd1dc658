/*
 * Loads the project file named on the command line, reads its GEDCOM file with GedReader while
 * echoing each status message to the console, then estimates birth dates and drops living people
 * if the project asks for them, in that order, and finally writes the HTML site. Exit code 1 means
 * a missing argument or a failed read; 0 means the site was written.
 */
using System;
using UGed;

namespace BuildSite
{
    /// <summary>
    /// Example: writes the family-history web site that a project file describes.
    /// Usage: BuildSite.exe project.ugproj
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: BuildSite.exe project_file");
                return 1;
            }
            UGedProject project = ConfigReader.LoadProject(args[0]);
            // The folder and file name are joined with a literal backslash, whatever the platform.
            string gedcom = project.GedcomPath + @"\" + project.GedComFile;

            GedReader reader = new GedReader(project, new LocalApplication(), gedcom);
            reader.StatusMessage += delegate(object sender, StatusMessageArgs e) { Console.WriteLine(e.Message); };
            // A failed read stops here, so no page is written from a partial file.
            if (!reader.ProcessGedComFile(gedcom, true))
                return 1;
            if (project.DoDateEstimation)
                reader.EstimateBirthDates();
            if (project.ExcludeLivingIndividualsAfterBirthCutOff)
                reader.ExcludeLivingIndividuals();
            reader.SaveAsHTM();
            Console.WriteLine("The site is in " + project.HtmlPath);
            return 0;
        }
    }
}
