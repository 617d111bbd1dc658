/*
 * Checks how living people are handled, using one small family. Robert (1900 to 1980) and Emma
 * (born 1990) are the first couple, Emma and Jack the second, and Lily (2015) and Ada are children
 * of the first. With Privacy off, ExcludeLivingIndividuals leaves only Robert and Ada, and none of
 * the others may be named anywhere in the site. With Privacy on, nobody is removed, but Emma's
 * birth date is written as "[private]".
 */
using System;
using System.IO;
using Xunit;

namespace UGed.Tests
{
    public class LivingTests
    {
        private static readonly string Family =
            "0 @I1@ INDI|1 NAME Robert /Smith/|1 SEX M|1 BIRT|2 DATE 12 MAR 1900|1 DEAT|2 DATE 1980|1 FAMS @F1@|"
            + "0 @I2@ INDI|1 NAME Emma /Jones/|1 SEX F|1 BIRT|2 DATE 8 APR 1990|1 FAMS @F1@|1 FAMS @F2@|"
            + "0 @I3@ INDI|1 NAME Jack /Jones/|1 SEX M|1 BIRT|2 DATE 1988|1 FAMS @F2@|"
            + "0 @I4@ INDI|1 NAME Lily /Smith/|1 SEX F|1 BIRT|2 DATE 2015|1 FAMC @F1@|"
            + "0 @I5@ INDI|1 NAME Ada /Smith/|1 SEX F|1 BIRT|2 DATE " + (DateTime.Now.Year - 80) + "|1 FAMC @F1@|"
            + "0 @F1@ FAM|1 HUSB @I1@|1 WIFE @I2@|1 CHIL @I4@|1 CHIL @I5@|0 @F2@ FAM|1 HUSB @I3@|1 WIFE @I2@";

        /// <summary>
        /// Every written file, the GENDEX and RSS files included, is joined into one string, so a
        /// single Contains or DoesNotContain check covers the whole site.
        /// </summary>
        private static string AllPages(UGedProject proj)
        {
            string all = "";
            foreach (string file in Directory.GetFiles(proj.HtmlPath))
                all += File.ReadAllText(file);
            return all;
        }

        [Fact]
        public void PeopleBornAfterTheCutOffAreExcluded()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.Privacy = false;
            // The GENDEX file is turned on so that excluded names must be missing from it as well.
            proj.CreateGendexFile = true;
            GedReader gr = Gedcom.Read(Family, proj);
            gr.ExcludeLivingIndividuals();

            Assert.Equal(2, gr.MyIndividuals.Count);
            Assert.Equal("Ada", gr.MyIndividuals["@I5@"].Forenames);
            // Emma's removal leaves the first family with "?" as its wife, while the second family
            // is dropped.
            Assert.Equal("?", gr.MyFamilies["@F1@"].Wife);
            Assert.Equal(1, gr.MyFamilies.Count);
            // Only Ada's link to the first family is left; Lily's went with her.
            Assert.Equal(1, gr.MyChildren.Count);

            gr.SaveAsHTM();
            string site = AllPages(proj);
            Assert.Contains("Robert SMITH", site);
            Assert.DoesNotContain("Emma", site);
            Assert.DoesNotContain("Jack", site);
            Assert.DoesNotContain("Lily", site);
        }

        [Fact]
        public void PrivacyHidesTheBirthDatesOfTheLiving()
        {
            UGedProject proj = Gedcom.Project(Gedcom.NewFolder());
            proj.CreateGendexFile = true;
            proj.CreateRssFeed = true;
            GedReader gr = Gedcom.Read(Family, proj);

            Assert.True(gr.MyIndividuals["@I2@"].IsPrivate);
            Assert.Equal("[private]", gr.MyIndividuals["@I2@"].BirthDateText);
            Assert.False(gr.MyIndividuals["@I1@"].IsPrivate);

            gr.SaveAsHTM();
            string site = AllPages(proj);
            // The two spaces before "[private]" are part of the expected text.
            Assert.Contains("Emma JONES</b>&nbsp;(RIN: 2) was born  [private]", site);
            Assert.Contains("12 March 1900", site);
            // "1990" must not appear anywhere, including the RSS feed turned on above.
            Assert.DoesNotContain("1990", site);
        }
    }
}
