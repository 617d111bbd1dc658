/*
 * Helpers for GedReader that turn values read from a GED file into display text and fill in flags
 * on the shared MyIndividuals, MyFamilies and MyChildren collections. The text helpers build an
 * event label from its type or a configured tag map, rewrite date phrases such as ABT, BEF and BET
 * ... AND using configured words, strip the delimiters from record IDs and compute soundex codes.
 * The post-pass helpers put "?" in blank spouse fields, mark recent living births as private, and
 * set HasChildren and HasOwnFamily. FindIndividual skips spouse lookups only for "?", the value
 * FixFamiliesEach writes into blank spouse fields. Child-to-family lookup is a binary search that
 * relies on MyChildren being ordered by numeric ChildID.
 */
#region using

using System;
using System.Media;
using System.Collections.Generic;
using log4net;
using UncleGED.Application;
using UncleGED.Collections;
using UncleGED.Collections.LifeEvent;
using UncleGED.Collections.Citations;
using UncleGED.Utils;
using UncleGED.AppData;
using UncleGED.Source;

#endregion

namespace UncleGED
{
	public partial class GedReader
	{
		/// <summary>
		/// Creates a textual representation of an individuals event
		/// using the event type and data/text from the GED file.
		/// </summary>
		/// <param name="EventType">Used to set the base text of the event.</param>
		/// <param name="data">The date from the GED file.</param>
		/// <returns>String representation of the event including the date.</returns>
		private string GetEventText(LifeEvent.EventTypes EventType, string data, string tag)
		{
		    // Result keeps the raw data only when EventType matches none of the cases below; every
		    // listed case replaces it with a label alone.
		    string Result = data;

            // When the tag map is on, the first entry whose key equals the tag exactly
            // (case-sensitive) is returned at once, so neither the switch nor data is used for
            // that tag.
            if (m_cfg.UseTagToText)
            {
                foreach (KeyValuePair<string, string> pair in this._slTagToText)
                {
                    if (pair.Key == tag)
                    {
                        return pair.Value;
                    }
                }
            }

			switch(EventType)
			{
				case LifeEvent.EventTypes.etUnknown:
					Result = "Unknown event";
					break;

				case LifeEvent.EventTypes.etDeathOfSpouse:
					Result = "Death Of Spouse";
					break;

				case LifeEvent.EventTypes.etBirth:
					Result = "Birth";
					break;

				case LifeEvent.EventTypes.etDeath:
					Result = "Death";
					break;

				case LifeEvent.EventTypes.etBurial:
					Result = "Burial";
					break;

				case LifeEvent.EventTypes.etOccupation:
					Result = "Occupation";
					break;

				case LifeEvent.EventTypes.etMarriage:
					Result = "Marriage";
					break;

				case LifeEvent.EventTypes.etResidence:
					Result = "Residence";
					break;

				case LifeEvent.EventTypes.etDivorce:
					Result = "Divorce";
					break;

				case LifeEvent.EventTypes.etImmigration:
					Result = "Immigration";
					break;

				case LifeEvent.EventTypes.etMilitary:
					Result = "Military";
					break;

				case LifeEvent.EventTypes.etOther:
					// etOther has no fixed label, so the GED tag itself becomes the text.
					Result = tag;
					break;

				case LifeEvent.EventTypes.etElected:
					Result = "Elected";
					break;

				case LifeEvent.EventTypes.etExcommunicated:
					Result = "Excommunicated";
					break;

				case LifeEvent.EventTypes.etMission:
					Result = "Mission";
					break;
				
				case LifeEvent.EventTypes.etBaptismLDS:
					Result = "Baptism LDS";
					break;

				case LifeEvent.EventTypes.etBaptism:
					Result = "Baptism";
					break;

				case LifeEvent.EventTypes.etBar_Mitzvah:
					Result = "Bar Mitzvah";
					break;

				case LifeEvent.EventTypes.etBat_Mitzvah:
					Result = "Bat Mitzah";
					break;

				case LifeEvent.EventTypes.etBlessing:
					Result = "Blessing";
					break;

				case LifeEvent.EventTypes.etCaste:
					Result = "Caste";
					break;

				case LifeEvent.EventTypes.etCensus:
					Result = "Census";
					break;

				case LifeEvent.EventTypes.etChristening:
					Result = "Christening";
					break;

				case LifeEvent.EventTypes.etConfirmation:
					Result = "Confirmation";
					break;

				case LifeEvent.EventTypes.etConfirmationLDS:
					Result = "Confirmation LDS";
					break;

				case LifeEvent.EventTypes.etCremation:
					Result = "Cremation";
					break;

				case LifeEvent.EventTypes.etEducation:
					Result = "Education";
					break;

				case LifeEvent.EventTypes.etEmigration:
					Result = "Emigration";
					break;

				case LifeEvent.EventTypes.etEndowmentLDS:
					Result = "Endowment LDS";
					break;

				case LifeEvent.EventTypes.etFirstCommunion:
					Result = "First Communion";
					break;

				case LifeEvent.EventTypes.etGraduation:
					Result = "Graduation";
					break;

				case LifeEvent.EventTypes.etNaturalization:
					Result = "Naturalization";
					break;

				case LifeEvent.EventTypes.etOrdination:
					Result = "Ordination";
					break;

				case LifeEvent.EventTypes.etProbate:
					Result = "Probate";
					break;

				case LifeEvent.EventTypes.etProperty:
					Result = "Property";
					break;

				case LifeEvent.EventTypes.etReligion:
					Result = "Religion";
					break;

				case LifeEvent.EventTypes.etRetirement:
					Result = "Retirement";
					break;

				case LifeEvent.EventTypes.etSealedToParentsLDS:
					Result = "Sealed To Parents LDS";
					break;

				case LifeEvent.EventTypes.etSSN:
					Result = "SSN";
					break;

				case LifeEvent.EventTypes.etWill:
					Result = "Will";
					break;
			}
			return Result;
		}

        /// <summary>
        /// Try and match a date to the DateString array in TextStrings to get it into 
        /// text, otherwise, just get it in a 'nicer' format?
        /// </summary>
        /// <param name="sData">Incoming date text</param>
        /// <returns>The date string now formatted if possible</returns>
        public string FixDate(string sData)
        {
            string sResult;
            int On = 0;
            string Before = "";
            bool bHasAnd = false;
            // The text is stripped of "." and trimmed, and each keyword test below reads the first
            // three characters of sResult case-insensitively.
            string Work = StripChar(sData, ".", true);
            sResult = sf.Trim(Work);
            // Example: "ABT 1850" loses its first three characters and is trimmed to "1850". It is
            // reformatted to "dd MMMM yyyy" only if sf.IsDate accepts it, then gets the configured
            // ABT word in front.
            if (sf.UCase(sf.Left(sResult, 3)) == "ABT")
            {
                sResult = sf.Trim(sf.Right(sResult, sf.Len(sResult) - 3));
                if (sf.IsDate(sResult))
                    sResult = sf.DateValue(sResult).ToString("dd MMMM yyyy");
                sResult = m_cfg.DateStrings.ABT + " " + sResult;
            }
            // The tests run one after another on the already-rewritten sResult, so a configured
            // word whose first three letters match a later keyword would be rewritten again. CAL
            // and EST put their word after the date, and the others put it before.
            if (sf.UCase(sf.Left(sResult, 3)) == "CAL")
            {
                sResult = sf.Trim(sf.Right(sResult, sf.Len(sResult) - 3));
                if (sf.IsDate(sResult))
                    sResult = sf.DateValue(sResult).ToString("dd MMMM yyyy");
                sResult = sResult + " " + m_cfg.DateStrings.CAL;
            }
            if (sf.UCase(sf.Left(sResult, 3)) == "EST")
            {
                sResult = sf.Trim(sf.Right(sResult, sf.Len(sResult) - 3));
                if (sf.IsDate(sResult))
                    sResult = sf.DateValue(sResult).ToString("dd MMMM yyyy");
                sResult = sResult + " " + m_cfg.DateStrings.EST;
            }
            if (sf.UCase(sf.Left(sResult, 3)) == "BEF")
            {
                sResult = sf.Trim(sf.Right(sResult, sf.Len(sResult) - 3));
                if (sf.IsDate(sResult))
                    sResult = sf.DateValue(sResult).ToString("dd MMMM yyyy");
                sResult = m_cfg.DateStrings.BEF + " " + sResult;
            }
            if (sf.UCase(sf.Left(sResult, 3)) == "AFT")
            {
                sResult = sf.Trim(sf.Right(sResult, sf.Len(sResult) - 3));
                if (sf.IsDate(sResult))
                    sResult = sf.DateValue(sResult).ToString("dd MMMM yyyy");
                sResult = m_cfg.DateStrings.AFT + " " + sResult;
            }
            // The BET branch starts again from Work instead of sResult, in upper case, and
            // replaces "BETWEEN" with "BET" so that the first date always starts at character 5,
            // after "BET ".
            if (sf.UCase(sf.Left(sResult, 3)) == "BET")
            {
                Work = Work.ToUpper();
                sResult = Work.ToUpper();
                sResult = sResult.Replace("BETWEEN", "BET");
                Work = Work.Replace("BETWEEN", "BET");
                // A dash counts as the range separator. For example, "BET 1850-1860" becomes "BET
                // 1850AND1860" before the search for "AND".
                Work = Work.Replace("-", "AND");
                sResult = sResult.Replace("-", "AND");
                // sf.InStr gives a 1-based position, with 0 when "AND" is absent. In "BET 1850 AND
                // 1860" the "A" is at 10, so On is 10.
                On = sf.InStr(Work, "AND");
                if (On != 0)
                    bHasAnd = true;
                else
                    bHasAnd = false;
    
                // With On = 10, Mid(sResult, 5, 5) takes "1850 ", which trims to "1850". Without
                // AND, everything after "BET" is the single date.
                if (On > 0)
                    sResult = sf.Trim(sf.Mid(sResult, 5, On - 5));
                else
                    sResult = sf.Trim(sf.Right(sResult, sf.Len(sResult) - 3));

                // A parsed value such as "JAN 1850" has 8 characters, so it is shown as month and
                // year only.
                if (sf.IsDate(sResult))
                {
                    // if length of sResult < 9, we don't have a day
                    if (sResult.Length < 9)
                        sResult = sf.DateValue(sResult).ToString("MMMM, yyyy");
                    else
                        sResult = sf.DateValue(sResult).ToString("dd MMMM yyyy");
                }
                else
                {
                    // if it is an upper case string of 3, such as OCT for Month names, we may want to expand fully?
                    if (sResult.Length == 3)
                    {
                        // A bare three-letter month such as "OCT" is not a date to sf.IsDate, so
                        // it is spelled out instead.
                        sResult = ExpandMonthName(sResult);
                    }
                }
                // Because bHasAnd is set exactly when On is non-zero, the second branch is the one
                // that runs. It skips the three letters of "AND". For "BET 1850 AND 1860" (length
                // 17), Right(Work, 17 - 12) gives " 1860", which trims to "1860".
                if (On > 0 && bHasAnd == false)
                    Before = sf.Trim(sf.Right(Work, sf.Len(Work) - On));
                else if (On > 0)
                {
                    if (bHasAnd == true)
                        Before = sf.Trim(sf.Right(Work, sf.Len(Work) - (On + 2)));
                }
                if (sf.IsDate(Before))
                {
                    if (Before.Length < 9)
                        Before = sf.DateValue(Before).ToString("MMMM, yyyy");
                    else
                        Before = sf.DateValue(Before).ToString("dd MMMM yyyy");
                }
                else
                {
                    if (Before.Length == 3)
                    {
                        Before = ExpandMonthName(Before);
                    }
                }
                // The configured BET word always goes first, and the AND word and second date are
                // added only when a separator was found.
                sResult = m_cfg.DateStrings.BET + " " + sResult;
                if (On > 0)
                    sResult = sResult + " " + m_cfg.DateStrings.AND + " " + Before;
            }

            return sResult;
        }

	    /// <summary>
	    /// Maps an upper-case three-letter month abbreviation to the full month name. The year and
	    /// day are fixed, so only the month affects the output.
	    /// </summary>
	    private string ExpandMonthName(string month)
	    {
            string Result = month;
	        DateTime defaultDate;
	        defaultDate = new DateTime();
            string m = month;
            // DateTime.ToString("MMMM") uses the current culture, so the name comes out in that
            // culture's language.
            switch (m)
			{
				case "JAN":defaultDate = new DateTime(1999, 1, 1);
				    Result = defaultDate.ToString("MMMM");
					break;
				case "FEB":defaultDate = new DateTime(1999, 2, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "MAR":defaultDate = new DateTime(1999, 3, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "APR":defaultDate = new DateTime(1999, 4, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "MAY":defaultDate = new DateTime(1999, 5, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "JUN":defaultDate = new DateTime(1999, 6, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "JUL":defaultDate = new DateTime(1999, 7, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "AUG":defaultDate = new DateTime(1999, 8, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "SEP":defaultDate = new DateTime(1999, 9, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "OCT":defaultDate = new DateTime(1999, 10, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "NOV":defaultDate = new DateTime(1999, 11, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
				case "DEC":defaultDate = new DateTime(1999, 12, 1);
                    Result = defaultDate.ToString("MMMM");
					break;
			}
            // Any input that is not one of the twelve upper-case abbreviations, including lower
            // case, is returned unchanged.
            return Result;
	    }

        /// <summary>
        /// Formats the text of the rin by removing the @ symbols and the letter preceding the 
        /// first number.
        /// </summary>
        /// <param name="sRin">Incoming Rin string</param>
        /// <returns>The results of the cleansing operation.</returns>
        private string FixRin(string sRin)
        {
            // Example: "@I12@" is trimmed, loses its first two characters to give "12@", then its
            // last one to give "12". This assumes exactly one letter after the opening "@".
            string Result = sf.Trim(sRin);
            Result = sf.Right(Result, sf.Len(Result) - 2);
            Result = sf.Left(Result, sf.Len(Result) - 1);
            return Result;
        } //FixRin

// ReSharper disable InconsistentNaming
        private void FixFamiliesEach()
// ReSharper restore InconsistentNaming
        {
            int N;
            String S;

            // With no families there is nothing to fill in.
            N = MyFamilies.Count;
            if (N == 0)
                return;

            foreach (Family f in MyFamilies)
            {
                // _didCancel is checked on each family, so a cancel leaves later families
                // unchanged.
                if (_didCancel) return;

                S = sf.Trim(f.Husband);
                if (S == "")
                {
                    // "?" marks a missing spouse. FindIndividual tests for it before using a
                    // spouse ID as a key into MyIndividuals.
                    f.Husband = "?";
                }

                S = sf.Trim(f.Wife);
                if (S == "")
                {
                    f.Wife = "?";
                }
            }
        }

		private void MarkAsPrivate()
		{
			int CutOffYear;
            // Example: with BirthCutOffYears = 100, anyone born more than 100 years before the
            // current year is past the cut-off and stays public.
            CutOffYear = System.DateTime.Now.Year - m_cfg.BirthCutOffYears;
			string Work = "";
			int N = 0;
            foreach(Individual individual in MyIndividuals)
            {
                // A person whose birth text does not end in four digits makes Int32.Parse throw.
                // The empty catch leaves that person unchanged and moves on.
                try
                {
                    // Only people with no death text are considered, and birth text shorter than
                    // four characters is skipped before parsing.
                    if (individual.BirthDateText.Length >= 4 && individual.DeathDateText.Length == 0)
                    {
                        // The year is read from the last four characters, so "ABT 1950" and "12
                        // JAN 1950" both give 1950.
                        Work = individual.BirthDateText.Substring(individual.BirthDateText.Length - 4, 4);
                        N = Int32.Parse(Work);
                        if (N > CutOffYear)
                        {
                            // The birth text is overwritten with the Privacy marker, which
                            // FindIndividual later compares against instead of parsing a date.
                            individual.BirthDateText = Privacy;
                            individual.IsPrivate = true;
                        }
                    }
                }
                catch
                {
                }
            }
		}

		/// <summary>
		/// Formats a count of seconds as hh:mm:ss. Example: 3725 gives Hours 1 with 125 left over,
		/// then Minutes 2 with 5 left over, so "01:02:05".
		/// </summary>
		private string SecondsToHMS(int lSeconds)
		{


			int Hours;
			int Minutes;
		    int Seconds;
			int temp;

            string Rtn;

			if (lSeconds >= (60 * 60)) 
			{
				Hours = lSeconds / 60 / 60;
				temp = lSeconds - (Hours * 60 * 60);
			} 
			else 
			{
				Hours = 0;
				temp = lSeconds;
			}

			// "00" sets a minimum width of two digits, so 100 hours or more prints three or more
			// digits.
			string h = Hours.ToString("00");

			if (lSeconds >= (60)) 
			{
				Minutes = temp / 60;
				// The remainder is recomputed from the full total, not from temp, which gives the
				// same seconds once hours and minutes are taken off.
				temp = lSeconds - ((Hours * 60 * 60) + (Minutes * 60));
			} 
			else 
			{
				Minutes = 0;
				temp = lSeconds;
			}

			string m = Minutes.ToString("00");

			Seconds = temp;
		    string s = Seconds.ToString("00");

            Rtn = h + ":" + m + ":" + s;

		    return Rtn;
		}

		/// <summary>
		/// Gets the soundex code for the given Surname.
		/// </summary>
		/// <param name="Surname">Incoming Surname, or part of a surname</param>
		/// <returns>The soundex code for the surname</returns>
		private string GetSoundexCode(string Surname)
		{
			// Only the exact empty string returns early. Whitespace-only input trims to empty and
			// also ends up as "".
			if (Surname == "")
				return "";
			Surname = sf.Trim(sf.UCase(Surname));
			string Code;
			string Work;
			// A leading "KN" is coded as "N", so "KNIGHT" starts with "N" and the rest, "IGHT",
			// gives G=2 and T=3, producing "N23", which is padded to "N230".
			if (sf.Left(Surname, 2) == "KN")
			{
				Code = "N";
				Work = sf.Right(Surname, sf.Len(Surname) - 2);
			}
			else
			{
				Code = sf.Left(Surname, 1);
				Work = sf.Right(Surname, sf.Len(Surname) - 1);
			}
			int loop;
			int TypesUsed = 0;
			// sf.Mid is 1-based here, so the loop runs from the first to the last character of
			// Work.
			for (loop = 1; loop <= sf.Len(Work); loop++)
			{
				string letter = sf.Mid(Work, loop, 1);
			    string s = letter;
				// Vowels and letters such as H, W and Y match no case. They add nothing and do not
				// reset the repeat check, so "ROBERT" gives R, then B=1, R=6, T=3, for "R163".
				switch(s)
				{
					case "B":
					case "P":
					case "F":
					case "V":
						// A digit is added only when it differs from the last character of Code.
						// The first check compares against the initial letter, so "PFISTER" still
						// adds 1 for F and yields "P123".
						if (sf.Right(Code, 1) != "1")
						{
							Code = Code + "1";
							TypesUsed++;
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
						if (sf.Right(Code, 1) != "2")
						{
							Code = Code + "2";
							TypesUsed++;
						}
						break;
					case "D":
					case "T":
						if (sf.Right(Code, 1) != "3")
						{
							Code = Code + "3";
							TypesUsed++;
						}
						break;
					case "L":
						if (sf.Right(Code, 1) != "4")
						{
							Code = Code + "4";
							TypesUsed++;
						}
						break;
					case "M":
					case "N":
						if (sf.Right(Code, 1) != "5")
						{
							Code = Code + "5";
							TypesUsed++;
						}
						break;
					case "R":
						if (sf.Right(Code, 1) != "6")
						{
							Code = Code + "6";
							TypesUsed++;
						}
						break;
				}
				// Coding stops once three digits have been added.
				if (TypesUsed == 3)
					break;
			}
			// Shorter codes are padded with zeros to four characters, so "LEE" gives "L" and then
			// "L000".
			if (sf.Len(Code) == 1 )
				Code = Code + "000";
			if (sf.Len(Code) == 2 )
				Code = Code + "00";
			if (sf.Len(Code) == 3 )
				Code = Code + "0";
			return Code;
		}

		/// <summary>
		/// Collects display values for the individual at position iIndex: soundex code, forenames
		/// with suffix, birth, death and marriage years, the first spouse's name, and the names of
		/// the parents of the family in which the person is a child.
		/// </summary>
		private void FindIndividual(int iIndex)
		{
			string var;
			DateTime workDate;
			string HusbandNames = "";
			string WifeNames = "";
			string Fornames = "";
            string Misc = "";
		    var = sf.UCase(MyIndividuals[iIndex].Surname);
			string soundex = GetSoundexCode(var);
            Fornames = MyIndividuals[iIndex].Forenames;
	        // The suffix is joined with a comma and no space, for example "John,Jr".
	        if (MyIndividuals[iIndex].Suffix != "")
	            Fornames = Fornames + "," + MyIndividuals[iIndex].Suffix;

			var = MyIndividuals[iIndex].Sex;
			if (MyIndividuals[iIndex].BirthDateText != "" && MyIndividuals[iIndex].BirthDateText != Privacy)
			{
				var = MyIndividuals[iIndex].BirthDateText;
				var = MyIndividuals[iIndex].BirthPlace;
				workDate = sf.DateValue(MyIndividuals[iIndex].BirthDateText);
				// A Year of 1 is the DateTime default, so this treats such a result from
				// sf.DateValue as no usable date and keeps the text already in var.
				if (workDate.Year != 1)
				{
					var = workDate.Year.ToString();
					workDate = new DateTime();
				}
			}
			else if (MyIndividuals[iIndex].BirthDateText == Privacy)
			{
				var = "[Private]";
			}
			if (MyIndividuals[iIndex].DeathDateText != "" && MyIndividuals[iIndex].DeathDateText != Privacy)
			{
				var = MyIndividuals[iIndex].DeathDateText;
				var = MyIndividuals[iIndex].DeathPlace;
				workDate = sf.DateValue(MyIndividuals[iIndex].DeathDateText);
				if (workDate.Year != 1)
				{
					var = workDate.Year.ToString();
					workDate = new DateTime();
				}
			}
			else if (MyIndividuals[iIndex].DeathDateText == Privacy)
			{
			    var = "[Private]";
			}

		    string s;
		    s = MyIndividuals[iIndex].Sex;
		    // Only "M" and "F" search for a spouse. Any other or null sex skips the marriage
		    // lookup.
		    if (s != null)
		        switch (s)
		        {
		            case "M":
		                foreach (Family family in MyFamilies)
		                {
		                    // The loop stops at the first family listing this person as husband,
		                    // so only the first marriage in MyFamilies order is used.
		                    if (MyIndividuals[iIndex].ID == family.Husband)
		                    {
		                        WifeNames = "";
		                        // Placeholder spouses "?" are not looked up in MyIndividuals.
		                        if (family.Wife != "?")
		                        {
		                            WifeNames = MyIndividuals[family.Wife].Forenames;
		                            WifeNames = WifeNames + " " + sf.UCase(MyIndividuals[family.Wife].Surname);
		                            if (MyIndividuals[family.Wife].Suffix != "")
		                                WifeNames = WifeNames + ", " + MyIndividuals[family.Wife].Suffix;
		                        }


		                        // Marriage text replaced by the Privacy marker is not parsed for a
		                        // year.
		                        if (family.MarriageDateText != Privacy)
		                        {
		                            var = family.MarriagePlace;
		                            var = family.MarriageDateText;
		                            workDate = sf.DateValue(family.MarriageDateText);
		                            if (workDate.Year != 1)
		                            {
		                                var = workDate.Year.ToString();
		                                workDate = new DateTime();
		                            }
		                        }

		                        break;
		                    }
		                }
		                break;
		            case "F":
		                foreach (Family family in MyFamilies)
		                {
		                    if (MyIndividuals[iIndex].ID == family.Wife)
		                    {
		                        WifeNames = "";
		                        if (family.Husband != "?")
		                        {
		                            WifeNames = MyIndividuals[family.Husband].Forenames;
		                            WifeNames = WifeNames + " " + sf.UCase(MyIndividuals[family.Husband].Surname);
		                            if (MyIndividuals[family.Husband].Suffix != "")
		                                WifeNames = WifeNames + ", " + MyIndividuals[family.Husband].Suffix;
		                        }
		                        if (family.MarriageDateText != Privacy)
		                        {
		                            var = family.MarriagePlace;
		                            var = family.MarriageDateText;
		                            workDate = sf.DateValue(family.MarriageDateText);
		                            if (workDate.Year != 1)
		                            {
		                                var = workDate.Year.ToString();
		                                workDate = new DateTime();
		                            }
		                        }

		                        break;
		                    }
		                }
		                break;
		        }

		    //  Now build strings of the main data list view
			string FamilyID = FindIndFamily(MyIndividuals[iIndex].ID);
			// An empty FamilyID means the person was not found as a child, so the parents' names
			// stay empty.
			if (FamilyID != "")
			{
				if (MyFamilies[FamilyID].Husband != "?")
				{
					HusbandNames = MyIndividuals[MyFamilies[FamilyID].Husband].Forenames + " " + MyIndividuals[MyFamilies[FamilyID].Husband].Surname;
					HusbandNames = sf.Trim(HusbandNames);
				}

				if (MyFamilies[FamilyID].Wife != "?")
				{
					WifeNames = MyIndividuals[MyFamilies[FamilyID].Wife].Forenames + " " + MyIndividuals[MyFamilies[FamilyID].Wife].Surname;
					WifeNames = sf.Trim(WifeNames);
				}
			}
		}

		/// <summary>
		/// Returns the FamilyID of the child record whose ChildID equals sIndID, or "" when there
		/// is none. The search covers positions 1 through Count of MyChildren.
		/// </summary>
		private string FindIndFamily(string sIndID)
		{
			int iFirst = 1;
			int iLast = MyChildren.Count;
			string sValue = sIndID;
			
			// A result of 0 or less, including -1 for not found, is treated as no family.
			int iIndex = BSearchChildren(iFirst, iLast, sValue);
			if (iIndex > 0)
				return MyChildren[iIndex].FamilyID;
			else
				return "";
		}

		/// <summary>
		/// Recursive binary search over positions First to Last. ChildID values must be numeric
		/// strings, such as the IDs FixRin produces, in ascending order, because Convert.ToInt32
		/// throws on non-numeric text.
		/// </summary>
		private int BSearchChildren(int First, int Last, string Value)
		{
			// Example: First 1 and Last 9 give a guess of 5. The middle and both ends are compared
			// directly, and the search gives up with -1 once the guess lands on a bound, meaning
			// no untested position is left.
			int GuessAt = (First + Last) / 2;
			if (MyChildren[GuessAt].ChildID == Value)
			{
				return GuessAt;
			}
			else if (MyChildren[First].ChildID == Value)
			{
				return First;
			}
			else if (MyChildren[Last].ChildID == Value)
			{
				return Last;
			}
			else if (GuessAt == First || GuessAt == Last)
				return -1;
			else if (Convert.ToInt32(Value) < Convert.ToInt32(MyChildren[GuessAt].ChildID))
				Last = GuessAt;
			else
				First = GuessAt + 1;
			// When Value is below the guessed ID, Last moves to the guess itself. Otherwise First
			// moves past it. Each call shrinks the range until a match or the -1 case.
			return this.BSearchChildren(First, Last, Value);
		}

		/// <summary>
		/// For each family, scans every child record for a matching FamilyID. The cost grows with
		/// families times children, and _didCancel is checked in both loops.
		/// </summary>
		private void SetChildrenFlag()
		{
			int N;
			int I;
			
			N = MyFamilies.Count;
			
			for (I = 0; I <= N - 1; I++)
			{
                if (_didCancel) return;

				string FamilyID = MyFamilies[I].ID;

			    foreach (Child child in MyChildren)
			    {
			        if (_didCancel) return;

			        if (child.FamilyID == FamilyID)
			        {
			            // The flag is only ever set to true here, so a family with no children
			            // keeps whatever value it already had.
			            MyFamilies[I].HasChildren = true;
			            break;
			        }
			    }
			}
		}

		/// <summary>
		/// Marks each child who also appears as a spouse in any family. Males are matched against
		/// Husband, and anyone whose sex is not "M", including blank, is matched against Wife.
		/// </summary>
		private void SetOwnFamilyFlag()
		{
			int N;

			N = 0;
			N = MyChildren.Count;
			
			foreach (Child child in MyChildren)
			{
				if (_didCancel) return;
				
			    N++;
				foreach (Family fam in MyFamilies)
				{					
					if (_didCancel) return;

					// MyIndividuals is indexed by ChildID, so every child record must refer to an
					// existing individual.
					if (MyIndividuals[child.ChildID].Sex == "M")
					{
						if (child.ChildID == fam.Husband)
						{
							//If this males id is also a husband id, set the YN flag
							MyIndividuals[child.ChildID].HasOwnFamily = true;
							break;
						}
					}
					else if (child.ChildID == fam.Wife)
					{
                        //If this females id is also a wife id Set The YN Flag
						MyIndividuals[child.ChildID].HasOwnFamily = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Splits a Windows-style path and returns one part by iOption: 0 drive, 1 folder, 2 file
		/// name, 3 extension, and "" for any other value.
		/// </summary>
		private string GetFilePart(string sFullPath, short iOption)
		{
			string Drive;
			string FolderPath;
			string FileName;
			string Extension;
			int lCount;
			int lCount2;
			int lCount3;
			bool blnFound = false;
			Drive = "";
			FolderPath = "";
			FileName = "";
			Extension = "";
			// Example: "C:\Data\TREE.GED" gives drive "C:" and leaves "\Data\TREE.GED". A path
			// with no colon in position 2 has no drive.
			if (sf.Mid(sFullPath, 2, 1) == ":")
			{
				Drive = sf.Left(sFullPath, 2);
				sFullPath = sf.Mid(sFullPath, 3);
			}
		
			lCount = sf.Len(sFullPath);
			// Scans right to left and stops at the backslash before the file name. The last "."
			// cuts the path at that point and starts the extension: "TREE.GED" gives ".GED", and
			// "TREE.HTML" gives ".HTML".
			for (lCount2 = lCount; lCount2 >= 1 && !blnFound; lCount2--)
			{
				string work = sf.Mid(sFullPath, lCount2, 1);
                string s = work;
			    switch(s)
				{
					case ".":
				        lCount3 = sf.Len(sFullPath) - lCount2;
						// Only the first dot found from the right sets the extension. "A.B.GED"
						// therefore gives ".GED" with file name "A.B".
						if (Extension == "")
						{
							Extension = sf.Mid(sFullPath, lCount2, lCount3 + 1);
							sFullPath = sf.Left(sFullPath, lCount2 - 1);
						}
	
						break;
					case "\\":
				        lCount3 = sf.Len(sFullPath) - lCount2;
						// A file name is taken from a backslash when any characters follow it.
						if (lCount3 >= 1)
						{
							FileName = sf.Mid(sFullPath, lCount2 + 1, lCount3);
							sFullPath = sf.Left(sFullPath, lCount2);
							blnFound = true;
						}
						break;
				}
			}
			// With no backslash, the remainder is the file name and FolderPath stays "". Otherwise
			// the folder keeps its trailing backslash, as in "\Data\".
			if (!blnFound)
				FileName = sFullPath;
			else
				FolderPath = sFullPath;
			switch(iOption)
			{
				case 0: 
					return Drive;
				case 1:
					return FolderPath;
				case 2:
					return FileName;
				case 3:
					return Extension;
				default:
					return "";
			}
		}

        #region FixEstLoc - replaces EstLoc text with <text>
        private string FixEstLoc(string sLocation)
        {
            // Any exception while trimming or slicing returns the original text untouched.
            try
            {
                string sRtn;
                sRtn = sf.Trim(sLocation);
                // Only text wrapped in angle brackets is changed, so "<x>" becomes "&lt;x&gt;" and
                // shows as text in HTML instead of being read as a tag. The inner text is not
                // escaped.
                if (sf.Left(sRtn, 1) == "<" && sf.Right(sRtn, 1) == ">")
                {
                    sRtn = sf.Right(sRtn, sf.Len(sRtn) - 1);
                    sRtn = sf.Left(sRtn, sf.Len(sRtn) - 1);
                    sRtn = "&lt;" + sRtn + "&gt;";
                }
                return sRtn;
            }
            catch 
            {
                return sLocation;
            }
        }
        #endregion
    } // GedReader
}
