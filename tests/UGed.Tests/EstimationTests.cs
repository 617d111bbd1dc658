using System;
using Xunit;

namespace UGed.Tests
{
    public class EstimationTests
    {
        [Theory]
        // death 1900: no older than MaxLivingAge (75)
        [InlineData("0 @I1@ INDI|1 SEX M|1 DEAT|2 DATE 1900", 1825, 1900)]
        // baptism 1850: at most MaxBaptismAge (10) years before it
        [InlineData("0 @I1@ INDI|1 SEX M|1 BAPM|2 DATE 1850", 1840, 1850)]
        // burial bounds birth like death
        [InlineData("0 @I1@ INDI|1 SEX M|1 BURI|2 DATE 1900", 1825, 1900)]
        // father born 1850 (+MinMarrAge) and died 1880 (born before that year)
        [InlineData("0 @I1@ INDI|1 SEX F|1 FAMC @F1@|0 @I2@ INDI|1 SEX M|1 BIRT|2 DATE 1850|1 DEAT|2 DATE 1880|1 FAMS @F1@|"
            + "0 @F1@ FAM|1 HUSB @I2@|1 CHIL @I1@", 1870, 1879)]
        // mother born 1800: child born within MinChildBirth..MaxChildBirth (20..50) after her, before her death
        [InlineData("0 @I1@ INDI|1 SEX F|1 FAMC @F1@|0 @I2@ INDI|1 SEX F|1 BIRT|2 DATE 1800|1 DEAT|2 DATE 1840|1 FAMS @F1@|"
            + "0 @F1@ FAM|1 WIFE @I2@|1 CHIL @I1@", 1820, 1840)]
        // husband born 1850 (within MaxAgeDifference, 10) and married 1875 (at least MinMarrAge before)
        [InlineData("0 @I1@ INDI|1 SEX F|1 FAMS @F1@|0 @I2@ INDI|1 SEX M|1 BIRT|2 DATE 1850|1 FAMS @F1@|"
            + "0 @F1@ FAM|1 HUSB @I2@|1 WIFE @I1@|1 MARR|2 DATE 1875", 1840, 1855)]
        // wife's death 1860 caps the husband's birth at 1860 less MinMarrAge
        [InlineData("0 @I1@ INDI|1 SEX M|1 FAMS @F1@|0 @I2@ INDI|1 SEX F|1 BIRT|2 DATE 1830|1 DEAT|2 DATE 1860|1 FAMS @F1@|"
            + "0 @F1@ FAM|1 HUSB @I1@|1 WIFE @I2@", 1820, 1840)]
        // a child born 1880: the parent is born MinChildBirth (20) years before at the latest and
        // MaxLivingAge (75) years before at the earliest
        [InlineData("0 @I1@ INDI|1 SEX M|1 FAMS @F1@|0 @I2@ INDI|1 SEX M|1 BIRT|2 DATE 1880|1 FAMC @F1@|"
            + "0 @F1@ FAM|1 HUSB @I1@|1 CHIL @I2@", 1805, 1860)]
        public void ConstraintsBoundTheBirthYear(string records, int min, int max)
        {
            GedReader gr = Gedcom.Read(records);
            gr.EstimateBirthDates();
            Assert.Equal(min, gr.MyIndividuals["@I1@"].MinBirthYear);
            Assert.Equal(max, gr.MyIndividuals["@I1@"].MaxBirthYear);
            Assert.Equal(min == max ? min + " (calc)" : "between " + min + " and " + max + " (calc)",
                gr.MyIndividuals["@I1@"].BirthDateText);
        }

        [Fact]
        public void RecordedBirthDatesAreLeftAlone()
        {
            GedReader gr = Gedcom.Read("0 @I1@ INDI|1 SEX M|1 BIRT|2 DATE 1850|1 DEAT|2 DATE 1900");
            gr.EstimateBirthDates();
            Assert.False(gr.MyIndividuals["@I1@"].DidEstimate);
            Assert.Equal("1850", gr.MyIndividuals["@I1@"].BirthDateText);
        }

        [Theory]
        [InlineData("", 0, false, 0)]
        [InlineData("1850", 1850, false, 0)]
        [InlineData("ABT 1850", 1850, true, 1)]
        [InlineData("1850 (EST)", 1850, true, 1)]
        [InlineData("1850 (calc)", 1850, true, 1)]
        [InlineData("BEF 1850", 1850, true, 4)]
        [InlineData("AFT 1850", 1850, true, 5)]
        [InlineData("between 1850 and 1860 (calc)", 1850, true, 6)]
        [InlineData("BET 1850 AND 1860", 1850, true, 6)]
        [InlineData("bet. 1850 and 1860", 1850, true, 6)]
        [InlineData("3 FEB 1776/7", 1776, true, 1)]
        public void GetDatesReadsTheYearAndQualifier(string text, int year, bool about, int style)
        {
            DateTime dt = DateTime.Now;
            int y = -1, s = -1;
            bool a = !about;
            Tools.GetDates(text, ref dt, ref y, ref a, ref s);
            Assert.Equal(year, y);
            Assert.Equal(about, a);
            Assert.Equal(style, s);

            // The other version's copy reads dates the same way.
            y = -1; s = -1; a = !about;
            UncleGED.Utils.Tools.GetDates(text, ref dt, ref y, ref a, ref s);
            Assert.Equal(year, y);
            Assert.Equal(about, a);
            Assert.Equal(style, s);
        }
    }
}
