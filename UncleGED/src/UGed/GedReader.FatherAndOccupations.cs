/*
 * Builds HTML for two outputs from the parsed genealogy data: a list item naming an individual's
 * father, and a standalone occupations page. GetFather looks up the individual's child record and
 * then that family's husband, and falls back to a "?" item whenever a lookup fails.
 * BuildOccupationsReport first calls GetOccupations to rebuild MyOccupations from the individuals'
 * occupation events. It then sorts the entries by title and writes one heading and bulleted list
 * per title. The shared _didCancel flag can stop the page part way through, leaving it without its
 * closing links and footer.
 */
using System;
using System.IO;
using System.Net;

using UncleGED.Collections;

namespace UGed
{
	/// <summary>
	/// GedReader object is a text parser
	/// It cycles thru the GED file
	/// looking for paticular tokens
	/// and assigns the related data to
	/// class level variables
	/// </summary>
	public partial class GedReader
	{
		private string GetFather(Individual individual)
		{
			// The child lookup key is the family ID joined to the individual's ID. If the indexer
			// throws for a missing key, c stays null and the default "?" item is returned.
			string famid = individual.FamilyID + individual.ID;
			string s = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.FatherString);
			string Parent = "";
			Child c;
			try
			{
				c = MyChildren[famid];
			}
			catch
			{
				c = null;
			}

			if (c != null)
			{
				try
				{
					// A husband of "?" leaves the default item in place. If any lookup in this
					// block fails, for example a husband ID that is absent from MyIndividuals, s
					// is reset to the default rather than returning a half-built item.
					if (MyFamilies[c.FamilyID].Husband != "?")
					{
						Parent = MyIndividuals[MyFamilies[c.FamilyID].Husband].Forenames + " " + MyIndividuals[MyFamilies[c.FamilyID].Husband].Surname;
						s = string.Format("<li><em>{0}</em>: <a href=\"{1}\">{2}</a>", m_cfg.PersonPages.FatherString,
						                  MyIndividuals[MyFamilies[c.FamilyID].Husband].LinkPage,
						                  WebUtility.HtmlEncode(Parent));
						// The birth and death parts are each appended as ", label date" only when
						// their text is non-empty.
						if (MyIndividuals[MyFamilies[c.FamilyID].Husband].BirthDateText != "")
						{
							s += string.Format(", {0} {1}", _pinfoBorn, WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Husband].BirthDateText));
						}
						if (MyIndividuals[MyFamilies[c.FamilyID].Husband].DeathDateText != "")
						{
							s += string.Format(", {0} {1}", _pinfoDied, WebUtility.HtmlEncode(MyIndividuals[MyFamilies[c.FamilyID].Husband].DeathDateText));
						}
						s += "</li>";
					}
				}
				catch
				{
					s = string.Format("<li><em>{0}</em>: ?</li>", m_cfg.PersonPages.FatherString);
				}
			}
			c = null;
			return s;
		}
		private void BuildOccupationsReport()
		{
			GetOccupations();
			string s;
			int i;
			int iCnt = MyOccupations.Count;
			System.Collections.SortedList srt = new System.Collections.SortedList(iCnt);
			string occ, userOcc, oPath, logFile;
			srt.Clear();
			for (i = 0; i <= iCnt - 1; i++)
			{
				// SortedList.Add throws on a duplicate key. The unique suffix, the index padded to
				// 36 digits, lets people who share an occupation title all be added, and they still
				// sort together by title, even when one title begins another. The value stored is
				// the index into MyOccupations.
				srt.Add(MyOccupations[i].OccupationTitle + i.ToString("D36"), i);
			}

			FileStream fs, fsLog;
			StreamWriter sw, swLog;
			bool first, didwrite;
			bool cancelled = false;
			// The "fam" prefix gives "occupations" plus the page extension. Any other prefix is
			// put in front, so a prefix "smith" gives "smith_occupations".
			if (m_cfg.FamFilePrefix == "fam")
			{
				oPath = m_cfg.HtmlPath + "\\occupations" + _pext;
			}
			else
			{
				oPath = m_cfg.HtmlPath + @"\" + m_cfg.FamFilePrefix + "_occupations" + _pext;
			}
			// When compiling HTML help, the page is also registered in the help project and in its
			// contents.
			if (m_cfg.DoCompileHtml) {
				_HtmlHelp.AddFileToProject(oPath);
				_HtmlHelp.AddFileToContents("Occupations", oPath);
			}

			fs = new FileStream(oPath, FileMode.Create);
			sw = new StreamWriter(fs);
			logFile = m_cfg.HtmlPath + "\\occ_report.txt";
			fsLog = new FileStream(logFile, FileMode.Create);
			swLog = new StreamWriter(fsLog);
			WriteHtmlHeader(sw, m_cfg.OccupationsPageTitle);

			if (m_cfg.UseBanner)
				sw.WriteLine("<p align=" + '"' + "center" + '"' + "><img src=" + '"' + m_cfg.BannerFile + '"' + "></p>");
			sw.WriteLine("<a name=" + '"' + "TOP" + '"' + "></a>");
			sw.WriteLine("<h1 align=\"center\">" + m_cfg.OccupationsPageTitle + "</h1>");
			sw.WriteLine(GetMenu());
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

			if (m_cfg.OccupationsPageText.Text != "")
			{
				sw.WriteLine("<div class=\"extratext\">" + m_cfg.OccupationsPageText.Text + "</div>");
			}
			// occ holds the title of the group that is open, and "#" means no group is open yet.
			// On the first entry occ takes that entry's title, so no "</ul>" is written; the first
			// flag writes the opening heading instead. After that, each change of title closes the
			// previous list and starts a new heading.
			occ = "#";
			first = true;
			didwrite = false;
			for (i = 0; i <= iCnt - 1; i++)
			{
				// Cancellation is checked before each entry. Breaking out skips the closing tags
				// and footer below, but the writers are still closed.
				if (_didCancel)
				{
					cancelled = true;
					break;
				}
				userOcc = sf.Left((string)srt.GetKey(i), sf.Len((string)srt.GetKey(i)) - 36); //strip off the temporary suffix
				if (userOcc != "")
				{
					s = userOcc;
					if (occ == "#")
						occ = s;
					if (occ != s)
					{
						sw.WriteLine("</ul>");
						sw.Write("<h2>");
						sw.Write(WebUtility.HtmlEncode(s));
						sw.WriteLine("</h2>");
						occ = s;
						sw.WriteLine("<ul>");
					}
					if (first)
					{
						sw.Write("<h2>");
						sw.Write(WebUtility.HtmlEncode(s));
						sw.WriteLine("</h2>");
						occ = s;
						sw.WriteLine("<ul>");
						first = false;
					}
					// Position i follows the sorted order, and GetByIndex(i) gives back the
					// original MyOccupations index. PersonName already holds encoded HTML,
					// possibly a link, built in GetOccupations, so it is written unchanged.
					sw.WriteLine("<li>" + MyOccupations[(int)srt.GetByIndex(i)].PersonName + "</li>");
					didwrite = true;
				}
			}
			if (!cancelled)
			{
				// didwrite keeps an empty report from closing a list it never opened.
				if (didwrite) sw.WriteLine("</ul>");
				sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
				sw.WriteLine("<p style=\"text-align: center;\"><em>");
				if (m_cfg.FamFilePrefix == "fam")
				{
					sw.WriteLine("<a href=" + '"' + "ind_idx" + _pext + '"' + ">");
				}
				else
				{
					sw.WriteLine("<a href=" + '"' + m_cfg.FamFilePrefix + "_ind_idx" + _pext + '"' + ">");
				}
				sw.WriteLine("Index");
				sw.WriteLine("</a>");
				sw.WriteLine("</em></p>");
				sw.WriteLine("<p style=\"text-align: center;\"><em>");
				// The contents link goes to the local index page unless the home page is
				// configured as the author's URL.
				if (!m_cfg.HomeEqualsHomePage)
				{
					sw.WriteLine("<a href=" + '"' + "index" + _pext + '"' + ">");
				}
				else
				{
					sw.WriteLine("<a href=" + '"' + m_cfg.AuthorsUrl + '"' + ">");
				}
				sw.WriteLine("Table Of Contents");
				sw.WriteLine("</a>");
				sw.WriteLine("</em></p>");
				sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
				WriteHtmlFooter(sw);
			}
			sw.Close();
			fs.Close();
			swLog.Close();
			fsLog.Close();

			return;
		}
		private void GetOccupations() {
			int i, ev, iCnt;
			string occ, x, y, linkSearch;
			int evCount;
			char c1 = '"';
			// MyOccupations is replaced on every call, so running the report again does not pile
			// up entries.
			MyOccupations = new Occupations();

			iCnt = MyIndividuals.Count;
			if(iCnt != 0) {
				for(i = 0; i <= iCnt - 1; i++) {
					evCount = MyIndividuals[i].LifeEvents.Count;
					if(evCount != 0) {
						for(ev = 0; ev <= evCount - 1; ev++) {
							occ = "";
							if (MyIndividuals[i].LifeEvents[ev].EventType == LifeEvent.EventTypes.etOccupation) {
								// The configuration chooses whether the occupation title comes
								// from the event's place or from its description. The chosen text
								// is HTML-decoded here, and the report encodes it again when it
								// writes the headings.
								if (m_cfg.OccLocEqualsOccText) {
									x = sf.Trim(WebUtility.HtmlDecode(MyIndividuals[i].LifeEvents[ev].EventPlace));
								} else {
									x = sf.Trim(WebUtility.HtmlDecode(MyIndividuals[i].LifeEvents[ev].EventDescription));
								}
								// An empty occupation text is skipped.
								if (sf.Trim(x) == "") continue;
								x = FixOccupation(x);
								// The display name is "Forenames Surname", with ", Suffix" added
								// when a suffix exists. It is encoded before an optional link to
								// the person's page is wrapped around it.
								y = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
								if (MyIndividuals[i].Suffix != "") y = y + ", " + MyIndividuals[i].Suffix;
								if (m_cfg.ChronoLinks) occ += "<a href=" + c1 + MyIndividuals[i].LinkPage + c1 + ">";
								occ += WebUtility.HtmlEncode(y);
								if (m_cfg.ChronoLinks) occ += "</a>";
								// Each entry gets a fresh GUID key, so the same title can appear
								// for many people, or more than once for one person.
								MyOccupations.Add(x, occ, CreateGUIDKey());
							} //  end of building occ if statement
						} // end of for loop
					}
				}// end of for loop
			} // end of if !0
		} //end of Occupations sub

	}
}
