/*
 * Runs date_est.exe under Mono as a separate process in a scratch folder and checks its exit code,
 * console text and files. It covers a normal estimate from the sample GEDCOM, the usage message
 * when no file is given, and how a missing or unreadable _dateest.ugproj is handled.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace UGed.Tests
{
    public class DateEstTests
    {
        /// <summary>
        /// The tool is expected beside the test assembly, and its path is quoted so spaces survive.
        /// Only standard output is captured.
        /// </summary>
        private static int Run(string workDir, string args, out string output)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "date_est.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // MONO_IOMAP=all has Mono resolve paths without regard to case or backslashes.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(psi);
            // Output is read to the end before WaitForExit, so a full pipe buffer cannot stall the
            // child while the test waits for it.
            output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return p.ExitCode;
        }

        [Fact]
        public void EstimatesTheMissingBirthDateIntoHtmlPath()
        {
            string dir = Gedcom.NewFolder();
            UGedProject proj = Gedcom.Project(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.ged"), Path.Combine(dir, "sample.ged"));
            // The tool takes its settings from _dateest.ugproj in its working folder, so the
            // project is saved there first.
            ConfigReader.SaveProject(Path.Combine(dir, "_dateest.ugproj"), proj);

            string output;
            Assert.Equal(0, Run(dir, "sample.ged", out output));
            Assert.Contains("Date Estimation Tool", output);
            Assert.Contains("File process complete!", output);

            // The estimates file is written to the project's HtmlPath: a header row, then one
            // tab-separated row per estimated person.
            string[] lines = File.ReadAllLines(Path.Combine(proj.HtmlPath, "EstimatedDates.txt"));
            Assert.Equal("ID\tNAME\tEST DATE", lines[0]);
            // Mary: father born 1850 (+20), mother born 1855 (+50), died 1920.
            Assert.Equal(new[] { "5\tMary SMITH\tBET 1870 AND 1905" }, lines.Skip(1).ToArray());
        }

        [Fact]
        public void WithoutAnArgumentPrintsUsageAndExitsOne()
        {
            string output;
            // With no argument, the tool prints usage and exits with 1.
            Assert.Equal(1, Run(Gedcom.NewFolder(), "", out output));
            Assert.Contains("Usage: date_est.exe gedcom_file", output);
        }

        [Fact]
        public void MissingConfigurationIsMadeAndAnUnreadableOneKept()
        {
            string dir = Gedcom.NewFolder();
            string output;
            // Even when the GEDCOM file is missing, the tool exits non-zero and still writes a
            // default _dateest.ugproj with the given file name recorded. It never creates
            // default.ugproj.
            Assert.NotEqual(0, Run(dir, "nothere.ged", out output));
            string config = File.ReadAllText(Path.Combine(dir, "_dateest.ugproj"));
            Assert.Contains("<ProjectName>New Uncle GED Project</ProjectName>", config);
            Assert.Contains("<GedComFile>nothere.ged</GedComFile>", config);
            Assert.False(File.Exists(Path.Combine(dir, "default.ugproj")));

            // An unparsable config produces an error message and is left unchanged rather than
            // replaced.
            File.WriteAllText(Path.Combine(dir, "_dateest.ugproj"), "not a project");
            Assert.NotEqual(0, Run(dir, "nothere.ged", out output));
            Assert.Contains("Error Processing XML config file!", output);
            Assert.Equal("not a project", File.ReadAllText(Path.Combine(dir, "_dateest.ugproj")));
        }
    }
}
