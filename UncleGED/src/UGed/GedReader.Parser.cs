/*
 * Turns GEDCOM text, passed in one line per call, into in-memory Individual, Family, Child, Note,
 * Source and LifeEvent objects, plus header and submitter details in MyFileInfo. Each line is
 * split into a level, an optional cross-reference id, a tag and a value. Level-0 lines open a
 * record and set RecType, and those with an id also set _xrefid; deeper lines are dispatched on
 * their tag to update the object stored under that id. A line carries no pointer to its parent, so
 * the context lives in fields shared between calls: the open record, the current EventType and
 * per-record event counter, the last level-1 and level-2 tags, the last non-continuation tag, the
 * last citation id and the file-source code taken from the header. Lines must therefore arrive in
 * file order, with each record's level-0 line before its subordinates and each event tag before
 * its DATE, PLAC, NOTE, TYPE or continuation lines.
 */
using System;
using UncleGED.Collections;

namespace UGed
{
	/// <summary>
	/// GedReader Provides file access and navigation routines.
	/// It uses the auxilary classes Source, Individual, Family,
	/// Child and Note to model the GEDCOM data structures in memory.
	/// </summary>
	public partial class GedReader
	{
		/// <summary>
		/// Handles one raw line. It returns without any change for a blank line and throws when the
		/// line has fewer than two space-separated parts or a level that is not an integer. Every
		/// other line either opens a record (level 0) or writes into the record, event or citation
		/// selected by the shared fields described above. Events are found again on later lines by
		/// rebuilding their id from _xrefid and _currevent, so nothing here keeps a direct
		/// reference to the last event created.
		/// </summary>
		private void ProcessGedData(string lineText)
		{
			// Whitespace-only lines leave here before _lineNumber is advanced, so that counter
			// numbers only the non-blank lines.
			if (lineText.Trim().Length == 0)
			{
				return;
			}

			int level = 0;
			string tag = "";
			string temp = "";

			// When _bStart is set, the first non-blank line resets the parse state so the line is
			// read as if inside a HEAD record with no id and no previous tag; clearing the flag
			// makes this happen once per run of the flag.
			if (_bStart)
			{
				EventType = LifeEvent.EventTypes.etUnknown;
				RecType = RecordTypes.rtHEAD;
				_xrefid = "";
				_prevtag = "";
				_bStart = false;
			}

			// Incremented before use, so the first non-blank line is number 1; the INDI branch
			// stores this value with the individual and in myIndiLines.
			_lineNumber++;

			string sLineText = lineText;

			string strippedTxt;
			int mypos;
			Individual tmpIndiv;
			Child tmpChild;
			Family tmpFamily;
			Source tmpSrc;
			Note tmpNote;
			LifeEvent tmpEvent;

			DateTime tmpDate;

			String[] sArray;

			// i_lb walks through sArray: it starts at the level, and moves one further when a
			// cross-reference id sits between the level and the tag.
			int i_lb = 0;

			// A limit of three keeps the value whole: "1 NAME John /Smith/" gives "1", "NAME" and
			// "John /Smith/", while "1 BIRT" gives only two parts and leaves the value empty.
			sArray = sLineText.Split(new Char[] { ' ' }, 3);

			i_lb = 0;

			// A line with no space, such as "0", produces one part and is rejected here before any
			// field is touched.
			if (sArray.Length < 2)
			{
				throw new Exception("invalid GEDCOM line");
			}

			// Any failure from int.Parse is rethrown as a plain Exception that carries only the
			// parser's message, so callers see one exception type for every malformed line.
			try
			{
				level = int.Parse(sArray[i_lb++]);
			}
			catch (Exception e)
			{
				throw new Exception("Invalid GEDCOM line (" + e.Message + ")");
			}

			// A line such as "0 @I1@ INDI" carries a cross-reference id. Only such lines change
			// _xrefid, so every following line of the record writes to the object with this id. On
			// these lines the third part is split into the tag and any text after it, as in
			// "0 @N1@ NOTE text".
			if (sArray[i_lb].StartsWith("@") == true)
			{
				// An id with nothing after it, such as "0 @I1@", has no tag and is rejected.
				if (sArray.Length < 3)
				{
					throw new Exception("invalid GEDCOM line");
				}

				_xrefid = sArray[i_lb++];

				// The rest of an id line is split once more: "NOTE first words" gives tag "NOTE"
				// and value "first words", while "INDI" gives the tag only and the value stays
				// empty.
				sArray = sArray[i_lb].Split(new Char[] { ' ' }, 2);
				tag = sArray[0];
				if (sArray.Length == 2)
				{
					temp = sArray[1];
				}

			}
			else
			{
				// Without an id the second part is the tag and the third, when present, is the
				// whole value, e.g. "2 DATE 1 JAN 1900" gives tag "DATE" and value "1 JAN 1900";
				// only DATE trims its value later.
				tag = sArray[i_lb++];

				if (sArray.Length == 3)
				{
					temp = sArray[i_lb];
				}
				else
				{
					temp = "";
				}
			}

			// Trimming the tag lets a tag that ends the line still match the string cases below
			// even if whitespace follows it.
			tag = tag.Trim();

			// _tag2 and _tag1 hold the most recent level-2 and level-1 tags; a line at a shallower
			// level clears the deeper one, so a new level-1 line forgets the old level-2 context
			// and a level-0 line clears both, while level-3 and deeper lines leave both untouched.
			if (level == 2)
			{
				_tag2 = tag;
			}
			else if (level < 2)
			{
				_tag2 = "";
			}

			if (level == 1)
			{
				_tag1 = tag;
			}
			else if (level < 1)
			{
				_tag1 = "";
			}

			// Level-0 lines only open a record: they set RecType, create the model object for
			// INDI, FAM, NOTE and SOUR records under _xrefid, and return before the tag switch
			// below, so no level-0 tag is ever handled as a field of the previous record.
			if (level == 0)
			{
				// Clearing _isevent keeps a continuation line in the new record from being taken
				// as text for an event of the previous record.
				_isevent = false;

				switch (tag)
				{
					// HEAD is the only record type here that leaves _currevent unchanged; _xrefid
					// also keeps its previous value because a header line carries no id.
					case "HEAD":
						RecType = RecordTypes.rtHEAD;
						break;
					case "INDI":
						// Each individual is stored with its id and the number of the line that
						// opened it, and myIndiLines keeps the same id-to-line pair.
						tmpIndiv = new Individual();
						tmpIndiv.ID = _xrefid;
						tmpIndiv.LineNumber = _lineNumber;
						myIndiLines.Add(_xrefid, _lineNumber);
						MyIndividuals.Add(tmpIndiv);
						RecType = RecordTypes.rtINDI;
						// Restarting the counter gives each record its own 1-based event sequence,
						// so event ids are the record id plus a number, e.g. "@I1@1", "@I1@2" for
						// the first two events of "@I1@".
						this._currevent = 0;
						break;
					case "FAM":
						// A Family with this id may already have been passed to MyFamilies.Add by
						// a FAMS line in an individual record read earlier.
						tmpFamily = new Family();
						tmpFamily.ID = _xrefid;
						MyFamilies.Add(tmpFamily);
						RecType = RecordTypes.rtFAM;
						this._currevent = 0;
						break;
					case "NOTE":
						// The text after the NOTE tag starts the note; later CONC and CONT lines
						// in this record extend NoteText.
						tmpNote = new Note();
						tmpNote.ID = _xrefid;
						tmpNote.NoteText = temp;
						MyNotes.Add(tmpNote);
						RecType = RecordTypes.rtNOTE;
						this._currevent = 0;
						break;
					case "SOUR":
						tmpSrc = new Source();
						tmpSrc.ID = _xrefid;
						MySources.Add(tmpSrc);
						RecType = RecordTypes.rtSOUR;
						this._currevent = 0;
						break;
					// OBJE, REPO, SUBN, SUBM and any unlisted tag only set RecType and create no
					// object; their subordinate lines reach the tag switch with that RecType,
					// where SUBM is used by the EMAIL and NAME branches.
					case "OBJE":
						RecType = RecordTypes.rtOBJE;
						this._currevent = 0;
						break;
					case "REPO":
						RecType = RecordTypes.rtREPO;
						this._currevent = 0;
						break;
                    case "SUBN":
                        RecType = RecordTypes.rtSUBN;
                        this._currevent = 0;
                        break;
                    case "SUBM":
                        RecType = RecordTypes.rtSUBM;
                        this._currevent = 0;
                        break;
                    default:
						RecType = RecordTypes.rtUNKN;
						this._currevent = 0;
						break;
				}

				// Recording the record tag as _prevtag lets a "1 CONT" directly under "0 @N1@
				// NOTE" find the NOTE continuation branch.
				if (tag != "CONT" && tag != "CONC")
				{
					_prevtag = tag;
				}
				return;
			}
			// _taglevel1 is copied into any citation found below this line, and unlike _tag1 it is
			// not cleared at level 0. Resetting _isevent makes every level-1 line start as
			// not-an-event until an event case below sets it again.
			if (level == 1)
			{
				_taglevel1 = tag;
				_isevent = false;
			}

			// Most event tags follow one pattern: set EventType, increment _currevent, build a
			// LifeEvent whose id is _xrefid plus the counter, add it to the record and set
			// _isevent. Later DATE, PLAC, NOTE, TYPE, CONC and CONT lines rebuild that id to reach
			// the event, so _currevent must not change between an event line and its detail lines.
			switch (tag)
			{
				// This event is always added to the family under _xrefid, and unlike most events
				// it gets no EventDescription.
				case "_DETS":
					EventType = LifeEvent.EventTypes.etDeathOfSpouse;
					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					MyFamilies[_xrefid].LifeEvents.Add(tmpEvent);
					_isevent = true;
					break;
				// Stored on the individual under _xrefid with the line value as its description.
				case "_MILT":
					EventType = LifeEvent.EventTypes.etMilitary;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;

					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);
					_isevent = true;
					break;
				// Events of this tag get an empty EventText and keep the value as the description;
				// in records other than INDI and FAM the counter still advances but no event is
				// stored and _isevent is not set.
				case "_UNKN":
					EventType = LifeEvent.EventTypes.etUnknown;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;

					tmpEvent.EventText = "";
					tmpEvent.EventDescription = temp;

					switch (RecType)
					{
						case RecordTypes.rtINDI:
							MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);
							_isevent = true;
							break;
						case RecordTypes.rtFAM:
							MyFamilies[_xrefid].LifeEvents.Add(tmpEvent);
							_isevent = true;
							break;
					}
					break;
				// Only individual records store this value.
				case "_UID":
					if (RecType == RecordTypes.rtINDI)
					{
						MyIndividuals[_xrefid].PafUniqueID = temp;
					}
					break;
				// Only a level-1 address of an individual is stored; deeper ADDR lines still
				// become _prevtag, so their CONT lines reach the ADDR continuation branch, which
				// checks _tag1 before writing.
				case "ADDR":
					if (level == 1)
					{
						if (RecType == RecordTypes.rtINDI)
						{
							MyIndividuals[_xrefid].Address = temp;
						}
					}
					break;
				// ADOP and CALN take no action, but they still become _prevtag, so continuation
				// lines after them match no continuation branch.
				case "ADOP":
					break;
				// ALIA and _AKA write the same AliasName without checking RecType, so whichever
				// comes last in a record wins.
				case "ALIA":
					MyIndividuals[_xrefid].AliasName = temp;
					break;
				case "_AKA":
					MyIndividuals[_xrefid].AliasName = temp;
					break;
				case "AUTH":
					if (RecType == RecordTypes.rtSOUR)
					{
						MySources[_xrefid].Author = temp;
					}
					break;
				// Besides the event itself, the DATE and PLAC branches also copy a birth's date
				// and place to BirthDateText and BirthPlace.
				case "BIRT":

					EventType = LifeEvent.EventTypes.etBirth;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;

					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);
					_isevent = true;
					break;
				// The DATE branch also copies a burial date to BurialDateText; the burial place is
				// kept only on the event.
				case "BURI":

					EventType = LifeEvent.EventTypes.etBurial;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;

					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;

					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "CALN":
					break;
				// The value is the child's id, linked to this family; FAMC lines in individual
				// records add the same kind of link from the child's side, so one pair can appear
				// twice in MyChildren.
				case "CHIL":
					tmpChild = new Child();
					tmpChild.ChildID = temp;
					tmpChild.FamilyID = _xrefid;
					MyChildren.Add(tmpChild);
					if (MyFamilies[_xrefid].HasChildren == false)
					{
						MyFamilies[_xrefid].HasChildren = true;
					}
					break;
				// CHAN creates no event and leaves _currevent alone; it only sets EventType so
				// that the following DATE is read as a change date, which is why the DATE branch
				// lets etChange through even when _currevent is 0.
				case "CHAN":
					EventType = LifeEvent.EventTypes.etChange;

					_isevent = true;
					break;
				// CONC joins text to the previous value with no line break, adding one space first
				// when m_cfg.AddSpaceToConc is set; e.g. "Born in Lon" and CONC "don" become "Born
				// in London" without that option. The record checks below are separate ifs, and
				// within each the target is chosen from _tag1, _tag2, _prevtag and _isevent.
				case "CONC":
					if (RecType == RecordTypes.rtNOTE)
					{
						// The empty catch drops any exception from the note lookup or update, so a
						// CONC that cannot be applied to a note record leaves the parse running.
						try
						{
							strippedTxt = MyNotes[_xrefid].NoteText;
							if (m_cfg.AddSpaceToConc)
							{
								strippedTxt += " ";
							}

							MyNotes[_xrefid].NoteText = strippedTxt + temp;
						}
						catch
						{
						}
					}

					// concatenate text to the end of the text line
					// in preceding 'TEXT' record, which has been stored
					// in this particular SOURCE events property
					if (RecType == RecordTypes.rtINDI)
					{
						if (this._tag2 == "SOUR" || this._tag1 == "SOUR")
						{
							// if the Source Event TEXT record was at
							// level 2.  NOTE records concat'ed onto the end of
							// the text

							if (_prevtag != "TEXT")
							{
								// _prevsrcid holds the id of the last citation seen by the SOUR
								// branch, so the text joins the note of that citation on this
								// individual.
								strippedTxt = MyIndividuals[_xrefid].Sources[_prevsrcid].Note;
								if (m_cfg.AddSpaceToConc)
								{
									strippedTxt += " ";
								}

								MyIndividuals[_xrefid].Sources[_prevsrcid].Note = strippedTxt + temp;

							}
							else
							{
								// text line is a susidiary of source record
								// let's concatenate the text here (LEG)

								strippedTxt = MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText;
								if (m_cfg.AddSpaceToConc)
								{
									strippedTxt += " ";
								}

								MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText = strippedTxt + temp;
							}
						}
						else
						{

							// Outside a source context, continuation after a TEXT line still goes
							// to the last citation's SourceText; otherwise it goes to the open
							// event's note when _isevent is set, and to the individual's notes
							// when not.
							if (_prevtag == "TEXT")
							{

								// text line is a susidiary of source record
								// let's concatenate the text here

								strippedTxt = MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText;
								if (m_cfg.AddSpaceToConc)
								{
									strippedTxt += " ";
								}

								MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText = strippedTxt + temp;

							}
							else
							{

								if (_isevent == true)
								{
									// The event found is the one created by the most recent event
									// tag in this record, as _currevent has not moved since.
									strippedTxt = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote;
									if (m_cfg.AddSpaceToConc)
									{
										strippedTxt += " ";
									}

									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote = strippedTxt + temp;
								}
								else
								{
									// For codes other than "PAF", "TMG" and "LEG", note text is
									// appended straight to the individual's Notes. For those three
									// it goes into a Note record keyed by the individual's id, the
									// same place the NOTE branch puts it.
									if (_filesrc != "PAF" && _filesrc != "TMG" && _filesrc != "LEG")
									{
										strippedTxt = MyIndividuals[_xrefid].Notes;
										if (m_cfg.AddSpaceToConc)
										{
											strippedTxt += " ";
										}

										MyIndividuals[_xrefid].Notes = strippedTxt + temp;

									}
									else
									{
										tmpNote = new Note();
										tmpNote.ID = _xrefid;
										MyNotes.Add(tmpNote);
										strippedTxt = MyNotes[_xrefid].NoteText;
										if (m_cfg.AddSpaceToConc)
										{
											strippedTxt += " ";
										}

										MyNotes[_xrefid].NoteText = strippedTxt + temp;
									}
								}

							}
						}
					}

					// In source records only a preceding TITL or PUBL line can be extended by
					// CONC; any other _prevtag leaves the record unchanged.
					if (RecType == RecordTypes.rtSOUR)
					{
						switch (_prevtag)
						{
							case "TITL":
								strippedTxt = MySources[_xrefid].Title;
								if (m_cfg.AddSpaceToConc)
								{
									strippedTxt += " ";
								}

								MySources[_xrefid].Title = strippedTxt + temp;
								break;

							case "PUBL":
								strippedTxt = MySources[_xrefid].PublicationInfo;
								if (m_cfg.AddSpaceToConc)
								{
									strippedTxt += " ";
								}

								MySources[_xrefid].PublicationInfo = strippedTxt + temp;
								break;
						}
					}

					break;

				// CONT starts a new line of the same value. The separator differs by target:
				// "<br/>" for addresses, note records, source notes, authors, titles and source
				// text, so those values hold HTML line breaks; a space for event notes and pages;
				// and nothing for citation notes and citation text. m_cfg.AddSpaceToConc is not
				// consulted here.
				case "CONT":

					switch (_prevtag)
					{
						case "ADDR":
							// Only a level-1 address belongs to the individual, as in the ADDR
							// branch.
							if (RecType == RecordTypes.rtINDI && _tag1 == "ADDR")
							{
								strippedTxt = MyIndividuals[_xrefid].Address;
								MyIndividuals[_xrefid].Address = strippedTxt + "<br/>" + temp;
							}
							break;
						// In a NOTE record the line extends NoteText; in an individual it goes to
						// the last citation's note inside a source context, else to the open
						// event's note, else to a Note record keyed by the individual's id; in a
						// source record it extends Note. Family records are not handled.
						case "NOTE":
							if (RecType == RecordTypes.rtNOTE)
							{
								strippedTxt = MyNotes[_xrefid].NoteText;
								MyNotes[_xrefid].NoteText = strippedTxt + "<br/>" + temp;
							}
							if (RecType == RecordTypes.rtINDI)
							{

								if (this._tag2 == "SOUR" || this._tag1 == "SOUR")
								{
									strippedTxt = MyIndividuals[_xrefid].Sources[_prevsrcid].Note;
									MyIndividuals[_xrefid].Sources[_prevsrcid].Note = strippedTxt + temp;
								}
								else
								{
									if (_isevent == true)
									{
										strippedTxt = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote;
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote = strippedTxt + " " + temp;
									}
									else
									{

										tmpNote = new Note();
										tmpNote.ID = _xrefid;
										MyNotes.Add(tmpNote);

										strippedTxt = MyNotes[_xrefid].NoteText;


										MyNotes[_xrefid].NoteText = strippedTxt + "<br/>" + temp;
									}
								}

							}
							if (RecType == RecordTypes.rtSOUR)
							{
								strippedTxt = MySources[_xrefid].Note;
								MySources[_xrefid].Note = strippedTxt + "<br/>" + temp;
							}
							break;
						case "AUTH":
							if (RecType == RecordTypes.rtSOUR)
							{
								strippedTxt = MySources[_xrefid].Author;
								MySources[_xrefid].Author = strippedTxt + "<br/>" + temp;
							}
							break;
						case "TITL":
							if (RecType == RecordTypes.rtSOUR)
							{
								strippedTxt = MySources[_xrefid].Title;
								MySources[_xrefid].Title = strippedTxt + "<br/>" + temp;
							}
							break;
						case "TEXT": // Read from Legacy
										 // 1 TEXT line
										 // 2 CONT line

							if (RecType == RecordTypes.rtSOUR)
							{
								strippedTxt = MySources[_xrefid].SourceText;
								MySources[_xrefid].SourceText = strippedTxt + "<br/>" + temp;
							}
							else
							{
								// In individual records the continuation joins the last citation's
								// SourceText with no separator.
								if (RecType == RecordTypes.rtINDI)
								{
									strippedTxt = MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText;
									MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText = strippedTxt + temp;
								}
							}
							break;
						case "PAGE":
							if (RecType == RecordTypes.rtINDI)
							{
								strippedTxt = MyIndividuals[_xrefid].Sources[_prevsrcid].Page;

								MyIndividuals[_xrefid].Sources[_prevsrcid].Page = strippedTxt + " " + temp;
							}
							break;
					}
					break;
				// Outside the header, the value is trimmed, normalised and attached to the current
				// event or record field chosen by EventType; in the header it becomes the file's
				// creation date.
				case "DATE":
					if (RecType != RecordTypes.rtHEAD)
					{
						temp = temp.Trim();

						// A value accepted by sf.IsDate is split again on space, comma, period and
						// colon into at most three parts, and the count picks the format for the
						// DateTime from sf.DateValue: one part gives "yyyy", two give "MMMM yyyy",
						// three give "dd MMMM yyyy". E.g. "12 MAR 1850" has three parts; "MMMM"
						// writes the month name of the current culture.
						if (sf.IsDate(temp) == true)
						{
							sArray = temp.Split(new Char[] { ' ', ',', '.', ':' }, 3);
							switch (sArray.Length)
							{
								case 1:
									tmpDate = sf.DateValue(temp);
									temp = tmpDate.ToString("yyyy");
									break;
								case 2:
									tmpDate = sf.DateValue(temp);
									temp = tmpDate.ToString("MMMM yyyy");
									break;
								case 3:
									tmpDate = sf.DateValue(temp);
									temp = tmpDate.ToString("dd MMMM yyyy");
									break;
								default:
									temp = sf.DateValue(temp).ToString("dd MMMM yyyy");
									break;
							}
						}
						else
						{
							// Values not accepted by sf.IsDate are passed through FixDate and
							// stored in whatever form it returns.
							temp = FixDate(temp);
						}

						// EventType is not reset at level 0, so the counter check keeps a date in
						// a record with no event yet, such as "1 DATE" right after "0 @F1@ FAM",
						// from reaching an event of the previous record; change dates are let
						// through because CHAN never advances the counter.
						if (!(_currevent == 0 && EventType != LifeEvent.EventTypes.etChange))
						{
							switch (EventType)
							{
								// etUnknown is set by _UNKN lines and by the reset at the start,
								// and is applied only to individuals and families.
								case LifeEvent.EventTypes.etUnknown:
									switch (RecType)
									{
										case RecordTypes.rtINDI:
											MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
											break;
										case RecordTypes.rtFAM:
											MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
											break;
									}
									break;
								case LifeEvent.EventTypes.etDeathOfSpouse:
									if (RecType == RecordTypes.rtFAM)
									{
										MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								// The formatted birth date is kept both on the individual and on
								// the birth event.
								case LifeEvent.EventTypes.etBirth:

									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].BirthDateText = temp;
									}

									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etDeath:

									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].DeathDateText = temp;
									}

									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etBurial:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].BurialDateText = temp;
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etOccupation:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								// MARR adds no LifeEvent, so the marriage date is stored only on
								// the family and is not looked up by event id.
								case LifeEvent.EventTypes.etMarriage:
									if (RecType == RecordTypes.rtFAM)
									{
										MyFamilies[_xrefid].MarriageDateText = temp;
									}
									break;
								case LifeEvent.EventTypes.etResidence:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etDivorce:
									if (RecType == RecordTypes.rtFAM)
									{
										MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etImmigration:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etMilitary:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etOther:
									switch (RecType)
									{
										case RecordTypes.rtINDI:
											MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
											break;
										case RecordTypes.rtFAM:
											MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
											break;
									}
									break;
								case LifeEvent.EventTypes.etElected:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etExcommunicated:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etMission:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etBaptismLDS:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etBaptism:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].BaptismDateText = temp;
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etBar_Mitzvah:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etBat_Mitzvah:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etBlessing:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etCaste:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etCensus:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etChristening:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etConfirmation:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etConfirmationLDS:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etCremation:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etEducation:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etEmigration:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etEndowmentLDS:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etFirstCommunion:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etGraduation:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etNaturalization:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etOrdination:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etProbate:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etProperty:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etReligion:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etRetirement:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etSealedToParentsLDS:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etSSN:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								case LifeEvent.EventTypes.etWill:
									if (RecType == RecordTypes.rtINDI)
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = temp;
									}
									break;
								// The value has already been reformatted above before being
								// checked again; only a date accepted by sf.IsDate that is later
								// than the stored LastChangeDate replaces it, so several CHAN
								// blocks leave the latest one.
								case LifeEvent.EventTypes.etChange:
									if (RecType == RecordTypes.rtINDI)
									{
										if (sf.IsDate(temp))
										{
											tmpDate = sf.DateValue(temp);
											if (tmpDate > MyIndividuals[_xrefid].LastChangeDate)
											{
												MyIndividuals[_xrefid].LastChangeDate = tmpDate;
											}
										}
									}
									if (RecType == RecordTypes.rtFAM)
									{
										if (sf.IsDate(temp))
										{
											tmpDate = sf.DateValue(temp);
											if (tmpDate > MyFamilies[_xrefid].LastChangeDate)
											{
												MyFamilies[_xrefid].LastChangeDate = tmpDate;
											}
										}
									}
									break;
							}
						}
					}
					else
					{
						// The header date is stored as given, without the trimming and
						// reformatting applied to other dates.
						MyFileInfo.CreationDate = temp;
					}
					break;
				// The DATE and PLAC branches also copy the death's date and place to DeathDateText
				// and DeathPlace.
				case "DEAT":
					EventType = LifeEvent.EventTypes.etDeath;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;

					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				// Added to a family or an individual by RecType, with no description; in other
				// records the counter advances but nothing is stored.
				case "DIV":

					EventType = LifeEvent.EventTypes.etDivorce;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;

					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					if (RecType == RecordTypes.rtFAM)
					{
						MyFamilies[_xrefid].LifeEvents.Add(tmpEvent);
					}
					if (RecType == RecordTypes.rtINDI)
					{
						MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);
					}
					_isevent = true;
					break;
				// Only a submitter record's EMAIL reaches MyFileInfo.
				case "EMAIL":
					if (RecType == RecordTypes.rtSUBM)
					{
						MyFileInfo.SubmitterEmail = temp;
					}
					break;
				// A generic event of type etOther; a "2 TYPE" line directly after it prefixes its
				// text or, for "Occupation", turns it into an occupation event.
				case "EVEN":

					EventType = LifeEvent.EventTypes.etOther;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;

					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					if (RecType == RecordTypes.rtFAM)
					{
						MyFamilies[_xrefid].LifeEvents.Add(tmpEvent);
					}
					if (RecType == RecordTypes.rtINDI)
					{
						MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);
					}
					_isevent = true;
					break;
				// FamilyID takes the value of the last FAMC line in the record, while each FAMC
				// line adds its own child-to-family link.
				case "FAMC":
					MyIndividuals[_xrefid].FamilyID = temp;

					tmpChild = new Child();
					tmpChild.ChildID = _xrefid;

					tmpChild.FamilyID = temp;
					MyChildren.Add(tmpChild);

					break;
				// The family id is recorded on the individual, and the spouse role is chosen from
				// Sex, so a SEX line must come before FAMS in the record; when Sex is neither "M"
				// nor "F", neither Husband nor Wife is set here.
				case "FAMS":
					{
						tmpFamily = new Family();
						tmpFamily.ID = temp;
						MyFamilies.Add(tmpFamily);
						MyIndividuals[_xrefid].HasOwnFamily = true;
						MyIndividuals[_xrefid].FamList.Add(temp, temp);

						switch (MyIndividuals[_xrefid].Sex)
						{
							case "M":
								MyFamilies[temp].Husband = _xrefid;
								break;
							case "F":
								MyFamilies[temp].Wife = _xrefid;
								break;
						}
						break;
					}
				// Only a header FILE line is stored.
				case "FILE":
					if (RecType == RecordTypes.rtHEAD)
					{
						MyFileInfo.SourceFile = temp;
					}
					break;
				// A value of "@I0@" is skipped, leaving any husband already set from a FAMS line;
				// any other value replaces it.
				case "HUSB":

					if (temp != "@I0@")
					{
						//Added in 5.1.3 to fix the occasional PAF problem in which a family has no identified husband
						//Historically PAF would allow one to leave these blank
						MyFamilies[_xrefid].Husband = temp;
					}

					break;
				case "IMMI":
					EventType = LifeEvent.EventTypes.etImmigration;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);
					_isevent = true;
					break;
				// MARR marks the family and advances the counter without adding an event, so the
				// following DATE and PLAC go to MarriageDateText and MarriagePlace, which the
				// branches for etMarriage write without any event lookup.
				case "MARR":
					if (RecType == RecordTypes.rtFAM)
					{
						MyFamilies[_xrefid].DidMarry = true;
					}
					EventType = LifeEvent.EventTypes.etMarriage;

					_currevent++;
					break;
				case "MEDI":
					if (RecType == RecordTypes.rtSOUR)
					{
						MySources[_xrefid].Media = temp;
					}
					break;
				// A header NAME sets SourceName and a submitter NAME sets SubmitterName. For
				// individuals only the first level-1 NAME is used, because GotName is set at the
				// end; the value is first stored whole in Surname and then divided by the "/" and
				// "," checks below into Forenames, Surname and Suffix.
				case "NAME":
					if (RecType == RecordTypes.rtHEAD)
					{
						MyFileInfo.SourceName = temp;
					}

					if (RecType == RecordTypes.rtSUBM)
					{
						MyFileInfo.SubmitterName = temp;
					}

					if (level == 1 && RecType == RecordTypes.rtINDI)
					{
						if (MyIndividuals[_xrefid].GotName == false)
						{
							MyIndividuals[_xrefid].Surname = temp;
							mypos = sf.InStr(temp, "/");
							if (mypos != 0)
							{
								MyIndividuals[_xrefid].Forenames = sf.Trim(sf.Left(temp, mypos - 1));
								MyIndividuals[_xrefid].Surname = sf.Trim(sf.Right(temp, sf.Len(temp) - mypos));
							}

							mypos = sf.InStr(MyIndividuals[_xrefid].Surname, "/");
							if (mypos != 0)
							{
								strippedTxt = MyIndividuals[_xrefid].Surname;
								MyIndividuals[_xrefid].Surname = sf.Trim(sf.Left(MyIndividuals[_xrefid].Surname, mypos - 1));
							}

							mypos = sf.InStr(MyIndividuals[_xrefid].Forenames, ",");
							if (mypos != 0)
							{
								MyIndividuals[_xrefid].Suffix = sf.Trim(sf.Right(MyIndividuals[_xrefid].Forenames, sf.Len(MyIndividuals[_xrefid].Forenames) - mypos));
								MyIndividuals[_xrefid].Forenames = sf.Trim(sf.Left(MyIndividuals[_xrefid].Forenames, mypos - 1));
							}
							// With m_cfg.SurnamesAllCaps an empty surname is left alone and any
							// other is passed through sf.UCase.
							if ((m_cfg.SurnamesAllCaps == true) && (MyIndividuals[_xrefid].Surname != ""))
							{
								MyIndividuals[_xrefid].Surname = sf.UCase(MyIndividuals[_xrefid].Surname);
							}
							MyIndividuals[_xrefid].GotName = true;
						}
					}
					break;
				// NATI only sets EventType: no event is made and the counter is unchanged, so a
				// following PLAC reaches Nationality only when an earlier event in the record has
				// made _currevent non-zero, and a following DATE matches no case.
				case "NATI":
					EventType = LifeEvent.EventTypes.etNationality;
					break;
				// Outside a source context, an individual's note depends on _filesrc from the
				// header: "PAF" stores the text in a Note record keyed by the individual's id and
				// puts that id in Notes, "FTW" puts the text in Notes, and "LEG" or "TMG" use the
				// event note or a Note record; other codes store nothing for individuals.
				case "NOTE":
					if (RecType == RecordTypes.rtINDI)
					{

						if (this._tag2 == "SOUR" || this._tag1 == "SOUR")
						{
							MyIndividuals[_xrefid].Sources[_prevsrcid].Note = temp;
						}
						else
						{
							switch (_filesrc)
							{
								case "PAF":
									tmpNote = new Note();
									tmpNote.ID = _xrefid;
									MyNotes.Add(tmpNote);
									MyNotes[_xrefid].NoteText = temp;
									MyIndividuals[_xrefid].Notes = _xrefid;
									break;
								case "FTW":
									MyIndividuals[_xrefid].Notes = temp;
									break;
								case "LEG":
								case "TMG":

									// At level 1, _isevent has just been cleared, so only a
									// level-2 NOTE under an event, as in "1 BIRT" then "2 NOTE
									// text", reaches the event note; the break then leaves the
									// switch without creating a Note record.
									if (this._tag2 == "NOTE" || this._tag1 == "NOTE")
									{
										if (_isevent == true)
										{
											MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote = temp;
											break;
										}
									}

									// otherwise we go through as normal

									tmpNote = new Note();
									tmpNote.ID = _xrefid;
									MyNotes.Add(tmpNote);
									MyNotes[_xrefid].NoteText = temp;
									MyIndividuals[_xrefid].Notes = _xrefid;

									break;

							}
						}
					}
					// Families keep notes only for "PAF" (as a Note record referenced by id) and
					// for "FTW" and "LEG" (as text in Notes); other codes store nothing.
					if (RecType == RecordTypes.rtFAM)
					{

						switch (_filesrc)
						{
							case "PAF":
								tmpNote = new Note();
								tmpNote.ID = _xrefid;
								MyNotes.Add(tmpNote);
								MyNotes[_xrefid].NoteText = temp;
								MyFamilies[_xrefid].Notes = _xrefid;
								break;
							case "FTW":
								MyFamilies[_xrefid].Notes = temp;
								break;
							case "LEG":
								MyFamilies[_xrefid].Notes = temp;
								break;
						}
					}
					// In source and note records a NOTE line replaces the existing text rather
					// than adding to it.
					if (RecType == RecordTypes.rtSOUR)
					{
						MySources[_xrefid].Note = temp;
					}
					if (RecType == RecordTypes.rtNOTE)
					{
						MyNotes[_xrefid].NoteText = temp;
					}
					break;
				// The description is set before the place arrives; the PLAC branch for occupations
				// uses this to decide where the place goes.
				case "OCCU":
					EventType = LifeEvent.EventTypes.etOccupation;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventDescription = temp;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				// PAGE and ABBR write to the last citation of an individual, identified by
				// _prevsrcid.
				case "PAGE":
					if (RecType == RecordTypes.rtINDI)
					{
						MyIndividuals[_xrefid].Sources[_prevsrcid].Page = temp;
					}
					break;
				case "ABBR":
					if (RecType == RecordTypes.rtINDI)
					{
						MyIndividuals[_xrefid].Sources[_prevsrcid].Abbreviation = temp;
					}
					break;
				case "PUBL":
					if (RecType == RecordTypes.rtSOUR)
					{
						MySources[_xrefid].PublicationInfo = temp;
					}
					break;
				// With m_cfg.LocStripTrailingPunc the value goes through StripLocTrailingPunc
				// first. A place is attached only outside the header and once the record has an
				// event counter above zero; unlike DATE there is no etChange case.
				case "PLAC":
					if (m_cfg.LocStripTrailingPunc == true)
					{
						temp = StripLocTrailingPunc(temp);
					}

					if ((RecType != RecordTypes.rtHEAD) && (_currevent != 0))
					{
						switch (EventType)
						{
							case LifeEvent.EventTypes.etUnknown:
								switch (RecType)
								{
									case RecordTypes.rtINDI:
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
										break;
									case RecordTypes.rtFAM:
										MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
										break;
								}

								break;
							case LifeEvent.EventTypes.etOther:
								switch (RecType)
								{
									case RecordTypes.rtINDI:
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
										break;
									case RecordTypes.rtFAM:
										MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
										break;
								}

								break;
							case LifeEvent.EventTypes.etDeathOfSpouse:
								if (RecType == RecordTypes.rtFAM)
								{
									MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							// The birth place is kept both on the individual and on the birth
							// event.
							case LifeEvent.EventTypes.etBirth:

								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].BirthPlace = temp;

								}

								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etDeath:

								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].DeathPlace = temp;
								}

								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etBurial:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							// When the OCCU line had no value, the place text fills the event's
							// description instead of its place.
							case LifeEvent.EventTypes.etOccupation:
								if (RecType == RecordTypes.rtINDI)
								{
									if (MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDescription == "")
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDescription = temp;
									}
									else
									{
										MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
									}
								}
								break;
							case LifeEvent.EventTypes.etMarriage:
								if (RecType == RecordTypes.rtFAM)
								{
									MyFamilies[_xrefid].MarriagePlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etResidence:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etDivorce:
								if (RecType == RecordTypes.rtFAM)
								{
									MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							// Nationality is written to the individual, not to an event, using the
							// place value.
							case LifeEvent.EventTypes.etNationality:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].Nationality = temp;
								}
								break;
							case LifeEvent.EventTypes.etImmigration:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etMilitary:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etElected:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etExcommunicated:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etMission:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etBaptismLDS:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etBaptism:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etBar_Mitzvah:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etBat_Mitzvah:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etBlessing:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etCaste:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etCensus:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etChristening:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etConfirmation:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etConfirmationLDS:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etCremation:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etEducation:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etEmigration:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etEndowmentLDS:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etFirstCommunion:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etGraduation:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etNaturalization:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etOrdination:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etProbate:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etProperty:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etReligion:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etRetirement:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etSealedToParentsLDS:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etSSN:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
							case LifeEvent.EventTypes.etWill:
								if (RecType == RecordTypes.rtINDI)
								{
									MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = temp;
								}
								break;
						}
					}
					break;
				// Individuals and families each keep their own reference number; other records
				// ignore it.
				case "REFN":
					if (RecType == RecordTypes.rtINDI)
					{
						MyIndividuals[_xrefid].ReferenceNumber = temp;
					}
					if (RecType == RecordTypes.rtFAM)
					{
						MyFamilies[_xrefid].ReferenceNumber = temp;
					}
					break;
				case "RESI":
					EventType = LifeEvent.EventTypes.etResidence;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				// Sex is read by later FAMS lines in the same record to choose between Husband and
				// Wife.
				case "SEX":
					MyIndividuals[_xrefid].Sex = temp;
					break;
				// In the header, _filesrc is derived from the value with sf.Left(temp, 3) and
				// sf.UCase, and NOTE and CONC handling compare it with codes such as "PAF", "FTW",
				// "LEG" and "TMG"; MyFileInfo.Source keeps the full value.
				case "SOUR":
					if (RecType == RecordTypes.rtHEAD)
					{
						_filesrc = sf.UCase(sf.Left(temp, 3));

						MyFileInfo.Source = temp;
					}

					// When sf.Left(temp, 1) is "@", the value is a citation pointer such as
					// "@S3@": a new Source with that id is added to the current individual or
					// family, remembered in _prevsrcid for PAGE, ABBR, TEXT, NOTE and continuation
					// lines, and tagged with the level-1 tag it falls under, e.g. "DEAT" for "2
					// SOUR @S3@" under "1 DEAT", or "SOUR" itself at level 1.
					if (sf.Left(temp, 1) == "@")
					{
						tmpSrc = new Source();
						tmpSrc.ID = temp;
						_prevsrcid = temp;
						tmpSrc.EventTag = _taglevel1;

						switch (RecType)
						{
							case RecordTypes.rtINDI:
								MyIndividuals[_xrefid].Sources.Add(tmpSrc);
								break;
							case RecordTypes.rtFAM:
								MyFamilies[_xrefid].Sources.Add(tmpSrc);
								break;
						}
					}
					break;
				// TEXT replaces the SourceText of the last citation; _prevsrcid is never cleared
				// in this method, so it may name a citation from an earlier record.
				case "TEXT":

					if (_prevsrcid != "")
					{
						if (RecType == RecordTypes.rtINDI)
						{
							MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText = temp;
						}
					}

					break;
				// Only the header's TIME line is kept, as the creation time.
				case "TIME":
					if (RecType == RecordTypes.rtHEAD)
					{
						MyFileInfo.CreationTime = temp;
					}
					break;
				case "TITL":
					if (RecType == RecordTypes.rtSOUR)
					{
						MySources[_xrefid].Title = temp;
					}
					break;
				// TYPE acts only when the last non-continuation line was EVEN, so "1 EVEN", "2
				// DATE", "2 TYPE X" leaves the event unchanged. The comparison with "Occupation"
				// is case-sensitive; a match in an individual turns the event into etOccupation
				// and prefixes "Occupation: ", and any other value is prefixed to EventText as "X:
				// ".
				case "TYPE":

					if (_prevtag == "EVEN")
					{

						if (temp == "Occupation" && RecType == RecordTypes.rtINDI)
						{
							MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventType = LifeEvent.EventTypes.etOccupation;
							strippedTxt = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText;
							MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = "Occupation: " + strippedTxt;
						}
						else
						{
							if (RecType == RecordTypes.rtFAM)
							{
								strippedTxt = MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText;
								MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = temp + ": " + strippedTxt;
							}

							if (RecType == RecordTypes.rtINDI)
							{
								strippedTxt = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText;
								MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = temp + ": " + strippedTxt;
							}
						}
					}
					break;
				// Only the first VERS line of the header is kept, because later ones find Version
				// already set.
				case "VERS":
					if (RecType == RecordTypes.rtHEAD)
					{
						if (MyFileInfo.Version == "")
						{
							MyFileInfo.Version = temp;
						}
					}
					break;
				case "WIFE":

					// As for HUSB, "@I0@" is skipped and any other value replaces a wife set from
					// a FAMS line.
					if (temp != "@I0@")
					{
						//Added in 5.1.3 to fix the occasional PAF problem in which a family has no identified wife
						//Historically PAF would allow one to leave these blank
						MyFamilies[_xrefid].Wife = temp;
					}
					break;
				// The remaining event tags follow the common event pattern and always add to the
				// individual under _xrefid, except CENS, which chooses individual or family by
				// RecType.
				case "_ELEC":
					EventType = LifeEvent.EventTypes.etElected;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "_EXCM":
					EventType = LifeEvent.EventTypes.etExcommunicated;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "_MISN":
					EventType = LifeEvent.EventTypes.etMission;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "BAPL":
					EventType = LifeEvent.EventTypes.etBaptismLDS;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "BAPM":
					EventType = LifeEvent.EventTypes.etBaptism;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "BARM":
					EventType = LifeEvent.EventTypes.etBar_Mitzvah;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "BASM":
					EventType = LifeEvent.EventTypes.etBat_Mitzvah;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "BLES":
					EventType = LifeEvent.EventTypes.etBlessing;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "CAST":
					EventType = LifeEvent.EventTypes.etCaste;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				// In records other than INDI and FAM the counter still advances and _isevent is
				// set, but the event is stored nowhere.
				case "CENS":
					EventType = LifeEvent.EventTypes.etCensus;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					if (RecType == RecordTypes.rtINDI)
					{
						MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);
					}
					if (RecType == RecordTypes.rtFAM)
					{
						MyFamilies[_xrefid].LifeEvents.Add(tmpEvent);
					}
					_isevent = true;
					break;
				case "CHR":
					EventType = LifeEvent.EventTypes.etChristening;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "CONF":
					EventType = LifeEvent.EventTypes.etConfirmation;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "CONL":
					EventType = LifeEvent.EventTypes.etConfirmationLDS;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "CREM":
					EventType = LifeEvent.EventTypes.etCremation;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "EDUC":
					EventType = LifeEvent.EventTypes.etEducation;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "EMIG":
					EventType = LifeEvent.EventTypes.etEmigration;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "ENDL":
					EventType = LifeEvent.EventTypes.etEndowmentLDS;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "FCOM":
					EventType = LifeEvent.EventTypes.etFirstCommunion;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "GRAD":
					EventType = LifeEvent.EventTypes.etGraduation;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "NATU":
					EventType = LifeEvent.EventTypes.etNaturalization;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "ORDN":
					EventType = LifeEvent.EventTypes.etOrdination;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "PROB":
					EventType = LifeEvent.EventTypes.etProbate;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "PROP":
					EventType = LifeEvent.EventTypes.etProperty;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "RELI":
					EventType = LifeEvent.EventTypes.etReligion;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "RETI":
					EventType = LifeEvent.EventTypes.etRetirement;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "SLGC":
					EventType = LifeEvent.EventTypes.etSealedToParentsLDS;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "SSN":
					EventType = LifeEvent.EventTypes.etSSN;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
				case "WILL":
					EventType = LifeEvent.EventTypes.etWill;

					_currevent++;
					tmpEvent = new LifeEvent();
					tmpEvent.ID = _xrefid + _currevent.ToString();
					tmpEvent.EventType = EventType;
					tmpEvent.EventText = GetEventText(EventType, temp, tag);
					tmpEvent.EventDescription = temp;
					MyIndividuals[_xrefid].LifeEvents.Add(tmpEvent);

					_isevent = true;
					break;
			}

			// Continuation lines leave _prevtag alone, so a run of CONT or CONC lines keeps
			// extending the same field named by the last ordinary tag.
			if (tag != "CONT" && tag != "CONC")
			{
				_prevtag = tag;
			}
		}
	}
}
