using System;
using System.IO;
using UGed;
using Xunit;

namespace UGed.Tests
{
    /// <summary>Reads GEDCOM text with GedReader, as the programs join it, in a folder of its own.</summary>
    internal static class Gedcom
    {
        public static string NewFolder()
        {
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

        public static GedReader Read(string records, UGedProject proj = null)
        {
            string dir = NewFolder();
            if (proj == null)
                proj = Project(dir);
            string file = Path.Combine(dir, "test.ged");
            File.WriteAllText(file, "0 HEAD\n1 CHAR UTF-8\n" + records.Replace("|", "\n") + "\n0 TRLR\n");
            GedReader gr = new GedReader(proj, new LocalApplication(), file);
            Assert.True(gr.ProcessGedComFile(file, true));
            return gr;
        }
    }
}
