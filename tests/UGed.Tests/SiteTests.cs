/*
 * Builds HTML sites from the sample GEDCOM or inline records and checks the pages that are
 * written. The tests cover family-page and person-page styles, .htm versus .html, a custom file
 * prefix, stylesheet copying, escaping, one heading per occupation and place, family file
 * numbering, date qualifier wording, and place reversal and trimming.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace UGed.Tests
{
    public class SiteTests
    {
        /// <summary>
        /// Fails with the page name when the file was not written; otherwise returns its text.
        /// </summary>
        private static string Page(UGedProject proj, string name)
        {
            string file = Path.Combine(proj.HtmlPath, name);
            Assert.True(File.Exists(file), name + " was not written");
            return File.ReadAllText(file);
        }

        [Fact]
        public void FamilyPagesSiteInHtmWithItsOwnStylesheet()
        {
            string dir = Gedcom.NewFolder();
            UGedProject proj = Gedcom.Project(dir);
            // Privacy is off so everyone's details appear. PageFileExtension 1 gives .htm,
            // CSSOption 2 links the named stylesheet by file name and copies it into the site.
            proj.Privacy = false;
            proj.PageFileExtension = 1;
            proj.CSSOption = 2;
            proj.CSSFile = Path.Combine(dir, "family.css");
            File.WriteAllText(proj.CSSFile, "body { color: black; }");
            GedReader gr = Gedcom.ReadSample(proj);
            // Estimating before saving is what lets Mary's calculated range appear on her family
            // page.
            gr.EstimateBirthDates();
            gr.SaveAsHTM();

            string fam1 = Page(proj, "fam001.htm");
            Assert.Contains("William SMITH", fam1);
            Assert.Contains("12 March 1820 in Leeds, Yorkshire, England", fam1);
            Assert.Contains("Sarah kept the family Bible.", fam1);
            Assert.Contains("Parish Registers of Leeds", fam1);
            Assert.Contains("href=\"fam002.htm\"", fam1);
            string fam2 = Page(proj, "fam002.htm");
            // The estimated range is written as "between ... and ..." followed by (calc).
            Assert.Contains("Mary SMITH&nbsp;(RIN: 5), b. between 1870 and 1905 (calc)", fam2);
            Assert.Contains("href=\"fam003.htm\"", fam2);
            Assert.Contains("SMITH, Robert", Page(proj, "ind_idx.htm"));
            Assert.Contains("Weaver", Page(proj, "occupations.htm"));
            Assert.Contains("England, Yorkshire, Leeds", Page(proj, "locations.htm"));
            foreach (string name in new[] { "index", "sources", "surnames", "stats", "chrono" })
                Assert.Contains("href=\"family.css\"", Page(proj, name + ".htm"));
            Assert.True(File.Exists(Path.Combine(proj.HtmlPath, "family.css")));
            // Mary and Ellen have no birth place: two of eight people.
            Assert.Matches(@"% Missing Birth Place:</td>\s*<td[^>]*>25\.00</td>", Page(proj, "stats.htm"));
            // In family-page style no person pages are written.
            Assert.Empty(Directory.GetFiles(proj.HtmlPath, "p1.*"));
            Gedcom.AssertLinksResolve(proj.HtmlPath);
        }

        [Fact]
        public void PersonPagesSiteWithAnotherPrefix()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.Privacy = false;
            // PageStyle 1 writes person pages, and FamFilePrefix "gen" replaces the prefix of the
            // index and list pages. With at most three people per page, the sample's eight people
            // fill p1 to p3.
            proj.PageStyle = 1;
            proj.PageFileExtension = 0;
            proj.FamFilePrefix = "gen";
            proj.MaxIndPerPage = 3;
            Gedcom.ReadSample(proj).SaveAsHTM();

            Assert.Contains("William SMITH", Page(proj, "p1.html"));
            Assert.Contains("Thomas SMITH", Page(proj, "p2.html"));
            Assert.Contains("Robert SMITH", Page(proj, "p3.html"));
            Assert.Contains("href=\"gen_stats.html\"", Page(proj, "index.html"));
            foreach (string name in new[] { "ind_idx", "sources", "surnames", "stats", "chrono", "locations", "occupations" })
                Page(proj, "gen_" + name + ".html");
            // Person style writes no numbered family pages under the prefix.
            Assert.Empty(Directory.GetFiles(proj.HtmlPath, "gen0*"));
            Gedcom.AssertLinksResolve(proj.HtmlPath);
        }

        [Fact]
        public void TextFromTheFileIsWrittenEscapedOnceAndWhole()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.Privacy = false;
            proj.PageStyle = 1;
            GedReader gr = Gedcom.Read("0 @I1@ INDI|1 NAME Ann /Lee/|1 SEX F|1 OCCU Weaver & <i>master</i>|1 SOUR @S1@|"
                + "1 FAMS @F1@|0 @F1@ FAM|1 WIFE @I1@|0 @S1@ SOUR|1 TITL Registers {1837}", proj);
            gr.SaveAsHTM();
            // Text from the file is escaped exactly once: & becomes &amp; and angle brackets
            // become entities. The check on &amp;amp; below guards against escaping twice.
            string occupation = "Weaver &amp; &lt;i&gt;master&lt;/i&gt;";
            Assert.Contains(occupation, Page(proj, "p1.html"));
            // Braces in the source title come through untouched.
            Assert.Contains("Registers {1837}</a>", Page(proj, "p1.html"));
            Assert.Contains("<h2>" + occupation + "</h2>", Page(proj, "occupations.html"));
            // The same reader is saved again in family-page style, which writes fam001.html.
            proj.PageStyle = 0;
            gr.SaveAsHTM();
            Assert.Contains(occupation, Page(proj, "fam001.html"));
            Assert.DoesNotContain("&amp;amp;", Page(proj, "fam001.html"));
        }

        [Fact]
        public void OccupationsAndPlacesAreListedUnderOneHeadingEach()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.Privacy = false;
            proj.PageStyle = 1;
            // Farmboy and Bathampton begin with Farm and Bath. Sixteen repeats of Farm and Bath
            // must still give exactly one heading each, and the longer names must not be merged
            // into them.
            string records = "0 @I99@ INDI|1 NAME Bo /Lee/|1 BIRT|2 PLAC Bathampton|1 OCCU Farmboy";
            for (int i = 1; i <= 16; i++)
                records += "|0 @I" + i + "@ INDI|1 NAME Ann /Lee/|1 BIRT|2 PLAC Bath|1 OCCU Farm";
            Gedcom.Read(records, proj).SaveAsHTM();
            Assert.Single(Regex.Matches(Page(proj, "occupations.html"), "<h2>Farm</h2>"));
            Assert.Single(Regex.Matches(Page(proj, "locations.html"), ">Bath</a>"));
        }

        [Fact]
        public void FamilyPagesAreNamedFromTheFamilyNumber()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            GedReader gr = Gedcom.Read("0 @I1@ INDI|1 NAME Ann /Lee/|1 SEX F|1 FAMS @F7@|1 FAMS @F1234@|"
                + "0 @F7@ FAM|1 WIFE @I1@|0 @F1234@ FAM|1 WIFE @I1@", proj);
            gr.SaveAsHTM();
            // Family numbers are padded to three digits, so @F7@ gives fam007, while a longer
            // number such as 1234 is kept whole.
            Page(proj, "fam007.html");
            Page(proj, "fam1234.html");
            // The index links its Family Pages entry to the first family page.
            Assert.Contains("href=\"fam007.html\">Family Pages", Page(proj, "index.html"));
            Assert.Equal("7", gr.FixRin("@F7@"));
        }

        /// <summary>
        /// GEDCOM qualifiers become the project's wording. BETWEEN is accepted like BET, and a
        /// month without a day is written as "March, 1850".
        /// </summary>
        [Theory]
        [InlineData("ABT 1850", "abt. 1850")]
        [InlineData("ABT 12 MAR 1850", "abt. 12 March 1850")]
        [InlineData("BEF 1850", "bef. 1850")]
        [InlineData("AFT 1850", "aft. 1850")]
        [InlineData("EST 1850", "1850 (est)")]
        [InlineData("CAL 1850", "1850 (calc)")]
        [InlineData("BET 1850 AND 1860", "bet. 1850 and 1860")]
        [InlineData("BETWEEN 1850 AND 1860", "bet. 1850 and 1860")]
        [InlineData("BET MAR 1850 AND OCT 1860", "bet. March, 1850 and October, 1860")]
        public void DatesAreWrittenWithTheProjectsQualifiers(string gedcomDate, string text)
        {
            GedReader gr = Gedcom.Read("0 @I1@ INDI|1 SEX M|1 BIRT|2 DATE " + gedcomDate);
            Assert.Equal(text, gr.MyIndividuals["@I1@"].BirthDateText);
        }

        /// <summary>
        /// Comma parts are reversed; brackets stay at the outer ends, empty parts from leading or
        /// trailing commas are dropped, and blank input gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("Leeds, Yorkshire, England", "England, Yorkshire, Leeds")]
        [InlineData("[Leeds, Yorkshire]", "[Yorkshire, Leeds]")]
        [InlineData(", Leeds, Yorkshire,", "Yorkshire, Leeds")]
        [InlineData("  ", "")]
        public void LocationsAreReversed(string place, string reversed)
        {
            Assert.Equal(reversed, new GedReader().ReverseLocation(place));
        }

        [Fact]
        public void LocationPunctuationIsStripped()
        {
            // Trailing spaces and . , ; are removed from the end, and spaces and : ; , . from the
            // start; an empty string stays empty.
            GedReader gr = new GedReader();
            Assert.Equal("Leeds", gr.StripLocTrailingPunc("Leeds.,; "));
            Assert.Equal("Leeds", gr.StripLocLeadingPunc(" :;,.Leeds"));
            Assert.Equal("", gr.StripLocTrailingPunc(""));
        }
    }
}
