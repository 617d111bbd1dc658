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
			// MyChildren is keyed by family ID followed by individual ID.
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
					// "?" means no husband is recorded, so the "?" line set above is kept.
					if (MyFamilies[c.FamilyID].Husband != "?")
					{
						Parent = MyIndividuals[MyFamilies[c.FamilyID].Husband].Forenames + " " + MyIndividuals[MyFamilies[c.FamilyID].Husband].Surname;
						s = string.Format("<li><em>{0}</em>: <a href=\"{1}\">{2}</a>", m_cfg.PersonPages.FatherString,
						                  MyIndividuals[MyFamilies[c.FamilyID].Husband].LinkPage,
						                  WebUtility.HtmlEncode(Parent));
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
					// Any failed lookup replaces partly built output with the "?" line.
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
			string p_en;
			int p_ia;
			int p_ib = MyOccupations.Count;
			System.Collections.SortedList l_occ = new System.Collections.SortedList(p_ib);
			string occ, userOcc, oPath, logFile;
			l_occ.Clear();
			for (p_ia = 0; p_ia <= p_ib - 1; p_ia++)
			{
				// SortedList.Add throws on a duplicate key. The unique suffix, the index padded to
				// 36 digits, lets people who share an occupation title all be added, and they still
				// sort together by title, even when one title begins another. The value stored is
				// the index into MyOccupations.
				l_occ.Add(MyOccupations[p_ia].OccupationTitle + p_ia.ToString("D36"), p_ia);
			}

			FileStream l_fs, l_log;
			StreamWriter l_sw, l_out;
			bool first, didwrite;
			bool cancelled = false;
			if (m_cfg.FamFilePrefix == "fam")
			{
				oPath = m_cfg.HtmlPath + "\\occupations" + _pext;
			}
			else
			{
				oPath = m_cfg.HtmlPath + @"\" + m_cfg.FamFilePrefix + "_occupations" + _pext;
			}
			if (m_cfg.DoCompileHtml) {
				_HtmlHelp.AddFileToProject(oPath);
				_HtmlHelp.AddFileToContents("Occupations", oPath);
			}

			l_fs = new FileStream(oPath, FileMode.Create);
			l_sw = new StreamWriter(l_fs);
			logFile = m_cfg.HtmlPath + "\\occ_report.txt";
			l_log = new FileStream(logFile, FileMode.Create);
			l_out = new StreamWriter(l_log);
			WriteHtmlHeader(l_sw, m_cfg.OccupationsPageTitle);

			if (m_cfg.UseBanner)
				l_sw.WriteLine("<p align=" + '"' + "center" + '"' + "><img src=" + '"' + m_cfg.BannerFile + '"' + "></p>");
			l_sw.WriteLine("<a name=" + '"' + "TOP" + '"' + "></a>");
			l_sw.WriteLine("<h1 align=\"center\">" + m_cfg.OccupationsPageTitle + "</h1>");
			l_sw.WriteLine(GetMenu());
			l_sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

			if (m_cfg.OccupationsPageText.Text != "")
			{
				l_sw.WriteLine("<div class=\"extratext\">" + m_cfg.OccupationsPageText.Text + "</div>");
			}
			occ = "#";
			first = true;
			didwrite = false;
			for (p_ia = 0; p_ia <= p_ib - 1; p_ia++)
			{
				if (_didCancel)
				{
					cancelled = true;
					break;
				}
				userOcc = sf.Left((string)l_occ.GetKey(p_ia), sf.Len((string)l_occ.GetKey(p_ia)) - 36); //strip off the temporary suffix
				if (userOcc != "")
				{
					s = userOcc;
					// "#" marks that no heading has been written yet. Setting occ to the first
					// title here stops the change branch below from writing a "</ul>" before any
					// list is open.
					if (occ == "#")
						occ = s;
					if (occ != s)
					{
						l_sw.WriteLine("</ul>");
						l_sw.Write("<h2>");
						l_sw.Write(WebUtility.HtmlEncode(s));
						l_sw.WriteLine("</h2>");
						occ = s;
						l_sw.WriteLine("<ul>");
					}
					if (first)
					{
						l_sw.Write("<h2>");
						l_sw.Write(WebUtility.HtmlEncode(s));
						l_sw.WriteLine("</h2>");
						occ = s;
						l_sw.WriteLine("<ul>");
						first = false;
					}
					// PersonName already holds encoded text and an optional link from
					// GetOccupations, so it is written without encoding again.
					l_sw.WriteLine("<li>" + MyOccupations[(int)l_occ.GetByIndex(p_ia)].PersonName + "</li>");
					didwrite = true;
				}
			}
			// After a cancel, the list is left open and the navigation and footer are not written.
			// The streams are still closed below.
			if (!cancelled)
			{
				if (didwrite) l_sw.WriteLine("</ul>");
				l_sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
				l_sw.WriteLine("<p style=\"text-align: center;\"><em>");
				// This must use the same "fam" prefix rule as oPath so that the index link
				// resolves.
				if (m_cfg.FamFilePrefix == "fam")
				{
					l_sw.WriteLine("<a href=" + '"' + "ind_idx" + _pext + '"' + ">");
				}
				else
				{
					l_sw.WriteLine("<a href=" + '"' + m_cfg.FamFilePrefix + "_ind_idx" + _pext + '"' + ">");
				}
				l_sw.WriteLine("Index");
				l_sw.WriteLine("</a>");
				l_sw.WriteLine("</em></p>");
				l_sw.WriteLine("<p style=\"text-align: center;\"><em>");
				if (!m_cfg.HomeEqualsHomePage)
				{
					l_sw.WriteLine("<a href=" + '"' + "index" + _pext + '"' + ">");
				}
				else
				{
					l_sw.WriteLine("<a href=" + '"' + m_cfg.AuthorsUrl + '"' + ">");
				}
				l_sw.WriteLine("Table Of Contents");
				l_sw.WriteLine("</a>");
				l_sw.WriteLine("</em></p>");
				l_sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
				WriteHtmlFooter(l_sw);
			}
			l_sw.Close();
			l_fs.Close();
			l_out.Close();
			l_log.Close();

			return;
		}
		private void GetOccupations() {
			int o_id, o_je, o_je2;
			string occ, x, y, linkSearch;
			int o_jb;
			char c1 = '"';
			MyOccupations = new Occupations();

			o_je2 = MyIndividuals.Count;
			if(o_je2 != 0) {
				for(o_id = 0; o_id <= o_je2 - 1; o_id++) {
					o_jb = MyIndividuals[o_id].LifeEvents.Count;
					if(o_jb != 0) {
						for(o_je = 0; o_je <= o_jb - 1; o_je++) {
							occ = "";
							if (MyIndividuals[o_id].LifeEvents[o_je].EventType == LifeEvent.EventTypes.etOccupation) {
								// With this option set, the occupation text is read from the event
								// place instead of the description.
								if (m_cfg.OccLocEqualsOccText) {
									x = sf.Trim(WebUtility.HtmlDecode(MyIndividuals[o_id].LifeEvents[o_je].EventPlace));
								} else {
									x = sf.Trim(WebUtility.HtmlDecode(MyIndividuals[o_id].LifeEvents[o_je].EventDescription));
								}
								// An empty occupation text is skipped.
								if (sf.Trim(x) == "") continue;
								x = FixOccupation(x);
								y = MyIndividuals[o_id].Forenames + " " + MyIndividuals[o_id].Surname;
								if (MyIndividuals[o_id].Suffix != "") y = y + ", " + MyIndividuals[o_id].Suffix;
								if (m_cfg.ChronoLinks) occ += "<a href=" + c1 + MyIndividuals[o_id].LinkPage + c1 + ">";
								occ += WebUtility.HtmlEncode(y);
								if (m_cfg.ChronoLinks) occ += "</a>";
								MyOccupations.Add(x, occ, CreateGUIDKey());
							} //  end of building occ if statement
						} // end of for loop
					}
				}// end of for loop
			} // end of if !0
		} //end of Occupations sub

	}
}
