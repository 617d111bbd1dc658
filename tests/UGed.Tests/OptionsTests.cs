/*
 * Checks the optional outputs that SaveAsHTM writes from the bundled sample: the RSS feed
 * rssall.xml, the GENDEX.txt index, and the HTML Help project files with their compile step. A
 * missing compiler must be reported through StatusMessage. Each test builds its own project in a
 * fresh folder, so no test sees another's output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace UGed.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void RssFeedHasAnItemForEveryPerson()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.Privacy = false;
            proj.CreateRssFeed = true;
            proj.MainPageTitle = "The Smith Family";
            proj.AuthorsUrl = "http://example.org/";
            proj.AuthorsEmail = "author@example.org";
            proj.AuthorsName = "A. Sample";
            proj.RssDescription = "Smith tree";
            proj.RssRootURL = "http://example.org/family";
            GedReader gr = Gedcom.ReadSample(proj);
            gr.SaveAsHTM();

            // The feed is parsed as XML: an rss root element holding one channel.
            XElement channel = XDocument.Load(Path.Combine(proj.HtmlPath, "rssall.xml")).Root.Element("channel");
            Assert.Equal("2.0", (string)channel.Parent.Attribute("version"));
            Assert.Equal("The Smith Family", (string)channel.Element("title"));
            // The channel link comes from AuthorsUrl, but item links are built from RssRootURL.
            Assert.Equal("http://example.org/", (string)channel.Element("link"));
            Assert.Equal("Smith tree", (string)channel.Element("description"));
            Assert.Equal("author@example.org", (string)channel.Element("webMaster"));
            Assert.StartsWith("UncleGed - GEDCOM-to-HTML software ver.", (string)channel.Element("generator"));
            Assert.EndsWith("A. Sample", (string)channel.Element("copyright"));
            List<XElement> items = channel.Elements("item").ToList();
            // There is one item per individual, and the first is William Smith, @I1@.
            Assert.Equal(gr.MyIndividuals.Count, items.Count);
            Assert.Equal("SMITH, William (12 March 1820-04 June 1890)", (string)items[0].Element("title"));
            Assert.Equal("http://example.org/family/fam001.html", (string)items[0].Element("link"));
            Assert.StartsWith("RIN:@I1@ DOB:12 March 1820 POB:Leeds", (string)items[0].Element("description"));
        }

        [Fact]
        public void GendexFileNamesEveryPersonOnAWrittenPage()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.Privacy = false;
            // With PageStyle 1, people are written to p1.html and so on, as the expected GENDEX
            // line shows, not to the fam001.html pages of the default style.
            proj.PageStyle = 1;
            proj.CreateGendexFile = true;
            GedReader gr = Gedcom.ReadSample(proj);
            gr.SaveAsHTM();

            string[] lines = File.ReadAllLines(Path.Combine(proj.HtmlPath, "GENDEX.txt"));
            Assert.Equal(gr.MyIndividuals.Count, lines.Length);
            // The fields are separated by "|": page and anchor, surname, full name, birth date,
            // birth place, death date and death place, with a trailing bar.
            Assert.Equal("p1.html#I1|SMITH|William /SMITH/|12 Mar 1820|Leeds, Yorkshire, England|04 Jun 1890|Leeds, Yorkshire, England|", lines[0]);
            foreach (string line in lines)
            {
                // "p1.html#I1" splits into page "p1.html" and anchor "I1", which that page must
                // carry as id="I1".
                string[] page = line.Split('|')[0].Split('#');
                Assert.Contains("id=\"" + page[1] + "\"", File.ReadAllText(Path.Combine(proj.HtmlPath, page[0])));
            }
        }

        private static UGedProject HelpProject(string compilerFolder)
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.DoCompileHtml = true;
            proj.ProjectName = "Smith";
            // The compiler setting is a folder, not a program path.
            proj.HtmlHelpCompiler = compilerFolder;
            return proj;
        }

        [Fact]
        public void HtmlHelpProjectIsWrittenAndCompiled()
        {
            // The test binaries' folder, with its trailing separator trimmed, is where the
            // compiler is expected to be found.
            UGedProject proj = HelpProject(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            Gedcom.ReadSample(proj).SaveAsHTM();

            Assert.Contains("Compiled file=Smith.chm", File.ReadAllText(Path.Combine(proj.HtmlPath, "Smith.hhp")));
            Assert.Contains("fam001.html", File.ReadAllText(Path.Combine(proj.HtmlPath, "Smith.hhp")));
            Assert.Contains("Table Of Contents", File.ReadAllText(Path.Combine(proj.HtmlPath, "Smith.hhc")));
            Assert.Contains("SMITH, William", File.ReadAllText(Path.Combine(proj.HtmlPath, "Smith.hhk")));
            string chm = Path.Combine(proj.HtmlPath, "Smith.chm");
            // The compiler runs on its own: wait for it.
            for (int i = 0; i < 300 && !File.Exists(chm); i++)
                Thread.Sleep(100);
            // The wait above allows at most 300 × 100 ms, or 30 seconds.
            Assert.True(File.Exists(chm));
        }

        [Fact]
        public void MissingHelpCompilerIsReported()
        {
            // A new, empty folder holds no compiler.
            UGedProject proj = HelpProject(Gedcom.NewFolder());
            GedReader gr = Gedcom.ReadSample(proj);
            List<string> messages = new List<string>();
            gr.StatusMessage += delegate(object sender, StatusMessageArgs e) { messages.Add(e.Message); };
            gr.SaveAsHTM();
            // SaveAsHTM still returns normally; the failure shows up only as a status message.
            Assert.Contains(messages, m => m.StartsWith("Error compiling HTML: "));
        }
    }
}
