/*
 * Writes one HTML page for each family in MyFamilies, named from the family's numeric ID. It can
 * also write a comma-separated list.txt and add Gendex entries to MyGendices. For each family,
 * BuildFamilyPages looks up husband and wife in MyIndividuals, finds each spouse's parent family
 * and the couple's children through MyChildren, and writes the sections in a fixed order:
 * household summary, children table, marriage events and notes, other marriages, each spouse's
 * notes and sources, childless children's details, last change date, and bottom menu. Privacy
 * hides events and notes but never names. It returns true on completion or cancellation and false
 * after any exception.
 */
using System;
using System.IO;
using System.Web;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Collections;
using UncleGED.Collections;
namespace UGed
{
	public partial class GedReader	{

		//////////////////////////////////////////////////////////
		//	METHODS 
		//////////////////////////////////////////////////////////

		private bool BuildFamilyPages()
		{
			int m;
			int n;
			int o;
			// Number of families to process. The loop runs over indexes 0 to ToLastFam-1, so
			// MyFamilies must not change size during the build.
			int ToLastFam;
			// Numeric family number parsed from the ID. It is reformatted with at least three
			// digits, so 7 gives "007" and 1234 stays "1234", and this text becomes part of the
			// page file name.
			int FamNo;
			// Number of a spouse's parent family, parsed the same way as FamNo to build the link
			// back to that family's page.
			int BackFamNo;
			string j;
			string t;
			string FamNum;
			string FamPgName;
			string FamFilePath;
			string HusbandName;
			string WifesName;
			string PageTitle;
			string BackChild;
			string ParentNames;
			string abbr_names;
			string ChildKey;
			string OtherHusbandName;
			string OtherWifesName;
			string fn;
			bool DidBuild;
			bool ThereAreChildren;
			bool print_header = false;
			// Latest LastChangeDate among the family, its spouses and its children. It starts from
			// the family's own stamp and only moves later; it is printed near the foot of the
			// page.
			DateTime LastStamp;
			Child ThisMan;
			// Parallel lists built for each child. famIds holds raw family IDs, used to look up
			// spouse names. fams holds the same entries turned into page file names, used as link
			// targets. The same index refers to the same family in both.
			ArrayList fams = new ArrayList();
			ArrayList famIds = new ArrayList();
			ArrayList OtherFams;
			int mycount;
			int othercount;
			int othercount2;
			// The page and list streams are declared outside the try so that the catch block can
			// close whichever ones are still open.
			FileStream FamOutStream = null;
			StreamWriter FamFile = null;
			FileStream IndexFileStream = null;
			StreamWriter IndexFile = null;
			// Double-quote character spliced around every HTML attribute value this method writes.
			char qm;
			try
			{
				// The count is taken once, before the loop starts.
				ToLastFam = MyFamilies.Count;
				qm = '"';
				// When the list report is on, list.txt is created or overwritten in HtmlPath and
				// stays open for every family. Each husband, wife and child then adds a line of
				// name, reference number and page name.
				if (m_cfg.CreateListReport)
				{
					string ListPath = m_cfg.HtmlPath+"\\list.txt";
					IndexFileStream = new FileStream(ListPath, FileMode.Create);
					IndexFile = new StreamWriter(IndexFileStream);
				}
				// With no families, the list file is closed empty and the method still reports
				// success.
				if (ToLastFam <= 0)
				{
					if (m_cfg.CreateListReport)
					{
						IndexFile.Close();
						IndexFileStream.Close();
					}
					DidBuild = true;
					return DidBuild;
				}
				for (m=0; m <= ToLastFam-1; m++)
				{
					// Cancellation is checked once per family, before the next page is opened.
					// Pages already written stay on disk, and the method returns true rather than
					// false.
					if (_didCancel)
					{
						if (FamFile != null)
						{
							FamFile.Close();
							FamOutStream.Close();
						}
						if (m_cfg.CreateListReport)
						{
							IndexFile.Close();
							IndexFileStream.Close();
						}
						DidBuild = true;
						return DidBuild;
					}
					ThereAreChildren = false;
					j = MyFamilies[m].ID;
					LastStamp = MyFamilies[m].LastChangeDate;
					// The ID goes through sf.Right with length minus two and then sf.Left with
					// length minus one. The rest must parse with Convert.ToInt32, or the exception
					// ends the whole build through the catch below.
					FamNum = sf.Right(j,sf.Len(j)-2);
					FamNum = sf.Left(FamNum,sf.Len(FamNum)-1);
					FamNo = System.Convert.ToInt32(FamNum);
					FamNum = FamNo.ToString("000");
					// FirstFamily is tracked as the lowest family number seen, with zero meaning
					// not yet set. For families numbered 5, 3 and 9 it becomes 5 and then 3. A
					// configured value of zero is therefore replaced by the first family number.
					if (m_cfg.FirstFamily == 0)
					{
						m_cfg.FirstFamily = System.Convert.ToInt32(FamNum);
					}
					if (System.Convert.ToInt32(FamNum) < m_cfg.FirstFamily)
					{
						m_cfg.FirstFamily = System.Convert.ToInt32(FamNum);
					}
					// FamPgName is the bare file name used in links, the list report and Gendex.
					// FamFilePath is the full path on disk, joined with a backslash.
					FamPgName = m_cfg.FamFilePrefix+FamNum+_pext;
					FamFilePath = m_cfg.HtmlPath+"\\"+m_cfg.FamFilePrefix+FamNum+_pext;
					FireStatusMessage("Building Family Page "+LongDirFix(FamFilePath,32)+"...");
					// When HTML Help compiling is on, each page is registered with the help
					// project as it is created.
					if (m_cfg.DoCompileHtml)
					{
						_HtmlHelp.AddFileToProject(FamFilePath);
					}
					// "?" marks a family with no husband. From here on, HusbandName == "?" is the
					// test that skips every husband section.
					if (MyFamilies[m].Husband != "?")
					{
						HusbandName = MyIndividuals[MyFamilies[m].Husband].Forenames+" "+MyIndividuals[MyFamilies[m].Husband].Surname;
						if (MyIndividuals[MyFamilies[m].Husband].Suffix != "")
						{
							HusbandName = HusbandName+", "+MyIndividuals[MyFamilies[m].Husband].Suffix;
						}
						// A spouse's later change date moves the page's last-updated stamp
						// forward.
						if (MyIndividuals[MyFamilies[m].Husband].LastChangeDate > LastStamp)
						{
							LastStamp = MyIndividuals[MyFamilies[m].Husband].LastChangeDate;
						}
					}
					else
					{
						HusbandName = "?";
					}
					if (MyFamilies[m].Wife != "?")
					{
						WifesName = MyIndividuals[MyFamilies[m].Wife].Forenames+" "+MyIndividuals[MyFamilies[m].Wife].Surname;
						if (MyIndividuals[MyFamilies[m].Wife].Suffix != "")
						{
							WifesName = WifesName+", "+MyIndividuals[MyFamilies[m].Wife].Suffix;
						}
						if (MyIndividuals[MyFamilies[m].Wife].LastChangeDate > LastStamp)
						{
							LastStamp = MyIndividuals[MyFamilies[m].Wife].LastChangeDate;
						}
					}
					else
					{
						WifesName = "?";
					}
					// Title format is "Husband\Wife", with "?" standing in for a missing spouse.
					// The MRIN is appended only when DisplayMRIN is set.
					PageTitle = HusbandName+"\\"+WifesName;
					if (m_cfg.DisplayMRIN)
					{
						PageTitle = PageTitle+" (MRIN:"+FixRin(MyFamilies[m].ID)+")";
					}

					// FileMode.Create overwrites any page left by an earlier run.
					FamOutStream =
						new System.IO.FileStream(FamFilePath, System.IO.FileMode.Create);
					FamFile = new StreamWriter(FamOutStream);
					// The header must be written first. The banner and the top menu then come
					// before the household block, which is opened here and closed after the wife's
					// summary.
					WriteHtmlHeader(FamFile,PageTitle);
					if (m_cfg.UseBanner)
						FamFile.WriteLine("<p align="+qm+"center"+qm+"><img src="+qm+m_cfg.BannerFile+qm+"></p>");
					if (m_cfg.FamPageMenuAtTop)
					{
						FamFile.Write(GetMenu()); 	
					}
					FamFile.Write("<div class="+qm+"household"+qm+"><p>");  

					//Man's details
					//=============

					if (HusbandName != "?")
					{
						FamFile.Write("<b>"+HttpUtility.HtmlEncode(HusbandName)+"</b>");

						if (m_cfg.DisplayRIN)
						{
							FamFile.Write("&nbsp;(RIN: "+FixRin(MyIndividuals[MyFamilies[m].Husband].ID)+")");
						}
						if (m_cfg.CreateListReport)
						{
							// List line format is name,reference,page. The name is the unencoded
							// forename, surname and suffix built above.
							IndexFile.WriteLine("{0},{1},{2}",HusbandName,MyIndividuals[MyFamilies[m].Husband].ReferenceNumber,FamPgName);
						}
						// Each Gendex entry pairs this page with the uppercase surname, a
						// "Forenames /SURNAME/" name, the birth and death fields, and a fresh key
						// from CreateGUIDKey.
						if (m_cfg.CreateGendexFile)
						{
							fn = FamPgName;
							MyGendices.Add(fn,
								sf.UCase(MyIndividuals[MyFamilies[m].Husband].Surname),
								MyIndividuals[MyFamilies[m].Husband].Forenames +" /"+sf.UCase(MyIndividuals[MyFamilies[m].Husband].Surname) +"/",
								MyIndividuals[MyFamilies[m].Husband].BirthDateText,
								MyIndividuals[MyFamilies[m].Husband].BirthPlace,
								MyIndividuals[MyFamilies[m].Husband].DeathDateText,
								MyIndividuals[MyFamilies[m].Husband].DeathPlace,
								CreateGUIDKey());
						}
						// MyChildren is keyed by the parent family ID followed by the individual's
						// ID, so this finds the record of the husband as a child in his parents'
						// family.
						ChildKey = MyIndividuals[MyFamilies[m].Husband].FamilyID + MyIndividuals[MyFamilies[m].Husband].ID;
						// Any exception from the lookup is treated as no parent family, so the
						// summary simply leaves out the "son of" clause.
						try
						{
							ThisMan = MyChildren[ChildKey];
						}
						catch
						{
							ThisMan = null;
						}

						if (ThisMan != null)
						{
							BackChild = "";
							ParentNames = "";
							FamFile.Write(", son of ");
							// Builds the link to the parent family's page from that family's ID,
							// using the same ID-to-number steps and file-name pattern as the
							// current page.
							BackChild = MyFamilies[ThisMan.FamilyID].ID;
							BackChild = sf.Right(BackChild,sf.Len(BackChild)-2);
							BackFamNo = System.Convert.ToInt32(sf.Left(BackChild,sf.Len(BackChild)-1));
							BackChild = BackFamNo.ToString("000");
							BackChild = m_cfg.FamFilePrefix+BackChild+_pext;
							if (BackChild != "")
							{
								FamFile.WriteLine("<a href="+qm+BackChild+qm+">");
							}
							// Parent names come out as "Father and Mother", just one of them, or
							// nothing, depending on which parents are known. The " and " is added
							// only when both are known.
							if (MyFamilies[ThisMan.FamilyID].Husband != "?")
							{
								abbr_names = HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[ThisMan.FamilyID].Husband].Forenames+" "+MyIndividuals[MyFamilies[ThisMan.FamilyID].Husband].Surname);
								ParentNames = abbr_names;
								if (MyFamilies[ThisMan.FamilyID].Wife != "?")
								{
									ParentNames = abbr_names+" and ";
								}
							}
							if (MyFamilies[ThisMan.FamilyID].Wife != "?")
							{
								t = HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[ThisMan.FamilyID].Wife].Forenames+" "+MyIndividuals[MyFamilies[ThisMan.FamilyID].Wife].Surname);
								ParentNames = ParentNames+t;
							}

							FamFile.WriteLine(ParentNames);

							if (BackChild != "")
							{
								FamFile.WriteLine("</a>,");
							}
						}
						// ThisMan is reset so the wife's lookup below cannot see a stale record.
						ThisMan = null;

						if (MyIndividuals[MyFamilies[m].Husband].BirthDateText != "")
						{
							// When sf.IsDate accepts the birth text, the value from sf.DateValue
							// is written as day, full month name and year in the current culture.
							// Otherwise the stored text is encoded and written as it stands.
							if ( sf.IsDate( MyIndividuals[MyFamilies[m].Husband].BirthDateText ) )
							{
								//it is a date, so convert it, otherwise just output the date string
								FamFile.Write(" was born  "+ sf.DateValue( MyIndividuals[MyFamilies[m].Husband].BirthDateText).ToString("dd MMMM yyyy"));
							}
							else
							{
								FamFile.Write(" was born  "+ HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Husband].BirthDateText));
							}
						}
						if (MyIndividuals[MyFamilies[m].Husband].BirthPlace != "")
						{
							FamFile.Write(" in "+FixEstLoc(HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Husband].BirthPlace)));
							FamFile.Write(". ");
						}
						else
						{
							FamFile.Write(". ");
						}
						//marriage date and place
						if (MyFamilies[m].DidMarry && WifesName != "?")
						{
							FamFile.WriteLine("He married "+HttpUtility.HtmlEncode(WifesName) );
							//display marriage details only if both people are publicly viewable
							if (!MyIndividuals[MyFamilies[m].Husband].IsPrivate && !MyIndividuals[MyFamilies[m].Wife].IsPrivate)
							{
								if  (MyFamilies[m].MarriageDateText != "")
								{
									FamFile.Write(HttpUtility.HtmlEncode(MyFamilies[m].MarriageDateText));
								}
								if  (MyFamilies[m].MarriagePlace != "")
								{
									FamFile.Write(" in "+FixEstLoc(HttpUtility.HtmlEncode(MyFamilies[m].MarriagePlace)));
								}
							}
							FamFile.Write(". ");
						}

						// A death line is written if either the date or the place is known. It
						// starts with the date text, which may be empty.
						if  (MyIndividuals[MyFamilies[m].Husband].DeathDateText != "" || MyIndividuals[MyFamilies[m].Husband].DeathPlace != "")
						{
							FamFile.Write("He died "+HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Husband].DeathDateText));
							if  (MyIndividuals[MyFamilies[m].Husband].DeathPlace != "")
							{
								FamFile.Write(" in "+FixEstLoc(HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Husband].DeathPlace)));
							}
							FamFile.Write(". ");
						}
					}

					//Wife's details
					//=============

					if (WifesName != "?")
					{
						FamFile.Write("<b>"+HttpUtility.HtmlEncode(WifesName)+"</b>");

						if (m_cfg.DisplayRIN)
						{
							FamFile.Write("&nbsp;(RIN: "+FixRin(MyIndividuals[MyFamilies[m].Wife].ID)+")");
						}
						if (m_cfg.CreateListReport)
						{
							IndexFile.WriteLine("{0},{1},{2}",WifesName,MyIndividuals[MyFamilies[m].Wife].ReferenceNumber,FamPgName);
						}
						if (m_cfg.CreateGendexFile)
						{
							fn = FamPgName;
							MyGendices.Add(fn,
								sf.UCase(MyIndividuals[MyFamilies[m].Wife].Surname),
								MyIndividuals[MyFamilies[m].Wife].Forenames +" /"+sf.UCase(MyIndividuals[MyFamilies[m].Wife].Surname) +"/",
								MyIndividuals[MyFamilies[m].Wife].BirthDateText,
								MyIndividuals[MyFamilies[m].Wife].BirthPlace,
								MyIndividuals[MyFamilies[m].Wife].DeathDateText,
								MyIndividuals[MyFamilies[m].Wife].DeathPlace,
								CreateGUIDKey());
						}
						// Same parent-family lookup as for the husband, keyed by the wife's parent
						// family ID plus her own ID.
						ChildKey = MyIndividuals[MyFamilies[m].Wife].FamilyID + MyIndividuals[MyFamilies[m].Wife].ID;
						try
						{
							ThisMan = MyChildren[ChildKey];
						}
						catch
						{
							ThisMan = null;
						}

						if (ThisMan != null)
						{
							BackChild = "";
							ParentNames = "";
							FamFile.Write(", daughter of ");
							BackChild = MyFamilies[ThisMan.FamilyID].ID;
							BackChild = sf.Right(BackChild,sf.Len(BackChild)-2);
							BackFamNo = System.Convert.ToInt32(sf.Left(BackChild,sf.Len(BackChild)-1));
							BackChild = BackFamNo.ToString("000");
							BackChild = m_cfg.FamFilePrefix+BackChild+_pext;
							if (BackChild != "")
							{
								FamFile.WriteLine("<a href="+qm+BackChild+qm+">");
							}
							if (MyFamilies[ThisMan.FamilyID].Husband != "?")
							{
								abbr_names = HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[ThisMan.FamilyID].Husband].Forenames+" "+MyIndividuals[MyFamilies[ThisMan.FamilyID].Husband].Surname);
								ParentNames = abbr_names;
								if (MyFamilies[ThisMan.FamilyID].Wife != "?")
								{
									ParentNames = ParentNames+" and ";
								}
							}
							if (MyFamilies[ThisMan.FamilyID].Wife != "?")
							{
								t = HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[ThisMan.FamilyID].Wife].Forenames+" "+MyIndividuals[MyFamilies[ThisMan.FamilyID].Wife].Surname);
								ParentNames = ParentNames+t;
							}

							FamFile.WriteLine(ParentNames);
							if (BackChild != "")
							{
								FamFile.WriteLine("</a>,");
							}
						}
						ThisMan = null;

						// The wife's birth date is written as the stored text, unlike the
						// husband's, which may be reformatted.
						if  (MyIndividuals[MyFamilies[m].Wife].BirthDateText != "")
						{
							FamFile.Write(" was born  "+ HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Wife].BirthDateText));
						}
						if  (MyIndividuals[MyFamilies[m].Wife].BirthPlace != "")
						{
							FamFile.Write(" in "+FixEstLoc(HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Wife].BirthPlace)));
						}
						FamFile.Write(". ");

						if  (MyIndividuals[MyFamilies[m].Wife].DeathDateText != "" || MyIndividuals[MyFamilies[m].Wife].DeathPlace != "")
						{
							FamFile.Write("She died "+HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Wife].DeathDateText));
							if  (MyIndividuals[MyFamilies[m].Wife].DeathPlace != "")
							{
								FamFile.Write(" in "+FixEstLoc(HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Wife].DeathPlace)));
							}
							FamFile.WriteLine(". ");
						}
					}
					//See if there are any children
					//-----------------------------

					FamFile.WriteLine("</p>");
					FamFile.Write("</div>");
					// The children table is written only when the family reports HasChildren. Its
					// rows come from scanning all of MyChildren for entries whose FamilyID equals
					// j.
					ThereAreChildren = MyFamilies[m].HasChildren;
					if (ThereAreChildren)
					{

						o = 0;
						FamFile.WriteLine("<br/>");
						FamFile.Write("Children of ");
						if (HusbandName != "?")
						{
							FamFile.Write(HttpUtility.HtmlEncode(HusbandName));
							FamFile.Write(" and ");
						}
						if (WifesName != "?")
						{
							FamFile.Write(HttpUtility.HtmlEncode(WifesName));
						}
						FamFile.WriteLine(" are:");
						FamFile.WriteLine("<br/>");
						FamFile.Write("<div class="+qm+"children"+qm+">");
						FamFile.WriteLine("<table border="+qm+"0"+qm+" cellpadding="+qm+"7"+qm+" cellspacing="+qm+"0"+qm+" width="+qm+"100%"+qm+">");
						// Rows appear in MyChildren's order and are numbered from 1 with o. Every
						// child is listed, including private ones, with name, optional RIN and
						// birth text.
						foreach(Child Currchild in MyChildren)
						{
							if ( Currchild.FamilyID == j )
							{
								fams = new ArrayList();
								famIds = new ArrayList();

								mycount= 0;
								// A child with Sex "M" or "F" who has a family of their own gets
								// one link for each entry in FamList. A child with any other Sex
								// value gets none, even if FamList has entries.
								if ( MyIndividuals[ Currchild.ChildID].Sex == "M" && MyIndividuals[ Currchild.ChildID].HasOwnFamily && MyIndividuals[ Currchild.ChildID].FamList.Count > 0 )
								{
									for (othercount= 0; othercount <= MyIndividuals[ Currchild.ChildID].FamList.Count- 1; othercount++)
									{
										famIds.Add( MyIndividuals[ Currchild.ChildID].FamList[othercount].FamId );
										fams.Add( MyIndividuals[ Currchild.ChildID].FamList[othercount].FamId );
										// Each family ID is turned into a page name in place: two
										// sf calls trim it, it is parsed to an integer, padded to
										// three digits, and wrapped in FamFilePrefix and _pext.
										// mycount moves in step with the index.
										fams[mycount] = sf.Right(fams[mycount].ToString(),sf.Len(fams[mycount].ToString())-2);
										fams[mycount] = sf.Left(fams[mycount].ToString(),sf.Len(fams[mycount].ToString())-1);
										fams[mycount] = System.Convert.ToInt32(fams[mycount]).ToString("000");
										fams[mycount] = m_cfg.FamFilePrefix+fams[mycount]+_pext;
										mycount++;
									}
								}
								if ( MyIndividuals[ Currchild.ChildID].Sex == "F" && MyIndividuals[ Currchild.ChildID].HasOwnFamily && MyIndividuals[ Currchild.ChildID].FamList.Count > 0 )
								{
									for ( othercount= 0 ; othercount <=MyIndividuals[ Currchild.ChildID].FamList.Count- 1; othercount++ )
									{
										famIds.Add(MyIndividuals[ Currchild.ChildID].FamList[othercount].FamId);
										fams.Add(MyIndividuals[ Currchild.ChildID].FamList[othercount].FamId);
										fams[mycount] = sf.Right(fams[mycount].ToString(), sf.Len(fams[mycount].ToString())-2);
										fams[mycount] = sf.Left(fams[mycount].ToString(),sf.Len(fams[mycount].ToString())-1);
										fams[mycount] = System.Convert.ToInt32(fams[mycount]).ToString("000");
										fams[mycount] = m_cfg.FamFilePrefix+fams[mycount]+_pext;
										mycount++;
									}
								}
								o++;

								FamFile.WriteLine("<tr>");
								FamFile.WriteLine("<td valign="+qm+"top"+qm+" width="+qm+"66%"+qm+">");
								FamFile.Write(sf.Trim(o.ToString())+". "+HttpUtility.HtmlEncode(MyIndividuals[Currchild.ChildID].Forenames+" "+MyIndividuals[Currchild.ChildID].Surname));
								if (m_cfg.DisplayRIN)
								{
									FamFile.Write("&nbsp;(RIN: "+FixRin(MyIndividuals[Currchild.ChildID].ID)+")");
								}
								if (m_cfg.CreateListReport)
								{
									string s = MyIndividuals[Currchild.ChildID].Forenames+" "+MyIndividuals[Currchild.ChildID].Surname;
									IndexFile.WriteLine("{0},{1},{2}",s,MyIndividuals[Currchild.ChildID].ReferenceNumber,FamPgName);
								}

								if (MyIndividuals[ Currchild.ChildID].LastChangeDate > LastStamp )
								{
									LastStamp = MyIndividuals[Currchild.ChildID].LastChangeDate;
								}
								if (m_cfg.CreateGendexFile)
								{
									fn = FamPgName;
									MyGendices.Add(fn,
										sf.UCase(MyIndividuals[Currchild.ChildID].Surname),
										MyIndividuals[Currchild.ChildID].Forenames +" /"+sf.UCase(MyIndividuals[Currchild.ChildID].Surname) +"/",
										MyIndividuals[Currchild.ChildID].BirthDateText,
										MyIndividuals[Currchild.ChildID].BirthPlace,
										MyIndividuals[Currchild.ChildID].DeathDateText,
										MyIndividuals[Currchild.ChildID].DeathPlace,
										CreateGUIDKey());
								}
								if  (MyIndividuals[Currchild.ChildID].BirthDateText != "")
								{
									FamFile.WriteLine(", b. "+HttpUtility.HtmlEncode(MyIndividuals[Currchild.ChildID].BirthDateText));
								}

								FamFile.WriteLine("</td>");
								FamFile.WriteLine("<td valign="+qm+"top"+qm+" width="+qm+"33%"+qm+">");
								FamFile.WriteLine("<font size="+qm+"2"+qm+"><em>");
								// Writes "See" before the first link and " OR " between later
								// ones, each labelled with the other family's husband and wife
								// names, using "?" for either one that is missing.
								if ( mycount > 0 )
								{
									for (othercount= 0; othercount <= mycount-1; othercount++)
									{
										if (othercount== 0)
										{
											FamFile.WriteLine("See ");
										}
										else
										{
											FamFile.WriteLine(" OR ");
										}
										FamFile.WriteLine("<a href="+qm+fams[othercount].ToString()+qm+">");
										// The raw ID in famIds, not the converted page name in
										// fams, is used to look up that family.
										if (MyFamilies[ famIds[othercount].ToString() ].Husband != "?")
										{
											OtherHusbandName = MyIndividuals[ MyFamilies[famIds[othercount].ToString()].Husband ].Forenames+" "+MyIndividuals[ MyFamilies[famIds[othercount].ToString()].Husband ].Surname;
											if (MyIndividuals[ MyFamilies[famIds[othercount].ToString()].Husband ].Suffix != "")
											{
												OtherHusbandName = OtherHusbandName+", "+MyIndividuals[ MyFamilies[famIds[othercount].ToString()].Husband ].Suffix;
											}
										}
										else
										{
											OtherHusbandName = "?";
										}
										if (MyFamilies[ famIds[othercount].ToString() ].Wife != "?")
										{
											OtherWifesName = MyIndividuals[ MyFamilies[famIds[othercount].ToString() ].Wife ].Forenames+" "+MyIndividuals[ MyFamilies[famIds[othercount].ToString() ].Wife ].Surname;
											if (MyIndividuals[ MyFamilies[famIds[othercount].ToString() ].Wife ].Suffix != "")
											{
												OtherWifesName = OtherWifesName+", "+MyIndividuals[ MyFamilies[famIds[othercount].ToString() ].Wife ].Suffix;
											}
										}
										else
										{
											OtherWifesName = "?";
										}
										fn = HttpUtility.HtmlEncode(OtherHusbandName)+" &amp; "+HttpUtility.HtmlEncode(OtherWifesName);
										FamFile.WriteLine(fn);
										FamFile.WriteLine("</a>");
									}
								}

								FamFile.WriteLine("</em></font>");
								FamFile.WriteLine("</td>");
								FamFile.WriteLine("</tr>");
							}
						}
						FamFile.WriteLine("</table>");               
						FamFile.Write("</div>");
					}

					//Marriage notes section
					//----------------------

					n = MyFamilies[m].LifeEvents.Count;
					// The marriage section appears if the family has life events or a note
					// reference. It is skipped entirely when either known spouse's BirthDateText
					// equals Privacy.
					if (n > 0 || MyFamilies[m].Notes != "")
					{
						bool ok_to_print = true;
						if (MyFamilies[m].Husband != "?" && MyIndividuals[MyFamilies[m].Husband].BirthDateText == Privacy)
						{
							ok_to_print = false;
						}
						if (MyFamilies[m].Wife != "?" && MyIndividuals[MyFamilies[m].Wife].BirthDateText == Privacy)
						{
							ok_to_print = false;
						}
						if (ok_to_print)
						{
							//display marriage life events and notes
							FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
							// Records that a rule was just drawn, so the other-marriages block
							// below does not draw a second one.
							print_header = true;
							if (n>0)
							{
								FamFile.Write("<div class="+qm+"event"+qm+">");
								FamFile.WriteLine("<p><em>Marriage/Union Events for "+HttpUtility.HtmlEncode(HusbandName+"\\"+WifesName)+":</em></p>");
								FamFile.WriteLine("<ul>");
								// Only the event date is HtmlEncoded. Event text, description,
								// place and note are written into the page as they are stored.
								foreach (LifeEvent LE in MyFamilies[m].LifeEvents)
								{
									FamFile.WriteLine("<li>");
									FamFile.WriteLine(LE.EventText+"&nbsp; ");
									FamFile.WriteLine(LE.EventDescription+"&nbsp; ");
									FamFile.WriteLine(HttpUtility.HtmlEncode(LE.EventDateString)+"&nbsp;");
									FamFile.WriteLine(LE.EventPlace+"&nbsp;");
									FamFile.WriteLine(LE.EventNote+"&nbsp;");
									FamFile.WriteLine("</li>");
								}
								FamFile.WriteLine("</ul>");
								FamFile.Write("</div>");
							}
							// Notes are found by a linear scan of MyNotes for the ID stored in the
							// family's Notes. Each matching text is written as its own paragraph,
							// unencoded, and ExcludeNotes suppresses the whole block.
							if (MyFamilies[m].Notes != "" && !m_cfg.ExcludeNotes )
							{
								FamFile.WriteLine("<p><em>Marriage Notes for "+HttpUtility.HtmlEncode(HusbandName+"\\"+WifesName)+":</em></p>");
								FamFile.Write("<div class="+qm+"notes"+qm+">");
								foreach (Note FoundNote in MyNotes)
								{
									if (FoundNote.ID == MyFamilies[m].Notes )
										FamFile.WriteLine("<p>"+FoundNote.NoteText+"</p>");
								}

								FamFile.Write("</div>");
							}
						}
					}

					//Other marriages
					//---------------

					othercount2 = 0;
					if (MyFamilies[m].Husband != "?")
					{
						// GetOtherMarriages is given the spouse and the current family ID. Each
						// returned entry is turned into one line by GetOtherLink, which receives
						// the entry's position in the list.
						OtherFams = GetOtherMarriages(MyFamilies[m].Husband,MyFamilies[m].ID);

						if ( OtherFams.Count !=0 )
						{
							othercount2 = OtherFams.Count-1;
							if (!print_header)
							{
								FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
							}

							FamFile.Write("<div class="+qm+"othermarriages"+qm+">");
							FamFile.WriteLine("<p><em>Other Marriages/Unions for "+HttpUtility.HtmlEncode(HusbandName)+":</em><br/>");

							for ( othercount= 0 ; othercount<= othercount2; othercount++ )
							{
								FamFile.WriteLine(GetOtherLink(OtherFams[othercount].ToString(),othercount,false));
							}

							FamFile.WriteLine("</p>");
							FamFile.Write("</div>");
						}
					}
					othercount2 = 0;
					if (MyFamilies[m].Wife != "?")
					{
						OtherFams = GetOtherMarriages(MyFamilies[m].Wife,MyFamilies[m].ID);

						if ( OtherFams.Count !=0 )
						{
							othercount2 = OtherFams.Count-1;
							if (!print_header)
							{
								FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
							}

							FamFile.Write("<div class="+qm+"othermarriages"+qm+">");
							FamFile.WriteLine("<p><em>Other Marriages/Unions for "+HttpUtility.HtmlEncode(WifesName)+":</em><br/>");

							for ( othercount= 0 ; othercount<= othercount2; othercount++ )
							{
								FamFile.WriteLine(GetOtherLink(OtherFams[othercount].ToString(),othercount,false));
							}

							FamFile.WriteLine("</p>");
							FamFile.Write("</div>");
						}
					}
					// Cleared so that each spouse's own notes section starts without a rule
					// already counted.
					print_header=false;

					//Man's details
					//=============

					if (HusbandName != "?")
					{
						n = MyIndividuals[ MyFamilies[m].Husband ].LifeEvents.Count;
						print_header=false;
						// The "Notes for" heading opens an events div only when the husband has
						// events or a note reference and is not private. print_header then records
						// that this div is open and that a rule was drawn.
						if (n > 0 || MyIndividuals[ MyFamilies[m].Husband ].Notes != "")
						{
							if (MyIndividuals[MyFamilies[m].Husband].BirthDateText != Privacy)
							{
								FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
								print_header = true;
								FamFile.Write("<div class="+qm+"events"+qm+">");
								FamFile.WriteLine("<p><em>Notes for "+HttpUtility.HtmlEncode(HusbandName)+":</em></p>");
							}
						}

						//Aka
						//----

						if (MyIndividuals[MyFamilies[m].Husband].AliasName != "" && MyIndividuals[MyFamilies[m].Husband].BirthDateText != Privacy)
						{
							FamFile.WriteLine("Also known as: "+ HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Husband].AliasName));
						}

						//Man's life events
						//-----------------

						if (n > 0 && MyIndividuals[MyFamilies[m].Husband].BirthDateText != Privacy)
						{
							FamFile.WriteLine("<ul>");
							foreach (LifeEvent LE in MyIndividuals[MyFamilies[m].Husband].LifeEvents)
							{
								FamFile.WriteLine("<li>");
								FamFile.WriteLine(LE.EventText+"&nbsp; ");
								FamFile.WriteLine(LE.EventDescription+"&nbsp; ");
								FamFile.WriteLine(HttpUtility.HtmlEncode(LE.EventDateString)+"&nbsp;");
								// An event's place is left out when it repeats the event text.
								if (LE.EventPlace != LE.EventText)
									FamFile.WriteLine(LE.EventPlace+"&nbsp;");
								FamFile.WriteLine(LE.EventNote+"&nbsp;");
								FamFile.WriteLine("</li>");
							}
							if (MyIndividuals[MyFamilies[m].Husband].Nationality != "")
							{
								FamFile.WriteLine("<li>");
								FamFile.WriteLine("Nationality "+HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Husband].Nationality));
								FamFile.WriteLine("</li>");
							}
							FamFile.WriteLine("</ul>");
							FamFile.Write("</div>");
						}
						else if (print_header)
						{
							// The events div opened above for the notes is closed here too.
							FamFile.Write("</div>");
						}

						//Man's notes
						//-----------

						if (MyIndividuals[MyFamilies[m].Husband].Notes != "" && !m_cfg.ExcludeNotes && MyIndividuals[MyFamilies[m].Husband].BirthDateText != Privacy)
						{
							FamFile.Write("<div class="+qm+"notes"+qm+">");
							foreach (Note FoundNote in MyNotes)
							{
								if (FoundNote.ID == MyIndividuals[MyFamilies[m].Husband].Notes )
									FamFile.WriteLine("<p>"+FoundNote.NoteText+"</p>");
							}
							FamFile.Write("</div>");
						}

						//Man's sources
						//-------------

						n = MyIndividuals[MyFamilies[m].Husband].Sources.Count;
						if (n > 0)
						{
							if (!print_header)
							{
								FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
							}
							FamFile.Write("<div class="+qm+"sources"+qm+">");
							FamFile.WriteLine("<p><em>Sources for "+HttpUtility.HtmlEncode(HusbandName)+":</em></p>");
						}
                       
						if (n > 0)
						{
							FamFile.WriteLine("<ol>");
							foreach (Source FoundSource in MyIndividuals[MyFamilies[m].Husband].Sources)
							{
								FamFile.Write("<li>");
								// With the default "fam" prefix, source links point to the shared
								// sources page. Any other prefix targets prefix_sources. The
								// anchor is the encoded source ID and the link title comes from
								// MySources.
								if (m_cfg.FamFilePrefix == "fam")
								{
									FamFile.Write("<em><a href="+qm+"sources"+_pext+"#"+HttpUtility.HtmlEncode(FoundSource.ID)+qm+" target="+qm+_srcTarget+qm+">"+HttpUtility.HtmlEncode(MySources[FoundSource.ID].Title)+"</a>, </em>"+HttpUtility.HtmlEncode(FoundSource.Page));
								}
								else
								{
									FamFile.Write("<em><a href="+qm+m_cfg.FamFilePrefix+"_sources"+_pext+"#"+HttpUtility.HtmlEncode(FoundSource.ID)+qm+" target="+qm+_srcTarget+qm+">"+HttpUtility.HtmlEncode(MySources[FoundSource.ID].Title)+"</a>, </em>"+HttpUtility.HtmlEncode(FoundSource.Page));
								}
								// Source notes and text are written unencoded, after the encoded
								// title and page.
								if (FoundSource.Note != "")
									FamFile.Write(FoundSource.Note+"&nbsp;");
								if (FoundSource.SourceText != "")
									FamFile.Write("<em>"+FoundSource.SourceText+"</em>");
								FamFile.WriteLine("</li>");
							}
							FamFile.WriteLine("</ol>");
							FamFile.Write("</div>");
						}
					}


					//Wife's details
					//=============

					if (WifesName != "?")
					{
						// Mirrors the husband's sections for the wife. Unlike the husband's list,
						// her event place is always written.
						n = MyIndividuals[MyFamilies[m].Wife].LifeEvents.Count;
						print_header = false ;
						if (n > 0 || MyIndividuals[MyFamilies[m].Wife].Notes != "")
						{
							if (MyIndividuals[MyFamilies[m].Wife].BirthDateText != Privacy)
							{
								FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
								print_header = true;
								FamFile.Write("<div class="+qm+"events"+qm+">");
								FamFile.WriteLine("<p><em>Notes for "+HttpUtility.HtmlEncode(WifesName)+":</em></p>");
							}
						}
						if (MyIndividuals[MyFamilies[m].Wife].AliasName != "" && MyIndividuals[MyFamilies[m].Wife].BirthDateText != Privacy)
						{
							FamFile.WriteLine("Also known as: "+ HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Wife].AliasName));
						}
						if (n > 0 && MyIndividuals[MyFamilies[m].Wife].BirthDateText != Privacy)
						{
							FamFile.WriteLine("<ul>");
							foreach (LifeEvent LE in MyIndividuals[MyFamilies[m].Wife].LifeEvents)
							{
								FamFile.WriteLine("<li>");
								FamFile.WriteLine(LE.EventText+"&nbsp; ");
								FamFile.WriteLine(LE.EventDescription+"&nbsp; ");
								FamFile.WriteLine(HttpUtility.HtmlEncode(LE.EventDateString)+"&nbsp;");
								FamFile.WriteLine(LE.EventPlace+"&nbsp;");
								FamFile.WriteLine(LE.EventNote+"&nbsp;");
								FamFile.WriteLine("</li>");
							}
							if (MyIndividuals[MyFamilies[m].Wife].Nationality != "")
							{
								FamFile.WriteLine("<li>");
								FamFile.WriteLine("Nationality "+HttpUtility.HtmlEncode(MyIndividuals[MyFamilies[m].Wife].Nationality));
								FamFile.WriteLine("</li>");
							}
							FamFile.WriteLine("</ul>");
							FamFile.Write("</div>");
						}
						else if (print_header)
						{
							FamFile.Write("</div>");
						}
						if (MyIndividuals[MyFamilies[m].Wife].Notes != "" && !m_cfg.ExcludeNotes && MyIndividuals[MyFamilies[m].Wife].BirthDateText != Privacy)
						{
							FamFile.Write("<div class="+qm+"notes"+qm+">");
							foreach (Note FoundNote in MyNotes)
							{
								if (FoundNote.ID == MyIndividuals[MyFamilies[m].Wife].Notes )
									FamFile.WriteLine("<p>"+FoundNote.NoteText+"</p>");
							}
							FamFile.Write("</div>");
						}
						n = MyIndividuals[MyFamilies[m].Wife].Sources.Count;
						if (n > 0)
						{
							if (!print_header)
							{
								FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
							}
							FamFile.Write("<div class="+qm+"sources"+qm+">");
							FamFile.WriteLine("<p><em>Sources for "+HttpUtility.HtmlEncode(WifesName)+":</em></p>");
						}
						if (n >0)
						{
							FamFile.WriteLine("<ol>");
							foreach (Source FoundSource in MyIndividuals[MyFamilies[m].Wife].Sources)
							{
								FamFile.Write("<li>");
								if (m_cfg.FamFilePrefix == "fam")
								{
									FamFile.Write("<em><a href="+qm+"sources"+_pext+"#"+HttpUtility.HtmlEncode(FoundSource.ID)+qm+" target="+qm+_srcTarget+qm+">"+HttpUtility.HtmlEncode(MySources[FoundSource.ID].Title)+"</a>, </em>"+HttpUtility.HtmlEncode(FoundSource.Page));
								}
								else
								{
									FamFile.Write("<em><a href="+qm+m_cfg.FamFilePrefix+"_sources"+_pext+"#"+HttpUtility.HtmlEncode(FoundSource.ID)+qm+" target="+qm+_srcTarget+qm+">"+HttpUtility.HtmlEncode(MySources[FoundSource.ID].Title)+"</a>, </em>"+HttpUtility.HtmlEncode(FoundSource.Page));
								}
								if (FoundSource.Note != "")
									FamFile.Write(FoundSource.Note+"&nbsp;");
								if (FoundSource.SourceText != "")
									FamFile.Write("<em>"+FoundSource.SourceText+"</em>");
								FamFile.WriteLine("</li>");
							}
							FamFile.WriteLine("</ol>");
							FamFile.Write("</div>");
						}
					}


					//child's details
					//=============

					foreach (Child CurrChild in MyChildren)
					{
						if ( CurrChild.FamilyID == j && !MyIndividuals[ CurrChild.ChildID].HasOwnFamily )
						{
							// ThereAreChildren is reused here to mean that this child has
							// something to show: events, a note reference or a birth date. It is
							// forced false when the birth date equals Privacy.
							n = MyIndividuals[CurrChild.ChildID].LifeEvents.Count;
							ThereAreChildren= false;

							if (n > 0)
							{
								ThereAreChildren= true;
							}
							if (MyIndividuals[ CurrChild.ChildID ].Notes != "")
							{
								ThereAreChildren= true;
							}
							if  (MyIndividuals[ CurrChild.ChildID ].BirthDateText != "")
							{
								ThereAreChildren= true;
							}
							if (MyIndividuals[CurrChild.ChildID].BirthDateText == Privacy)
							{
								ThereAreChildren= false;
							}
							print_header = false;
							if (ThereAreChildren)
							{
								FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
								print_header = true;
								FamFile.Write("<div class="+qm+"events"+qm+">");
								FamFile.WriteLine("<p><em>Notes for "+ HttpUtility.HtmlEncode(MyIndividuals[ CurrChild.ChildID ].Forenames +" "+  MyIndividuals[ CurrChild.ChildID ].Surname)+":</em></p>");
							
								if (MyIndividuals[ CurrChild.ChildID ].AliasName != "" && MyIndividuals[CurrChild.ChildID].BirthDateText != Privacy)
								{
									FamFile.WriteLine("Also known as: "+  HttpUtility.HtmlEncode(MyIndividuals[ CurrChild.ChildID ].AliasName));
								}
								FamFile.WriteLine("<ul>");
								// Birth and death are written from the individual's fields, so
								// Birth and Death life events are filtered out of the event list
								// below to avoid repeating them.
								if  (MyIndividuals[ CurrChild.ChildID ].BirthDateText != "")
								{
									if ( sf.IsDate( MyIndividuals[ CurrChild.ChildID ].BirthDateText ))
									{
										//it is a date, so convert it, otherwise just output the date string
										FamFile.Write("<li>Born  "+ sf.DateValue(MyIndividuals[CurrChild.ChildID].BirthDateText).ToString("dd MMMM yyyy"));
									}
									else
									{
										FamFile.Write("<li>Born  "+ HttpUtility.HtmlEncode(MyIndividuals[ CurrChild.ChildID ].BirthDateText));
									}
								}
								if  (MyIndividuals[ CurrChild.ChildID ].BirthPlace != "")
								{
									FamFile.Write(" in "+FixEstLoc(HttpUtility.HtmlEncode(MyIndividuals[ CurrChild.ChildID ].BirthPlace)));
									FamFile.WriteLine(". </li>");
								}
								else
								{
									FamFile.WriteLine(". </li>");
								}
								if  (MyIndividuals[CurrChild.ChildID].DeathDateText != "" ||
									 MyIndividuals[CurrChild.ChildID].DeathPlace != "")
								{
									FamFile.Write("<li>Died "+HttpUtility.HtmlEncode(MyIndividuals[CurrChild.ChildID].DeathDateText) );
									if  (MyIndividuals[CurrChild.ChildID].DeathPlace != "")
									{
										FamFile.Write(" in "+FixEstLoc(HttpUtility.HtmlEncode(MyIndividuals[CurrChild.ChildID].DeathPlace)));
									}
									FamFile.WriteLine(". </li>");
								}
								if (n > 0 && MyIndividuals[ CurrChild.ChildID ].BirthDateText != Privacy)
								{
									foreach (LifeEvent LE in MyIndividuals[CurrChild.ChildID].LifeEvents)
									{
										if (LE.EventText != "Birth" && LE.EventText != "Death")
										{
											FamFile.WriteLine("<li>");
											FamFile.WriteLine(LE.EventText+"&nbsp; ");
											FamFile.WriteLine(LE.EventDescription+"&nbsp; ");
											FamFile.WriteLine(HttpUtility.HtmlEncode(LE.EventDateString)+"&nbsp;");
											FamFile.WriteLine(LE.EventPlace+"&nbsp;");
											FamFile.WriteLine(LE.EventNote+"&nbsp;");
											FamFile.WriteLine("</li>");
										}

									}
									if (MyIndividuals[CurrChild.ChildID].Nationality != "")
									{
										FamFile.WriteLine("<li>");
										FamFile.WriteLine("Nationality "+HttpUtility.HtmlEncode(MyIndividuals[CurrChild.ChildID].Nationality));
										FamFile.WriteLine("</li>");
									}
								}
								FamFile.WriteLine("</ul>");
								FamFile.Write("</div>");

								if(MyIndividuals[CurrChild.ChildID].Notes != "" && !m_cfg.ExcludeNotes  && MyIndividuals[CurrChild.ChildID].BirthDateText != Privacy)
								{
									FamFile.Write("<div class="+qm+"notes"+qm+">");
									foreach (Note FoundNote in MyNotes)
									{
										if (FoundNote.ID == MyIndividuals[CurrChild.ChildID].Notes )
											FamFile.WriteLine("<p>"+FoundNote.NoteText+"</p>");
									}
									FamFile.Write("</div>");
								}
							} 
							// The child's sources are listed whether or not the details block
							// above was written, with a rule only when no details heading came
							// before them.
							n = MyIndividuals[CurrChild.ChildID].Sources.Count;
							if (n > 0)
							{
								if (!print_header)
								{
									FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
								}
								FamFile.Write("<div class="+qm+"sources"+qm+">");
								FamFile.WriteLine("<p><em>Sources for "+  HttpUtility.HtmlEncode(MyIndividuals[ CurrChild.ChildID ].Forenames +" "+  MyIndividuals[ CurrChild.ChildID ].Surname)+":</em></p>");
							}
							if (n > 0)
							{
								FamFile.WriteLine("<ol>");
								foreach (Source FoundSource in MyIndividuals[CurrChild.ChildID].Sources)
								{
									FamFile.Write("<li>");
									if (m_cfg.FamFilePrefix == "fam")
									{
										FamFile.Write("<em><a href="+qm+"sources"+_pext+"#"+HttpUtility.HtmlEncode(FoundSource.ID)+qm+" target="+qm+_srcTarget+qm+">"+HttpUtility.HtmlEncode(MySources[FoundSource.ID].Title)+"</a>, </em>"+HttpUtility.HtmlEncode(FoundSource.Page));
									}
									else
									{
										FamFile.Write("<em><a href="+qm+m_cfg.FamFilePrefix+"_sources"+_pext+"#"+HttpUtility.HtmlEncode(FoundSource.ID)+qm+" target="+qm+_srcTarget+qm+">"+HttpUtility.HtmlEncode(MySources[FoundSource.ID].Title)+"</a>, </em>"+HttpUtility.HtmlEncode(FoundSource.Page));
									}
									if (FoundSource.Note != "")
										FamFile.Write(FoundSource.Note+"&nbsp;");
									if (FoundSource.SourceText != "")
										FamFile.Write("<em>"+FoundSource.SourceText+"</em>");
									FamFile.WriteLine("</li>");
								}
								FamFile.WriteLine("</ol>");
								FamFile.Write("</div>");
							}
						}
					}

					// The last-updated line appears only when MostRecentOnPage is set and the
					// stamp is later than DateTime.FromOADate(0). Families with no recorded change
					// dates therefore show nothing.
					if  (LastStamp > DateTime.FromOADate(0) && m_cfg.MostRecentOnPage )
					{
						FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
						FamFile.Write("<div class="+qm+"update"+qm+">");
						FamFile.WriteLine("<p><center><em>The most recent update of information contained on this page was on:</em>&nbsp;"+ LastStamp.ToString("dd MMMM yyyy")+"</p>");
						FamFile.Write("</div>");
					}
					// When the menu is not at the top, a bottom menu links to the index and
					// surname pages, using the same "fam" prefix rule as the source links.
					if (!m_cfg.FamPageMenuAtTop)
					{
						FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
						FamFile.Write("<div class="+qm+"menu"+qm+">");
						FamFile.WriteLine("<p style="+qm+"text-align: center;"+qm+"><em>");
						if (m_cfg.FamFilePrefix == "fam")
						{
							FamFile.WriteLine("<a href="+qm+"ind_idx"+_pext+qm+">");
						}
						else
						{
							FamFile.WriteLine("<a href="+qm+m_cfg.FamFilePrefix+"_ind_idx"+_pext+qm+">");
						}
						FamFile.WriteLine("Index");
						FamFile.WriteLine("</a>");
						FamFile.WriteLine("</em></p>");

						FamFile.WriteLine("<p style="+qm+"text-align: center;"+qm+"><em>");
						if (m_cfg.FamFilePrefix == "fam")
						{
							FamFile.WriteLine("<a href="+qm+"surnames"+_pext+qm+">");
						}
						else
						{
							FamFile.WriteLine("<a href="+qm+m_cfg.FamFilePrefix+"_surnames"+_pext+qm+">");
						}
						FamFile.WriteLine("Surnames");
						FamFile.WriteLine("</a>");
						FamFile.WriteLine("</em></p>");

						FamFile.WriteLine("<p style="+qm+"text-align: center;"+qm+"><em>");
						// With HomeEqualsHomePage set, "Table Of Contents" points to AuthorsUrl
						// instead of the local index page.
						if (!m_cfg.HomeEqualsHomePage)
						{
							FamFile.WriteLine("<a href="+qm+"index"+_pext+qm+">");
						}
						else
						{
							FamFile.WriteLine("<a href="+qm+m_cfg.AuthorsUrl+qm+">");
						}
						FamFile.WriteLine("Table Of Contents");
						FamFile.WriteLine("</a>");
						FamFile.WriteLine("</em></p>");
						FamFile.Write("</div>");
						FamFile.WriteLine("<hr size="+qm+"1"+qm+" noshade="+qm+"noshade"+qm+"/>");
					}
					// The footer is written before closing, and closing the writer flushes the
					// page to disk. Each family opens new streams on the next pass.
					WriteHtmlFooter(FamFile);
					FamFile.Close();
					FamOutStream.Close();
				}
				if (m_cfg.CreateListReport)
				{
					IndexFile.Close();
					IndexFileStream.Close();
				}
				// Reached only after every family page is written and the list file is closed.
				DidBuild = true;
			}
			catch (Exception e)
			{

				// Any failure, including a bad ID number or a missing individual, family or source
				// key, ends the whole build here. Pages written so far remain on disk.
				FireStatusMessage("The following error occured in BuildFamilyPages while processing the GEDCOM file:\n"+"\r"+
					"Error: "+e.ToString());
				// Closing can throw as well, for example on a partly built list stream, so an
				// inner catch makes sure the method still returns false.
				try
				{
					if (FamFile != null)
					{
						FamFile.Close();
						FamOutStream.Close();
					}
					if (m_cfg.CreateListReport)
					{
						IndexFile.Close();
						IndexFileStream.Close();
					}

					DidBuild = false;
					return DidBuild;
				}
				catch
				{

					DidBuild = false;
					return DidBuild;
				}
			}
			return DidBuild;
		}
	}
}
