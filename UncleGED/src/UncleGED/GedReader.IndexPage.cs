/*
 * Writes the alphabetical index page of individuals as an HTML file, with helpers that emit the
 * shared page header, footer and HTML escaping. BuildIndexEach makes one table row per individual
 * and works out the page each row links to. It keys the rows in a SortedList so they come out
 * ordered by uppercased surname, then writes them under letter headings between WriteHtmlHeader
 * and WriteHtmlFooter. When compiled help is enabled, the same pass registers the page and each
 * name with _HtmlHelp. Under page style 0 it also sets each indexed individual's LinkPage, so
 * later code can see that link.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UGCodeUtils;
using UncleGED.Application;
using UncleGED.Collections;
using UncleGED.Documentation;
using UncleGED.Formatters;
using UncleGED.Indexes;
using UncleGED.Reporters;
using UncleGED.Rss;
using UncleGED.Tables;
using UncleGED.Utils;

namespace UncleGED
{
    public partial class GedReader
    {
        /// <summary>
        /// Opens an XHTML page through the end of the head and the opening body tag;
        /// WriteHtmlFooter closes the body and html elements, so each page must call both, in that
        /// order. Title is written as given, without escaping.
        /// </summary>
        private void WriteHtmlHeader(StreamWriter sw1,string Title)
        {
            sw1.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
            sw1.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"en\" xml:lang=\"en\">");
            sw1.WriteLine("<head>");
            sw1.WriteLine("<title>" + Title + "</title>");
            sw1.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html;charset=utf-8\"/>");
            sw1.WriteLine("<meta name=\"Generator\" content=\"UncleGed Version 9.01\"/>");
            if (m_cfg.AddKeywords)
            {
                // Only surnames whose NumItems is above 5 are added to the keywords, so rare names
                // do not bloat the list; blank names are skipped and the rest are escaped.
                sw1.Write("<meta name=\"keywords\" content=\"genealogy,geneology,GENEALOGY,GENEOLOGY,ancestry,family history,heritage,family tree");
                for (int SurnI = 0; SurnI <= MySurnames.Count - 1; SurnI++)
                {
                    string SurnameItem = sf.Trim(MySurnames[SurnI].FamilyName);
                    if (SurnameItem != "" && MySurnames[SurnI].NumItems > 5)
                    {
                        sw1.Write("," + HtmlText(SurnameItem));
                    }
                }
                sw1.WriteLine("\"/>");
                sw1.WriteLine("<meta http-equiv=\"keywords\" content=\"genealogy geneology GENEALOGY GENEOLOGY ancestry family history heritage family tree\"/>");
            }


            // CSSOption 1 links the fixed uged.css, 2 links the configured _cssFile only when that
            // name is non-empty, and any other value links no stylesheet.
            if (m_cfg.CSSOption == 1)
            {
                sw1.WriteLine("<link rel = \"stylesheet\" type = \"text/css\" href=\"uged.css\"/>");
            }
            else if (m_cfg.CSSOption == 2)
            {
                if (_cssFile.Length != 0)
                {
                    sw1.WriteLine("<link rel = \"stylesheet\" type = \"text/css\" href=\"{0}\"/>", _cssFile);
                }
            }

            if (m_cfg.CreateRssFeed)
            {
                string rssFeedText = string.Format("<link rel=\"alternate\" type=\"application/rss+xml\" href=\"{0}/rssfeed.xml\" title=\"{1} RSS Feed\" />", m_cfg.RssRootURL, m_cfg.MainPageTitle);
                sw1.WriteLine(rssFeedText);
            }
            sw1.WriteLine("</head>");
            // A background image is inline styling, so it is only used when no stylesheet is
            // linked (CSSOption 0); with either stylesheet option the body is bare, and otherwise
            // fixed link colours are set.
            if (m_cfg.UseBackground && m_cfg.CSSOption == 0)
            {
                sw1.WriteLine("<body style=\"background-image: url('" + m_cfg.BackgroundFile + "');\">");
            }
            else if (m_cfg.CSSOption == 1 || m_cfg.CSSOption == 2)
            {
                sw1.WriteLine("<body>");
            }
            else
            {
                sw1.WriteLine("<body link=\"Blue\" vlink=\"Purple\">");
            }
        }
        private void WriteHtmlFooter(StreamWriter sw1)
        {
            sw1.Write("<div class=\"copyright\">");
            if (m_cfg.AddUserCopyright && m_cfg.AuthorsName != "")
            {
                sw1.WriteLine("<p>");
                sw1.Write("Copyright &copy; " + DateTime.Now.Year.ToString() + "&nbsp;");
                if (m_cfg.AuthorsEmail != "")
                {
                    sw1.Write("<a href=\"mailto:" + m_cfg.AuthorsEmail + "\">");
                }
                sw1.Write(m_cfg.AuthorsName);
                if (m_cfg.AuthorsEmail != "")
                {
                    sw1.Write("</a>");
                }
                sw1.WriteLine("</p>");
            }
            sw1.WriteLine("<p>");
            // The version is read from the running assembly's file version, with the minor part
            // padded to two digits, so major 9 and minor 1 print as "9.01".
            sw1.WriteLine("This page was created on "+ DateTime.Now.ToString("dd MMMM yyyy")+" using <a href=\"http://www.uncleged.example/uged\" target=\"_blank\">UncleGed - GEDCOM-to-HTML software</a>  ver. " + System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart + "." + System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart.ToString("00"));
            sw1.WriteLine("Copyright &copy; 1999-2009 D. M. AlriRen");
            sw1.WriteLine("</p>");
            sw1.WriteLine("</div>");
            sw1.WriteLine("</body>");
            sw1.WriteLine("</html>");
        }

        /// <summary>
        /// Escapes the five HTML-special characters; null and empty strings come back unchanged.
        /// The ampersand is replaced first so the entities added by the later replacements are not
        /// escaped again: "A &amp; &lt;B&gt;" becomes "A &amp;amp; &amp;lt;B&amp;gt;".
        /// </summary>
        private static string HtmlText(string value)
        {
            if (string.IsNullOrEmpty(value)) { return value; }
            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }

        

        /// <summary>
        /// Builds the index of individuals in two passes: the first fills AX (link page), BX
        /// (anchor div) and the sorted list mL for every individual, the second writes mL in key
        /// order under A–Z style headings. Returns at once, creating no file, when there are no
        /// individuals.
        /// </summary>
        private void BuildIndexEach()
        {
            string s;
            int i,
            n;
            ArrayList AX = new ArrayList();
            ArrayList BX = new ArrayList(0);
            string m;
            string sItemFile = "";
            n = MyIndividuals.Count;
            // AX and BX are filled with one empty string per individual so they can be indexed by
            // the individual's position i, which is the value stored in mL.
            AX.Capacity = n + 1;
            BX.Capacity = n + 1;
            for (i = 0; i <= n - 1; i++)
            {
                AX.Add("");
                BX.Add("");
            }

            string s2;
            string M;
            string MyLink;
            DateTime B;
            FileStream MyFileStream;
            StreamWriter MyStreamWriter;
            int idx;
            string nm;
            System.Collections.SortedList mL = new System.Collections.SortedList(n);
            char qt = '"';	//quote character.
            int fn,fi;
            DateTime A;
            //Set the date for the most recent updated.
            B = DateTime.Now;
            // A is the cutoff for "recent" changes: with DaysRecent 30 and today 15 June, A is 16
            // May, so a change on 20 May is bolded.
            A = B.AddDays(-m_cfg.DaysRecent);
            //if there is something to do build an index.
            if (n == 0) { return; }
            mL.Clear();
            
            i = 0;
            foreach (Individual ind in MyIndividuals)
            {
                s = ind.Surname; m = sf.UCase(s);

                // A blank surname still yields a non-empty id, so the anchor div is never written
                // with an empty id.
                if (m == "") { m = "_"; }
                BX[i] = string.Format("<div id={0}{1}{0}></div>", qt, HtmlText(m));

                // s is the row text after the opening link tag: the name, then the closing link
                // and cell, then birth date and last-change cells. The writing pass prepends the
                // cell, anchor div and link, and the help index takes the name back out by cutting
                // at the first '<'.
                s = HtmlText(sf.UCase(s)) + ", " + HtmlText(ind.Forenames);
                if (ind.Suffix != ""){s = s + ", " + HtmlText(ind.Suffix);}
                s = s + "</a></td><td width=" + qt + "30%" + qt + ">";

                if (ind.BirthDateText != "" && ind.BirthDateText != Privacy) { s += HtmlText(ind.BirthDateText);}
                s = s + "</td><td width=" + qt + "30%" + qt + ">";
                // Individuals whose LastChangeDate equals _newDate get an empty last-updated cell.
                if (ind.LastChangeDate.CompareTo(_newDate) != 0)
                {
                    if (m_cfg.MostRecentOnIndex)
                    {
                        m = "";
                        if (m_cfg.HiLiteMostRecent && ind.LastChangeDate > A) { m = "<b>"; }
                        m = m + ind.LastChangeDate.ToString("dd MMM yyyy");
                        if (m_cfg.HiLiteMostRecent && ind.LastChangeDate > A) { m = m + "</b>"; }
                        s = s + m;
                    }
                }
                s = s + "</td>";

                //s now holds the HTML to display for an entry in the index.
                if (m_cfg.PageStyle == 0)
                {
                    // In page style 0 an individual links to the page of their first own family,
                    // or else to the family ID they belong to; an individual with neither gets no
                    // entry in mL and so never appears in the index.
                    if (ind.HasOwnFamily)
                    {
                        if (ind.FamList[0].FamId.Length != 0)
                        {
                            AX[i] = ind.FamList[0].FamId;
                            // The ID is reduced to its number by dropping the first two characters
                            // and the last one, then padded to three digits: "@F12@" gives "12",
                            // then "012", then the prefix plus "012" plus _pext.
                            AX[i] = sf.Right(AX[i].ToString(), sf.Len(AX[i].ToString()) - 2);
                            fn = Convert.ToInt32(sf.Left(AX[i].ToString(), sf.Len(AX[i].ToString()) - 1));
                            AX[i] = fn.ToString("000");
                            AX[i] = m_cfg.FamFilePrefix + AX[i].ToString() + _pext;
                            if (AX[i].ToString() != "")
                            {
                                // A generated key is appended so two people with identical row
                                // text still get distinct keys, since SortedList.Add throws on a
                                // duplicate key; the writing pass removes the last 36 characters
                                // to recover s.
                                mL.Add(s + CreateGUIDKey(), i);
                                ind.LinkPage = AX[i].ToString();
                            }
                        }
                    }
                    else
                    {
                        if (ind.FamilyID.Length != 0)
                        {
                            AX[i] = ind.FamilyID;
                            AX[i] = sf.Right(AX[i].ToString(), sf.Len(AX[i].ToString()) - 2);
                            fi = Convert.ToInt32(sf.Left(AX[i].ToString(), sf.Len(AX[i].ToString()) - 1));
                            AX[i] = fi.ToString("000");
                            AX[i] = m_cfg.FamFilePrefix + AX[i].ToString() + _pext;
                            if (AX[i].ToString() != "")
                            {
                                mL.Add(s + CreateGUIDKey(), i);
                                ind.LinkPage = AX[i].ToString();
                            }
                        }
                    }
                }
                else
                {
                    // Other page styles take the link page already stored on the individual and
                    // always add a row.
                    AX[i] = ind.LinkPage;
                    mL.Add(s + CreateGUIDKey(), i);
                }
                i++;
            }  //for(Process all the individuals)

            // The index file is "ind_idx" under the default "fam" prefix, and "<prefix>_ind_idx"
            // otherwise; the Surnames link at the end follows the same rule.
            sItemFile = m_cfg.HtmlPath + "\\ind_idx" + _pext;
            if (m_cfg.FamFilePrefix != "fam") { sItemFile = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_ind_idx" + _pext; }
            if (m_cfg.DoCompileHtml == true) {
                _HtmlHelp.AddFileToProject(sItemFile);
                _HtmlHelp.AddFileToContents("Index of Individuals", sItemFile);
            }
            MyFileStream = new FileStream(sItemFile, FileMode.Create);
            MyStreamWriter = new StreamWriter(MyFileStream);
            WriteHtmlHeader(MyStreamWriter, m_cfg.IndiIndexPageTitle);
            if (m_cfg.UseBanner)
            {
                MyStreamWriter.WriteLine("<p align=" + qt + "center" + qt + "><img src=" + qt + m_cfg.BannerFile + qt + "></p>");
            }
            MyStreamWriter.WriteLine("<h1 align=\"center\">" + m_cfg.IndiIndexPageTitle + "</h1>");
            MyStreamWriter.WriteLine(GetMenu());
            if (m_cfg.IndiIndexPageText.Text != "") { MyStreamWriter.WriteLine("<div class=\"extratext\">" + m_cfg.IndiIndexPageText.Text + "</div>"); }
            MyStreamWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            MyStreamWriter.WriteLine("<a name=" + qt + "TOP" + qt + "></a>");
            MyStreamWriter.WriteLine("<center>");
            MyStreamWriter.WriteLine("<a href=" + qt + "#A" + qt + ">A</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#B" + qt + ">B</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#C" + qt + ">C</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#D" + qt + ">D</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#E" + qt + ">E</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#F" + qt + ">F</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#G" + qt + ">G</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#H" + qt + ">H</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#I" + qt + ">I</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#J" + qt + ">J</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#K" + qt + ">K</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#L" + qt + ">L</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#M" + qt + ">M</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#N" + qt + ">N</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#O" + qt + ">O</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#P" + qt + ">P</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#Q" + qt + ">Q</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#R" + qt + ">R</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#S" + qt + ">S</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#T" + qt + ">T</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#U" + qt + ">U</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#V" + qt + ">V</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#W" + qt + ">W</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#X" + qt + ">X</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#Y" + qt + ">Y</a>&nbsp;");
            MyStreamWriter.WriteLine("<a href=" + qt + "#Z" + qt + ">Z</a>&nbsp;");
            MyStreamWriter.WriteLine("</center>");
            MyStreamWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            //Write the HTML table to the new index file. 
            s2 = "#";
            if (m_cfg.DoCompileHtml == true) { _HtmlHelp.OpenIndexFile(); }
            // Loops over all n positions, but mL can hold fewer rows than n when individuals were
            // skipped, so positions past mL.Count yield an empty s and write nothing.
            for (i = 0; i <= n - 1; i++)
            {
                // Checked once per entry, so a cancel stops the page part way through; the files
                // are closed first.
                if (_didCancel)
                {
                    if (m_cfg.DoCompileHtml == true) { _HtmlHelp.CloseIndexFile(); }
                    MyStreamWriter.Close();
                    MyFileStream.Close();
                    return;
                }
                if (i < mL.Count)
                {
                    s = sf.Left((string)mL.GetKey(i), sf.Len((string)mL.GetKey(i))-36);
                }
                else {
                    s = "";
                }
                if (s != "")
                {
                    // The stored value is the individual's position, used to fetch the matching
                    // link and anchor div from AX and BX.
                    MyLink = AX[(int)mL.GetByIndex(i)].ToString();
                    m = BX[(int)mL.GetByIndex(i)].ToString();
                    // The heading letter is the first character of the uppercased surname; a new
                    // heading and table start whenever it differs from the previous row's letter,
                    // which relies on mL keeping rows sorted by that surname.
                    M = sf.UCase(sf.Left(sf.Trim(s), 1));
                    if (s2 != M)
                    {
                        // Every heading after the first closes the previous letter's table.
                        if (s2 != "#")
                        {
                            MyStreamWriter.WriteLine("</table>");
                            MyStreamWriter.WriteLine("<p style=\"text-align: center;\"><em><a href=" + qt + "#TOP" + qt + ">Top</a></em></p>");
                            MyStreamWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
                        }
                        MyStreamWriter.WriteLine("<h2><a name=" + qt + M + qt + ">");
                        MyStreamWriter.WriteLine(M);
                        MyStreamWriter.WriteLine("</a></h2><br/>");
                        MyStreamWriter.WriteLine("<table border=" + qt + "0" + qt + " cellpadding=" + qt + "1" + qt + " cellspacing=" + qt + "1" + qt + " width=" + qt + "100%" + qt + " > ");
                        // The header row gets a Last Updated column only when the row cells carry
                        // one, keeping header and rows aligned.
                        if (m_cfg.MostRecentOnIndex)
                        {
                            MyStreamWriter.WriteLine("<tr><th width=" + qt + "40%" + qt + "><em>Name</em></th><th width=" + qt + "30%" + qt + "><em>Date Of Birth</em></th><th width=" + qt + "30%" + qt + "><em>Last Updated</em></th></tr>");
                        }
                        else
                        {
                            MyStreamWriter.WriteLine("<tr><th width=" + qt + "40%" + qt + "><em>Name</em></th><th width=" + qt + "30%" + qt + "><em>Date Of Birth</em></th></tr>");
                        }
                        s2 = M;
                    }
                    // The row has no closing td here because s already ends with its own closing
                    // cell tags.
                    MyStreamWriter.Write("<tr><td width=" + qt + "40%" + qt + ">" + m + "<a href=" + qt + MyLink + qt + ">");
                    MyStreamWriter.Write(s);
                    MyStreamWriter.WriteLine("</tr>");
                    if (m_cfg.DoCompileHtml == true)
                    {
                        // Because names were escaped by HtmlText, the first '<' in s is the
                        // closing link tag, so the text before it is the displayed name registered
                        // in the help index.
                        idx = s.IndexOf('<');
                        nm = sf.Trim(sf.Left(s, idx));
                        _HtmlHelp.AddFileToIndex(nm, MyLink);
                    }
               }
            }  
            // After the loop the last letter's table is still open and is closed here; with no
            // rows written this closing tag has no matching opening tag.
            if (m_cfg.DoCompileHtml == true) { _HtmlHelp.CloseIndexFile(); }
            MyStreamWriter.WriteLine("</table>");
            MyStreamWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            MyStreamWriter.WriteLine("<p style=\"text-align: center;\"><em><a href=" + qt + "#TOP" + qt + ">Top</a></em></p>");
            MyStreamWriter.WriteLine("<p style=\"text-align: center;\"><em>");
            if (m_cfg.FamFilePrefix == "fam")
            {
                MyStreamWriter.WriteLine("<a href=" + qt + "surnames" + _pext +  qt + ">");
            }
            else
            {
                MyStreamWriter.WriteLine("<a href=" + qt + m_cfg.FamFilePrefix + "_surnames" + _pext + qt + ">");
            }
            MyStreamWriter.WriteLine("Surnames");
            MyStreamWriter.WriteLine("</a>");
            MyStreamWriter.WriteLine("</em></p>");

            MyStreamWriter.WriteLine("<p style=\"text-align: center;\"><em>");
            // The Table Of Contents link goes to the generated index page unless the home link is
            // set to use the author's own URL.
            if (!m_cfg.HomeEqualsHomePage)
            {
                MyStreamWriter.WriteLine("<a href=" + qt + "index" + _pext + qt + ">");
            }
            else
            {
                MyStreamWriter.WriteLine("<a href=" + qt + m_cfg.AuthorsUrl + qt + ">");
            }
            MyStreamWriter.WriteLine("Table Of Contents");
            MyStreamWriter.WriteLine("</a>");
            MyStreamWriter.WriteLine("</em></p>");
            MyStreamWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            WriteHtmlFooter(MyStreamWriter);
            MyStreamWriter.Close();
            MyFileStream.Close();
        }
    }
}
