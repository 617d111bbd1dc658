/*
 * Holds one project's settings as public fields: source and output folders, on/off switches such
 * as CreateChronoPage, page titles and intro texts, display options and numeric limits. Titles are
 * plain strings, while the intro texts are CDATA wrappers, so when the object is written with
 * XmlSerializer their content goes out as CDATA sections. Date qualifier words and person page
 * labels sit in nested cDateStrings and cPersonPages objects, which are created with each project.
 * The constructor only replaces the null page texts with empty ones; every other default comes
 * from a field initializer.
 */
using System;

namespace UGed
{
    public class UGedProject
    {
        /// <summary>
        /// Fields with initializers give a new project its defaults; fields without one start at
        /// false, zero or null.
        /// </summary>
        public bool AddSpaceToConc;
        public int AboutEquals = 2;
        public bool AddKeywords = true;
        public bool AddSurnameCount = true;
        public bool AddPedigreeToPerson;
        public string AuthorsEmail = "";
        public string AuthorsName = "";
        public string AuthorsUrl = "";
        public string BackgroundFile = @"./images/ug_bkgrd.gif";
        public string BannerFile = @"./images/ug_banner.gif";
        public int BirthCutOffYears = 80;
        public bool ChronoLinks = true;
        public string ChronoPageTitle = "Chronology Of Events";
        /// <summary>
        /// XmlSerializer writes this field as an element named ChronoPageText and, through the
        /// CDATA type, puts its text in a CDATA section; the other page-text fields follow the same
        /// pattern.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ChronoPageText", Type = typeof(CDATA))]
        public CDATA ChronoPageText;
        public short ChronoCutOff = 1900;
        public int CSSOption;
        public bool CreateChronoPage = true;
        public bool CreateGendexFile = false;
        public bool CreateListReport = true;
        public bool CreateLocPage = true;
        public bool CreateOccupationsPage = true;
        public bool CreateRssFeed = false;
        public bool CreateStatsPage = true;
        public cDateStrings DateStrings = new cDateStrings();
        public bool DisplayMRIN = true;
        public bool DisplayRIN = true;
        public bool DoCompileHtml = false;
        public bool DoDateEstimation = false;
        public bool ExcludeLivingIndividualsAfterBirthCutOff;
        public bool ExcludeNotes = false;
        public int FirstFamily;
        public string FamFilePrefix = "fam";
        public bool FamPageMenuAtTop = false;
        public string FileSource = "";
        public string GedComFile = "temp_ged55.ged";
        /// <summary>
        /// Evaluated once per instance when the project is constructed, appending a gedcom
        /// subfolder to whatever VbTools.GetUserPath returns at that moment.
        /// </summary>
        public string GedcomPath = ugvbtools.VbTools.GetUserPath() + @"\gedcom";
        public bool HiLiteMostRecent = true;
        public bool HomeEqualsHomePage = false;
        public string HtmlHelpCompiler = @"C:\Program Files\HTML Help Workshop";
        /// <summary>
        /// Built the same way as GedcomPath, but with an html subfolder.
        /// </summary>
        public string HtmlPath = ugvbtools.VbTools.GetUserPath() + @"\html";
        public bool IgnoreOccupations = true;
        public string IndiIndexPageTitle = "Index Of Individuals";
        [System.Xml.Serialization.XmlElement("IndiIndexPageText", Type = typeof(CDATA))]
        public CDATA IndiIndexPageText;
        public string LocationsPageTitle = "Locations";
        [System.Xml.Serialization.XmlElement("LocationsPageText", Type = typeof(CDATA))]
        public CDATA LocationsPageText;
        public short LocEstimateMethod = 1;
        public bool LocReverseOrder = true;
        public string MainPageTitle = "My Family";
        [System.Xml.Serialization.XmlElement("MainPageText", Type = typeof(CDATA))]
        public CDATA MainPageText;
        public string MarkForMoreLinks = "+";
        public int MaxAgeDifference = 10;
        public int MaxChildBirth = 50;
        public int MaxIndPerPage = 50;
        public int MaxIterations = 5;
        public int MaxLivingAge = 75;
        public int MinChildBirth = 20;
        public int MinMarrAge = 20;
        public bool MostRecentOnIndex = true;
        public bool MostRecentOnPage = true;
        public string OccupationsPageTitle = "Occupations";
        [System.Xml.Serialization.XmlElement("OccupationsPageText", Type = typeof(CDATA))]
        public CDATA OccupationsPageText;
        public int PageFileExtension = 0;
        public int PageStyle;
        public bool Privacy = true;
        public string ProjectName = "New Uncle GED Project";
        public bool SourcesInNewWindow = true;
        public string SourcesPageTitle = "Bibliography";
        public string StatsPageTitle = "Statistics";
        [System.Xml.Serialization.XmlElement("StatsPageText", Type = typeof(CDATA))]
        public CDATA StatsPageText;
        public bool SurnamesAllCaps = true;
        public string SurnamesPageTitle = "Surnames";
        [System.Xml.Serialization.XmlElement("SurnamesPageText", Type = typeof(CDATA))]
        public CDATA SurnamesPageText;
        public bool UseBackground = true;
        public bool UseBanner = true;
        public bool UseCSS = true;
        public bool UseTagToText;

        public string RssRootURL = "";
        /// <summary>
        /// Has no initializer, so unlike RssRootURL and CSSFile it is null on a new project.
        /// </summary>
        public string RssDescription;
        public string CSSFile = "";

        public bool AddUserCopyright;
        public bool LocDisplayEventDates;
        public bool LocStripTrailingPunc;
        public bool OccLocEqualsOccText;

        /// <summary>
        /// Created with the project, so the person page labels start from the cPersonPages
        /// defaults.
        /// </summary>
        public cPersonPages PersonPages = new cPersonPages();

        /// <summary>
        /// Gives each of the seven page-text fields an empty CDATA instead of null, so a new
        /// project returns empty Text values for them.
        /// </summary>
        public UGedProject()
        {
            this.IndiIndexPageText = new CDATA("");
            this.StatsPageText = new CDATA("");
            this.MainPageText = new CDATA("");
            this.ChronoPageText = new CDATA("");
            this.LocationsPageText = new CDATA("");
            this.OccupationsPageText = new CDATA("");
            this.SurnamesPageText = new CDATA("");
        }


    }
}
