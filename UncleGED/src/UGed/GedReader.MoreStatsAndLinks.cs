/*
 * Gathers extra statistics for the family tree and builds HTML cross-links between families.
 * GetMoreStats reads the MyFamilies, MyChildren and MyIndividuals collections to fill a MoreStats
 * object with the mean number of children per family, birth and death counts by month, birth
 * counts by century and the mean age at death. GetOtherMarriages finds the other families that
 * share a spouse with a given family, and GetOtherLink turns each such family ID into a "See"/"OR"
 * anchor that names both spouses. The properties at the end expose the limits held in backing
 * fields.
 */
using System;
using System.Collections;
using ugvbtools;
using UncleGED;
using UncleGED.Collections;

namespace UGed  {
  public partial class GedReader {

    private MoreStats GetMoreStats() {
      MoreStats          MS = new MoreStats();
      int                I = MyFamilies.Count;
      int                iNumOfChildren = 0;
      string             sFamID = "0";
      double             dNum = 0.0;
      Statistics         ChildStats;

      DateTime    dtTemp;
      dtTemp = new DateTime();
      DateTime   dtZero;
      dtZero = new DateTime();

      int  iTemp = 0;
      bool abTemp = false;
      int  nTemp = 0;

        ChildStats = new Statistics();
        // For each family, the whole child list is scanned and the matches are counted, so a
        // family with no children adds 0 and lowers the mean.
        for (iNumOfChildren = 0; iNumOfChildren <= I-1; iNumOfChildren++) {
          sFamID = MyFamilies[iNumOfChildren].ID;
          dNum = 0.0;
          foreach (Child ch in MyChildren) {
            if (ch.FamilyID == sFamID) {
              dNum = dNum + 1;
            }
          }
          ChildStats.Add(dNum);
        }
        MS.AvgNumChildrenPerFamily = ChildStats.Mean;

        // The same Statistics object is reused, now to collect lifespans in years.
        ChildStats = new Statistics();
        foreach (Individual Ind in MyIndividuals) {
          int BYear = 0;
          int DYear = 0;

        //Stats
        if (Ind.BirthDateText.Length != 0) {
          // GetDates fills the date and the year through ref parameters; only the year and the
          // date are used here.
          UGed.Tools.GetDates(Ind.BirthDateText, ref dtTemp, ref iTemp, ref abTemp, ref nTemp);
          BYear = iTemp;
          // A month is counted only when the parsed date differs from the default DateTime value.
          if (dtTemp != dtZero) {
            switch (dtTemp.Month) {
              case  1: MS.NumBornInJAN = MS.NumBornInJAN + 1; break;
              case  2: MS.NumBornInFEB = MS.NumBornInFEB + 1; break;
              case  3: MS.NumBornInMAR = MS.NumBornInMAR + 1; break;
              case  4: MS.NumBornInAPR = MS.NumBornInAPR + 1; break;
              case  5: MS.NumBornInMAY = MS.NumBornInMAY + 1; break;
              case  6: MS.NumBornInJUN = MS.NumBornInJUN + 1; break;
              case  7: MS.NumBornInJUL = MS.NumBornInJUL + 1; break;
              case  8: MS.NumBornInAUG = MS.NumBornInAUG + 1; break;
              case  9: MS.NumBornInSEP = MS.NumBornInSEP + 1; break;
              case 10: MS.NumBornInOCT = MS.NumBornInOCT + 1; break;
              case 11: MS.NumBornInNOV = MS.NumBornInNOV + 1; break;
              case 12: MS.NumBornInDEC = MS.NumBornInDEC + 1; break;
            }
          }
          // A year of 0 is skipped. Years from 2000 on match no branch, so they land in no century
          // count.
          switch (iTemp) {
            case 0: break;
            default:
              if (iTemp<1600) {
                MS.CountBornBefore1600 = MS.CountBornBefore1600 + 1;
              } else if (iTemp < 1700) {
                MS.CountBorn17thCentury = MS.CountBorn17thCentury + 1;
              } else if (iTemp < 1800) {
                MS.CountBorn18thCentury = MS.CountBorn18thCentury + 1;
              } else if (iTemp < 1900) {
                MS.CountBorn19thCentury = MS.CountBorn19thCentury + 1;
              } else if (iTemp < 2000) {
                MS.CountBorn20thCentury = MS.CountBorn20thCentury + 1;
              }
              break; //End of Birth check
          } //End of iTemp Switch
        } //End of Birth Text exists

        if (Ind.DeathDateText.Length != 0) {
          UGed.Tools.GetDates(Ind.DeathDateText, ref dtTemp, ref iTemp, ref abTemp, ref nTemp);
          DYear = iTemp;
          if (dtTemp != dtZero) {
            switch (dtTemp.Month) {
              case  1: MS.NumDiedInJAN = MS.NumDiedInJAN + 1; break;
              case  2: MS.NumDiedInFEB = MS.NumDiedInFEB + 1; break;
              case  3: MS.NumDiedInMAR = MS.NumDiedInMAR + 1; break;
              case  4: MS.NumDiedInAPR = MS.NumDiedInAPR + 1; break;
              case  5: MS.NumDiedInMAY = MS.NumDiedInMAY + 1; break;
              case  6: MS.NumDiedInJUN = MS.NumDiedInJUN + 1; break;
              case  7: MS.NumDiedInJUL = MS.NumDiedInJUL + 1; break;
              case  8: MS.NumDiedInAUG = MS.NumDiedInAUG + 1; break;
              case  9: MS.NumDiedInSEP = MS.NumDiedInSEP + 1; break;
              case 10: MS.NumDiedInOCT = MS.NumDiedInOCT + 1; break;
              case 11: MS.NumDiedInNOV = MS.NumDiedInNOV + 1; break;
              case 12: MS.NumDiedInDEC = MS.NumDiedInDEC + 1; break;
            }
          }
        }
        // The age is the difference of whole years, for example 1950 - 1875 = 75, and is kept only
        // when both years are known.
        if (BYear != 0 && DYear != 0) {
          ChildStats.Add(DYear - BYear);
        }
      }
      MS.AvgAgeAtDeath = ChildStats.Mean;
      return MS;
    }

    /// <summary>
    /// Returns a new GUID in its default hyphenated text form, so each call gives a different key.
    /// </summary>
    private string CreateGUIDKey() {
      string sTemp;
      sTemp = System.Guid.NewGuid().ToString();
      return sTemp;
    }
    /// <summary>
    /// Builds one anchor for another marriage. iCnt 0 starts the text with "See " and later calls
    /// start with " OR ", so the results can be chained in order.
    /// </summary>
    private string GetOtherLink(string sThisLink, int iCnt, bool bIsBook) {
      string sHTML, TempStr,TS1,TS2,TS3;
      char cQ  = '"';
      if (iCnt == 0) { sHTML = "See "; } else { sHTML = " OR "; }

      TempStr = sThisLink;
      // Drops the first two characters and the last one, and the rest must parse as an integer or
      // Convert throws. For example "XY12Z" becomes "12", which is formatted as "012"; numbers
      // above 999 keep all their digits.
      TempStr = sf.Right(TempStr,sf.Len(TempStr) - 2);
      TempStr = sf.Left (TempStr,sf.Len(TempStr) - 1);
      int nTemp = System.Convert.ToInt32(TempStr);
      TempStr = nTemp.ToString("000");
      // In book mode the link is an in-page anchor such as "#F-012"; otherwise it is a separate
      // family file name built from the prefix and the page extension.
      if (bIsBook) { TempStr = "#F-"  + TempStr; }
      else         { TempStr = m_cfg.FamFilePrefix + TempStr + _pext; }

      sHTML = sHTML + "<a href=" + cQ + TempStr + cQ + ">";

      // A spouse ID of "?" means that spouse is unknown and is shown as "?" with no lookup.
      if (MyFamilies[sThisLink].Husband != "?") {
        TS1 = MyIndividuals[MyFamilies[sThisLink].Husband].Forenames + " " + MyIndividuals[MyFamilies[sThisLink].Husband].Surname;
        if (MyIndividuals[MyFamilies[sThisLink].Husband].Suffix != "") {
          TS1 = TS1 + ", " + MyIndividuals[MyFamilies[sThisLink].Husband].Suffix;
        }
      } else { TS1 = "?"; }

      if (MyFamilies[sThisLink].Wife    !=  "?") {
        TS2 = MyIndividuals[MyFamilies[sThisLink].Wife].Forenames    + " " + MyIndividuals[MyFamilies[sThisLink].Wife].Surname;
        if (MyIndividuals[MyFamilies[sThisLink].Wife].Suffix != "") {
          TS2 = TS2 + ", " + MyIndividuals[MyFamilies[sThisLink].Wife].Suffix;
        }
      } else { TS2 = "?"; }

      // Both names are HTML-encoded before they go into the markup, and the joining ampersand is
      // written already escaped.
      TS3 = System.Net.WebUtility.HtmlEncode(TS1) + " &amp; " + System.Net.WebUtility.HtmlEncode(TS2);

      sHTML = sHTML + TS3;
      sHTML = sHTML + "</a>";
      return sHTML;
    }
    /// <summary>
    /// Collects the IDs of families, other than sThisFamId, in which the person is husband or wife.
    /// </summary>
    private ArrayList GetOtherMarriages(string sThisIndId, string sThisFamId) {
      int counter = -1;
      ArrayList famIds = new ArrayList();
      try {
        foreach (Family Fam in MyFamilies) {
          // counter starts at -1 and rises with each match, so the loop stops once 32 IDs are
          // collected.
          if (counter == 31) { break; }
          if (Fam.Husband == sThisIndId && Fam.ID != sThisFamId) {
            counter = counter + 1;
            famIds.Add(Fam.ID);
          }
          else if (Fam.Wife == sThisIndId && Fam.ID != sThisFamId) {
            counter = counter + 1;
            famIds.Add(Fam.ID);
          }
        } //End of Main Loop
      } catch {}
      return famIds;
    }//End of GetOtherMarriages...

    /// <summary>
    /// MinAllowedYear is read-only here; the other limits can be read and set through their backing
    /// fields.
    /// </summary>
    public  int MinAllowedYear     { get { return _MinAllowedYear;  } }
    public  int MaxLivingAge       { get { return _MaxLivingAge;    } set { _MaxLivingAge = value; } }
    public  int MaxBaptismAge      { get { return _MaxBaptismAge;   } set { _MaxBaptismAge = value; } }
    public  int MaxBurialElapsed   { get { return _MaxBurialElapsed;} set { _MaxBurialElapsed = value; } }
    public  int MinMarrAge         { get { return _MinMarrAge;      } set { _MinMarrAge = value; } }
    public  int MinChildBirth      { get { return _MinChildBirth;   } set { _MinChildBirth = value; } }
    public  int MaxChildBirth      { get { return _MaxChildBirth;   } set { _MaxChildBirth = value; } }
    public  int AboutEquals        { get { return _AboutEquals;     } set { _AboutEquals = value; } }
    public  int MaxAgeDifference   { get { return _MaxAgeDifference;} set { _MaxAgeDifference = value; } }
    public  int MaxIterations      { get { return _MaxIterations;   } set { _MaxIterations = value; } }
  }
}
