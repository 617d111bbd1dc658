/*
 * Writes the HTML index page that lists individuals from the GEDCOM data, sorted by name and
 * grouped under letter headings, along with the header and footer that wrap the page.
 * BuildIndexEach first makes one row string per individual and keys it into a SortedList, so the
 * list's sort order is the page's order. It then opens the output file and calls WriteHtmlHeader.
 * The loop that follows writes a table per first letter and also feeds the compiled-help index
 * when that option is on. WriteHtmlFooter closes the page, and both writers must be closed at the
 * end or on cancel.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Reflection;
using System.Diagnostics;
using System.Collections;  
using UncleGED.Collections;

namespace UGed
{
	/// <summary>
	/// GedReader - class for reading GEDCOM files
    /// </summary>
    public partial class GedReader {

        //Private Subroutines

        private void WriteHtmlHeader(StreamWriter sw1, string Title) {
            // Writes everything from the doctype through the opening body tag, so the caller's
            // content follows straight after; Title is written as given, without escaping.
            sw1.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
            sw1.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"en\" xml:lang=\"en\">");
            sw1.WriteLine("<head>");
            sw1.WriteLine("<title>" + Title + "</title>");
            sw1.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html;charset=utf-8\"/>");
            sw1.WriteLine("<meta name=\"Generator\" content=\"UncleGed Version 9.01\"/>");
            // The keywords meta tag gets a fixed word list, then surnames taken from MySurnames.
            if (m_cfg.AddKeywords) {
                sw1.Write("<meta name=\"keywords\" content=\"genealogy,geneology,GENEALOGY,GENEOLOGY,ancestry,family history,heritage,family tree");
                for (int i = 0; i <= MySurnames.Count - 1; i++) {
                    string s = sf.Trim(MySurnames[i].FamilyName);
                    // Only non-blank surnames with more than five items are added, escaped for
                    // attribute use. A surname with exactly five items is left out.
                    if (s != "" && MySurnames[i].NumItems > 5)
                        sw1.Write("," + SecurityElement.Escape(s));
                }
                sw1.WriteLine("\"/>");
                sw1.WriteLine("<meta http-equiv=\"keywords\" content=\"genealogy geneology GENEALOGY GENEOLOGY ancestry family history heritage family tree\"/>");
            }
            // CSSOption 1 links the stylesheet uged.css, and 2 links _cssFile when it is
            // non-empty. Any other value adds no stylesheet link.
            if (m_cfg.CSSOption == 1) {
                sw1.WriteLine("<link rel = \"stylesheet\" type = \"text/css\" href=\"uged.css\"/>");
            }
            else if (m_cfg.CSSOption == 2 && _cssFile.Length != 0) {
                sw1.WriteLine("<link rel = \"stylesheet\" type = \"text/css\" href=\"{0}\"/>", _cssFile);
            }
            // The feed link points at rssall.xml under RssRootURL and uses MainPageTitle as the
            // feed title.
            if (m_cfg.CreateRssFeed) {
                string s = string.Format("<link rel=\"alternate\" type=\"application/rss+xml\" href=\"{0}/rssall.xml\" title=\"{1} RSS Feed\" />",m_cfg.RssRootURL,m_cfg.MainPageTitle);
                sw1.WriteLine(s);
            }
            sw1.WriteLine("</head>");
            // A background image is only inline-styled when no stylesheet option is chosen. CSS
            // options 1 and 2 get a bare body, and any other case falls back to link colour
            // attributes.
            if (m_cfg.UseBackground && m_cfg.CSSOption == 0) {
                sw1.WriteLine("<body style=\"background-image: url('" + m_cfg.BackgroundFile + "');\">");
            }
            else if (m_cfg.CSSOption == 1 || m_cfg.CSSOption == 2)
                sw1.WriteLine("<body>");
            else {
                sw1.WriteLine("<body link=\"Blue\" vlink=\"Purple\">");
            }
        }

        private void WriteHtmlFooter(StreamWriter sw1) {
            sw1.Write("<div class=\"copyright\">");
            if (m_cfg.AddUserCopyright && m_cfg.AuthorsName != "") {
                sw1.WriteLine("<p style=\"text-align: center; font-size:smaller; font-style: italic;\">");
                sw1.Write("Copyright &copy; " + DateTime.Now.Year.ToString() + "&nbsp;");
                if (m_cfg.AuthorsEmail != "")
                    sw1.Write("<a href=\"mailto:" + m_cfg.AuthorsEmail + "\">");
                sw1.Write(m_cfg.AuthorsName);
                if (m_cfg.AuthorsEmail != "")
                    sw1.Write("</a>");
                sw1.WriteLine("</p>");
            }
            sw1.WriteLine("<p style=\"text-align: center; font-size:smaller; font-style: italic;\">");
            // The version comes from the running assembly's file version, with the minor part
            // padded to two digits: major 9 and minor 1 print as "9.01".
            sw1.WriteLine("This page was created on " + DateTime.Now.ToString("dd MMMM yyyy") + " using <a href=\"http://software.example/uged\" target=\"_blank\">UncleGed - GEDCOM-to-HTML software</a>  ver. " +
                FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart + "." +
                FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart.ToString("00"));
            sw1.WriteLine("Copyright &copy; 1999-2009 J. Q. Sample");
            sw1.WriteLine("</p>");
            sw1.WriteLine("</div>");
            sw1.WriteLine("</body>");
            sw1.WriteLine("</html>");
        }

        /// <summary>
        /// Builds the individuals index page. Rows are assembled first so they can be sorted, and
        /// only then is the file created and written letter by letter.
        /// </summary>
        private void BuildIndexEach(){
		
            //Variables
            const char QUOTE = '\"';
            int count;
            int i;
            string ndxFile;
            string Url, alphaLink;
            // HtmlFile and alpha are parallel lists indexed by each person's position in
            // MyIndividuals. They hold the link target and the anchor div for that person.
            ArrayList HtmlFile = new ArrayList();
            ArrayList alpha = new ArrayList(0);
            string myCat, myAlphaDefUrl;
            string refStr;
            string cbTitle = "";
            System.Collections.SortedList AllIndi;
		
		
            //Constants
            const string tdNameLnkStart1 = "<tr><td width=\"40%\"";
            const string tdNameLnkStart2 = ">";
            const string tdNameLnkStart3 = "<a href=\"";
            const string tdNameLnkStart4 = "\">";
            const string tdNameLnkEnd = "</a></td><td width=\"30%\">";

            //Initialize
            count = MyIndividuals.Count;
            HtmlFile.Capacity = count + 1;
            alpha.Capacity = count + 1;
            // Setting Capacity does not create elements, so both lists are filled with empty
            // strings here; the indexer assignments below need existing slots.
            for (i = 0; i <= count - 1; i++) {
                HtmlFile.Add("");
                alpha.Add("");
            }
            // Keys are the sortable row text plus a unique suffix, and values are the person's
            // index into HtmlFile and alpha.
            AllIndi = new System.Collections.SortedList(count);
            AllIndi.Clear();

            DateTime now = DateTime.Now;
            // Change dates later than this point, 90 days before now, are shown in bold when
            // highlighting is enabled.
            DateTime minRecentDate = now.AddDays(-90d);
		
            // With no individuals the method returns before any file is created, so no index page
            // is written.
            if (count == 0)
                return;
		
            i = 0;
            foreach (Individual currentIndi in MyIndividuals ) {
                refStr = sf.UCase(currentIndi.Surname);
                if (refStr == "") refStr = "_";
                // Each row carries an empty div whose id is the escaped upper-case surname, or "_"
                // when the surname is blank.
                alpha[i] = string.Format("<div id={0}{1}{0}></div>", QUOTE, SecurityElement.Escape(refStr));

                // The row text starts with the upper-case surname, then forenames and suffix.
                // Sorting the keys therefore orders rows by surname first. The closing anchor and
                // cell markup follow, so the text before the first "<" is the display name.
                cbTitle = SecurityElement.Escape(sf.UCase(currentIndi.Surname)) + ", " + SecurityElement.Escape(currentIndi.Forenames);
                if (currentIndi.Suffix != "") {
                    cbTitle = cbTitle + ", " + SecurityElement.Escape(currentIndi.Suffix);
                }
                cbTitle = cbTitle + tdNameLnkEnd;
                if ((currentIndi.BirthDateText != "" && currentIndi.BirthDateText != Privacy))  { 
                    cbTitle += SecurityElement.Escape(currentIndi.BirthDateText);
                }
                cbTitle += "</td><td width=\"30%\">";
                // A LastChangeDate equal to _newDate leaves the "Last Updated" cell empty; other
                // dates print as "dd MMM yyyy".
                if (currentIndi.LastChangeDate.CompareTo(_newDate) != 0) {
                    if (m_cfg.MostRecentOnIndex) {
                        refStr = "";
                        if (m_cfg.HiLiteMostRecent && currentIndi.LastChangeDate > minRecentDate ) {
                            refStr = "<b>";
                        }
                        refStr += currentIndi.LastChangeDate.ToString("dd MMM yyyy");
                        if (m_cfg.HiLiteMostRecent && currentIndi.LastChangeDate > minRecentDate) {
                            refStr += "</b>";
                        }
                        cbTitle += refStr;
                    }
                }
                cbTitle += "</td>";

                // Get links ....
                Url = "";
                // In page style 0 the link goes to a family page. A person's first own family is
                // used if they have one, otherwise the FamilyID. People with neither get no row at
                // all.
                if ( m_cfg.PageStyle == 0 ) {
                    if (currentIndi.HasOwnFamily) {
                        if (currentIndi.FamList[0].FamId.Length != 0) {
                            HtmlFile[i] = currentIndi.FamList[0].FamId;
                            // Two characters are dropped from the front and one from the end, and
                            // the number is padded to three digits. "@F12@" becomes "12@", then
                            // "12", then "012", then FamFilePrefix + "012" + _pext. The count
                            // variable is reused to hold the parsed number, and the page loop
                            // reassigns it later.
                            HtmlFile[i] = sf.Right(HtmlFile[i].ToString(), sf.Len(HtmlFile[i].ToString()) - 2);
                            count = Convert.ToInt32(sf.Left(HtmlFile[i].ToString(), sf.Len(HtmlFile[i].ToString()) - 1));
                            HtmlFile[i] = count.ToString("000");
                            HtmlFile[i] = m_cfg.FamFilePrefix + HtmlFile[i].ToString() + _pext;
                            if ((string)HtmlFile[i] != "") {
                                // SortedList.Add throws on a duplicate key, so the unique suffix
                                // lets two people with identical row text both be listed. LinkPage
                                // is also stored on the individual for other pages to use.
                                AllIndi.Add(cbTitle + CreateGUIDKey(), i);
                                currentIndi.LinkPage = HtmlFile[i].ToString();
                                // Need to do this here, because we need to know that person has family
                            }
                        }
                    }
                    else if (currentIndi.FamilyID.Length != 0) {
                        // People without their own family are linked through FamilyID, using the
                        // same number-to-filename conversion.
                        HtmlFile[i] = currentIndi.FamilyID;
                        HtmlFile[i] = sf.Right(HtmlFile[i].ToString(), sf.Len(HtmlFile[i].ToString()) - 2);
                        count = Convert.ToInt32(sf.Left(HtmlFile[i].ToString(), sf.Len(HtmlFile[i].ToString()) - 1));
                        HtmlFile[i] = count.ToString("000");
                        HtmlFile[i] = m_cfg.FamFilePrefix + HtmlFile[i].ToString() + _pext;
                        if ((string)HtmlFile[i] != "") {
                            AllIndi.Add(cbTitle + CreateGUIDKey(), i);
                            currentIndi.LinkPage = HtmlFile[i].ToString();
                            // Need to do this here, because we need to know that person has family
                        }
                    }
                }
                else {
                    // Other page styles use the LinkPage already set on the individual, and every
                    // individual gets a row.
                    HtmlFile[i] = currentIndi.LinkPage;
                    AllIndi.Add(cbTitle + CreateGUIDKey(), i);
                }


                i++;
            }

            // The default prefix "fam" gives ind_idx, while any other prefix gives prefix_ind_idx.
            // The Surnames link near the end of the page follows the same rule.
            if (m_cfg.FamFilePrefix == "fam")
                ndxFile = m_cfg.HtmlPath + "\\ind_idx" + _pext;
            else
                ndxFile = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_ind_idx" + _pext;


            // When compiling help, the page is added to the project and to the contents under
            // "Index of Individuals".
            if (m_cfg.DoCompileHtml) {
                _HtmlHelp.AddFileToProject(ndxFile);
                _HtmlHelp.AddFileToContents("Index of Individuals", ndxFile);
            }

            FileStream ndxFS = new FileStream(ndxFile, FileMode.Create);
            StreamWriter sw = new StreamWriter(ndxFS);

            WriteHtmlHeader(sw, m_cfg.IndiIndexPageTitle);
            if (m_cfg.UseBanner) {
                sw.WriteLine("<p align=" + QUOTE + "center" + QUOTE + "><img src=" + QUOTE + m_cfg.BannerFile + QUOTE + "></p>");
            }
            sw.WriteLine("<h1 align=\"center\">" + m_cfg.IndiIndexPageTitle + "</h1>");
            sw.WriteLine(GetMenu());
            if (m_cfg.IndiIndexPageText.Text != "") {
                sw.WriteLine("<div class=\"extratext\">" + m_cfg.IndiIndexPageText.Text + "</div>");

            }
            sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

            #region sw.WriteLine("<a name=");
            // The A to Z bar always lists all 26 letters. A letter only gets an anchor further
            // down if some row starts with it.
            sw.WriteLine("<a name=" + QUOTE + "TOP" + QUOTE + "></a>");
            sw.WriteLine("<center>");
            sw.WriteLine("<a href=" + QUOTE + "#A" + QUOTE + ">A</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#B" + QUOTE + ">B</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#C" + QUOTE + ">C</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#D" + QUOTE + ">D</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#E" + QUOTE + ">E</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#F" + QUOTE + ">F</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#G" + QUOTE + ">G</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#H" + QUOTE + ">H</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#I" + QUOTE + ">I</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#J" + QUOTE + ">J</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#K" + QUOTE + ">K</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#L" + QUOTE + ">L</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#M" + QUOTE + ">M</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#N" + QUOTE + ">N</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#O" + QUOTE + ">O</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#P" + QUOTE + ">P</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#Q" + QUOTE + ">Q</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#R" + QUOTE + ">R</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#S" + QUOTE + ">S</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#T" + QUOTE + ">T</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#U" + QUOTE + ">U</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#V" + QUOTE + ">V</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#W" + QUOTE + ">W</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#X" + QUOTE + ">X</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#Y" + QUOTE + ">Y</a>&nbsp;");
            sw.WriteLine("<a href=" + QUOTE + "#Z" + QUOTE + ">Z</a>&nbsp;");
            sw.WriteLine("</center>");
            #endregion

            sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            // "#" cannot be a row's first letter, so it marks that no letter table has been opened
            // yet.
            myAlphaDefUrl = "#";
				

		
            // The help index file stays open through the loop and is closed either after the loop
            // or on cancel.
            if (m_cfg.DoCompileHtml) {
                _HtmlHelp.OpenIndexFile();
            }
		
            // The loop runs over MyIndividuals.Count, but AllIndi can hold fewer rows in page
            // style 0. Positions past AllIndi.Count yield an empty title and are skipped.
            for (count = 0; count <= MyIndividuals.Count - 1; count++) {
                // On cancel the help index and the output streams are closed. The partly written
                // page is left without its closing table or footer.
                if (_didCancel) {
                    if (m_cfg.DoCompileHtml) {
                        _HtmlHelp.CloseIndexFile();
                    }
                    sw.Close();
                    ndxFS.Close();
                    return;
                }

                if (count < AllIndi.Count) {
                    // The last 36 characters are cut off, which removes the unique suffix added
                    // when the key was built.
                    cbTitle = sf.Left((string)AllIndi.GetKey(count), sf.Len((string)AllIndi.GetKey(count)) - 36);
                }
                else {
                    cbTitle = "";
                }

                if (cbTitle != "") {
			
                    Url = HtmlFile[(int)AllIndi.GetByIndex(count)].ToString();
                    alphaLink = alpha[(int)AllIndi.GetByIndex(count)].ToString();
				
                    // The letter group is the first character of the row text. Rows with a blank
                    // surname start with "," and form their own group.
                    myCat = sf.UCase(sf.Left(sf.Trim(cbTitle), 1));
				
                    if (myAlphaDefUrl != myCat) {
                        // Starting a new letter closes the previous letter's table and adds a Top
                        // link, unless this is the first letter.
                        if (myAlphaDefUrl != "#") {
                            sw.WriteLine("</table>");
                            sw.WriteLine("<p style=\"text-align: center;\"><em><a href=" + QUOTE + "#TOP" + QUOTE + ">Top</a></em></p>");
                            sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
						
                        }
                        sw.WriteLine("<h2><a name=" + QUOTE + myCat + QUOTE + ">");
                        sw.WriteLine(myCat);
                        sw.WriteLine("</a></h2><br/>");
                        myAlphaDefUrl = myCat;
                        sw.WriteLine("<table border=\"0\" cellpadding=\"1\" cellspacing=\"1\" width=\"100%\" > ");
                        if (m_cfg.MostRecentOnIndex) {
                            sw.WriteLine("<tr><th width=\"40%\"><em>Name</em></th><th width=\"30%\"><em>Date Of Birth</em></th><th width=\"30%\"><em>Last Updated</em></th></tr>");
                        }
                        else {
                            sw.WriteLine("<tr><th width=\"40%\"><em>Name</em></th><th width=\"30%\"><em>Date Of Birth</em></th></tr>");
                        }
                    }
                    // The row is the name cell opening, the person's anchor div, the link to Url,
                    // and the pre-built name, birth and change cells.
                    sw.Write(tdNameLnkStart1 + tdNameLnkStart2 + alphaLink + tdNameLnkStart3 + Url + tdNameLnkStart4);
                    sw.Write(cbTitle);

                    sw.WriteLine("</tr>");
                    if (m_cfg.DoCompileHtml) {
                        int iRef;
                        string sName;
                        // The help index entry uses the text before the first "<", which is the
                        // escaped "SURNAME, Forenames" part.
                        iRef = cbTitle.IndexOf("<");
                        sName = sf.Trim(sf.Left(cbTitle, iRef));
                        _HtmlHelp.AddFileToIndex(sName, Url);
                    }
                }
            }
            // After the loop the last letter's table is still open, so it is closed here along
            // with its rule and Top link.
            if (m_cfg.DoCompileHtml) {
                _HtmlHelp.CloseIndexFile();
            }
            sw.WriteLine("</table>");
            sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

            sw.WriteLine("<p style=\"text-align: center;\"><em><a href=" + QUOTE + "#TOP" + QUOTE + ">Top</a></em></p>");
            sw.WriteLine("<p style=\"text-align: center;\"><em>");
            if (m_cfg.FamFilePrefix == "fam")
                sw.WriteLine("<a href=" + QUOTE + "surnames" + _pext + QUOTE + ">");
            else
                sw.WriteLine("<a href=" + QUOTE + m_cfg.FamFilePrefix + "_surnames" + _pext + QUOTE + ">");

            sw.WriteLine("Surnames");
            sw.WriteLine("</a>");
            sw.WriteLine("</em></p>");
            sw.WriteLine("<p style=\"text-align: center;\"><em>");
            // The Table Of Contents link goes to the generated index page unless the home link is
            // set to the author's URL.
            if (!m_cfg.HomeEqualsHomePage)
                sw.WriteLine("<a href=" + QUOTE + "index" + _pext + QUOTE + ">");
            else
                sw.WriteLine("<a href=" + QUOTE + m_cfg.AuthorsUrl + QUOTE + ">");
            sw.WriteLine("Table Of Contents");
            sw.WriteLine("</a>");
            sw.WriteLine("</em></p>");
            sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            // The footer writes the closing body and html tags before the writer and the file
            // stream are closed.
            WriteHtmlFooter(sw);
            sw.Close();
            ndxFS.Close();
        }//BuildIndexEach
        
    }
}
