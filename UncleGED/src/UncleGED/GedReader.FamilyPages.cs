/*
 * Generates one HTML page for every family in MyFamilies, naming each file after the family's
 * numeric ID, and along the way can append name rows to a plain-text list report, add entries to
 * MyGendices and register pages with _HtmlHelp. Each page tells the couple's story (parents,
 * birth, marriage, death) and lists the couple's children in a table, with links to the children's
 * own family pages. It then adds family events and notes, links to other marriages, events, notes
 * and sources for each spouse and for children without a family of their own, a last-update line
 * and an optional bottom menu. The individual, child, note and source collections are only read
 * here, while m_cfg.FirstFamily is updated as a side effect. The result is true when all pages are
 * written or the run is cancelled, and false after any exception, which also ends the whole run.
 */
using System;
using System.IO;
using System.Collections;
using UncleGED.Collections;

using UncleGED.Utils;
using UncleGED.Properties;


namespace UncleGED
{
	/// <summary>
	/// GEDCOM Reader Class.
	/// </summary>
	public partial class GedReader
	{
		/// <summary>
		///   Pages for each family in the GEDCOM.
		/// </summary>
		private bool BuildFamilyPages()
		{
			// strTemp, strTemp2 and strTemp3 are scratch strings, reused for child names in the
			// list report and for the "husband & wife" link text of a child's own families.
			string strTemp;
			string strTemp2;
			string strTemp3;
			string strWhosMarried;
			string strHusbandName;
			string strWifeName;
			string strFather;
			string strMother;
			string strParents;
			string strParentFile;
			string strChildKey;
			string strCfile;
			string strHisFamFile;
			string strFileName2;
			string strListReportFile;
			string strOtherMarriagesLink;

			// Despite its name this holds the number of families, not individuals; the main loop
			// runs once per family.
			int numIndividuals;
			// numRins and numStates are reused for unrelated counts: numRins counts a child's
			// family links and later included life events, numStates holds a parsed family number
			// and later a source count.
			int numRins;
			int numRows;
			int numParentFamily;
			int i;
			int j;
			int ii;
			int kk;

			DateTime dtMaxChangeDate;

			// The writer and stream for the current page are reassigned on every iteration; they
			// are declared out here so the cancel path and the catch block can close whichever
			// page is open.
			FileStream objNextFile = null;
			StreamWriter objNextFileWriter = null;
			FileStream objListReportFile = null;
			StreamWriter objListWriter = null;
			// children and fams are rebuilt for each child row and work as parallel lists: entry
			// kk of children is a raw family ID and entry kk of fams is the page file name of that
			// same family.
			ArrayList children = new ArrayList();
			ArrayList fams = new ArrayList();
			Child objParentChild;

			// Labels for the birth and death list items are fetched once and reused for every
			// spouse and child on every page.
			string strBirt = this.GetEventText( LifeEvent.EventTypes.etBirth, "", "BIRT" );

			string strDeat = this.GetEventText( LifeEvent.EventTypes.etDeath, "", "DEAT" );

			bool blDraw;
			// Records whether a horizontal rule was already written for the current section, so
			// the next block does not draw a second one; it is reset before each person's notes
			// and sources.
			bool blMaritalDataExists = false;
			bool retVal;
			int numStates;
			char chrTemp;
			ArrayList alOtherMarriages;

			try
			{
				numIndividuals = MyFamilies.Count;
				// chrTemp is concatenated around every HTML attribute value written below.
				chrTemp = '\"'; // double quote character.
				// The list report is one file for the whole run, opened before the family loop and
				// closed after it, on cancel and in the catch block.
				if (m_cfg.CreateListReport == true)
				{
					strListReportFile = m_cfg.HtmlPath + "\\list.txt";
					objListReportFile = new FileStream(strListReportFile, FileMode.Create);
					objListWriter = new StreamWriter(objListReportFile);
				}

				// With no families there is nothing to write; the list report file is still
				// created empty and closed, and the method reports success.
				if (numIndividuals == 0)
				{
					if (m_cfg.CreateListReport == true)
					{
						objListWriter.Close();
						objListReportFile.Close();
					}
					return true;
				}

				for (i = 0; i <= numIndividuals - 1; i++)
				{
					// Cancellation is checked only between families, so a page already started is
					// always finished; a cancelled run returns true, the same as a complete one.
					if (_didCancel)
					{
						if (objNextFileWriter != null)
						{
							objNextFileWriter.Close();
							objNextFile.Close();
						}
						if (m_cfg.CreateListReport == true)
						{
							objListWriter.Close();
							objListReportFile.Close();
						}

						retVal = true;
						return retVal;
					}

					// The raw family ID serves twice: it is matched against Child.FamilyID to find
					// this family's children, and it is turned into the page file number below.
					strHisFamFile = MyFamilies[i].ID;

					// dtMaxChangeDate starts at the family's own change date and is raised by the
					// spouses' and the listed children's dates, giving the newest change shown on
					// this page.
					dtMaxChangeDate = MyFamilies[i].LastChangeDate;

					// The trimmed ID goes through Convert.ToInt32, so it must reduce to a whole
					// number; otherwise a FormatException reaches the outer catch and stops all
					// remaining pages. The "000" format pads to at least three digits, so 7 gives
					// "007" and 1234 stays "1234".
					strCfile = sf.Right(strHisFamFile, sf.Len(strHisFamFile) - 2); 
					strCfile = sf.Left(strCfile, sf.Len(strCfile) - 1); 
					numStates = System.Convert.ToInt32(strCfile);
					strCfile = numStates.ToString("000");
					// FirstFamily uses zero to mean "not set yet"; the first family fills it, and
					// later families lower it whenever their number is smaller, so it holds the
					// smallest family number after the loop.
					if (m_cfg.FirstFamily == 0)
					{
						m_cfg.FirstFamily = System.Convert.ToInt32(strCfile);
					}
					if (System.Convert.ToInt32(strCfile) < m_cfg.FirstFamily)
						m_cfg.FirstFamily = System.Convert.ToInt32(strCfile);

					// strFileName2 is the bare page name used in links, the list report and Gendex
					// entries, while strCfile becomes the full path used to create the file.
					strFileName2 = m_cfg.FamFilePrefix + strCfile + _pext;

					strCfile = m_cfg.HtmlPath + "\\" + m_cfg.FamFilePrefix + strCfile + _pext;
					// Progress is reported before any writing, with the path passed through
					// Tools.LongDirFix with 32; with DoCompileHtml the full path is also added to
					// the _HtmlHelp project.
					FireStatusMessage("Building Family Page " + Tools.LongDirFix(strCfile, 32) + "...");
					if (m_cfg.DoCompileHtml == true)
						_HtmlHelp.AddFileToProject(strCfile);

					// "?" in Husband or Wife marks a missing spouse; every later use of a spouse
					// is guarded by this check or by comparing the built name with "?".
					if (MyFamilies[i].Husband != "?")
					{
						// The display name is built as forenames and surname, then ", suffix" when
						// present, then the title in front, giving title, forenames, surname,
						// suffix in that order.
						strHusbandName = MyIndividuals[MyFamilies[i].Husband].Forenames + " " + MyIndividuals[MyFamilies[i].Husband].Surname;
						if (MyIndividuals[MyFamilies[i].Husband].Suffix != "")
							strHusbandName = strHusbandName + ", " + MyIndividuals[MyFamilies[i].Husband].Suffix;
						if (MyIndividuals[MyFamilies[i].Husband].Title != "")
							strHusbandName = MyIndividuals[MyFamilies[i].Husband].Title + " " + strHusbandName;
						if (MyIndividuals[MyFamilies[i].Husband].LastChangeDate > dtMaxChangeDate)
							dtMaxChangeDate = MyIndividuals[MyFamilies[i].Husband].LastChangeDate;
					}
					else
						strHusbandName = "?";

					if (MyFamilies[i].Wife != "?")
					{
						strWifeName = MyIndividuals[MyFamilies[i].Wife].Forenames + " " + MyIndividuals[MyFamilies[i].Wife].Surname;
						if (MyIndividuals[MyFamilies[i].Wife].Suffix != "")
							strWifeName = strWifeName + ", " + MyIndividuals[MyFamilies[i].Wife].Suffix;
						if (MyIndividuals[MyFamilies[i].Wife].Title != "")
							strWifeName = MyIndividuals[MyFamilies[i].Wife].Title + " " + strWifeName;
						if (MyIndividuals[MyFamilies[i].Wife].LastChangeDate > dtMaxChangeDate)
							dtMaxChangeDate = MyIndividuals[MyFamilies[i].Wife].LastChangeDate;
					}
					else
						strWifeName = "?";

					// The page title is "husband\wife", with "?" on a side that has no spouse;
					// with DisplayMRIN the FixRin form of the family ID is appended in
					// parentheses.
					strWhosMarried = strHusbandName + "\\" + strWifeName;

					// Add the MRIN if required...

					if (m_cfg.DisplayMRIN == true)
						strWhosMarried += " (MRIN:" + FixRin( MyFamilies[i].ID) +")";

					// FileMode.Create overwrites any page already present under that name.
					objNextFile = new FileStream(strCfile, FileMode.Create);
					objNextFileWriter = new StreamWriter(objNextFile);


					// Page order from here: header, optional banner and top menu, household
					// paragraph, children table, family events and notes, other marriages, each
					// spouse's details, details of children without their own family, update line,
					// bottom menu and footer.
					this.WriteHtmlHeader(objNextFileWriter, strWhosMarried);

					// Should we draw a banner?
					if ( m_cfg.UseBanner == true)
						objNextFileWriter.WriteLine("<p align=" + chrTemp + "center" + chrTemp + "><img src=" + chrTemp + m_cfg.BannerFile + chrTemp + "></p>");

					// Should we add a menu at the top of the page?
					if (m_cfg.FamPageMenuAtTop == true)
						objNextFileWriter.Write(this.GetMenu());

					// The household paragraph holds one running sentence per spouse: bold name,
					// optional RIN, link to the parents' page, then birth, marriage and death,
					// each only when its data is present.
					objNextFileWriter.Write( "<div class=\"household\">");

					objNextFileWriter.Write("<p>");
					if (strHusbandName != "?")
					{
						objNextFileWriter.Write("<b>" + strHusbandName + "</b>");

						if (m_cfg.DisplayRIN == true)
							objNextFileWriter.Write( "&nbsp;(RIN: " + FixRin( MyIndividuals[MyFamilies[i].Husband].ID) +")");

						// Each list report line is "name,reference number,page file". It is
						// written for the husband, the wife and every child, so a person shown on
						// several pages appears on several lines.
						if (m_cfg.CreateListReport == true)
							objListWriter.WriteLine("{0},{1},{2}", strHusbandName, MyIndividuals[MyFamilies[i].Husband].ReferenceNumber, strFileName2);

						// Gendex entries take the page file, the surname in upper case and a name
						// in the form "Forenames /SURNAME/", followed by birth and death date and
						// place.
						if (m_cfg.CreateGendexFile == true)
						{
							MyGendices.Add(strFileName2, sf.UCase(MyIndividuals[MyFamilies[i].Husband].Surname),
							MyIndividuals[MyFamilies[i].Husband].Forenames + " /" + sf.UCase(MyIndividuals[MyFamilies[i].Husband].Surname) + "/",
							MyIndividuals[MyFamilies[i].Husband].BirthDateText,
							MyIndividuals[MyFamilies[i].Husband].BirthPlace,
							MyIndividuals[MyFamilies[i].Husband].DeathDateText,
							MyIndividuals[MyFamilies[i].Husband].DeathPlace,
							CreateGUIDKey()
							);
						}

						// whose son is he?
						strChildKey = MyIndividuals[MyFamilies[i].Husband].FamilyID + MyIndividuals[MyFamilies[i].Husband].ID;
						// The child record key is the individual's FamilyID followed by his own
						// ID; any exception from the MyChildren lookup is treated as "no parents
						// recorded", and the parent phrase is skipped.
						try
						{
							objParentChild = MyChildren[strChildKey];
						}
						catch
						{
							objParentChild = null;
						}

						if (objParentChild != null)
						{
							strParentFile = "";
							strParents = "";
							objNextFileWriter.Write(", son of ");
							// The parents' page name is built the same way as this page's name, so
							// the same Convert.ToInt32 rule applies to the parent family's ID.
							strParentFile = MyFamilies[objParentChild.FamilyID].ID;
							strParentFile = sf.Right(strParentFile, sf.Len(strParentFile) - 2);
							numParentFamily = System.Convert.ToInt32(sf.Left(strParentFile, sf.Len(strParentFile) - 1));
							strParentFile = numParentFamily.ToString("000");
							strParentFile = m_cfg.FamFilePrefix + strParentFile + _pext;
							if (strParentFile != "")
								objNextFileWriter.WriteLine("<a href=" + chrTemp + strParentFile + chrTemp + ">");
							// Parent names are joined as "Father and Mother" when both exist, or
							// stand alone when only one does; only forenames and surname are used,
							// with no title or suffix.
							if (MyFamilies[objParentChild.FamilyID].Husband != "?")
							{
								strFather = MyIndividuals[MyFamilies[objParentChild.FamilyID].Husband].Forenames + " " + MyIndividuals[MyFamilies[objParentChild.FamilyID].Husband].Surname;
								strParents = strFather;
								if (MyFamilies[objParentChild.FamilyID].Wife != "?")
									strParents = strFather + " and ";
							}
							if (MyFamilies[objParentChild.FamilyID].Wife != "?")
							{
								strMother = MyIndividuals[MyFamilies[objParentChild.FamilyID].Wife].Forenames + " " + MyIndividuals[MyFamilies[objParentChild.FamilyID].Wife].Surname;
								strParents += strMother;
							}
							objNextFileWriter.WriteLine(strParents);
							if (strParentFile != "")
								objNextFileWriter.WriteLine("</a>,");
						}

						// when and where was he born?
						if (MyIndividuals[MyFamilies[i].Husband].BirthDateText != "")
							objNextFileWriter.Write(" was born  " + MyIndividuals[MyFamilies[i].Husband].BirthDateText);
						if (MyIndividuals[MyFamilies[i].Husband].BirthPlace != "")
							objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Husband].BirthPlace));
						objNextFileWriter.Write(". ");

						// whom did he marry?
						if (MyFamilies[i].DidMarry && strWifeName != "?")
						{
							// The marriage sentence needs DidMarry and a wife. Date and place are
							// added only when neither spouse is private, otherwise just the wife's
							// name is given. It is written only in the husband's block, so a
							// family with no husband never gets a marriage sentence.
							objNextFileWriter.WriteLine("He married " + strWifeName);
							if (!MyIndividuals[MyFamilies[i].Husband].IsPrivate && !MyIndividuals[MyFamilies[i].Wife].IsPrivate)
							{
								if (MyFamilies[i].MarriageDateText != "")
									objNextFileWriter.Write(MyFamilies[i].MarriageDateText);
								if (MyFamilies[i].MarriagePlace != "")
									objNextFileWriter.Write(" in " + FixEstLoc(MyFamilies[i].MarriagePlace));
							}
							objNextFileWriter.Write(". ");
						}

						// did the husband die?
						if (MyIndividuals[MyFamilies[i].Husband].DeathDateText != "" || MyIndividuals[MyFamilies[i].Husband].DeathPlace != "")
						{
							// Death is written when there is a death date or a death place; with
							// only a place the sentence reads "He died  in ...".
							objNextFileWriter.Write("He died " + MyIndividuals[MyFamilies[i].Husband].DeathDateText);
							if (MyIndividuals[MyFamilies[i].Husband].DeathPlace != "")
								objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Husband].DeathPlace));
							objNextFileWriter.Write(". ");
						}
					}

					// The wife's block mirrors the husband's, apart from the marriage sentence,
					// which is told only in his block.
					if (strWifeName != "?")
					{
						objNextFileWriter.Write("<b>" + strWifeName + "</b>");

						if (m_cfg.DisplayRIN == true)
							objNextFileWriter.Write( "&nbsp;(RIN: " + FixRin( MyIndividuals[MyFamilies[i].Wife].ID) +")");

						if (m_cfg.CreateListReport == true)
							objListWriter.WriteLine("{0},{1},{2}", strWifeName, MyIndividuals[MyFamilies[i].Wife].ReferenceNumber, strFileName2);

						if (m_cfg.CreateGendexFile == true)
						{
							MyGendices.Add(strFileName2, sf.UCase(MyIndividuals[MyFamilies[i].Wife].Surname),
										MyIndividuals[MyFamilies[i].Wife].Forenames + " /" + sf.UCase(MyIndividuals[MyFamilies[i].Wife].Surname) + "/",
										MyIndividuals[MyFamilies[i].Wife].BirthDateText,
										MyIndividuals[MyFamilies[i].Wife].BirthPlace,
										MyIndividuals[MyFamilies[i].Wife].DeathDateText,
										MyIndividuals[MyFamilies[i].Wife].DeathPlace,
										CreateGUIDKey()
										);
						}

						// whose daughter is she?
						strChildKey = MyIndividuals[MyFamilies[i].Wife].FamilyID + MyIndividuals[MyFamilies[i].Wife].ID;
						// Same lookup as for the husband, keyed by the wife's FamilyID and ID; a
						// failed lookup again just leaves out the parent phrase.
						try
						{
							objParentChild = MyChildren[strChildKey];
						}
						catch
						{
							objParentChild = null;
						}

						if (objParentChild != null)
						{
							strParentFile = "";
							strParents = "";
							objNextFileWriter.Write(", daughter of ");
							strParentFile = MyFamilies[objParentChild.FamilyID].ID;
							strParentFile = sf.Right(strParentFile, sf.Len(strParentFile) - 2);
							numParentFamily = System.Convert.ToInt32(sf.Left(strParentFile, sf.Len(strParentFile) - 1));
							strParentFile = numParentFamily.ToString("000");
							strParentFile = m_cfg.FamFilePrefix + strParentFile + _pext;
							if (strParentFile != "")
								objNextFileWriter.WriteLine("<a href=" + chrTemp + strParentFile + chrTemp + ">");
							if (MyFamilies[objParentChild.FamilyID].Husband != "?")
							{
								strFather = MyIndividuals[MyFamilies[objParentChild.FamilyID].Husband].Forenames + " " + MyIndividuals[MyFamilies[objParentChild.FamilyID].Husband].Surname;
								strParents = strFather;
								if (MyFamilies[objParentChild.FamilyID].Wife != "?")
									strParents += " and ";
							}
							if (MyFamilies[objParentChild.FamilyID].Wife != "?")
							{
								strMother = MyIndividuals[MyFamilies[objParentChild.FamilyID].Wife].Forenames + " " + MyIndividuals[MyFamilies[objParentChild.FamilyID].Wife].Surname;
								strParents += strMother;
							}
							objNextFileWriter.WriteLine(strParents);
							if (strParentFile != "")
								objNextFileWriter.WriteLine("</a>,");
						}

						// when and where was she born?
						if (MyIndividuals[MyFamilies[i].Wife].BirthDateText != "")
							objNextFileWriter.Write(" was born  " + MyIndividuals[MyFamilies[i].Wife].BirthDateText);
						if (MyIndividuals[MyFamilies[i].Wife].BirthPlace != "")
							objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Wife].BirthPlace));
						objNextFileWriter.Write(". ");

						// did the wife die?
						if (MyIndividuals[MyFamilies[i].Wife].DeathDateText != "" || MyIndividuals[MyFamilies[i].Wife].DeathPlace != "")
						{
							objNextFileWriter.Write("She died " + MyIndividuals[MyFamilies[i].Wife].DeathDateText);
							if (MyIndividuals[MyFamilies[i].Wife].DeathPlace != "")
								objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Wife].DeathPlace));
							// Unlike the husband's death sentence this one ends with WriteLine, so
							// the closing paragraph tag starts on a new line.
							objNextFileWriter.WriteLine(". ");
						}
					}
					objNextFileWriter.WriteLine( "</p>");

					objNextFileWriter.Write( "</div>");

					// numRows numbers the table rows from 1 and is reset for every family.
					numRows = 0;

					// The table is written only when HasChildren is set. Rows come from a full
					// scan of MyChildren, picking records whose FamilyID equals this family's raw
					// ID, so row order follows the order of MyChildren.
					if (MyFamilies[i].HasChildren == true)
					{
						objNextFileWriter.WriteLine( "<br/>");
						objNextFileWriter.Write("Children of ");
						if (strHusbandName != "?")
						{
							objNextFileWriter.Write(strHusbandName);
							objNextFileWriter.Write(" and ");
						}
						if (strWifeName != "?")
							objNextFileWriter.Write(strWifeName);
						objNextFileWriter.WriteLine(" are:");
						objNextFileWriter.WriteLine("<br/>");

						// start a table top banner
						objNextFileWriter.Write("<div class=\"children\">");
						objNextFileWriter.WriteLine("<table border=" + chrTemp + "0" + chrTemp + " cellpadding=" + chrTemp + "7" + chrTemp + " cellspacing=" + chrTemp + "0" + chrTemp + " width=" + chrTemp + "100%" + chrTemp + ">");


						foreach (Child child in MyChildren)
						{
							if (child.FamilyID == strHisFamFile)
							{
								// Fresh lists for each child, so links from the previous child
								// cannot leak into this row.
								fams = new ArrayList();
								children = new ArrayList();
								numRins = 0;
								// Sons need HasOwnFamily and a non-empty FamList, and daughters
								// take the same steps in the next branch; a child whose Sex is
								// neither "M" nor "F" gets no family links.
								if (MyIndividuals[child.ChildID].Sex == "M" && MyIndividuals[child.ChildID].HasOwnFamily == true)
								{
									if (MyIndividuals[child.ChildID].FamList.Count > 0)
									{
										for (kk = 0; kk <= MyIndividuals[child.ChildID].FamList.Count - 1; kk++)
										{
											children.Add(MyIndividuals[child.ChildID].FamList[kk].FamId);
											fams.Add(MyIndividuals[child.ChildID].FamList[kk].FamId);
											// Each FamId becomes a page name by the same trim,
											// Convert.ToInt32 and "000" steps used for page names
											// above, then gets the prefix and the extension.
											fams[numRins] = sf.Right(fams[numRins].ToString(), sf.Len(fams[numRins].ToString()) - 2);
											fams[numRins] = sf.Left(fams[numRins].ToString(), sf.Len(fams[numRins].ToString()) - 1);
											fams[numRins] = System.Convert.ToInt32(fams[numRins]).ToString("000");
											fams[numRins] = m_cfg.FamFilePrefix + fams[numRins] + _pext;
											numRins++;
										}
									}
								}
								if (MyIndividuals[child.ChildID].Sex == "F")
								{
									if (MyIndividuals[child.ChildID].HasOwnFamily == true)
									{
										if (MyIndividuals[child.ChildID].FamList.Count > 0)
										{
											for (kk = 0; kk <= MyIndividuals[child.ChildID].FamList.Count - 1; kk++)
											{
												children.Add(MyIndividuals[child.ChildID].FamList[kk].FamId);
												fams.Add(MyIndividuals[child.ChildID].FamList[kk].FamId);
												fams[numRins] = sf.Right(fams[numRins].ToString(), sf.Len(fams[numRins].ToString()) - 2);
												fams[numRins] = sf.Left(fams[numRins].ToString(), sf.Len(fams[numRins].ToString()) - 1);
												fams[numRins] = System.Convert.ToInt32(fams[numRins]).ToString("000");
												fams[numRins] = m_cfg.FamFilePrefix + fams[numRins] + _pext;
												numRins++;
											}
										}
									}
								}
								// Each row has two cells: the numbered name with optional RIN and
								// ", b. date" at 66% width, and links to the child's own families
								// at 33%.
								numRows += 1;
								objNextFileWriter.WriteLine("<tr>");

								// write first column now..
								objNextFileWriter.WriteLine("<td valign=" + chrTemp + "top" + chrTemp + " width=" + chrTemp + "66%" + chrTemp + ">");
								objNextFileWriter.Write(sf.Trim(numRows.ToString()) + ". " + MyIndividuals[child.ChildID].Forenames + " " + MyIndividuals[child.ChildID].Surname);
								if (m_cfg.DisplayRIN == true)
									objNextFileWriter.Write("&nbsp;(RIN: " + FixRin(MyIndividuals[child.ChildID].ID) + ")");

								if (m_cfg.CreateListReport == true)
								{
									strTemp = MyIndividuals[child.ChildID].Forenames + " " + MyIndividuals[child.ChildID].Surname;
                                   	objListWriter.WriteLine("{0},{1},{2}", strTemp, MyIndividuals[child.ChildID].ReferenceNumber, strFileName2);
								}

								// Only children listed in this table raise dtMaxChangeDate, so
								// when HasChildren is false their change dates are not counted.
								if (MyIndividuals[child.ChildID].LastChangeDate > dtMaxChangeDate)
									dtMaxChangeDate = MyIndividuals[child.ChildID].LastChangeDate;

								if (m_cfg.CreateGendexFile == true)
								{
									MyGendices.Add(strFileName2, sf.UCase(MyIndividuals[child.ChildID].Surname),
									MyIndividuals[child.ChildID].Forenames + " /" + sf.UCase(MyIndividuals[child.ChildID].Surname) + "/",
									MyIndividuals[child.ChildID].BirthDateText,
									MyIndividuals[child.ChildID].BirthPlace,
									MyIndividuals[child.ChildID].DeathDateText,
									MyIndividuals[child.ChildID].DeathPlace,
									CreateGUIDKey()
									);
								}

								if (MyIndividuals[child.ChildID].BirthDateText != "")
									objNextFileWriter.WriteLine(", b. " + MyIndividuals[child.ChildID].BirthDateText);

								objNextFileWriter.WriteLine("</td>");
								objNextFileWriter.WriteLine("<td valign=" + chrTemp + "top" + chrTemp + " width=" + chrTemp + "33%" + chrTemp + ">");
								objNextFileWriter.WriteLine("<font size=\"2\"><em>");

								if (numRins > 0)
								{
									for (kk = 0; kk <= numRins - 1; kk++)
									{
										// The first link gets "See " and later ones " OR ", so two
										// families read "See A & B OR C & D", each label being
										// "husband & wife" with suffixes but no titles.
										if (kk == 0)
											objNextFileWriter.WriteLine("See ");
										else
											objNextFileWriter.WriteLine(" OR ");
										objNextFileWriter.WriteLine("<a href=" + chrTemp + fams[kk].ToString() + chrTemp + ">");
										// children[kk] is a raw family ID and indexes MyFamilies
										// directly, whereas fams[kk] holds only the file name used
										// in the href.
										if (MyFamilies[children[kk].ToString()].Husband != "?")
										{
											strTemp = MyIndividuals[MyFamilies[children[kk].ToString()].Husband].Forenames + " " + MyIndividuals[MyFamilies[children[kk].ToString()].Husband].Surname;
											if (MyIndividuals[MyFamilies[children[kk].ToString()].Husband].Suffix != "")
												strTemp = strTemp + ", " + MyIndividuals[MyFamilies[children[kk].ToString()].Husband].Suffix;
										}
										else
											strTemp = "?";
										if (MyFamilies[children[kk].ToString()].Wife != "?")
										{
											strTemp2 = MyIndividuals[MyFamilies[children[kk].ToString()].Wife].Forenames + " " + MyIndividuals[MyFamilies[children[kk].ToString()].Wife].Surname;
											if (MyIndividuals[MyFamilies[children[kk].ToString()].Wife].Suffix != "")
												strTemp2 = strTemp2 + ", " + MyIndividuals[MyFamilies[children[kk].ToString()].Wife].Suffix;
										}
										else
											strTemp2 = "?";
										strTemp3 = strTemp + " &amp; " + strTemp2;
										objNextFileWriter.WriteLine(strTemp3);
										objNextFileWriter.WriteLine("</a>");
									}
								}

								objNextFileWriter.WriteLine("</em></font>");
								objNextFileWriter.WriteLine("</td>");
								objNextFileWriter.WriteLine("</tr>");
							}
						}

						// close the table
						objNextFileWriter.WriteLine("</table>");
						objNextFileWriter.Write("</div>");
					}

					// numRins now holds the count of the family's included life events.
					numRins = MyFamilies[i].LifeEvents.IncludedCount;

					// Family events and notes are hidden when either spouse's BirthDateText equals
					// this.Privacy, which this method treats throughout as the marker of a private
					// person.
					if (numRins > 0 || MyFamilies[i].Notes != "")
					{
						blDraw = true;
						if (MyFamilies[i].Husband != "?")
						{
							if (MyIndividuals[MyFamilies[i].Husband].BirthDateText == this.Privacy)
								blDraw = false;
						}

						if (MyFamilies[i].Wife != "?")
						{
							if (MyIndividuals[MyFamilies[i].Wife].BirthDateText == this.Privacy)
								blDraw = false;
						}

						if (blDraw)
						{
							objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
							blMaritalDataExists = true;
							if (numRins > 0)
							{
								objNextFileWriter.Write("<div class=\"event\">");
								objNextFileWriter.WriteLine("<p><em>Marriage/Union Events for " + strHusbandName + "\\" + strWifeName + ":</em></p>");
								objNextFileWriter.WriteLine("<ul>");
								// Events whose trimmed EventText is "!" are skipped; the place is
								// printed only when it is not empty and differs from EventText.
								foreach (LifeEvent marLifeEvent in MyFamilies[i].LifeEvents)
								{
									if (marLifeEvent.EventText.Trim() != "!")
									{
										objNextFileWriter.WriteLine("<li>");
										objNextFileWriter.WriteLine(marLifeEvent.EventText + ": ");

										if ( marLifeEvent.EventDescription.Length > 0 )
											objNextFileWriter.WriteLine(marLifeEvent.EventDescription + "&nbsp;");

										if ( marLifeEvent.EventDateString.Length > 0 )
											objNextFileWriter.WriteLine(marLifeEvent.EventDateString + "&nbsp;");

										if ( marLifeEvent.EventPlace != marLifeEvent.EventText && marLifeEvent.EventPlace.Length > 0 )
											objNextFileWriter.WriteLine(marLifeEvent.EventPlace + "&nbsp;");

										if ( marLifeEvent.EventNote.Length > 0 )
											objNextFileWriter.WriteLine(marLifeEvent.EventNote);

										objNextFileWriter.WriteLine("</li>");
									}
								}
								objNextFileWriter.WriteLine("</ul>");
								objNextFileWriter.Write("</div>");
							}

							// Notes holds a note ID, and every entry in MyNotes with that ID is
							// written, so a repeated ID prints several paragraphs; with
							// ExcludeNotes set the heading and the notes are both left out.
							if ( MyFamilies[i].Notes != "" && !m_cfg.ExcludeNotes )
							{
								objNextFileWriter.WriteLine("<p><em>Marriage Notes for " + strHusbandName + "\\" + strWifeName + ":</em></p>");
                                objNextFileWriter.Write("<div class=\"notes\">");
								foreach (Note aNote in MyNotes)
								{
									if (aNote.ID == MyFamilies[i].Notes)
										objNextFileWriter.WriteLine("<p>" + aNote.NoteText + "</p>");
								}
								objNextFileWriter.Write("</div>");
							}
						}
					}

					// OTHER MARRIAGES HERE...
					ii = 0;
					// Each spouse's other families, excluding the current one, are listed as links
					// built by GetOtherLink; a rule is drawn first only if the family events block
					// did not already draw one.
					if (MyFamilies[i].Husband != "?")
					{
						alOtherMarriages = this.GetOtherMarriages(MyFamilies[i].Husband, MyFamilies[i].ID);
						if (alOtherMarriages.Count != 0)
						{
							// ii is the last index, so the loop below covers every entry from 0 to
							// Count - 1.
							ii = alOtherMarriages.Count - 1;
							if (!blMaritalDataExists)
								objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
							objNextFileWriter.Write("<div class=\"othermarriages\">");
							objNextFileWriter.WriteLine("<p><em>Other Marriages/Unions for " + strHusbandName + ":</em><br/>");
							for (j = 0; j <= ii; j++)
							{
								strOtherMarriagesLink = this.GetOtherLink(alOtherMarriages[j].ToString(), j, false);
								objNextFileWriter.WriteLine(strOtherMarriagesLink);
							}
							objNextFileWriter.WriteLine("</p>");
							objNextFileWriter.Write("</div>");
						}
					}

					ii = 0;
					if (MyFamilies[i].Wife != "?")
					{
						alOtherMarriages = this.GetOtherMarriages(MyFamilies[i].Wife, MyFamilies[i].ID);
						if (alOtherMarriages.Count != 0)
						{
							ii = alOtherMarriages.Count - 1;
							if (blMaritalDataExists == false)
								objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
							objNextFileWriter.Write("<div class=\"othermarriages\">");
							objNextFileWriter.WriteLine("<p><em>Other Marriages/Unions for " + strWifeName + ":</em><br/>");
							for (j = 0; j <= ii; j++)
							{
								strOtherMarriagesLink = this.GetOtherLink(alOtherMarriages[j].ToString(), j, false);
								objNextFileWriter.WriteLine(strOtherMarriagesLink);
							}
							objNextFileWriter.WriteLine("</p>");
							objNextFileWriter.Write("</div>");
						}
					}

					// Reset here so that each person's sources section decides its rule from that
					// person's own notes block.
					blMaritalDataExists = false;

					if (strHusbandName != "?")
					{
						// The husband's details open with a rule and a "Notes for" heading when he
						// has included events or notes and is not private; the flag set there
						// stops his sources block from drawing a second rule.
						numRins = MyIndividuals[MyFamilies[i].Husband].LifeEvents.IncludedCount;

						blMaritalDataExists = false;

						if (numRins > 0 || MyIndividuals[MyFamilies[i].Husband].Notes != "")
						{
							if (MyIndividuals[MyFamilies[i].Husband].BirthDateText != this.Privacy)
							{
								objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
								blMaritalDataExists = true;
								objNextFileWriter.Write("<div class=\"events\">");
								objNextFileWriter.WriteLine("<p><em>Notes for " + strHusbandName + ":</em></p>");
							}
						}

						// Alias, event list and notes are each hidden for a private person by the
						// same this.Privacy comparison.
						if (MyIndividuals[MyFamilies[i].Husband].AliasName != "" && MyIndividuals[MyFamilies[i].Husband].BirthDateText != this.Privacy)
						    objNextFileWriter.WriteLine("Also known as: " + MyIndividuals[MyFamilies[i].Husband].AliasName);

                        if (numRins > 0 && MyIndividuals[MyFamilies[i].Husband].BirthDateText != this.Privacy)
						{
							// add the un-numbered list that will now contain all born and died events plus others listed in GEDCOM
							objNextFileWriter.WriteLine("<ul>");

							// Birth and death come first, from the individual's own fields and
							// with the strBirt and strDeat labels; birth and death entries in
							// LifeEvents are skipped in the loop below, so they are not listed
							// twice.
							if (MyIndividuals[MyFamilies[i].Husband].BirthDateText != "" || MyIndividuals[MyFamilies[i].Husband].BirthPlace != "")
							{
								objNextFileWriter.Write("<li>" + strBirt + ": " + MyIndividuals[MyFamilies[i].Husband].BirthDateText);
								if (MyIndividuals[MyFamilies[i].Husband].BirthPlace != "")
								{
									objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Husband].BirthPlace));
								}
								objNextFileWriter.WriteLine(". </li>");
							}
							if (MyIndividuals[MyFamilies[i].Husband].DeathDateText != "" || MyIndividuals[MyFamilies[i].Husband].DeathPlace != "")
							{
								objNextFileWriter.Write("<li>" + strDeat + ": " + MyIndividuals[MyFamilies[i].Husband].DeathDateText);
								if (MyIndividuals[MyFamilies[i].Husband].DeathPlace != "")
									objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Husband].DeathPlace));
								objNextFileWriter.WriteLine(". </li>");
							}

							// The included-event count decides whether the list opens, but this
							// loop filters only on event type and on "!" text.
							foreach (LifeEvent indLifeEvent in MyIndividuals[MyFamilies[i].Husband].LifeEvents)
							{
								if ( indLifeEvent.EventType != LifeEvent.EventTypes.etBirth &&
									indLifeEvent.EventType != LifeEvent.EventTypes.etDeath && indLifeEvent.EventText.Trim() != "!")
								{
									objNextFileWriter.WriteLine("<li>");
									objNextFileWriter.WriteLine(indLifeEvent.EventText + ": ");

									if ( indLifeEvent.EventDescription.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventDescription + "&nbsp;");

									if ( indLifeEvent.EventDateString.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventDateString + "&nbsp;");

									if ( indLifeEvent.EventPlace != indLifeEvent.EventText && indLifeEvent.EventPlace.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventPlace + "&nbsp;");

									if ( indLifeEvent.EventNote.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventNote);

									objNextFileWriter.WriteLine("</li>");
								}
							}

							// add Nationality from individual
							if (MyIndividuals[MyFamilies[i].Husband].Nationality != "")
							{
								objNextFileWriter.WriteLine("<li>");
								objNextFileWriter.WriteLine("Nationality:&nbsp;" + MyIndividuals[MyFamilies[i].Husband].Nationality);
								objNextFileWriter.WriteLine("</li>");
							}


							// close the un-numbered list
							objNextFileWriter.WriteLine("</ul>");
							objNextFileWriter.Write("</div>");
						}

						if (MyIndividuals[MyFamilies[i].Husband].Notes != "" &&
							!m_cfg.ExcludeNotes && MyIndividuals[MyFamilies[i].Husband].BirthDateText != this.Privacy)
						{
							objNextFileWriter.Write("<div class=\"notes\">");
							foreach (Note aNote in MyNotes)
							{
								if (aNote.ID == MyIndividuals[MyFamilies[i].Husband].Notes)
									objNextFileWriter.WriteLine("<p>" + aNote.NoteText + "</p>");
							}
							objNextFileWriter.Write("</div>");
						}

						// numStates now holds the husband's source count; sources are listed even
						// for a private person, because only notes, alias and events are checked
						// against this.Privacy.
						numStates = MyIndividuals[MyFamilies[i].Husband].Sources.Count;
						if (numStates > 0)
						{
							if (blMaritalDataExists == false)
								objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
							objNextFileWriter.Write("<div class=\"sources\">");
							objNextFileWriter.WriteLine("<p><em>Sources for " + strHusbandName + ":</em></p>");
						}

						if (numStates > 0)
						{
							objNextFileWriter.WriteLine("<ol>");
							foreach (Source SrcItem in MyIndividuals[MyFamilies[i].Husband].Sources)
							{
								objNextFileWriter.Write("<li>");
								// With the prefix "fam" sources link to "sources" plus the
								// extension, and with any other prefix to prefix_sources; the
								// anchor is the source ID and the title comes from MySources under
								// the same ID.
								if (m_cfg.FamFilePrefix == "fam")
									objNextFileWriter.Write("<em><a href=" + chrTemp + "sources" + _pext + "#" + SrcItem.ID + chrTemp + " target=" + chrTemp + _srcTarget + chrTemp + ">" + MySources[SrcItem.ID].Title + "</a>, </em>" + SrcItem.Page);
								else
									objNextFileWriter.Write("<em><a href=" + chrTemp + m_cfg.FamFilePrefix + "_sources" + _pext + "#" + SrcItem.ID + chrTemp + " target=" + chrTemp + _srcTarget + chrTemp + ">" + MySources[SrcItem.ID].Title + "</a>, </em>" + SrcItem.Page);
								if (SrcItem.Note != "")
									objNextFileWriter.Write(SrcItem.Note + "&nbsp;");
								if (SrcItem.SourceText != "")
									objNextFileWriter.Write("<em>" + SrcItem.SourceText + "</em>");
								objNextFileWriter.WriteLine("</li>");
							}
							objNextFileWriter.WriteLine("</ol>");
							objNextFileWriter.Write("</div>");
						}
					}

					if (strWifeName != "?")
					{
						// The wife's details follow the same rules as the husband's above, with
						// the flag reset for her own sources rule.
						numRins = MyIndividuals[MyFamilies[i].Wife].LifeEvents.IncludedCount;

						blMaritalDataExists = false;

						if (numRins > 0 || MyIndividuals[MyFamilies[i].Wife].Notes != "")
						{
							if (MyIndividuals[MyFamilies[i].Wife].BirthDateText != this.Privacy)
							{
								objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
								blMaritalDataExists = true;
								objNextFileWriter.Write("<div class=\"events\">");
								objNextFileWriter.WriteLine("<p><em>Notes for " + strWifeName + ":</em></p>");
							}
						}

						if (MyIndividuals[MyFamilies[i].Wife].AliasName != "" && MyIndividuals[MyFamilies[i].Wife].BirthDateText != this.Privacy)
						    objNextFileWriter.WriteLine("Also known as: " + MyIndividuals[MyFamilies[i].Wife].AliasName);

                        if (numRins > 0 && MyIndividuals[MyFamilies[i].Wife].BirthDateText != this.Privacy)
						{
							// add the un-numbered list that will now contain all born and died events plus others listed in GEDCOM
							objNextFileWriter.WriteLine("<ul>");

							if (MyIndividuals[MyFamilies[i].Wife].BirthDateText != "" || MyIndividuals[MyFamilies[i].Wife].BirthPlace != "")
							{
								objNextFileWriter.Write("<li>" + strBirt + ": " + MyIndividuals[MyFamilies[i].Wife].BirthDateText);
								if (MyIndividuals[MyFamilies[i].Wife].BirthPlace != "")
								{
									objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Wife].BirthPlace));
								}
								objNextFileWriter.WriteLine(". </li>");
							}
							if (MyIndividuals[MyFamilies[i].Wife].DeathDateText != "" || MyIndividuals[MyFamilies[i].Wife].DeathPlace != "")
							{
								objNextFileWriter.Write( "<li>" + strDeat + ": " + MyIndividuals[MyFamilies[i].Wife].DeathDateText);
								if (MyIndividuals[MyFamilies[i].Wife].DeathPlace != "")
									objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[MyFamilies[i].Wife].DeathPlace));
								objNextFileWriter.WriteLine(". </li>");
							}

							foreach (LifeEvent indLifeEvent in MyIndividuals[MyFamilies[i].Wife].LifeEvents)
							{
								if ( indLifeEvent.EventType != LifeEvent.EventTypes.etBirth &&
									indLifeEvent.EventType != LifeEvent.EventTypes.etDeath && indLifeEvent.EventText.Trim() != "!")
								{
									objNextFileWriter.WriteLine("<li>");
									objNextFileWriter.WriteLine(indLifeEvent.EventText + ": ");

									if ( indLifeEvent.EventDescription.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventDescription + "&nbsp;");

									if ( indLifeEvent.EventDateString.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventDateString + "&nbsp;");

									if ( indLifeEvent.EventPlace != indLifeEvent.EventText && indLifeEvent.EventPlace.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventPlace + "&nbsp;");

									if ( indLifeEvent.EventNote.Length > 0 )
										objNextFileWriter.WriteLine(indLifeEvent.EventNote);

									objNextFileWriter.WriteLine("</li>");
								}
							}

							// add Nationality from individual
							if (MyIndividuals[MyFamilies[i].Wife].Nationality != "")
							{
								objNextFileWriter.WriteLine("<li>");
								objNextFileWriter.WriteLine("Nationality:&nbsp;" + MyIndividuals[MyFamilies[i].Wife].Nationality);
								objNextFileWriter.WriteLine("</li>");
							}

							// close the un-numbered list
							objNextFileWriter.WriteLine("</ul>");
							objNextFileWriter.Write("</div>");
						}

						if (MyIndividuals[MyFamilies[i].Wife].Notes != "" &&
							!m_cfg.ExcludeNotes && MyIndividuals[MyFamilies[i].Wife].BirthDateText != this.Privacy)
						{
							objNextFileWriter.Write("<div class=\"notes\">");
							foreach (Note aNote in MyNotes)
							{
								if (aNote.ID == MyIndividuals[MyFamilies[i].Wife].Notes)
									objNextFileWriter.WriteLine("<p>" + aNote.NoteText + "</p>");
							}
							objNextFileWriter.Write("</div>");
						}

						numStates = MyIndividuals[MyFamilies[i].Wife].Sources.Count;
						if (numStates > 0)
						{
							if (blMaritalDataExists == false)
								objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
							objNextFileWriter.Write("<div class=\"sources\">");
							objNextFileWriter.WriteLine("<p><em>Sources for " + strWifeName + ":</em></p>");
						}

						if (numStates > 0)
						{
							objNextFileWriter.WriteLine("<ol>");
							foreach (Source SrcItem in MyIndividuals[MyFamilies[i].Wife].Sources)
							{
								objNextFileWriter.Write("<li>");
								if (m_cfg.FamFilePrefix == "fam")
									objNextFileWriter.Write("<em><a href=" + chrTemp + "sources" + _pext + "#" + SrcItem.ID + chrTemp + " target=" + chrTemp + _srcTarget + chrTemp + ">" + MySources[SrcItem.ID].Title + "</a>, </em>" + SrcItem.Page);
								else
									objNextFileWriter.Write("<em><a href=" + chrTemp + m_cfg.FamFilePrefix + "_sources" + _pext + "#" + SrcItem.ID + chrTemp + " target=" + chrTemp + _srcTarget + chrTemp + ">" + MySources[SrcItem.ID].Title + "</a>, </em>" + SrcItem.Page);
								if (SrcItem.Note != "")
									objNextFileWriter.Write(SrcItem.Note + "&nbsp;");
								if (SrcItem.SourceText != "")
									objNextFileWriter.Write("<em>" + SrcItem.SourceText + "</em>");
								objNextFileWriter.WriteLine("</li>");
							}
							objNextFileWriter.WriteLine("</ol>");
							objNextFileWriter.Write("</div>");
						}
					}

					// A second scan of MyChildren adds full details only for this family's
					// children who have no family of their own; the others get only the link in
					// the table above.
					foreach (Child child in MyChildren)
					{
						if (child.FamilyID == strHisFamFile)
						{
							if (MyIndividuals[child.ChildID].HasOwnFamily == false)
							{
								numRins = MyIndividuals[child.ChildID].LifeEvents.IncludedCount;
								// blDraw is switched on by included events, notes or a birth date,
								// and a private birth date switches it off last, so privacy always
								// wins.
								blDraw = false;

								if (numRins > 0)
									blDraw = true;
								if (MyIndividuals[child.ChildID].Notes != "")
									blDraw = true;
								if (MyIndividuals[child.ChildID].BirthDateText != "")
									blDraw = true;
								if (MyIndividuals[child.ChildID].BirthDateText == this.Privacy)
									blDraw = false;

								blMaritalDataExists = false;
								if (blDraw == true)
								{
									objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
									blMaritalDataExists = true;
									objNextFileWriter.Write("<div class=\"events\">");
									// A child without a family of their own gets a heading here on
									// the parents' page, followed by alias, birth, death, other
									// events and nationality.
									objNextFileWriter.WriteLine("<p><em>Notes for " + MyIndividuals[child.ChildID].Forenames + " " + MyIndividuals[child.ChildID].Surname + ":</em></p>");

						            if (MyIndividuals[child.ChildID].AliasName != "" && MyIndividuals[child.ChildID].BirthDateText != this.Privacy)
						                objNextFileWriter.WriteLine("Also known as: " + MyIndividuals[child.ChildID].AliasName);

							        // add the un-numbered list that will now contain all born and died events plus others listed in GEDCOM
									objNextFileWriter.WriteLine("<ul>");

									if (MyIndividuals[child.ChildID].BirthDateText != "" || MyIndividuals[child.ChildID].BirthPlace != "")
									{
										objNextFileWriter.Write("<li>" + strBirt + ": " + MyIndividuals[child.ChildID].BirthDateText);
										if (MyIndividuals[child.ChildID].BirthPlace != "")
										{
											objNextFileWriter.Write(" in " + FixEstLoc(MyIndividuals[child.ChildID].BirthPlace));
										}
										objNextFileWriter.WriteLine(". </li>");
									}
									if (MyIndividuals[child.ChildID].DeathDateText != "" || MyIndividuals[child.ChildID].DeathPlace != "")
									{
										objNextFileWriter.Write("<li>" + strDeat + ": " + MyIndividuals[child.ChildID].DeathDateText);
										if (MyIndividuals[child.ChildID].DeathPlace != "")
											objNextFileWriter.WriteLine(" in " + FixEstLoc(MyIndividuals[child.ChildID].DeathPlace));
										objNextFileWriter.WriteLine(". </li>");
									}

									// The other-events loop sits inside the details block, so
									// birth and death still appear when the child has no other
									// included events.
									if (numRins > 0 && MyIndividuals[child.ChildID].BirthDateText != this.Privacy)
									{
										foreach (LifeEvent indLifeEvent in MyIndividuals[child.ChildID].LifeEvents)
										{
											if ( indLifeEvent.EventType != LifeEvent.EventTypes.etBirth &&
												indLifeEvent.EventType != LifeEvent.EventTypes.etDeath && indLifeEvent.EventText.Trim() != "!")
											{
												objNextFileWriter.WriteLine("<li>");
												objNextFileWriter.WriteLine(indLifeEvent.EventText + ": ");

												if ( indLifeEvent.EventDescription.Length > 0 )
													objNextFileWriter.WriteLine(indLifeEvent.EventDescription + "&nbsp;");

												if ( indLifeEvent.EventDateString.Length > 0 )
													objNextFileWriter.WriteLine(indLifeEvent.EventDateString + "&nbsp;");

												if ( indLifeEvent.EventPlace != indLifeEvent.EventText && indLifeEvent.EventPlace.Length > 0 )
													objNextFileWriter.WriteLine(indLifeEvent.EventPlace + "&nbsp;");

												if ( indLifeEvent.EventNote.Length > 0 )
													objNextFileWriter.WriteLine(indLifeEvent.EventNote);

												objNextFileWriter.WriteLine("</li>");
											}
										}
										// add Nationality from individual
										if (MyIndividuals[child.ChildID].Nationality != "")
										{
											objNextFileWriter.WriteLine("<li>");
											objNextFileWriter.WriteLine("Nationality:&nbsp;" + MyIndividuals[child.ChildID].Nationality);
											objNextFileWriter.WriteLine("</li>");
										}
									}
									// close the unordered list
									objNextFileWriter.WriteLine("</ul>");
									objNextFileWriter.Write("</div>");
								}

								// Notes and sources sit outside the blDraw block: notes keep their
								// own privacy check, while sources are listed whenever the child
								// has any.
								if (MyIndividuals[child.ChildID].Notes != "" && !m_cfg.ExcludeNotes && MyIndividuals[child.ChildID].BirthDateText != this.Privacy)
								{
									objNextFileWriter.Write("<div class=\"notes\">");
									foreach (Note aNote in MyNotes)
									{
										if (aNote.ID == MyIndividuals[child.ChildID].Notes)
											objNextFileWriter.WriteLine("<p>" + aNote.NoteText + "</p>");
									}
									objNextFileWriter.Write("</div>");
								}

								numStates = MyIndividuals[child.ChildID].Sources.Count;
								if (numStates > 0)
								{
									if (blMaritalDataExists == false)
										objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
									objNextFileWriter.Write("<div class=\"sources\">");
									objNextFileWriter.WriteLine("<p><em>Sources for " + MyIndividuals[child.ChildID].Forenames + " " + MyIndividuals[child.ChildID].Surname + ":</em></p>");
								}
								if (numStates > 0)
								{
									objNextFileWriter.WriteLine("<ol>");
									foreach (Source SrcItem in MyIndividuals[child.ChildID].Sources)
									{
										objNextFileWriter.Write("<li>");
										if (m_cfg.FamFilePrefix == "fam")
											objNextFileWriter.Write("<em><a href=" + chrTemp + "sources" + _pext + "#" + SrcItem.ID + chrTemp + " target=" + chrTemp + _srcTarget + chrTemp + ">" + MySources[SrcItem.ID].Title + "</a>, </em>" + SrcItem.Page);
										else
											objNextFileWriter.Write("<em><a href=" + chrTemp + m_cfg.FamFilePrefix + "_sources" + _pext + "#" + SrcItem.ID + chrTemp + " target=" + chrTemp + _srcTarget + chrTemp + ">" + MySources[SrcItem.ID].Title + "</a>, </em>" + SrcItem.Page);
										if (SrcItem.Note != "")
											objNextFileWriter.Write(SrcItem.Note + "&nbsp;");
										if (SrcItem.SourceText != "")
											objNextFileWriter.Write("<em>" + SrcItem.SourceText + "</em>");
										objNextFileWriter.WriteLine("</li>");
									}
									objNextFileWriter.WriteLine("</ol>");
									objNextFileWriter.Write("</div>");
								}
							}
						}
					}

					// The update line appears only when MostRecentOnPage is set and the newest
					// date is later than DateTime.FromOADate(0), so a change date at or before
					// that base date never prints; the format gives a two-digit day, the full
					// month name and a four-digit year.
					if (dtMaxChangeDate > DateTime.FromOADate(0) && m_cfg.MostRecentOnPage == true)
					{
						objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
						objNextFileWriter.Write("<div class=\"update\">");
						objNextFileWriter.WriteLine("<p><center><em>The most recent update of information contained on this page was on:</em>&nbsp;" + dtMaxChangeDate.ToString("dd MMMM yyyy") + "</p>");
						objNextFileWriter.Write("</div>");
					}

					// WRITE NAVIGATION BAR AGAIN HERE?
					if (m_cfg.FamPageMenuAtTop == false)
					{
						// The bottom menu takes the place of the top one: it is written only when
						// FamPageMenuAtTop is false, with links to the individual index, the
						// surnames page and the table of contents, named with the same "fam"
						// prefix rule as the sources link.
						objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
						objNextFileWriter.Write("<div class=\"menu\">");
						objNextFileWriter.WriteLine("<p style=\"text-align: center;\"><em>");
						if (m_cfg.FamFilePrefix == "fam")
							objNextFileWriter.WriteLine("<a href=" + chrTemp + "ind_idx" + _pext + chrTemp + ">");
						else
							objNextFileWriter.WriteLine("<a href=" + chrTemp + m_cfg.FamFilePrefix + "_ind_idx" + _pext + chrTemp + ">");
						objNextFileWriter.WriteLine("Index");
						objNextFileWriter.WriteLine("</a>");
						objNextFileWriter.WriteLine("</em><br/>");

						if (m_cfg.FamFilePrefix == "fam")
							objNextFileWriter.WriteLine("<a href=" + chrTemp + "surnames" + _pext + chrTemp + ">");
						else
							objNextFileWriter.WriteLine("<a href=" + chrTemp + m_cfg.FamFilePrefix + "_surnames" + _pext + chrTemp + ">");
						objNextFileWriter.WriteLine("Surnames");
						objNextFileWriter.WriteLine("</a>");
						objNextFileWriter.WriteLine("</em><br/>");

						// With HomeEqualsHomePage the contents link points to m_cfg.AuthorsUrl
						// instead of the local index page.
						if (!m_cfg.HomeEqualsHomePage)
							objNextFileWriter.WriteLine("<a href=" + chrTemp + "index" + _pext + chrTemp + ">");
						else
							objNextFileWriter.WriteLine("<a href=" + chrTemp + m_cfg.AuthorsUrl + chrTemp + ">");
						objNextFileWriter.WriteLine("Table Of Contents");
						objNextFileWriter.WriteLine("</a>");
						objNextFileWriter.WriteLine("</em></p>");
						objNextFileWriter.Write("</div>");
						objNextFileWriter.WriteLine("<hr size=\"1\" noshade=\"noshade\"/>");
					}

					// The footer goes in before the writer and stream are closed; closing the
					// writer flushes the buffered text into the file.
					this.WriteHtmlFooter(objNextFileWriter);

					objNextFileWriter.Close();
					objNextFile.Close();
				}

				// Reaching this point means every page was written, so the list report is closed
				// and success returned.
				if (m_cfg.CreateListReport == true)
				{
					objListWriter.Close();
					objListReportFile.Close();
				}

				retVal = true;
				return retVal;
			}
			catch (System.Exception ex)
			{
				// Any exception on any page stops the whole run; the exception text goes to
				// FireStatusMessage before the open files are closed.
				FireStatusMessage("The following error occured in BuildFamilyPages while processing the GEDCOM file:" + "\n" + "\r" + "Error: " + ex.ToString());
				// Closing is wrapped in its own try, so a failure while closing still ends in a
				// false result rather than an exception leaving the method.
				try
				{
					if (objNextFileWriter != null)
					{
						objNextFileWriter.Close();
						objNextFile.Close();
					}
					if (m_cfg.CreateListReport == true)
					{
						objListWriter.Close();
						objListReportFile.Close();
					}

					retVal = false;
					return retVal;
				}
				catch
				{
					retVal = false;
					return retVal;
				}
			}
		}
	}
}
