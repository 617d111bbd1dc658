/*
 * Builds the HTML for a genealogy site: a person-page template, the navigation menu, parent and
 * child entries for person pages, and the occupations index page. The template holds
 * <%WEB_PAGE_TITLE%>, <%PAGE_TITLE%> and <%PERSON_BLOCK%> tokens that it never fills itself. The
 * parent lookups all follow the same path: they build a key from FamilyID plus ID, look it up in
 * MyChildren, then read the Wife or Husband of MyFamilies[c.FamilyID] from MyIndividuals, and fall
 * back to a "?" or "{UNKNOWN}" placeholder on any failure. BuildOccupationsReport first calls
 * GetOccupations to rebuild MyOccupations, then sorts the entries through a SortedList and writes
 * them grouped under headings. All options come from m_cfg, and file links are built from
 * FamFilePrefix and _pext.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Text;
using UncleGED.Collections;
using UncleGED.Utils;
using UncleGED.Application;
using UncleGED.Documentation;
using log4net;


namespace UncleGED
{
    #region GedReader

    public partial class GedReader
    {

        #region GetPersonPageTemplate

        /// <summary>
        /// Gets a string containing the content for a person page.
        /// </summary>
        /// <returns>
        /// A string containing the content for a person page.
        /// </returns>
        private string GetPersonPageTemplate()
        {

            // The template is built in memory, with le as the CRLF line ending and lq as a
            // double-quote character for attribute values.
            StringBuilder sb = new StringBuilder();
            string lq = '"'.ToString();
            string le = "\r\n";

            //write head info...
            sb.Append( "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">" + le);
            // The html tag is appended without le, so the head tag that follows starts on the same
            // output line.
            sb.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"en\" xml:lang=\"en\">");
            sb.Append( "<head>" + le);
            sb.Append( "<meta http-equiv=\"Content-Type\" content=\"text/html;" + "charset=utf-8\"/>" + le);
            sb.Append( "<title><%WEB_PAGE_TITLE%></title>" + le);
            // The version is read from the executing assembly's file version, with the minor part
            // padded to two digits, so major 3 and minor 5 become "3.05".
            sb.Append( "<meta name=\"Generator\" content=\"UncleGed Version " + FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMajorPart.ToString() + "." + FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMinorPart.ToString("00") + "\"/>" + le);

            //RSS auto-discovery:
            if ( m_cfg.CreateRssFeed )
            {
                // The feed link points at rssfeed.xml under RssRootURL, and MainPageTitle is
                // inserted into the title attribute without encoding.
                string x = string.Format("<link rel=\"alternate\" type=\"application/rss+xml\" href=\"{0}/rssfeed.xml\" title=\"{1} RSS Feed\" />", m_cfg.RssRootURL, m_cfg.MainPageTitle);
                sb.Append(x + le);
            }

            //write link to style sheet...
            if (m_cfg.CSSOption == 1)
            {
                // CSSOption 1 links the fixed uged.css, and 2 links the custom _cssFile, but only
                // when that name is non-empty; option 2 with an empty name writes no stylesheet
                // link at all.
                sb.Append("<link rel = \"stylesheet\" type = \"text/css\" href=\"uged.css\"/>" + le);
            }
            else if (m_cfg.CSSOption == 2 && _cssFile.Length > 0)
            {
                sb.Append(string.Format("<link rel = \"stylesheet\" type = \"text/css\" href=\"{0}\"/>", _cssFile) + le);
            }

            //close head...
            sb.Append( "</head>" + le);

            //start body...
            if ( (m_cfg.UseBackground) && m_cfg.CSSOption == 0)
            {
                // An inline background image is used only when CSSOption is 0. Options 1 and 2 get
                // a bare body tag. Every other case, such as option 0 without a background or an
                // unlisted option value, gets the link-colour attributes.
                sb.Append("<body style=\"background-image: url('" + m_cfg.BackgroundFile + "');\">" + le);
            }
            else if (m_cfg.CSSOption == 1 || m_cfg.CSSOption == 2)
            {
                //let style sheet setup background...
                sb.Append( "<body>" + le);
            }
            else
            {
                sb.Append( "<body link=\"Blue\" vlink=\"Purple\">" + le);
            }

            //banner...
            if (m_cfg.UseBanner)
            {
                // The banner path is inserted into the src attribute exactly as configured.
                sb.Append("<p align=" + lq + "center" + lq + "><img src=" + lq + m_cfg.BannerFile + lq + "></p>" + le);
            }

            //write page title...
            sb.Append("<a name=\"TOP\"></a>" + le);
            // The TOP anchor comes before the heading, and <%PAGE_TITLE%> stays a token here for
            // the caller to substitute.
            sb.Append("<h1 align=\"center\"><%PAGE_TITLE%></h1>" + le);

            //write nav-menu...
            sb.Append( GetMenu() );

            //write the hook...
            sb.Append("<%PERSON_BLOCK%>" + le);

            //write footer...  
            sb.Append("<hr size=\"1\" noshade=\"noshade\"/>" + le);
            sb.Append("<div class=\"copyright\">" + le);

            //add copyright message...
            if (m_cfg.AddUserCopyright && (m_cfg.AuthorsName != ""))
            {
                sb.Append("<p style=\"text-align: center; font-size:smaller; font-style: italic;\">" + le);                
                sb.Append("Copyright &copy; " + DateTime.Now.Year.ToString() + "&nbsp;" + le);
                // The email check is repeated after the name so that the mailto anchor is opened
                // and closed together; an empty email leaves the name as plain text.
                if (m_cfg.AuthorsEmail != "")
                {
                    sb.Append("<a href=" + lq + "mailto:" + m_cfg.AuthorsEmail + lq + ">");
                }
                sb.Append(m_cfg.AuthorsName);
                if (m_cfg.AuthorsEmail != "")
                {
                    sb.Append("</a>" + le);
                }
                sb.Append("</p>" + le);
            }


            //final generation message...
            sb.Append("<p style=\"text-align: center; font-size:smaller; font-style: italic;\">" + le);
            // The generation date uses the "dd MMMM yyyy" pattern (two-digit day, full month name
            // in the current culture, four-digit year), and the version is formatted the same way
            // as in the Generator meta tag.
            sb.Append("This page was created on " + DateTime.Now.ToString("dd MMMM yyyy") + 
                " using <a href=" + lq + "http://genealogy-pages.example/uged" + lq + " target=_blank>UncleGed - GEDCOM-to-HTML software</a>  ver. " +
                FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMajorPart.ToString() + "." +
                FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileMinorPart.ToString("00"));
            sb.Append(" - Copyright &copy; 1999-2007 A. B. Writer");
            sb.Append("</p>" + le);
            sb.Append("</div>" + le);
            sb.Append("</body>" + le);
            sb.Append("</html>" + le);

            // The returned string still contains all three tokens.
            return sb.ToString();

        }

        #endregion


        #region GetMenu

        /// <summary>
        /// Get the HTML for the nav menu.
        /// </summary>
        /// <returns>
        /// The HTML for the nav menu.
        /// </returns>
        private string GetMenu()
        {
            // Builds a one-row, full-width table with one cell per navigation link, using SEP as
            // the CRLF line ending.
            StringBuilder sb = new StringBuilder();
            string SEP = "\r\n";

            sb.Append("            <div align=\"center\">" + SEP);
            sb.Append("                <table border=\"1\" cellpadding=\"0\" cellspacing=\"0\" " +
                "style=\"width: 100%\">" + SEP);
            sb.Append("                    <tr>" + SEP);

            //start - main...
            sb.Append("                        <td align=\"center\">" + SEP);
            if (!m_cfg.HomeEqualsHomePage)
            {
                // Home points to the site's own index page unless HomeEqualsHomePage is set, in
                // which case it points to AuthorsUrl.
                sb.Append("                            <a href=\"index" + this._pext + "\">Home</a>" + SEP);
            }
            else
            {
                sb.Append("                            <a href=\"" + m_cfg.AuthorsUrl + "\">Home</a>" + SEP);
            }
            sb.Append("                        </td>" + SEP);

            //start - ind_idx...
            sb.Append("                        <td align=\"center\">" + SEP);
            // Page names follow one rule throughout: with the prefix "fam" the bare name is used,
            // and any other prefix is prepended with an underscore. For example, prefix "smith"
            // and a _pext of ".htm" give "smith_ind_idx.htm".
            if (m_cfg.FamFilePrefix == "fam")
            {
                sb.Append("                            <a href=\"ind_idx" + this._pext + "\">Index</a>" + SEP);
            }
            else
            {
                sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_ind_idx" + this._pext + "\">Index</a>" + SEP);
            }

            sb.Append("                        </td>                        " + SEP);

            //start - surnames...
            sb.Append("                        <td align=\"center\">" + SEP);
            // Surnames follows the same prefix rule as Index, and both cells are always present.
            if (m_cfg.FamFilePrefix == "fam")
            {
                sb.Append("                            <a href=\"surnames" + this._pext + "\">Surnames</a>" + SEP);
            }
            else
            {
                sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_surnames" + this._pext + "\">Surnames</a>" + SEP);
            }
            sb.Append("                        </td>" + SEP);

            //start - stats...
            if (m_cfg.CreateStatsPage)
            {
                // Stats, Chrono, Locations and Occupations cells are added only when their Create
                // flags are set, so the row has between three and seven cells.
                sb.Append("                        <td align=\"center\">" + SEP);
                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"stats" + this._pext + "\">Stats</a>" + SEP);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_stats" + this._pext + "\">Stats</a>" + SEP);
                }
                sb.Append("                        </td>" + SEP);
            }

            if (m_cfg.CreateChronoPage)
            {
                sb.Append("                        <td align=\"center\">" + SEP);
                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"chrono" + this._pext + "\">Chrono</a>" + SEP);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_chrono" + this._pext + "\">Chrono</a>" + SEP);
                }
                sb.Append("                        </td>" + SEP);
            }

            if (m_cfg.CreateLocPage)
            {
                sb.Append("                        <td align=\"center\">" + SEP);
                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"locations" + this._pext + "\">Locations</a>" + SEP);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_locations" + this._pext + "\">Locations</a>" + SEP);
                }
                sb.Append("                        </td>" + SEP);
            }

            if (m_cfg.CreateOccupationsPage)
            {
                sb.Append("                        <td align=\"center\">" + SEP);
                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"occupations" + this._pext + "\">Occupations</a>" + SEP);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_occupations" + this._pext + "\">Occupations</a>" + SEP);
                }
                sb.Append("                        </td>" + SEP);
            }

            //final...
            sb.Append("                    </tr>" + SEP);
            sb.Append("                </table>" + SEP);
            sb.Append("            </div>" + SEP);

            return sb.ToString();
        }

        #endregion

        #region GetChild

        /// <summary>
        /// Get individual's information for children list on person page.
        /// </summary>
        /// <param name="p">Child's index number.</param>
        /// <returns>A string containing HTML for the child.</returns>
        private string GetChild(string p)
        {
            // p is a string key into MyIndividuals, not a position.
            string res = "";
            string s1 = "";

            // The display name is "Forenames Surname", with ", Suffix" appended only when a suffix
            // exists.
            if (MyIndividuals[p].Suffix == "")
            {
                s1 = MyIndividuals[p].Forenames + " " + MyIndividuals[p].Surname;
            }
            else
            {
                s1 = MyIndividuals[p].Forenames + " " + MyIndividuals[p].Surname + ", " + MyIndividuals[p].Suffix;
            }

            // The name is encoded after it is fully assembled, so the suffix and separators are
            // escaped together.
            s1 = WebUtility.HtmlEncode(s1);

            //change marker if the child has spouses of their own...
            if (MyIndividuals[p].HasOwnFamily)
            {
                // Children with a family of their own get the MarkForMoreLinks marker before the
                // link; the others get three non-breaking spaces in its place.
                res = string.Format( "{0}&nbsp;<a href=\"{1}\">{2}</a>",
                    m_cfg.MarkForMoreLinks,
                    MyIndividuals[p].LinkPage, s1);
            }
            else
            {
                res = string.Format("&nbsp;&nbsp;&nbsp;<a href=\"{0}\">{1}</a>",
                    MyIndividuals[p].LinkPage, s1);
            }

            // Each date is added only when its text is non-empty, labelled with _pinfoBorn or
            // _pinfoDied, and HTML-encoded.
            if (MyIndividuals[p].BirthDateText != "")
            {
                res += string.Format(", {0} {1}", this._pinfoBorn, WebUtility.HtmlEncode(MyIndividuals[p].BirthDateText));
            }

            if (MyIndividuals[p].DeathDateText != "")
            {
                res += string.Format(", {0} {1}", this._pinfoDied, WebUtility.HtmlEncode(MyIndividuals[p].DeathDateText));
            }

            return res;
        }

        #endregion


        #region GetMother

        /// <summary>
        /// Get the list item containing information about an individual's mother.
        /// Include a link to her personal page, how ever, she may or may not 
        /// exist in the database.
        /// </summary>
        /// <param name="individual">The individual for which to retrieve mother.</param>
        /// <returns></returns>
        private string GetMother(Individual individual)
        {
            //get the child family id for this individual...
            string ck = individual.FamilyID + individual.ID;
            // This "?" item is returned when there is no child record, when the family's wife is
            // "?", or when any lookup throws.
            string res = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.MotherString);
            string cs = "";
     
            Child c;
            try
            {
                // The lookup and cast sit in a try block, so a lookup or cast that throws leaves c
                // null and the default item is kept.
                c = (Child)MyChildren[ck];
            }
            catch
            {
                c = null;
            }

            if (c != null)
            {
                //we have the child reference...
                try
                {
                    // A wife value of "?" means no mother is recorded, so the default item stays.
                    if (MyFamilies[c.FamilyID].Wife != "?")
                    {
                        cs = WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Wife].Forenames +
                            " " + MyIndividuals[MyFamilies[c.FamilyID].Wife].Surname);

                        // Only the first name and surname are shown, without a suffix, linked to
                        // the mother's LinkPage.
                        res = string.Format( "<li><em>{0}</em>: <a href=\"{1}\">{2}</a>",
                        m_cfg.PersonPages.MotherString,
                        MyIndividuals[MyFamilies[c.FamilyID].Wife].LinkPage,
                        cs);

                        // The birth and death texts are added only when non-empty, in the same
                        // format GetChild uses.
                        if (MyIndividuals[MyFamilies[c.FamilyID].Wife].BirthDateText != "")
                        {
                            res += string.Format(", {0} {1}", this._pinfoBorn, WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Wife].BirthDateText));
                        }

                        if (MyIndividuals[MyFamilies[c.FamilyID].Wife].DeathDateText != "")
                        {
                            res += string.Format(", {0} {1}", this._pinfoDied, WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Wife].DeathDateText));
                        }

                        // The list item is closed only after the optional dates, so every path
                        // returns a complete li element.
                        res += "</li>";
                    }
                }
                catch
                {
                    // Any exception during the wife lookups replaces the partly built string with
                    // the default item, so half-formed HTML is never returned.
                    res = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.MotherString);
                }
                
            }

            c = null;
            return res;
        }

        #endregion

        #region GetMotherLink

        /// <summary>
        /// As GetMother, but only returns a link...
        /// </summary>
        /// <param name="individual"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private string GetMotherLink( Individual individual, ref Individual parent )
        {
            //get the child family id for this individual...
            string ck = individual.FamilyID + individual.ID;
            // "{UNKNOWN}" is the result when no mother can be resolved. parent is set to null
            // first, so callers get null in every such case.
            string res = "{UNKNOWN}";
            string cs = "";
            parent = null;

            Child c;
            try
            {
                // A lookup or cast that throws leaves c null, the same as in GetMother.
                c = (Child)MyChildren[ck];
            }
            catch
            {
                c = null;
            }

            if (c != null)
            {
                //we have the child reference...
                try
                {
                    if (MyFamilies[c.FamilyID].Wife != "?")
                    {
                        cs = WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Wife].Forenames +
                            " " + MyIndividuals[MyFamilies[c.FamilyID].Wife].Surname);

                        // Unlike GetMother, this returns just the anchor, with no label, dates or
                        // list item.
                        res = string.Format("<a href=\"{0}\">{1}</a>",
                        MyIndividuals[MyFamilies[c.FamilyID].Wife].LinkPage, cs);

                        // parent is assigned last, so it is non-null only when res holds a real
                        // link; an exception in an earlier lookup leaves it null.
                        parent = MyIndividuals[MyFamilies[c.FamilyID].Wife];
                    }
                }
                catch
                {
                    // The reset discards any partial link so that the result matches parent being
                    // null.
                    res = "{UNKNOWN}";
                }

            }

            c = null;
            return res;
        }

        #endregion

        
        #region GetFatherLink

        /// <summary>
        /// As GetMotherLink but for a father...
        /// </summary>
        /// <param name="individual"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private string GetFatherLink(Individual individual, ref Individual parent)
        {
            // The child key is FamilyID followed by ID, the same key the mother lookups use.
            string ck = individual.FamilyID + individual.ID;
            string res = "{UNKNOWN}";
            string cs = "";
            parent = null;

            Child c;
            try
            {
                c = (Child)MyChildren[ck];
            }
            catch
            {
                c = null;
            }

            if (c != null)
            {
                try
                {
                    // The father is read from Husband, and "?" means none is recorded.
                    if (MyFamilies[c.FamilyID].Husband != "?")
                    {
                        cs = WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Husband].Forenames +
                            " " + MyIndividuals[MyFamilies[c.FamilyID].Husband].Surname);

                        res = string.Format("<a href=\"{0}\">{1}</a>",
                        MyIndividuals[MyFamilies[c.FamilyID].Husband].LinkPage, cs);

                        // As in GetMotherLink, parent is set only after the link string is
                        // complete.
                        parent = MyIndividuals[MyFamilies[c.FamilyID].Husband];
                    }
                }
                catch
                {
                    // A failed lookup returns the sentinel, and parent stays null.
                    res = "{UNKNOWN}";
                }

            }

            c = null;
            return res;
        }

        #endregion

        #region GetFather

        /// <summary>
        /// Get the list item containing information about an individual's 
        /// father.  Include a link to his personal page, how ever, he may 
        /// or may not exist in the database.
        /// </summary>
        /// <param name="individual">The individual for which to retrieve father.</param>
        /// <returns></returns>
        private string GetFather(Individual individual)
        {
            // The default "?" item uses FatherString as its label and is kept on every failure
            // path.
            string ck = individual.FamilyID + individual.ID;
            string res = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.FatherString);
            string cs = "";

            Child c;
            try
            {
                c = (Child)MyChildren[ck];
            }
            catch
            {
                c = null;
            }

            if (c != null)
            {
                try
                {
                    // The father is read from Husband, and "?" leaves the default item.
                    if (MyFamilies[c.FamilyID].Husband != "?")
                    {
                        cs = WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Husband].Forenames +
                            " " + MyIndividuals[MyFamilies[c.FamilyID].Husband].Surname);


                        // The name is built from forenames and surname only and links to the
                        // father's LinkPage.
                        res = string.Format( "<li><em>{0}</em>: <a href=\"{1}\">{2}</a>",
                            m_cfg.PersonPages.FatherString,
                            MyIndividuals[MyFamilies[c.FamilyID].Husband].LinkPage,
                            cs);


                        // Each date is appended only when present and is HTML-encoded.
                        if (MyIndividuals[MyFamilies[c.FamilyID].Husband].BirthDateText != "")
                        {
                            res += string.Format(", {0} {1}", this._pinfoBorn, WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Husband].BirthDateText));
                        }


                        if (MyIndividuals[MyFamilies[c.FamilyID].Husband].DeathDateText != "")
                        {
                            res += string.Format(", {0} {1}", this._pinfoDied, WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Husband].DeathDateText));
                        }


                        // The item is closed only here, after the optional dates.
                        res += "</li>";
                    }
                }
                catch
                {
                    // Any exception restores the default item in place of a partial one.
                    res = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.FatherString);
                }
            }

            c = null;
            return res;
        }

        #endregion


        #region BuildOccupationsReport

        /// <summary>
        /// Builds the Occupations index page.
        /// </summary>
        private void BuildOccupationsReport()
        {

            // GetOccupations must run first, because iCnt and the sort below read the freshly
            // rebuilt MyOccupations.
            GetOccupations();

            int i;
            int iCnt = MyOccupations.Count;
            char lq = '"';
            string exactFileName;
            string sm;
            string s;
            string fullPath;
            string currFirstLtr;
            string prevFirstLtr;
            SortedList srt;
            FileStream fs;
            FileStream fs2;
            StreamWriter sw;
            StreamWriter sw2;
            bool isFirst;
            bool hasItems;
            bool cancelled;

            // Each key is the occupation title followed by a unique GUID key, so repeated titles
            // never collide. Each value is the entry's index in MyOccupations, which is used later
            // to fetch the person.
            srt = new SortedList(iCnt);
            srt.Clear();

            //build a sorted list to help with the sorting...
            for (i = 0; i <= iCnt - 1; i++)
            {
                // For example, two "Farmer" entries get distinct keys that still sort next to each
                // other, because the sort order is decided by the title prefix.
                srt.Add(MyOccupations[i].OccupationTitle + this.CreateGUIDKey(), i);
            }

			//open the file to write...
            if (m_cfg.FamFilePrefix == "fam")
            {
                // The file name follows the same "fam" prefix rule as the menu.
                exactFileName = m_cfg.HtmlPath + "\\" + "occupations" + this._pext;
            }
            else
            {
                exactFileName = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_" + "occupations" + this._pext;
            }

            if (m_cfg.DoCompileHtml)
            {
                // When compiling HTML help, the page is registered in the project and gets an
                // "Occupations" contents entry.
                this._HtmlHelp.AddFileToProject(exactFileName);
                this._HtmlHelp.AddFileToContents("Occupations", exactFileName);
            }

            // FileMode.Create overwrites any existing page with the same name.
            fs = new FileStream(exactFileName, FileMode.Create);
            sw = new StreamWriter(fs);

            //open the report file...
            fullPath = m_cfg.HtmlPath + "\\" + "occ_report.txt";
            // occ_report.txt is created in HtmlPath, truncating any existing file, and is closed
            // together with the page.
            fs2 = new FileStream(fullPath, FileMode.Create);
            sw2 = new StreamWriter(fs2);


            //write the header stuff...
            WriteHtmlHeader(sw, m_cfg.OccupationsPageTitle);

            if (m_cfg.UseBanner)
            {
                sw.WriteLine("<p align=" + lq + "center" + lq + "><img src=" + lq + m_cfg.BannerFile + lq + "></p>");
            }


            sw.WriteLine("<a name=" + lq + "TOP" + lq + "></a>");
            sw.WriteLine("<h1 align=\"center\">" + m_cfg.OccupationsPageTitle + "</h1>");

            // The same navigation menu as the person pages is written under the heading.
            sw.WriteLine(GetMenu());

            sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

            if (m_cfg.OccupationsPageText.Text != "")
            {
                // OccupationsPageText is inserted as raw HTML, without encoding.
                sw.WriteLine("<div class=\"extratext\">" + m_cfg.OccupationsPageText.Text + "</div>");
            }


            //for each key in the sorted list, get and write the appropriate value...
            prevFirstLtr = "#";
            // "#" marks that no group has started yet. isFirst and hasItems track whether the
            // first heading and list have been opened.
            isFirst = true;
            hasItems = false;
            cancelled = false;

            for (i = 0; i <= iCnt - 1; i++)
            {
                // The cancel flag is checked before each entry, and a cancel stops the loop and
                // later skips the page footer.
                if (_didCancel)
                {
                    cancelled = true;
                    break;
                }
               
                s = (((string)srt.GetKey(i)));
                // The last 36 characters are removed from the key, and this must match the length
                // of the key appended when srt was built for sm to equal the title. A 42-character
                // key for "Farmer" leaves "Farmer".
                sm = this.sf.Left(s, this.sf.Len(s) - 36);

                // Entries whose title comes out empty are skipped and write nothing.
                if (sm != "")
                {
                    // Groups are keyed on the whole occupation title, so each distinct title gets
                    // its own heading.
                    currFirstLtr = sm;

                    if (prevFirstLtr == "#")
                    {
                        prevFirstLtr = currFirstLtr;
                    }

                    // When the title changes, the current list is closed and a heading and list
                    // for the new title are opened. On the first entry the "#" replacement above
                    // makes both titles equal, so no stray closing tag is written.
                    if (prevFirstLtr != currFirstLtr)
                    {
                        sw.WriteLine("</ul>");
                        sw.Write("<h2>");
                        sw.Write(WebUtility.HtmlEncode(currFirstLtr));
                        sw.WriteLine("</h2>");
                        prevFirstLtr = currFirstLtr;
                        sw.WriteLine("<ul>");
                    }

                    // The first entry opens the first heading and list. For entries Baker, Baker
                    // and Cooper, this gives one Baker heading with two items, then a closing tag
                    // and a Cooper heading.
                    if (isFirst)
                    { 
                        sw.Write("<h2>");
                        sw.Write(WebUtility.HtmlEncode(currFirstLtr));
                        sw.WriteLine("</h2>");
                        prevFirstLtr = currFirstLtr;
                        sw.WriteLine("<ul>");
                        isFirst = false;
                    }

                    // The stored value is an index into MyOccupations, and PersonName is already
                    // HTML from GetOccupations, so it is written unencoded.
                    sw.WriteLine("<li>" + MyOccupations[(int)(srt.GetByIndex(i))].PersonName + "</li>");
                    hasItems = true;
                }

            }

            if (!cancelled)
            {
                // The final list is closed only if at least one item opened it.
                if (hasItems) { sw.WriteLine("</ul>"); }

                //finish out the page...
                sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
                sw.WriteLine("<p style=\"text-align: center;\"><em>");

                // The Index link uses the same prefix rule as the menu.
                if (m_cfg.FamFilePrefix == "fam")
                {
                    sw.WriteLine("<a href=" + lq + "ind_idx" + this._pext + lq + ">");
                }
                else
                {
                    sw.WriteLine("<a href=" + lq + m_cfg.FamFilePrefix + "_" + "ind_idx" + this._pext + lq + ">");
                }

                sw.WriteLine("Index");
                sw.WriteLine("</a>");

                sw.WriteLine("</em></p>");

                sw.WriteLine("<p style=\"text-align: center;\"><em>");
                // The Table Of Contents link follows the same home rule as the menu's Home cell.
                if (!m_cfg.HomeEqualsHomePage)
                {
                    sw.WriteLine("<a href=" + lq + "index" + this._pext + lq + ">");
                }
                else
                {
                    sw.WriteLine("<a href=" + lq + m_cfg.AuthorsUrl + lq + ">");
                }

                sw.WriteLine("Table Of Contents");
                sw.WriteLine("</a>");

                sw.WriteLine("</em></p>");

                sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
                WriteHtmlFooter(sw);
            }

            // The writers and streams are closed whether or not the loop was cancelled.
            sw.Close();
            fs.Close();
            sw2.Close();
            fs2.Close();
        }

        #endregion


        #region GetOccupations

        /// <summary>
        /// Gets all the occupations from all the individuals. 
        /// Blanks are removed.
        /// </summary>
        private void GetOccupations()
        {
            int i;
            int x; 
            int iCnt; 
            string occ;
            string tmp;
            string person;
            int evCount;
            char lq = '"';

            // A new collection is created on each call, so repeated report builds never duplicate
            // entries.
            MyOccupations = new Occupations();
            iCnt = MyIndividuals.Count;

            if (iCnt != 0)
            {
                for (i = 0; i <= iCnt - 1; i++)
                {
                    // Only the first IncludedCount events of each individual are examined.
                    evCount = MyIndividuals[i].LifeEvents.IncludedCount;

                    if (evCount != 0)
                    {
                        for ( x = 0; x <= evCount - 1; x++)
                        {
                            occ = "";

                            if (MyIndividuals[i].LifeEvents[x].EventType == LifeEvent.EventTypes.etOccupation)
                            {
                                // OccLocEqualsOccText takes the occupation text from the event's
                                // place field instead of its description.
                                if (m_cfg.OccLocEqualsOccText)
                                {
                                    tmp = this.sf.Trim(MyIndividuals[i].LifeEvents[x].EventPlace);
                                }
                                else
                                {
                                    tmp = this.sf.Trim(MyIndividuals[i].LifeEvents[x].EventDescription);
                                }
                                
                                // A blank text skips only this event, and the loop continues with
                                // the individual's next event.
                                if (this.sf.Trim(tmp) == "")
                                {
                                    // A blank occupation text is skipped.
                                    continue;
                                }
                                else
                                {
                                    // The text is passed through FixOccupation, and the result
                                    // becomes the title used for sorting and grouping.
                                    tmp = this.FixOccupation(tmp);
                                    person = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;

                                    if (MyIndividuals[i].Suffix != "")
                                    {
                                        person = person + ", " + MyIndividuals[i].Suffix;
                                    }

                                    // With ChronoLinks the encoded name is wrapped in a link to
                                    // the person's page; without it, only the encoded name is
                                    // stored.
                                    if (m_cfg.ChronoLinks)
                                    {
                                        occ = "<a href=" + lq + MyIndividuals[i].LinkPage + lq + ">";
                                    }

                                    occ += WebUtility.HtmlEncode(person);

                                    if (m_cfg.ChronoLinks)
                                    {
                                        occ += "</a>";
                                    }

                                    // Each occurrence is stored with a fresh GUID key, so one
                                    // person with several occupations gets one entry per
                                    // occupation.
                                    MyOccupations.Add(tmp, occ, CreateGUIDKey());
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    
    }
    #endregion

}
