/*
 * Writes the statistics page of the generated HTML site for a parsed GEDCOM file, as part of
 * GedReader, reading its config (m_cfg), header data (MyFileInfo) and the individual, family, note
 * and source collections. BuildStatisticsPage picks the output path from the family file prefix
 * and, when requested, registers it with the HTML Help project. It then writes the header, banner,
 * title, menu and a two-column table of label and value rows, followed by navigation links and the
 * footer. Header metadata goes through EncodeStatsText, while counts, ratios and percentages are
 * written as formatted numbers. Event percentages come from one pass over the individuals, and the
 * birth-century counts come from GetMoreStats.
 */
using System;
using System.IO;
using System.Net;
using UncleGED.Collections;
using UncleGED.Documentation;
using UncleGED.Utils;

namespace UncleGED
{
    public partial class GedReader
    {
        #region statistics

        /// <summary>
        /// Builds the Statistics Page
        /// </summary>
        /// <remarks>
        /// This function generates the statistics page that summarises aspects
        /// of the GEDCOM file that uGED has processed.
        /// </remarks>
        private void BuildStatisticsPage()
        {
            string lspath;

            // With the prefix "fam" the page is HtmlPath\stats plus _pext. Any other prefix is put
            // in front, so a prefix of "smith" gives HtmlPath\smith_stats plus _pext.
            if (m_cfg.FamFilePrefix == "fam")
            {
                lspath = m_cfg.HtmlPath + "\\stats" + _pext;
            }
            else
            {
                lspath = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_stats" + _pext;
            }

            // Count of individual records that have a missing BirthDateText
            int li_cntMissingBirthDateText = 0;
            // Count of individual records that have a missing BirthPlace
            int li_cntMissingBirthPlace = 0;
            // Count of individual records that have an invalid BirthDate
            int li_cntPartialBirthDateText = 0;
            // Count of individual records that have a missing DeathDateText
            int li_cntMissingDeathDateText = 0;
            // Count of individual records that have a missing DeathPlace
            int li_cntMissingDeathPlace = 0;
            // Count of individual records that have an invalid DeathDate
            int li_cntPartialDeathDateText = 0;
            //***************************************************************

            int li_cnt1;
            // Holds MyIndividuals.Count only to bound the loop below. The percentage divisions
            // read MyIndividuals.Count directly.
            int li_RecordCountVar;

            // Reused for every ratio and percentage row, and each row assigns it just before
            // writing it. The note and source rows write a literal 0 when their count is zero, and
            // then leave it unchanged.
            float lf_PctDecimalVar = 0;

            // This instance is replaced by the result of GetMoreStats before any of its fields are
            // read.
            MoreStats ts = new MoreStats();

            // With DoCompileHtml on, the page path is added to the HTML Help project and to its
            // contents under the "Statistics" entry. This happens before the file itself is
            // written.
            if (m_cfg.DoCompileHtml == true)
            {
                _HtmlHelp.AddFileToProject(lspath);
                _HtmlHelp.AddFileToContents("Statistics", lspath);
            }

            // U+0022 is the double-quote character, used to wrap attribute values in the
            // concatenated tags below.
            char lc_quote = '\u0022';

            // FileMode.Create makes a new file or truncates an existing one, so each run rewrites
            // the whole page.
            FileStream objFs = new FileStream(lspath, FileMode.Create);
            StreamWriter objSw = new StreamWriter(objFs);
            // WriteHtmlHeader gets the writer and the page title. The banner, heading, menu and
            // rule follow it in this order.
            this.WriteHtmlHeader(objSw, m_cfg.StatsPageTitle);

            if (m_cfg.UseBanner == true)
            {
                objSw.WriteLine("<p align=" + lc_quote + "center" + lc_quote + "><img src=" + lc_quote + m_cfg.BannerFile + lc_quote + "></p>");
            }

            // The title is written as given, unlike the metadata values further down, which go
            // through EncodeStatsText.
            objSw.WriteLine("<h1 align=\"center\">" + m_cfg.StatsPageTitle + "</h1>");
            objSw.WriteLine(GetMenu());
            objSw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

            // The extratext div is written only when the configured text is non-empty. The text is
            // inserted as given, so any markup in it reaches the page.
            if (m_cfg.StatsPageText.Text != "")
            {
                objSw.WriteLine("<div class=\"extratext\">" + m_cfg.StatsPageText.Text + "</div>");
            }

            // Everything up to the closing tags is one borderless, full-width table, with each row
            // a 25% label cell and a 75% value cell.
            objSw.WriteLine("<div align=" + lc_quote + "left" + lc_quote + ">");
            objSw.WriteLine("<table BORDER=" + lc_quote + "0" + lc_quote + " CELLPADDING=" + lc_quote + "0" + lc_quote + " CELLSPACING=" + lc_quote + "0" + lc_quote + " WIDTH=" + lc_quote + "100%" + lc_quote + ">");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Source:</td>");
            // Header values are HTML-encoded, so a source name holding < or & shows up literally
            // and is not read as markup.
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.Source) + "</td>");
            objSw.WriteLine("</tr>");


            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Source Name:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.SourceName) + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Source Version:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.Version) + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Creation Date:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.CreationDate) + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Creation Time:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.CreationTime) + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">GEDCOM File Name:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.SourceFile) + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Submitter Name:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.SubmitterName) + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Submitter E-mail:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + EncodeStatsText(MyFileInfo.SubmitterEmail) + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Number Of Individuals:</td>");
            // Counts are the collection sizes written with ToString, with no grouping or encoding.
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + MyIndividuals.Count.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Number Of Families:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + MyFamilies.Count.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Number Of Notes:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + MyNotes.Count.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Number Of Sources:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + MySources.Count.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            // Notes per individual as a plain ratio, not a percentage. For example, 50 notes for
            // 200 individuals gives 0.25, written with two decimals as 0.25.
            if (MyNotes.Count > 0)
            {
                // Both operands are cast to float so the division keeps its fraction; integer
                // division would turn 50 / 200 into 0.
                lf_PctDecimalVar = (float)MyNotes.Count / (float)MyIndividuals.Count;
                objSw.WriteLine("<tr>");
                objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Notes / Individuals:</td>");
                objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
                objSw.WriteLine("</tr>");
            }
            else
            {
                // With no notes, the cell gets a literal 0 and no division is done.
                objSw.WriteLine("<tr>");
                objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Notes / Individuals:</td>");
                objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">0</td>");
                objSw.WriteLine("</tr>");
            }


            // Same ratio for sources. For example, 300 sources over 200 individuals is written as
            // 1.50.
            if (MySources.Count > 0)
            {
                lf_PctDecimalVar = (float)MySources.Count / (float)MyIndividuals.Count;
                objSw.WriteLine("<tr>");
                objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Sources / Individuals:</td>");
                objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
                objSw.WriteLine("</tr>");
            }
            else
            {
                objSw.WriteLine("<tr>");
                objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + ">Sources / Individuals:</td>");
                objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">0</td>");
                objSw.WriteLine("</tr>");
            }

            //calculate events
            li_RecordCountVar = MyIndividuals.Count;

            //calculate percentages
            // calculate missing individual events
            if (li_RecordCountVar > 0)
            {
                // One pass over every individual by index, from 0 to Count - 1. Each person adds
                // at most one to each of the six counters.
                for (li_cnt1 = 0; li_cnt1 <= li_RecordCountVar - 1; li_cnt1++)
                {
                    //check for missing BirthDateText
                    if (sf.Trim(MyIndividuals[li_cnt1].BirthDateText) == "")
                    {
                        // A birth date counts as missing when the sf.Trim result of BirthDateText
                        // is empty.
                        li_cntMissingBirthDateText = li_cntMissingBirthDateText + 1;
                    }
                    //check for invalid BirthDate
                    if (sf.IsDate(MyIndividuals[li_cnt1].BirthDateText) == false && sf.Trim(MyIndividuals[li_cnt1].BirthDateText) != "")
                    {
                        // A date is partial when its text is non-empty but sf.IsDate rejects it,
                        // so the missing and partial counts never overlap. An empty date is
                        // counted only as missing.
                        li_cntPartialBirthDateText = li_cntPartialBirthDateText + 1;
                    }
                    //check for missing DeathDateText
                    if (sf.Trim(MyIndividuals[li_cnt1].DeathDateText) == "")
                    {
                        // Death dates follow the same two rules as birth dates: empty after
                        // sf.Trim is missing, and non-empty but rejected by sf.IsDate is partial.
                        li_cntMissingDeathDateText = li_cntMissingDeathDateText + 1;
                    }
                    //check for invalid DeathDate
                    if (sf.IsDate(MyIndividuals[li_cnt1].DeathDateText) == false && sf.Trim(MyIndividuals[li_cnt1].DeathDateText) != "")
                    {
                        li_cntPartialDeathDateText = li_cntPartialDeathDateText + 1;
                    }

                    //check for missing BirthPlace
                    if (sf.Trim(MyIndividuals[li_cnt1].BirthPlace) == "")
                    {
                        // Places are checked only for being missing. There is no partial test for
                        // them.
                        li_cntMissingBirthPlace = li_cntMissingBirthPlace + 1;
                    }
                    //check for missing DeathPlace
                    if (sf.Trim(MyIndividuals[li_cnt1].DeathPlace) == "")
                    {
                        li_cntMissingDeathPlace = li_cntMissingDeathPlace + 1;
                    }
                }
            }

            // Write the individual event statistics

            // Missing BirthDateText
            lf_PctDecimalVar = (float)li_cntMissingBirthDateText * 100 / (float)MyIndividuals.Count;
            // The written value is a percentage of all individuals. For example, 30 individuals
            // with no birth date out of 120 is written as 25.
            objSw.WriteLine("<tr>");
            // The label carries the percent sign, and the value cell holds only the number, such
            // as 25.00.
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> % Missing BirthDates:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
            objSw.WriteLine("</tr>");
            // Partial BirthDateTexts
            lf_PctDecimalVar = (float)li_cntPartialBirthDateText * 100 / (float)MyIndividuals.Count;
            objSw.WriteLine("<tr>");
            // Partial dates are a share of all individuals, not of those that have a date. For
            // example, 6 partial birth dates among 120 people gives 5.00, even if only 60 of them
            // have any date.
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> % Partial BirthDates:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
            objSw.WriteLine("</tr>");
            // Missing BirthPlace
            lf_PctDecimalVar = (float)li_cntMissingBirthPlace * 100 / (float)MyIndividuals.Count;
            objSw.WriteLine("<tr>");
            // The place percentages are independent of the date counts, so a person with a birth
            // date but no birth place still counts here.
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> % Missing Birth Place:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
            objSw.WriteLine("</tr>");
            // Missing DeathDateText
            lf_PctDecimalVar = (float)li_cntMissingDeathDateText * 100 / (float)MyIndividuals.Count;
            objSw.WriteLine("<tr>");
            // Missing death dates are counted the same way as birth dates. Every individual with
            // an empty DeathDateText adds to this share.
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> % Missing Death Dates:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
            objSw.WriteLine("</tr>");
            // Partial DeathDateText
            lf_PctDecimalVar = (float)li_cntPartialDeathDateText * 100 / (float)MyIndividuals.Count;
            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> % Partial Death Dates::</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
            objSw.WriteLine("</tr>");
            // Missing DeathPlace
            lf_PctDecimalVar = (float)li_cntMissingDeathPlace * 100 / (float)MyIndividuals.Count;
            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> % Missing Death Place:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + lf_PctDecimalVar.ToString("#,##0.00;;;Nil") + "</td>");
            objSw.WriteLine("</tr>");
            //===============================================================================

            //===============================================================================
            // Write the individual personal statistics
            // a Record is a person in this context
            ts = GetMoreStats();

            // Born before 1600
            objSw.WriteLine("<tr>");
            // The five century rows only write fields of the MoreStats returned by GetMoreStats.
            // No counting is done in this method for them.
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> Born Before 1600:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + ts.CountBornBefore1600.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            // Born 17th C
            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> Born in 17th C.:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + ts.CountBorn17thCentury.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            // Born 18th C
            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> Born in 18th C.:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + ts.CountBorn18thCentury.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            // Born 19th C
            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> Born in 19th C.:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + ts.CountBorn19thCentury.ToString() + "</td>");
            objSw.WriteLine("</tr>");

            // Born 20th C
            objSw.WriteLine("<tr>");
            objSw.WriteLine("<td width=" + lc_quote + "25%" + lc_quote + "> Born in 20th C.:</td>");
            objSw.WriteLine("<td width=" + lc_quote + "75%" + lc_quote + ">" + ts.CountBorn20thCentury.ToString() + "</td>");
            objSw.WriteLine("</tr>");
            //===============================================================================

            objSw.WriteLine("</table>");
            // Closes the statistics table and its left-aligned div before the navigation links.
            objSw.WriteLine("</div>");

            objSw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            objSw.WriteLine("<p style=\"text-align: center;\"><em>");
            // The Index link follows the same prefix rule as the page path: ind_idx for "fam",
            // otherwise something like smith_ind_idx, each followed by _pext.
            if (m_cfg.FamFilePrefix == "fam")
            {
                objSw.WriteLine("<a href=" + lc_quote + "ind_idx" + _pext + lc_quote + ">");
            }
            else
            {
                objSw.WriteLine("<a href=" + lc_quote + m_cfg.FamFilePrefix + "_ind_idx" + _pext + lc_quote + ">");
            }

            objSw.WriteLine("Index");
            objSw.WriteLine("</a>");
            objSw.WriteLine("</em></p>");

            objSw.WriteLine("<p style=\"text-align: center;\"><em>");
            // The Table Of Contents link goes to the local index page unless HomeEqualsHomePage is
            // set. In that case it points at AuthorsUrl instead.
            if (m_cfg.HomeEqualsHomePage == false)
            {
                objSw.WriteLine("<a href=" + lc_quote + "index" + _pext + lc_quote + ">");
            }
            else
            {
                objSw.WriteLine("<a href=" + lc_quote + m_cfg.AuthorsUrl + lc_quote + ">");
            }

            objSw.WriteLine("Table Of Contents");
            objSw.WriteLine("</a>");
            objSw.WriteLine("</em></p>");
            objSw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

            // The footer is the last content written. Only the closing of the streams follows.
            this.WriteHtmlFooter(objSw);

            //close the files that we ususally leave open during output
            objSw.Close();
            // Closing the writer just above flushes its buffered text into objFs. Closing the
            // FileStream then releases the file, and the page is complete on disk only after both
            // calls.
            objFs.Close();

        }

        /// <summary>
        /// Turns any header value into text that can go inside HTML. Convert.ToString gives an
        /// empty string for null, and WebUtility.HtmlEncode escapes characters such as &lt;, &gt;,
        /// &amp; and quotes, so "A &amp; B" becomes "A &amp;amp; B".
        /// </summary>
        private static string EncodeStatsText(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }



        #endregion
    }
}
