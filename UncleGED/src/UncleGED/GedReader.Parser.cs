/*
 * Turns GEDCOM text, one line per call, into the reader's in-memory model: individuals, families,
 * notes, sources, child links and header details. ProcessGedData splits each line into level,
 * optional cross-reference id, tag and value. It tracks the level-0 record the line belongs to
 * through _xrefid and RecType, then dispatches on the tag. Fields kept between calls let later
 * lines refine earlier ones: an event tag creates a LifeEvent keyed by _xrefid plus the running
 * counter _currevent, and the DATE, PLAC, TYPE, CONT and CONC lines after it find that event again
 * by rebuilding the key. _prevtag, _tag1, _tag2, _taglevel1, _prevsrcid and _filesrc hold the
 * surrounding context, so lines must arrive in file order.
 */
using System;
using UncleGED.Collections;
using log4net;

namespace UncleGED
{
    public partial class GedReader
    {
        #region Private Methods

        private void ProcessGedData(string lineText)
        {
            // Whitespace-only lines return before the start-up reset and before the line counter.
            // They neither use up the first-call initialisation nor take a line number.
            if (lineText.Trim().Length == 0) return;

            // currlevel is overwritten by the parse below or the method throws. currvalue stays
            // empty when the line has no value part, as in '0 @I1@ INDI' or '1 BIRT'.
            int currlevel = 0;
            string currtag;
            string currvalue = "";
            // tbefore holds the existing text of a field while a CONC or CONT line appends a piece
            // to it.
            string tbefore;
            // _bStart marks the first non-blank line given to this reader. The reset makes that
            // line start as a header with an unknown event type, no current id and no previous
            // tag. The flag is then cleared so the next line does not repeat the reset.
            if (_bStart)
            {
                EventType = LifeEvent.EventTypes.etUnknown;
                RecType = RecordTypes.rtHEAD;
                _xrefid = "";
                _prevtag = "";
                _bStart = false;
            }

            // The counter moves only for non-blank lines, so blank lines take no number. The value
            // reached at an INDI line is what is stored on that Individual and in MyIndiLines.
            _lineNumber++;

            string dataline = lineText;

            //get the level number
            string[] arrData;
            int data_start;
            // The line is cut on single spaces into at most three parts, so everything after the
            // second space stays together as the value. '1 NAME John /Smith/' gives '1', 'NAME'
            // and 'John /Smith/'. A line such as '0 HEAD' gives two parts and is accepted.
            arrData = dataline.Split(new char[] { ' ' }, 3);
            data_start = 0;
            // With fewer than two parts no tag can be found, so a bare level such as '0' is
            // rejected before the level is parsed.
            if (arrData.Length < 2) throw new Exception("Invalid GEDCOM line");

            try
            {
                // int.Parse rejects a non-numeric level such as 'X HEAD'. Its message is wrapped
                // in the same plain Exception type used for short lines, so callers see one kind
                // of failure for malformed input.
                currlevel = int.Parse(arrData[data_start++]);
            }
            catch (Exception e)
            {
                throw new Exception("Invalid GEDCOM line (" + e.Message + ")");
            }

            // A second part that starts with '@' is a cross-reference id, as in '0 @I1@ INDI'; it
            // becomes _xrefid and the tag is read from the third part. Lines whose second part is
            // a tag, like '1 FAMS @F1@', leave _xrefid unchanged. That is how every sub-line stays
            // tied to the record opened by the last id-bearing line.
            if (arrData[data_start].StartsWith("@"))
            {
                //deal with reference numbers
                if (arrData.Length < 3) throw new Exception("Invalid GEDCOM line");

                // _xrefid changes only here. A level-0 line without an id, such as HEAD or TRLR,
                // therefore keeps the id of the record before it.
                _xrefid = arrData[data_start++];
                // "0 @N1@ NOTE text" keeps its text after the tag.
                arrData = arrData[data_start].Split(new char[] { ' ' }, 2);
                // Splitting the remainder into at most two parts separates the tag from any value.
                // '0 @I1@ INDI' yields tag 'INDI' and no second part, so currvalue stays empty.
                currtag = arrData[0];
                if (arrData.Length == 2)
                    currvalue = arrData[1];
            }
            else
            {
                // Without an id, the tag is the second part and the value, if any, is the whole
                // third part. '1 SEX M' gives tag 'SEX' and value 'M'; '1 BIRT' leaves the value
                // empty.
                currtag = arrData[data_start++];
                if (arrData.Length == 3)
                    currvalue = arrData[data_start];
            }

            // set up 2 levels above current level

            currtag = currtag.Trim();
            // _tag2 and _tag1 remember the level-2 and level-1 tags above the current line, and
            // lines at deeper levels leave them alone. For '1 BIRT', '2 SOUR @S1@', '3 NOTE x',
            // the NOTE line sees _tag1 'BIRT' and _tag2 'SOUR'. The NOTE and CONC branches use
            // this to route text to the citation.
            if (currlevel == 2)
            {
                _tag2 = currtag;
            }
            else if (currlevel < 2)
            {
                // Level-0 and level-1 lines clear _tag2, so a new level-1 branch does not inherit
                // the level-2 tag of the branch before it.
                _tag2 = "";
            }
            if (currlevel == 1)
            {
                _tag1 = currtag;
            }
            else if (currlevel < 1)
            {
                // Only a level-0 line clears _tag1. Every line inside a record therefore sees the
                // level-1 tag it falls under, including the level-1 line that sets it.
                _tag1 = "";
            }

            // A level-0 line opens a record. It picks RecType, creates the record object for the
            // kinds that keep one, restarts the event counter for every kind except HEAD, and
            // returns before the tag switch below.
            if (currlevel == 0)
            {
                //New record has been detected, therefore no current field.
                _isevent = false;

                // EventType is not reset here. It keeps the last event type of the previous record
                // until an event tag in the new record changes it, which matters for the DATE
                // branch's etChange test.
                switch (currtag)
                {
                    // HEAD sets the header record type but, unlike the other record tags, leaves
                    // _currevent as it was.
                    case "HEAD":
                        // set record type and field number
                        RecType = RecordTypes.rtHEAD;
                        break;
                    case "INDI":
                        // An INDI record creates an Individual under its id and line number. Later
                        // lines of the record reach it through MyIndividuals[_xrefid].
                        Individual indi = new Individual();

                        indi.ID = _xrefid;
                        indi.LineNumber = _lineNumber;

                        // MyIndiLines maps each individual id to the line number of its INDI line
                        // and is filled at the same time as the Individual.
                        MyIndiLines.Add(_xrefid, _lineNumber);
                        MyIndividuals.Add(indi);

                        // set record type and field number
                        RecType = RecordTypes.rtINDI;
                        // _currevent restarts at 0 for each record, so the first event tag inside
                        // '@I2@' builds the key '@I2@1', the second '@I2@2', and so on.
                        _currevent = 0;
                        break;
                    case "FAM":
                        // A FAM record adds a Family under its id. The same id may already have
                        // been added by a FAMS line of an individual read earlier.
                        Family fam = new Family();

                        fam.ID = _xrefid;

                        MyFamilies.Add(fam);

                        // set record type and field number
                        RecType = RecordTypes.rtFAM;
                        _currevent = 0;
                        break;
                    case "NOTE":
                        // A level-0 NOTE uses the text carried on its own line as the starting
                        // NoteText. Later CONT and CONC lines extend it through MyNotes[_xrefid].
                        Note nt = new Note();

                        nt.ID = _xrefid;
                        nt.NoteText = currvalue;

                        MyNotes.Add(nt);

                        // set record type and field number
                        RecType = RecordTypes.rtNOTE;
                        _currevent = 0;
                        break;
                    case "SOUR":
                        // A SOUR record adds a top-level Source under its id, and AUTH, TITL,
                        // PUBL, MEDI, NOTE and their continuation lines fill it while RecType
                        // stays rtSOUR. Citations inside individuals and families are separate
                        // Source objects made by the SOUR tag case further down.
                        Source sour = new Source();

                        sour.ID = _xrefid;

                        MySources.Add(sour);

                        // set record type and field number
                        RecType = RecordTypes.rtSOUR;
                        _currevent = 0;
                        break;
                    // OBJE, REPO, SUBN and SUBM records create no object. Setting RecType still
                    // matters because later lines test it; for example, EMAIL and NAME under SUBM
                    // feed MyFileInfo.
                    case "OBJE":
                        // set record type and field number
                        RecType = RecordTypes.rtOBJE;
                        _currevent = 0;
                        break;
                    case "REPO":
                        // set record type and field number
                        RecType = RecordTypes.rtREPO;
                        _currevent = 0;
                        break;
                    case "SUBN":
                        // set record type and field number
                        RecType = RecordTypes.rtSUBN;
                        _currevent = 0;
                        break;
                    case "SUBM":
                        // set record type and field number
                        RecType = RecordTypes.rtSUBM;
                        _currevent = 0;
                        break;
                    // Any other level-0 tag, TRLR for instance, sets rtUNKN and restarts the event
                    // counter in the same way as the named record types.
                    default:
                        // set record type and field number
                        RecType = RecordTypes.rtUNKN;
                        _currevent = 0;
                        break;
                }

                // a record line carries no field data of its own
                if (currtag != "CONT" && currtag != "CONC")
                {
                    // For a NOTE record, this lets a following '1 CONT more' find _prevtag 'NOTE'
                    // and append to the record's text with a '<br/>' separator.
                    _prevtag = currtag;
                }
                // Returning here keeps level-0 lines out of the tag switch. A record tag such as
                // NOTE or SOUR is therefore never taken as a field of the previous record.
                return;
            }
            else if (currlevel == 1)
            {
                // _taglevel1 keeps the tag of the current level-1 line for the rest of its branch.
                // A SOUR citation copies it into EventTag, so '1 DEAT' followed by '2 SOUR @S3@'
                // tags that citation 'DEAT'. Clearing _isevent stops later NOTE, CONC and CONT
                // lines under a non-event level-1 line from attaching to the previous event.
                _taglevel1 = currtag;
                _isevent = false;
            }

            // parse field name
            switch (currtag)
            {
                #region Custom Tags
                // _DETS adds its event to the family without checking RecType, and sets no
                // description. A later DATE or PLAC reaches it through the etDeathOfSpouse cases
                // only while the record is a FAM.
                case "_DETS":
                    EventType = LifeEvent.EventTypes.etDeathOfSpouse;
                    // Every event case follows the same order: set EventType, advance _currevent,
                    // then build the key _xrefid + _currevent. For example, the third event inside
                    // '@F2@' is stored as '@F2@3'. DATE, PLAC, TYPE, CONT and CONC rebuild that
                    // key, so the event must be added before they run and the counter must not
                    // move in between.
                    _currevent++;
                    LifeEvent dets = new LifeEvent();
                    dets.ID = _xrefid + _currevent.ToString();
                    dets.EventType = EventType;
                    dets.EventText = GetEventText(EventType, currvalue, currtag);
                    MyFamilies[_xrefid].LifeEvents.Add(dets);
                    _isevent = true;
                    break;
                // _MILT passes the value to GetEventText for the display text and also keeps it as
                // the description. The event goes to the individual and is dated or placed through
                // the etMilitary cases.
                case "_MILT":
                    EventType = LifeEvent.EventTypes.etMilitary;
                    {
                        _currevent++;
                        LifeEvent lev = new LifeEvent();
                        lev.ID = _xrefid + _currevent.ToString();
                        lev.EventType = EventType;
                        lev.EventText = GetEventText(EventType, currvalue, currtag);
                        lev.EventDescription = currvalue;

                        MyIndividuals[_xrefid].LifeEvents.Add(lev);
                        _isevent = true;
                        break;
                    }
                // _UNKN builds an etUnknown event with empty EventText and files it under the
                // individual or the family according to RecType. In any other record type it is
                // built but kept nowhere; the counter has still advanced and _isevent is left as
                // it was.
                case "_UNKN":
                    EventType = LifeEvent.EventTypes.etUnknown;
                    {
                        _currevent++;
                        LifeEvent lev = new LifeEvent();
                        lev.ID = _xrefid + _currevent.ToString();
                        lev.EventType = EventType;
                        lev.EventText = "";
                        lev.EventDescription = currvalue;
                        switch (RecType)
                        {
                            case RecordTypes.rtINDI:
                                MyIndividuals[_xrefid].LifeEvents.Add(lev);
                                _isevent = true;
                                break;
                            case RecordTypes.rtFAM:
                                MyFamilies[_xrefid].LifeEvents.Add(lev);
                                _isevent = true;
                                break;
                            default:
                                break;
                        }
                        break;
                    }

                // _UID is copied to PafUniqueID only inside an INDI record; in other records the
                // value is dropped.
                case "_UID":
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].PafUniqueID = currvalue;
                    }
                    break;

                #endregion

                #region GEDCOM Tags

                // ADDR is stored only as the individual's own level-1 address. Whatever level it
                // came from, _prevtag still becomes 'ADDR', so a following CONT line appends to
                // the individual's Address.
                case "ADDR": // Residence address
                    if (currlevel == 1 && RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].Address = currvalue;
                    }
                    break;
                // ALIA and _AKA both store the value with every '/' removed, so 'John /Smith/'
                // becomes 'John Smith'.
                case "ALIA":
                    MyIndividuals[_xrefid].AliasName = currvalue.Replace("/", "");
                    break;
                case "_AKA":
                    MyIndividuals[_xrefid].AliasName = currvalue.Replace("/", "");
                    break;
                case "AUTH":
                    if (RecType == RecordTypes.rtSOUR)
                    {
                        MySources[_xrefid].Author = currvalue;
                    }
                    break;
                // For BIRT, a following DATE sets this event's date and fills BirthDateText only
                // while that is still empty, so the first dated birth wins. A following PLAC sets
                // the event place and overwrites BirthPlace each time.
                case "BIRT":
                    EventType = LifeEvent.EventTypes.etBirth;
                    _currevent++;
                    LifeEvent bev = new LifeEvent();
                    bev.ID = _xrefid + _currevent.ToString();
                    bev.EventType = EventType;
                    bev.EventText = GetEventText(EventType, currvalue, currtag);
                    bev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(bev);
                    _isevent = true;
                    break;
                // BURI events receive only the generic event date and place; nothing is copied
                // onto the Individual's own fields.
                case "BURI":
                    EventType = LifeEvent.EventTypes.etBurial;
                    _currevent++;
                    LifeEvent debev = new LifeEvent();
                    debev.ID = _xrefid + _currevent.ToString();
                    debev.EventType = EventType;
                    debev.EventText = GetEventText(EventType, currvalue, currtag);
                    debev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(debev);
                    _isevent = true;
                    break;
                // CHIL records the link from the family side: ChildID is the child's id taken from
                // the value, and FamilyID is the current family. FAMC lines in individual records
                // make the same kind of link from the child's side, so one relationship can lead
                // to two Add calls on MyChildren.
                case "CHIL":
                    // start of child handling GEDCOM tags
                    Child child = new Child();

                    child.ChildID = currvalue;
                    child.FamilyID = _xrefid;

                    MyChildren.Add(child);

                    // The flag is raised by the first CHIL line of the family; later CHIL lines
                    // find it already set.
                    if (!MyFamilies[_xrefid].HasChildren) MyFamilies[_xrefid].HasChildren = true;

                    break;
                // CHAN creates no LifeEvent and leaves _currevent alone. It only sets etChange so
                // that the DATE under it is read as a change timestamp, which the DATE branch
                // accepts even while _currevent is still 0.
                case "CHAN":
                    EventType = LifeEvent.EventTypes.etChange;
                    // dates are later on
                    _isevent = true;
                    break;
                // CONC joins a continuation piece, without a line break, to the field named by
                // _prevtag, the last non-continuation tag. With m_cfg.AddSpaceToConc set, a space
                // goes between the parts: 'Hello wor' plus 'ld' gives 'Hello world' normally, or
                // 'Hello wor ld' with the option on.
                case "CONC":
                    if (RecType == RecordTypes.rtNOTE)
                    {
                        // this is necessary because FTW incorrectly places source notes at level 0
                        try
                        {
                            // Any exception raised while reading or extending the note is
                            // swallowed and only logged at debug level, so the parse goes on with
                            // the next line.
                            tbefore = MyNotes[_xrefid].NoteText;
                            if (m_cfg.AddSpaceToConc) tbefore += " ";
                            MyNotes[_xrefid].NoteText = tbefore + currvalue;
                        }
                        catch
                        {
                            _logger.Debug("this is necessary because FTW incorrectly places source notes at level 0");
                        }
                    }
                    // In an individual, the target is picked in this order: the citation's note
                    // when under a SOUR line and not after TEXT; the citation's text after TEXT;
                    // the current event's note while _isevent holds; the individual's Notes when
                    // _filesrc is none of 'PAF', 'TMG' or 'LEG'; otherwise a Note in MyNotes under
                    // the individual's id.
                    if (RecType == RecordTypes.rtINDI)
                    {
                        // Under a citation, CONC after NOTE, PAGE or any tag other than TEXT lands
                        // in the Note of the source last cited. Only a preceding TEXT sends the
                        // piece to SourceText instead.
                        if ((_tag2 == "SOUR" || _tag1 == "SOUR") && _prevtag != "TEXT")
                        {
                            // The citation is looked up in the current individual's Sources by
                            // _prevsrcid, the id set by the last SOUR citation line. That citation
                            // line must already have been read.
                            tbefore = MyIndividuals[_xrefid].Sources[_prevsrcid].Note;
                            if (m_cfg.AddSpaceToConc) tbefore += " ";
                            MyIndividuals[_xrefid].Sources[_prevsrcid].Note = tbefore + currvalue;
                        }
                        else if (_prevtag == "TEXT")
                        {
                            tbefore = MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText;
                            if (m_cfg.AddSpaceToConc) tbefore += " ";
                            MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText = tbefore + currvalue;
                        }
                        else if (_isevent)
                        {
                            // The event is found by rebuilding the key of the last event created
                            // in this record; for example '@I1@4' when _currevent is 4.
                            tbefore = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote;
                            if (m_cfg.AddSpaceToConc) tbefore += " ";
                            MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote = tbefore + currvalue;
                        }
                        else if (_filesrc != "PAF" && _filesrc != "TMG" && _filesrc != "LEG")
                        {
                            // For these files the continuation is appended straight onto the
                            // individual's Notes text rather than onto a separate Note.
                            tbefore = MyIndividuals[_xrefid].Notes;
                            if (m_cfg.AddSpaceToConc) tbefore += " ";
                            MyIndividuals[_xrefid].Notes = tbefore + currvalue;
                        }
                        else
                        {
                            // For PAF, TMG and LEG files, a Note carrying the individual's id is
                            // added on each such line before its text is extended.
                            Note cnote = new Note();

                            cnote.ID = _xrefid;

                            MyNotes.Add(cnote);
                            tbefore = MyNotes[_xrefid].NoteText;
                            if (m_cfg.AddSpaceToConc) tbefore += " ";
                            MyNotes[_xrefid].NoteText = tbefore + currvalue;
                        }
                    }
                    // In a SOUR record only continuations of TITL or PUBL are joined. CONC after
                    // AUTH, NOTE or TEXT falls to the default case and the piece is dropped.
                    if (RecType == RecordTypes.rtSOUR)
                    {
                        switch (_prevtag)
                        {
                            case "TITL":
                                tbefore = MySources[_xrefid].Title;
                                if (m_cfg.AddSpaceToConc) tbefore += " ";
                                MySources[_xrefid].Title = tbefore + currvalue;
                                break;
                            case "PUBL":
                                tbefore = MySources[_xrefid].PublicationInfo;
                                if (m_cfg.AddSpaceToConc) tbefore += " ";
                                MySources[_xrefid].PublicationInfo = tbefore + currvalue;
                                break;
                            default:
                                break;
                        }
                    }

                    break;
                // CONT starts a new line of the field named by _prevtag. Most targets join with
                // '<br/>', so 'Line one' plus CONT 'Line two' becomes 'Line one<br/>Line two'.
                // Citation notes and citation text are joined with nothing between, and event
                // notes and citation pages with a single space.
                case "CONT":
                    switch (_prevtag)
                    {
                        // An ADDR continuation applies only while RecType is rtINDI, and always to
                        // the individual's Address.
                        case "ADDR":
                            if (RecType == RecordTypes.rtINDI)
                            {
                                tbefore = MyIndividuals[_xrefid].Address;
                                MyIndividuals[_xrefid].Address = tbefore + "<br/>" + currvalue;
                            }
                            break;
                        // After a NOTE, the target depends on the record: the note record's own
                        // text, a citation note, the current event note, a new Note in MyNotes
                        // under the individual's id, or the source record's Note. Family records
                        // have no branch here.
                        case "NOTE":
                            if (RecType == RecordTypes.rtNOTE)
                            {
                                tbefore = MyNotes[_xrefid].NoteText;
                                MyNotes[_xrefid].NoteText = tbefore + "<br/>" + currvalue;
                            }
                            if (RecType == RecordTypes.rtINDI)
                            {
                                // Inside a citation the piece is appended with no separator,
                                // unlike the '<br/>' used for the same NOTE in a note or source
                                // record.
                                if (_tag2 == "SOUR" || _tag1 == "SOUR")
                                {
                                    tbefore = MyIndividuals[_xrefid].Sources[_prevsrcid].Note;
                                    MyIndividuals[_xrefid].Sources[_prevsrcid].Note = tbefore + currvalue;
                                }
                                else
                                {
                                    // Event notes get a single space between lines rather than
                                    // '<br/>'.
                                    if (_isevent)
                                    {
                                        tbefore = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote;
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote = tbefore + " " + currvalue;
                                    }
                                    else
                                    {
                                        // Outside an event, each NOTE continuation in an
                                        // individual adds a Note under the individual's id, then
                                        // appends '<br/>' and the piece to the text held under
                                        // that id.
                                        Note nt = new Note();

                                        nt.ID = _xrefid;

                                        MyNotes.Add(nt);
                                        tbefore = MyNotes[_xrefid].NoteText;
                                        MyNotes[_xrefid].NoteText = tbefore + "<br/>" + currvalue;
                                    }
                                }
                            }
                            if (RecType == RecordTypes.rtSOUR)
                            {
                                tbefore = MySources[_xrefid].Note;
                                MySources[_xrefid].Note = tbefore + "<br/>" + currvalue;
                            }
                            break;
                        // AUTH and TITL continuations are joined only in a SOUR record; elsewhere
                        // the line is ignored.
                        case "AUTH":
                            if (RecType == RecordTypes.rtSOUR)
                            {
                                tbefore = MySources[_xrefid].Author;
                                MySources[_xrefid].Author = tbefore + "<br/>" + currvalue;
                            }
                            break;
                        case "TITL":
                            if (RecType == RecordTypes.rtSOUR)
                            {
                                tbefore = MySources[_xrefid].Title;
                                MySources[_xrefid].Title = tbefore + "<br/>" + currvalue;
                            }
                            break;
                        // TEXT is continued in the source record's SourceText with '<br/>'. Inside
                        // an individual it is continued in the last citation's SourceText with no
                        // separator.
                        case "TEXT":
                            if (RecType == RecordTypes.rtSOUR)
                            {
                                tbefore = MySources[_xrefid].SourceText;
                                MySources[_xrefid].SourceText = tbefore + "<br/>" + currvalue;
                            }
                            else if (RecType == RecordTypes.rtINDI)
                            {
                                tbefore = MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText;
                                MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText = tbefore + currvalue;
                            }
                            break;
                        // PAGE continuations extend the last citation's Page with a space, and
                        // only inside an individual.
                        case "PAGE":
                            if (RecType == RecordTypes.rtINDI)
                            {
                                tbefore = MyIndividuals[_xrefid].Sources[_prevsrcid].Page;
                                MyIndividuals[_xrefid].Sources[_prevsrcid].Page = tbefore + " " + currvalue;
                            }
                            break;

                        default:
                            break;
                    }

                    break;
                // DATE works in two stages. In the header, the value becomes the file's
                // CreationDate. Elsewhere it is trimmed, normalised and given to whichever
                // EventType is current, even when the DATE sits under an unrelated sub-tag,
                // because EventType changes only when an event tag is read.
                case "DATE": // covers all events dates
                    if (RecType == RecordTypes.rtHEAD)
                    {
                        // Header dates are stored as written, without trimming or normalisation.
                        MyFileInfo.CreationDate = currvalue;
                    }
                    else
                    {
                        // Trimming first keeps stray spaces from adding pieces to the split below;
                        // ' 1900' would otherwise split into an empty piece and '1900'.
                        currvalue = currvalue.Trim();

                        // Values accepted by sf.IsDate are split into at most three pieces on
                        // space, comma, dot or colon. The piece count picks the pattern used to
                        // write the DateTime from sf.DateValue: '1900' gives one piece and 'yyyy';
                        // '12 MAR 1900' gives three and 'dd MMMM yyyy'. MMMM writes the full month
                        // name of the current culture.
                        if (sf.IsDate(currvalue))
                        {
                            string[] dates = currvalue.Split(new char[] { ' ', ',', '.', ':' }, 3);
                            switch (dates.Length)
                            {
                                case 1:
                                    DateTime dt1 = sf.DateValue(currvalue);
                                    currvalue = dt1.ToString("yyyy");
                                    break;
                                case 2:
                                    int i;
                                    DateTime dt2;
                                    // int.TryParse on the first of two pieces tells day-month ('12
                                    // MAR', written as 'dd MMMM') from month-year ('MAR 1900',
                                    // written as 'MMMM yyyy'). Both forms pass the whole text to
                                    // sf.DateValue.
                                    if (int.TryParse(dates[0], out i))
                                    {
                                        dt2 = sf.DateValue(currvalue);
                                        currvalue = dt2.ToString("dd MMMM");
                                    }
                                    else
                                    {
                                        dt2 = sf.DateValue(currvalue);
                                        currvalue = dt2.ToString("MMMM yyyy");
                                    }
                                    break;
                                case 3:
                                    DateTime dt3 = sf.DateValue(currvalue);
                                    currvalue = dt3.ToString("dd MMMM yyyy");
                                    break;
                                default:
                                    DateTime dt4 = sf.DateValue(currvalue);
                                    currvalue = dt4.ToString("dd MMMM yyyy");
                                    break;
                            }
                        }
                        else
                        {
                            // Anything sf.IsDate does not accept is passed to FixDate instead, and
                            // FixDate's result is what gets stored.
                            currvalue = FixDate(currvalue);
                        }
                        // A date is attached only once an event tag has advanced _currevent in
                        // this record, or while EventType is etChange. Any other DATE met before
                        // the first event tag of a record is dropped.
                        if (_currevent > 0 || EventType == LifeEvent.EventTypes.etChange)
                        {
                            // Most event types store the normalised text as the current event's
                            // EventDateString. The exceptions are marriage (family field only),
                            // birth and death (also the first date on the individual), divorce
                            // (event and family field) and change (latest DateTime). etNationality
                            // has no case, so its date is dropped.
                            switch (EventType)
                            {
                                // etUnknown is the type of _UNKN events and also the type set by
                                // the start-up reset. RecType decides whether the individual's or
                                // the family's event is dated.
                                case LifeEvent.EventTypes.etUnknown:
                                    switch (RecType)
                                    {
                                        case RecordTypes.rtINDI:
                                            MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                            break;
                                        case RecordTypes.rtFAM:
                                            MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etDeathOfSpouse:
                                    if (RecType == RecordTypes.rtFAM)
                                    {
                                        MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                // Only the first dated birth fills BirthDateText. The event's own
                                // date is overwritten by every DATE until another event tag moves
                                // the counter.
                                case LifeEvent.EventTypes.etBirth:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        if (MyIndividuals[_xrefid].BirthDateText.Length == 0)
                                        {
                                            MyIndividuals[_xrefid].BirthDateText = currvalue;
                                        }
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etDeath:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        if (MyIndividuals[_xrefid].DeathDateText.Length == 0)
                                        {
                                            MyIndividuals[_xrefid].DeathDateText = currvalue;
                                        }
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etBurial:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etOccupation:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                // MARR creates no LifeEvent, so a marriage date exists only in
                                // MarriageDateText. It is written for family records alone, and
                                // each later DATE under the same MARR replaces it.
                                case LifeEvent.EventTypes.etMarriage:
                                    if (RecType == RecordTypes.rtFAM)
                                    {
                                        MyFamilies[_xrefid].MarriageDateText = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etResidence:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                // Divorce dates are stored only for family records. A DIV line in
                                // an individual record creates an event there, but this check
                                // leaves its date unset.
                                case LifeEvent.EventTypes.etDivorce:
                                    if (RecType == RecordTypes.rtFAM)
                                    {
                                        MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                        MyFamilies[_xrefid].DivorceDateText = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etImmigration:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etMilitary:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                // etOther comes from EVEN lines and from every tag without a case
                                // of its own. It is dated on the individual or the family
                                // according to RecType.
                                case LifeEvent.EventTypes.etOther:
                                    switch (RecType)
                                    {
                                        case RecordTypes.rtINDI:
                                            MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                            break;
                                        case RecordTypes.rtFAM:
                                            MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etElected:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etExcommunicated:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etMission:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etBaptismLDS:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etBaptism:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etBar_Mitzvah:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etBat_Mitzvah:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etBlessing:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etCaste:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                // Census dates are written in both individual and family records,
                                // matching the CENS case, which files its event under either.
                                case LifeEvent.EventTypes.etCensus:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    if (RecType == RecordTypes.rtFAM)
                                    {
                                        MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etChristening:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etConfirmation:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etConfirmationLDS:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etCremation:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etEducation:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etEmigration:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etEndowmentLDS:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etFirstCommunion:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etGraduation:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etNaturalization:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etOrdination:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etProbate:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etProperty:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etReligion:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etRetirement:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etSealedToParentsLDS:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etSSN:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                case LifeEvent.EventTypes.etWill:
                                    if (RecType == RecordTypes.rtINDI)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDateString = currvalue;
                                    }
                                    break;
                                // Change dates are kept only for individuals and families, and
                                // only when sf.IsDate accepts the normalised text. The later of
                                // the stored and new DateTime wins, so several CHAN blocks leave
                                // the most recent one.
                                case LifeEvent.EventTypes.etChange:
                                    if ((RecType == RecordTypes.rtINDI) && sf.IsDate(currvalue))
                                    {
                                        DateTime dt = sf.DateValue(currvalue);
                                        // Individuals and families each keep their own
                                        // LastChangeDate, compared as DateTime values.
                                        if (dt > MyIndividuals[_xrefid].LastChangeDate)
                                        {
                                            MyIndividuals[_xrefid].LastChangeDate = dt;
                                        }
                                    }
                                    if ((RecType == RecordTypes.rtFAM) && sf.IsDate(currvalue))
                                    {
                                        DateTime dt = sf.DateValue(currvalue);
                                        if (dt > MyFamilies[_xrefid].LastChangeDate)
                                        {
                                            MyFamilies[_xrefid].LastChangeDate = dt;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                // DEAT mirrors BIRT: a following DATE fills DeathDateText only while it is empty,
                // and a following PLAC overwrites DeathPlace as well as setting the event place.
                case "DEAT":
                    EventType = LifeEvent.EventTypes.etDeath;
                    _currevent++;
                    LifeEvent deaev = new LifeEvent();
                    deaev.ID = _xrefid + _currevent.ToString();
                    deaev.EventType = EventType;
                    deaev.EventText = GetEventText(EventType, currvalue, currtag);
                    deaev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(deaev);
                    _isevent = true;
                    break;
                // DIV files its event under the family or the individual according to RecType and,
                // unlike most event cases, sets no EventDescription. In other record types the
                // event is built but kept nowhere, though _isevent is still set.
                case "DIV":
                    EventType = LifeEvent.EventTypes.etDivorce;

                    _currevent++;
                    LifeEvent div = new LifeEvent();
                    div.ID = _xrefid + _currevent.ToString();
                    div.EventType = EventType;
                    div.EventText = GetEventText(EventType, currvalue, currtag);
                    if (RecType == RecordTypes.rtFAM)
                    {
                        MyFamilies[_xrefid].LifeEvents.Add(div);
                    }
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].LifeEvents.Add(div);
                    }
                    _isevent = true;
                    break;
                // EMAIL is taken only from a SUBM record and goes into the file's submitter
                // details.
                case "EMAIL":
                    if (RecType == RecordTypes.rtSUBM)
                    {
                        MyFileInfo.SubmitterEmail = currvalue;
                    }
                    break;
                // EVEN builds a generic etOther event. A TYPE line directly after it can rename
                // the event or turn it into an occupation; see the TYPE case.
                case "EVEN":
                    EventType = LifeEvent.EventTypes.etOther;
                    _currevent++;
                    LifeEvent even = new LifeEvent();
                    even.ID = _xrefid + _currevent.ToString();
                    even.EventType = EventType;
                    even.EventText = GetEventText(EventType, currvalue, currtag);
                    if (RecType == RecordTypes.rtFAM)
                    {
                        MyFamilies[_xrefid].LifeEvents.Add(even);
                    }
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].LifeEvents.Add(even);
                    }
                    _isevent = true;
                    break;
                // FAMC records the individual's parent family in FamilyID and also adds a Child
                // link from the child's side. A second FAMC line writes FamilyID again and adds
                // another link.
                case "FAMC": // start family references
                    MyIndividuals[_xrefid].FamilyID = currvalue;

                    Child famchild = new Child();

                    famchild.ChildID = _xrefid;
                    famchild.FamilyID = currvalue;

                    MyChildren.Add(famchild);

                    break;
                // FAMS adds a Family under the referenced id and marks the individual as having a
                // family of their own. It also lists the id in FamList, with the id as both key
                // and value.
                case "FAMS": // start family references
                    Family fam = new Family();

                    fam.ID = currvalue;

                    MyFamilies.Add(fam);

                    MyIndividuals[_xrefid].HasOwnFamily = true;
                    MyIndividuals[_xrefid].FamList.Add(currvalue, currvalue);

                    // Husband or wife is chosen from the Sex already read, so a SEX line must come
                    // before FAMS in the record. With any Sex other than 'M' or 'F', including one
                    // not yet read, neither slot is filled here, and only the family's HUSB and
                    // WIFE lines can fill it.
                    switch (MyIndividuals[_xrefid].Sex)
                    {
                        case "M":
                            MyFamilies[currvalue].Husband = _xrefid;
                            break;
                        case "F":
                            MyFamilies[currvalue].Wife = _xrefid;
                            break;
                    }
                    break;
                // FILE is read only inside the header, as MyFileInfo.SourceFile.
                case "FILE":
                    if (RecType == RecordTypes.rtHEAD)
                    {
                        MyFileInfo.SourceFile = currvalue;
                    }
                    break;
                case "HUSB": // identify husband in family
                    if (currvalue != "@I0@") // deals with FTW singe parent records
                    {
                        // Whichever is read last decides Husband: this HUSB line in the family
                        // record, or a FAMS line in the husband's record.
                        MyFamilies[_xrefid].Husband = currvalue;
                    }
                    break;
                case "IMMI":
                    EventType = LifeEvent.EventTypes.etImmigration;
                    _currevent++;
                    LifeEvent imev = new LifeEvent();
                    imev.ID = _xrefid + _currevent.ToString();
                    imev.EventType = EventType;
                    imev.EventText = GetEventText(EventType, currvalue, currtag);
                    imev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(imev);
                    _isevent = true;
                    break;
                // MARR advances _currevent without adding a LifeEvent and leaves _isevent as it
                // was. The following DATE and PLAC reach the etMarriage cases and land in
                // MarriageDateText and MarriagePlace. DidMarry is set only in a family record.
                case "MARR":
                    if (RecType == RecordTypes.rtFAM)
                    {
                        MyFamilies[_xrefid].DidMarry = true;
                    }
                    EventType = LifeEvent.EventTypes.etMarriage;
                    _currevent++;
                    break;
                // MEDI applies only to a source record.
                case "MEDI": // identify media type
                    if (RecType == RecordTypes.rtSOUR)
                    {
                        MySources[_xrefid].Media = currvalue;
                    }
                    break;
                // NAME is read in three records: in the header it goes to SourceName, in SUBM to
                // SubmitterName, and in an individual at level 1 it supplies the name parts.
                case "NAME": // name in format forename /surname/
                    if (RecType == RecordTypes.rtHEAD)
                    {
                        MyFileInfo.SourceName = currvalue;
                    }
                    if (RecType == RecordTypes.rtSUBM)
                    {
                        MyFileInfo.SubmitterName = currvalue;
                    }
                    if (currlevel == 1 && RecType == RecordTypes.rtINDI)
                    {
                        // GotName keeps the first level-1 NAME of the individual, and later NAME
                        // lines are ignored. The whole value is first stored as Surname, so a name
                        // without slashes is kept as it is.
                        if (!MyIndividuals[_xrefid].GotName)
                        {
                            MyIndividuals[_xrefid].Surname = currvalue;

                            if (currvalue.Contains( "/"))
                            {
                                string foreN = "";
                                string surN = "";
                                string suff = "";

                                // ExtractName writes three parts through its ref arguments, which
                                // start empty here. All three then replace the individual's
                                // fields, overwriting the whole-value Surname set above.
                                ExtractName(currvalue, ref foreN, ref surN, ref suff);
                                MyIndividuals[_xrefid].Forenames = foreN;
                                MyIndividuals[_xrefid].Surname = surN;
                                MyIndividuals[_xrefid].Suffix = suff;
                            }

                            // With m_cfg.SurnamesAllCaps on, a non-empty surname is passed through
                            // sf.UCase before the name is marked as read.
                            if (m_cfg.SurnamesAllCaps && MyIndividuals[_xrefid].Surname != "")
                            {
                                MyIndividuals[_xrefid].Surname = sf.UCase(MyIndividuals[_xrefid].Surname);
                            }

                            MyIndividuals[_xrefid].GotName = true;
                        }
                    }
                    break;
                // NATI only sets etNationality: it adds no event, leaves _currevent alone and does
                // not store its own value. A following PLAC stores Nationality, but only when an
                // earlier event in this record has already made _currevent positive. A following
                // DATE is dropped, because etNationality has no date case.
                case "NATI":
                    EventType = LifeEvent.EventTypes.etNationality;
                    break;
                case "NOTE": // multiple tags:
                    // (1) set up new data for Notes
                    // (2) note field for Individual
                    // (3) note field for Source
                    // (4) note field for Event
                    if (RecType == RecordTypes.rtINDI)
                    {
                        // Under a citation (a level-1 or level-2 SOUR above this line) the value
                        // replaces the Note of the source last cited.
                        if (_tag2 == "SOUR" || _tag1 == "SOUR")
                        {
                            MyIndividuals[_xrefid].Sources[_prevsrcid].Note = currvalue;
                        }
                        else
                        {
                            // Elsewhere in an individual, the note goes where _filesrc from the
                            // header says. PAF keeps the text in a Note under the individual's id
                            // and stores that id in Notes. FTM treats the value as a note id, adds
                            // a Note under it without setting text, and stores the id. TMG and LEG
                            // use the event note or Notes. FTW stores the text in Notes. Any other
                            // value stores nothing.
                            switch (_filesrc)
                            {
                                case "PAF":
                                    Note note = new Note();

                                    note.ID = _xrefid;

                                    MyNotes.Add(note);

                                    MyNotes[_xrefid].NoteText = currvalue;

                                    // In the PAF case, Notes holds the individual's id rather than
                                    // text, pointing at the Note just added to MyNotes.
                                    MyIndividuals[_xrefid].Notes = _xrefid;
                                    break;
                                case "FTM":
                                    Note note2 = new Note();

                                    note2.ID = currvalue;

                                    MyNotes.Add(note2);

                                    // For FTM, Notes keeps the value as a note id; any text under
                                    // that id is whatever the level-0 NOTE record with the same id
                                    // puts into MyNotes.
                                    MyIndividuals[_xrefid].Notes = currvalue;
                                    break;
                                case "TMG":
                                case "LEG":
                                    // A level-1 line has just cleared _isevent, so a level-1 NOTE
                                    // here always goes to Notes. A level-2 NOTE inside an event
                                    // branch, as in '1 BIRT' then '2 NOTE born at home', becomes
                                    // that event's note, since _tag2 is then 'NOTE'.
                                    if ((_tag2 == "NOTE" || _tag1 == "NOTE") && _isevent)
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventNote = currvalue;
                                    }
                                    else
                                    {
                                        MyIndividuals[_xrefid].Notes = currvalue;
                                    }
                                    break;
                                case "FTW":
                                    MyIndividuals[_xrefid].Notes = currvalue;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // For families, PAF and any _filesrc not listed keep the text in a Note under
                    // the family's id and store that id in Notes. FTM, FTW and LEG store the value
                    // in Notes directly.
                    if (RecType == RecordTypes.rtFAM)
                    {
                        switch (_filesrc)
                        {
                            case "PAF":
                                Note n = new Note();

                                n.ID = _xrefid;

                                MyNotes.Add(n);

                                MyNotes[_xrefid].NoteText = currvalue;

                                MyFamilies[_xrefid].Notes = _xrefid;
                                break;
                            case "FTM":
                            case "FTW":
                            case "LEG":
                                MyFamilies[_xrefid].Notes = currvalue;
                                break;
                            default:
                                Note n2 = new Note();

                                n2.ID = _xrefid;

                                MyNotes.Add(n2);

                                MyNotes[_xrefid].NoteText = currvalue;

                                MyFamilies[_xrefid].Notes = _xrefid;
                                break;
                        }
                    }
                    // In a source record the value replaces Source.Note. In a note record it
                    // replaces the record's text, including any text taken from the level-0 line.
                    if (RecType == RecordTypes.rtSOUR)
                    {
                        MySources[_xrefid].Note = currvalue;
                    }

                    if (RecType == RecordTypes.rtNOTE)
                    {
                        MyNotes[_xrefid].NoteText = currvalue;
                    }
                    break;
                // OCCU keeps its value as the event description. When that value is empty, the
                // first PLAC fills the description instead of the place, and a second PLAC fills
                // the place.
                case "OCCU": // start of personal attributes GEDCOM tags
                    EventType = LifeEvent.EventTypes.etOccupation;
                    _currevent++;
                    LifeEvent occev = new LifeEvent();
                    occev.ID = _xrefid + _currevent.ToString();
                    occev.EventType = EventType;
                    occev.EventDescription = currvalue;
                    occev.EventText = GetEventText(EventType, currvalue, currtag);
                    MyIndividuals[_xrefid].LifeEvents.Add(occev);
                    _isevent = true;
                    break;
                // PAGE and ABBR go to the citation last opened in this individual, found by
                // _prevsrcid. In family and source records they are ignored.
                case "PAGE": // part of source-related GEDCOM tags
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].Sources[_prevsrcid].Page = currvalue;
                    }
                    break;
                case "ABBR": // part of source-related GEDCOM tags
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].Sources[_prevsrcid].Abbreviation = currvalue;
                    }
                    break;
                case "PUBL":
                    if (RecType == RecordTypes.rtSOUR)
                    {
                        MySources[_xrefid].PublicationInfo = currvalue;
                    }
                    break;
                // With m_cfg.LocStripTrailingPunc on, the place first passes through
                // StripLocTrailingPunc.
                case "PLAC": // place where event occurred
                    if (m_cfg.LocStripTrailingPunc == true)
                    {
                        currvalue = StripLocTrailingPunc(currvalue);
                    }
                    // Places are dropped in the header, and are kept only once some event tag has
                    // advanced the counter in this record. Which field then receives the place
                    // depends on EventType, as with DATE.
                    if (RecType != RecordTypes.rtHEAD && _currevent > 0)
                    {
                        // Birth and death places also go onto BirthPlace and DeathPlace; marriage
                        // places exist only as MarriagePlace; nationality places become
                        // Nationality. etChange has no case, so a PLAC under CHAN is dropped.
                        switch (EventType)
                        {
                            case LifeEvent.EventTypes.etUnknown:
                                switch (RecType)
                                {
                                    case RecordTypes.rtINDI:
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                        break;
                                    case RecordTypes.rtFAM:
                                        MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case LifeEvent.EventTypes.etOther:
                                switch (RecType)
                                {
                                    case RecordTypes.rtINDI:
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                        break;
                                    case RecordTypes.rtFAM:
                                        MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case LifeEvent.EventTypes.etDeathOfSpouse:
                                if (RecType == RecordTypes.rtFAM)
                                {
                                    MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etBirth:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    // BirthPlace is overwritten by each PLAC while BirthDateText
                                    // keeps the first date, so the two can come from different
                                    // birth events.
                                    MyIndividuals[_xrefid].BirthPlace = currvalue;
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etDeath:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].DeathPlace = currvalue;
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etBurial:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etOccupation:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    if (MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDescription == "")
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventDescription = currvalue;
                                    }
                                    else
                                    {
                                        MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                    }
                                }
                                break;
                            case LifeEvent.EventTypes.etMarriage:
                                if (RecType == RecordTypes.rtFAM)
                                {
                                    MyFamilies[_xrefid].MarriagePlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etResidence:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etDivorce:
                                if (RecType == RecordTypes.rtFAM)
                                {
                                    MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etNationality:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].Nationality = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etImmigration:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etMilitary:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etElected:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etExcommunicated:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etMission:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etBaptismLDS:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etBaptism:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etBar_Mitzvah:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etBat_Mitzvah:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etBlessing:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etCaste:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etCensus:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                if (RecType == RecordTypes.rtFAM)
                                {
                                    MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etChristening:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etConfirmation:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etConfirmationLDS:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etCremation:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etEducation:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etEmigration:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etEndowmentLDS:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etFirstCommunion:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etGraduation:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etNaturalization:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etOrdination:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etProbate:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etProperty:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etReligion:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etRetirement:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etSealedToParentsLDS:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etSSN:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            case LifeEvent.EventTypes.etWill:
                                if (RecType == RecordTypes.rtINDI)
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventPlace = currvalue;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // REFN is kept for individuals and families; in other records it is dropped.
                case "REFN":
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].ReferenceNumber = currvalue;
                    }
                    if (RecType == RecordTypes.rtFAM)
                    {
                        MyFamilies[_xrefid].ReferenceNumber = currvalue;
                    }
                    break;
                // RESI creates a residence event that is dated and placed through the etResidence
                // cases.
                case "RESI":
                    EventType = LifeEvent.EventTypes.etResidence;
                    _currevent++;
                    LifeEvent resev = new LifeEvent();
                    resev.ID = _xrefid + _currevent.ToString();
                    resev.EventType = EventType;
                    resev.EventText = GetEventText(EventType, currvalue, currtag);
                    resev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(resev);
                    _isevent = true;
                    break;
                // SEX is stored as given. FAMS lines later in the record read it to choose husband
                // or wife.
                case "SEX":
                    MyIndividuals[_xrefid].Sex = currvalue;
                    break;
                // In the header the SOUR value is stored as MyFileInfo.Source and also yields
                // _filesrc through sf. _filesrc is compared with 'PAF', 'FTM', 'TMG', 'LEG' and
                // 'FTW' in the NOTE and CONC branches for the rest of the file.
                case "SOUR":
                    if (RecType == RecordTypes.rtHEAD)
                    {
                        _filesrc = sf.UCase(sf.Left(currvalue, 3));
                        MyFileInfo.Source = currvalue;
                    }

                    // A value starting with '@' is a citation. It creates a Source with the cited
                    // id and stores that id in _prevsrcid for later PAGE, ABBR, TEXT, NOTE, CONT
                    // and CONC lines. EventTag is the level-1 tag above: '1 SOUR @S1@' gives
                    // 'SOUR', and '2 SOUR @S1@' under '1 BIRT' gives 'BIRT'. Outside individuals
                    // and families the Source is not attached, but _prevsrcid still changes.
                    if (sf.Left(currvalue, 1) == "@")
                    {
                        Source sour = new Source();

                        // start source
                        sour.ID = currvalue;
                        _prevsrcid = currvalue;
                        sour.EventTag = _taglevel1;

                        switch (RecType)
                        {
                            case RecordTypes.rtINDI:
                                MyIndividuals[_xrefid].Sources.Add(sour);
                                break;
                            case RecordTypes.rtFAM:
                                MyFamilies[_xrefid].Sources.Add(sour);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // TEXT under a citation replaces that citation's SourceText. The check on
                // _prevsrcid skips it while no citation id has been recorded.
                case "TEXT": // part of source-spcific tags
                    if (_prevsrcid != "" && RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].Sources[_prevsrcid].SourceText = currvalue;
                    }
                    break;
                // TIME is read only in the header and stored alongside CreationDate.
                case "TIME":
                    if (RecType == RecordTypes.rtHEAD)
                    {
                        MyFileInfo.CreationTime = currvalue;
                    }
                    break;
                // TITL is the title of a source record, or an individual's title when it appears
                // at level 1. Deeper TITL lines in an individual are ignored.
                case "TITL":
                    if (RecType == RecordTypes.rtSOUR)
                    {
                        MySources[_xrefid].Title = currvalue;
                    }

                    if (RecType == RecordTypes.rtINDI)
                    {
                        if (currlevel == 1)
                            MyIndividuals[_xrefid].Title = currvalue;
                    }

                    break;
                case "TYPE": // FTW uses this to allow Occupation to be subdivided
                    // TYPE acts only directly after EVEN, because _prevtag is the previous
                    // non-continuation tag. With '1 EVEN', '2 DATE 1900', '2 TYPE Award', the
                    // event is left unchanged, since _prevtag is 'DATE' when TYPE arrives.
                    if (_prevtag == "EVEN")
                    {
                        // The value 'Occupation' retypes the last individual event as etOccupation
                        // and puts 'Occupation: ' before its text. Any other value goes before the
                        // event text with a space, or replaces the text when it is exactly
                        // 'Event'; for example, TYPE 'Award' on text 'in London' gives 'Award in
                        // London'.
                        if (currvalue == "Occupation")
                        {
                            MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventType = LifeEvent.EventTypes.etOccupation;

                            string itxt = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText;
                            MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = "Occupation: " + itxt;
                        }
                        else
                        {
                            if (RecType == RecordTypes.rtFAM)
                            {
                                string itxt = MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText;

                                if (itxt != "Event")
                                {
                                    MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = currvalue + " " + itxt;
                                }
                                else
                                {
                                    MyFamilies[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = currvalue;
                                }
                            }
                            if (RecType == RecordTypes.rtINDI)
                            {
                                string itxt = MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText;

                                if (itxt != "Event")
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = currvalue + " " + itxt;
                                }
                                else
                                {
                                    MyIndividuals[_xrefid].LifeEvents[_xrefid + _currevent.ToString()].EventText = currvalue;
                                }
                            }
                        }
                    }
                    break;
                // VERS is kept only while the header's Version is still empty, so the first VERS
                // line met in the header is the one stored.
                case "VERS":
                    if (RecType == RecordTypes.rtHEAD)
                    {
                        if (MyFileInfo.Version == "") MyFileInfo.Version = currvalue;
                    }
                    break;
                case "WIFE": // identify wife in family
                    if (currvalue != "@I0@") // deals with FTW singe parent records
                    {
                        MyFamilies[_xrefid].Wife = currvalue;
                    }
                    break;
                #endregion

                #region Less Common Tags
                // _ELEC, _EXCM and _MISN are custom individual events built like BIRT. Each is
                // dated and placed through its own EventType case.
                case "_ELEC":
                    EventType = LifeEvent.EventTypes.etElected;
                    _currevent++;
                    LifeEvent elev = new LifeEvent();
                    elev.ID = _xrefid + _currevent.ToString();
                    elev.EventType = EventType;
                    elev.EventText = GetEventText(EventType, currvalue, currtag);
                    elev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(elev);
                    _isevent = true;
                    break;
                case "_EXCM":
                    EventType = LifeEvent.EventTypes.etExcommunicated;
                    _currevent++;
                    LifeEvent excmev = new LifeEvent();
                    excmev.ID = _xrefid + _currevent.ToString();
                    excmev.EventType = EventType;
                    excmev.EventText = GetEventText(EventType, currvalue, currtag);
                    excmev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(excmev);
                    _isevent = true;
                    break;
                case "_MISN":
                    EventType = LifeEvent.EventTypes.etMission;
                    _currevent++;
                    LifeEvent mev = new LifeEvent();
                    mev.ID = _xrefid + _currevent.ToString();
                    mev.EventType = EventType;
                    mev.EventText = GetEventText(EventType, currvalue, currtag);
                    mev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(mev);
                    _isevent = true;
                    break;
                // From here to WILL every tag creates an event in the same pattern, differing only
                // in EventType, which the DATE and PLAC branches use to route the values. All
                // except CENS file under the individual without checking RecType.
                case "BAPL":
                    EventType = LifeEvent.EventTypes.etBaptismLDS;
                    _currevent++;
                    LifeEvent blds = new LifeEvent();
                    blds.ID = _xrefid + _currevent.ToString();
                    blds.EventType = EventType;
                    blds.EventText = GetEventText(EventType, currvalue, currtag);
                    blds.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(blds);
                    _isevent = true;
                    break;
                case "BAPM":
                    EventType = LifeEvent.EventTypes.etBaptism;
                    _currevent++;
                    LifeEvent bap = new LifeEvent();
                    bap.ID = _xrefid + _currevent.ToString();
                    bap.EventType = EventType;
                    bap.EventText = GetEventText(EventType, currvalue, currtag);
                    bap.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(bap);
                    _isevent = true;
                    break;
                case "BARM":
                    EventType = LifeEvent.EventTypes.etBar_Mitzvah;
                    _currevent++;
                    LifeEvent barm = new LifeEvent();
                    barm.ID = _xrefid + _currevent.ToString();
                    barm.EventType = EventType;
                    barm.EventText = GetEventText(EventType, currvalue, currtag);
                    barm.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(barm);
                    _isevent = true;
                    break;
                case "BASM":
                    EventType = LifeEvent.EventTypes.etBat_Mitzvah;
                    _currevent++;
                    LifeEvent basm = new LifeEvent();
                    basm.ID = _xrefid + _currevent.ToString();
                    basm.EventType = EventType;
                    basm.EventText = GetEventText(EventType, currvalue, currtag);
                    basm.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(basm);
                    _isevent = true;
                    break;
                case "BLES":
                    EventType = LifeEvent.EventTypes.etBlessing;
                    _currevent++;
                    LifeEvent bles = new LifeEvent();
                    bles.ID = _xrefid + _currevent.ToString();
                    bles.EventType = EventType;
                    bles.EventText = GetEventText(EventType, currvalue, currtag);
                    bles.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(bles);
                    _isevent = true;
                    break;
                case "CAST":
                    EventType = LifeEvent.EventTypes.etCaste;
                    _currevent++;
                    LifeEvent cstev = new LifeEvent();
                    cstev.ID = _xrefid + _currevent.ToString();
                    cstev.EventType = EventType;
                    cstev.EventText = GetEventText(EventType, currvalue, currtag);
                    cstev.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(cstev);
                    _isevent = true;
                    break;
                // CENS is the only tag in this group that can file its event under a family as
                // well as an individual. In other record types the event is built but kept
                // nowhere.
                case "CENS":
                    EventType = LifeEvent.EventTypes.etCensus;
                    _currevent++;
                    LifeEvent cens = new LifeEvent();
                    cens.ID = _xrefid + _currevent.ToString();
                    cens.EventType = EventType;
                    cens.EventText = GetEventText(EventType, currvalue, currtag);
                    cens.EventDescription = currvalue;
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].LifeEvents.Add(cens);
                    }
                    if (RecType == RecordTypes.rtFAM)
                    {
                        MyFamilies[_xrefid].LifeEvents.Add(cens);
                    }
                    _isevent = true;
                    break;
                case "CHR":
                    EventType = LifeEvent.EventTypes.etChristening;
                    _currevent++;
                    LifeEvent chr = new LifeEvent();
                    chr.ID = _xrefid + _currevent.ToString();
                    chr.EventType = EventType;
                    chr.EventText = GetEventText(EventType, currvalue, currtag);
                    chr.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(chr);
                    _isevent = true;
                    break;
                case "CONF":
                    EventType = LifeEvent.EventTypes.etConfirmation;
                    _currevent++;
                    LifeEvent conf = new LifeEvent();
                    conf.ID = _xrefid + _currevent.ToString();
                    conf.EventType = EventType;
                    conf.EventText = GetEventText(EventType, currvalue, currtag);
                    conf.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(conf);
                    _isevent = true;
                    break;
                case "CONL":
                    EventType = LifeEvent.EventTypes.etConfirmationLDS;
                    _currevent++;
                    LifeEvent cnfl = new LifeEvent();
                    cnfl.ID = _xrefid + _currevent.ToString();
                    cnfl.EventType = EventType;
                    cnfl.EventText = GetEventText(EventType, currvalue, currtag);
                    cnfl.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(cnfl);
                    _isevent = true;
                    break;
                case "CREM":
                    EventType = LifeEvent.EventTypes.etCremation;
                    _currevent++;
                    LifeEvent crem = new LifeEvent();
                    crem.ID = _xrefid + _currevent.ToString();
                    crem.EventType = EventType;
                    crem.EventText = GetEventText(EventType, currvalue, currtag);
                    crem.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(crem);
                    _isevent = true;
                    break;
                case "EDUC":
                    EventType = LifeEvent.EventTypes.etEducation;
                    _currevent++;
                    LifeEvent educ = new LifeEvent();
                    educ.ID = _xrefid + _currevent.ToString();
                    educ.EventType = EventType;
                    educ.EventText = GetEventText(EventType, currvalue, currtag);
                    educ.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(educ);
                    _isevent = true;
                    break;
                case "EMIG":
                    EventType = LifeEvent.EventTypes.etEmigration;
                    _currevent++;
                    LifeEvent emig = new LifeEvent();
                    emig.ID = _xrefid + _currevent.ToString();
                    emig.EventType = EventType;
                    emig.EventText = GetEventText(EventType, currvalue, currtag);
                    emig.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(emig);
                    _isevent = true;
                    break;
                case "ENDL":
                    EventType = LifeEvent.EventTypes.etEndowmentLDS;
                    _currevent++;
                    LifeEvent endl = new LifeEvent();
                    endl.ID = _xrefid + _currevent.ToString();
                    endl.EventType = EventType;
                    endl.EventText = GetEventText(EventType, currvalue, currtag);
                    endl.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(endl);
                    _isevent = true;
                    break;
                case "FCOM":
                    EventType = LifeEvent.EventTypes.etFirstCommunion;
                    _currevent++;
                    LifeEvent fcom = new LifeEvent();
                    fcom.ID = _xrefid + _currevent.ToString();
                    fcom.EventType = EventType;
                    fcom.EventText = GetEventText(EventType, currvalue, currtag);
                    fcom.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(fcom);
                    _isevent = true;
                    break;
                case "GRAD":
                    EventType = LifeEvent.EventTypes.etGraduation;
                    _currevent++;
                    LifeEvent grad = new LifeEvent();
                    grad.ID = _xrefid + _currevent.ToString();
                    grad.EventType = EventType;
                    grad.EventText = GetEventText(EventType, currvalue, currtag);
                    grad.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(grad);
                    _isevent = true;
                    break;
                case "NATU":
                    EventType = LifeEvent.EventTypes.etNaturalization;
                    _currevent++;
                    LifeEvent natu = new LifeEvent();
                    natu.ID = _xrefid + _currevent.ToString();
                    natu.EventType = EventType;
                    natu.EventText = GetEventText(EventType, currvalue, currtag);
                    natu.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(natu);
                    _isevent = true;
                    break;
                case "ORDN":
                    EventType = LifeEvent.EventTypes.etOrdination;
                    _currevent++;
                    LifeEvent ordn = new LifeEvent();
                    ordn.ID = _xrefid + _currevent.ToString();
                    ordn.EventType = EventType;
                    ordn.EventText = GetEventText(EventType, currvalue, currtag);
                    ordn.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(ordn);
                    _isevent = true;
                    break;
                case "PROB":
                    EventType = LifeEvent.EventTypes.etProbate;
                    _currevent++;
                    LifeEvent prob = new LifeEvent();
                    prob.ID = _xrefid + _currevent.ToString();
                    prob.EventType = EventType;
                    prob.EventText = GetEventText(EventType, currvalue, currtag);
                    prob.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(prob);
                    _isevent = true;
                    break;
                case "PROP":
                    EventType = LifeEvent.EventTypes.etProperty;
                    _currevent++;
                    LifeEvent prop = new LifeEvent();
                    prop.ID = _xrefid + _currevent.ToString();
                    prop.EventType = EventType;
                    prop.EventText = GetEventText(EventType, currvalue, currtag);
                    prop.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(prop);
                    _isevent = true;
                    break;
                case "RELI":
                    EventType = LifeEvent.EventTypes.etReligion;
                    _currevent++;
                    LifeEvent reli = new LifeEvent();
                    reli.ID = _xrefid + _currevent.ToString();
                    reli.EventType = EventType;
                    reli.EventText = GetEventText(EventType, currvalue, currtag);
                    reli.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(reli);
                    _isevent = true;
                    break;
                case "RETI":
                    EventType = LifeEvent.EventTypes.etRetirement;
                    _currevent++;
                    LifeEvent reti = new LifeEvent();
                    reti.ID = _xrefid + _currevent.ToString();
                    reti.EventType = EventType;
                    reti.EventText = GetEventText(EventType, currvalue, currtag);
                    reti.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(reti);
                    _isevent = true;
                    break;
                case "SLGC":
                    EventType = LifeEvent.EventTypes.etSealedToParentsLDS;
                    _currevent++;
                    LifeEvent slgc = new LifeEvent();
                    slgc.ID = _xrefid + _currevent.ToString();
                    slgc.EventType = EventType;
                    slgc.EventText = GetEventText(EventType, currvalue, currtag);
                    slgc.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(slgc);
                    _isevent = true;
                    break;
                case "SSN":
                    EventType = LifeEvent.EventTypes.etSSN;
                    _currevent++;
                    LifeEvent ssn = new LifeEvent();
                    ssn.ID = _xrefid + _currevent.ToString();
                    ssn.EventType = EventType;
                    ssn.EventText = GetEventText(EventType, currvalue, currtag);
                    ssn.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(ssn);
                    _isevent = true;
                    break;
                case "WILL":
                    EventType = LifeEvent.EventTypes.etWill;
                    _currevent++;
                    LifeEvent will = new LifeEvent();
                    will.ID = _xrefid + _currevent.ToString();
                    will.EventType = EventType;
                    will.EventText = GetEventText(EventType, currvalue, currtag);
                    will.EventDescription = currvalue;
                    MyIndividuals[_xrefid].LifeEvents.Add(will);
                    _isevent = true;
                    break;
                #endregion

                #region Tags Not Implemented

                // ADOP, CALN, DATA and REPO are stored nowhere, but they still become _prevtag. A
                // DATE beneath DATA is handled under whatever EventType is current.
                case "ADOP":
                    break;
                case "CALN":
                    break;
                case "DATA":
                    break;
                case "REPO":
                    break;

                #endregion

                // Any tag without a case becomes an etOther event, filed under the individual or
                // family according to RecType, with the tag passed to GetEventText. Sub-tags such
                // as '2 GIVN John' under NAME therefore add events too. In the header, for example
                // '1 GEDC', the event is built and dropped, but _currevent still advances.
                default:
                    EventType = LifeEvent.EventTypes.etOther;
                    _currevent++;

                    LifeEvent other = new LifeEvent();
                    other.ID = _xrefid + _currevent.ToString();
                    other.EventType = EventType;
                    other.EventText = GetEventText(EventType, currvalue, currtag);
                    other.EventDescription = currvalue;

                    if (RecType == RecordTypes.rtFAM)
                    {
                        MyFamilies[_xrefid].LifeEvents.Add(other);
                    }
                    if (RecType == RecordTypes.rtINDI)
                    {
                        MyIndividuals[_xrefid].LifeEvents.Add(other);
                    }
                    _isevent = true;
                    break;
            }

            // _prevtag skips CONT and CONC so that a chain of continuation lines keeps pointing at
            // the field it extends. After '1 NOTE a', '2 CONC b', '2 CONT c', both continuation
            // lines find _prevtag 'NOTE'.
            if (currtag != "CONT" && currtag != "CONC")
            {
                _prevtag = currtag;
            }
        }
        #endregion
    }
}
