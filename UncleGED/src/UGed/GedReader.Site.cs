using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using IranianExperts.RSS;
using UncleGED.Collections;
using UncleGED.Documentation;
using System.Reflection;

namespace UGed
{
	/// <summary> Summary description for GedReader. </summary>
	public partial class GedReader
	{
		public string StripLocTrailingPunc (string data)
		{
			string trimmed = data;

			char[] whitespace = new char[] {
				':',
				';',
				',',
				'.',
				' '};
			if (data.Length == 0) {
				return data;
			}

			trimmed = data.TrimEnd (whitespace);			
			return trimmed;
		}

		public string StripLocLeadingPunc (string data)
		{
			string trimmed = data;
			char[] whitespace = new char[] {
				':',
				';',
				',',
				'.',
				' '};

			if (data.Length == 0) {
				return data;
			}

			trimmed = data.TrimStart (whitespace);
			return trimmed;
		}

		//function to save stuff in memory as HTML  
		public void SaveAsHTM ()
		{
			if (m_cfg.CreateGendexFile) {
				MyGendices = new Gendices ();
			}

			// Fix to make the index-page(s) (and table of contents) use a new window
			if (!m_cfg.SourcesInNewWindow) {
				_srcTarget = "_self";
			} else {
				_srcTarget = "_blank";
			}

			// Define the value of 'Cancel' Event Button CancelStatus to 'False' to allow a
			// cancelled HTML construction to be restarted following a cancellation
			FireStatusMessage ("Writing HTML Pages...");
			_didCancel = false;

			string[] f = System.IO.Directory.GetFiles (m_cfg.HtmlPath, "*.htm*");
			if (f.Length > 0) {
				FireStatusMessage ("The directory " + m_cfg.HtmlPath + " contains HTML files. Some files may be overwritten.");
			}

			// Create the HTML Help compiler stuff.
			if (m_cfg.DoCompileHtml) {
				_HtmlHelp = new HtmlHelp ();
				string hhcPath;
				hhcPath = m_cfg.HtmlHelpCompiler + @"\hhc.exe";
				_HtmlHelp.SetNewProject (m_cfg.HtmlPath, m_cfg.ProjectName, m_cfg.HtmlPath + @"\index" + _pext, hhcPath);
				_HtmlHelp.OpenProjectFile ();
				_HtmlHelp.OpenContentsFile ();
			}

			// add files to HTML help project
			if (m_cfg.DoCompileHtml) {
				_HtmlHelp.AddFileToProject (m_cfg.HtmlPath + @"\index" + _pext);
				_HtmlHelp.AddFileToContents ("Table Of Contents", m_cfg.HtmlPath + @"\index" + _pext);
			}

			if ((m_cfg.CSSOption == 2) && (m_cfg.CSSFile.Length != 0)) {
				CopyCssFile ();
			}


			// start with what is choosen as primary page style by the user
			
			if (m_cfg.PageStyle == 1) {
				FireStatusMessage ("Building Person Pages..");
				if (!BuildPersonPages ()) {
					_didCancel = false;
					return;
				}

				if (_didCancel) {
					_didCancel = false;
					return;
				}
			} else {
				FireStatusMessage ("Building Family Pages..");
				if (!BuildFamilyPages ()) {
					_didCancel = false;
					return;
				}

				if (_didCancel) {
					_didCancel = false;
					return;
				}
			}
			
			// build the index pages

			FireStatusMessage ("Building Index Page...");
			BuildIndexEach ();

			if (_didCancel) {
				_didCancel = false;
				return;
			}

			// build the sources page

			FireStatusMessage ("Building Sources Page...");
			BuildBiblio ();

			if (_didCancel) {
				_didCancel = false;
				return;
			}


			// build the surname page

			FireStatusMessage ("Building Surname Page...");
			BuildSurnamePage ();

			if (_didCancel) {
				_didCancel = false;
				return;
			}


			// build the statistics page

			if (m_cfg.CreateStatsPage) {
				FireStatusMessage ("Building Stats Page...");
				BuildStatisticsPage ();
				if (_didCancel) {
					_didCancel = false;
					return;
				}
			}


			// build the Table of Contents page

			BuildTableOfContents ();

			if (_didCancel) {
				_didCancel = false;
				return;
			}

			// build the Gendex file

			if (m_cfg.CreateGendexFile) {
				FireStatusMessage ("Building Gendex file...");
				BuildGendexFile ();
				if (_didCancel) {
					_didCancel = false;
					return;
				}
			}


			// build the timeline page

			if (m_cfg.CreateChronoPage) {
				FireStatusMessage ("Building Chronology Page...");
				BuildTimeLinePage ();
				if (_didCancel) {
					_didCancel = false;
					return;
				}
			}


			// build the locations page

			if (m_cfg.CreateLocPage) {
				FireStatusMessage ("Building Locations Page...");
				BuildLocationsReport ();
				if (_didCancel) {
					_didCancel = false;
					return;
				}
			}



			if (m_cfg.CreateOccupationsPage) {
				FireStatusMessage ("Building Occupations Page...");
				BuildOccupationsReport ();
				if (_didCancel) {
					_didCancel = false;
					return;
				}
			}


			// build the RSS feed

			if (m_cfg.CreateRssFeed) {
				FireStatusMessage ("Building RSS feed...");
				BuildRssFeed ();
				if (_didCancel) {
					_didCancel = false;
					return;
				}
			}


			// finish up with HTML Help compiling

			_didCancel = false;
			FireStatusMessage ("HTML files have been created in " + m_cfg.HtmlPath + ".");

			if (m_cfg.DoCompileHtml) {
				//changes to accomodate log message domain range
				FireStatusMessage ("Please wait. Compiling help file to "
					+ LongDirFix (_HtmlHelp.PathToCompiledHtmlFile (), 30) + "...");
			}

			string strErrorString = "";
			if (m_cfg.DoCompileHtml) {
				_HtmlHelp.CloseProjectFile ();
				_HtmlHelp.CloseContentsFile ();
				_HtmlHelp.CompileProject (ref strErrorString);
				if (strErrorString.Length > 0) {
					FireErrorMessage ("Error compiling HTML: " + strErrorString);
				}
			}
		}// end SaveAsHTM()
		
		/// <summary> ************** private worker methods *************** </summary>
		private void CopyCssFile ()
		{
			try {
				_cssFile = System.IO.Path.GetFileName (m_cfg.CSSFile);

				if (System.IO.File.Exists (m_cfg.HtmlPath + @"\" + _cssFile)) {
					System.IO.File.Delete (m_cfg.HtmlPath + @"\" + _cssFile);
				}

				System.IO.File.Copy (m_cfg.CSSFile, m_cfg.HtmlPath + @"\" + _cssFile);
			} catch (Exception e) {
				// If file is missing then we restore to static styles
				_cssFile = "";
				FireErrorMessage ("Erroring while copying " + m_cfg.CSSFile + ": " + e.Message);
			}
		}

		// *************************** RSS Building ***************************

		private void BuildRssFeed ()
		{
			IranianExperts.RSS.RSSRoot root;
			RSSItem item;

			string thistitle, thislink, thisdesc;
			bool hassources, hasnotes;

			string fullrss = m_cfg.HtmlPath + @"\rssall.xml";

			if (System.IO.File.Exists (fullrss)) {
				System.IO.File.Delete (fullrss);
			}

			FileStream outstream = System.IO.File.Create (fullrss);
			RSSChannel root_channel = new RSSChannel (m_cfg.MainPageTitle, m_cfg.AuthorsUrl, m_cfg.RssDescription);
			root_channel.PubDate = System.DateTime.Now.ToString ();
			root_channel.Generator = "UncleGed - GEDCOM-to-HTML software ver. "
				+ System.Diagnostics.FileVersionInfo.GetVersionInfo (
				  System.Reflection.Assembly.GetExecutingAssembly ().Location
				).FileMajorPart + "." + System.Diagnostics.FileVersionInfo.GetVersionInfo (
				  System.Reflection.Assembly.GetExecutingAssembly ().Location
				).FileMinorPart.ToString ("00");
			root_channel.WebMaster = m_cfg.AuthorsEmail;
			root_channel.Copyright = "Copyright &copy; " + System.DateTime.Now.Year.ToString () + "&nbsp;" + m_cfg.AuthorsName;
			root =
				new RSSRoot (root_channel, outstream);

			thistitle = "";
			thislink = "";
			thisdesc = "";

			hassources = false;
			hasnotes = false;

			foreach (Individual indiv in MyIndividuals) {
				// build 1 rss item -- an RSS item is an individual on the family tree
				thistitle = string.Format (
					  "{0}, {1} ({2}-{3})",
					  indiv.Surname,
					  indiv.Forenames,
					  indiv.BirthDateText,
					  indiv.DeathDateText
					);
				thislink = m_cfg.RssRootURL + "/" + indiv.LinkPage;
				item = new RSSItem (thistitle, thislink);
				item.PubDate = indiv.LastChangeDate.ToString ();
				if (indiv.Sources.Count > 0) {
					hassources = true;
				} else {
					hassources = false;
				}
				if (indiv.Notes.Length > 0) {
					hasnotes = true;
				} else {
					hasnotes = false;
				}

				thisdesc = string.Format (
					  "RIN:{0} DOB:{1} POB:{2} DOD:{3} POD:{4} SRCS:{5} NTS:{6}",
					  indiv.ID,
					  indiv.BirthDateText,
					  indiv.BirthPlace,
					  indiv.DeathDateText,
					  indiv.DeathPlace,
					  hassources,
					  hasnotes
					);
				item.Description = thisdesc;
				root.Items.Add (item);
			}

			IranianExperts.RSS.RSSUtilities.PublishRSS (root);

		} // END BUILD RSS


		// ******************************** Page builders ******************************** 

		private bool BuildPersonPages ()
		{
			// Create Person page for Full page breakdown of person information
			// Output filenames will be "p1.htm, p2.htm etc"

			int _pageCount = 0;
			int _recnum = 0;
			int _indTotalCount = 0;
			string _template = "";
			string _pBlock = "";
			string _oneline = "";
			string _spouse = "";
			string _tempFamily;
			string _temppid;
			string _outputFile;
			string _pageTitle = "";

			System.Text.StringBuilder sb = new System.Text.StringBuilder ();
			string cr = "\r\n";

			try {
				// *****CREATE A BLANK PAGE WITH HEADERS*****

				_template = GetPersonPageTemplate ();
				_tempFamily = _template;

				// *****DO PRE-PARSE TO SEE HOW MANY LINKS ARE NEEDED*****

				// Loop through one record at a time
				foreach (Individual indiv in MyIndividuals) {
					// Set the pagecount
					if (_recnum >= m_cfg.MaxIndPerPage || MyIndividuals.Count == _indTotalCount) {
						_pageCount += 1;
						_recnum = 0;
					}
					// Increment the record counter
					_recnum += 1;
					_indTotalCount += 1;

					// Set default page count in case there is only 1 record, ie less than 0 below
					if (_pageCount == 0) {
						_pageCount = 1;
					}
					// Get individual pid
					_temppid = indiv.ID.Replace ("@", " ").Trim ();
					// Assign the LinkPage value For later use (when building index pages)
					indiv.LinkPage = string.Format ("p{0}{1}#{2}",
									  _pageCount,
									  _pext,
									  _temppid);
				}

				// re-set counters for much bigger loop below
				_pageCount = 0;
				_recnum = 0;
				_indTotalCount = 0;
				// Loop through one record at a time
				foreach (Individual indiv in MyIndividuals) {
					// Increment the counters
					_recnum += 1;
					_indTotalCount += 1;
					_pBlock = "";

					// Set default page count in case there is only 1 record, ie less than 0 below
					if (_pageCount == 0) {
						_pageCount = 1;
					}

					_temppid = "";
					_oneline = "";

					// PERSON ID
					_temppid = indiv.ID.Replace ("@", " ").Trim ();
					_oneline = string.Format (@"<hr /><div class=""indsection"" id=""{0}"">", _temppid);
					_pBlock += _oneline + cr;

					// NAME
					if (indiv.Suffix != "") {
						_oneline = string.Format ("<h2 class=\"indname\">{0}</h2>", indiv.Forenames + " " + indiv.Surname + ", " + indiv.Suffix);
					} else {
						_oneline = string.Format ("<h2 class=\"indname\">{0}</h2>", indiv.Forenames + " " + indiv.Surname);
					}
					_pBlock += _oneline + cr;

					// GENDER AND SUMMARY DATA
					_oneline = string.Format (@"<div class=""indinfo"">{0}, #{1}",
						GetSexString (indiv.Sex), _temppid);
					if (indiv.BirthDateText != "") {
						_oneline += String.Format (", {0} {1}", _pinfoBorn, indiv.BirthDateText);
					}

					if (indiv.DeathDateText != "") {
						_oneline += String.Format (", {0} {1}", _pinfoDied, indiv.DeathDateText);
					}
					_oneline +="</div>";
					_pBlock += _oneline + cr;

					// building the start of an unordered list.
					_oneline = string.Format ("<ul class=\"bullet\">");
					_pBlock += _oneline + cr;

					// FATHER INFO
					_oneline = GetFather (indiv);
					_pBlock += _oneline + cr;

					// MOTHER INFO
					_oneline = GetMother (indiv);
					_pBlock += _oneline + cr;

					// closing the unordered list.
					_oneline = string.Format ("</ul>");
					_pBlock += _oneline + cr;



					if ((indiv.LifeEvents.Count > 0) && (!indiv.IsPrivate)) {
						// building the start of an unordered list.
						_oneline = string.Format ("<ul class=\"bullet\">");
						_pBlock += _oneline + cr;

						foreach (LifeEvent devent in indiv.LifeEvents) {
							_oneline = string.Format (@"<li><em>{0}</em>: {1} {2} {3} {4}</li>",
								devent.EventText,
								devent.EventDescription,
								devent.EventDateString,
								devent.EventPlace,
								devent.EventNote);

							_pBlock += _oneline + cr;
						}

						// closing the unordered list.
						_oneline = string.Format ("</ul>");
						_pBlock += _oneline + cr;
					}


					// closing the div for person detail
					_oneline = string.Format ("</div>");
					_pBlock += _oneline + cr;


					// ADD INDIVIDUAL DETAIL TO GENDEX FILE
					if (m_cfg.CreateGendexFile) {
						string personpage = indiv.LinkPage;
						MyGendices.Add (personpage, sf.UCase (indiv.Surname), indiv.Forenames + " /" + sf.UCase (indiv.Surname) + @"/", indiv.BirthDateText, indiv.BirthPlace, indiv.DeathDateText, indiv.DeathPlace, CreateGUIDKey ());
					}

					// Initialize temp fields
					_spouse = "";
					string _tfullname="";
					string _tlink="";
					string _tbdate="";
					string _tddate="";
					string _tDOM="";
					string _tplofm="";

					if (indiv.FamList.Count > 0) {
						_oneline = "<div class=\"familysection\">";
						_pBlock += _oneline + cr;

						_oneline = string.Format ("<h3>{0}</h3>", m_cfg.PersonPages.FamilyString);
						_pBlock += _oneline + cr;
						// CYCLE THROUGH EACH OF THE SPOUSE/FAMILY IDs

						for (int line = 0; line <= indiv.FamList.Count - 1; line++) {
							_spouse = "";
							_tlink = "";
							_tDOM = "";
							_tplofm = "";

							if (MyFamilies[indiv.FamList[line].FamId].MarriageDateText != "") {
								_tDOM = MyFamilies[indiv.FamList[line].FamId].MarriageDateText;
							}
							if (MyFamilies[indiv.FamList[line].FamId].MarriagePlace != "") {
								_tplofm = MyFamilies[indiv.FamList[line].FamId].MarriagePlace;
							}

							if (indiv.Sex == @"M") {
								_spouse = MyFamilies[indiv.FamList[line].FamId].Wife;
							} else {
								_spouse = MyFamilies[indiv.FamList[line].FamId].Husband;
							}

							if (_spouse != "?") {
								Individual _indSpouse = MyIndividuals[_spouse];
								// spouse's href link 
								_tlink = _indSpouse.LinkPage;

								_tfullname = _indSpouse.Forenames + " " + _indSpouse.Surname;

								// add spouse's birth & death dates to the link
								_tbdate = _indSpouse.BirthDateText;
								_tddate = _indSpouse.DeathDateText;

								if (!(_indSpouse.Suffix == "")) {
									_tfullname += ", " + _indSpouse.Suffix;
								}
							} else {
								_tfullname = "UNKNOWN";
							}


							// This next section formats the output based on whether
							// we know the spouse or not.
							if (_tfullname != "UNKNOWN") {
								_oneline = string.Format (@"<p><em>{0} {1} </em>: <a href=""{2}"">{3}</a> ",
									m_cfg.PersonPages.MarriageString, // label
									line + 1, // increment marriage count for this person
									_tlink, // spouse's html link page
									_tfullname // spouse's name
								);


								// marriage date and place.
								if ((_tDOM != "") && (!indiv.IsPrivate)) {
									_oneline += String.Format ("{0} {1}", _pinfoMarried, _tDOM);
									if (_tplofm != "") {
										_oneline += String.Format (" {0}", _tplofm);
									}
								}

								// date information if available.
								if (_tbdate != "") {
									_oneline += String.Format (", {0} {1}", _pinfoBorn, _tbdate);
								}

								if (_tddate != "") {
									_oneline += String.Format (", {0} {1}", _pinfoDied, _tddate);
								}

								// closing the p tag
								_oneline += "</p>";

							} else {
								_oneline = string.Format ("<p><em>{0} {1} </em>: {2}</p>",
									m_cfg.PersonPages.MarriageString, // label
									line + 1, // increment marriage count for this person
									_tfullname); // spouse's name
							}


							_pBlock += _oneline + cr;
							// CYCLE THROUGH FAMILY IDs To Find THIS CHILD Matches

							if (MyFamilies[indiv.FamList[line].FamId].HasChildren) {
								string _cname;
								_oneline = "<ol>";
								_pBlock += _oneline + cr;

								foreach (Child ch in MyChildren) {
									if (ch.FamilyID == indiv.FamList[line].FamId) {
										_cname = GetChild (ch.ChildID);

										// which will be written to the total file
										_oneline = string.Format (@"<li>{0}</li>", _cname);
										_pBlock += _oneline + cr;
									}
								}

								_oneline = @"</ol>";
								_pBlock += _oneline + cr;
							}
							// look to see if there are more IDs (marriages) to link to this person

						}// loop for each Fams
						// end of list of spouses created here
						// close the FamSection div
						_oneline = @"</div>";
						_pBlock += _oneline + cr;

					}

					if (indiv.Notes != "") {
						_oneline = string.Format ("<p><em>{0}:</em></p>", m_cfg.PersonPages.NotesString);
						_pBlock += _oneline + cr;

						foreach (Note nt in MyNotes) {
							if (nt.ID == indiv.Notes) {
								_oneline = string.Format ("<blockquote>{0}</blockquote>", nt.NoteText);
								_pBlock += _oneline + cr;
							}
						}
					}

					// ADD A PEDIGREE TABLE IF THIS IS THE PREFERRED STYLE
					_oneline = "";
					if (m_cfg.AddPedigreeToPerson) {
						_oneline = string.Format ("<h3>{0}:</h3>", m_cfg.PersonPages.PedigreeString);
						_pBlock += _oneline + cr;

						_oneline = GetPedigreeSection (indiv);
						if (_oneline != "") {
							_pBlock += _oneline + cr;
						}
					}

					// ADD SOURCES TO PERSON PAGE, IF AVAILABLE
					int ctSrcs;
					ctSrcs = indiv.Sources.Count;

					_oneline = "";

					if (ctSrcs > 0) {
						_oneline += string.Format("<div class=\"sources\">", _oneline);
						_oneline += string.Format ("<p>{0}</p>", m_cfg.PersonPages.SourcesString);
					}

					if (ctSrcs > 0) {
						_oneline += string.Format ("<ol>", _oneline);
						foreach (Source isrc in indiv.Sources) {
							try {
								_oneline += string.Format ("<li>", _oneline);

								if (m_cfg.FamFilePrefix == @"fam") {
									_oneline = _oneline + "<em><a href=\"sources" + _pext + "#" + isrc.ID + "\" target=\"" + _srcTarget + "\">" + MySources[isrc.ID].Title + "</a>, </em>" + isrc.Page;
								} else {
									_oneline = _oneline + "<em><a href=\"" + m_cfg.FamFilePrefix + "_sources" + _pext + "#" + isrc.ID + "\" target=\"" + _srcTarget + "\">" + MySources[isrc.ID].Title + "</a>, </em>" + isrc.Page;
								}

								if (isrc.Note != "") {
									_oneline += isrc.Note + "&nbsp;";
								}

								if (isrc.SourceText != "") {
									_oneline += "<em>" + isrc.SourceText + "</em>";
								}

								_oneline += string.Format ("</li>", _oneline);

							} catch (Exception e) {
								_oneline += "</li>";
								FireErrorMessage ("Error writing source " + isrc.ID + ": " + e.Message);
							}
						}

						_oneline += string.Format ("</ol>", _oneline);
						_oneline += string.Format("</div>", _oneline);
					}

					if (_oneline != "") {
						_pBlock += _oneline + cr;
					}


					_oneline = @"<p align=""center"">";

					// write the 'last updated date' line.
					if (m_cfg.PersonPages.LastUpdatedDisplay) {
						if (indiv.LastChangeDate.CompareTo (_newDate) != 0) {
							_oneline += String.Format ("{0}: {1}<br />",
								m_cfg.PersonPages.LastUpdatedString,
								indiv.LastChangeDate.ToString ("dd MMMM yyyy")
							);
						}
					}

					// write a link back to the top of the page, regardless
					_oneline += @"<a href=""#TOP"">[TOP]</a></p>";
					_pBlock += _oneline + cr;

					sb.Append (_pBlock);

					if (_recnum >= m_cfg.MaxIndPerPage || MyIndividuals.Count == _indTotalCount) {
						// ASSIGN THE PAGE TITLES
						_pageTitle = m_cfg.MainPageTitle + "-" + m_cfg.PersonPages.PageTitleString.Replace ("[N]", _pageCount.ToString ());

						_template = _template.Replace ("<%WEB_PAGE_TITLE%>", _pageTitle);

						_pageTitle = m_cfg.PersonPages.PageTitleString.Replace ("[N]", _pageCount.ToString ());
						_template = _template.Replace ("<%PAGE_TITLE%>", _pageTitle);

						// ADD THE PERSON BLOCK
						_template = _template.Replace ("<%PERSON_BLOCK%>", sb.ToString ());
						// ASSIGN THE OUTPUT FILE FROM THE TEMPLATE
						_outputFile = m_cfg.HtmlPath + @"\p" + (_pageCount).ToString () + _pext;

						using (System.IO.StreamWriter Outp = new System.IO.StreamWriter (_outputFile, false, System.Text.Encoding.UTF8)) {
							Outp.Write (_template);
							Outp.Close ();
						}

						_template = _tempFamily;
						_recnum = 0;
						sb = new System.Text.StringBuilder ();
						_pageCount += 1;
					}
				} // ends loop for the individuals
			} catch (Exception e) {
				FireStatusMessage ("Error while building person pages. Error: " + e.Message);
				return false;
			}

			// success
			return true;
		} //... end of BuildPersonPages

	} // end UGed.GedReader
} // namespace UGed
