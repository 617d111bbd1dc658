/*
 * Builds the HTML pieces of a person's page: a page template with title, person-block and menu
 * placeholders, a navigation menu, a three-generation pedigree table, and text for a person's
 * parents and children. Every parent lookup takes the same path. The person's FamilyID and ID are
 * joined into a key for MyChildren, and the Child record found there names a family in MyFamilies.
 * That family's Husband or Wife key then selects the parent in MyIndividuals. GetPedigreeSection
 * takes this path from the person and again from each parent found, which reaches the
 * grandparents. All output depends on the shared settings in m_cfg and on the fields _pext,
 * _cssFile, _pinfoBorn and _pinfoDied.
 */
using System;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Net;

using UncleGED.Collections;

namespace UGed
{
    public partial class GedReader
    {
        /// <summary>
        /// Pull all the information together and create the pedigree block
        /// for the individual passed in.
        /// </summary>
        private string GetPedigreeSection(Individual individual)
        {

            // The table has eight rows of seven cells. Each %TOKEN% sits in a cell whose bottom
            // border draws the line under the name, and cells holding a lone | draw the vertical
            // connectors between generations. The person is in row 5, column 1. The father and
            // mother are in column 4 of rows 2 and 7. The four grandparents are in column 7 of
            // rows 1, 3, 6 and 8.
            string result = "<div class=\"pedigree\">" +
                             " <table class=\"pedigreetable\">" +
                                //  line 1
                              " <tr style=\"height: 14.5pt\">" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\" border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; line-height: normal;\">" +
                               " %PATERNAL_GRANDFATHER%" +
                              " </p> </td> </tr>" +

                              //  line 2
                              " <tr style=\"height: 14.5pt\"> <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\" border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; line-height: normal;\">" +
                              " %FATHER%" +
                              " </p> </td>" +
                              " <td style=\"border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td> </tr>" +

                               // line 3
                              " <tr style=\"height: 14.5pt\"> <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; line-height: normal;\">" +
                              " %PATERNAL_GRANDMOTHER%" +
                              " </p> </td> </tr>" +

                              //  line 4
                             " <tr style=\"height: 14.5pt\"> <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                             " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                             " &nbsp; </p> </td>" +
                             " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                             " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                             " &nbsp; </p> </td>" +
                             " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                             " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                             " | </p> </td>" +
                             " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                             " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                             " &nbsp; </p> </td>" +
                             " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                             " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                             " &nbsp; </p> </td>" +
                             " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                             " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                             " &nbsp; </p> </td>" +
                             " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                             " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                             " &nbsp; </p> </td> </tr>" +

                              // line 5
                              " <tr style=\"height: 14.5pt\"> <td style=\" border: none; border-bottom: solid windowtext 1.0pt;" +
                              " padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; line-height: normal;\">" +
                              " %INDIVIDUAL%" +
                              " </p> </td>" +
                              " <td style=\"border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td> </tr>" +

                              // line 6
                              " <tr style=\"height: 14.5pt\"> <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\" border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; line-height: normal;\">" +
                              " %MATERNAL_GRANDFATHER%" +
                              " </p> </td> </tr>" +

                              // line 7
                              " <tr style=\"height: 14.5pt\"> <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; line-height: normal;\">" +
                              " %MOTHER%" +
                              " </p> </td>" +
                              " <td style=\"border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td> </tr>" +

                              // line 8
                              " <tr style=\"height: 14.5pt\"> <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\" padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: right; line-height: normal;\">" +
                              " &nbsp; </p> </td>" +
                              " <td style=\"padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; text-align: center; line-height: normal;\">" +
                              " | </p> </td>" +
                              " <td style=\" border: none; border-bottom: solid windowtext 1.0pt; padding: 0in 5.4pt 0in 5.4pt; height: 14.5pt\">" +
                              " <p style=\"margin-bottom: 0in; margin-bottom: .0001pt; line-height: normal;\">" +
                              " %MATERNAL_GRANDMOTHER%" +
                              " </p> </td> </tr>" +
                              " </table> </div>";      // end of table

            // Every relative starts as {UNKNOWN}, and that text stays in the output whenever the
            // lookups below find nobody. The person's own name is always filled in.
            string strSelf = "";
            string strFather = "{UNKNOWN}";
            string strPaternalGrandfather = "{UNKNOWN}";
            string strPaternalGrandmother = "{UNKNOWN}";
            string strMother = "{UNKNOWN}";
            string strMaternalGrandfather = "{UNKNOWN}";
            string strMaternalGrandmother = "{UNKNOWN}";

            // parent receives the father or mother found by each link call, and its value decides
            // whether that side's grandparents are looked up. gparent only receives each
            // grandparent returned by the inner calls.
            Individual parent = null;
            Individual gparent = null;

            // A non-empty suffix is added after a comma, so forenames Anna, surname Berg and
            // suffix Jr give "Anna Berg, Jr". The whole string is HTML-encoded and shown as plain
            // text rather than as a link.
            if (individual.Suffix != "")
            {
                strSelf = string.Format("{0}", WebUtility.HtmlEncode(individual.Forenames + " " + individual.Surname + ", " + individual.Suffix));
            }
            else
            {
                strSelf = string.Format("{0}", WebUtility.HtmlEncode(individual.Forenames + " " + individual.Surname));
            }

            // GetFatherLink sets parent to null first and to the father only when one is found.
            // The check below therefore skips the paternal grandparents for a person with no
            // recorded father.
            strFather = GetFatherLink(individual, ref parent);
            if (parent != null)
            {
                strPaternalGrandfather = GetFatherLink(parent, ref gparent);
                strPaternalGrandmother = GetMotherLink(parent, ref gparent);
            }
            // parent can be reused here because GetMotherLink also clears it before its lookup, so
            // a father found above is never taken for the mother.
            strMother = GetMotherLink(individual, ref parent);
            if (parent != null)
            {
                strMaternalGrandfather = GetFatherLink(parent, ref gparent);
                strMaternalGrandmother = GetMotherLink(parent, ref gparent);
            }

            // Each token has a percent sign at both ends, so %FATHER% cannot match inside
            // %PATERNAL_GRANDFATHER%, and the order of these replacements does not change which
            // cells get which name.
            result = result.Replace("%INDIVIDUAL%", strSelf);
            result = result.Replace("%FATHER%", strFather);
            result = result.Replace("%PATERNAL_GRANDFATHER%", strPaternalGrandfather);
            result = result.Replace("%PATERNAL_GRANDMOTHER%", strPaternalGrandmother);
            result = result.Replace("%MOTHER%", strMother);
            result = result.Replace("%MATERNAL_GRANDFATHER%", strMaternalGrandfather);
            result = result.Replace("%MATERNAL_GRANDMOTHER%", strMaternalGrandmother);

            return result;
        }

        /// <summary>
        /// Maps a one-letter sex code to display text. M and F return the configured male and
        /// female strings; U, an empty string, null or any other value return a question mark.
        /// </summary>
        private string GetSexString(string p)
        {
            if (p == "M")
            {
                return m_cfg.PersonPages.MaleString;
            }
            else if (p == "F")
            {
                return m_cfg.PersonPages.FemaleString;
            }
            else if (p == "U")
            {
                return "?";
            }
            else
            {
                return "?";
            }
        }

        /// <summary>
        /// Builds the person-page skeleton as one string with CRLF line breaks. The markers
        /// &lt;%WEB_PAGE_TITLE%&gt;, &lt;%PAGE_TITLE%&gt; and &lt;%PERSON_BLOCK%&gt; stay in the
        /// returned text, because nothing in this method fills them, so they have to be replaced
        /// with page-specific values before the page is written.
        /// </summary>
        private string GetPersonPageTemplate()
        {
            StringBuilder sb = new StringBuilder();

            string dq = "\"";
            string crlf = "\r\n";

            sb.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">" + crlf);
            sb.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"en\" xml:lang=\"en\">");

            sb.Append("<head>" + crlf);
            sb.Append("<meta http-equiv=\"Content-Type\" content=\"text/html;charset=utf-8\"/>" + crlf);

            sb.Append("<title><%WEB_PAGE_TITLE%></title>" + crlf);

            // The version is the file's major part, a dot, and the minor part padded to two
            // digits, so file version 3.5 shows as "3.05". The footer below uses the same format.
            sb.Append("<meta name=\"Generator\" content=\"UncleGed Version " +
                      FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart + "." +
                      FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart.ToString("00") + "\"/>" + crlf);


            // The feed link is written only when CreateRssFeed is set. Its href is RssRootURL
            // followed by /rssall.xml, and its title is MainPageTitle followed by "RSS Feed".
            if (m_cfg.CreateRssFeed)
            {
                string strRss = string.Format("<link rel=\"alternate\" type=\"application/rss+xml\" href=\"{0}/rssall.xml\" title=\"{1} RSS Feed\" />",
                    m_cfg.RssRootURL, m_cfg.MainPageTitle);
                sb.Append(strRss + crlf);
            }

            // CSSOption chooses the stylesheet: 1 links the fixed uged.css, 2 links the file named
            // in _cssFile, and any other value links nothing. Option 2 with an empty _cssFile also
            // writes no link.
            if (m_cfg.CSSOption == 1)
            {
                sb.Append("<link rel = \"stylesheet\" type = \"text/css\" href=\"uged.css\"/>" + crlf);
            }
            else if (m_cfg.CSSOption == 2 && _cssFile.Length != 0)
            {
                sb.Append(String.Format("<link rel = \"stylesheet\" type = \"text/css\" href=\"{0}\"/>", _cssFile) + crlf);
            }

            sb.Append("</head>" + crlf);

            // A background image is used only when UseBackground is set and CSSOption is 0. With
            // option 1 or 2 the body gets no inline styling and the stylesheet controls its look.
            // Every other case gets a body with fixed link and visited-link colours. Option 2 with
            // an empty _cssFile still takes the plain-body branch.
            if (m_cfg.UseBackground && m_cfg.CSSOption == 0)        // use background (when we have our own .css it's ignored)
            {
                sb.Append("<body style=\"background-image: url('" + m_cfg.BackgroundFile + "');\">" + crlf);
            }
            else if (m_cfg.CSSOption == 1 || m_cfg.CSSOption == 2)  // CSS
            {
                sb.Append("<body>" + crlf);
            }
            else                                                    // default
            {
                sb.Append("<body link=\"Blue\" vlink=\"Purple\">" + crlf);
            }

            // BannerFile is used as the image source exactly as configured, centred in its own
            // paragraph above the title.
            if (m_cfg.UseBanner)       // display banner
            {
                sb.Append("<p align=" + dq + "center" + dq + "><img src=" + dq + m_cfg.BannerFile + dq + "></p>" + crlf);
            }

            // The named anchor TOP marks the head of the page, before the title and the menu.
            sb.Append("<a name=\"TOP\"></a>" + crlf);
            sb.Append("<h1 align=\"center\"><%PAGE_TITLE%></h1>" + crlf);

            //  display menu

            sb.Append(GetMenu());

            //  display the person block

            sb.Append("<%PERSON_BLOCK%>" + crlf);

            // create final copyright information

            sb.Append("<hr size=\"1\" noshade=\"noshade\"/>" + crlf);
            sb.Append("<div class=\"copyright\">" + crlf);

            // The author's line is written only when AddUserCopyright is set and AuthorsName is
            // non-empty. The year is the current year when the page is generated. A non-empty
            // AuthorsEmail wraps the name in a mailto link, which is opened and closed by the two
            // matching checks on the email.
            if (m_cfg.AddUserCopyright && m_cfg.AuthorsName != "")
            {
                sb.Append("<p style=\"text-align: center; font-size:smaller; font-style: italic;\">" + crlf);
                sb.Append("Copyright &copy; " + DateTime.Now.Year.ToString() + "&nbsp;" + crlf);
                if (m_cfg.AuthorsEmail != "")
                {
                    sb.Append("<a href=" + dq + "mailto:" + m_cfg.AuthorsEmail + dq + ">");
                }
                sb.Append(m_cfg.AuthorsName);
                if (m_cfg.AuthorsEmail != "")
                {
                    sb.Append("</a>" + crlf);
                }
                sb.Append("</p>" + crlf);
            }
            sb.Append("<p style=\"text-align: center; font-size:smaller; font-style: italic;\">" + crlf);
            // The creation date is the current date as a two-digit day, the full month name and a
            // four-digit year. Month names follow the current culture of the running process.
            sb.Append("This page was created on " + DateTime.Now.ToString("dd MMMM yyyy") +
                      " using <a href=" + dq + "http://www.family-web.example/uged" + dq + " target=_blank>UncleGed - " +
                      "GEDCOM-to-HTML software</a>  ver. " +
                       FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart
                       + "." + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart.ToString("00"));
            sb.Append(" - Copyright &copy; 1999-2007 D. M. AlriRen");
            sb.Append("</p>" + crlf);
            sb.Append("</div>" + crlf);

            sb.Append("</body>" + crlf);
            sb.Append("</html>" + crlf);

            return sb.ToString();
        }

        /// <summary>
        /// Retrieve the standard or template menu with adjustments made for the current html file
        /// </summary>
        private string GetMenu()
        {
            // Builds a one-row, full-width bordered table. The Home, Index and Surnames cells are
            // always present. Stats, Chrono, Locations and Occupations cells are added in that
            // order, each only when its Create flag in m_cfg is set.
            StringBuilder sb = new StringBuilder();
            string crlf = "\r\n";

            sb.Append("            <div align=\"center\">" + crlf);
            sb.Append("                <table border=\"1\" cellpadding=\"0\" cellspacing=\"0\" style=\"width: 100%\">" + crlf);
            sb.Append("                    <tr>" + crlf);

            // home
            sb.Append("                        <td align=\"center\">" + crlf);

            // Unless HomeEqualsHomePage is set, Home points to the local index page with the
            // configured page extension. When it is set, Home points to AuthorsUrl exactly as
            // configured.
            if (!m_cfg.HomeEqualsHomePage)
            {
                sb.Append("                            <a href=\"index" + _pext + "\">Home</a>" + crlf);
            }
            else
            {
                sb.Append("                            <a href=\"" + m_cfg.AuthorsUrl + "\">Home</a>" + crlf);
            }

            sb.Append("                        </td>" + crlf);

            // index
            sb.Append("                        <td align=\"center\">" + crlf);

            // When FamFilePrefix is exactly "fam", the plain file name is used. Any other prefix,
            // including an empty one, is joined to the name with an underscore. Prefix "smith"
            // with extension ".htm" gives "smith_ind_idx.htm", and an empty prefix gives
            // "_ind_idx.htm". Every later menu entry repeats this rule.
            if (m_cfg.FamFilePrefix == "fam")
            {
                sb.Append("                            <a href=\"ind_idx" + _pext + "\">Index</a>" + crlf);
            }
            else
            {
                sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_ind_idx" + _pext + "\">Index</a>" + crlf);
            }

            sb.Append("                        </td>                        " + crlf);

            // surnames
            sb.Append("                        <td align=\"center\">" + crlf);

            if (m_cfg.FamFilePrefix == "fam")
            {
                sb.Append("                            <a href=\"surnames" + _pext + "\">Surnames</a>" + crlf);
            }
            else
            {
                sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_surnames" + _pext + "\">Surnames</a>" + crlf);
            }

            sb.Append("                        </td>" + crlf);


            // stats
            if (m_cfg.CreateStatsPage)
            {
                // Each optional cell is written whole, from the opening td to the closing td,
                // inside its flag check, so turning a page off removes its column entirely.
                sb.Append("                        <td align=\"center\">" + crlf);

                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"stats" + _pext + "\">Stats</a>" + crlf);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_stats" + _pext + "\">Stats</a>" + crlf);
                }

                sb.Append("                        </td>" + crlf);
            }

            // chrono
            if (m_cfg.CreateChronoPage)
            {
                sb.Append("                        <td align=\"center\">" + crlf);

                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"chrono" + _pext + "\">Chrono</a>" + crlf);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_chrono" + _pext + "\">Chrono</a>" + crlf);
                }

                sb.Append("                        </td>" + crlf);
            }

            // locations
            if (m_cfg.CreateLocPage)
            {
                sb.Append("                        <td align=\"center\">" + crlf);

                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"locations" + _pext + "\">Locations</a>" + crlf);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_locations" + _pext + "\">Locations</a>" + crlf);
                }

                sb.Append("                        </td>" + crlf);
            }

            // occupations
            if (m_cfg.CreateOccupationsPage)
            {
                sb.Append("                        <td align=\"center\">" + crlf);

                if (m_cfg.FamFilePrefix == "fam")
                {
                    sb.Append("                            <a href=\"occupations" + _pext + "\">Occupations</a>" + crlf);
                }
                else
                {
                    sb.Append("                            <a href=\"" + m_cfg.FamFilePrefix + "_occupations" + _pext + "\">Occupations</a>" + crlf);
                }

                sb.Append("                        </td>" + crlf);
            }


            sb.Append("                    </tr>" + crlf);
            sb.Append("                </table>" + crlf);
            sb.Append("            </div>" + crlf);

            return sb.ToString();
        }

        /// <summary>
        /// Formats one child entry from the MyIndividuals entry keyed by p: a linked name, then
        /// birth and death text if present. Every access below uses p directly, so p must be a key
        /// that exists in MyIndividuals.
        /// </summary>
        private string GetChild(string p)
        {
            string startPage = "";
            string name = "";

            // A non-empty Suffix is added after a comma, as for the person in GetPedigreeSection.
            // The name is HTML-encoded before it goes into the link text.
            if (MyIndividuals[p].Suffix == "")
            {
                name = WebUtility.HtmlEncode(MyIndividuals[p].Forenames + " " + MyIndividuals[p].Surname);
            }
            else
            {
                name = WebUtility.HtmlEncode(MyIndividuals[p].Forenames + " " + MyIndividuals[p].Surname + ", " + MyIndividuals[p].Suffix);
            }

            // A child who heads a family of their own gets the configured MarkForMoreLinks and a
            // non-breaking space before the link. Other children get three non-breaking spaces in
            // that place instead.
            if (MyIndividuals[p].HasOwnFamily)           // if they were also a spouse (son/daughter-in-law)
            {
                startPage = string.Format("{0}&nbsp;<a href=\"{1}\">{2}</a>", m_cfg.MarkForMoreLinks, MyIndividuals[p].LinkPage, name);
            }
            else
            {
                startPage = string.Format("&nbsp;&nbsp;&nbsp;<a href=\"{0}\">{1}</a>", MyIndividuals[p].LinkPage, name);
            }

            // Birth and death parts are added only when their text is non-empty. Each follows a
            // comma and the _pinfoBorn or _pinfoDied label, so a child with only a birth date gets
            // "name, born-label date" and no death part.
            if (MyIndividuals[p].BirthDateText != "")
            {
                startPage += string.Format(", {0} {1}", _pinfoBorn, WebUtility.HtmlEncode(MyIndividuals[p].BirthDateText));
            }
            if (MyIndividuals[p].DeathDateText != "")
            {
                startPage += string.Format(", {0} {1}", _pinfoDied, WebUtility.HtmlEncode(MyIndividuals[p].DeathDateText));
            }
            return startPage;
        }

        /// <summary>
        /// Returns the mother as a list item labelled with MotherString, with a link and any birth
        /// and death text. It follows the same MyChildren, MyFamilies and MyIndividuals path as
        /// GetMotherLink. It passes back no Individual, and its fallback is a "?" list item rather
        /// than {UNKNOWN}.
        /// </summary>
        private string GetMother(Individual individual)
        {
            // The key is FamilyID and ID joined with no separator, the same form GetMotherLink and
            // GetFatherLink build. The lookup only succeeds if MyChildren holds an entry under
            // exactly that joined string.
            string key = individual.FamilyID + individual.ID;

            string result = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.MotherString);

            string name = "";
            Child step = null;

            // A lookup that throws is treated the same as a missing entry: step stays null and the
            // default "?" item is returned.
            try
            {
                step = MyChildren[key];
            }
            catch
            {
                step = null;
            }

            if (step != null)
            {
                try
                {
                    // A Wife value of "?" marks a family with no known wife, and the default item
                    // is kept.
                    if (MyFamilies[step.FamilyID].Wife != "?")
                    {
                        name = WebUtility.HtmlEncode(MyIndividuals[MyFamilies[step.FamilyID].Wife].Forenames + " " + MyIndividuals[MyFamilies[step.FamilyID].Wife].Surname);
                        result = string.Format("<li><em>{0}</em>: <a href=\"{1}\">{2}</a>", m_cfg.PersonPages.MotherString,
                            MyIndividuals[MyFamilies[step.FamilyID].Wife].LinkPage, name);
                        if (MyIndividuals[MyFamilies[step.FamilyID].Wife].BirthDateText != "")
                            result += string.Format(", {0} {1}", _pinfoBorn,
                                WebUtility.HtmlEncode(MyIndividuals[MyFamilies[step.FamilyID].Wife].BirthDateText));
                        if (MyIndividuals[MyFamilies[step.FamilyID].Wife].DeathDateText != "")
                            result += string.Format(", {0} {1}", _pinfoDied,
                                WebUtility.HtmlEncode(MyIndividuals[MyFamilies[step.FamilyID].Wife].DeathDateText));
                        result += "</li>";
                    }
                }
                catch
                {
                    // Any failure while reading the family or the wife's record resets result to
                    // the default item. This also discards a half-built item that already has the
                    // link but lacks its closing tag.
                    result = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.MotherString);
                }

            }
            step = null;
            return result;
        }

        /// <summary>
        /// Returns the mother's name as a link, or {UNKNOWN}, and hands her Individual back through
        /// parent. parent is cleared first, so it comes back null whenever no mother is found.
        /// GetPedigreeSection uses that null to decide whether to go one generation further.
        /// </summary>
        private string GetMotherLink(Individual individual, ref Individual parent)
        {
            string key = individual.FamilyID + individual.ID;

            string result = "{UNKNOWN}";

            string name = "";
            Child step = null;
            parent = null;

            try
            {
                // The lookup sits in its own try block, so a person with no MyChildren entry
                // simply gets {UNKNOWN} and a null parent.
                step = MyChildren[key];
            }
            catch
            {
                step = null;
            }

            if (step != null)
            {
                try
                {
                    // Only a Wife value other than "?" is looked up. The link text holds just
                    // forenames and surname, with no suffix and no dates, unlike GetMother.
                    if (MyFamilies[step.FamilyID].Wife != "?")
                    {
                       name = WebUtility.HtmlEncode(MyIndividuals[MyFamilies[step.FamilyID].Wife].Forenames + " " + MyIndividuals[MyFamilies[step.FamilyID].Wife].Surname);
                       result = string.Format("<a href=\"{0}\">{1}</a>", MyIndividuals[MyFamilies[step.FamilyID].Wife].LinkPage, name);
                       // parent is set last, after the link text is built. An exception in the
                       // lines above therefore leaves parent null, and the catch resets the result
                       // to {UNKNOWN}.
                       parent = MyIndividuals[MyFamilies[step.FamilyID].Wife];
                    }
                }
                catch
                {
                    result = "{UNKNOWN}";
                }
            }
            step = null;
            return result;
        }

        /// <summary>
        /// Works like GetMotherLink but follows the family's Husband key instead of Wife. The same
        /// rules apply to the joined key, the "?" marker, the {UNKNOWN} fallback and parent being
        /// cleared first.
        /// </summary>
        private string GetFatherLink(Individual individual, ref Individual parent)
        {
            string key = individual.FamilyID + individual.ID;

            string result = "{UNKNOWN}";

            string name = "";
            Child step = null;
            parent = null;

            try
            {
                step = MyChildren[key];
            }
            catch
            {
                step = null;
            }

            if (step != null)
            {
                try
                {
                    // A Husband value of "?" means no known father, so result stays {UNKNOWN} and
                    // parent stays null.
                    if (MyFamilies[step.FamilyID].Husband != "?")
                    {
                        name = WebUtility.HtmlEncode(MyIndividuals[MyFamilies[step.FamilyID].Husband].Forenames + " " + MyIndividuals[MyFamilies[step.FamilyID].Husband].Surname);
                        result = string.Format("<a href=\"{0}\">{1}</a>", MyIndividuals[MyFamilies[step.FamilyID].Husband].LinkPage, name);
                        // The father is handed back only after his link text is built, so any
                        // failure before this point leaves parent null, and GetPedigreeSection
                        // skips that side's grandparents.
                        parent = MyIndividuals[MyFamilies[step.FamilyID].Husband];
                    }
                }
                catch
                {
                    result = "{UNKNOWN}";
                }
            }
            step = null;
            return result;
        }

    }
}
