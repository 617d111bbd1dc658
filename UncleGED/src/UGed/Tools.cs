using System;
using System.Diagnostics;
using UncleGED.Utils;

namespace UGed
{

    /// <summary>
    /// Small helper methods for dealing with dates
    /// and writing debug output
    /// </summary>
    public class Tools
    {

        /// <summary>
        /// Takes a string that holds a date from a GEDCOM and
        /// parses it to pull out a DateTime object, an int year, and 
        /// bool values for any "About" markers and any EstimateStyle.
        /// </summary>
        /// <param name="sDateText">the date value</param>
        /// <param name="dtActualDate">the DateTime output</param>
        /// <param name="iYear">the passed back int year extracted from the date</param>
        /// <param name="bIsAbout">if any "About" markers were found</param>
        /// <param name="iEstimateStyle">an EstimateStyle that was found</param>
        public static void GetDates(string sDateText, ref DateTime dtActualDate, 
            ref int iYear, ref bool bIsAbout, ref int iEstimateStyle)
        {
            // The date text is parsed in stages. A full date is tried first, then qualifier
            // prefixes and suffixes, then a four-digit year at the end of the text. Each stage may
            // overwrite the outputs left by the one before.
            int sLen, i;
            string sSlashYear = "0"; // old style with date like 3 Feb 1776/7
            StringFunctions sf = new StringFunctions();

            // Every output is reset first, so a caller's ref variables never keep values from an
            // earlier call. A zero OLE date and a zero year mean that no date was found.
            dtActualDate = DateTime.FromOADate(0);
            iYear = 0;
            bIsAbout = false;
            iEstimateStyle = 0;

            // Null and empty text return with the reset values and no estimate style.
            if (sDateText == null)
            {
                dtActualDate = DateTime.FromOADate(0);
                iYear = 0;
                bIsAbout = false;
                iEstimateStyle = 0;
                return;
            }

            if (sDateText.Length == 0)
            {
                dtActualDate = DateTime.FromOADate(0);
                iYear = 0;
                bIsAbout = false;
                iEstimateStyle = 0;
                return;
            }

            // deal with the slash-year old style dates
            sLen = sf.Len(sDateText);

            if (sLen > 1)
            {
                for (i = sLen; i >= 1; i--)
                {
                    if ((sf.Mid(sDateText, i, 1) == "/") || (sf.Mid(sDateText, i, 1) == @"\"))
                    {
                        if (i > 4)
                        {
                            // The four characters before the slash are kept as the year. For
                            // example, "3 Feb 1776/7" yields "1776". The date is also marked as
                            // approximate, with style UsingAbout.
                            sSlashYear = sf.Mid(sDateText, (i - 4), 4);
                            bIsAbout = true;
                            iEstimateStyle = (int)EstimatedDateStyle.UsingAbout;
                            break;
                        }
                    }
                }
            }

            // see if it actually parses as a date by itself
            if (sf.IsDate(sDateText))
            {
                // Text that parses as a plain date is treated as exact. This clears any "about"
                // flag that the slash check set, but it leaves iEstimateStyle unchanged.
                dtActualDate = sf.DateValue(sDateText);
                iYear = dtActualDate.Year;
                bIsAbout = false;
            }
            else
            {
                dtActualDate = DateTime.FromOADate(0);

                // The qualifier checks below run in sequence on the text that the earlier checks
                // have already trimmed. A single input can match more than one of them, and the
                // last match decides iEstimateStyle.
                if (sf.UCase(sf.Left(sDateText, 3)) == "ABT")
                {
                    // This drops the "ABT" and the character after it. For example, "ABT 1850" has
                    // length 8, so the last 4 characters, "1850", are kept.
                    sDateText = sf.Trim(sf.Right(sDateText, sf.Len(sDateText) - 4));

                    if (sf.IsDate(sDateText))
                    {
                        dtActualDate = sf.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }

                    bIsAbout = true;
                    iEstimateStyle = (int)EstimatedDateStyle.UsingAbout;
                }

                if (sf.UCase(sf.Right(sDateText, 5)) == "(EST)")
                {
                    // A trailing "(EST)" is handled by keeping the first four characters, on the
                    // assumption that they are the year. For example, "1850 (EST)" becomes "1850".
                    sDateText = sf.Trim(sf.Left(sDateText, 4));

                    if (sf.IsDate(sDateText))
                    {
                        dtActualDate = sf.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }

                    bIsAbout = true;
                    iEstimateStyle = (int)EstimatedDateStyle.UsingAbout;
                }

                if (sf.UCase(sf.Right(sDateText, 6)) == "(CALC)")
                {
                    // A "(CALC)" suffix on a BET range is skipped here so that the BET branch
                    // below handles that text.
                    if (sf.UCase(sf.Left(sDateText, 3)) != "BET")
                    {
                        sDateText = sf.Trim(sf.Left(sDateText, 4));

                        if (sf.IsDate(sDateText))
                        {
                            dtActualDate = sf.DateValue(sDateText);
                            iYear = dtActualDate.Year;
                        }

                        bIsAbout = true;
                        iEstimateStyle = (int)EstimatedDateStyle.UsingAbout;
                    }
                }

                if (sf.UCase(sf.Left(sDateText, 3)) == "BEF")
                {
                    sDateText = sf.Trim(sf.Right(sDateText, sf.Len(sDateText) - 4));

                    if (sf.IsDate(sDateText))
                    {
                        dtActualDate = sf.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }

                    bIsAbout = true;
                    iEstimateStyle = (int)EstimatedDateStyle.UsingBefore;
                }

                if (sf.UCase(sf.Left(sDateText, 3)) == "AFT")
                {
                    sDateText = sf.Trim(sf.Right(sDateText, sf.Len(sDateText) - 4));

                    if (sf.IsDate(sDateText))
                    {
                        dtActualDate = sf.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }

                    bIsAbout = true;
                    iEstimateStyle = (int)EstimatedDateStyle.UsingAfter;
                }

                if (sf.UCase(sf.Left(sDateText, 3)) == "BET")
                {
                    // Drops the prefix word, "BET", "bet." or "between", up to its space.
                    sDateText = sf.Trim(sf.Right(sDateText, sf.Len(sDateText) - sf.InStr(sDateText, " ")));
                    sDateText = sf.Trim(sf.Left(sDateText, 4));

                    if (sf.IsDate(sDateText))
                    {
                        dtActualDate = sf.DateValue(sDateText);
                        iYear = dtActualDate.Year;
                    }

                    bIsAbout = true;
                    iEstimateStyle = (int)EstimatedDateStyle.ApproximateRange;
                }

                // When no slash year was taken, the last four characters are tried as a year. Text
                // that is not numeric throws, and the catch leaves the text unchanged.
                if (sSlashYear == "0")
                {
                    sSlashYear = sf.Right(sDateText, 4);
                    try
                    {
                        if (Convert.ToInt32(sSlashYear) != 0)
                        {
                            sDateText = sSlashYear;
                        }
                    }
                    catch { }
                }
                else
                {
                    // use the SlashYear
                    sDateText = sSlashYear;
                }

                // The year falls back to the last four characters only when no stage above
                // produced a parsed date. If that fails to convert, the year stays at 0.
                if (iYear == 0)
                {
                    try
                    {
                        iYear = Convert.ToInt32(sf.Trim(sf.Right(sDateText, 4)));
                    }
                    catch
                    {
                        iYear = 0;
                    }
                }
            }

        }

        /// <summary>
        /// Writes out a formatted message to both the debug window
        /// and the console
        /// </summary>
        /// <param name="sLogMsg">the message</param>
        public static void Logit(string sLogMsg)
        {
            // The timestamp goes to the trace output only; the console gets the bare message.
            string NowFmt = DateTime.Now.ToString("HH:mm:ss.fff");
            Trace.WriteLine(NowFmt + "\t- " + sLogMsg);
            Console.WriteLine(sLogMsg);
        }

        /// <summary>
        /// Logs out to the debug log only
        /// </summary>
        /// <param name="sLogMsg">the message</param>
        public static void SilentLogit(string sLogMsg)
        {
            // This is the same as Logit, but without the console line.
            string NowFmt = DateTime.Now.ToString("HH:mm:ss.fff");
            Trace.WriteLine(NowFmt + "\t- " + sLogMsg);
        }
    }
}
