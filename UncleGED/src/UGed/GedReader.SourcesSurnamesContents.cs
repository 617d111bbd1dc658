/*
 * Writes three static HTML pages for the generated genealogy site: a bibliography of sources, a
 * list of surnames with links into the name index, and the table-of-contents start page. Each
 * builder works out a path under m_cfg.HtmlPath, using a plain name when FamFilePrefix is "fam"
 * and a prefix-qualified name otherwise. It then writes header, optional banner, title, body and
 * footer through a StreamWriter over a FileStream opened with FileMode.Create. The bibliography
 * and surname builders also register their file with the HTML Help project when DoCompileHtml is
 * set. The surname builder fills the shared MySurnames collection from MyIndividuals before it
 * writes anything, and the contents page links to the sources page only under the same non-empty
 * condition that lets BuildBiblio write it.
 */
using System;
using System.Collections;
using System.IO;
using UncleGED.Collections;

namespace UGed
{
public partial class GedReader
{
        /// <summary>
        /// Ampersand is replaced first so that entities added by the later replacements are not
        /// escaped again; for example "&lt;" becomes "&amp;lt;" and not "&amp;amp;lt;". Null or
        /// empty input is returned unchanged.
        /// </summary>
        private static string HtmlEncodeText(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }

        // Write bibliography file
        private   void   BuildBiblio()
         {
        	string           f;
        	int              ix;
          int              nSources;
          StreamWriter     Output;
          System.IO.FileStream Stream;
          char             q;

          // The double quote used around attribute values.
          q = '"';
          // With no sources the method returns before choosing a path, so no page is written and
          // nothing is added to the help project.
          nSources = MySources.Count;
			if (nSources == 0)
			    return;
			    
          // For example, with HtmlPath "out" and _pext ".htm", prefix "fam" gives out\sources.htm
          // and prefix "smith" gives out\smith_sources.htm; the contents page builds its link with
          // the same rule.
          if (m_cfg.FamFilePrefix == "fam") 
               f = m_cfg.HtmlPath + @"\sources" + _pext;
            else
               f = m_cfg.HtmlPath + @"\" + m_cfg.FamFilePrefix + "_sources" + _pext;
            
            // The file is registered with the help project and contents before it is written.
            if (m_cfg.DoCompileHtml)
              
				{
                    _HtmlHelp.AddFileToProject(f);
                    _HtmlHelp.AddFileToContents("Bibliography", f);
                }  
           
            // FileMode.Create overwrites any existing page of the same name.
            Stream = new System.IO.FileStream(f,System.IO.FileMode.Create);
	        Output =  new StreamWriter(Stream);

            WriteHtmlHeader(Output, m_cfg.SourcesPageTitle);

            if (m_cfg.UseBanner)
            	{
                	Output.WriteLine("<p align=" + q + "center" + q + "><img src=" + q + m_cfg.BannerFile + q + "></p>");
                }

            Output.WriteLine("<a name="  + q + "TOP" + q + ">" + "&nbsp;" + "</a>");
          	Output.WriteLine("<h1 align=\"center\">" + m_cfg.SourcesPageTitle + "</h1>");
            Output.WriteLine( GetMenu() );
            Output.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            Output.WriteLine("<ol>");

            // Loop through all sources.
            for (ix = 0; ix <= nSources - 1; ix++) 
            {
                // Cancellation is checked once per source; it closes writer and stream at once,
                // leaving a page with no closing list or footer.
                if(_didCancel)
                {
                    Output.Close();
                    Stream.Close();
                    return;
                }
                if (MySources[ix].Author != "")
                    Output.Write("<li>" + HtmlEncodeText(MySources[ix].Author) + ",&nbsp;" + "<em>");
                 else
                    Output.Write("<li>");

                // The title sits inside an anchor named by the source ID, giving each source its
                // own fragment target on this page.
                Output.Write("<a name=" + q + HtmlEncodeText(MySources[ix].ID) + q + ">" +
                    HtmlEncodeText(MySources[ix].Title) + "</a>");
                if (MySources[ix].Author != "")
                    Output.Write("</em>");

                if (MySources[ix].PublicationInfo != "")
                    Output.Write(",&nbsp;" +  HtmlEncodeText(MySources[ix].PublicationInfo) );

                if (MySources[ix].Media != "")
                    Output.Write(",&nbsp;" + "[" + HtmlEncodeText(MySources[ix].Media) + "]");

                if (MySources[ix].Note != "")
                    Output.Write("&nbsp;" + "<font size=\"2\">" + "(" + HtmlEncodeText(MySources[ix].Note) + ")" + "</font>");

                Output.WriteLine("<br/></li>");
            }
            Output.WriteLine("</ol>");
            Output.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            Output.WriteLine("<p style=\"text-align: center;\"><em>");
            // The index link follows the same prefix rule as the file names, so it points at
            // ind_idx or prefix_ind_idx.
            if (m_cfg.FamFilePrefix == "fam")
               Output.WriteLine("<a href=" + q + "ind_idx" + _pext + q + ">");
            else
               Output.WriteLine("<a href=" + q + m_cfg.FamFilePrefix + "_ind_idx" + _pext + q + ">");
            Output.WriteLine("Index");
            Output.WriteLine("</a>");
            Output.WriteLine("</em></p>");
            Output.WriteLine("<p style=\"text-align: center;\"><em>");
            // When HomeEqualsHomePage is false, the contents link goes to the generated index
            // page; otherwise it goes to AuthorsUrl.
            if (!m_cfg.HomeEqualsHomePage)
                Output.WriteLine("<a href=" + q + "index" + _pext + q + ">");
              else
                Output.WriteLine("<a href=" + q + m_cfg.AuthorsUrl + q + ">");

            Output.WriteLine("Table Of Contents");
            Output.WriteLine("</a>");
            Output.WriteLine("</em></p>");
            Output.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            WriteHtmlFooter(Output);

            // The writer is closed before the stream so its buffered text is flushed into the
            // file.
            Output.Close();
            Stream.Close();
        }

        /// <summary>BuildSurnames page.</summary>
        // Write the surnames page.
        private   void   BuildSurnamePage()
          {
            string         s, id, n;
            int            ix, nSurnames;
            ArrayList      mSurnames, counts;
            SortedList	   Sorted;
          
            StreamWriter       Output;
            System.IO.FileStream   Stream;
            Surname            mySurname;
            
            mSurnames = new ArrayList();
			counts = new ArrayList();

			// Build a list of all surnames in the INDI ("Individual") table.
			for (ix = 0; ix <= MyIndividuals.Count - 1; ix++) 
			{
			    // MySurnames.Add returning false means the key already exists, and the existing
			    // entry's NumItems is raised instead. The key is the surname passed through
			    // sf.UCase, and for repeated names the FirstLink of the first individual is kept.
			    mySurname = new Surname();
				mySurname.FamilyName = 	sf.UCase( MyIndividuals[ix].Surname );
				mySurname.FirstLink = MyIndividuals[ix].LinkPage;
				if (!MySurnames.Add(mySurname))
				    MySurnames[mySurname.FamilyName].NumItems = MySurnames[mySurname.FamilyName].NumItems + 1;
				
				mySurname = null;
			}

            // With no surnames the method returns before any file is created or registered.
            nSurnames = MySurnames.Count;
            char q = '"';
            if (nSurnames == 0) 
                return;
  
            Sorted = new SortedList(nSurnames);
            Sorted.Clear();
            
            for (ix = 0; ix <= nSurnames - 1; ix++)
            {
                Sorted.Add(MySurnames[ix].FamilyName + CreateGUIDKey(), ix);
                mSurnames.Add(MySurnames[ix].FirstLink);
                counts.Add(MySurnames[ix].NumItems);
            }

            if (m_cfg.FamFilePrefix == "fam")     
				s = m_cfg.HtmlPath + @"\surnames" + _pext;
			else
				s = m_cfg.HtmlPath + @"\" + m_cfg.FamFilePrefix + "_surnames" + _pext;

            if (m_cfg.DoCompileHtml) {
                _HtmlHelp.AddFileToProject(s);
                _HtmlHelp.AddFileToContents("Surnames", s);
            }

            Stream = new System.IO.FileStream(s,System.IO.FileMode.Create);
            Output =  new StreamWriter(Stream);

            WriteHtmlHeader(Output, m_cfg.SurnamesPageTitle);

            if (m_cfg.UseBanner)
            {
                Output.WriteLine("<p align=" + q + "center" + q + "><img src=" + q + m_cfg.BannerFile + q + "></p>");
            }

            Output.WriteLine("<a name=" + q + "TOP" + q + "></a>");
            Output.WriteLine("<h1 align=\"center\">" + m_cfg.SurnamesPageTitle + "</h1>");
            Output.WriteLine(GetMenu());
            
            // The extra text is written without HtmlEncodeText, so it may carry its own markup.
            if (m_cfg.SurnamesPageText.Text != "")
            	Output.WriteLine("<div class=\"extratext\">" + m_cfg.SurnamesPageText.Text + "</div>");
            Output.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
            Output.WriteLine("<p>");

            // Walking Sorted by index emits surnames in key order, which is by name because the
            // suffix follows it.
            for (ix = 0; ix <= nSurnames - 1; ix++)
                {
                    // For example, "SMITH" plus a 36-character suffix has length 41, and 41 - 36 =
                    // 5 characters are kept.
                    n = sf.Left((string) Sorted.GetKey(ix), sf.Len((string) Sorted.GetKey(ix)) - 36);
                    // Surnames that are blank are left off the page, though they still count in
                    // MySurnames.
                    if (sf.Trim(n) != "") {
                        
              			// Sorted's value is the original MySurnames position, so it picks that
              			// surname's count from counts.
              			id = counts[(int)Sorted.GetByIndex(ix)].ToString();              			
              		    // The link targets the anchor named after the surname on the index page,
              		    // for example ind_idx.htm#SMITH.
              		    if (m_cfg.FamFilePrefix == "fam")
                            s = "ind_idx" + _pext + "#" + n;
                        else
                            s = m_cfg.FamFilePrefix + "_ind_idx" + _pext + "#" + n;

                        // Every link, including the last, is followed by a comma and non-breaking
                        // space, and the count is shown only when AddSurnameCount is set.
                        Output.WriteLine("<a href=" + q + HtmlEncodeText(s) + q + ">" + HtmlEncodeText(n) + "</a>");
						if (m_cfg.AddSurnameCount)
							Output.WriteLine("(" + id + ")" );
                        Output.WriteLine(",&nbsp; ");
                    }
                }
                Output.WriteLine("</p>"); 
                Output.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
                Output.WriteLine("<p style=\"text-align: center;\"><em>");

                if (m_cfg.FamFilePrefix == "fam")
                   Output.WriteLine("<a href=" + q + "ind_idx" + _pext + q + ">");
                else
                   Output.WriteLine("<a href=" + q + m_cfg.FamFilePrefix + "_ind_idx" + _pext + q + ">");
                Output.WriteLine("Index");
                Output.WriteLine("</a>");
                Output.WriteLine("</em></p>");

                Output.WriteLine("<p style=\"text-align: center;\"><em>");
                if (!m_cfg.HomeEqualsHomePage)
                    Output.WriteLine("<a href=" + q + "index" + _pext + q + ">");
                 else
                    Output.WriteLine("<a href=" + q + m_cfg.AuthorsUrl + q + ">");

                Output.WriteLine("Table Of Contents");
                Output.WriteLine("</a>");
                Output.WriteLine("</em></p>");
                Output.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
                WriteHtmlFooter(Output);
      
            Output.Close();
            Stream.Close();
        } // Write the surnames page.

        private  void  BuildTableOfContents()
          { 
            string      Filename;
            string      l;
            System.IO.FileStream         Stream;
            StreamWriter Output;
            char q;

            q = '"';

            // The start page is always named index with no family prefix, and FileMode.Create
            // replaces any earlier copy.
            Filename = m_cfg.HtmlPath + @"\index" + _pext;

            Stream = new System.IO.FileStream(Filename,System.IO.FileMode.Create);
            Output =  new StreamWriter(Stream);

            WriteHtmlHeader(Output, m_cfg.MainPageTitle);

            if (m_cfg.UseBanner)
				{
				  Output.WriteLine("<p align=" + q + "center" + q + "><img src=" + q + m_cfg.BannerFile  + q  + "></p>");
				} // if (m_cfg.UseBanner) 

            Output.WriteLine("<a name=" + q +"TOP" + q + ">&nbsp;</a>");
            Output.WriteLine("<h1 align=\"center\">" + m_cfg.MainPageTitle + "</h1>");
            // The date is local time at generation, formatted as two-digit day, full month name
            // and four-digit year in the current culture.
            Output.WriteLine("<p style=\"text-align:center;\">Last updated " + System.DateTime.Now.ToString("dd MMMM yyyy") + "</p>");
            Output.WriteLine("<hr/>");
            Output.WriteLine("<h2>Table of Contents</h2>");
            Output.WriteLine("<ul>");

            // Only PageStyle 0 links to the first family page. The "000" format pads to at least
            // three digits, so FirstFamily 7 with prefix "fam" and ".htm" gives fam007.htm, while
            // 1234 stays 1234.
            if (m_cfg.PageStyle == 0)
            	{
                	l = m_cfg.FamFilePrefix + m_cfg.FirstFamily.ToString("000") + _pext;
                	Output.WriteLine("<li><a href=" + q + l + q + ">Family Pages</a>");
				}
			
			if (m_cfg.FamFilePrefix == "fam") 
                Output.WriteLine(" <li><a href=" + q + "ind_idx" + _pext + q + ">Index of Names</a>");
             else
				Output.WriteLine(" <li><a href=" + q + m_cfg.FamFilePrefix + "_ind_idx" + _pext + q + ">Index of Names</a>");
 
 			// This matches BuildBiblio, which writes the sources page only when MySources is not
 			// empty.
 			if (MySources.Count > 0)
				{
			        if (m_cfg.FamFilePrefix == "fam")    
			           Output.WriteLine("<li><a href=" + q + "sources" + _pext + q + ">Sources (Bibliography)</a>");
			        else
			           Output.WriteLine("<li><a href=" + q + m_cfg.FamFilePrefix + "_sources" + _pext + q + ">Sources (Bibliography)</a>");
				}
            
            if (m_cfg.FamFilePrefix == "fam")
              Output.WriteLine("<li><a href=" + q + "surnames" + _pext + q + ">Surnames</a>");            
        	else
              Output.WriteLine("<li><a href=" + q + m_cfg.FamFilePrefix + "_surnames" + _pext + q + ">Surnames</a>");            
            	
            // Each optional page uses an unbraced nested if in which the else belongs to the inner
            // prefix test, so nothing is written when the Create flag is false.
            if (m_cfg.CreateStatsPage) 
                if (m_cfg.FamFilePrefix == "fam")
                  Output.WriteLine("<li><a href=" + q + "stats" + _pext + q + ">Statistics</a>");
               else
                  Output.WriteLine("<li><a href=" + q + m_cfg.FamFilePrefix + "_stats" + _pext + q + ">Statistics</a>");
                  
           
            if (m_cfg.CreateChronoPage) 
                if (m_cfg.FamFilePrefix == "fam")
                   Output.WriteLine("<li><a href=" + q + "chrono" + _pext + q + ">Chronology Of Events</a>");
                else
                   Output.WriteLine("<li><a href=" + q + m_cfg.FamFilePrefix + "_chrono" + _pext + q + ">Chronology Of Events</a>");


            if (m_cfg.CreateLocPage) 
                if (m_cfg.FamFilePrefix == "fam")
                   Output.WriteLine("<li><a href=" + q + "locations" + _pext + q + ">List Of Locations &amp; Place Names</a>");
               else
                   Output.WriteLine("<li><a href=" + q + m_cfg.FamFilePrefix + "_locations" + _pext + q + ">List Of Locations &amp; Place Names</a>");
                  
            if (m_cfg.CreateOccupationsPage)
               if (m_cfg.FamFilePrefix == "fam") 
            	  Output.WriteLine("<li><a href=" + q + "occupations" + _pext + q + ">Occupations</a>");
          	   else
            	  Output.WriteLine("<li><a href=" + q + m_cfg.FamFilePrefix + "_occupations" + _pext + q + ">Occupations</a>");
            
            Output.WriteLine("</li>");
            Output.WriteLine("</ul>");  
  
            // MainPageText is written unencoded, as on the surnames page.
            if (m_cfg.MainPageText.Text != "")
            	Output.WriteLine("<div class=\"extratext\">" + m_cfg.MainPageText.Text + "</div>");
            Output.WriteLine("<hr/>"); 
            
          	// The Main Page link appears only when AuthorsUrl is set.
          	if (m_cfg.AuthorsUrl != "")
           	    Output.WriteLine("<center><a href=" + q + m_cfg.AuthorsUrl + q + ">Main Page</a></center>");
          	WriteHtmlFooter(Output);
            
            Output.Close();
            Stream.Close();
        }
    }
}
