/*
 * Builds three outputs from the genealogy data already held by GedReader: a chronology HTML page,
 * a pipe-delimited GENDEX text file, and a locations HTML page with a matching plain-text list of
 * place names. The chronology and locations builders first fill their collections
 * (GetTimeLineEvents, GetLocations). They then order the entries through a SortedList whose keys
 * are a sortable string plus CreateGUIDKey(), so that equal dates or place names never collide,
 * and stream HTML between the shared WriteHtmlHeader, GetMenu and WriteHtmlFooter helpers. Output
 * names come from m_cfg.HtmlPath, m_cfg.FamFilePrefix and _pext, and the HTML pages join the
 * compiled help project when m_cfg.DoCompileHtml is set. CleanLocation normalizes every place
 * string before it becomes a sort key.
 */
using System;
using System.IO;
using System.Collections;
using UncleGED.Collections;
using UncleGED.Utils;
using UncleGED.Documentation;
using UncleGED.Application;
using UncleGED.Parse;

using ugvbtools;

namespace UncleGED
{
	public partial class GedReader
	{
		#region Private Functions
		/// <summary>
		/// Writes the chronology page, grouping events under one heading per year in date order,
		/// and ends with links back to the individuals index and the table of contents.
		/// </summary>
		private void BuildTimeLinePage()
		{			
			// Fills MyTimeLineEntries, which every later step indexes, so it must run before the
			// count is read.
			GetTimeLineEvents();
			const Char quotes = '"';
			string sFileName, tstr, sDate;
			System.DateTime t1;
			int ivar = 0;
			int count;
			FileStream fsOut;
			StreamWriter tw;
			SortedList sLst;

			// The default "fam" prefix yields plain "chrono" plus the page extension; any other
			// prefix, e.g. "smith", yields "smith_chrono", keeping several trees' pages apart in
			// one folder.
			if (m_cfg.FamFilePrefix == "fam")
			{
                sFileName = m_cfg.HtmlPath + "\\chrono" +_pext;
			}
			else
			{
                sFileName = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_chrono" +_pext;
			}
			if (m_cfg.DoCompileHtml)
			{
				_HtmlHelp.AddFileToProject(sFileName);
				_HtmlHelp.AddFileToContents("Chronology Of Events", sFileName);
			}

			ivar = 0;
			count = MyTimeLineEntries.Count;
			// Values hold the original index into MyTimeLineEntries, so the write loop reads
			// entries in key order without copying them.
			sLst = new SortedList(count);
			for(int i=0;i<=count-1;i++)
			{
				// An ActualDate equal to the OLE Automation zero date marks an entry known only by
				// its year. It is keyed at 31 DEC of that year so it sorts after dated events of
				// the same year, e.g. a 1850 entry without a day lands after one keyed 18500704.
				if (MyTimeLineEntries[i].ActualDate == System.DateTime.FromOADate(0.0))
				{
					t1 = sf.DateValue("31 DEC " +  MyTimeLineEntries[i].TheYear.ToString());
					sDate = t1.ToString("yyyyMMdd");
				}
				else
				{
					sDate = MyTimeLineEntries[i].ActualDate.ToString("yyyyMMdd");
				}
				// SortedList.Add throws on a duplicate key, so the GUID suffix keeps same-day
				// events distinct; their relative order then follows the random suffix, not
				// insertion order.
				sLst.Add(sDate+this.CreateGUIDKey()	,i);
			}
			fsOut = new FileStream(sFileName,FileMode.Create);
			tw = new StreamWriter(fsOut);
			this.WriteHtmlHeader(tw, m_cfg.ChronoPageTitle);
			if (m_cfg.UseBanner)
			{
                tw.WriteLine("<p align=" + quotes + "center" + quotes + "><img src=" + quotes + m_cfg.BannerFile + quotes + "></p>" );
			}
            tw.WriteLine("<h1 align=\"center\">" + m_cfg.ChronoPageTitle + "</h1>");
            tw.WriteLine(GetMenu());
			tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            if (m_cfg.ChronoPageText.Text != "")
            {
                tw.WriteLine("<div class=\"extratext\">" + m_cfg.ChronoPageText.Text + "</div>");
            }
			// ivar holds the year of the previous entry and starts at 0, so the first entry always
			// opens a heading and list, and later ones only when the year changes.
			for(int i=0;i<=count-1;i++)
			{
				if (ivar != MyTimeLineEntries[(int)sLst.GetByIndex(i)].TheYear)
				{
					// Only closes a list that an earlier year opened; the very first heading has
					// no list before it.
					if (ivar != 0)
					{
						tw.WriteLine("</ul>");
					}
					ivar = MyTimeLineEntries[(int)sLst.GetByIndex(i)].TheYear;
					// Years below 1000, e.g. 950, are shown as "AD 950" rather than a bare
					// three-digit number.
					if (ivar < 1000)
					{
						tw.WriteLine("<h2><font color=" + quotes + "black" + quotes + " face=" + quotes + "Book Antiqua"  + quotes + ">AD " + ivar.ToString() + "</font></h2>");
					}
					else
					{
						tw.WriteLine("<h2><font color=" + quotes + "black" + quotes + " face=" + quotes + "Book Antiqua"  + quotes + ">" + ivar.ToString() + "</font></h2>");
					}
					tw.WriteLine("<ul>");
				}
				
				tw.WriteLine("<li style=" + quotes + "color: "+ MyTimeLineEntries[(int)sLst.GetByIndex(i)].ColorCode + quotes + ">");
				// Only entries with a real day show the "dd MMM" prefix; year-only entries show
				// just their text.
				if (MyTimeLineEntries[(int)sLst.GetByIndex(i)].ActualDate != System.DateTime.FromOADate(0.0))
				{
					tstr = MyTimeLineEntries[(int)sLst.GetByIndex(i)].ActualDate.ToString("dd MMM");
					tw.WriteLine(
                        "<b><font color=" + quotes + "black" + quotes + ">" + 
                        tstr + 
                        "</font></b>&nbsp;-&nbsp;");
				}

				// Estimated events get a wording chosen by EstimateStyle: 1, 2, 3 and 6 read
				// "about this time", 4 "before this date", 5 "after this date"; any other style
				// writes no text inside the list item.
				if (MyTimeLineEntries[(int)sLst.GetByIndex(i)].IsAbout)
				{
					switch(MyTimeLineEntries[(int)sLst.GetByIndex(i)].EstimateStyle)
					{
						case  1: 
						case 2: 
						case 3: 
						case 6:
							tw.WriteLine(
                                "<font color=" + quotes + "black" + quotes + ">It was about this time that " + 
                                MyTimeLineEntries[(int)sLst.GetByIndex(i)].EventDetails + 
                                "</font>");
							break;
						case 4:
							tw.WriteLine(
                                "<font color=" + quotes + "black" + quotes + ">It was before this date that " 
                                + MyTimeLineEntries[(int)sLst.GetByIndex(i)].EventDetails + 
                                "</font>");
							break;
						case 5:
							tw.WriteLine(
                                "<font color=" + quotes + "black" + quotes + ">It was after this date that " +
                                MyTimeLineEntries[(int)sLst.GetByIndex(i)].EventDetails + 
                                "</font>");
							break;

					} 
				}
				else
				{
					tw.WriteLine(
                        "<font color=" + quotes + "black" + quotes + ">" +
                        MyTimeLineEntries[(int)sLst.GetByIndex(i)].EventDetails + 
                        "</font>");
				}
				tw.WriteLine("</li>");
			}
			// Closes the list opened for the last year group.
			tw.WriteLine("</ul>");
			tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			tw.WriteLine("<p style=\"text-align: center;\"><em>");
			// The index link follows the same prefix rule as the page name, so it targets ind_idx
			// or "<prefix>_ind_idx".
			if (m_cfg.FamFilePrefix == "fam")
			{
                tw.WriteLine("<a href=" + quotes + "ind_idx" + this._pext + quotes + ">");
			}
			else
			{
                tw.WriteLine("<a href=" + quotes + m_cfg.FamFilePrefix + "_ind_idx" + this._pext + quotes + ">");
			}
			tw.WriteLine("Index");
			tw.WriteLine("</a>");				
			tw.WriteLine("</em></p>");
			tw.WriteLine("<p style=\"text-align: center;\"><em>");

            tw.WriteLine("<a href=" + quotes + "index" + this._pext + quotes + ">");				
			tw.WriteLine("Table Of Contents");
			tw.WriteLine("</a>");				
			tw.WriteLine("</em></p>");
			tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			WriteHtmlFooter(tw);

			// The writer is closed before its stream so buffered text is flushed to the file.
			tw.Close();
			fsOut.Close();			
		}

		/// <summary>
		/// Writes GENDEX.txt, one line per person with a non-blank surname, as
		/// PageUrl|Surname|Fullname|Birthdate|BirthPlace|DeathDate|DeathPlace| with a trailing
		/// pipe. This file is not added to the help project.
		/// </summary>
		private void BuildGendexFile()
		{
			string sFileName = m_cfg.HtmlPath + "\\GENDEX.txt";
			int n,count;
			// FileMode.Create replaces any earlier GENDEX.txt, and an empty MyGendices still
			// leaves an empty file.
			FileStream fsOut = new FileStream(sFileName,FileMode.Create);
			StreamWriter tw = new StreamWriter(fsOut);
			count = MyGendices.Count;
			if (count > 0) 
			{
				for (n=0;n<=count - 1;n++)
				{
					// Records without a surname are left out entirely rather than written with an
					// empty field.
					if (sf.Trim(MyGendices[n].Surname) != "")
					{
						tw.Write(MyGendices[n].PageUrl + "|");
						tw.Write(MyGendices[n].Surname + "|");
						tw.Write(MyGendices[n].Fullname + "|");
						// Dates that sf.IsDate accepts are rewritten as "dd MMM yyyy"; any other
						// text, such as a partial or qualified date, is copied as it stands.
						if (sf.IsDate(MyGendices[n].Birthdate))
						{
							tw.Write(sf.DateValue(MyGendices[n].Birthdate).ToString("dd MMM yyyy") + "|");
						}
						else 
						{
							tw.Write(MyGendices[n].Birthdate + "|");
						}
						tw.Write(MyGendices[n].BirthPlace + "|");
						if (sf.IsDate(MyGendices[n].DeathDate))
						{
							tw.Write(sf.DateValue(MyGendices[n].DeathDate).ToString("dd MMM yyyy") + "|");
						}
						else 
						{
							tw.Write(MyGendices[n].DeathDate + "|");
						}
						tw.WriteLine(MyGendices[n].DeathPlace + "|");
					}
				}
			}
			tw.Close();
			fsOut.Close();			
		}

		/// <summary>
		/// Writes the locations page, with one heading per distinct place and the people and events
		/// recorded there, and writes loc_report.txt listing each place heading once. Returns
		/// before creating any file when no locations are found.
		/// </summary>
		private void BuildLocationsReport()
		{
			string sFileName;
			int n,count;
            const Char quotes = '"';
			string htmlstr, buffstr = "", mystr = "";
			FileStream fsOut;						
			StreamWriter tw;
			FileStream fsOut1;						
			StreamWriter tw1;
			string repName;
			bool first = true;
			SortedList sLst ;

			// Rebuilds MyLocations from families and individuals; the count read next depends on
			// it.
			this.GetLocations();
			count = MyLocations.Count;
			sLst = new SortedList(count);
			if (count == 0)
			{
				return;
			}
			for(n=0;n<=count-1;n++)
			{
				// Keys are location name plus a GUID key, so one place shared by many events
				// yields many keys that sort next to each other.
				sLst.Add(MyLocations[n].LocationName+this.CreateGUIDKey()	,n);
			}

			if (m_cfg.FamFilePrefix =="fam")
			{
                sFileName = m_cfg.HtmlPath + "\\locations" + this._pext;
			}
			else
			{
                sFileName = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix +"_locations" + this._pext;
			}

			// Only the HTML page joins the help project; loc_report.txt is a side file.
			if (m_cfg.DoCompileHtml)
			{
				_HtmlHelp.AddFileToProject(sFileName);
				_HtmlHelp.AddFileToContents("Locations", sFileName);
			}

			fsOut = new FileStream(sFileName,FileMode.Create);		
			tw = new StreamWriter(fsOut);
			// open Locations report file
			
			repName = m_cfg.HtmlPath + "\\loc_report.txt";
			// Both writers stay open for the whole loop, since each place heading is written to
			// the page and the text file at once.
			fsOut1 = new FileStream(repName,FileMode.Create);		
			tw1 = new StreamWriter(fsOut1);
			// Write Html page header
			
			this.WriteHtmlHeader(tw,m_cfg.LocationsPageTitle);
			
			if (m_cfg.UseBanner)
			{
                tw.WriteLine("<p align=" + quotes + "center" + quotes + "><img src=" + quotes + m_cfg.BannerFile + quotes + "></p>");
			}
            tw.WriteLine(
                "<a name=" + quotes + "TOP" + quotes + "></a>"
                );
			// Write Title
			tw.WriteLine("<h1 align=\"center\">" + m_cfg.LocationsPageTitle + "</h1>");
			// Get menu string	
			tw.WriteLine(GetMenu());
			
			tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            if (m_cfg.LocationsPageText.Text != "")
            {
                tw.WriteLine("<div class=\"extratext\">" + m_cfg.LocationsPageText.Text + "</div>");
            }

			// "#" marks "no place seen yet". The first non-empty name replaces it immediately, so
			// the change test below does not fire for it and the first flag writes that opening
			// heading instead.
			mystr = "#";
			first = true;
			for(n=0;n<=count-1;n++)
			{
				// A cancel jumps straight to closing all four streams, leaving the page without
				// its closing list, links or footer.
				if (_didCancel)
				{
					goto FuncDone;
				}
				// Drops the 36 characters the GUID key adds, leaving the location name; an empty
				// result skips the entry.
				htmlstr = sf.Left((string)sLst.GetKey(n),sf.Len((string)sLst.GetKey(n)) - 36);
				if (htmlstr != "")
				{
					buffstr = htmlstr;
					if (mystr == "#")
					{
						mystr = buffstr;
					}
					// A new name closes the previous list and opens a heading whose anchor uses
					// the sorted index, e.g. n = 7 gives LOC007, padded to at least three digits.
					if (mystr != buffstr)
					{
						tw.WriteLine("</ul>");
						tw.Write("<h2>" );
						// The heading text is HTML-encoded, while loc_report.txt receives the raw
						// name.
						tw.Write("<a name=LOC" + n.ToString("000") + ">" + System.Net.WebUtility.HtmlEncode(buffstr) + "</a>");						
						tw1.WriteLine(buffstr);
						tw.WriteLine("</h2>");
						mystr = buffstr;
						tw.WriteLine("<ul>");
					}
					if (first)
					{
						tw.Write("<h2>" );
						tw.Write("<a name=LOC" + n.ToString("000") + ">" + System.Net.WebUtility.HtmlEncode(buffstr) + "</a>");						
						tw1.WriteLine(buffstr);
						tw.WriteLine("</h2>");
						mystr = buffstr;
						tw.WriteLine("<ul>");
						first = false;
					}
					// PersonName already holds HTML, including encoded names and optional links
					// built in GetLocations, so it is written unencoded.
					tw.WriteLine("<li>" + MyLocations[(int)sLst.GetByIndex(n)].PersonName + " (" + this.GetEventText(MyLocations[(int)sLst.GetByIndex(n)].EventType,"","") + ")</li>");
				}
			}
			// Write end of page message
			tw.WriteLine("</ul>");
			tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			tw.WriteLine("<p style=\"text-align: center;\"><em>");
			if (m_cfg.FamFilePrefix == "fam")
			{
                tw.WriteLine("<a href=" + quotes + "ind_idx" + this._pext + quotes + ">");
                                    
			}
			else
			{
                tw.WriteLine("<a href=" + quotes + m_cfg.FamFilePrefix + "_ind_idx" + this._pext + quotes + ">");			
			}
			tw.WriteLine("Index");
			tw.WriteLine("</a>");				
			tw.WriteLine("</em></p>");


			tw.WriteLine("<p style=\"text-align: center;\"><em>");
			// When HomeEqualsHomePage is set, the table-of-contents link points at
			// m_cfg.AuthorsUrl instead of the local index page.
			if (!m_cfg.HomeEqualsHomePage)
			{
                tw.WriteLine("<a href=" + quotes + "index" + this._pext + quotes + ">");
			}
			else
			{
                tw.WriteLine("<a href=" + quotes + m_cfg.AuthorsUrl + quotes + ">");
			}
			tw.WriteLine("Table Of Contents");
			tw.WriteLine("</a>");				
			tw.WriteLine("</em></p>");
			tw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			// write end of html page to file, and close same
			this.WriteHtmlFooter(tw);
// Reached both normally and on cancel, so the streams are always closed here.
FuncDone:
			tw.Close();
			fsOut.Close();
			tw1.Close();
			fsOut1.Close();		
		}

		/// <summary>
		/// Replaces MyLocations with one entry per recorded place in four passes: family marriages,
		/// individual births, individual deaths, then other included life events. Each place is
		/// trimmed, filtered or unwrapped for brackets per LocEstimateMethod, cleaned, optionally
		/// reversed, and paired with an HTML fragment naming the person or couple.
		/// </summary>
		private void GetLocations()
		{
			int i,nEvents,n,count;
			string htmlstr,loc,husbandname,wifename;
			int num;
			string tstr;
			string id="";
			string id1="";
			const Char quotes = '"';

			MyLocations = new Locations();
			count = MyFamilies.Count;
			if (count != 0)
			{
				for(i=0;i<=count-1;i++)
				{
					htmlstr = "";
					loc = sf.Trim(MyFamilies[i].MarriagePlace);
					if (sf.Trim(loc) != "")
					{
						// A place starting with "[" or "<" is an estimate. Method 0 skips the
						// whole record; method 1 drops the first and last characters; method 2
						// keeps it, and CleanLocation then rewraps it in square brackets, so
						// "<Paris, France>" becomes "[Paris, France]".
						if ((sf.Left(loc,1) == "[" )|| (sf.Left(loc,1) == "<"))
						{
							switch(m_cfg.LocEstimateMethod)
							{
								case 0: 
									continue;
								case 1:
									loc = sf.Mid(loc,2,sf.Len(loc)-2);
									break;
								case 2:
									break;
							}
						}
						loc = this.CleanLocation(loc);
						if (m_cfg.LocReverseOrder)
						{
							loc = this.ReverseLocation(loc);
						}
						// "?" stands for a missing spouse; only a real spouse is looked up in
						// MyIndividuals.
						if (MyFamilies[i].Husband !=  "?")
						{
							id = MyIndividuals[MyFamilies[i].Husband].LinkPage;
							husbandname = MyIndividuals[MyFamilies[i].Husband].Forenames + " " + MyIndividuals[MyFamilies[i].Husband].Surname;
							if (MyIndividuals[MyFamilies[i].Husband].Suffix != "")
							{
								husbandname = husbandname + ", " + MyIndividuals[MyFamilies[i].Husband].Suffix;
							}
						}
						else 
						{
							husbandname = "?";
						}

						if (MyFamilies[i].Wife != "?")
						{
							id1 = MyIndividuals[MyFamilies[i].Wife].LinkPage;
							wifename = MyIndividuals[MyFamilies[i].Wife].Forenames + " " + MyIndividuals[MyFamilies[i].Wife].Surname;
							if (MyIndividuals[MyFamilies[i].Wife].Suffix != "")
							{
								wifename = wifename + ", " + MyIndividuals[MyFamilies[i].Wife].Suffix;
							}
						}
						else 
						{
							wifename = "?";
						}
						
						// With page style 0, both spouses link to the family page. The ID loses
						// its first two and last characters before parsing, so "@F12@" gives 12
						// and the link becomes the prefix plus "012" and the page extension.
						if (m_cfg.PageStyle == 0)
						{
							tstr = sf.Right(MyFamilies[i].ID,sf.Len(MyFamilies[i].ID) - 2);
							num = Convert.ToInt32(sf.Left(tstr,sf.Len(tstr) - 1));
							id = m_cfg.FamFilePrefix + num.ToString("000") + this._pext;
							id1 = m_cfg.FamFilePrefix + num.ToString("000") + this._pext;
						}

						// An unknown spouse is written as a bare "?" with no link or encoding,
						// e.g. "John Smith and ?".
						if (husbandname != "?")
						{
							if (m_cfg.ChronoLinks)
							{
                                htmlstr =                                 
                                    "<a href=" 
                                    + quotes
                                    + id
                                    + quotes
                                    + ">";                                    
							}
							htmlstr = htmlstr + System.Net.WebUtility.HtmlEncode(husbandname);
							if (m_cfg.ChronoLinks)
							{
								htmlstr = htmlstr + "</a>";
							}
						}
						else 
						{
							htmlstr = husbandname;
						}
						htmlstr = htmlstr + " and ";
						if (wifename != "?")
						{
							if (m_cfg.ChronoLinks)
							{							
								htmlstr = htmlstr + "<a href=" + quotes + id1 + quotes + ">";
							}
							htmlstr = htmlstr + System.Net.WebUtility.HtmlEncode(wifename);
							if (m_cfg.ChronoLinks)
							{
								htmlstr = htmlstr + "</a>";
							}
						}
						else 
						{
							htmlstr = htmlstr + wifename;
						}
						// When event dates are shown, the raw date text is appended after " - ",
						// HTML-encoded.
						if (m_cfg.LocDisplayEventDates)
						{
							if (MyFamilies[i].MarriageDateText != "")
							{
								htmlstr = htmlstr + " - " + System.Net.WebUtility.HtmlEncode(MyFamilies[i].MarriageDateText);
							}
						}
                        

						if (MyFamilies[i].MarriagePlace != "")
						{
							MyLocations.Add(loc,htmlstr,UncleGED.Collections.LifeEvent.EventTypes.etMarriage,this.CreateGUIDKey());
						}
					}
				}
			}
			count = MyIndividuals.Count;
			if (count != 0)
			{
				// The birth and death passes use the individual's own LinkPage, and wifename just
				// holds that person's display name.
				for(i=0;i<=count-1;i++)
				{
					htmlstr = "";
					loc = sf.Trim(MyIndividuals[i].BirthPlace);
					if (sf.Trim(loc) != "")
					{
						if ((sf.Left(loc,1) == "[" )|| (sf.Left(loc,1) == "<"))
						{
							switch(m_cfg.LocEstimateMethod)
							{
								case 0: 
									// Method 0 skips only this individual's birth place, not the
									// rest of the loop.
									continue;
								case 1:
									loc = sf.Mid(loc,2,sf.Len(loc)-2);
									break;
								case 2:
									break;
							}
						}
						loc = this.CleanLocation(loc);
						if (m_cfg.LocReverseOrder)
						{
							loc = this.ReverseLocation(loc);
						}
						wifename = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
						if (MyIndividuals[i].Suffix != "")
						{
							wifename = wifename + ", " + MyIndividuals[i].Suffix;
						}
						if (m_cfg.ChronoLinks)
						{
							htmlstr =                             
                                "<a href=" 
                                + quotes 
                                + MyIndividuals[i].LinkPage
                                + quotes
                                + ">";                                    
						}
						htmlstr = htmlstr + System.Net.WebUtility.HtmlEncode(wifename);
						if (m_cfg.ChronoLinks)
						{
							htmlstr = htmlstr +  "</a>";
						}
						if (m_cfg.LocDisplayEventDates)
						{
							if (MyIndividuals[i].BirthDateText != "")						
							{
								htmlstr = htmlstr + " - " + System.Net.WebUtility.HtmlEncode(MyIndividuals[i].BirthDateText);
							}
						}
						if (MyIndividuals[i].BirthPlace != "")
						{
							MyLocations.Add(loc,htmlstr,UncleGED.Collections.LifeEvent.EventTypes.etBirth,this.CreateGUIDKey());
						}

					}
				}
			}
			count = MyIndividuals.Count;
			if (count != 0)
			{
				for(i=0;i<=count-1;i++)
				{
					htmlstr = "";
					loc = sf.Trim(MyIndividuals[i].DeathPlace);
					if (sf.Trim(loc) != "")
					{
						if ((sf.Left(loc,1) == "[" )|| (sf.Left(loc,1) == "<"))
						{
							switch(m_cfg.LocEstimateMethod)
							{
								case 0: 
									continue;
								case 1:
									loc = sf.Mid(loc,2,sf.Len(loc)-2);
									break;
								case 2:
									break;
							}
						}
						loc = this.CleanLocation(loc);
						if (m_cfg.LocReverseOrder)
						{
							loc = this.ReverseLocation(loc);
						}
						wifename = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
						if (MyIndividuals[i].Suffix != "")
						{
							wifename = wifename + ", " + MyIndividuals[i].Suffix;
						}
						if (m_cfg.ChronoLinks)
						{
							htmlstr = 
                                "<a href=" 
                                + quotes 
                                + MyIndividuals[i].LinkPage
                                + quotes
                                + ">";
						}
						htmlstr = htmlstr + System.Net.WebUtility.HtmlEncode(wifename);
						if (m_cfg.ChronoLinks)
						{
							htmlstr = htmlstr + "</a>";
						}
						if (m_cfg.LocDisplayEventDates)
						{
							if (MyIndividuals[i].DeathDateText != "")
							{
								htmlstr = htmlstr + " - " + System.Net.WebUtility.HtmlEncode(MyIndividuals[i].DeathDateText);
							}
						}

						if (MyIndividuals[i].DeathPlace != "")
						{
							MyLocations.Add(loc,htmlstr,UncleGED.Collections.LifeEvent.EventTypes.etDeath,this.CreateGUIDKey());
						}
					}
				}
			}
			
			count = MyIndividuals.Count;
			if (count != 0)
			{
				for(i=0;i<=count-1;i++)
				{
					// Walks only the included events; births and deaths are skipped because the
					// passes above already added them.
					nEvents = MyIndividuals[i].LifeEvents.IncludedCount;
					if (nEvents != 0)
					{
						for(n=0;n<=nEvents-1;n++)
						{
							if ((MyIndividuals[i].LifeEvents[n].EventType !=  UncleGED.Collections.LifeEvent.EventTypes.etBirth) && (MyIndividuals[i].LifeEvents[n].EventType != UncleGED.Collections.LifeEvent.EventTypes.etDeath))
							{
								htmlstr = "";
								// Occupations are left out when IgnoreOccupations is set; all
								// other event types pass.
								if (!((MyIndividuals[i].LifeEvents[n].EventType == UncleGED.Collections.LifeEvent.EventTypes.etOccupation) && (m_cfg.IgnoreOccupations)))
								{						
									loc = sf.Trim(MyIndividuals[i].LifeEvents[n].EventPlace);
									if (sf.Trim(loc) != "")
									{
										if ((sf.Left(loc,1) == "[" )|| (sf.Left(loc,1) == "<"))
										{
											switch(m_cfg.LocEstimateMethod)
											{
												case 0:
													// Here continue skips just this event and moves on
													// to the individual's next one.
													continue;
												case 1:
													loc = sf.Mid(loc,2,sf.Len(loc)-2);
													break;
												case 2:
													break;
											}
										}
										loc = this.CleanLocation(loc);
										if (m_cfg.LocReverseOrder)
										{
											loc = this.ReverseLocation(loc);
										}
										wifename = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
										if (MyIndividuals[i].Suffix != "")
										{
											wifename = wifename + ", " + MyIndividuals[i].Suffix;
										}
										if (m_cfg.ChronoLinks)
										{
											htmlstr = 
                                                "<a href=" 
                                                + quotes 
                                                + MyIndividuals[i].LinkPage
                                                + quotes
                                                + ">";
										}
										htmlstr = htmlstr + System.Net.WebUtility.HtmlEncode(wifename);
										if (m_cfg.ChronoLinks)
										{
											htmlstr = htmlstr  + "</a>";
										}
										if (m_cfg.LocDisplayEventDates)
										{
											if (MyIndividuals[i].LifeEvents[n].EventDateString != "")
											{
												htmlstr = htmlstr + " - " + System.Net.WebUtility.HtmlEncode(MyIndividuals[i].LifeEvents[n].EventDateString);
											}
										}

										if (MyIndividuals[i].LifeEvents[n].EventPlace != "")
										{

											MyLocations.Add(loc,htmlstr,MyIndividuals[i].LifeEvents[n].EventType,this.CreateGUIDKey());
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
		/// Normalizes a place string: trims it, splits it on commas and rejoins the trimmed parts
		/// with ", ", restores square brackets if it was bracketed, then passes the result through
		/// StripLocLeadingPunc and StripLocTrailingPunc. For example, " London ,England " becomes
		/// "London, England".
		/// </summary>
		private string CleanLocation(string sLocation) 
		{ 
			string retStr;
			bool bBracketed;
			string tStr;
			try
			{
				// Blank or whitespace-only input returns an empty string without splitting.
				if (sf.Trim(sLocation) == "")
				{
					retStr = "";
					goto FuncDone;
				}
				retStr = "";
				tStr = sf.Trim(sLocation);
				bBracketed = false;
				// Strips one leading and one trailing character on the assumption that a "[" or
				// "<" opener has a matching closer at the end.
				if (sf.Left(tStr,1) == "[" || sf.Left(tStr,1) == "<")
				{
					tStr = sf.Mid(tStr,2,sf.Len(tStr) - 2);
					bBracketed = true;
				}
				string [] sa = tStr.Split(',');
				for (int i = 0; i <= sa.GetUpperBound(0); i++)
				{
					retStr += sa[i].Trim();
					if (i != sa.GetUpperBound(0))
					{
						retStr += ", ";
					}
				}
				retStr = sf.Trim(retStr);
				// An estimate is rewrapped only when text remains, so "[ ]" does not come back as
				// "[]".
				if ((bBracketed) && (retStr != ""))
				{
                    retStr = "[" + retStr + "]";
				}
				retStr = StripLocLeadingPunc(retStr);
				retStr = StripLocTrailingPunc(retStr);
				retStr = retStr.Trim();
			}
			catch 
			{
				// Any exception returns the input exactly as passed, untrimmed and uncleaned.
				retStr = sLocation;
			}
FuncDone:
			return retStr;
		}
		#endregion
	}
}
