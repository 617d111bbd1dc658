/*
 * Test helpers that put GEDCOM input into a fresh temporary folder, read it with GedReader and
 * check the written site. Read turns "|"-separated records into a file and wraps them in a header
 * and trailer; ReadSample uses the bundled sample instead. Both fail the test at once if
 * ProcessGedComFile returns false. Project points the GEDCOM folder at the given folder and the
 * site at an html folder inside it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UGed;
using Xunit;

namespace UGed.Tests
{
    /// <summary>Reads GEDCOM text with GedReader, as the programs join it, in a folder of its own.</summary>
    internal static class Gedcom
    {
        public static string NewFolder()
        {
            // A new GUID names the folder, so tests running side by side don't write into each
            // other's files.
            string dir = Path.Combine(Path.GetTempPath(), "ugedtest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static UGedProject Project(string dir)
        {
            UGedProject proj = new UGedProject();
            proj.GedcomPath = dir;
            proj.HtmlPath = Path.Combine(dir, "html");
            Directory.CreateDirectory(proj.HtmlPath);
            return proj;
        }

        public static GedReader ReadSample(UGedProject proj)
        {
            // The sample is looked up in a data folder beside the test binaries.
            return ReadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.ged"), proj);
        }

        private static GedReader ReadFile(string file, UGedProject proj)
        {
            GedReader gr = new GedReader(proj, new LocalApplication(), file);
            Assert.True(gr.ProcessGedComFile(file, true));
            return gr;
        }

        /// <summary>Every link between the pages of a site, anchors included, points to a page that was written.</summary>
        public static void AssertLinksResolve(string site)
        {
            foreach (string page in Directory.GetFiles(site, "*.htm*"))
            {
                foreach (Match m in Regex.Matches(File.ReadAllText(page), "href=\"([^\"]*)\""))
                {
                    string href = m.Groups[1].Value;
                    if (href.StartsWith("http:") || href.StartsWith("mailto:") || href.StartsWith("#"))
                        continue;
                    // For "fam001.html#I1", the file is fam001.html and the anchor I1, which must
                    // appear there as name="I1" or id="I1".
                    string[] parts = href.Split('#');
                    string target = Path.Combine(site, parts[0]);
                    Assert.True(File.Exists(target), Path.GetFileName(page) + " links " + href);
                    if (parts.Length > 1)
                        Assert.Matches("(name|id)=\"" + Regex.Escape(parts[1]) + "\"", File.ReadAllText(target));
                }
            }
        }

        public static GedReader Read(string records, UGedProject proj = null)
        {
            string dir = NewFolder();
            // When a project is passed in, the GEDCOM file still goes to the new folder, but the
            // site goes to that project's HtmlPath.
            if (proj == null)
                proj = Project(dir);
            string file = Path.Combine(dir, "test.ged");
            File.WriteAllText(file, "0 HEAD\n1 CHAR UTF-8\n" + records.Replace("|", "\n") + "\n0 TRLR\n");
            return ReadFile(file, proj);
        }
    }
}
