/*
 * Builds the chronology, statistics and cross-family links for the generated pages, using the
 * parsed families, individuals, children and life events held by GedReader. GetTimeLineEvents
 * makes four passes: marriages, births, deaths and other life events. Each pass parses dates
 * through Utils.Tools.GetDates, keeps events up to m_cfg.ChronoCutOff, and adds HTML-encoded
 * sentences, optionally linked, to a new MyTimeLineEntries. GetMoreStats reads the same
 * collections to produce a MoreStats summary. GetOtherMarriages gathers a person's other family
 * IDs, and GetOtherLink turns one such ID into a "See"/"OR" anchor. The remaining helpers reshape
 * place and occupation text, and the properties expose checking limits held in backing fields.
 */
using System;
using System.Collections;
using System.Text;
using System.Linq;
using System.Net;

using UncleGED.Application;
using UncleGED.Collections;
using UncleGED.Collections.LifeEvent;
using UncleGED.Collections.Ordinance;
using UncleGED.Collections.Folio;
using UncleGED.Utils;
using UncleGED.Logging;

namespace UncleGED
{
  public partial class GedReader
  {
    /// <summary>
    /// Replaces MyTimeLineEntries on every call, so earlier entries are dropped. Each entry carries
    /// a colour style and a key. The key is "M" plus the family ID, "B" or "D" plus the individual
    /// ID, or the life event's own ID.
    /// </summary>
    private void GetTimeLineEvents()
    {
      // scan all of the lifeevents and marriages and create struct-like entries
      // for the timeline xml generator

      int iCnt, iFamCount, iEvCount;
      DateTime iYr;
      iYr = DateTime.MinValue;
      int iiYear = 0;
      string sLine, sDateString, sDate1, sEvent, sLocation;
      string sLinkStyle;
      Boolean bTimeLineYearIsApproximate = false;
      int sortOrder = 0;
      string sLinkPage = "";
      string sLinkPage2 = "";
      string sOtherID;
      int iTestFile;
      // The double quote, used around href values.
      char dq = '"';

      // Created before any pass so that all four passes add to the same collection.
      MyTimeLineEntries = new TimeLineEntries();

      // marriages / partnerships

      iFamCount = MyFamilies.Count;
      if (iFamCount != 0)
      {
        for (iCnt = 0; iCnt <= iFamCount - 1; iCnt++)
        {
          // is date before cutoff?

          sEvent = "";
          sDateString = MyFamilies[iCnt].MarriageDateText;
          Utils.Tools.GetDates(sDateString, ref iYr, ref iiYear, ref bTimeLineYearIsApproximate, ref sortOrder);

          // The cutoff is inclusive: with ChronoCutOff 1900, a year of 1900 is kept and 1901 is
          // skipped. A year of 0 is treated as "no usable year" and skipped.
          if (iiYear <= m_cfg.ChronoCutOff && iiYear != 0)
          {
            // event OK, add to timeline

            if (MyFamilies[iCnt].Husband != "?" && MyIndividuals[MyFamilies[iCnt].Husband].BirthDateText != Privacy)
            {
              // The husband's page is the first link target unless the Files page style overrides
              // it below.
              sLinkPage = MyIndividuals[MyFamilies[iCnt].Husband].LinkPage;

              // The display name is "Forenames Surname", with ", Suffix" added when a suffix
              // exists, e.g. "John Smith, Jr".
              sLine = MyIndividuals[MyFamilies[iCnt].Husband].Forenames + " " + MyIndividuals[MyFamilies[iCnt].Husband].Surname;
              if (MyIndividuals[MyFamilies[iCnt].Husband].Suffix != "")
              {
                sLine = sLine + ", " + MyIndividuals[MyFamilies[iCnt].Husband].Suffix;
              }
            }
            else
            {
              // "?" marks a partner who is absent or whose birth text equals Privacy. Later steps
              // test for it and emit it unlinked.
              sLine = "?";
            }
            if (MyFamilies[iCnt].Wife != "?" && MyIndividuals[MyFamilies[iCnt].Wife].BirthDateText != Privacy)
            {
              sLinkPage2 = MyIndividuals[MyFamilies[iCnt].Wife].LinkPage;

              // sLocation holds the wife's display name here and not a place.
              sLocation = MyIndividuals[MyFamilies[iCnt].Wife].Forenames + " " + MyIndividuals[MyFamilies[iCnt].Wife].Surname;
              if (MyIndividuals[MyFamilies[iCnt].Wife].Suffix != "")
              {
                sLocation = sLocation + ", " + MyIndividuals[MyFamilies[iCnt].Wife].Suffix;
              }
            }
            else
            {
              sLocation = "?";
            }

            // In the Files page style, both partners link to the family page instead of their own
            // pages.
            if (m_cfg.PageStyle == Project.PageStyles.Files)
            {
              sOtherID = sf.Right(MyFamilies[iCnt].ID, sf.Len(MyFamilies[iCnt].ID) - 2);
              iTestFile = Convert.ToInt32(sf.Left(sOtherID, sf.Len(sOtherID) - 1));
              // Example: ID "@F12@" loses two leading characters ("12@"), then the last one
              // ("12"), parses to 12 and pads to "012", giving FamFilePrefix + "012" + _pext.
              sLinkPage = (m_cfg.FamFilePrefix + iTestFile.ToString("000")) + _pext;
              sLinkPage2 = (m_cfg.FamFilePrefix + iTestFile.ToString("000")) + _pext;
            }

            // The sentence reads "<husband> and <wife> are married", with each known name
            // HTML-encoded and wrapped in a link when ChronoLinks is on.
            if (sLine != "?")
            {
              if (m_cfg.ChronoLinks)
              {
                sEvent = "<a href=" + dq + sLinkPage + dq + ">";
              }
              sEvent = sEvent + WebUtility.HtmlEncode(sLine);
              if (m_cfg.ChronoLinks)
              {
                sEvent = sEvent + "</a>";
              }
            }
            else
            {
              sEvent = sLine;
            }

            sEvent = sEvent + " and ";

            if (sLocation != "?")
            {
              if (m_cfg.ChronoLinks)
              {
                sEvent = sEvent + "<a href=" + dq + sLinkPage2 + dq + ">";
              }
              sEvent = sEvent + WebUtility.HtmlEncode(sLocation);
              if (m_cfg.ChronoLinks)
              {
                sEvent = sEvent + "</a>";
              }
            }
            else
            {
              sEvent = sEvent + sLocation;
            }

            sEvent = sEvent + " are married";
            // With a place the sentence ends " in <place>" and has no full stop. Without one it
            // ends with ".". The birth, death and other passes follow the same pattern.
            if (MyFamilies[iCnt].MarriagePlace != "")
            {
              sEvent = sEvent + " in " + WebUtility.HtmlEncode(MyFamilies[iCnt].MarriagePlace);
            }
            else
            {
              sEvent = sEvent + ".";
            }

            if (iiYear != 0)
            {
              // A marriage where both partners are "?" is not added. DidMarry must also be set for
              // the family to appear.
              if (sLine != "?" || sLocation != "?")
              {
                sLinkStyle = "#FFCCFF;";
                if (MyFamilies[iCnt].DidMarry)
                {
                  MyTimeLineEntries.Add(iiYear, iYr, sEvent, bTimeLineYearIsApproximate, sLinkStyle, sortOrder, "M" + MyFamilies[iCnt].ID);
                }
              }
            }
          }
        }
      }

      // births

      iFamCount = MyIndividuals.Count;
      if (iFamCount != 0)
      {
        for (iCnt = 0; iCnt <= iFamCount - 1; iCnt++)
        {
          // is date before cutoff?

          sEvent = "";
          // Births are added for every individual whose year passes the cutoff. Entries with an
          // empty surname are filtered out further down.
          sDateString = MyIndividuals[iCnt].BirthDateText;
          Utils.Tools.GetDates(sDateString, ref iYr, ref iiYear, ref bTimeLineYearIsApproximate, ref sortOrder);

          if (iiYear <= m_cfg.ChronoCutOff && iiYear != 0)
          {
            // event OK, add to timeline

            sLine = MyIndividuals[iCnt].Forenames + " " + MyIndividuals[iCnt].Surname;
            if (MyIndividuals[iCnt].Suffix != "")
            {
              sLine = sLine + ", " + MyIndividuals[iCnt].Suffix;
            }

            if (m_cfg.ChronoLinks)
            {
              sEvent = "<a href=" + dq + MyIndividuals[iCnt].LinkPage + dq + ">";
            }
            sEvent = sEvent + WebUtility.HtmlEncode(sLine);
            if (m_cfg.ChronoLinks)
            {
              sEvent = sEvent + "</a>";
            }

            sEvent = sEvent + " is born";
            if (MyIndividuals[iCnt].BirthPlace != "")
            {
              sEvent = sEvent + " in " + WebUtility.HtmlEncode(MyIndividuals[iCnt].BirthPlace);
            }
            else
            {
              sEvent = sEvent + ".";
            }

            // Individuals with an empty surname are left off the timeline even when the date
            // qualifies. Birth entries use the green style.
            if (iiYear != 0 && MyIndividuals[iCnt].Surname != "")
            {
              sLinkStyle = "#008000;";
              MyTimeLineEntries.Add(iiYear, iYr, sEvent, bTimeLineYearIsApproximate, sLinkStyle, sortOrder, "B" + MyIndividuals[iCnt].ID);
            }
          }
        }
      }

      // deaths

      iFamCount = MyIndividuals.Count;
      if (iFamCount != 0)
      {
        for (iCnt = 0; iCnt <= iFamCount - 1; iCnt++)
        {
          // is date before cutoff?

          sEvent = "";
          // This pass mirrors the birth pass, but reads the death date and place and uses the red
          // style.
          sDateString = MyIndividuals[iCnt].DeathDateText;
          Utils.Tools.GetDates(sDateString, ref iYr, ref iiYear, ref bTimeLineYearIsApproximate, ref sortOrder);

          if (iiYear <= m_cfg.ChronoCutOff && iiYear != 0)
          {
            // event OK, add to timeline

            sLine = MyIndividuals[iCnt].Forenames + " " + MyIndividuals[iCnt].Surname;
            if (MyIndividuals[iCnt].Suffix != "")
            {
              sLine = sLine + ", " + MyIndividuals[iCnt].Suffix;
            }

            if (m_cfg.ChronoLinks)
            {
              sEvent = "<a href=" + dq + MyIndividuals[iCnt].LinkPage + dq + ">";
            }
            sEvent = sEvent + WebUtility.HtmlEncode(sLine);
            if (m_cfg.ChronoLinks)
            {
              sEvent = sEvent + "</a>";
            }

            sEvent = sEvent + " dies";
            if (MyIndividuals[iCnt].DeathPlace != "")
            {
              sEvent = sEvent + " in " + WebUtility.HtmlEncode(MyIndividuals[iCnt].DeathPlace);
            }
            else
            {
              sEvent = sEvent + ".";
            }

            if (iiYear != 0 && MyIndividuals[iCnt].Surname != "")
            {
              sLinkStyle = "#FF0000;";
              MyTimeLineEntries.Add(iiYear, iYr, sEvent, bTimeLineYearIsApproximate, sLinkStyle, sortOrder, "D" + MyIndividuals[iCnt].ID);
            }
          }
        }
      }

      // others

      iFamCount = MyIndividuals.Count;
      if (iFamCount != 0)
      {
        for (iCnt = 0; iCnt <= iFamCount - 1; iCnt++)
        {
          // is date before cutoff?
          iEvCount = MyIndividuals[iCnt].LifeEvents.IncludedCount;
          if (iEvCount != 0)
          {
            for (iTestFile = 0; iTestFile <= iEvCount - 1; iTestFile++)
            {
              // Birth and death events are skipped because the earlier passes already cover them.
              // People whose birth text equals Privacy get no other events at all.
              if (MyIndividuals[iCnt].LifeEvents[iTestFile].EventType != EventTypes.etBirth &&
                  MyIndividuals[iCnt].LifeEvents[iTestFile].EventType != EventTypes.etDeath && MyIndividuals[iCnt].BirthDateText != Privacy)
              {
                sEvent = "";
                sDateString = MyIndividuals[iCnt].LifeEvents[iTestFile].EventDateString;
                Utils.Tools.GetDates(sDateString, ref iYr, ref iiYear, ref bTimeLineYearIsApproximate, ref sortOrder);

                if (iiYear <= m_cfg.ChronoCutOff && iiYear != 0)
                {
                  // event OK, add to timeline

                  sLine = MyIndividuals[iCnt].Forenames + " " + MyIndividuals[iCnt].Surname;
                  if (MyIndividuals[iCnt].Suffix != "")
                  {
                    sLine = sLine + ", " + MyIndividuals[iCnt].Suffix;
                  }

                  sDate1 = MyIndividuals[iCnt].LifeEvents[iTestFile].EventText;
                  // A leading "Note " is dropped from the event text, e.g. "Note Moved away"
                  // becomes "Moved away".
                  if (sf.Left(sDate1, 5) == "Note ")
                  {
                    sDate1 = sf.Right(sDate1, sf.Len(sDate1) - 5);
                  }

                  if (m_cfg.ChronoLinks)
                  {
                    sEvent = "<a href=" + dq + MyIndividuals[iCnt].LinkPage + dq + ">";
                  }
                  sEvent = sEvent + WebUtility.HtmlEncode(sLine);
                  if (m_cfg.ChronoLinks)
                  {
                    sEvent = sEvent + "</a>";
                  }

                  // The name and the event text are joined by a non-breaking " - ". The text is
                  // encoded, but the joiner entity is left as raw markup.
                  sEvent = sEvent + "&nbsp;-&nbsp;" + WebUtility.HtmlEncode(sDate1);
                  if (MyIndividuals[iCnt].LifeEvents[iTestFile].EventPlace != "")
                  {
                    sEvent = sEvent + " (" + WebUtility.HtmlEncode(MyIndividuals[iCnt].LifeEvents[iTestFile].EventPlace) + ")";
                  }
                  else
                  {
                    sEvent = sEvent + ".";
                  }

                  if (iiYear != 0 && MyIndividuals[iCnt].Surname != "")
                  {
                    // Baptisms and christenings are gold, burials and cremations are dark magenta,
                    // and every other event type is blue.
                    switch (MyIndividuals[iCnt].LifeEvents[iTestFile].EventType)
                    {
                      case EventTypes.etBaptism:
                      case EventTypes.etChristening:
                        sLinkStyle = "#FFD700;";
                        break; // gold
                      case EventTypes.etBurial:
                      case EventTypes.etCremation:
                        sLinkStyle = "#8B008B;";
                        break; // DarkMagenta
                      default:
                        sLinkStyle = "#0000FF;";
                        break; // blue
                    }
                    MyTimeLineEntries.Add(iiYear, iYr, sEvent, bTimeLineYearIsApproximate, sLinkStyle, sortOrder, MyIndividuals[iCnt].LifeEvents[iTestFile].ID);
                  }
                }
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Picks the earlier of two links by the number embedded in them. It drops three leading
    /// characters, then takes the digits up to the first ".". Example: "xyz012.htm" gives 12 and
    /// "xyz007.htm" gives 7, so the second link is returned. A link with no "." counts as 9999, and
    /// on a tie sLink2 wins.
    /// </summary>
    private string GetMarriageLink(string sLink1, string sLink2)
    {
      // returns string depending upon which marriage is the earlier
      int i1, i2;
      string sThisLink = sf.Right(sLink1, sf.Len(sLink1) - 3);
      int iCnt = sf.InStr(sThisLink, ".");
      if (iCnt != 0)
      {
        sThisLink = sf.Left(sThisLink, iCnt - 1);
        // Text between the prefix and the dot that is not numeric makes Convert.ToInt32 throw.
        // Nothing here catches it.
        i1 = Convert.ToInt32(sThisLink);
      }
      else
      {
        i1 = 9999;
      }

      sThisLink = sf.Right(sLink2, sf.Len(sLink2) - 3);
      iCnt = sf.InStr(sThisLink, ".");
      if (iCnt != 0)
      {
        sThisLink = sf.Left(sThisLink, iCnt - 1);
        i2 = Convert.ToInt32(sThisLink);
      }
      else
      {
        i2 = 9999;
      }
      if (i1 < i2)
      {
        return sLink1;
      }
      else
      {
        return sLink2;
      }
    }

    /// <summary>
    /// Reverses the order of comma-separated place parts, e.g. "London, England" becomes "England,
    /// London". Blank or whitespace input returns "". Any exception returns the input untouched.
    /// </summary>
    public string ReverseLocation(string sLocation)
    {
      string sReverse = "";
      Boolean bIsPlace = false;

      string sUnbracketedLocation;
      string[] sSplit = new string[0];
      int iCnt;
      string sResult;

      try
      {
        if (sf.Trim(sLocation) == "")
        {
          return "";
        }

        sUnbracketedLocation = sf.Trim(sLocation);

        // A leading "[" or "<" causes both the first and the last character to be removed, using
        // 1-based Mid from position 2 for Len-2 characters. The result is always re-wrapped in
        // square brackets, so "<A, B>" becomes "[B, A]".
        if (((sf.Left(sUnbracketedLocation, 1) == "[") || (sf.Left(sUnbracketedLocation, 1) == "<")))
        {
          // strip surrounding all places brackets
          sUnbracketedLocation = sf.Mid(sUnbracketedLocation, 2, sf.Len(sUnbracketedLocation) - 2);
          bIsPlace = true;
        }

        char[] delimiters = new char[] { ',' };
        sSplit = sUnbracketedLocation.Split(delimiters);

        // Parts are walked from last to first and trimmed, with ", " between them. Empty parts
        // survive, so "A,,B" becomes "B, , A".
        for (iCnt = sSplit.GetUpperBound(0); iCnt >= 0; iCnt--)
        {
          sReverse = sReverse + sSplit[iCnt].Trim();
          if (iCnt > 0)
          {
            sReverse = sReverse + ", ";
          }
        }

        sReverse = sf.Trim(sReverse);

        // restore all places brackets
        if ((bIsPlace) && (sReverse != ""))
        {
          sReverse = "[" + sReverse + "]";
        }

        // strip leading and trailing punctuation

        sReverse = StripLocLeadingPunc(sReverse);
        // Punctuation is stripped after the brackets are restored, so the punctuation helpers see
        // the bracketed string.
        sReverse = StripLocTrailingPunc(sReverse);

        sResult = sReverse.Trim();
      }
      catch
      {
        sResult = sLocation;
      }

      return sResult;
    }

    /// <summary>
    /// Turns every occurrence of sChar into a space. When bReplaceWithSpace is false it then
    /// deletes all spaces, including those already in the input: "a-b c" with "-" gives "abc".
    /// </summary>
    private string StripChar(string sString, string sChar, Boolean bReplaceWithSpace)
    {
      string sResult = sString;
      sResult = sString.Replace(sChar, " ");
      if (!bReplaceWithSpace)
      {
        sResult = sResult.Replace(" ", "");
      }
      return sResult;
    }

    /// <summary>
    /// Example: "occupation: a farm labourer" has its prefix removed case-insensitively, then the
    /// article "A ", and becomes "Farm Labourer". Empty input returns "".
    /// </summary>
    private string FixOccupation(string sOccupation)
    {
      // remove leading "OCCUPATION: " and fix capitalisation
      sOccupation = sf.Trim(sOccupation);
      string _work;

      int iCnt;

      string sOccupationMatch = "OCCUPATION: ";

      // The first 12 characters are upper-cased before comparing, so any letter case of
      // "OCCUPATION: " is matched.
      if (sf.UCase(sf.Left(sOccupation, sf.Len(sOccupationMatch))) == sOccupationMatch)
      {
        sOccupation = sf.Right(sOccupation, sf.Len(sOccupation) - sf.Len(sOccupationMatch));
      }

      _work = sf.Trim(sOccupation);

      // The article tests run on the untrimmed sOccupation while _work holds the trimmed copy.
      // Only the last matching article applies.
      if (sf.UCase(sf.Left(sOccupation, 2)) == "A ")
      {
        _work = sf.Right(sOccupation, sf.Len(sOccupation) - 2);
      }

      if (sf.UCase(sf.Left(sOccupation, 3)) == "AN ")
      {
        _work = sf.Right(sOccupation, sf.Len(sOccupation) - 3);
      }

      if (sf.UCase(sf.Left(sOccupation, 4)) == "THE ")
      {
        _work = sf.Right(sOccupation, sf.Len(sOccupation) - 4);
      }

      // oldskool VB char-array emulation...

      StringBuilder sCaseCheck = new StringBuilder(_work);

      // Upper-cases the first character and every character that follows a space. All other
      // characters keep their case, so "FARM" stays "FARM".
      for (iCnt = 0; iCnt <= sCaseCheck.Length - 1; iCnt++)
      {
        if (iCnt == 0)
        {
          sCaseCheck[0] = System.Convert.ToChar(sCaseCheck[0].ToString().ToUpper());
        }
        else
        {
          if (sCaseCheck[iCnt - 1] == ' ')
          {
            sCaseCheck[iCnt] = System.Convert.ToChar(sCaseCheck[iCnt].ToString().ToUpper());
          }
        }
      }

      _work = sCaseCheck.ToString();
      return _work;
    }

    /// <summary>
    /// Scans MyFamilies, MyChildren and MyIndividuals once each. The same Statistics object is
    /// reused, first for children per family and then for ages at death.
    /// </summary>
    private MoreStats GetMoreStats()
    {
      // calculate average numbers of children, average survival, longevity?

      MoreStats ReturnStats = new MoreStats();
      int iMaxFams = MyFamilies.Count;

      int iCnt = 0;
      String sFamID = "0";
      Double dChildrensCount = 0;

      Statistics ChildStats;

      DateTime iBirth, iDeath;
      iBirth = new DateTime();
      iDeath = new DateTime();

      int iBirthYr = 0;
      Boolean bIsApproximate = false;

      int iLatestForChronology = 0;

      ChildStats = new Statistics();
      // Every child is compared with every family, so the cost is families × children. A family
      // with no matching children still adds a 0 to the mean.
      for (iCnt = 0; iCnt <= iMaxFams - 1; iCnt++)
      {
        sFamID = MyFamilies[iCnt].ID;
        dChildrensCount = 0;
        foreach (Child ch in MyChildren)
        {
          if (ch.FamilyID == sFamID)
          {
            dChildrensCount = dChildrensCount + 1;
          }
        }
        ChildStats.Add(dChildrensCount);
      }
      ReturnStats.AvgNumChildrenPerFamily = ChildStats.Mean;

      ChildStats = new Statistics();

      // count individuals BORN in month of year

      foreach (Individual nextOne in MyIndividuals)
      {
        int BornMonth = 0;
        int DiedMonth = 0;

        if (nextOne.BirthDateText.Length != 0)
        {
          // BornMonth and DiedMonth actually receive the year from GetDates, not a month.
          Utils.Tools.GetDates(nextOne.BirthDateText, ref iBirth, ref iBirthYr, ref bIsApproximate, ref iLatestForChronology);

          BornMonth = iBirthYr;

          // iDeath is never assigned after construction, so it stays the default DateTime. A month
          // is counted only when GetDates produced a date different from that default.
          if (iBirth != iDeath)
          {
            // bombproof
            switch (iBirth.Month)
            {
              case 1:
                ReturnStats.NumBornInJAN = ReturnStats.NumBornInJAN + 1;
                break;
              case 2:
                ReturnStats.NumBornInFEB = ReturnStats.NumBornInFEB + 1;
                break;
              case 3:
                ReturnStats.NumBornInMAR = ReturnStats.NumBornInMAR + 1;
                break;
              case 4:
                ReturnStats.NumBornInAPR = ReturnStats.NumBornInAPR + 1;
                break;
              case 5:
                ReturnStats.NumBornInMAY = ReturnStats.NumBornInMAY + 1;
                break;
              case 6:
                ReturnStats.NumBornInJUN = ReturnStats.NumBornInJUN + 1;
                break;
              case 7:
                ReturnStats.NumBornInJUL = ReturnStats.NumBornInJUL + 1;
                break;
              case 8:
                ReturnStats.NumBornInAUG = ReturnStats.NumBornInAUG + 1;
                break;
              case 9:
                ReturnStats.NumBornInSEP = ReturnStats.NumBornInSEP + 1;
                break;
              case 10:
                ReturnStats.NumBornInOCT = ReturnStats.NumBornInOCT + 1;
                break;
              case 11:
                ReturnStats.NumBornInNOV = ReturnStats.NumBornInNOV + 1;
                break;
              case 12:
                ReturnStats.NumBornInDEC = ReturnStats.NumBornInDEC + 1;
                break;
            }
          }

          // count individuals BORN per century

          if (BornMonth != 0)
          {
            // Years of 2000 or later fall in no bucket and are not counted. Years before 1600 all
            // share one bucket.
            if (BornMonth < 1600)
            {
              ReturnStats.CountBornBefore1600 = ReturnStats.CountBornBefore1600 + 1;
            }
            else if (BornMonth < 1700)
            {
              ReturnStats.CountBorn17thCentury = ReturnStats.CountBorn17thCentury + 1;
            }
            else if (BornMonth < 1800)
            {
              ReturnStats.CountBorn18thCentury = ReturnStats.CountBorn18thCentury + 1;
            }
            else if (BornMonth < 1900)
            {
              ReturnStats.CountBorn19thCentury = ReturnStats.CountBorn19thCentury + 1;
            }
            else if (BornMonth < 2000)
            {
              ReturnStats.CountBorn20thCentury = ReturnStats.CountBorn20thCentury + 1;
            }
          }
        }

        // count individuals DIED in month of year

        if (nextOne.DeathDateText.Length != 0)
        {
          Utils.Tools.GetDates(nextOne.DeathDateText, ref iBirth, ref iBirthYr, ref bIsApproximate, ref iLatestForChronology);

          DiedMonth = iBirthYr;

          if (iBirth != iDeath)
          {
            switch (iBirth.Month)
            {
              case 1:
                ReturnStats.NumDiedInJAN = ReturnStats.NumDiedInJAN + 1;
                break;
              case 2:
                ReturnStats.NumDiedInFEB = ReturnStats.NumDiedInFEB + 1;
                break;
              case 3:
                ReturnStats.NumDiedInMAR = ReturnStats.NumDiedInMAR + 1;
                break;
              case 4:
                ReturnStats.NumDiedInAPR = ReturnStats.NumDiedInAPR + 1;
                break;
              case 5:
                ReturnStats.NumDiedInMAY = ReturnStats.NumDiedInMAY + 1;
                break;
              case 6:
                ReturnStats.NumDiedInJUN = ReturnStats.NumDiedInJUN + 1;
                break;
              case 7:
                ReturnStats.NumDiedInJUL = ReturnStats.NumDiedInJUL + 1;
                break;
              case 8:
                ReturnStats.NumDiedInAUG = ReturnStats.NumDiedInAUG + 1;
                break;
              case 9:
                ReturnStats.NumDiedInSEP = ReturnStats.NumDiedInSEP + 1;
                break;
              case 10:
                ReturnStats.NumDiedInOCT = ReturnStats.NumDiedInOCT + 1;
                break;
              case 11:
                ReturnStats.NumDiedInNOV = ReturnStats.NumDiedInNOV + 1;
                break;
              case 12:
                ReturnStats.NumDiedInDEC = ReturnStats.NumDiedInDEC + 1;
                break;
            }
          }
        }

        // Age at death uses whole years only: born 1820 and died 1885 adds 65, whatever the months
        // are.
        if (BornMonth != 0 && DiedMonth != 0)
        {
          // calc years at death
          ChildStats.Add(DiedMonth - BornMonth);
        }
      }

      ReturnStats.AvgAgeAtDeath = ChildStats.Mean;

      return ReturnStats;
    }


    /// <summary>
    /// Returns a fresh random GUID string in the default hyphenated 36-character form.
    /// </summary>
    private string CreateGUIDKey() {
      return System.Guid.NewGuid().ToString();
    }

    private string GetOtherLink(string sThisLink, int iCnt, Boolean bIsBook)
    {
      string _ref;
      string sHTML;
      string husbandName, wifeName;
      char dq = '"';

      // iCnt is used to add text before the link

      if (iCnt == 0)
      {
        _ref = "See ";
      }
      else
      {
        _ref = " OR ";
      }

      // Extract the FAMILY number from ~~~url
      sHTML = sThisLink;
      sHTML = sf.Right(sHTML, sf.Len(sHTML) - 2);
      sHTML = sf.Left(sHTML, sf.Len(sHTML) - 1);

      // A middle part that is not numeric throws here. Nothing in this method catches it.
      int iHTMLValue = Convert.ToInt32(sHTML);
      sHTML = iHTMLValue.ToString("000");

      // build the HTML
      if (bIsBook)
      {
        sHTML = "#F-" + sHTML;
      }
      else
      {
        sHTML = m_cfg.FamFilePrefix + sHTML + _pext;
      }

      _ref = _ref + "<a href=" + dq + sHTML + dq + ">";
      // sThisLink must be a key of MyFamilies, and a partner ID that is not "?" must be a key of
      // MyIndividuals. Unlike the timeline, no Privacy check is made.
      if (MyFamilies[sThisLink].Husband != "?")
      {
        husbandName = MyIndividuals[MyFamilies[sThisLink].Husband].Forenames + " " + MyIndividuals[MyFamilies[sThisLink].Husband].Surname;
        if (MyIndividuals[MyFamilies[sThisLink].Husband].Suffix != "")
        {
          husbandName = husbandName + ", " + MyIndividuals[MyFamilies[sThisLink].Husband].Suffix;
        }
      }
      else
      {
        husbandName = "?";
      }

      if (MyFamilies[sThisLink].Wife != "?")
      {
        wifeName = MyIndividuals[MyFamilies[sThisLink].Wife].Forenames + " " + MyIndividuals[MyFamilies[sThisLink].Wife].Surname;
        if (MyIndividuals[MyFamilies[sThisLink].Wife].Suffix != "")
        {
          wifeName = wifeName + ", " + MyIndividuals[MyFamilies[sThisLink].Wife].Suffix;
        }
      }
      else
      {
        wifeName = "?";
      }

      // Both names are HTML-encoded and joined with an encoded ampersand, giving link text such as
      // "John Smith &amp; Mary Jones".
      sHTML = WebUtility.HtmlEncode(husbandName) + " &amp; " + WebUtility.HtmlEncode(wifeName);


      _ref = _ref + sHTML;
      _ref = _ref + "</a>";

      return _ref;
    }

    /// <summary>
    /// Returns the IDs of every other family where sThisIndId is husband or wife, in MyFamilies
    /// order. sThisFamId itself is excluded.
    /// </summary>
    private ArrayList GetOtherMarriages(string sThisIndId, string sThisFamId)
    {
      // return a list of the other families this individual is a spouse in
      int iCnt = -1;
      ArrayList sRef = new ArrayList();   // ok, this is basic

      try
      {
        foreach (UncleGED.Collections.Family mf in MyFamilies)
        {
          // iCnt starts at -1 and rises with each added ID, so the scan stops once 32 IDs have
          // been collected.
          if (iCnt == 31) // too many - waay too many...
          {
            break;
          }
          else if ((mf.Husband == sThisIndId) && (mf.ID != sThisFamId))
          {
            iCnt++;
            sRef.Add(mf.ID);	// not this one 
          }
          else if ((mf.Wife == sThisIndId) && (mf.ID != sThisFamId))
          {
            iCnt++;
            sRef.Add(mf.ID);	// not this one 
          }
        }
      }
      catch // this isn't essential - just didn't want the thing to bomb...
      {

      }

      return sRef;
    }

    // Properties

    public int MinAllowedYear
    {
      // Read-only: no setter is shown for this value.
      get
      {
        return _MinAllowedYear;
      }
    }

    /// <summary>
    /// Each of the following limits is a plain pass-through to its backing field, with no range
    /// checking.
    /// </summary>
    public int MaxLivingAge
    {
      get
      {
        return _MaxLivingAge;
      }
      set
      {
        _MaxLivingAge = value;
      }
    }
    public int MaxBaptismAge
    {
      get
      {
        return _MaxBaptismAge;
      }
      set
      {
        _MaxBaptismAge = value;
      }
    }
    public int MaxBurialElapsed
    {
      get
      {
        return _MaxBurialElapsed;
      }
      set
      {
        _MaxBurialElapsed = value;
      }
    }
    public int MinMarrAge
    {
      get
      {
        return _MinMarrAge;
      }
      set
      {
        _MinMarrAge = value;
      }
    }

    public int MinChildBirth
    {
      get
      {
        return _MinChildBirth;
      }
      set
      {
        _MinChildBirth = value;
      }
    }

    public int MaxChildBirth
    {
      get
      {
        return _MaxChildBirth;
      }
      set
      {
        _MaxChildBirth = value;
      }
    }

    public int AboutEquals
    {
      get
      {
        return _AboutEquals;
      }
      set
      {
        _AboutEquals = value;
      }
    }

    public int MaxAgeDifference
    {
      get
      {
        return _MaxAgeDifference;
      }
      set
      {
        _MaxAgeDifference = value;
      }
    }

    public int MaxIterations
    {
      get
      {
        return _MaxIterations;
      }
      set
      {
        _MaxIterations = value;
      }
    }

  }



}
