/*
 * Writes three HTML pages of the generated site from data already collected on this reader: a
 * bibliography of sources, an alphabetized list of surnames, and the index page with the table of
 * contents. Each method builds its path under m_cfg.HtmlPath, opens a FileStream in Create mode so
 * any earlier file is replaced, and writes the shared header, an optional banner and the title
 * before its body, then WriteHtmlFooter. A FamFilePrefix of "fam" gives bare names such as sources
 * plus _pext; any other prefix is put in front with an underscore, so "smith" gives smith_sources
 * plus _pext. The table of contents links to the other pages using that same naming rule.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using UncleGED.Utils;
using UncleGED.Common;
using UncleGED.Collections;
using UncleGED.References;
using UncleGED.Documentation;
using UncleGED.Application;
using UncleGED.PageBuilders;
using RssUtilities;

namespace UncleGED
{
	public partial class GedReader
	{
		/// <summary>
		/// Writes one ordered-list entry per source, in MySources order. When there are no sources
		/// it returns before creating any file; the table of contents tests MySources.Count the
		/// same way, so it never links to a bibliography that was not written.
		/// </summary>
		private void BuildBiblio()
		{
			string SourcesFileName;
			int j;
			int jMax= MySources.Count;
			FileStream fs;
			StreamWriter sw;
			char dq = '"';		// Double quote

			if (jMax == 0) {
				return;
			}

			if (m_cfg.FamFilePrefix == "fam") {
				SourcesFileName = m_cfg.HtmlPath + "\\sources" + _pext;
			} else {
				SourcesFileName = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_sources" + _pext;
			}

			// With compiled help enabled, the page is added both to the help project and to its
			// contents under the heading Bibliography.
			if (m_cfg.DoCompileHtml) {
				_HtmlHelp.AddFileToProject(SourcesFileName);
				_HtmlHelp.AddFileToContents("Bibliography", SourcesFileName);
			}
			fs = new FileStream(SourcesFileName,  System.IO.FileMode.Create);
			sw = new StreamWriter(fs);

			WriteHtmlHeader(sw, m_cfg.SourcesPageTitle);			
			if (m_cfg.UseBanner) {
				sw.WriteLine("<p align=" + dq + "center" + dq + "><img src=" + dq + m_cfg.BannerFile + dq + "></p>");
			}
			sw.WriteLine("<a name=" + dq + "TOP" + dq + ">&nbsp;</a>");
			sw.WriteLine("<h1 align=\"center\">" + m_cfg.SourcesPageTitle + "</h1>");
			sw.WriteLine(GetMenu());
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			sw.WriteLine("<ol>");

			for (j=0;j<=jMax-1;j++) {
				// On cancel the writer and stream are closed before returning, so the file stays
				// on disk but ends partway through the list, without the footer.
				if (_didCancel) {
					sw.Close();
					fs.Close();
					return;
				}
				// The em tag opened here is closed only under the same Author test below, so the
				// two tests must stay in step.
				if (MySources[j].Author != "") {
					sw.Write("<li>" + WebUtility.HtmlEncode(MySources[j].Author) + ",&nbsp;<em>");
				} else {
					sw.Write("<li>");
				}
				// The anchor name is the HTML-encoded source ID, giving each entry a fragment
				// target on this page.
				sw.Write("<a name=" + dq + WebUtility.HtmlEncode(MySources[j].ID) + dq + ">" + WebUtility.HtmlEncode(MySources[j].Title) + "</a>");
				if (MySources[j].Author != "") {
					sw.Write("</em>");
				}
				if (MySources[j].PublicationInfo != "") {
					sw.Write(",&nbsp;" + WebUtility.HtmlEncode(MySources[j].PublicationInfo));
				}
				if (MySources[j].Media != "") {
					sw.Write(",&nbsp;[" + WebUtility.HtmlEncode(MySources[j].Media) + "]");
				}
				if (MySources[j].Note != "") {
					sw.Write("&nbsp;<font size=\"2\">(" + WebUtility.HtmlEncode(MySources[j].Note) + ")</font>");
				}
				sw.WriteLine("<br/></li>");
			}
			sw.WriteLine("</ol>");
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			sw.WriteLine("<p style=\"text-align: center;\"><em>");
			if (m_cfg.FamFilePrefix == "fam") {
				sw.WriteLine("<a href=" + dq + "ind_idx" + _pext + dq + ">");
			} else {
				sw.WriteLine("<a href=" + dq + m_cfg.FamFilePrefix + "_ind_idx" + _pext + dq + ">");
			}
			sw.WriteLine("Index");
			sw.WriteLine("</a>");
			sw.WriteLine("</em></p>");
			sw.WriteLine("<p style=\"text-align: center;\"><em>");
			// When HomeEqualsHomePage is false the link goes to the local index page written by
			// BuildTableOfContents; otherwise it goes to AuthorsUrl.
			if (! m_cfg.HomeEqualsHomePage) {
				sw.WriteLine("<a href=" + dq + "index" + _pext + dq + ">");
			} else {
				sw.WriteLine("<a href=" + dq + m_cfg.AuthorsUrl + dq + ">");
			}
			sw.WriteLine("Table Of Contents");
			sw.WriteLine("</a>");
			sw.WriteLine("</em></p>");
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

			WriteHtmlFooter(sw);

			sw.Close();
			fs.Close();
		}

		/// <summary>
		/// Groups individuals by upper-cased surname, sorts the names, and writes each one as a
		/// link into the name index, with an optional count of individuals.
		/// </summary>
		private void BuildSurnamePage()
		{
			string SurnamesFileName;
			int j;
			int jMax;
			string SurnameLinkID;
			string SurnName;
			string SnameCount;
			ArrayList arrSnameLinks = new ArrayList();
			ArrayList arrSnameCounts = new ArrayList();
			FileStream fs;
			StreamWriter sw;
			Surname sname;
			char dq = '"';		// Double quote

			// build a collection so I can alphabetize them

			for (int ctr=0;ctr<=MyIndividuals.Count - 1;ctr++) {
				// Upper-casing means different spellings in case merge into one entry. When Add
				// returns false, the entry already stored under that name has NumItems increased,
				// and its FirstLink from the first individual is kept.
				sname = new Surname();
				sname.FamilyName = sf.UCase(MyIndividuals[ctr].Surname);
				sname.FirstLink = MyIndividuals[ctr].LinkPage;
				if (! MySurnames.Add(sname)) {
					MySurnames[sname.FamilyName].NumItems ++;
				}
				sname = null;
			}

			jMax= MySurnames.Count;
			if (jMax == 0) {
				return;
			}
			// SortedList orders entries by key, which yields the alphabetical order of the output.
			SortedList sl = new SortedList(jMax);
			sl.Clear();
			for (j=0;j<=jMax-1;j++) {
 
				// A SortedList throws on duplicate keys, so a key suffix from CreateGUIDKey is
				// appended to the name. The value j is the position in MySurnames, which also
				// indexes the parallel arrSnameCounts list.
				sl.Add(MySurnames[j].FamilyName + CreateGUIDKey(), j);
				arrSnameLinks.Add(MySurnames[j].FirstLink);
				arrSnameCounts.Add(MySurnames[j].NumItems);
			}

			if (m_cfg.FamFilePrefix == "fam") {
				SurnamesFileName = m_cfg.HtmlPath + "\\surnames" + _pext;
			} else {
				SurnamesFileName = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + "_surnames" + _pext;
			}

			if (m_cfg.DoCompileHtml) {
				_HtmlHelp.AddFileToProject(SurnamesFileName);
				_HtmlHelp.AddFileToContents("Surnames", SurnamesFileName);
			}
			fs = new FileStream(SurnamesFileName,  System.IO.FileMode.Create);
			sw = new StreamWriter(fs);

			WriteHtmlHeader(sw, m_cfg.SurnamesPageTitle);
			if (m_cfg.UseBanner) {
				sw.WriteLine("<p align=" + dq + "center" + dq + "><img src=" + dq + m_cfg.BannerFile + dq + "></p>");
			}
			sw.WriteLine("<a name=" + dq + "TOP" + dq + "></a>");
			sw.WriteLine("<h1 align=\"center\">" + m_cfg.SurnamesPageTitle + "</h1>");
			sw.WriteLine(GetMenu());
			// The configured extra text is written without encoding, so it may carry its own HTML
			// markup.
			if (m_cfg.SurnamesPageText.Text != "") {
				sw.WriteLine("<div class=\"extratext\">" + m_cfg.SurnamesPageText.Text + "</div>");
			}
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			sw.WriteLine("<p>");
			for (j=0;j<=jMax-1;j++) {
				// Strips the 36-character key suffix. For example, a key of SMITH plus 36
				// characters has length 41, and Left with 41 - 36 = 5 leaves SMITH. This works
				// only while CreateGUIDKey returns exactly 36 characters.
				SurnName = sf.Left((string)sl.GetKey(j), sf.Len((string)sl.GetKey(j)) - 36);
				// Individuals with a blank surname produce a blank entry, which this test skips.
				if (sf.Trim(SurnName) != "") {
					// GetByIndex returns the original MySurnames position stored as the value, so
					// the count matches the name even though the sorted order differs.
					SnameCount = arrSnameCounts[(int)sl.GetByIndex(j)].ToString();
					if (m_cfg.FamFilePrefix == "fam") {
						// The link targets an anchor named after the upper-cased surname on the
						// individuals index page.
						SurnameLinkID = "ind_idx" + _pext + "#" + SurnName;
					} else {
						SurnameLinkID = m_cfg.FamFilePrefix + "_ind_idx" + _pext + "#" + SurnName;
					}
					sw.WriteLine("<a href=" + dq + WebUtility.HtmlEncode(SurnameLinkID) + dq + ">" + WebUtility.HtmlEncode(SurnName) + "</a>");
					if (m_cfg.AddSurnameCount) {
						sw.WriteLine("(" + SnameCount + ")");
					}
					// The separator follows every name, including the last.
					sw.WriteLine(",&nbsp; ");
				}
			}
			sw.WriteLine("</p>");
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			sw.WriteLine("<p style=\"text-align: center;\"><em>");
			if (m_cfg.FamFilePrefix == "fam") {
				sw.WriteLine("<a href=" + dq + "ind_idx" + _pext + dq + ">");
			} else {
				sw.WriteLine("<a href=" + dq + m_cfg.FamFilePrefix + "_ind_idx" + _pext + dq + ">");
			}
			sw.WriteLine("Index");
			sw.WriteLine("</a>");
			sw.WriteLine("</em></p>");
			sw.WriteLine("<p style=\"text-align: center;\"><em>");
			if (! m_cfg.HomeEqualsHomePage) {
				sw.WriteLine("<a href=" + dq + "index" + _pext + dq + ">");
			} else {
				sw.WriteLine("<a href=" + dq + m_cfg.AuthorsUrl + dq + ">");
			}
			sw.WriteLine("Table Of Contents");
			sw.WriteLine("</a>");
			sw.WriteLine("</em></p>");
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

			WriteHtmlFooter(sw);
			sw.Close();
			fs.Close();
		}

		/// <summary>
		/// Always writes index plus _pext, with no family prefix, and does not register it with the
		/// help project here.
		/// </summary>
		private void BuildTableOfContents()
		{
			string TocFileName;
			string FileName;
			string rssLink;
			FileStream fs;
			StreamWriter sw;
			char dq = '"';		// Double quote

			TocFileName = m_cfg.HtmlPath + "\\index" + _pext;
			fs = new FileStream(TocFileName,  System.IO.FileMode.Create);
			sw = new StreamWriter(fs);

			WriteHtmlHeader(sw, m_cfg.MainPageTitle);
			if (m_cfg.UseBanner) {
				sw.WriteLine("<p align=" + dq + "center" + dq + "><img src=" + dq + m_cfg.BannerFile + dq + "></p>");
			}
			sw.WriteLine("<a name=" + dq + "TOP" + dq + ">&nbsp;</a>");
			sw.WriteLine("<h1 align=\"center\">" + m_cfg.MainPageTitle + "</h1>");
			if (! m_cfg.SuppressLastUpdateOnHomePage) {
				// Stamps the page with the local date at generation time, written as a two-digit
				// day, the full month name and a four-digit year.
				sw.WriteLine("<p style=\"text-align:center;\">Last updated " + DateTime.Now.ToString("dd MMMM yyyy") + "</p>");
			}
			sw.WriteLine("<hr/>");
			sw.WriteLine("<h2>Table of Contents</h2>");
			sw.WriteLine("<ul>");

			// In Families style, links to the first family page: the prefix plus FirstFamily
			// padded to three digits, so "fam" with 7 gives fam007 plus _pext.
			if (m_cfg.PageStyle == UGedProject.PageStyles.Families) {
				FileName =  m_cfg.FamFilePrefix + m_cfg.FirstFamily.ToString("000") + _pext;
				sw.WriteLine("<li><a href=" + dq + FileName + dq + ">Family Pages</a>");
			}

			if (m_cfg.FamFilePrefix == "fam") {
				sw.WriteLine(" <li><a href=" + dq + "ind_idx" + _pext + dq + ">Index of Names</a>");
			} else {
				sw.WriteLine(" <li><a href=" + dq + m_cfg.FamFilePrefix + "_ind_idx" + _pext + dq + ">Index of Names</a>");
			}
			if (MySources.Count > 0) {
				if (m_cfg.FamFilePrefix == "fam") {
					sw.WriteLine("<li><a href=" + dq + "sources" + _pext + dq + ">Sources (Bibliography)</a>");
				} else {
					sw.WriteLine("<li><a href=" + dq + m_cfg.FamFilePrefix + "_sources" + _pext + dq + ">Sources (Bibliography)</a>");
				}
			}
			if (m_cfg.FamFilePrefix == "fam") {
				sw.WriteLine("<li><a href=" + dq + "surnames" + _pext + dq + ">Surnames</a>");
			} else {
				sw.WriteLine("<li><a href=" + dq + m_cfg.FamFilePrefix + "_surnames" + _pext + dq + ">Surnames</a>");
			}
			// The statistics, chronology, location and occupation links are each written only when
			// their page is enabled in the configuration.
			if (m_cfg.CreateStatsPage) {
				if (m_cfg.FamFilePrefix == "fam") {
					sw.WriteLine("<li><a href=" + dq + "stats" + _pext + dq + ">Statistics</a>");
				} else {
					sw.WriteLine("<li><a href=" + dq + m_cfg.FamFilePrefix + "_stats" + _pext + dq + ">Statistics</a>");
				}
			}

			if (m_cfg.CreateChronoPage) {
				if (m_cfg.FamFilePrefix == "fam") {
					sw.WriteLine("<li><a href=" + dq + "chrono" + _pext + dq + ">Chronology Of Events</a>");
				} else {
					sw.WriteLine("<li><a href=" + dq + m_cfg.FamFilePrefix + "_chrono" + _pext + dq + ">Chronology Of Events</a>");
				}
			}
			if (m_cfg.CreateLocPage) {
				if (m_cfg.FamFilePrefix == "fam") {
					sw.WriteLine("<li><a href=" + dq + "locations" + _pext + dq + ">List Of Locations &amp; Place Names</a>");
				} else {
					sw.WriteLine("<li><a href=" + dq + m_cfg.FamFilePrefix + "_locations" + _pext + dq + ">List Of Locations &amp; Place Names</a>");
				}
			}
			if (m_cfg.CreateOccupationsPage) {
				if (m_cfg.FamFilePrefix == "fam") {
					sw.WriteLine("<li><a href=" + dq + "occupations" + _pext + dq + ">Occupations</a>");
				} else {
					sw.WriteLine("<li><a href=" + dq + m_cfg.FamFilePrefix + "_occupations" + _pext + dq + ">Occupations</a>");
				}
			}
			// Each outline supplies its own file name and title, which are written as given,
			// without encoding.
			if (m_cfg.DotlCreateDescendantOutline) {
				foreach (DescendantOutline outline in MyDescendantOutlines) {
					sw.WriteLine("<li><a href=" + dq + outline.PageFile + dq + ">" + outline.PageTitle + "</a>");
				}
			}
			sw.WriteLine("</li>");
			sw.WriteLine("</ul>");

			// The feed address is RssRootURL with /rssfeed.xml appended.
			if (m_cfg.CreateRssFeed) {
				rssLink = string.Format("<p style=\"text-align:center;\"><a href=\"{0}/rssfeed.xml\">Subscribe to additions and updates RSS Feed</a></p>", m_cfg.RssRootURL);
				sw.WriteLine(rssLink);
			}
			if (m_cfg.MainPageText.Text != "") {
				sw.WriteLine("<div class=\"extratext\">" + m_cfg.MainPageText.Text + "</div>");
			}
			sw.WriteLine("<hr/>");
			// The Main Page link appears only when an authors URL is configured.
			if (m_cfg.AuthorsUrl != "") {
				sw.WriteLine("<center><a href=" + dq + m_cfg.AuthorsUrl + dq + ">Main Page</a></center>");
			}
			WriteHtmlFooter(sw);
			sw.Close();
			fs.Close();
		}
	}
}
