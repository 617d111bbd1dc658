/*
 * Builds three outputs from the genealogy data held by GedReader: a chronology HTML page grouped
 * by year, a pipe-delimited GENDEX.txt file, and a locations HTML page with a companion
 * loc_report.txt listing the place names. Both HTML builders first fill their source collection
 * (GetTimeLineEvents before MyTimeLineEntries is read, GetLocations for MyLocations). They then
 * put a sortable string key for every entry into a SortedList whose value is the entry's original
 * index, and walk that list in key order to write grouped HTML. GetLocations collects places from
 * marriages, births, deaths and other life events, passing each through CleanLocation and
 * optionally ReverseLocation. GetEventText supplies the event label shown beside each person on
 * the locations page. All of them read settings from m_cfg and the page extension from _pext.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using UncleGED.Collections;

namespace UGed
{
    public partial class GedReader
    {
        /// <summary>
        /// Writes the chronology page: entries are sorted by an eight-digit date key, and each run
        /// of entries sharing TheYear goes under one h2 heading with its own ul list.
        /// </summary>
        private void BuildTimeLinePage()
        {
            // Must run before MyTimeLineEntries is counted below, because everything after this
            // reads that collection.
            GetTimeLineEvents();

            string sLongFilename;
            string sTmp, sShorterDate;
            int currYear;
            int i;

            StreamWriter tw;
            int nNumberOfEvents;
            SortedList slTemp;
            char qm = '"';
            DateTime dt;

            // The default prefix "fam" gives a bare name such as "chrono" plus _pext; any other
            // prefix, for example "smith", gives "smith_chrono" plus _pext. The Index link in the
            // footer follows the same rule.
            if (m_cfg.FamFilePrefix == "fam")
            {
                sLongFilename = m_cfg.HtmlPath + @"\chrono" + _pext;
            }
            else
            {
                sLongFilename = m_cfg.HtmlPath + @"\" + m_cfg.FamFilePrefix + "_chrono" + _pext;
            }
            // When an HTML Help build is requested, the page is registered in the project and
            // listed in the contents under a fixed title.
            if (m_cfg.DoCompileHtml)
            {
                _HtmlHelp.AddFileToProject(sLongFilename);
                _HtmlHelp.AddFileToContents("Chronology Of Events", sLongFilename);
            }
            // Zero stands for "no year heading opened yet", so the first entry always opens a
            // heading, and no closing ul is written before it.
            currYear = 0;
            nNumberOfEvents = MyTimeLineEntries.Count;

            slTemp = new SortedList(nNumberOfEvents);

            for (i = 0; i <= nNumberOfEvents - 1; i++)
            {
                // An ActualDate equal to DateTime.FromOADate(0) marks an entry without an exact
                // date. Its key is built from the text "31 DEC" plus TheYear, passed to
                // sf.DateValue, instead of from ActualDate.
                if (MyTimeLineEntries[i].ActualDate == DateTime.FromOADate(0))
                {
                    dt = sf.DateValue("31 DEC " + MyTimeLineEntries[i].TheYear.ToString());
                    sShorterDate = dt.ToString("yyyyMMdd");
                }
                else
                {
                    dt = MyTimeLineEntries[i].ActualDate;
                    // A dated entry such as 14 March 1850 gives the key prefix "18500314", so keys
                    // order by year, then month, then day.
                    sShorterDate = dt.ToString("yyyyMMdd");
                }

                // SortedList.Add throws ArgumentException on a duplicate key, so the CreateGUIDKey
                // suffix is what lets two events with the same date both be added. The date prefix
                // still decides the order, and the stored value is the entry's index in
                // MyTimeLineEntries.
                slTemp.Add(sShorterDate + CreateGUIDKey(), i);
            }

            // FileMode.Create replaces any existing page of the same name.
            FileStream fs = new FileStream(sLongFilename, FileMode.Create);
            tw = new StreamWriter(fs);
            WriteHtmlHeader(tw, m_cfg.ChronoPageTitle);
            if (m_cfg.UseBanner)
            {
                // The chronology banner is written with a fixed 224 by 38 size, unlike the
                // locations page, which leaves the size to the image.
                tw.WriteLine("<p align=" + qm + "center" + qm + "><img src=" + qm + m_cfg.BannerFile + qm + " width=" + qm + "224" + qm + " height=" + qm + "38" + qm + "></p>");
            }
            tw.WriteLine("<h1 align=\"center\">" + m_cfg.ChronoPageTitle + "</h1>");

            tw.WriteLine(GetMenu());

            tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

            // ChronoPageText is written as it stands, so any markup it holds reaches the page
            // unchanged.
            if (m_cfg.ChronoPageText.Text != "")
            {
                tw.WriteLine("<div class=\"extratext\">" + m_cfg.ChronoPageText.Text + "</div>");
            }

            // Walks the entries in sorted key order; GetByIndex(i) returns the original
            // MyTimeLineEntries index stored when the list was filled.
            for (i = 0; i <= nNumberOfEvents - 1; i++)
            {
                // A change of year closes the previous year's list (skipped for the first year),
                // writes the new heading and opens a fresh list. Each year therefore gets exactly
                // one heading, provided its entries are adjacent in key order.
                if (currYear != MyTimeLineEntries[(int)slTemp.GetByIndex(i)].TheYear)
                {
                    if (currYear != 0)
                    {
                        tw.WriteLine("</ul>");
                    }

                    currYear = MyTimeLineEntries[(int)slTemp.GetByIndex(i)].TheYear;
                    // Years below 1000 get an "AD" prefix: 850 is shown as "AD 850", while 1066 is
                    // shown as "1066".
                    if (currYear < 1000)
                    {
                        tw.WriteLine("<h2><font color=" + qm + "black" + qm + " face=" + qm + "Book Antiqua" + qm + ">AD " + currYear.ToString() + "</font></h2>");
                    }
                    else
                    {
                        tw.WriteLine("<h2><font color=" + qm + "black" + qm + " face=" + qm + "Book Antiqua" + qm + ">" + currYear.ToString() + "</font></h2>");
                    }
                    tw.WriteLine("<ul>");
                }

                // Each item takes the entry's ColorCode as its CSS colour, while the inner text is
                // forced to black by the font tags below.
                tw.WriteLine("<li style=" + qm + "color: " + MyTimeLineEntries[(int)slTemp.GetByIndex(i)].ColorCode + qm + ">");

                // Only entries with an exact date get a "dd MMM" prefix, for example "14 Mar - ".
                // The year is already shown in the heading.
                if (MyTimeLineEntries[(int)slTemp.GetByIndex(i)].ActualDate != DateTime.FromOADate(0))
                {
                    dt = MyTimeLineEntries[(int)slTemp.GetByIndex(i)].ActualDate;
                    sTmp = dt.ToString("dd MMM");
                    tw.WriteLine("<b><font color=" + qm + "black" + qm + ">" + sTmp + "</font></b>&nbsp;-&nbsp;");
                }

                // Approximate entries are worded by EstimateStyle. An EstimateStyle value that
                // matches none of the cases writes no details line, so the item holds at most the
                // date prefix.
                if (MyTimeLineEntries[(int)slTemp.GetByIndex(i)].IsAbout)
                {
                    switch (MyTimeLineEntries[(int)slTemp.GetByIndex(i)].EstimateStyle)
                    {
                        case (int)EstimatedDateStyle.UsingAbout:
                        case (int)EstimatedDateStyle.UsingBracket:
                        case (int)EstimatedDateStyle.ApproximateRange:
                        case (int)EstimatedDateStyle.UnknownDateElements:
                            tw.WriteLine("<font color=" + qm + "black" + qm + ">It was about this time that " + MyTimeLineEntries[(int)slTemp.GetByIndex(i)].EventDetails + "</font>");
                            break;
                        case (int)EstimatedDateStyle.UsingBefore:
                            tw.WriteLine("<font color=" + qm + "black" + qm + ">It was before this date that " + MyTimeLineEntries[(int)slTemp.GetByIndex(i)].EventDetails + "</font>");
                            break;
                        case (int)EstimatedDateStyle.UsingAfter:
                            tw.WriteLine("<font color=" + qm + "black" + qm + ">It was after this date that " + MyTimeLineEntries[(int)slTemp.GetByIndex(i)].EventDetails + "</font>");
                            break;
                    }
                }
                else
                {
                    tw.WriteLine("<font color=" + qm + "black" + qm + ">" + MyTimeLineEntries[(int)slTemp.GetByIndex(i)].EventDetails + "</font>");
                }

                tw.WriteLine("</li>");
            }
            // Closes the list opened for the last year written.
            tw.WriteLine("</ul>");
            tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            tw.WriteLine("<p style=\"text-align: center;\"><em>");
            if (m_cfg.FamFilePrefix == "fam")
            {
                tw.WriteLine("<a href=" + qm + "ind_idx" + _pext + qm + ">");
            }
            else
            {
                tw.WriteLine("<a href=" + qm + m_cfg.FamFilePrefix + "_ind_idx" + _pext + qm + ">");
            }
            tw.WriteLine("Index");
            tw.WriteLine("</a>");
            tw.WriteLine("</em></p>");
            tw.WriteLine("<p style=\"text-align: center;\"><em>");
            // On this page the Table Of Contents link always targets index plus _pext, whatever
            // HomeEqualsHomePage holds.
            tw.WriteLine("<a href=" + qm + "index" + _pext + qm + ">");
            tw.WriteLine("Table Of Contents");
            tw.WriteLine("</a>");
            tw.WriteLine("</em></p>");
            tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            WriteHtmlFooter(tw);
            // The writer is closed before the underlying FileStream, so buffered text is flushed
            // to the file first.
            tw.Close();
            fs.Close();
        }

        /// <summary>
        /// Writes one line per MyGendices entry that has a non-blank surname, in the order
        /// PageUrl|Surname|Fullname|birth date|birth place|death date|death place|, ending with a
        /// trailing pipe.
        /// </summary>
        private void BuildGendexFile()
        {
            string sFilename;
            StreamWriter tw;
            int j, nNumberOfGendices;

            // The file name is fixed and does not depend on FamFilePrefix, so each run replaces
            // the previous GENDEX.txt.
            sFilename = m_cfg.HtmlPath + @"\GENDEX.txt";
            FileStream fs = new FileStream(sFilename, FileMode.Create);
            tw = new StreamWriter(fs);

            nNumberOfGendices = MyGendices.Count;
            // With no entries, an empty GENDEX.txt is still created.
            if (nNumberOfGendices > 0)
            {
                for (j = 0; j <= nNumberOfGendices - 1; j++)
                {
                    // Entries whose surname is blank after sf.Trim are left out entirely, not
                    // written with an empty field.
                    if (sf.Trim(MyGendices[j].Surname) != "")
                    {
                        tw.Write(MyGendices[j].PageUrl + "|");
                        tw.Write(MyGendices[j].Surname + "|");
                        tw.Write(MyGendices[j].Fullname + "|");
                        // When sf.IsDate returns true, the value from sf.DateValue is written as
                        // "dd MMM yyyy". Otherwise the stored text is copied unchanged, so
                        // free-form dates survive as they are.
                        if (sf.IsDate(MyGendices[j].Birthdate))
                        {
                            tw.Write(sf.DateValue(MyGendices[j].Birthdate).ToString("dd MMM yyyy") + "|");
                        }
                        else
                        {
                            tw.Write(MyGendices[j].Birthdate + "|");
                        }
                        tw.Write(MyGendices[j].BirthPlace + "|");
                        if (sf.IsDate(MyGendices[j].DeathDate))
                        {
                            tw.Write(sf.DateValue(MyGendices[j].DeathDate).ToString("dd MMM yyyy") + "|");
                        }
                        else
                        {
                            tw.Write(MyGendices[j].DeathDate + "|");
                        }
                        // The death place is the last field; it also ends with a pipe before the
                        // line break.
                        tw.WriteLine(MyGendices[j].DeathPlace + "|");
                    }
                }
            }
            tw.Close();
            fs.Close();
        }

        /// <summary>
        /// Writes the locations page, which has one h2 heading per distinct place with the people
        /// and events recorded there listed below it. Each heading's place name is also written to
        /// loc_report.txt.
        /// </summary>
        private void BuildLocationsReport()
        {
            // GetLocations replaces MyLocations with a fresh collection, so every call rebuilds
            // the list from the current families and individuals.
            GetLocations();

            string sLongFilename;
            int i, nNumberOfLocs;
            string sLoc = "";
            string sPrevLoc = "";
            string sName;
            StreamWriter tw;
            StreamWriter twLocReport;
            char qm = '"';
            bool bFirst;
            SortedList slTemp;

            nNumberOfLocs = MyLocations.Count;
            // With no locations, neither file is created, and nothing is registered with the HTML
            // Help project.
            if (nNumberOfLocs == 0)
            {
                return;
            }
            slTemp = new SortedList(nNumberOfLocs);

            for (i = 0; i <= nNumberOfLocs - 1; i++)
            {
                // The index padded to 36 digits keeps a place's entries together, even when its
                // name begins another place's name.
                slTemp.Add(MyLocations[i].LocationName + i.ToString("D36"), i);
            }

            // The page name follows the same prefix rule as the chronology page: "locations" for
            // "fam", otherwise for example "smith_locations".
            if (m_cfg.FamFilePrefix == "fam")
            {
                sLongFilename = m_cfg.HtmlPath + @"\locations" + _pext;
            }
            else
            {
                sLongFilename = m_cfg.HtmlPath + @"\" + m_cfg.FamFilePrefix + "_locations" + _pext;
            }
            if (m_cfg.DoCompileHtml) 
            {
                _HtmlHelp.AddFileToProject(sLongFilename);
                _HtmlHelp.AddFileToContents("Locations", sLongFilename);
            }

            FileStream fs = new FileStream(sLongFilename, FileMode.Create);
            tw = new StreamWriter(fs);

            // The plain-text report has a fixed name and is replaced on every run; it receives
            // each place name once, in the same order as the headings.
            string filename = m_cfg.HtmlPath + @"\loc_report.txt";
            FileStream fsLocReport = new FileStream(filename, FileMode.Create);
            twLocReport = new StreamWriter(fsLocReport);

            WriteHtmlHeader(tw, m_cfg.LocationsPageTitle);
            if (m_cfg.UseBanner)
            {
                tw.WriteLine("<p align=" + qm + "center" + qm + "><img src=" + qm + m_cfg.BannerFile + qm + "></p>");
            }
            // The TOP anchor gives in-page links a target at the head of the page.
            tw.WriteLine("<a name=" + qm + "TOP" + qm + "></a>");
            tw.WriteLine("<h1 align=\"center\">" + m_cfg.LocationsPageTitle + "</h1>");

            tw.WriteLine(GetMenu());

            tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

            if (m_cfg.LocationsPageText.Text != "")
            {
                tw.WriteLine("<div class=\"extratext\">" + m_cfg.LocationsPageText.Text + "</div>");
            }

            // "#" marks that no place has been seen yet. The first named entry adopts its own name
            // as the previous one, so the change test does not fire and the bFirst block writes
            // the opening heading instead.
            sPrevLoc = "#";
            bFirst = true;
            for (i = 0; i <= nNumberOfLocs - 1; i++)
            {
                // A cancel request is checked once per entry. Both files are closed at once, so
                // they remain partly written, without the closing list or the footer.
                if (_didCancel)
                {
                    tw.Close();
                    fs.Close();
                    twLocReport.Close();
                    fsLocReport.Close();
                    return;
                }
                // The length passed is the key's length less the 36 index digits appended when the
                // list was filled. For "London" at index 5, the key is 42 characters long and 6 is
                // passed.
                sName = sf.Left((string)slTemp.GetKey(i), sf.Len((string)slTemp.GetKey(i)) - 36);
                // Entries whose place name came out empty are left off the page and out of the
                // report.
                if (sName != "")
                {
                    sLoc = sName;
                    if (sPrevLoc == "#")
                    {
                        sPrevLoc = sLoc;
                    }

                    // On a change of place, the previous list is closed and a heading is written
                    // with an anchor named LOC plus the loop index in at least three digits (index
                    // 7 gives LOC007). The name is HTML-encoded on the page but written raw to the
                    // text report.
                    if (sPrevLoc != sLoc)
                    {
                        tw.WriteLine("</ul>");
                        tw.Write("<h2>");
                        tw.Write("<a name=LOC" + i.ToString("000") + ">" + WebUtility.HtmlEncode(sLoc) + "</a>");
                        twLocReport.WriteLine(sLoc);
                        tw.WriteLine("</h2>");
                        sPrevLoc = sLoc;
                        tw.WriteLine("<ul>");
                    }
                    // Runs only once, for the first named place. Because sPrevLoc was already set
                    // to that place, the change block above did not write this heading.
                    if (bFirst)
                    {
                        tw.Write("<h2>");
                        tw.Write("<a name=LOC" + i.ToString("000") + ">" + WebUtility.HtmlEncode(sLoc) + "</a>");
                        twLocReport.WriteLine(sLoc);
                        tw.WriteLine("</h2>");
                        sPrevLoc = sLoc;
                        tw.WriteLine("<ul>");
                        bFirst = false;
                    }
                    // PersonName already holds finished HTML built in GetLocations (an optional
                    // link, the encoded name and an optional date), so it is written without
                    // further encoding. The label comes from GetEventText with an empty data
                    // string and an empty tag.
                    tw.WriteLine("<li>" + MyLocations[(int)slTemp.GetByIndex(i)].PersonName + " (" + GetEventText(MyLocations[(int)slTemp.GetByIndex(i)].EventType, "","") + ")" + "</li>");
                }
            }

            tw.WriteLine("</ul>");
            tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            tw.WriteLine("<p style=\"text-align: center;\"><em>");
            if (m_cfg.FamFilePrefix == "fam")
            {
                tw.WriteLine("<a href=" + qm + "ind_idx" + _pext + qm + ">");
            }
            else
            {
                tw.WriteLine("<a href=" + qm + m_cfg.FamFilePrefix + "_ind_idx" + _pext + qm + ">");
            }
            tw.WriteLine("Index");
            tw.WriteLine("</a>");
            tw.WriteLine("</em></p>");
            tw.WriteLine("<p style=\"text-align: center;\"><em>");
            // When HomeEqualsHomePage is set, the Table Of Contents link points to AuthorsUrl
            // instead of the generated index page.
            if (!m_cfg.HomeEqualsHomePage)
            {
                tw.WriteLine("<a href=" + qm + "index" + _pext + qm + ">");
            }
            else
            {
                tw.WriteLine("<a href=" + qm + m_cfg.AuthorsUrl + qm + ">");
            }
            tw.WriteLine("Table Of Contents");
            tw.WriteLine("</a>");
            tw.WriteLine("</em></p>");
            tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            WriteHtmlFooter(tw);
            tw.Close();
            fs.Close();
            twLocReport.Close();
            fsLocReport.Close();
        }

        /// <summary>
        /// Rebuilds MyLocations in four passes: marriage places from families, then birth places,
        /// death places and the places of other life events from individuals. Each place is trimmed
        /// and handled for estimate markers, then cleaned and optionally reversed. It is stored
        /// with an HTML fragment naming the people involved and the event type.
        /// </summary>
        private void GetLocations()
        {
            int i, j, nCount;
            string sPlace, sName;
            string sHusband, sWife, sLoc;
            string sUrl;
            int n;
            // Both spouse link values are declared outside the loop. Each is read only after the
            // matching spouse was found known in the same iteration, or after the PageStyle 0
            // branch has overwritten it.
            string sHusbandUrl = "";
            string sWifeUrl = "";
            char qm = '"';

            MyLocations = new Locations();

            nCount = MyFamilies.Count;
            if (nCount != 0)
            {
                for (i = 0; i <= nCount - 1; i++)
                {
                    sLoc = "";
                    sPlace = sf.Trim(MyFamilies[i].MarriagePlace);
                    if (sf.Trim(sPlace) != "")
                    {
                        // A place starting with "[" or "<" is treated as an estimate. DontUse
                        // drops it, UseSquareBracket passes start 2 and length minus 2 to sf.Mid,
                        // and any other method leaves it for CleanLocation, which wraps the result
                        // in square brackets.
                        if (sf.Left(sPlace, 1) == "[" || sf.Left(sPlace, 1) == "<")
                        {
                            switch (m_cfg.LocEstimateMethod)
                            {
                                case (short)EstimateLocation.DontUse:
                                    // This continue belongs to the family loop, so the whole
                                    // family is skipped and no marriage entry is added for it.
                                    continue;
                                case (short)EstimateLocation.UseSquareBracket:
                                    sPlace = sf.Mid(sPlace, 2, sf.Len(sPlace) - 2);
                                    break;
                            }
                        }
                        sPlace = CleanLocation(sPlace);
                        if (m_cfg.LocReverseOrder)
                        {
                            sPlace = ReverseLocation(sPlace);
                        }
                        // "?" marks a spouse who is not recorded. A known spouse is looked up in
                        // MyIndividuals by ID and named as "Forenames Surname", with ", Suffix"
                        // added when present, for example "John Smith, Jr".
                        if (MyFamilies[i].Husband != "?")
                        {
                            sHusbandUrl = MyIndividuals[MyFamilies[i].Husband].LinkPage;
                            sHusband = MyIndividuals[MyFamilies[i].Husband].Forenames + " " + MyIndividuals[MyFamilies[i].Husband].Surname;
                            if (MyIndividuals[MyFamilies[i].Husband].Suffix != "") 
                            {
                                sHusband = sHusband + ", " + MyIndividuals[MyFamilies[i].Husband].Suffix;
                            }
                        }
                        else
                        {
                            sHusband = "?";
                        }
                        if (MyFamilies[i].Wife != "?")
                        {
                            sWifeUrl = MyIndividuals[MyFamilies[i].Wife].LinkPage;
                            sWife = MyIndividuals[MyFamilies[i].Wife].Forenames + " " + MyIndividuals[MyFamilies[i].Wife].Surname;
                            if (MyIndividuals[MyFamilies[i].Wife].Suffix != "") 
                            {
                                sWife = sWife + ", " + MyIndividuals[MyFamilies[i].Wife].Suffix;
                            }
                        }
                        else
                        {
                            sWife = "?";
                        }
                        // With PageStyle 0, both spouses link to the family page instead of their
                        // own pages. The digits left after trimming the family ID must parse with
                        // Convert.ToInt32, which throws FormatException otherwise. They are padded
                        // to three digits, so 12 gives the prefix followed by "012".
                        if (m_cfg.PageStyle == 0)
                        {
                            sUrl = sf.Right(MyFamilies[i].ID, sf.Len(MyFamilies[i].ID) - 2);
                            n = Convert.ToInt32(sf.Left(sUrl, sf.Len(sUrl) - 1));
                            sHusbandUrl = m_cfg.FamFilePrefix + n.ToString("000") + _pext;
                            sWifeUrl = m_cfg.FamFilePrefix + n.ToString("000") + _pext;
                        }
                        // A missing spouse appears as a literal "?", giving text such as "? and
                        // Mary Brown". Only known names are linked and HTML-encoded.
                        if (sHusband != "?")
                        {
                            if (m_cfg.ChronoLinks)
                            {
                                sLoc = "<a href=" + qm + sHusbandUrl + qm + ">";
                            }
                            sLoc = sLoc + WebUtility.HtmlEncode(sHusband);
                            if (m_cfg.ChronoLinks)
                            {
                                sLoc = sLoc + "</a>";
                            }
                        }
                        else
                        {
                            sLoc = sHusband;
                        }
                        sLoc = sLoc + " and ";
                        if (sWife != "?")
                        {
                            if (m_cfg.ChronoLinks)
                            {
                                sLoc = sLoc + "<a href=" + qm + sWifeUrl + qm + ">";
                            }
                            sLoc = sLoc + WebUtility.HtmlEncode(sWife);
                            if (m_cfg.ChronoLinks)
                            {
                                sLoc = sLoc + "</a>";
                            }
                        }
                        else
                        {
                            sLoc = sLoc + sWife;
                        }
                        // The date text is appended only when LocDisplayEventDates is on and the
                        // text is non-empty, for example " - 12 JUN 1850", and it is encoded like
                        // the names.
                        if (m_cfg.LocDisplayEventDates && MyFamilies[i].MarriageDateText != "")
                        {
                            sLoc = sLoc + " - " + WebUtility.HtmlEncode(MyFamilies[i].MarriageDateText);
                        }
                        if (MyFamilies[i].MarriagePlace != "")
                        {
                            MyLocations.Add(sPlace, sLoc, LifeEvent.EventTypes.etMarriage, CreateGUIDKey());
                        }
                    }
                }
            }

            // Birth places use the same pipeline as marriages. The link always targets the
            // person's own LinkPage, whatever the PageStyle.
            nCount = MyIndividuals.Count;
            if (nCount != 0)
            {
                for (i = 0; i <= nCount - 1; i++)
                {
                    sLoc = "";
                    sPlace = sf.Trim(MyIndividuals[i].BirthPlace);
                    if (sf.Trim(sPlace) != "")
                    {
                        if (sf.Left(sPlace, 1) == "[" || sf.Left(sPlace, 1) == "<")
                        {
                            switch (m_cfg.LocEstimateMethod)
                            {
                                case (short)EstimateLocation.DontUse:
                                    continue;
                                case (short)EstimateLocation.UseSquareBracket:
                                    sPlace = sf.Mid(sPlace, 2, sf.Len(sPlace) - 2);
                                    break;
                            }
                        }
                        sPlace = CleanLocation(sPlace);
                        if (m_cfg.LocReverseOrder)
                        {
                            sPlace = ReverseLocation(sPlace);
                        }
                        sName = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
                        if (MyIndividuals[i].Suffix != "")
                        {
                            sName = sName + ", " + MyIndividuals[i].Suffix;
                        }
                        if (m_cfg.ChronoLinks)
                        {
                            sLoc = "<a href=" + qm + MyIndividuals[i].LinkPage + qm + ">";
                        }
                        sLoc = sLoc + WebUtility.HtmlEncode(sName);
                        if (m_cfg.ChronoLinks)
                        {
                            sLoc = sLoc + "</a>";
                        }
                        if (m_cfg.LocDisplayEventDates && MyIndividuals[i].BirthDateText != "")
                        {
                            sLoc = sLoc + " - " + WebUtility.HtmlEncode(MyIndividuals[i].BirthDateText);
                        }
                        if (MyIndividuals[i].BirthPlace != "")
                        {
                            MyLocations.Add(sPlace, sLoc, LifeEvent.EventTypes.etBirth, CreateGUIDKey());
                        }
                    }
                }
            }

            // Death places use the same pipeline again, with the type etDeath.
            nCount = MyIndividuals.Count;
            if (nCount != 0)
            {
                for (i = 0; i <= nCount - 1; i++)
                {
                    sLoc = "";
                    sPlace = sf.Trim(MyIndividuals[i].DeathPlace);
                    if (sf.Trim(sPlace) != "")
                    {
                        if (sf.Left(sPlace, 1) == "[" || sf.Left(sPlace, 1) == "<")
                        {
                            switch (m_cfg.LocEstimateMethod)
                            {
                                case (short)EstimateLocation.DontUse:
                                    continue;
                                case (short)EstimateLocation.UseSquareBracket:
                                    sPlace = sf.Mid(sPlace, 2, sf.Len(sPlace) - 2);
                                    break;
                            }
                        }
                        sPlace = CleanLocation(sPlace);
                        if (m_cfg.LocReverseOrder)
                        {
                            sPlace = ReverseLocation(sPlace);
                        }
                        sName = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
                        if (MyIndividuals[i].Suffix != "")
                        {
                            sName = sName + ", " + MyIndividuals[i].Suffix;
                        }
                        if (m_cfg.ChronoLinks)
                        {
                            sLoc = "<a href=" + qm + MyIndividuals[i].LinkPage + qm + ">";
                        }
                        sLoc = sLoc + WebUtility.HtmlEncode(sName);
                        if (m_cfg.ChronoLinks)
                        {
                            sLoc = sLoc + "</a>";
                        }
                        if (m_cfg.LocDisplayEventDates && MyIndividuals[i].DeathDateText != "")
                        {
                            sLoc = sLoc + " - " + WebUtility.HtmlEncode(MyIndividuals[i].DeathDateText);
                        }
                        if (MyIndividuals[i].DeathPlace != "")
                        {
                            MyLocations.Add(sPlace, sLoc, LifeEvent.EventTypes.etDeath, CreateGUIDKey());
                        }
                    }
                }
            }

            // Covers every remaining life event. Births and deaths are excluded because the two
            // passes above already took them from BirthPlace and DeathPlace, and occupations are
            // also excluded when IgnoreOccupations is set.
            nCount = MyIndividuals.Count;
            if (nCount != 0)
            {
                int nEventCount;

                for (i = 0; i <= nCount - 1; i++)
                {
                    nEventCount = MyIndividuals[i].LifeEvents.Count;
                    if (nEventCount != 0)
                    {
                        for (j = 0; j <= nEventCount - 1; j++)
                        {
                            if (MyIndividuals[i].LifeEvents[j].EventType != LifeEvent.EventTypes.etBirth
                                && MyIndividuals[i].LifeEvents[j].EventType != LifeEvent.EventTypes.etDeath)
                            {
                                sLoc = "";
                                if (MyIndividuals[i].LifeEvents[j].EventType != LifeEvent.EventTypes.etOccupation || !m_cfg.IgnoreOccupations)
                                {
                                    // The event place is HTML-decoded first, so that an entity
                                    // such as "&amp;" becomes a plain character. It is encoded
                                    // only once, when BuildLocationsReport writes the heading.
                                    sPlace = sf.Trim(WebUtility.HtmlDecode(MyIndividuals[i].LifeEvents[j].EventPlace));
                                    if (sf.Trim(sPlace) != "")
                                    {
                                        if (sf.Left(sPlace, 1) == "[" || sf.Left(sPlace, 1) == "<")
                                        {
                                            switch (m_cfg.LocEstimateMethod)
                                            {
                                                case (short)EstimateLocation.DontUse:
                                                    // Here continue belongs to the inner event loop, so
                                                    // only this event is skipped and the person's later
                                                    // events are still processed.
                                                    continue;
                                                case (short)EstimateLocation.UseSquareBracket:
                                                    sPlace = sf.Mid(sPlace, 2, sf.Len(sPlace) - 2);
                                                    break;
                                            }
                                        }
                                        sPlace = CleanLocation(sPlace);
                                        if (m_cfg.LocReverseOrder)
                                        {
                                            sPlace = ReverseLocation(sPlace);
                                        }
                                        sName = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
                                        if (MyIndividuals[i].Suffix != "") 
                                        {
                                            sName = sName + ", " + MyIndividuals[i].Suffix;
                                        }
                                        if (m_cfg.ChronoLinks)
                                        {
                                            sLoc = "<a href=" + qm + MyIndividuals[i].LinkPage + qm + ">";
                                        }
                                        sLoc = sLoc + WebUtility.HtmlEncode(sName);
                                        if (m_cfg.ChronoLinks)
                                        {
                                            sLoc = sLoc + "</a>";
                                        }
                                        if (m_cfg.LocDisplayEventDates && MyIndividuals[i].LifeEvents[j].EventDateString != "")
                                        {
                                            sLoc = sLoc + " - " + WebUtility.HtmlEncode(MyIndividuals[i].LifeEvents[j].EventDateString);
                                        }
                                        if (MyIndividuals[i].LifeEvents[j].EventPlace != "")
                                        {
                                            MyLocations.Add(sPlace, sLoc, MyIndividuals[i].LifeEvents[j].EventType, CreateGUIDKey());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Normalises a place string. It trims the text, removes a leading "[" or "&lt;" marker,
        /// rejoins the comma-separated parts with ", " and restores the estimate as square
        /// brackets, then applies the leading and trailing punctuation helpers. "Leeds ,Yorkshire ,
        /// England" becomes "Leeds, Yorkshire, England".
        /// </summary>
        private string CleanLocation(string sLocation)
        {
            string sRet = "";
            bool bIsEstimate = false;
            string sWkLocation;
            string[] sSplitLoc = new string[0];
            int j;

            try
            {
                if (sf.Trim(sLocation) == "")
                {
                    return "";
                }
                sWkLocation = sf.Trim(sLocation);
                if (sf.Left(sWkLocation, 1) == "[" || sf.Left(sWkLocation, 1) == "<")
                {
                    sWkLocation = sf.Mid(sWkLocation, 2, sf.Len(sWkLocation) - 2);
                    bIsEstimate = true;
                }
                // String.Split keeps empty segments, so "Leeds,,England" is rejoined as "Leeds, ,
                // England"; the empty part is not removed.
                sSplitLoc = sWkLocation.Split(new char[] { ',' });
                for (j = 0; j <= sSplitLoc.GetUpperBound(0); j++)
                {
                    sRet = sRet + sSplitLoc[j].Trim();
                    if (j != sSplitLoc.GetUpperBound(0))
                    {
                        sRet = sRet + ", ";
                    }
                }
                sRet = sf.Trim(sRet);
                // The brackets are restored only when something is left, so a marker enclosing
                // only spaces yields an empty result, not "[]".
                if (bIsEstimate && sRet != "")
                {
                    sRet = "[" + sRet + "]";
                }
                sRet = StripLocLeadingPunc(sRet);
                sRet = StripLocTrailingPunc(sRet);
                return sRet.Trim();
            }
            catch
            {
                // Any exception inside the cleaning steps returns the input exactly as given,
                // untrimmed and still marked.
                return sLocation;
            }
        }

        /// <summary>
        /// Returns the label for an event. When UseTagToText is on and some _slTagToText key equals
        /// tag, that mapped value is returned; otherwise the label comes from the event type. data
        /// is returned unchanged for any type without a case.
        /// </summary>
        private string GetEventText(LifeEvent.EventTypes EventType, string data, string tag)
        {
            string sType;
            sType = data;
            string sReturn;

            if (m_cfg.UseTagToText)
            {
                // The mapping is scanned in enumeration order and the first key that matches
                // exactly is returned, so a later duplicate mapping is never used.
                foreach (KeyValuePair<string, string> pair in _slTagToText)
                {
                    if (pair.Key == tag)
                    {
                        sReturn = pair.Value;
                        return sReturn;
                    }
                }
            }

            // Every listed type overwrites the data fallback with a fixed English label.
            switch (EventType)
            {
                case LifeEvent.EventTypes.etUnknown:
                    sType = "Unknown event";
                    break;
                case LifeEvent.EventTypes.etDeathOfSpouse:
                    sType = "Death Of Spouse";
                    break;
                case LifeEvent.EventTypes.etBirth:
                    sType = "Birth";
                    break;
                case LifeEvent.EventTypes.etDeath:
                    sType = "Death";
                    break;
                case LifeEvent.EventTypes.etBurial:
                    sType = "Burial";
                    break;
                case LifeEvent.EventTypes.etOccupation:
                    sType = "Occupation";
                    break;
                case LifeEvent.EventTypes.etMarriage:
                    sType = "Marriage";
                    break;
                case LifeEvent.EventTypes.etResidence:
                    sType = "Residence";
                    break;
                case LifeEvent.EventTypes.etDivorce:
                    sType = "Divorce";
                    break;
                case LifeEvent.EventTypes.etImmigration:
                    sType = "Immigration";
                    break;
                case LifeEvent.EventTypes.etMilitary:
                    sType = "Military";
                    break;
                case LifeEvent.EventTypes.etOther:
                    // etOther maps to an empty label, so the caller shows no type name for such
                    // events.
                    sType = "";
                    break;
                case LifeEvent.EventTypes.etElected:
                    sType = "Elected";
                    break;
                case LifeEvent.EventTypes.etExcommunicated:
                    sType = "Excommunicated";
                    break;
                case LifeEvent.EventTypes.etMission:
                    sType = "Mission";
                    break;
                case LifeEvent.EventTypes.etBaptismLDS:
                    sType = "Baptism LDS";
                    break;
                case LifeEvent.EventTypes.etBaptism:
                    sType = "Baptism";
                    break;
                case LifeEvent.EventTypes.etBar_Mitzvah:
                    sType = "Bar Mitzvah";
                    break;
                case LifeEvent.EventTypes.etBat_Mitzvah:
                    sType = "Bat Mitzah";
                    break;
                case LifeEvent.EventTypes.etBlessing:
                    sType = "Blessing";
                    break;
                case LifeEvent.EventTypes.etCaste:
                    sType = "Caste";
                    break;
                case LifeEvent.EventTypes.etCensus:
                    sType = "Census";
                    break;
                case LifeEvent.EventTypes.etChristening:
                    sType = "Christening";
                    break;
                case LifeEvent.EventTypes.etConfirmation:
                    sType = "Confirmation";
                    break;
                case LifeEvent.EventTypes.etConfirmationLDS:
                    sType = "Confirmation LDS";
                    break;
                case LifeEvent.EventTypes.etCremation:
                    sType = "Cremation";
                    break;
                case LifeEvent.EventTypes.etEducation:
                    sType = "Education";
                    break;
                case LifeEvent.EventTypes.etEmigration:
                    sType = "Emigration";
                    break;
                case LifeEvent.EventTypes.etEndowmentLDS:
                    sType = "Endowment LDS";
                    break;
                case LifeEvent.EventTypes.etFirstCommunion:
                    sType = "First Communion";
                    break;
                case LifeEvent.EventTypes.etGraduation:
                    sType = "Graduation";
                    break;
                case LifeEvent.EventTypes.etNaturalization:
                    sType = "Naturalization";
                    break;
                case LifeEvent.EventTypes.etOrdination:
                    sType = "Ordination";
                    break;
                case LifeEvent.EventTypes.etProbate:
                    sType = "Probate";
                    break;
                case LifeEvent.EventTypes.etProperty:
                    sType = "Property";
                    break;
                case LifeEvent.EventTypes.etReligion:
                    sType = "Religion";
                    break;
                case LifeEvent.EventTypes.etRetirement:
                    sType = "Retirement";
                    break;
                case LifeEvent.EventTypes.etSealedToParentsLDS:
                    sType = "Sealed To Parents LDS";
                    break;
                case LifeEvent.EventTypes.etSSN:
                    sType = "SSN";
                    break;
                case LifeEvent.EventTypes.etWill:
                    sType = "Will";
                    break;
            }
            return sType;
        }
    }
}
