/*
 * Holds every setting of one project as public fields with defaults: page titles, input and output
 * paths, feature switches, numeric limits, and editable page text, all laid out for XML
 * serialization. UGedProject owns a PersonPagesProperties instance for person-page labels and a
 * DateStringProperties instance for date-qualifier words, and both are created with their own
 * defaults whenever a project is created. The seven free-text page bodies use the CDATA wrapper.
 * Its IXmlSerializable members write each body as a CDATA section and read it back as plain text,
 * so markup inside the text is not escaped. Nothing here opens or writes a file; these classes
 * only define the shape of the XML.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UncleGED.Utils;

namespace UncleGED.Application 
{
    public class UGedProject
    {
        /// <summary>
        /// Page titles are plain strings with English defaults. Under XmlSerializer each public
        /// field becomes an element with the same name, so renaming a field changes the saved
        /// format, and a file written under the old name would no longer fill it.
        /// </summary>
        public string ProjectName = "New Uncle GED Project";
        public string MainPageTitle = "My Family";
        public string IndiIndexPageTitle = "Index Of Individuals";
        public string StatsPageTitle = "Statistics";
        public string LocationsPageTitle = "Locations";
        public string OccupationsPageTitle = "Occupations";
        public string SurnamesPageTitle = "Surnames";
        public string SourcesPageTitle = "Bibliography";
        public string ChronoPageTitle = "Chronology Of Events";
        /// <summary>
        /// FileSource starts empty and GedComFile has a fixed default file name. Both are stored as
        /// given, and nothing here checks that the file exists.
        /// </summary>
        public string FileSource = "";
        public string GedComFile = "temp_ged55.ged";
        /// <summary>
        /// Both paths are built when the object is constructed by appending a backslash-separated
        /// folder name to the value of ugvbtools.VbTools.GetUserPath(), so the default depends on
        /// where that call points. A saved value read back by XmlSerializer overwrites it.
        /// </summary>
        public string GedcomPath = ugvbtools.VbTools.GetUserPath() + "\\gedcom";
        public string HtmlPath = ugvbtools.VbTools.GetUserPath() + "\\html";
        /// <summary>
        /// The default is a fixed absolute Windows folder; nothing here checks that it exists.
        /// </summary>
        public string HtmlHelpCompiler = @"C:\Program Files\HTML Help Workshop";
        public string AuthorsName = "";
        public string AuthorsEmail = "";
        public string AuthorsUrl = "";
        /// <summary>
        /// The prefix, the relative image paths and the marker string are kept verbatim. There is
        /// no path or format check.
        /// </summary>
        public string FamFilePrefix = "fam";
        public string BannerFile = "./images/ug_banner.gif";
        public string BackgroundFile = "./images/ug_bkgrd.gif";
        public string MarkForMoreLinks = "+";
        /// <summary>
        /// The numeric limits carry no range checks here. For example, nothing stops MinChildBirth
        /// from exceeding MaxChildBirth or MinMarrAge from being negative, so any reader of these
        /// fields gets whatever a saved project holds.
        /// </summary>
        public int FirstFamily = 1;
        public int BirthCutOffYears = 80;
        public int MaxLivingAge = 75;
        public int MaxIndPerPage = 50;
        /// <summary>
        /// LocEstimateMethod and ChronoCutOff are short, so a saved value outside -32768..32767
        /// cannot be deserialized into them; the other limits are int.
        /// </summary>
        public short LocEstimateMethod = 1;
        public int MaxIterations = 5;
        public int MaxChildBirth = 50;
        public int MinChildBirth = 20;
        public int MinMarrAge = 20;
        public int MaxAgeDifference = 10;
        public int AboutEquals = 2;
        public short ChronoCutOff = 1900;


        /// <summary>
        /// Bools without an initializer start false, exactly like those written "= false". Only the
        /// ones set to true here are on by default.
        /// </summary>
        public bool OccLocEqualsOccText;
        public bool DoDateEstimation;
        public bool CreateStatsPage = true;
        public bool CreateLocPage = true;
        public bool CreateOccupationsPage = true;
        public bool CreateChronoPage = true;
        public bool CreateListReport = true;
        public bool DoCompileHtml;
        public bool UseBanner = true;
        public bool UseBackground = true;
        public bool SourcesInNewWindow = true;
        public bool AddSpaceToConc;
        public bool MostRecentOnPage = true;
        public bool HiLiteMostRecent = true;
        public bool MostRecentOnIndex = true;
        public bool UseTagToText;
        public bool AddUserCopyright = false;
        public bool IgnoreOccupations = true;
        public bool LocReverseOrder = true;
        public bool LocStripTrailingPunc;
        public bool ChronoLinks = true;
        public bool Privacy = true;
        public bool SurnamesAllCaps = true;
        public bool AddKeywords = true;
        public bool DisplayRIN = true;
        public bool DisplayMRIN = true;
        public bool ExcludeLivingIndividualsAfterBirthCutOff = false;
        public bool ExcludeNotes = false;
        public bool HomeEqualsHomePage = false;

        public bool AddPedigreeToPerson;

        public bool AddSurnameCount = true;

        public bool LocDisplayEventDates;
 
        /// <summary>
        /// The Gendex and RSS switches default to off. DaysRecent and RssRootURL are stored whether
        /// or not CreateRssFeed is on.
        /// </summary>
        public bool CreateGendexFile = false;
       
        public bool CreateRssFeed = false;
        public int DaysRecent = 90;
        public string RssRootURL = "";

        /// <summary>
        /// CSSOption, PageStyle and PageFileExtension are bare int codes starting at 0. This class
        /// gives no meaning to any value and does not restrict them.
        /// </summary>
        public int CSSOption = 0;
        public string CSSFile = "";

        public bool SuppressLastUpdateOnHomePage = false;
        /// <summary>
        /// The constructor body runs after every field initializer, including PersonPages and
        /// DateStrings declared below it. Giving each page text an empty CDATA keeps the field
        /// non-null, so XmlSerializer writes an element for it instead of omitting it. A loaded
        /// file that lacks one of these elements leaves the empty text in place.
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


        /// <summary>
        /// Nested settings objects. XmlSerializer writes them as child elements built from their
        /// public read/write properties, not from the private mvar fields.
        /// </summary>
        public PersonPagesProperties PersonPages = new PersonPagesProperties();
        public DateStringProperties DateStrings = new DateStringProperties();

        //Page Style
        public bool UseCSS = true;
        public int PageStyle = 0;
        /// <summary>
        /// RssDescription has no initializer, so it stays null until set, and XmlSerializer writes
        /// no element for it while it is null.
        /// </summary>
        public string RssDescription;
        public int PageFileExtension = 0;

        //Dynamic table of Lineage
        public int DotlNumberingStyle = 0;
        /// <summary>
        /// The Dotl and Ahn groups each pair a generation count, defaulting to 10, with an
        /// individuals string, defaulting to empty. That string is neither parsed nor checked here.
        /// </summary>
        public int DotlNumGenerations = 10;
        public bool DotlCreateDescendantOutline;
        public string DotlIndividuals = "";
        public bool DotlSSLinks;

        public int AhnNumGenerations = 10;
        public bool AhnCreateAhnentafels;
        public string AhnIndividuals = "";
        public bool AhnSSLinks;
        public bool FamPageMenuAtTop;

        /// <summary>
        /// Declaring the element type as CDATA makes XmlSerializer call CDATA.WriteXml and ReadXml
        /// for each page text, so the body is saved inside a CDATA section rather than as escaped
        /// text.
        /// </summary>
        [XmlElement("IndiIndexPageText", typeof(CDATA))]
        public CDATA IndiIndexPageText;

        [XmlElement("StatsPageText", typeof(CDATA))]
        public CDATA StatsPageText;

        [XmlElement("MainPageText", typeof(CDATA))]
        public CDATA MainPageText;

        [XmlElement("ChronoPageText", typeof(CDATA))]
        public CDATA ChronoPageText;

        [XmlElement("LocationsPageText", typeof(CDATA))]
        public CDATA LocationsPageText;

        [XmlElement("OccupationsPageText", typeof(CDATA))]
        public CDATA OccupationsPageText;

        [XmlElement("SurnamesPageText", typeof(CDATA))]
        public CDATA SurnamesPageText;

    }

    /// <summary>
    /// Label strings for person pages, plus the LastUpdatedDisplay flag. Each is a read/write
    /// property over a private mvar field, so the saved XML carries the property names.
    /// </summary>
    public class PersonPagesProperties
    {
        private string mvarPageTitleString;
        private string mvarBornString;
        private string mvarDiedString;
        private string mvarMarriedString;
        private string mvarFatherString;
        private string mvarMotherString;
        private string mvarMaleString;
        private string mvarFemaleString;
        private string mvarFamilyString;
        private string mvarSourcesString;
        private string mvarNotesString;
        private string mvarPedigreeString;
        private string mvarMarriageString;
        private string mvarLastUpdatedString;
        private bool mvarLastUpdatedDisplay;

        /// <summary>
        /// All defaults are assigned here rather than in field initializers. The labels are short
        /// English words or abbreviations, and LastUpdatedDisplay starts true.
        /// </summary>
        public PersonPagesProperties()
        {
            mvarPageTitleString = "Person Page - [N]";
            mvarBornString = "b.";
            mvarDiedString = "d.";
            mvarMarriedString = "m.";
            mvarFatherString = "Father";
            mvarMotherString = "Mother";
            mvarMaleString = "M";
            mvarFemaleString = "F";
            mvarFamilyString = "Family";
            mvarSourcesString = "Sources";
            mvarNotesString = "Notes";
            mvarPedigreeString = "Pedigree";
            mvarMarriageString = "Marriage";
            mvarLastUpdatedString = "Last Updated";
            mvarLastUpdatedDisplay = true;
        }

        /// <summary>
        /// Like every property in this class, the setter accepts null or empty text without checks
        /// and the getter returns it unchanged.
        /// </summary>
        public string PageTitleString
        {
            get
            {
                return mvarPageTitleString;
            }
            set
            {
                mvarPageTitleString = value;
            }
        }

        public string BornString
        {
            get
            {
                return mvarBornString;
            }
            set
            {
                mvarBornString = value;
            }
        }

        public string DiedString
        {
            get
            {
                return mvarDiedString;
            }
            set
            {
                mvarDiedString = value;
            }
        }

        public string MarriedString
        {
            get
            {
                return mvarMarriedString;
            }
            set
            {
                mvarMarriedString = value;
            }
        }

        public string FatherString
        {
            get
            {
                return mvarFatherString;
            }
            set
            {
                mvarFatherString = value;
            }
        }

        public string MotherString
        {
            get
            {
                return mvarMotherString;
            }
            set
            {
                mvarMotherString = value;
            }
        }

        public string MaleString
        {
            get
            {
                return mvarMaleString;
            }
            set
            {
                mvarMaleString = value;
            }
        }

        public string FemaleString
        {
            get
            {
                return mvarFemaleString;
            }
            set
            {
                mvarFemaleString = value;
            }
        }

        public string FamilyString
        {
            get
            {
                return mvarFamilyString;
            }
            set
            {
                mvarFamilyString = value;
            }
        }

        public string SourcesString
        {
            get
            {
                return mvarSourcesString;
            }
            set
            {
                mvarSourcesString = value;
            }
        }

        public string NotesString
        {
            get
            {
                return mvarNotesString;
            }
            set
            {
                mvarNotesString = value;
            }
        }

        public string PedigreeString
        {
            get
            {
                return mvarPedigreeString;
            }
            set
            {
                mvarPedigreeString = value;
            }
        }

        public string MarriageString
        {
            get
            {
                return mvarMarriageString;
            }
            set
            {
                mvarMarriageString = value;
            }
        }

        public string LastUpdatedString
        {
            get
            {
                return mvarLastUpdatedString;
            }
            set
            {
                mvarLastUpdatedString = value;
            }
        }

        public bool LastUpdatedDisplay
        {
            get
            {
                return mvarLastUpdatedDisplay;
            }
            set
            {
                mvarLastUpdatedDisplay = value;
            }
        }


    }


    /// <summary>
    /// The property names match the GEDCOM date qualifiers FROM, TO, BEF, AFT, BET, AND, ABT, EST,
    /// CAL and INT. Each property holds the text stored for that keyword and can be changed freely.
    /// </summary>
    public class DateStringProperties
    {
        private string mvarFROM;//local copy
        private string mvarTO;//local copy
        private string mvarBEF;//local copy
        private string mvarAFT;//local copy
        private string mvarBET;//local copy
        private string mvarAND;//local copy
        private string mvarABT;//local copy
        private string mvarEST;//local copy
        private string mvarCAL;//local copy
        private string mvarINT;//local copy

        /// <summary>
        /// EST and CAL defaults carry their own parentheses, BEF, AFT, BET, ABT and INT end in a
        /// period, and FROM, TO and AND are bare words.
        /// </summary>
        public DateStringProperties()
        {
            mvarFROM = "from";
            mvarTO = "to";
            mvarBEF = "bef.";
            mvarAFT = "aft.";
            mvarBET = "bet.";
            mvarAND = "and";
            mvarABT = "abt.";
            mvarEST = "(est)";
            mvarCAL = "(calc)";
            mvarINT = "int.";
        }
        public string FROM
        {
            get
            {
                return mvarFROM;
            }
            set
            {
                mvarFROM = value;
            }
        }
        public string TO
        {
            get
            {
                return mvarTO;
            }
            set
            {
                mvarTO = value;
            }
        }
        public string BEF
        {
            get
            {
                return mvarBEF;
            }
            set
            {
                mvarBEF = value;
            }
        }
        public string AFT
        {
            get
            {
                return mvarAFT;
            }
            set
            {
                mvarAFT = value;
            }
        }
        public string BET
        {
            get
            {
                return mvarBET;
            }
            set
            {
                mvarBET = value;
            }
        }
        public string AND
        {
            get
            {
                return mvarAND;
            }
            set
            {
                mvarAND = value;
            }
        }
        public string ABT
        {
            get
            {
                return mvarABT;
            }
            set
            {
                mvarABT = value;
            }
        }
        public string EST
        {
            get
            {
                return mvarEST;
            }
            set
            {
                mvarEST = value;
            }
        }
        public string CAL
        {
            get
            {
                return mvarCAL;
            }
            set
            {
                mvarCAL = value;
            }
        }
        public string INT
        {
            get
            {
                return mvarINT;
            }
            set
            {
                mvarINT = value;
            }
        }
    }

    /// <summary>
    /// Do not change, a stub used whilst we are saving in XML format to preserve CData
    /// </summary>
    public class CDATA : IXmlSerializable
    {
        /// <summary>
        /// The wrapped text. It is set only by the constructor or by ReadXml, because Text has no
        /// setter.
        /// </summary>
        private string text;

        /// <summary>
        /// Leaves text null. XmlSerializer needs this public parameterless constructor to create
        /// the object before calling ReadXml.
        /// </summary>
        public CDATA()
        {
        }

        public CDATA(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Read-only, so changing a page body means assigning a new CDATA.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Returns null, the value IXmlSerializable expects when no schema is supplied.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Entered with the reader on the wrapper element, which must be fully consumed before
        /// returning.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // ReadString joins the element's text and CDATA nodes into one string, so a body
            // written by WriteXml comes back without the CDATA markers.
            text = reader.ReadString();
            // Steps past the closing tag of the wrapper. Without this the reader would still sit
            // on that end element when the serializer goes on to the next field.
            reader.Read();
        }

        /// <summary>
        /// The serializer has already written the start tag named in the XmlElement attribute; this
        /// method only fills it with one CDATA section.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteCData(text);
        }

        #endregion
    }

}
