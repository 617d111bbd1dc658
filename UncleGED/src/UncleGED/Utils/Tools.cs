/*
 * Holds static helpers: shortening a long directory path, reading a genealogy date string into a
 * date, a year and estimate flags, and writing timestamped log lines. String work goes through a
 * StringFunctions instance created per call, whose Len, Mid, Left, Right and InStr work with
 * positions and counts. GetDates returns every result through ref parameters and resets them
 * before parsing, so no earlier value the caller held leaks through.
 */
namespace UncleGED.Utils
{
    using System;
    using log4net;
    using System.Diagnostics;

    /// <summary>
    /// Class for general Tools
    /// </summary>
    public class Tools
    {
	    /// <summary>
	    /// Keeps the first three characters, then "...", then the tail starting at the first
	    /// backslash at or after position Len - (MaxChars - 6); the 6 reserves room for the prefix
	    /// and the dots. For a 60-character path with MaxChars 40, the scan starts at 26, and a
	    /// backslash at 30 keeps the last 31 characters, giving 3 + 3 + 31 = 37. If no backslash is
	    /// found, i ends past the end and no tail is kept. Paths no longer than MaxChars are
	    /// returned unchanged.
	    /// </summary>
	    public static string LongDirFix(string LongDirectoryName, int MaxChars)
        {
            //  long directory names are truncated 
            //      by replacing characters in the middle with '...'
            int i, MaxLen;
            string retLongDirectoryName;
	        StringFunctions StringUtils = new StringFunctions();

            retLongDirectoryName = LongDirectoryName;
            MaxLen = MaxChars;
            if (StringUtils.Len(retLongDirectoryName) > MaxLen) {
                MaxLen -= 6;
                i = StringUtils.Len(retLongDirectoryName) - MaxLen;
                for (; i <= StringUtils.Len(retLongDirectoryName); i++) {
                    if (StringUtils.Mid(retLongDirectoryName, i, 1) == "\\") {
                        break;
                    }
                }
                retLongDirectoryName = StringUtils.Left(retLongDirectoryName, 3)
                    + "..."
                    + StringUtils.Right(retLongDirectoryName, StringUtils.Len(retLongDirectoryName) - (i - 1));
            }

            return retLongDirectoryName;
        }

        /// <summary>
        /// Reads a date string into dtActualDate and iYear, with bIsAbout and iEstimateStyle
        /// marking inexact dates. A string that IsDate accepts is used directly. Otherwise ABT,
        /// (EST), (CALC), BEF, AFT and BET forms are cut down to a parsable part, and if no date
        /// parsed, the year comes from the slash year or the last four characters. sDateText is
        /// passed by value, so trimming it here never changes the caller's string.
        /// </summary>
        public static void GetDates(
            string sDateText,
            ref DateTime dtActualDate,
            ref int iYear,
            ref bool bIsAbout,
            ref int iEstimateStyle)
        {
            int i, j;
            // "0" means no slash year was captured.
            string sSlashYear = "0";
	        StringFunctions StringUtils = new StringFunctions();

            // FromOADate(0) is 30 December 1899, the value used throughout for no date.
            dtActualDate = DateTime.FromOADate(0); 
            iYear = 0;
            bIsAbout = false;
            iEstimateStyle = 0;

            // Null and empty input return the defaults just set, before any StringFunctions call
            // sees them.
            if (sDateText == null) {
                dtActualDate = DateTime.FromOADate(0); 
                iYear = 0;
                bIsAbout = false;
                iEstimateStyle = 0;
                return;
            }

            if (sDateText.Length == 0) {
                dtActualDate = DateTime.FromOADate(0); 
                iYear = 0;
                bIsAbout = false;
                iEstimateStyle = 0;
                return;
            }

            j = StringUtils.Len(sDateText);
            if (j > 1) {
                // Scans back from the end for the last slash, e.g. "3 Feb 1776/7" gives "1776".
                for (i = j; i >= 1; i--) {
                    if (StringUtils.Mid(sDateText, i, 1) == "/" || StringUtils.Mid(sDateText, i, 1) == "\\") {
                        // A slash at position 4 or earlier has no four characters before it, so it
                        // is skipped and the scan continues left.
                        if (i > 4) {
                            sSlashYear = StringUtils.Mid(sDateText, i - 4, 4);
                            bIsAbout = true;
                            iEstimateStyle = 1;
                            break;
                        }
                    }
                } 
            }

            // A directly parsable date clears bIsAbout but leaves iEstimateStyle as the slash scan
            // set it.
            if (StringUtils.IsDate(sDateText)) {
                dtActualDate = StringUtils.DateValue(sDateText);
                iYear = dtActualDate.Year;
                bIsAbout = false;
            }  else {
                dtActualDate = DateTime.FromOADate(0); 
                // The prefix checks below are separate ifs, not a chain, and each tests sDateText
                // as earlier steps have already shortened it. Right(Len - 4) drops the first four
                // characters, so "ABT 1850" becomes "1850".
                if (StringUtils.UCase(StringUtils.Left(sDateText, 3)) == "ABT") {
                    sDateText = StringUtils.Trim(StringUtils.Right(sDateText, StringUtils.Len(sDateText) - 4));
                    if (StringUtils.IsDate(sDateText)) {
                        dtActualDate = StringUtils.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }
                    bIsAbout = true;
                    iEstimateStyle = 1;
                }

                if (StringUtils.UCase(StringUtils.Right(sDateText, 5)) == "(EST)") {
                    // Keeps only the first four characters, so "1850 (EST)" becomes "1850".
                    sDateText = StringUtils.Trim(StringUtils.Left(sDateText, 4));
                    if (StringUtils.IsDate(sDateText)) {
                        dtActualDate = StringUtils.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }
                    bIsAbout = true;
                    iEstimateStyle = 1;
                }

                // BET strings ending in (CALC) are left for the BET step below.
                if (StringUtils.UCase(StringUtils.Right(sDateText, 6)) == "(CALC)" &&
                        StringUtils.UCase(StringUtils.Left(sDateText, 3)) != "BET") {
                    sDateText = StringUtils.Trim(StringUtils.Left(sDateText, 4));
                    if (StringUtils.IsDate(sDateText)) {
                        dtActualDate = StringUtils.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }
                    bIsAbout = true;
                    iEstimateStyle = 1;
                }


                // BEF and AFT strip four characters as ABT does, but set styles 4 and 5. BET below
                // sets 6, and the slash, ABT, (EST) and (CALC) cases set 1.
                if (StringUtils.UCase(StringUtils.Left(sDateText, 3)) == "BEF") {
                    sDateText = StringUtils.Trim(StringUtils.Right(sDateText, StringUtils.Len(sDateText) - 4));
                    if (StringUtils.IsDate(sDateText)) {
                        dtActualDate = StringUtils.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }
                    bIsAbout = true;
                    iEstimateStyle = 4;
                }

                if (StringUtils.UCase(StringUtils.Left(sDateText, 3)) == "AFT") {
                    sDateText = StringUtils.Trim(StringUtils.Right(sDateText, StringUtils.Len(sDateText) - 4));
                    if (StringUtils.IsDate(sDateText)) {
                        dtActualDate = StringUtils.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }
                    bIsAbout = true;
                    iEstimateStyle = 5;
                }

                if (StringUtils.UCase(StringUtils.Left(sDateText, 3)) == "BET") {
                    // BET 1837 AND 30 APR 1852: drops the prefix word up to its space.
                    sDateText = StringUtils.Trim(StringUtils.Right(sDateText, StringUtils.Len(sDateText) - StringUtils.InStr(sDateText, " ")));
                    // Keeps the first year only, so "1837 AND 30 APR 1852" becomes "1837".
                    sDateText = StringUtils.Trim(StringUtils.Left(sDateText, 4));
                    if (StringUtils.IsDate(sDateText)) {
                        dtActualDate = StringUtils.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }
                    bIsAbout = true;
                    iEstimateStyle = 6;
                }

                // "0" means no slash year was captured; sSlashYear may hold any four characters.
                if (sSlashYear == "0") {
                    // not a liberal dating date, AFT date, or BEF date
                    sSlashYear = StringUtils.Right(sDateText, 4);
                    // The last four characters replace sDateText only if they convert to a nonzero
                    // integer. Text that does not convert throws, which leaves sDateText
                    // unchanged.
                    try {
                        if (Convert.ToInt32(sSlashYear) != 0) {
                            sDateText = sSlashYear;
                        }
                    } catch {
                        // no action required...
                    }
                } else {
                    // The captured slash year replaces the text, so it becomes the year source
                    // below.
                    sDateText = sSlashYear;
                }

                // Reached only when no step parsed a full date. The year falls back to the last
                // four characters, so "1850" gives 1850, and anything that does not convert leaves
                // iYear at 0.
                if (iYear == 0) {
                    try {
                        iYear = Convert.ToInt32(StringUtils.Trim(StringUtils.Right(sDateText, 4)));
                    } catch {
                        iYear = 0;
                    }
                }
            }
        }

	    /// <summary>
	    /// Writes the message with a millisecond timestamp to Trace listeners, for example
	    /// "14:03:07.125\t- Done", and writes the bare message to the console.
	    /// </summary>
	    public static void Logit(string sLogMsg)
        {
            string sTimeStamp = System.DateTime.Now.ToString("HH:mm:ss.fff");
        	Trace.WriteLine(sTimeStamp + "\t- " + sLogMsg);
        	Console.WriteLine(sLogMsg);
        }

	    /// <summary>
	    /// Same as Logit but without console output.
	    /// </summary>
	    public static void SilentLogit(string sLogMsg)
        {
            string sTimeStamp = System.DateTime.Now.ToString("HH:mm:ss.fff");
        	Trace.WriteLine(sTimeStamp + "\t- " + sLogMsg);
        }
    }
}
