/*
 * Estimates birth-year ranges for people in the loaded GEDCOM data, removes people who are
 * probably still living, and writes a report of the estimates. EstimateBirthDates makes repeated
 * passes over MyIndividuals, narrowing each person's MinBirthYear and MaxBirthYear from their own
 * dates, their partners' dates, their children's births and their parents' dates, then rewrites
 * BirthDateText as a "(calc)" year or range. ExcludeLivingIndividuals reads each person's birth
 * text and removes anyone born after a cutoff, setting their spouse slots in families to "?" and
 * then dropping families that have "?" for both spouses. SaveEstimatedDatesList writes the people
 * flagged DidEstimate to a tab-separated text file. All three share MyIndividuals, MyFamilies and
 * MyChildren, and they use "?" to mean an absent spouse.
 */
using System;
using System.IO;
using UncleGED.Collections;

namespace UGed {
    /// <summary>	Summary description for Reader.
    ///
    ///		Goal:	To read data from .ged files and build equivalent datasets in
    ///				memory.
    ///	</summary>

    public partial class GedReader {

        /// <summary>
        /// Kinds of top-level GEDCOM record, named after the tags HEAD, INDI, FAM, NOTE, SOUR,
        /// OBJE, REPO, SUBN and SUBM, with rtUNKN for any other tag.
        /// </summary>
        private enum RecordTypes {
            rtHEAD, rtINDI, rtFAM, rtNOTE, rtSOUR,
                  rtOBJE, rtREPO, rtSUBN, rtSUBM, rtUNKN
        }

        // ======================= ESTIMATE BIRTH DATES =========================


        public void EstimateBirthDates() {
            // Every Tools.GetDates call writes its results into these four locals. Only year is
            // read afterwards, and a value of 0 is treated as "no year found".
            DateTime DTOut = new DateTime();
            int year = 0;
            bool IsAbout = false;
            int EstimateStyle = 0;

            FireStatusMessage("Performing date estimation.");

            // Each pass revisits everyone. A person's rewritten birth text and bounds from one
            // pass can be read by the checks of relatives that came earlier in the list, on the
            // next pass.
            for (int k = 1; k <= _MaxIterations; k++) {
                FireDebugMessage("}: " + k.ToString());

                string famKey;
                Child childRec;

                // The body narrows indi.MinBirthYear upward and indi.MaxBirthYear downward through
                // SetMinYear and SetMaxYear, so within this block a bound can only become tighter.
                foreach (Individual indi in MyIndividuals) {
                    // Only people with no birth text, or people already estimated on an earlier
                    // pass (whose text is now the "(calc)" text), are processed. People with a
                    // recorded birth skip this block but still reach the two clamps at the end of
                    // the loop.
                    if (indi.BirthDateText.Length == 0 || indi.DidEstimate) {
                        Tools.GetDates(indi.BirthDateText, ref DTOut, ref year, ref IsAbout,
                            ref EstimateStyle);
                        // Baptism bounds the birth: born no later than the baptism year and no
                        // more than _MaxBaptismAge years before it. This baptism call overwrites
                        // year before the test below.
                        Tools.GetDates(indi.BaptismDateText, ref DTOut, ref year, ref IsAbout,
                            ref EstimateStyle);
                        if (year != 0) {
                            indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year - _MaxBaptismAge);
                            indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year);
                            FireDebugMessage("Constraint 1:" + year.ToString() + ":" + indi.MinBirthYear.ToString() +
                                ":" + indi.MaxBirthYear + " " + indi.ID + ":" +
                                indi.Forenames + " " + indi.Surname);
                            indi.DidEstimate = true;
                        }
                        Tools.GetDates(indi.DeathDateText, ref DTOut, ref year, ref IsAbout,
                            ref EstimateStyle);
                        if (year != 0) {
                            // A death year caps the birth at that year and sets the floor at
                            // _MaxLivingAge years earlier. For example, with a death in 1880 and
                            // _MaxLivingAge at 100, the birth falls between 1780 and 1880 unless
                            // the bounds are already tighter.
                            indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year - _MaxLivingAge);
                            indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year);
                            FireDebugMessage("Constraint 2:" + year.ToString() + ":" + indi.MinBirthYear +
                                ":" + indi.MaxBirthYear + " " + indi.ID + ":" + indi.Forenames +
                                " " + indi.Surname);
                            indi.DidEstimate = true;
                        }
                        Tools.GetDates(indi.BurialDateText, ref DTOut, ref year, ref IsAbout,
                            ref EstimateStyle);
                        if (year != 0) {
                            // A burial year is applied exactly like a death year.
                            indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year - _MaxLivingAge);
                            indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year);
                            FireDebugMessage("Constraint 3:" + year.ToString() + ":" + indi.MinBirthYear +
                                ":" + indi.MaxBirthYear + " " + indi.ID + ":" + indi.Forenames +
                                " " + indi.Surname);
                            indi.DidEstimate = true;
                        }

                        //	Check life Events
                        foreach (LifeEvent evt in indi.LifeEvents) {
                            Tools.GetDates(evt.EventDateString, ref DTOut, ref year, ref IsAbout,
                                ref EstimateStyle);
                            if (year != 0) {
                                if (year < indi.MinBirthYear) {
                                    // This branch runs only when year is below the current
                                    // minimum. SetMinYear therefore keeps the existing minimum, so
                                    // the branch's effect is to flag the person and log constraint
                                    // 4.
                                    indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year);
                                    FireDebugMessage("Constraint 4:" + year.ToString() + ":" +
                                        indi.MinBirthYear + ":" + indi.MaxBirthYear + " " + indi.ID +
                                            ":" + indi.Forenames + " " + indi.Surname);
                                    indi.DidEstimate = true;
                                }

                                if (year > indi.MaxBirthYear) {
                                    // In the same way, year is above the current maximum here, so
                                    // SetMaxYear keeps the existing maximum, and the branch flags
                                    // the person and logs.
                                    indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year);
                                    FireDebugMessage("Constraint 5:" + year.ToString() + ":" + indi.MinBirthYear +
                                        ":" + indi.MaxBirthYear + " " + indi.ID + ":" + indi.Forenames +
                                        " " + indi.Surname);
                                    indi.DidEstimate = true;
                                }
                            }
                        }

                        // FamList holds the families in which this person is a spouse. Each
                        // entry's FamId is a key into MyFamilies.
                        if (indi.FamList.Count > 0) {
                            //	Iterate through families as parent
                            for (int idx = 0; idx <= indi.FamList.Count - 1; idx++) {
                                Tools.GetDates(MyFamilies[indi.FamList[idx].FamId].MarriageDateText, 
                                    ref DTOut, ref year, ref IsAbout, ref EstimateStyle);

                                if (year != 0) {
                                    if (indi.MinBirthYear > year) {
                                        indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year - _MinMarrAge);
                                        FireDebugMessage("Constraint 6:" + year.ToString() + ":" + indi.MinBirthYear +
                                            ":" + indi.MaxBirthYear + " " + indi.ID + ":" +
                                            indi.Forenames + " " + indi.Surname);
                                        indi.DidEstimate = true;
                                    }

                                    if (indi.MaxBirthYear > year) {
                                        // The person must be at least _MinMarrAge years old at the
                                        // marriage. For example, with a marriage in 1820 and
                                        // _MinMarrAge at 16, the maximum becomes 1804 unless it is
                                        // already lower.
                                        indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year - _MinMarrAge);
                                        FireDebugMessage("Constraint 6a:" + year.ToString() + ":" + indi.MinBirthYear +
                                            ":" + indi.MaxBirthYear + " " + indi.ID + ":" +
                                            indi.Forenames + " " + indi.Surname);
                                        indi.DidEstimate = true;
                                    }
                                }

                                // year is cleared here because the partner lookup below is skipped
                                // when the partner is "?". Without this reset, the marriage year
                                // would be taken as the partner's birth year.
                                year = 0;

                                //	Check partner's data
                                if (indi.Sex == "F") {
                                    if (MyFamilies[indi.FamList[idx].FamId].Husband != "?") {
                                        Tools.GetDates(MyIndividuals[MyFamilies[indi.FamList[idx].FamId].Husband]
                                            .BirthDateText, ref DTOut, ref year, ref IsAbout,
                                            ref EstimateStyle);
                                    }
                                } else if (MyFamilies[indi.FamList[idx].FamId].Wife != "?") {
                                    Tools.GetDates(MyIndividuals[MyFamilies[indi.FamList[idx].FamId].Wife]
                                        .BirthDateText, ref DTOut, ref year, ref IsAbout,
                                        ref EstimateStyle);
                                }

                                if (year != 0) {
                                    if (indi.MinBirthYear > year) {
                                        indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year - _MinMarrAge);
                                        FireDebugMessage("Constraint 7:" + year.ToString() + ":" + indi.MinBirthYear +
                                            ":" + indi.MaxBirthYear + " " + indi.ID + ":" +
                                            indi.Forenames + " " + indi.Surname);
                                        indi.DidEstimate = true;
                                    }

                                    if (indi.MaxBirthYear > year) {
                                        // The person's range is pulled to within _MaxAgeDifference
                                        // years of the partner's birth. For example, with a
                                        // partner born in 1800 and a difference of 10, the maximum
                                        // drops to at most 1810 and the minimum rises to at least
                                        // 1790.
                                        indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year + _MaxAgeDifference);
                                        indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year - _MaxAgeDifference);
                                        FireDebugMessage("Constraint 8:" + year.ToString() + ":" + indi.MinBirthYear +
                                            ":" + indi.MaxBirthYear + " " + indi.ID + ":" +
                                            indi.Forenames + " " + indi.Surname);
                                        indi.DidEstimate = true;
                                    }

                                    // This block is reached only when the partner lookup above set
                                    // a non-zero year, so the partner reference used here is not
                                    // "?".
                                    if (indi.Sex == "F") {
                                        Tools.GetDates(MyIndividuals[MyFamilies[indi.FamList[idx].FamId].Husband]
                                            .DeathDateText, ref DTOut, ref year, ref IsAbout,
                                            ref EstimateStyle);
                                    } else {
                                        Tools.GetDates(MyIndividuals[MyFamilies[indi.FamList[idx].FamId].Wife]
                                            .DeathDateText, ref DTOut, ref year, ref IsAbout,
                                            ref EstimateStyle);
                                    }

                                    if (year != 0) {
                                        if (indi.MaxBirthYear > year) {
                                            // The partner's death year caps this person's birth at
                                            // the death year minus _MinMarrAge.
                                            indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year - _MinMarrAge);
                                            indi.DidEstimate = true;
                                            FireDebugMessage("Constraint 8a:" + year.ToString() + ":" + indi.MinBirthYear +
                                                ":" + indi.MaxBirthYear + " " + indi.ID + ":" +
                                                indi.Forenames + " " + indi.Surname);
                                        }
                                    }
                                }

                                //	Check in CHIL
                                foreach (Child child in MyChildren) {
                                    if (child.FamilyID == indi.FamList[idx].FamId) {
                                        Tools.GetDates(MyIndividuals[child.ChildID].BirthDateText, ref DTOut,
                                            ref year, ref IsAbout, ref EstimateStyle);

                                        if (year != 0) {
                                            if (indi.MinBirthYear > year) {
                                                // When a child's birth year is below the current
                                                // minimum, the floor is raised to at most
                                                // _MinChildBirth years before that birth, whichever
                                                // of the two is higher.
                                                indi.MinBirthYear = SetMinYear(indi.MinBirthYear, 
                                                    year - _MinChildBirth);
                                                FireDebugMessage("Constraint 14:" + year.ToString() + ":" +
                                                    indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                    " " + indi.ID + ":" + indi.Forenames + " " +
                                                    indi.Surname);
                                                indi.DidEstimate = true;
                                            }

                                            // A parent was born no more than _MaxLivingAge years
                                            // before the child. For example, with a child born in
                                            // 1850 and _MaxLivingAge at 100, the minimum becomes
                                            // at least 1750.
                                            if (indi.MinBirthYear < year - _MaxLivingAge) {
                                                indi.MinBirthYear = SetMinYear(indi.MinBirthYear,
                                                    year - _MaxLivingAge);
                                                FireDebugMessage("Constraint 14a:" + year.ToString() + ":" +
                                                    indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                    " " + indi.ID + ":" + indi.Forenames + " " +
                                                    indi.Surname);
                                                indi.DidEstimate = true;
                                            }

                                            // The test compares against the child's birth minus
                                            // _MinMarrAge, but the new cap is the child's birth
                                            // minus _MinChildBirth.
                                            if (indi.MaxBirthYear > year - _MinMarrAge) {
                                                indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, 
                                                    year - _MinChildBirth);
                                                FireDebugMessage("Constraint 15:" + year.ToString() + ":" +
                                                    indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                    " " + indi.ID + ":" + indi.Forenames + " " +
                                                    indi.Surname);
                                                indi.DidEstimate = true;
                                            }

                                            if (indi.MaxBirthYear < year - _MaxLivingAge) {
                                                // SetMaxYear keeps the smaller of the current
                                                // maximum and the child's birth minus
                                                // _MinChildBirth.
                                                indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear,
                                                    year - _MinChildBirth);
                                                FireDebugMessage("Constraint 15a:" + year.ToString() + ":" +
                                                    indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                    " " + indi.ID + ":" + indi.Forenames + " " +
                                                    indi.Surname);
                                                indi.DidEstimate = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //	If FamilyID is filled - it exists in _MyChildren
                        if (indi.FamilyID.Length != 0) {
                            famKey = indi.FamilyID + indi.ID;
                            try {
                                // When no record matches the key, the lookup throws. The exception
                                // is caught and the record becomes null, so the parent checks are
                                // skipped.
                                childRec = MyChildren[famKey];
                            } catch (Exception Ex) {
                                childRec = null;
                            }

                            if (childRec != null) {
                                if (MyFamilies[childRec.FamilyID].Husband != "?") {
                                    Tools.GetDates(MyIndividuals[MyFamilies[childRec.FamilyID].Husband].BirthDateText,
                                        ref DTOut, ref year, ref IsAbout, ref EstimateStyle);

                                    if (year != 0) {
                                        if (indi.MinBirthYear < year) {
                                            // The person was born at least _MinMarrAge years after
                                            // the father. For example, with a father born in 1800
                                            // and _MinMarrAge at 16, the minimum becomes at least
                                            // 1816.
                                            indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year +
                                                _MinMarrAge);
                                            FireDebugMessage("Constraint 9:" + year.ToString() + ":" +
                                                indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                " " + indi.ID + ":" + indi.Forenames + " " +
                                                indi.Surname);
                                            indi.DidEstimate = true;
                                        }
                                    }
                                    // The father's death year is read even when no birth year was
                                    // found for him.
                                    Tools.GetDates(MyIndividuals[MyFamilies[childRec.FamilyID].Husband].DeathDateText,
                                        ref DTOut, ref year, ref IsAbout, ref EstimateStyle);

                                    if (year != 0) {
                                        if (indi.MaxBirthYear > year) {
                                            // The cap is one year before the father's death. For
                                            // example, with a father who died in 1850, the maximum
                                            // becomes at most 1849.
                                            indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year - 1);
                                            FireDebugMessage("Constraint 10:" + year.ToString() + ":" +
                                                indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                " " + indi.ID + ":" + indi.Forenames + " " +
                                                indi.Surname);
                                            indi.DidEstimate = true;
                                        }
                                    }
                                }

                                if (MyFamilies[childRec.FamilyID].Wife != "?") {
                                    Tools.GetDates(MyIndividuals[MyFamilies[childRec.FamilyID].Wife].BirthDateText,
                                        ref DTOut, ref year, ref IsAbout, ref EstimateStyle);

                                    if (year != 0) {
                                        if (indi.MinBirthYear < year) {
                                            // The mother was at least _MinChildBirth years old at
                                            // the birth, so the floor becomes her birth year plus
                                            // _MinChildBirth.
                                            indi.MinBirthYear = SetMinYear(indi.MinBirthYear, year +
                                                _MinChildBirth);
                                            FireDebugMessage("Constraint 11:" + year.ToString() + ":" +
                                                indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                " " + indi.ID + ":" + indi.Forenames + " " +
                                                indi.Surname);
                                            indi.DidEstimate = true;
                                        }

                                        if (indi.MaxBirthYear > year + _MaxChildBirth) {
                                            // The mother was at most _MaxChildBirth years old at
                                            // the birth, so the cap becomes her birth year plus
                                            // _MaxChildBirth.
                                            indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year +
                                                _MaxChildBirth);
                                            FireDebugMessage("Constraint 12:" + year.ToString() + ":" +
                                                indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                " " + indi.ID + ":" + indi.Forenames + " " +
                                                indi.Surname);
                                            indi.DidEstimate = true;
                                        }
                                    }

                                    Tools.GetDates(MyIndividuals[MyFamilies[childRec.FamilyID].Wife].DeathDateText,
                                        ref DTOut, ref year, ref IsAbout, ref EstimateStyle);

                                    if (year != 0) {
                                        if (indi.MaxBirthYear > year) {
                                            // Unlike the father's case, the cap here is the
                                            // mother's death year itself.
                                            indi.MaxBirthYear = SetMaxYear(indi.MaxBirthYear, year);
                                            FireDebugMessage("Constraint 13:" + year.ToString() + ":" +
                                                indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                                " " + indi.ID + ":" + indi.Forenames + " " +
                                                indi.Surname);
                                            indi.DidEstimate = true;
                                        }
                                    }
                                }
                            }
                        } else {
                            childRec = null;
                        }

                        // The range is finalized and written only after the minimum has reached
                        // _MinAllowedYear. People whose minimum is still below it keep their
                        // current birth text on this pass.
                        if (indi.MinBirthYear >= _MinAllowedYear) {
                            if (indi.MinBirthYear > indi.MaxBirthYear) {
                                // An inverted range collapses to the single year of the minimum.
                                // For example, a minimum of 1820 and a maximum of 1815 become 1820
                                // to 1820, which the check below writes as one year.
                                indi.MaxBirthYear = indi.MinBirthYear;
                                FireDebugMessage("Min > Max:" + indi.MinBirthYear.ToString() + ":" +
                                    indi.MaxBirthYear + " " + indi.ID + ":" + indi.Forenames + " " +
                                    indi.Surname);
                                indi.DidEstimate = true;
                            }

                            // Neither bound may lie in the future, so both are clamped to the
                            // current year.
                            if (indi.MinBirthYear > DateTime.Now.Year) {
                                indi.MinBirthYear = DateTime.Now.Year;
                                FireDebugMessage("Min > Now:" + indi.MinBirthYear.ToString() + ":" + indi.MaxBirthYear +
                                    " " + indi.ID + ":" + indi.Forenames + " " +
                                    indi.Surname);
                                indi.DidEstimate = true;
                            }

                            if (indi.MaxBirthYear > DateTime.Now.Year) {
                                indi.MaxBirthYear = DateTime.Now.Year;
                                FireDebugMessage("Max > Now:" + indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                    " " + indi.ID + ":" + indi.Forenames + " " +
                                    indi.Surname);
                                indi.DidEstimate = true;
                            }

                            if (indi.MinBirthYear == indi.MaxBirthYear) {
                                // Overwriting BirthDateText makes the text non-empty. DidEstimate,
                                // which is always set true in this block, is what keeps the person
                                // in the test at the top of the loop on later passes.
                                indi.BirthDateText = indi.MinBirthYear.ToString() + " (calc)";
                                FireDebugMessage("Min = Max:" + indi.MinBirthYear.ToString() + ":" +
                                    indi.MaxBirthYear + " " + indi.ID + ":" + indi.Forenames + " " +
                                    indi.Surname);
                                indi.DidEstimate = true;
                            } else {
                                // The text takes the form, for example, "between 1790 and 1810
                                // (calc)".
                                indi.BirthDateText = "between " + indi.MinBirthYear + " and " +
                                    indi.MaxBirthYear + " (calc)";
                                FireDebugMessage("Did Estimate:" + indi.MinBirthYear + ":" + indi.MaxBirthYear +
                                    " " + indi.ID + ":" + indi.Forenames + " " +
                                    indi.Surname);
                                indi.DidEstimate = true;
                            }
                        }
                    }

                    // Runs on every pass for the people being estimated; those with recorded
                    // births are left alone.
                    if (indi.MinBirthYear < _MinAllowedYear &&
                        (indi.BirthDateText.Length == 0 || indi.DidEstimate)) {
                        //	Keep this individual excluded
                        indi.MinBirthYear = _MinAllowedYear;
                        // Because the minimum is raised here, the test at the end of the next pass
                        // sees a minimum of at least _MinAllowedYear for this person and writes a
                        // "(calc)" text for them.
                        FireDebugMessage("Min < _MinAllowedYear:" + indi.MinBirthYear +
                            ":" + indi.MaxBirthYear + " " + indi.ID + ":" +
                            indi.Forenames + " " + indi.Surname);
                        indi.DidEstimate = true;
                    }

                    // This check has no condition on birth text or DidEstimate, so it applies to
                    // every individual, including those with recorded births.
                    if (indi.MaxBirthYear < 0) {
                        //	Keep this individual excluded
                        indi.MaxBirthYear = _MinAllowedYear;
                        FireDebugMessage("Max < _MinAllowedYear " + indi.MinBirthYear +
                            ":" + indi.MaxBirthYear + " " + indi.ID + ":" + indi.Forenames +
                            " " + indi.Surname);
                        indi.DidEstimate = true;
                    }
                }
                // One dot is written to the console per pass as a progress indicator.
                Console.Write(".");
            }
            Console.WriteLine("");
        }

        // ======================= EXCLUDE LIVING INDIVIDUALS ===================

        /// <summary> 	Exclude individuals identified as most likely living</summary>
        public void ExcludeLivingIndividuals() {
            // These are out slots for Tools.GetDates. Only year is read.
            DateTime DTOut = new DateTime();
            int year = 0;
            bool IsAbout = false;
            int EstimateStyle = 0;

            string famKey;
            int famIdx;
            int indiIdx;

            // Anyone born after the current year minus BirthCutOffYears counts as probably living.
            // For example, with BirthCutOffYears = 100, anyone born within the last hundred years
            // is dropped.
            int cutOff = DateTime.Now.Year - m_cfg.BirthCutOffYears;
            // The cutoff value is reported through the status message so the caller can see which
            // birth years are being dropped.
            FireStatusMessage("Excluding living individuals born after " + cutOff.ToString() + "....");

            // The loop walks backwards so that removing the entry at indiIdx does not shift the
            // entries that have not been visited yet.
            for (indiIdx = MyIndividuals.Count - 1; indiIdx >= 0; indiIdx--) {
                // Birth text is read whatever its origin, so after EstimateBirthDates it may be
                // the "(calc)" text written there.
                if (MyIndividuals[indiIdx].BirthDateText.Length != 0) {
                    Tools.GetDates(MyIndividuals[indiIdx].BirthDateText, ref DTOut, ref year, ref
                        IsAbout, ref EstimateStyle);
                    if (year > cutOff) {

                        //	Set reference to "?" in each FAM that references this individual
                        if (MyIndividuals[indiIdx].FamList.Count > 0) {
                            // The person is detached from every family where they are a spouse.
                            // Sex "F" clears the wife slot, and any other value clears the husband
                            // slot.
                            for (famIdx = 0; famIdx < MyIndividuals[indiIdx].FamList.Count; famIdx++) {
                                if (MyIndividuals[indiIdx].Sex == "F") {
                                    MyFamilies[MyIndividuals[indiIdx].FamList[famIdx].FamId].Wife = "?";
                                } else {
                                    MyFamilies[MyIndividuals[indiIdx].FamList[famIdx].FamId].Husband = "?";
                                }
                            }
                        }
                        //	If FamilyID is filled - it exists in _MyChildren
                        famKey = MyIndividuals[indiIdx].FamilyID + MyIndividuals[indiIdx].ID;
                        // The person's child link is removed if one exists. When there is no
                        // matching key, the exception is ignored and removal of the individual
                        // continues.
                        try {
                            MyChildren.Remove(famKey);
                        } catch (Exception Ex) {
                            // continue
                        }
                        try {
                            // A failure when removing the individual is also ignored, and the loop
                            // moves on to the next lower index.
                            MyIndividuals.Remove(indiIdx);
                        } catch (Exception Ex) {
                            // continue
                        }
                    }
                }
            }

            // After all removals, families that have "?" in both spouse slots are deleted. The
            // loop runs backwards so the index-based removal does not skip any family.
            for (famIdx = MyFamilies.Count - 1; famIdx >= 0; famIdx--) {
                if (MyFamilies[famIdx].Wife == "?" && MyFamilies[famIdx].Husband == "?") {
                    MyFamilies.Remove(famIdx);
                }
            }
        }

        /// <summary>
        /// Writes one tab-separated line per estimated person: the ID passed through FixRin, the
        /// name, and a GEDCOM-style "EST" or "BET … AND" date.
        /// </summary>
        public void SaveEstimatedDatesList() {
            FileStream fs;
            StreamWriter os;
            string fn;
            string dateString;

            int estimateCount = 0;

            // The path is built with a backslash separator under the configured HTML folder.
            fn = m_cfg.HtmlPath + "\\EstimatedDates.txt";
            // FileMode.Create overwrites any existing file of the same name.
            fs = new FileStream(fn, FileMode.Create);
            os = new StreamWriter(fs);

            os.WriteLine("ID" + '\t' + "NAME" + '\t' + "EST DATE");

            foreach (Individual indi in MyIndividuals) {
                // Only flagged people with a non-zero minimum are listed. A single-year range is
                // written as "EST 1850", and any other range as, for example, "BET 1840 AND 1860".
                if (indi.DidEstimate) {
                    if (indi.MinBirthYear != 0) {
                        if (indi.MinBirthYear == indi.MaxBirthYear) {
                            dateString = "EST " + indi.MinBirthYear;
                        } else {
                            dateString = "BET " + indi.MinBirthYear + " AND " + indi.MaxBirthYear;
                        }
                        os.WriteLine(FixRin(indi.ID) + '\t' + indi.Forenames + " " + indi.Surname +
                            '\t' + dateString);
                        estimateCount++;
                    }
                }
            }
            // The writer is closed before its underlying stream so that buffered text is flushed
            // to the file.
            os.Close();
            fs.Close();
        }

        /// <summary> Local utility to set the new min year if it is greater</summary>
        private int SetMinYear(int oldMinYear, int newMinYear) {
            // Returns the larger of the two values, so a minimum can only rise. For example,
            // SetMinYear(1800, 1790) returns 1800, and SetMinYear(1790, 1800) returns 1800.
            if (newMinYear < oldMinYear) {
                return oldMinYear;
            } else {
                return newMinYear;
            }
        }

        /// <summary> Local utility to set the new max year value if it is lower</summary>
        private int SetMaxYear(int oldMaxYear, int newMaxYear) {
            // Returns the smaller of the two values, so a maximum can only fall. For example,
            // SetMaxYear(1850, 1860) returns 1850, and SetMaxYear(1860, 1850) returns 1850.
            if (newMaxYear > oldMaxYear) {
                return oldMaxYear;
            } else {
                return newMaxYear;
            }
        }
    }
}
