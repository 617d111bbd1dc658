/*
 * Writes one HTML statistics page for the loaded genealogy data. It reads the configuration in
 * m_cfg, the header fields in MyFileInfo and the MyIndividuals, MyFamilies, MyNotes and MySources
 * collections, and writes the results into a single table. The page is built strictly top to
 * bottom: WriteHtmlHeader, then the banner, title, menu and optional extra text, then the table
 * rows, then the navigation links, and finally WriteHtmlFooter before the writers are closed. Text
 * values taken from the GEDCOM header go through EncodeStatText, while counts and computed figures
 * are written directly.
 */
using System;
using System.IO;
using UncleGED;

namespace UGed
{
	public partial class GedReader
	{
		/// <summary>
		/// Turns a header value into text fit for a table cell, so that quotes and angle brackets
		/// from the GEDCOM file show up literally instead of being read as markup; for example,
		/// Tom's becomes Tom&amp;#39;s. A null value gives an empty string, so rows for absent
		/// header fields still render as empty cells.
		/// </summary>
		private static string EncodeStatText(string s)
		{
			if (s == null)
				return "";
			// Ampersands are replaced first so the entities added by the later replacements are
			// not encoded twice; "<b>" becomes "&lt;b&gt;", not "&amp;lt;b&amp;gt;".
			return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
		}

		/// <summary>
		/// Builds the whole statistics page in one pass and overwrites any earlier copy. It relies
		/// on the collections having been filled before it is called, and it calls GetMoreStats for
		/// the per-century birth counts.
		/// </summary>
		private void BuildStatisticsPage()
		{
			string fName;
			int i;
			FileStream fs;
			StreamWriter sw;
			char wquote;
		
			float fSourcesPerPerson;
			float fNotesPerPerson;

			int missingbirthdateCount;
			int missingdeathdateCount;
			int missingbirthplaceCount;
			int missingdeathplaceCount;
			int partialbirthdateCount;
			int partialdeathdateCount;

			int iCount;
			
			float fValue;

			MoreStats mst;
			// Holds the double-quote character used to wrap HTML attribute values in the
			// concatenated strings below.
			wquote = '\"';

			missingbirthdateCount = 0;
			missingdeathdateCount = 0;
			missingbirthplaceCount = 0;
			missingdeathplaceCount = 0;
			partialbirthdateCount = 0;
			partialdeathdateCount = 0;

			// The default prefix "fam" gives HtmlPath\stats plus _pext; any other prefix is
			// prepended to the name, so "smith" gives HtmlPath\smith_stats plus _pext. The Index
			// link near the end follows the same rule, so the two must be changed together.
			if (m_cfg.FamFilePrefix == "fam")
				fName = m_cfg.HtmlPath + @"\stats" + _pext;
			else
				fName = m_cfg.HtmlPath + @"\" + m_cfg.FamFilePrefix + "_stats" + _pext;

			// When a compiled help project is being built, the page is registered with the project
			// and listed under "Statistics" in its contents. This happens before the file itself
			// is written.
			if (m_cfg.DoCompileHtml)
			{
				_HtmlHelp.AddFileToProject(fName);
				_HtmlHelp.AddFileToContents("Statistics", fName);
			}

			// FileMode.Create replaces any existing file of that name, so every run regenerates
			// the page from scratch.
			fs = new FileStream(fName, FileMode.Create);
			sw = new StreamWriter(fs);

			WriteHtmlHeader(sw, m_cfg.StatsPageTitle);

			if (m_cfg.UseBanner == true)
			{
				sw.WriteLine("<p align=" + wquote + "center" + wquote + "><img src=" + wquote  + m_cfg.BannerFile + wquote + "></p>");
			}
			
			sw.WriteLine("<h1 align=\"center\">" + m_cfg.StatsPageTitle + "</h1>");

			sw.WriteLine(GetMenu());
			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");

			
			// The extra text block appears only when the configured text is non-empty, and it is
			// inserted without encoding.
			if (m_cfg.StatsPageText.Text != "")
			{
				sw.WriteLine("<div class=\"extratext\">" + m_cfg.StatsPageText.Text + "</div>");
			}
			
			sw.WriteLine("<div align=" + wquote + "left" + wquote + ">" );

			sw.WriteLine("<table BORDER=" + wquote + "0" + wquote + " CELLPADDING=" + wquote + "0" + wquote + " CELLSPACING=" + wquote + "0" + wquote + " WIDTH=" + wquote + "100%" + wquote + ">");


			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Source:</td>");
			// This and the following header rows pass their values through EncodeStatText, which
			// turns a missing (null) field into an empty cell.
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.Source) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Source Name:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.SourceName) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Source Version:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.Version) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Creation Date:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.CreationDate) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Creation Time:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.CreationTime) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">GEDCOM File Name:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.SourceFile) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Submitter Name:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.SubmitterName) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Submitter E-mail:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + EncodeStatText(MyFileInfo.SubmitterEmail) + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Number Of Individuals:</td>");
			// The record counts are the sizes of the loaded collections, written as plain
			// integers.
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + MyIndividuals.Count.ToString() + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Number Of Families:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + MyFamilies.Count.ToString() + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Number Of Notes:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + MyNotes.Count.ToString() + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Number Of Sources:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + MySources.Count.ToString() + "</td>");
			sw.WriteLine("</tr>");

			// The ratio is shown only when there is at least one note; otherwise a literal 0 is
			// written. For example, 30 notes and 12 individuals give 2.5, formatted as 2.50.
			if (MyNotes.Count > 0)
			{
				fNotesPerPerson = (float) MyNotes.Count / (float) MyIndividuals.Count;
				sw.WriteLine("<tr>");
				sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Notes / Individuals:</td>");
				sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fNotesPerPerson.ToString("#,##0.00;;;Nil") + "</td>");
				sw.WriteLine("</tr>");
			}
			else
			{
				sw.WriteLine("<tr>");
				sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Notes / Individuals:</td>");
				sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">0</td>");
				sw.WriteLine("</tr>");
			}

			// Same pattern as the notes ratio: 6 sources over 12 individuals give 0.5, shown as
			// 0.50.
			if (MySources.Count > 0)
			{
				fSourcesPerPerson = (float) MySources.Count / (float) MyIndividuals.Count;
				sw.WriteLine("<tr>");
				sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Sources / Individuals:</td>");
				sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fSourcesPerPerson.ToString("#,##0.00;;;Nil") + "</td>");
				sw.WriteLine("</tr>");
			}
			else
			{
				sw.WriteLine("<tr>");
				sw.WriteLine("<td width=" + wquote + "25%" + wquote + ">Sources / Individuals:</td>");
				sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">0</td>");
				sw.WriteLine("</tr>");
			}

			// A single pass over all individuals fills the six counters used for the percentage
			// rows below.
			iCount = MyIndividuals.Count;

			if (iCount > 0)
			{
				for (i=0; i<=iCount-1; i++)
				{
					// A value counts as missing when sf.Trim of it is an empty string.
					if (sf.Trim(MyIndividuals[i].BirthDateText) == "")
						missingbirthdateCount ++;
					
					// A value counts as partial only when it is non-empty after sf.Trim and
					// sf.IsDate rejects it. The missing and partial counts are therefore disjoint,
					// and their two percentages together cannot exceed 100.
					if ((sf.IsDate(MyIndividuals[i].BirthDateText) == false) && (sf.Trim(MyIndividuals[i].BirthDateText) != ""))
						partialbirthdateCount ++;
					
					if (sf.Trim(MyIndividuals[i].DeathDateText) == "")
						missingdeathdateCount ++;
					
					if ((sf.IsDate(MyIndividuals[i].DeathDateText) == false) && (sf.Trim(MyIndividuals[i].DeathDateText) != ""))
						partialdeathdateCount ++;
					
					if (sf.Trim(MyIndividuals[i].BirthPlace) == "")
						missingbirthplaceCount ++;
					
					if (sf.Trim(MyIndividuals[i].DeathPlace) == "")
						missingdeathplaceCount ++;

				}
			}

			
			// These values are percentages of all individuals. For example, 3 missing out of 12
			// gives 25. With no individuals, float 0/0 yields NaN rather than throwing.
			fValue = (float) missingbirthdateCount * 100 / (float) MyIndividuals.Count;
			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> % Missing BirthDates:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fValue.ToString("#,##0.00;;;Nil") + "</td>");
			sw.WriteLine("</tr>");

			fValue = (float) partialbirthdateCount * 100 / (float) MyIndividuals.Count;
			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> % Partial BirthDates:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fValue.ToString("#,##0.00;;;Nil") + "</td>");
			sw.WriteLine("</tr>");

			fValue = (float) missingbirthplaceCount * 100 / (float) MyIndividuals.Count;
			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> % Missing Birth Place:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fValue.ToString("#,##0.00;;;Nil") + "</td>");
			sw.WriteLine("</tr>");

			fValue = (float) missingdeathdateCount * 100 / (float) MyIndividuals.Count;
			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> % Missing Death Dates:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fValue.ToString("#,##0.00;;;Nil") + "</td>");
			sw.WriteLine("</tr>");

			fValue = (float) partialdeathdateCount * 100 / (float) MyIndividuals.Count;
			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> % Partial Death Dates::</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fValue.ToString("#,##0.00;;;Nil") + "</td>");
			sw.WriteLine("</tr>");

			fValue = (float) missingdeathplaceCount * 100 / (float) MyIndividuals.Count;
			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> % Missing Death Place:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + fValue.ToString("#,##0.00;;;Nil") + "</td>");
			sw.WriteLine("</tr>");

			// The per-century birth counts come from the MoreStats object returned here and are
			// written as integers without any further arithmetic.
			mst = GetMoreStats();
			
			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> Born Before 1600:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + mst.CountBornBefore1600.ToString() + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> Born in 17th C.:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + mst.CountBorn17thCentury.ToString() + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> Born in 18th C.:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + mst.CountBorn18thCentury.ToString() + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> Born in 19th C.:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + mst.CountBorn19thCentury.ToString() + "</td>");
			sw.WriteLine("</tr>");

			sw.WriteLine("<tr>");
			sw.WriteLine("<td width=" + wquote + "25%" + wquote + "> Born in 20th C.:</td>");
			sw.WriteLine("<td width=" + wquote + "75%" + wquote + ">" + mst.CountBorn20thCentury.ToString() + "</td>");
			sw.WriteLine("</tr>");
			
			sw.WriteLine("</table>");

			sw.WriteLine("</div>");


			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			sw.WriteLine("<p style=\"text-align: center;\"><em>");
			// The link back to the individual index uses the same prefix rule as the page's own
			// file name: ind_idx for "fam", and otherwise the prefix followed by _ind_idx.
			if (m_cfg.FamFilePrefix == "fam")
				sw.WriteLine("<a href=" + wquote + "ind_idx" + _pext + wquote + ">");
			else
				sw.WriteLine("<a href=" + wquote + m_cfg.FamFilePrefix + "_ind_idx" + _pext  + wquote + ">");

			sw.WriteLine("Index");
			sw.WriteLine("</a>");
			sw.WriteLine("</em></p>");

			sw.WriteLine("<p style=\"text-align: center;\"><em>");
			// When HomeEqualsHomePage is set, Table Of Contents links to the configured
			// AuthorsUrl; otherwise it links to the local index page with the same extension.
			if (m_cfg.HomeEqualsHomePage == false)
				sw.WriteLine("<a href=" + wquote + "index" + _pext  + wquote + ">");
			else
				sw.WriteLine("<a href=" + wquote + m_cfg.AuthorsUrl + wquote + ">");
			
			sw.WriteLine("Table Of Contents");
			sw.WriteLine("</a>");
			sw.WriteLine("</em></p>");


			sw.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
			WriteHtmlFooter(sw);

			// Closing the StreamWriter flushes its buffered text to the file stream. Without this
			// step, the end of the page, including the footer, may never reach the disk.
			sw.Close();
			
			fs.Close();
		}
	}
}
