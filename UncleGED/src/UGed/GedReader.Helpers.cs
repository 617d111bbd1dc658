/*
 * Helpers for GedReader that turn parsed genealogy records into display text and tidy the shared
 * collections after parsing. String helpers rewrite date qualifiers such as ABT and BET with
 * configured words, build four-character sound codes for surnames, reverse comma-separated place
 * names, clean occupations, and split or shorten file paths. Pass methods walk MyFamilies,
 * MyIndividuals and MyChildren: they fill blank spouses with "?", hide recent births behind
 * Privacy, set HasChildren and HasOwnFamily, and rebuild MyTimeLineEntries. The spouse lookups
 * treat only "?" as a missing spouse, so FixFamiliesEach has to run before them. The long loops
 * return early once _didCancel is set.
 */
using System;
using System.IO;

using UncleGED.Collections;
using System.Xml.XPath;


namespace UGed
{
	public partial class GedReader
	{
        /// <summary>
        /// Rewrites a date phrase for display. Each recognised qualifier keyword is removed, and
        /// the remaining date is reformatted when it is accepted as a date. The configured wording
        /// from m_cfg.DateStrings is then attached: before the date for ABT, BEF and AFT, and after
        /// it for CAL and EST. The branches are separate if statements, so each test sees the text
        /// already rewritten by the earlier ones. BET is handled last and starts again from the raw
        /// text. Input that matches no keyword comes back with only the first two steps applied.
        /// </summary>
        private string FixDate(string sData)
        {
            string strReturnString;
            int i;
            string strSecondDate = "";
            bool bHasAnd = false;
            // StripChar with true turns every "." into a space, so forms such as "ABT." or
            // "3.MAR.1864" become space-separated. sRawDate keeps this text for the BET branch,
            // which ignores what the other branches produced.
            string sRawDate = StripChar(sData, ".", true);

            // strReturnString is the working value that every qualifier test reads and every
            // branch rewrites.
            strReturnString = sf.Trim(sRawDate);

            if (sf.UCase(sf.Left(strReturnString, 3)) == "ABT")
            {
                strReturnString = sf.Trim(sf.Right(strReturnString,
                    sf.Len(strReturnString) - 3));
                if (sf.IsDate(strReturnString))
                {
                    DateTime dt = sf.DateValue(strReturnString);
                    // The "dd MMMM yyyy" pattern gives a two-digit day and the full month name of
                    // the current culture, so a date for 3 MAR 1864 comes out as "03 March 1864".
                    strReturnString = dt.ToString("dd MMMM yyyy");
                }
                strReturnString = m_cfg.DateStrings.ABT + " " + strReturnString;
            }
            if (sf.UCase(sf.Left(strReturnString, 3)) == "CAL")
            {
                strReturnString = sf.Trim(sf.Right(strReturnString,
                    sf.Len(strReturnString) - 3));
                if (sf.IsDate(strReturnString))
                {
                    DateTime dt = sf.DateValue(strReturnString);
                    strReturnString = dt.ToString("dd MMMM yyyy");
                }
                strReturnString +=  " " +m_cfg.DateStrings.CAL;
            }
            if (sf.UCase(sf.Left(strReturnString, 3)) == "EST")
            {
                strReturnString = sf.Trim(sf.Right(strReturnString,
                    sf.Len(strReturnString) - 3));
                if (sf.IsDate(strReturnString))
                {
                    DateTime dt = sf.DateValue(strReturnString);
                    strReturnString = dt.ToString("dd MMMM yyyy");
                }
                strReturnString += " " + m_cfg.DateStrings.EST;
            }
            if (sf.UCase(sf.Left(strReturnString, 3)) == "BEF")
            {
                strReturnString = sf.Trim(sf.Right(strReturnString,
                    sf.Len(strReturnString) - 3));
                if (sf.IsDate(strReturnString))
                {
                    DateTime dt = sf.DateValue(strReturnString);
                    strReturnString = dt.ToString("dd MMMM yyyy");
                }
                strReturnString = m_cfg.DateStrings.BEF + " " + strReturnString;
            }
            if (sf.UCase(sf.Left(strReturnString, 3)) == "AFT")
            {
                strReturnString = sf.Trim(sf.Right(strReturnString,
                    sf.Len(strReturnString) - 3));
                if (sf.IsDate(strReturnString))
                {
                    DateTime dt = sf.DateValue(strReturnString);
                    strReturnString = dt.ToString("dd MMMM yyyy");
                }
                strReturnString = m_cfg.DateStrings.AFT + " " + strReturnString;
            }
            // For a range, the raw text is used upper-cased, so any rewrite by the earlier
            // branches is dropped. The shapes listed below are all brought to one form: BET, first
            // date, AND, second date.
            if (sf.UCase(sf.Left(strReturnString, 3)) == "BET")
            {
                // Handle two types of date/time.
                // BETWEEN 1864 AND 1868
                // BETWEEN X AND Y
                // BETWEEN 3 MAR 1864 and 15 OCT 1868
                // BETWEEN MAR 1864 and OCT 1868

                sRawDate = sRawDate.ToUpper();
                strReturnString = sRawDate.ToUpper();
                // Shortening "BETWEEN" to "BET" in both copies gives both spellings the same
                // keyword length, which the fixed start of the first-date cut below counts on.
                strReturnString = strReturnString.Replace("BETWEEN", "BET");
                sRawDate = sRawDate.Replace("BETWEEN", "BET");
                // A hyphenated range such as "1864-1868" becomes "1864AND1868", so it is split by
                // the same AND search as the spelled-out form. Both copies get identical edits, so
                // a position found in sRawDate also applies to strReturnString.
                sRawDate = sRawDate.Replace("-","AND");
                strReturnString = strReturnString.Replace("-", "AND");

                // i is the position InStr reports for AND in the raw text. Zero is read as no AND.
                // Any positive value marks both the end of the first date and the base for
                // locating the second.
                i = sf.InStr(sRawDate, "AND");
                // bHasAnd always ends up equal to i != 0.
                if (i != 0)
                {
                    bHasAnd = true;
                }
                else
                {
                    bHasAnd = false;
                }
                if (i > 0)
                {
                    // With an AND present, the first date is the span after the "BET " keyword up
                    // to the AND. Without one, everything after the keyword is kept and
                    // strSecondDate stays empty.
                    strReturnString = sf.Trim(sf.Mid(strReturnString, 5, i - 5));
                }
                else
                {
                    strReturnString = sf.Trim(sf.Right(strReturnString,
                        sf.Len(strReturnString) - 3));
                }
                if (sf.IsDate(strReturnString))
                {
                    // Length decides the output pattern for a recognised date. "MAR 1864" has 8
                    // characters and becomes "March, 1864"; "3 MAR 1864" has 10 and becomes "03
                    // March 1864".
                    if (strReturnString.Length < 9)
                    {
                        DateTime dt = sf.DateValue(strReturnString);
                        strReturnString = dt.ToString("MMMM, yyyy");
                    }
                    else
                    {
                        DateTime dt = sf.DateValue(strReturnString);
                        strReturnString = dt.ToString("dd MMMM yyyy");
                    }
                }
                else if (strReturnString.Length == 3)
                {
                    strReturnString = ExpandMonthName(strReturnString);
                }
                if (i > 0 && !bHasAnd)
                {
                    strSecondDate = sf.Trim(sf.Right(sRawDate, sf.Len(sRawDate) - i));
                }
                else if (i > 0)
                {
                    if (bHasAnd)
                    {
                        // The second date starts past the AND keyword; the i + 2 offset, taken
                        // from the position InStr returned, accounts for the keyword's three
                        // letters.
                        strSecondDate = sf.Trim(sf.Right(sRawDate, sf.Len(sRawDate) - (i + 2)));
                    }
                }

                if (sf.IsDate(strSecondDate))
                {
                    if (strSecondDate.Length < 9)
                    {
                        DateTime dt = sf.DateValue(strSecondDate);
                        strSecondDate = dt.ToString("MMMM, yyyy");
                    }
                    else
                    {
                        DateTime dt = sf.DateValue(strSecondDate);
                        strSecondDate = dt.ToString("dd MMMM yyyy");
                    }
                }
                else if (strSecondDate.Length == 3)
                {
                    strSecondDate = this.ExpandMonthName(strSecondDate);
                }
                // The result reads as the BET word and the first date. Only when AND was found do
                // the AND word and the second date follow, e.g. the BET word, "March, 1864", the
                // AND word, "October, 1868".
                strReturnString = m_cfg.DateStrings.BET + " " + strReturnString;
                if (i > 0)
                {
                    strReturnString = strReturnString + " " + m_cfg.DateStrings.AND + " " + strSecondDate;
                }
            }
            
            return strReturnString;
        }

        /// <summary>
        /// Maps an upper-case three-letter English month abbreviation to the full month name by
        /// formatting the first day of that month with "MMMM". The year 1999 only makes the
        /// DateTime valid and has no effect on the name. The name follows the current culture. Any
        /// other input, including lower-case "oct", is returned unchanged.
        /// </summary>
        private string ExpandMonthName(string month)
        {
            string str = month;
            DateTime dt;
            switch (month)
            {
                case "JAN":
                    dt = new DateTime(1999, 1, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "FEB":
                    dt = new DateTime(1999, 2, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "MAR":
                    dt = new DateTime(1999, 3, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "APR":
                    dt = new DateTime(1999, 4, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "MAY":
                    dt = new DateTime(1999, 5, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "JUN":
                    dt = new DateTime(1999, 6, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "JUL":
                    dt = new DateTime(1999, 7, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "AUG":
                    dt = new DateTime(1999, 8, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "SEP":
                    dt = new DateTime(1999, 9, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "OCT":
                    dt = new DateTime(1999, 10, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "NOV":
                    dt = new DateTime(1999, 11, 1);
                    str = dt.ToString("MMMM");
                    break;

                case "DEC":
                    dt = new DateTime(1999, 12, 1);
                    str = dt.ToString("MMMM");
                    break;
            }
            return str;
        }

        /// <summary>
        /// Cuts a record ID down to its inner part by removing a two-character lead and a
        /// one-character tail from the trimmed text. GetTimeLineEvents applies the same arithmetic
        /// to family IDs before parsing the number.
        /// </summary>
        public string FixRin(string sRin)
        {
            string sRet;
            sRet = sf.Trim(sRin);
            sRet = sf.Right(sRet, sf.Len(sRet) - 2);
            sRet = sf.Left(sRet, sf.Len(sRet) - 1);
            return sRet;
        }

        /// <summary>
        /// Replaces a blank husband or wife ID with "?". GetTimeLineEvents and FindIndividual test
        /// for this marker before indexing MyIndividuals by a spouse ID, so this pass has to run
        /// before those lookups. Families are changed in place; a cancel request stops the pass and
        /// leaves the remaining families as they were.
        /// </summary>
        private void FixFamiliesEach()
        {
            int i;
            i = MyFamilies.Count;
            if (i == 0)
            {
                return;
            }
            foreach(Family fam in MyFamilies)
            {
                if (_didCancel)
                {
                    return;
                }
                if (sf.Trim(fam.Husband) == "")
                {
                    fam.Husband = "?";
                }
                if (sf.Trim(fam.Wife) == "")
                {
                    fam.Wife = "?";
                }
            }
        }

        /// <summary>
        /// Hides the birth date of anyone who may still be living. A person whose birth text is
        /// accepted as a date, who has an empty death text and who was born after the cutoff gets
        /// Privacy as BirthDateText and IsPrivate set. Anyone with a death text, or with a birth
        /// text not read as a date, is never marked.
        /// </summary>
        private void MarkAsPrivate()
        {
            DateTime dtCutoff;
            DateTime dt1;
            // The cutoff is today's date moved back BirthCutOffYears years; with a setting of 100,
            // only births within the last 100 years count. The comparison is strict, so a birth
            // exactly on the cutoff stays visible. Because BirthDateText is overwritten, later
            // code recognises these people by comparing against Privacy.
            dtCutoff = System.DateTime.Now.Date.AddYears(-m_cfg.BirthCutOffYears);
            foreach(Individual ind in MyIndividuals)
            {
                if (sf.IsDate(ind.BirthDateText) && sf.Trim(ind.DeathDateText) == "")
                {
                    dt1 = sf.DateValue(ind.BirthDateText);
                    if (dt1 > dtCutoff)
                    {
                        ind.BirthDateText = Privacy;
                        ind.IsPrivate = true;
                    }
                }
            }
        }

        /// <summary>
        /// Formats a count of seconds as hours, minutes and seconds, each at least two digits.
        /// Example: 3725 gives 1 hour with 125 seconds left, then 125 / 60 = 2 minutes, then 3725 -
        /// (3600 + 120) = 5 seconds, so "01:02:05". Below 60 seconds both branches fall back to
        /// zero, so 42 gives "00:00:42". Past 99 hours the hour part grows wider.
        /// </summary>
        private string SecondsToHMS(int lSeconds)
        {
            string sHour;
            string sMinute;
            string sSeconds;
            int lHours;
            int lMinutes;
            int lRemainder;
            if (lSeconds >= (60 * 60))
            {
                lHours = lSeconds / 60 / 60;
                lRemainder = lSeconds - (lHours * 60 * 60);
            }
            else
            {
                lHours = 0;
                lRemainder = lSeconds;
            }
            sHour = lHours.ToString("00");

            if (lSeconds >= 60)
            {
                lMinutes = lRemainder / 60;
                lRemainder = lSeconds - ((lHours * 60 * 60) + (lMinutes * 60));
            }
            else
            {
                lMinutes = 0;
                lRemainder = lSeconds;
            }
            sMinute = lMinutes.ToString("00");

            sSeconds = lRemainder.ToString("00");
            return sHour + ":" + sMinute + ":" + sSeconds;
        }

        /// <summary>
        /// Builds a four-character sound code for a surname: a leading letter followed by digits
        /// for consonant groups. An empty string returns empty. Otherwise the name is upper-cased,
        /// a leading "KN" is coded as "N", and the rest is scanned for up to three digits before
        /// zero padding.
        /// </summary>
        private string GetSoundexCode(string sSurname)
        {
            if (sSurname == "")
            {
                return "";
            }
            sSurname = sf.Trim(sf.UCase(sSurname));

            string sSoundex;
            string sRest;
            int i;
            int iMatchCount = 0;

            // A name starting with "KN", such as KNIGHT, keeps N as its letter and is coded from
            // the text after both letters, so it groups with names spelled with a plain N.
            if (sf.Left(sSurname, 2) == "KN")
            {
                sSoundex = "N";
                sRest = sf.Right(sSurname, sf.Len(sSurname) - 2);
            }
            else
            {
                sSoundex = sf.Left(sSurname, 1);
                sRest = sf.Right(sSurname, sf.Len(sSurname) - 1);
            }

            // Letters missing from the switch, such as vowels, H, W and Y, add nothing and do not
            // separate repeats, because the repeat check only compares with the last character
            // appended. The leading letter is never a digit, so the next coded letter is always
            // added, even from the same group. Example: ROBERT keeps R, then B adds 1, R adds 6
            // and T adds 3, giving R163.
            for (i = 1; i <= sf.Len(sRest); i++)
            {
                string str;
                str = sf.Mid(sRest, i, 1);
                switch (str)
                {
                    case "B":
                    case "P":
                    case "F":
                    case "V":
                        if (sf.Right(sSoundex, 1) != "1")
                        {
                            sSoundex = sSoundex + "1";
                            iMatchCount++;
                        }
                        break;

                    case "C":
                    case "S":
                    case "G":
                    case "J":
                    case "K":
                    case "Q":
                    case "X":
                    case "Z":
                        if (sf.Right(sSoundex, 1) != "2")
                        {
                            sSoundex = sSoundex + "2";
                            iMatchCount++;
                        }
                        break;

                    case "D":
                    case "T":
                        if (sf.Right(sSoundex, 1) != "3")
                        {
                            sSoundex = sSoundex + "3";
                            iMatchCount++;
                        }
                        break;

                    case "L":
                        if (sf.Right(sSoundex, 1) != "4")
                        {
                            sSoundex = sSoundex + "4";
                            iMatchCount++;
                        }
                        break;

                    case "M":
                    case "N":
                        if (sf.Right(sSoundex, 1) != "5")
                        {
                            sSoundex = sSoundex + "5";
                            iMatchCount++;
                        }
                        break;

                    case "R":
                        if (sf.Right(sSoundex, 1) != "6")
                        {
                            sSoundex = sSoundex + "6";
                            iMatchCount++;
                        }
                        break;
                }
                // Three digits complete the code, so the scan stops early and later letters are
                // ignored.
                if (iMatchCount == 3)
                {
                    break;
                }
            }
            // Short codes are padded with zeros to four characters. The checks run in sequence, so
            // a code with no digits becomes e.g. "R000" and one with a single digit becomes
            // "R100".
            if (sf.Len(sSoundex) == 1)
            {
                sSoundex = sSoundex + "000";
            }
            if (sf.Len(sSoundex) == 2)
            {
                sSoundex = sSoundex + "00";
            }
            if (sf.Len(sSoundex) == 3)
            {
                sSoundex += "0";
            }
            return sSoundex;
        }

		/// <summary>
		/// Shortens a long path for display. A path within iMax characters is returned as it is.
		/// Otherwise the result keeps the first three characters (such as a drive and backslash),
		/// then "...", then the tail of the path. Six characters of the budget are held back for
		/// that head and the ellipsis. The scan for the tail starts where the remaining budget
		/// would begin and walks forward to the next backslash, so the tail begins at a directory
		/// boundary and may be shorter than the budget allows.
		/// </summary>
		public string LongDirFix(string sIncomming, int iMax)
		{
			int i;
		    int iMaxLength;

		    string sTmp = sIncomming;
		    iMaxLength = iMax;
			if (sf.Len(sTmp) <= iMaxLength)
			{
				return sTmp;
			}
		    iMaxLength = iMaxLength - 6;
		    i = sf.Len(sTmp) - iMaxLength;
			while (i <= sf.Len(sTmp))
			{
				if (sf.Mid(sTmp, i, 1) == @"\")
				{
					break;
				}
                i = i + 1;
			}
			return sf.Left(sTmp,3) + "..." + sf.Right(sTmp, sf.Len(sTmp) - (i - 1));
		}

        /// <summary>
        /// Gathers the display pieces for the individual at iIndex: the upper-cased surname and its
        /// sound code; forenames with any suffix after a comma; four-digit birth and death years;
        /// the first spouse's name or marriage year; and the father's and mother's names from the
        /// family in which the person is a child. Texts equal to Privacy are skipped, so hidden
        /// dates yield no year. The pieces are held in local variables.
        /// </summary>
        private void FindIndividual(int iIndex)
        {
            string sParent;
            string sFather = "";
            string sMother = "";
            string sIndverticalString = "";
            string sSpouses = "";
            string sBirthYear;
            string sDeathYear;
            DateTime dtDate;

            string sSurname;
            string sSoundex;

            sSurname = sf.UCase(MyIndividuals[iIndex].Surname);
            sSoundex = GetSoundexCode(MyIndividuals[iIndex].Surname);

            sIndverticalString = MyIndividuals[iIndex].Forenames;

            if (MyIndividuals[iIndex].Suffix != "")
            {
                sIndverticalString += "," + MyIndividuals[iIndex].Suffix;
            }

            sBirthYear = "";
            sDeathYear = "";
            if (MyIndividuals[iIndex].BirthDateText != "" && MyIndividuals[iIndex].BirthDateText != Privacy)
            {
                sBirthYear = MyIndividuals[iIndex].BirthDateText;
                sBirthYear = MyIndividuals[iIndex].BirthPlace;
                dtDate = sf.DateValue(MyIndividuals[iIndex].BirthDateText);
                // A DateTime at its default has year 1, so year 1 is taken as no usable date.
                // Otherwise the year is written with four digits, e.g. 1864 as "1864".
                if (dtDate.Year != 1)
                {
                    sBirthYear = dtDate.Year.ToString("0000");
                    dtDate = new DateTime();
                }
            }
            else
            {
                sBirthYear = "";
                if (MyIndividuals[iIndex].BirthDateText == Privacy)
                {
                    sBirthYear = "";
                }
            }
            if (MyIndividuals[iIndex].DeathDateText != "" && MyIndividuals[iIndex].DeathDateText != Privacy)
            {
                sDeathYear = MyIndividuals[iIndex].DeathDateText;
                sDeathYear = MyIndividuals[iIndex].DeathPlace;
                dtDate = sf.DateValue(MyIndividuals[iIndex].DeathDateText);
                if (dtDate.Year != 1)
                {
                    sDeathYear = dtDate.Year.ToString("0000");
                    dtDate = new DateTime();
                }
            }
            else
            {
                if (MyIndividuals[iIndex].DeathDateText == Privacy)
                {
                    sDeathYear = "";
                }
            }

            // Only "M" and "F" are looked up. Men are matched as husbands and women as wives, and
            // the first matching family wins. Any other Sex value leaves sSpouses empty.
            switch (MyIndividuals[iIndex].Sex)
            {
                case "M":
                    {
                        foreach(Family fam in MyFamilies)
                        {
                            if (MyIndividuals[iIndex].ID == fam.Husband)
                            {
                                sSpouses = "";
                                // A "?" spouse, as set by FixFamiliesEach, is never used as a key
                                // into MyIndividuals, so the name lookup is skipped.
                                if (fam.Wife != "?")
                                {
                                    sSpouses = MyIndividuals[fam.Wife].Forenames;
                                    sSpouses = sSpouses + " " + sf.UCase(MyIndividuals[fam.Wife].Surname);
                                    if (MyIndividuals[fam.Wife].Suffix != "")
                                    {
                                        sSpouses = sSpouses + ", " + MyIndividuals[fam.Wife].Suffix;
                                    }
                                }

                                if(fam.MarriageDateText != Privacy)
                                {
                                    sSpouses = fam.MarriagePlace;
                                    sSpouses =  fam.MarriageDateText;
                                    dtDate = sf.DateValue(fam.MarriageDateText);
                                    if (dtDate.Year != 1)
                                    {
                                        sSpouses =  dtDate.Year.ToString("0000");
                                        dtDate = new DateTime();
                                    }
                                }
                                break;
                            }
                        }
                    }
                    break;
                case "F":
                {
                    foreach(Family fam in MyFamilies)
                    {
                        if (MyIndividuals[iIndex].ID == fam.Wife)
                        {
                            sSpouses = "";
                            if (fam.Husband != "?")
                            {
                                sSpouses = MyIndividuals[fam.Husband].Forenames;
                                sSpouses = sSpouses + " " + sf.UCase(MyIndividuals[fam.Husband].Surname);
                                if (MyIndividuals[fam.Husband].Suffix != "")
                                {
                                    sSpouses = sSpouses + ", " + MyIndividuals[fam.Husband].Suffix;
                                }
                            }

                            if(fam.MarriageDateText != Privacy)
                            {
                                sSpouses = fam.MarriagePlace;
                                sSpouses =  fam.MarriageDateText;
                                dtDate = sf.DateValue(fam.MarriageDateText);
                                if (dtDate.Year != 1)
                                {
                                    sSpouses =  dtDate.Year.ToString("0000");
                                    dtDate = new DateTime();
                                }
                            }
                            break;
                        }
                    }
                }
                    break;
            }

            // FindIndFamily gives the ID of the family that lists this person as a child, or an
            // empty string. The father and mother are that family's husband and wife, each skipped
            // when it is "?".
            sParent = FindIndFamily(MyIndividuals[iIndex].ID);
            if (sParent != "")
            {
                if (MyFamilies[sParent].Husband != "?")
                {
                    sFather = MyIndividuals[MyFamilies[sParent].Husband].Forenames + " " + MyIndividuals[MyFamilies[sParent].Husband].Surname;
                    sFather = sf.Trim(sFather);
                }
                if (MyFamilies[sParent].Wife != "?")
                {
                    sMother = MyIndividuals[MyFamilies[sParent].Wife].Forenames + " " + MyIndividuals[MyFamilies[sParent].Wife].Surname;
                    sMother = sf.Trim(sMother);
                }
            }
        }

        /// <summary>
        /// Finds the family that lists sIndID as a child by searching MyChildren positions 1 to
        /// Count. Only a positive result counts as a hit, so the not-found value -1 maps to an
        /// empty string. The search halves the range by numeric ChildID, so MyChildren has to be
        /// ordered by that number for a present child to be found.
        /// </summary>
        private string FindIndFamily(string sIndID) 
        {
            // Binary Search.
            int First = 1;
            int Last = MyChildren.Count;
            string Value = sIndID;
            int iResult = BSearchChildren(First, Last, Value);
            if (iResult > 0)
            {
                return MyChildren[iResult].FamilyID;
            }
            return "";
        }

		/// <summary>
		/// 
		/// Classic recursive binary search algorithm
		/// </summary>
		/// <param name="First">Position of first element</param>
		/// <param name="Last">Position of last element</param>
		/// <param name="Value">Value we're searching for</param>
		/// <returns>Position of value being searched for or -1 if not found.</returns>
		private int BSearchChildren(int First, int Last, string Value) 
		{
			// Each call checks the middle, first and last positions directly, then narrows to one
			// half by comparing Value with the middle ChildID as integers. Example: searching 1 to
			// 10, Mid is 5; a larger value continues with 6 to 10, a smaller one with 1 to 5. When
			// Mid equals First or Last and none of the three positions matched, the search ends
			// with -1. Convert.ToInt32 throws for an ID that is not a plain number.
			int Mid = (First + Last) / 2;
            if (MyChildren[Mid].ChildID == Value)
            {
                return Mid;
            }
            if (MyChildren[First].ChildID == Value)
            {
                return First;
            }
            else if (MyChildren[Last].ChildID == Value)
            {
                return Last;
            }
            else if (Mid == First || Mid == Last)
            {
                return -1;
            }
            else if (Convert.ToInt32(Value) < Convert.ToInt32(MyChildren[Mid].ChildID))
            {
                Last = Mid;
            }
            else
            {
                First = Mid + 1;
            }
            return BSearchChildren(First, Last, Value);
		}

		/// <summary>
		/// Sets HasChildren on every family that at least one Child record points to through
		/// FamilyID. The flag is only ever set, never cleared, so each family keeps whatever value
		/// it held before. Each family scans MyChildren until its first match, so the work grows
		/// with families times children. A cancel request ends the pass with later families
		/// unchecked.
		/// </summary>
		private void SetChildrenFlag()
		{
			int ii;
			int cnt;
			cnt = MyFamilies.Count;
			for(ii = 0; ii <= cnt - 1; ii++)
			{
				if (_didCancel)
				{
					return;
				}
				string id;
				id = MyFamilies[ii].ID;
				foreach(Child ch in MyChildren)
				{
					if (_didCancel)
					{
						return;
					}
					if (ch.FamilyID == id)
					{
						MyFamilies[ii].HasChildren = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Sets HasOwnFamily on each child who also heads a family. A child whose Sex is "M" is
		/// matched against husbands and anyone else against wives; the first match stops the inner
		/// scan. Every ChildID is used as a key into MyIndividuals, so each Child record has to
		/// name a known individual. Cancel is checked in both loops.
		/// </summary>
		private void SetOwnFamilyFlag()
		{
            int iCnt = 0;
            int lProgressBarMax;
            lProgressBarMax = MyChildren.Count;
            foreach(Child ch in MyChildren)
            {
                if (_didCancel)
                {
                    return;
                }
                iCnt++;
                
                foreach(Family fam in MyFamilies)
                {
                    if (_didCancel)
                    {
                        return;
                    }
                    if (MyIndividuals[ch.ChildID].Sex == "M") 
                    {
                        if (ch.ChildID == fam.Husband)
                        {
                            MyIndividuals[ch.ChildID].HasOwnFamily = true;
                            break;
                        }
                    }
                    else if (ch.ChildID == fam.Wife) 
                    {
                        MyIndividuals[ch.ChildID].HasOwnFamily = true;
                        break;
                    }
                }
            }
		}

        /// <summary>
        /// Splits a path into drive, directory, file name or extension and returns the part chosen
        /// by iOption; an unknown option returns an empty string. A colon as the second character
        /// marks a drive, which is removed first. The rest is scanned from the end. The first dot
        /// met starts the extension, dot included, and is cut off. The first backslash with text
        /// after it separates the file name from the directory, which keeps its trailing backslash,
        /// and ends the scan.
        /// </summary>
        private string GetFilePart(string sFullPath, short iOption)
		{
            // Options - 
            // 0 = Drive
            // 1 = Path
            // 2 = Filename
            // 3 = Extention

			string sPart;
            string sDrive;
            string sPath;
            string sFilename;
            string sExt;
            int iFrom;
            int iLength;
            bool bFoundPath = false;

            sDrive = "";
            sPath = "";
            sFilename = "";
            sExt = "";

            if(sf.Mid(sFullPath, 2,1) == ":")
            {
                sDrive = sf.Left(sFullPath, 2);
                sFullPath = sf.Mid(sFullPath, 3);
            }
            iFrom = sf.Len(sFullPath);
            // Because the scan stops at the last backslash, a dot inside a directory name is never
            // read as the extension, and a file name without a dot gets an empty extension. A
            // trailing backslash has no text after it and is passed over.
            for(int i = iFrom; i >= 1 && !bFoundPath; i--)
            {
                switch (sf.Mid(sFullPath, i, 1))
                {
                    case ".":
					    iLength = sf.Len(sFullPath) - i;
					    if (sExt == "")
					    {
						    sExt = sf.Mid(sFullPath, i, iLength + 1);
						    sFullPath = sf.Left(sFullPath, i - 1);
					    }
                        break;

                    case @"\":
                        iLength = sf.Len(sFullPath) - i;
                        if (iLength >= 1)
                        {
                            sFilename = sf.Mid(sFullPath, i + 1, iLength);
                            sFullPath = sf.Left(sFullPath, i);
                            bFoundPath = true;
                        }
                        break;
                }
            }
            // With no backslash found, whatever remains after removing the drive and extension is
            // all file name, and the directory stays empty.
            if (!bFoundPath)
            {
                sFilename = sFullPath;
            }
            else
            {
                sPath = sFullPath;
            }
            switch (iOption)
            {
                case GET_DRIVE:
                    sPart = sDrive;
			        break;

                case GET_DIRECTORY:
                    sPart = sPath;
                    break;

                case GET_FILENAME:
                    sPart = sFilename;
                    break;

                case GET_EXTENSION:
                    sPart = sExt;
                    break;
                default:
                    sPart = "";
                    break;
            }
			return sPart;
		}

        /// <summary>
        /// When a place is wrapped in angle brackets, the brackets are swapped for the HTML
        /// entities &amp;lt; and &amp;gt;, so the page shows them instead of reading them as a tag.
        /// Other places are only trimmed. Any exception returns the input untouched.
        /// </summary>
        private string FixEstLoc(string sLocation)
        {
            try
            {
                string sRet;
                sRet = sf.Trim(sLocation);
                if (sf.Left(sRet, 1) == "<" && sf.Right(sRet, 1) == ">")
                {
                    sRet = sf.Right(sRet, sf.Len(sRet) - 1);
                    sRet = sf.Left(sRet, sf.Len(sRet) - 1);
                    sRet = "&lt;" + sRet + "&gt;";
                }
                return sRet;
            }
            catch
            {
                return sLocation;
            }
        }

        /// <summary>
        /// Rebuilds MyTimeLineEntries from scratch in four passes: marriages, births, deaths, then
        /// every other life event. Each date text goes through Tools.GetDates, which fills dtDate,
        /// iYear, bIsBCE and iMonth by reference. An event is kept only when iYear is not zero and
        /// not above m_cfg.ChronoCutOff. Each entry carries an HTML sentence (with links when
        /// ChronoLinks is on), a CSS colour value for its kind, and a key built from a type letter
        /// and the record ID.
        /// </summary>
        private void GetTimeLineEvents()
        {
            int i;
            int x;
            int mcount;
            DateTime dtDate;
            int iYear=0;
            int iCount;
            string sDate;
            string relString;
            string sHusband;
            string sWife;
            string sRec;
            bool bIsBCE = false;
            int iMonth = 0;
            string sImage;
            string sHusbandLink = "";
            string sWifeLink = "";
            char quote = '\"';

            dtDate = new DateTime();

            MyTimeLineEntries = new TimeLineEntries();

            // Marraiges
            iCount = MyFamilies.Count;
            if (iCount != 0)
            {
                for (i = 0; i <= iCount - 1; i++)
                {
                    relString = "";
                    sDate = MyFamilies[i].MarriageDateText;
                    Tools.GetDates(sDate, ref dtDate, ref iYear, ref bIsBCE, ref iMonth);
                    // iYear is checked against ChronoCutOff first and then against zero, so
                    // undated events are dropped either way.
                    if (iYear <= m_cfg.ChronoCutOff)
                    {
                        if (iYear != 0)
                        {
                            // Only a spouse not marked "?" is looked up, which gives the name with
                            // any suffix and that person's own page link.
                            if (MyFamilies[i].Husband != "?")
                            {
                                sHusbandLink = MyIndividuals[MyFamilies[i].Husband].LinkPage;
                                sHusband = MyIndividuals[MyFamilies[i].Husband].Forenames + " " + MyIndividuals[MyFamilies[i].Husband].Surname;
                                if (MyIndividuals[MyFamilies[i].Husband].Suffix != "")
                                {
                                    sHusband = sHusband + ", " + MyIndividuals[MyFamilies[i].Husband].Suffix;
                                }
                            }
                            else
                            {
                                sHusband = "?";
                            }
                            if (MyFamilies[i].Wife != "?")
                            {
                                sWifeLink = MyIndividuals[MyFamilies[i].Wife].LinkPage;
                                sWife = MyIndividuals[MyFamilies[i].Wife].Forenames + " " + MyIndividuals[MyFamilies[i].Wife].Surname;
                                if (MyIndividuals[MyFamilies[i].Wife].Suffix != "")
                                {
                                    sWife = sWife + ", " + MyIndividuals[MyFamilies[i].Wife].Suffix;
                                }
                            }
                            else
                            {
                                sWife = "?";
                            }
                            // Adjust for Family Page names
                            if (m_cfg.PageStyle == 0)
                            {
                                string vertFamID;
                                int iFamID;
                                // In page style 0, both links go to the shared family page. The
                                // family ID loses a two-character lead and a one-character tail,
                                // and the rest is parsed as the family number. The file name is
                                // FamFilePrefix, then the number in three digits, then the page
                                // extension; family 7, for example, gives "007" in the middle.
                                vertFamID = sf.Right(MyFamilies[i].ID, sf.Len(MyFamilies[i].ID) - 2);
                                iFamID = Convert.ToInt32(sf.Left(vertFamID, sf.Len(vertFamID) - 1));
                                sHusbandLink = m_cfg.FamFilePrefix + iFamID.ToString("000") + this._pext;
                                sWifeLink = m_cfg.FamFilePrefix + iFamID.ToString("000") + this._pext;
                            }
                            // When ChronoLinks is on, each known name is wrapped in an anchor to
                            // its link. A "?" spouse appears as plain "?", so a sentence can read
                            // like "name and ? are married."
                            if (sHusband != "?")
                            {
                                if (m_cfg.ChronoLinks)
                                {
                                    relString = "<a href=" + quote + sHusbandLink + quote + ">";
                                }
                                relString = relString + sHusband;
                                if (m_cfg.ChronoLinks)
                                {
                                    relString += "</a>";
                                }
                            }
                            else
                            {
                                relString = sHusband;
                            }
                            relString = relString + " and ";
                            if (sWife != "?")
                            {
                                if (m_cfg.ChronoLinks)
                                {
                                    relString = relString + "<a href=" + quote + sWifeLink + quote + ">";
                                }
                                relString = relString + sWife;
                                if (m_cfg.ChronoLinks)
                                {
                                    relString += "</a>";
                                }
                            }
                            else
                            {
                                relString = relString + sWife;
                            }

                            relString = relString + " are married";

                            // A place is appended after "in". With no place, the sentence ends in
                            // a full stop instead, so sentences with a place carry no final stop.
                            if (MyFamilies[i].MarriagePlace != "")
                            {
                                relString = relString + " in " + MyFamilies[i].MarriagePlace;
                            }
                            else
                            {
                                relString = relString + ".";
                            }

                            // A marriage needs at least one named spouse and DidMarry set. Its key
                            // is "M" plus the family ID.
                            if (iYear != 0)
                            {
                                if (sHusband != "?" || sWife != "?")
                                {
                                    sImage = "#FFCCFF;";
                                    if(MyFamilies[i].DidMarry)
                                    {
                                      MyTimeLineEntries.Add(iYear, dtDate, relString, bIsBCE, sImage, iMonth, "M" + MyFamilies[i].ID);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Birth Dates
            iCount = MyIndividuals.Count;
            if (iCount != 0)
            {
                for (i = 0; i <= iCount - 1; i++)
                {
                    relString = "";
                    sDate = MyIndividuals[i].BirthDateText;
                    Tools.GetDates(sDate, ref dtDate, ref iYear, ref bIsBCE, ref iMonth);
                    if (iYear <= m_cfg.ChronoCutOff)
                    {
                        if (iYear != 0)
                        {
                            sRec = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
                            if (MyIndividuals[i].Suffix != "")
                            {
                                sRec = sRec + ", " + MyIndividuals[i].Suffix;
                            }
                            if (m_cfg.ChronoLinks)
                            {
                              relString = "<a href=" + quote + MyIndividuals[i].LinkPage + quote + ">";
                            }
                            relString = relString + sRec;
                            if (m_cfg.ChronoLinks)
                            {
                                relString = relString + "</a>";
                            }
                            relString = relString + " is born";

                            if (MyIndividuals[i].BirthPlace != "")
                            {
                                relString = relString + " in " + MyIndividuals[i].BirthPlace;
                            }
                            else
                            {
                                relString = relString + ".";
                            }

                            if (iYear != 0)
                            {
                                // Births, like deaths and other events, are only added for people
                                // with a non-empty Surname. The key is "B" plus the person ID, and
                                // the colour value is green.
                                if(MyIndividuals[i].Surname != "")
                                {
                                  sImage = "#008000;";
                                  MyTimeLineEntries.Add(iYear, dtDate, relString, bIsBCE, sImage, iMonth, "B" + MyIndividuals[i].ID);
                                }
                            }
                        }
                    }
                }
            }

            // Death Dates
            iCount = MyIndividuals.Count;
            if (iCount != 0)
            {
                for (i = 0; i <= iCount - 1; i++)
                {
                    relString = "";
                    sDate = MyIndividuals[i].DeathDateText;
                    Tools.GetDates(sDate, ref dtDate, ref iYear, ref bIsBCE, ref iMonth);
                    if (iYear <= m_cfg.ChronoCutOff)
                    {
                        if (iYear != 0)
                        {
                            sRec = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
                            if (MyIndividuals[i].Suffix != "")
                            {
                                sRec = sRec + ", " + MyIndividuals[i].Suffix;
                            }
                            if (m_cfg.ChronoLinks)
                            {
                              relString = "<a href=" + quote + MyIndividuals[i].LinkPage + quote + ">";
                            }
                            relString = relString + sRec;
                            if (m_cfg.ChronoLinks)
                            {
                              relString = relString + "</a>";
                            }
                            relString = relString + " dies";

                            if (MyIndividuals[i].DeathPlace != "")
                            {
                                relString = relString + " in " + MyIndividuals[i].DeathPlace;
                            }
                            else
                            {
                                relString = relString + ".";
                            }
                            if (iYear != 0)
                            {
                                if (MyIndividuals[i].Surname != "")
                                {
                                    sImage = "#FF0000;";
                                    // Death entries use "D" plus the person ID and a red colour
                                    // value.
                                    MyTimeLineEntries.Add(iYear, dtDate, relString, bIsBCE, sImage, iMonth, "D" + MyIndividuals[i].ID);
                                }
                            }
                        }
                    }
                }
            }

            // Other Events
            iCount = MyIndividuals.Count;
            if (iCount != 0)
            {
                for (i = 0; i <= iCount - 1; i++)
                {
                    mcount = MyIndividuals[i].LifeEvents.Count;
                    if (mcount != 0)
                    {
                        for (x = 0; x <= mcount - 1; x++)
                        {
                            // Birth and death events are skipped here because the two passes above
                            // already cover them through BirthDateText and DeathDateText.
                            if (MyIndividuals[i].LifeEvents[x].EventType != LifeEvent.EventTypes.etBirth && MyIndividuals[i].LifeEvents[x].EventType != LifeEvent.EventTypes.etDeath)
                            {
                                relString = "";
                                sDate = MyIndividuals[i].LifeEvents[x].EventDateString;
                                Tools.GetDates(sDate, ref dtDate, ref iYear, ref bIsBCE, ref iMonth);
                                if (iYear <= m_cfg.ChronoCutOff)
                                {
                                    if (iYear != 0)
                                    {
                                        sRec = MyIndividuals[i].Forenames + " " + MyIndividuals[i].Surname;
                                        if (MyIndividuals[i].Suffix != "")
                                        {
                                            sRec = sRec + ", " + MyIndividuals[i].Suffix;
                                        }
                                        string sDesc;
                                        sDesc = MyIndividuals[i].LifeEvents[x].EventText;
                                        // A leading "Note " is removed from the event text. The
                                        // description follows the name after a non-breaking " - "
                                        // separator, with any place in parentheses.
                                        if (sf.Left(sDesc, 5) == "Note ")
                                        {
                                            sDesc = sf.Right(sDesc, sf.Len(sDesc) - 5);
                                        }
                                        if (m_cfg.ChronoLinks)
                                        {
                                          relString = "<a href=" + quote + MyIndividuals[i].LinkPage + quote + ">";
                                        }
                                        relString = relString + sRec;
                                        if (m_cfg.ChronoLinks)
                                        {
                                          relString = relString + "</a>";
                                        }
                                        relString = relString + "&nbsp;-&nbsp;" + sDesc;

                                        if (MyIndividuals[i].LifeEvents[x].EventPlace != "")
                                        {
                                            relString = relString + " (" + MyIndividuals[i].LifeEvents[x].EventPlace + ")";
                                        }
                                        else
                                        {
                                            relString = relString + ".";
                                        }
                                        if (iYear != 0)
                                        {
                                            if (MyIndividuals[i].Surname != "")
                                            {
                                                // Baptism and christening share one colour value,
                                                // burial and cremation another, and all other event
                                                // kinds get a third. The key is the event's own ID.
                                                switch (MyIndividuals[i].LifeEvents[x].EventType)
                                                {
                                                    case LifeEvent.EventTypes.etBaptism:
                                                    case LifeEvent.EventTypes.etChristening:
                                                        sImage = "#FFD700;";
                                                        break;
                                                    case LifeEvent.EventTypes.etBurial:
                                                    case LifeEvent.EventTypes.etCremation:
                                                        sImage = "#8B008B;";
                                                        break;
                                                    default:
                                                        sImage = "#0000FF;";
                                                        break;
                                                }
                                                MyTimeLineEntries.Add(iYear, dtDate, relString, bIsBCE, sImage, iMonth, MyIndividuals[i].LifeEvents[x].ID);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns whichever of two page links has the lower number, reading the number from the
        /// text after a three-character prefix up to the first period. A link with no period counts
        /// as 9999, and on a tie the second link is returned. Example: "fam012.htm" against
        /// "fam007.htm" compares 12 with 7 and returns the second. Convert.ToInt32 throws if the
        /// text before the period is not a number.
        /// </summary>
        private string GetMarriageLink(string sLink1, string sLink2)
        {
            int v1;
            int v2;
            string sLink = sf.Right(sLink1, sf.Len(sLink1) - 3);
            int iPeriod = sf.InStr(sLink, ".");
            if (iPeriod != 0)
            {
                sLink = sf.Left(sLink, iPeriod - 1);
                v1 = Convert.ToInt32(sLink);
            }
            else
            {
                v1 = 9999;
            }
            sLink = sf.Right(sLink2, sf.Len(sLink2) - 3);
            iPeriod = sf.InStr(sLink, ".");
            if (iPeriod != 0)
            {
                sLink = sf.Left(sLink, iPeriod - 1);
                v2 = Convert.ToInt32(sLink);
            }
            else
            {
                v2 = 9999;
            }
            if (v1 < v2)
            {
                return sLink1;
            }
            return sLink2;
        }

        /// <summary>
        /// Reverses the comma-separated parts of a place for display, trimming each, so
        /// "Springfield, Sangamon, Illinois" becomes "Illinois, Sangamon, Springfield". Blank input
        /// returns an empty string, and any exception returns the input as given.
        /// </summary>
        public string ReverseLocation(string sLocation)
        {
            try
            {
                if (sf.Trim(sLocation) == "")
                {
                    return "";
                }
                string sRet = "";
                bool bPut=false;
                string sLoc = sf.Trim(sLocation);
                // A place opening with "[" or "<" has its first and last characters removed before
                // splitting. After reversal it is wrapped in square brackets, so a place in angle
                // brackets comes back in square brackets.
                if (sf.Left(sLoc, 1) == "[" || sf.Left(sLoc, 1) == "<")
                {
                    sLoc = sf.Mid(sLoc, 2, sf.Len(sLoc) - 2);
                    bPut = true;
                }
                string[] sRa = sLoc.Split(new char[] { ',' });
                // Walking the split array from its upper bound down reverses the order. The
                // separator follows every part except element 0, so no trailing comma remains.
                // Empty parts from ",," still take a slot, e.g. "A,,B" gives "B, , A".
                for (int ii = sRa.GetUpperBound(0); ii >= 0; ii--)
                {
                    sRet = sRet + sRa[ii].Trim();
                    if (ii > 0)
                    {
                        sRet = sRet + ", ";
                    }
                }
                sRet = sf.Trim(sRet);
                if (bPut && sRet != "")
                {
                    sRet = "[" + sRet + "]";
                }
                // Leading and then trailing punctuation is removed after the brackets are added.
                sRet = StripLocLeadingPunc(sRet);
                sRet = StripLocTrailingPunc(sRet);
                return sRet.Trim();
            }
            catch
            {
                return sLocation;
            }
        }

        /// <summary>
        /// Replaces every occurrence of sChar with a space. With bReplaceWithSpace false it then
        /// deletes all spaces, both those already in the text and the new ones, so "3 MAR.1864"
        /// with "." gives "3MAR1864".
        /// </summary>
        private string StripChar(string sString, string sChar, bool bReplaceWithSpace)
        {
            string sRetString = sString;
            sRetString = sString.Replace(sChar, " ");
            if (!bReplaceWithSpace)
            {
                string strReturn = sRetString.Replace(" ", "");
                sRetString = strReturn;
            }
            return sRetString;
        }

        /// <summary>
        /// Tidies an occupation for display. A leading "Occupation: " in any letter case is
        /// removed, then one leading article "A ", "An " or "The ". The first letter of every
        /// space-separated word is upper-cased, and other letters stay as written. Example:
        /// "occupation: a farm labourer" becomes "Farm Labourer".
        /// </summary>
        private string FixOccupation(string sOccupation)
        {
            int i;
            sOccupation = sf.Trim(sOccupation);
            // Get rid of "occupation: '
            string sOcc = "OCCUPATION: ";
            if (sf.UCase(sf.Left(sOccupation, sf.Len(sOcc))) == sOcc)
            {
                sOccupation = sf.Right(sOccupation, sf.Len(sOccupation) - sf.Len(sOcc));
            }
            string sRetString = sf.Trim(sOccupation);
            if (sf.UCase(sf.Left(sOccupation, 2)) == "A ")
            {
                sRetString = sf.Right(sOccupation, sf.Len(sOccupation) - 2);
            }
            if (sf.UCase(sf.Left(sOccupation, 3)) == "AN ")
            {
                sRetString = sf.Right(sOccupation, sf.Len(sOccupation) - 3);
            }
            if (sf.UCase(sf.Left(sOccupation, 4)) == "THE ")
            {
                sRetString = sf.Right(sOccupation, sf.Len(sOccupation) - 4);
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder(sRetString);
            // A character is upper-cased only when it comes first or follows a space, so words
            // joined by hyphens or other marks keep their inner letters unchanged, e.g.
            // "tin-smith" gives "Tin-smith".
            for (i = 0; i <= sb.Length-1; i++)
            {
                if (i == 0)
                {
                    sb[0] = Convert.ToChar(sb[0].ToString().ToUpper());
                }
                else
                {
                    if (sb[i - 1] == ' ')
                    {
                        sb[i] = Convert.ToChar(sb[i].ToString().ToUpper());
                    }
                }

            }
            sRetString = sb.ToString();
            return sRetString;
        }

	}
}
