/*
 * Narrows each person's possible birth years using the dates around them, removes people born
 * after a set cutoff from the loaded collections, and writes the estimates to a text file.
 * EstimateBirthDates makes a fixed number of passes over MyIndividuals. Each pass tightens
 * MinBirthYear and MaxBirthYear through SetMinYear and SetMaxYear, which can only raise a lower
 * bound or lower an upper one, and rewrites BirthDateText as a "(calc)" range.
 * ExcludeLivingIndividuals removes people whose birth text ends in a year after a configured
 * cutoff, writes "?" into their spouse slots and then drops families with neither spouse.
 * SaveEstimatedDatesList reads the DidEstimate flag and the bounds the estimator leaves, so it
 * needs EstimateBirthDates to have run first.
 */
using System;
using System.IO;
using System.Security.Cryptography;

using UncleGED.Collections;
using UncleGED.Utils;
using UncleGED.Application;
using log4net;

namespace UncleGED
{
	public partial class GedReader 
	{

        /// <summary>
        /// Shared log4net logger for the class, named after the declaring type found by reflection.
        /// In this part it only records exceptions that are swallowed while removing individuals.
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        private enum RecordTypes {rtHEAD, rtINDI, rtFAM, rtNOTE, rtSOUR, rtOBJE, rtREPO, rtSUBN, rtSUBM, rtUNKN};

        /// <summary>
        /// guess ages of individuals  based on life events
        /// </summary>
        public void EstimateBirthDates()
        {
        

            // Every Tools.GetDates call below writes into these four shared locals, so each param
            // test reads the year from the latest call. EstDate, circa and param2 are filled but
            // never read here.
            DateTime EstDate=new DateTime();
            int param = 0;
            bool circa = false;
            int param2 = 0;

            FireStatusMessage("Performing date estimation.");
            // Runs passes 1 to _MaxIterations inclusive. Bounds stay on each Individual between
            // passes, and BirthDateText values rewritten in one pass are read again as relatives'
            // dates in the next.
            for(int i=1;i<=_MaxIterations;i++)
            {
                FireDebugMessage(@"}: " + i.ToString());
               
                foreach(Individual ind in MyIndividuals)
                {

                  
                    // Only people with no birth text, or whose text this method already wrote, are
                    // estimated; anyone with a birth text and DidEstimate false is skipped. Once
                    // estimated, BirthDateText is no longer empty, so the DidEstimate flag is what
                    // keeps the person in later passes.
                    if(ind.BirthDateText.Length == 0 || ind.DidEstimate == true)
                    {
                        //BAPTISED (approximate maximum age at baptism for the period)

                        Tools.GetDates(ind.BirthDateText, ref EstDate, ref param, ref circa, ref param2);
                        
                        Tools.GetDates(ind.BaptismDateText, ref EstDate, ref param, ref circa, ref param2);

                        // Baptism gives a window: born no later than the baptism year and no
                        // earlier than _MaxBaptismAge years before it. For example, baptism in
                        // 1850 with _MaxBaptismAge 5 narrows the range to 1845..1850, unless
                        // existing bounds are already tighter.
                        if (param != 0)
                        {
                            ind.MinBirthYear = SetMinYear(ind.MinBirthYear,(param - _MaxBaptismAge));
                            ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear , param);
                            FireDebugMessage(@"Constraint 1:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                            ind.DidEstimate = true;
                        }
	
                        //DIED
                        Tools.GetDates(ind.DeathDateText, ref EstDate, ref param, ref circa, ref param2);
                        // Death caps birth at the death year, and with _MaxLivingAge as the
                        // longest lifespan sets the earliest birth. For example, death in 1900
                        // with a limit of 100 gives 1800..1900.
                        if (param != 0)
                        {
                            ind.MinBirthYear = SetMinYear(ind.MinBirthYear, param - _MaxLivingAge ) ;
                            ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear  ,param);
                            FireDebugMessage(@"Constraint 2:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                            ind.DidEstimate = true;
                        }
	
                        //BURIED
                        Tools.GetDates(ind.BurialDateText, ref EstDate, ref param, ref circa, ref param2);
                        
                        // Burial uses the same window as death.
                        if (param != 0)
                        {
                            ind.MinBirthYear = SetMinYear(ind.MinBirthYear ,param - _MaxLivingAge);
                            ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear , param);
                            FireDebugMessage(@"Constraint 3:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                            ind.DidEstimate = true;
                        }

                        //LifeEvents
                        foreach (LifeEvent le in ind.LifeEvents)
                        {
                            Tools.GetDates(le.EventDateString, ref EstDate, ref param, ref circa, ref param2);

	
                            // Each life event year is compared with the current bounds. SetMinYear
                            // keeps the larger value and SetMaxYear the smaller, so these branches
                            // log the event and set DidEstimate but can never widen the range.
                            if (param != 0)
                            {
                                if (param < ind.MinBirthYear )
                                {
                                    ind.MinBirthYear = SetMinYear(ind.MinBirthYear , param);
                                    FireDebugMessage(@"Constraint 4:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                    ind.DidEstimate = true;
                                }

                                if (param > ind.MaxBirthYear )
                                {
                                    ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear  , param);
                                    FireDebugMessage(@"Constraint 5:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                    ind.DidEstimate = true;
                                }
                            }
                        }

                        // Each FamList entry is looked up in MyFamilies by FamId to reach the
                        // marriage date, the partner and the family's children.
                        if(ind.FamList.Count > 0)
                        {
        
                            //CHILD TO FAMILIES (as spouse)
                            for(int j=0;j<=ind.FamList.Count-1;j++)
                            {
                                //marriage date of family
                                Tools.GetDates(MyFamilies[ind.FamList[j].FamId].MarriageDateText, ref EstDate, ref param, ref circa, ref param2);

                                if (param != 0)
                                {
                                    if (ind.MinBirthYear > param)
                                    {
                                        ind.MinBirthYear = SetMinYear(ind.MinBirthYear, param - _MinMarrAge);
                                        FireDebugMessage(@"Constraint 6:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                        ind.DidEstimate=true;
                                    }
                                    // A marriage caps birth at the marriage year minus
                                    // _MinMarrAge. Married in 1820 with _MinMarrAge 16 means born
                                    // no later than 1804.
                                    if (ind.MaxBirthYear > param)
                                    {
                                        ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear, param - _MinMarrAge);
                                        FireDebugMessage(@"Constraint 6a:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                        ind.DidEstimate=true;
                                    }
                                }

                                // Resets param so that when the partner slot holds "?" and
                                // GetDates is not called, the marriage year just read is not taken
                                // as the partner's birth year.
                                param=0;

                                /*b/cof date of spouse*/
                                if (ind.Sex == @"F")
                                {
                                    // The partner is picked by sex: the Husband for a female, the
                                    // Wife for anyone else. "?" marks an empty slot, the same
                                    // value ExcludeLivingIndividuals writes, and is skipped rather
                                    // than looked up.
                                    if (MyFamilies[ind.FamList[j].FamId].Husband != @"?")
                                    {
                                        Tools.GetDates(MyIndividuals[MyFamilies[ind.FamList[j].FamId].Husband].BirthDateText, ref EstDate, ref param, ref circa, ref param2);
                                    }
                                }
                                else
                                {
	
                                    if (MyFamilies[ind.FamList[j].FamId].Wife != @"?")
                                    {
                                        Tools.GetDates(MyIndividuals[MyFamilies[ind.FamList[j].FamId].Wife].BirthDateText, ref EstDate, ref param, ref circa, ref param2);
                                    }
                                }

                                if (param != 0)	
                                {
                                    if (ind.MinBirthYear > param)
                                    {
                                        ind.MinBirthYear = SetMinYear(ind.MinBirthYear, param - _MinMarrAge);
                                        FireDebugMessage(@"Constraint 7:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                        ind.DidEstimate=true;
                                    }
                                    // Keeps this person within _MaxAgeDifference of the partner.
                                    // With the partner born in 1800 and a difference of 10, the
                                    // range is narrowed to 1790..1810.
                                    if (ind.MaxBirthYear  > param)
                                    {
                                        ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear, param + _MaxAgeDifference  );
                                        ind.MinBirthYear = SetMinYear(ind.MinBirthYear, param - _MaxAgeDifference );
                                        FireDebugMessage(@"Constraint 8:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                        ind.DidEstimate=true;
                                    }
                                    /*d/cof death date of spouse*/
                                    if (ind.Sex == @"F")
                                    {
                                        // This block is reached only when a partner birth year was
                                        // read, and that needs a partner slot other than "?". So
                                        // the same slot is used here for the death date without
                                        // checking it again.
                                        Tools.GetDates(MyIndividuals[MyFamilies[ind.FamList[j].FamId].Husband].DeathDateText, ref EstDate, ref param, ref circa, ref param2);
                                    }
                                    else
                                    {
                                        Tools.GetDates(MyIndividuals[MyFamilies[ind.FamList[j].FamId].Wife].DeathDateText, ref EstDate, ref param, ref circa, ref param2);
                                    }

                                    if (param != 0)
                                    {
                                        // The partner's death year caps this person's birth at
                                        // that year minus _MinMarrAge.
                                        if (ind.MaxBirthYear > param)
                                        {
                                            ind.MaxBirthYear =  SetMaxYear(ind.MaxBirthYear, param - _MinMarrAge);
                                            ind.DidEstimate=true;
                                            FireDebugMessage(@"Constraint 8a:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                        }
                                    } 
                                }
                                
                                /* CHILD TO FAMILIES (as child(ren) */
                                foreach (Child ch in MyChildren)
                                {
                                    // Scans every child record and uses those whose FamilyID
                                    // matches this family, so the cost grows with the number of
                                    // families times all child records.
                                    if (ch.FamilyID == ind.FamList[j].FamId)
                                    {
                                        /*b/cof birth date of each child*/
                                        Tools.GetDates(MyIndividuals[ch.ChildID].BirthDateText, ref EstDate, ref param, ref circa, ref param2);
					
                                        // Constraint 15 cuts the parent's upper bound to the
                                        // child's birth year minus _MinChildBirth. A child born in
                                        // 1850 with _MinChildBirth 15 gives a latest parent birth
                                        // of 1835.
                                        if (param != 0)
                                        {
                                            if (ind.MinBirthYear > param)
                                            {
                                                ind.MinBirthYear = SetMinYear(ind.MinBirthYear, param - _MinChildBirth);
                                                FireDebugMessage(@"Constraint 14:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                                ind.DidEstimate=true;
                                            }

                                            // Constraint 14a raises the lower bound so that a
                                            // parent is at most _MaxLivingAge years older than the
                                            // child. A child born in 1850 with a limit of 100 puts
                                            // the parent's birth in 1750 or later.
                                            if (ind.MinBirthYear < param - _MaxLivingAge )
                                            {
                                                ind.MinBirthYear = SetMinYear(ind.MinBirthYear,param - _MaxLivingAge);
                                                FireDebugMessage(@"Constraint 14a:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                                ind.DidEstimate=true;							
                                            }

                                            if (ind.MaxBirthYear > param - _MinMarrAge)
                                            {
                                                ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear,param - _MinChildBirth);
                                                FireDebugMessage(@"Constraint 15:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                                ind.DidEstimate=true;
                                            }

                                            if (ind.MaxBirthYear  < param - _MaxLivingAge )
                                            {
                                                ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear , param - _MinChildBirth);
                                                FireDebugMessage(@"Constraint 15a:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                                ind.DidEstimate=true;											
                                            }
                                        }
                                    }
                                }
	
                            }
                        }

                        //CHILD TO FAMILIES (as child - family with birthfam =""
                        //this will be child of a someones else
                        //this is the parent approach

                        Child childOfFamilies;

                        // Only people with a birth family ID have parents to check.
                        // childOfFamilies is assigned in both branches.
                        if (ind.FamilyID.Length != 0)
                        {
                            // Child records are keyed by family ID followed by individual ID.
                            // ExcludeLivingIndividuals removes records using the same key.
                            string cOf =  ind.FamilyID + ind.ID;

                            // Any exception from the lookup, such as a missing key, is treated as
                            // having no child record, and the parent checks are skipped.
                            try
                            {
                                childOfFamilies = MyChildren[cOf];
                            }
                            catch
                            {
                                childOfFamilies=null;
                            }

                            if (childOfFamilies!= null)
                            {
                                // Father's dates: once his birth year is known, this person's
                                // earliest birth is raised to at least his birth year plus
                                // _MinMarrAge (9). His death year caps the latest birth at the
                                // year before it (10).
                                if (MyFamilies[childOfFamilies.FamilyID].Husband != @"?")
                                {
                                    Tools.GetDates(MyIndividuals[MyFamilies[childOfFamilies.FamilyID].Husband].BirthDateText, ref EstDate, ref param, ref circa, ref param2);
					
                                    if(param != 0)
                                    {
                                        if (ind.MinBirthYear < param )
                                        {
                                            ind.MinBirthYear = SetMinYear(ind.MinBirthYear, param + _MinMarrAge);
                                            FireDebugMessage(@"Constraint 9:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                            ind.DidEstimate=true;
                                        }
                                    }

                                    // This death lookup sits outside the birth-year check, so it
                                    // runs even when the father's birth gave no year.
                                    Tools.GetDates(MyIndividuals[MyFamilies[childOfFamilies.FamilyID].Husband].DeathDateText, ref EstDate, ref param, ref circa, ref param2);
                                    if (param != 0)
                                    {
                                        if (ind.MaxBirthYear > param)
                                        {
                                            ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear, param - 1);
                                            FireDebugMessage(@"Constraint 10:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                            ind.DidEstimate=true;
                                        }
                                    }
                                }

                                // Mother's dates: birth falls between her birth year plus
                                // _MinChildBirth and her birth year plus _MaxChildBirth (11, 12),
                                // and no later than her death year (13). With her born in 1820 and
                                // ages of 15 and 45, the range is 1835..1865.
                                if (MyFamilies[childOfFamilies.FamilyID].Wife != @"?")
                                {
                                    Tools.GetDates(MyIndividuals[MyFamilies[childOfFamilies.FamilyID].Wife].BirthDateText, ref EstDate, ref param, ref circa, ref param2);
					
                                    if(param != 0)
                                    {
                                        if (ind.MinBirthYear < param )
                                        {
                                            ind.MinBirthYear = SetMinYear(ind.MinBirthYear , param + _MinChildBirth);
                                            FireDebugMessage(@"Constraint 11:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                            ind.DidEstimate=true;
                                        }
                                        if (ind.MaxBirthYear > param + _MaxChildBirth)
                                        {
                                            ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear,param + _MaxChildBirth);
                                            FireDebugMessage(@"Constraint 12:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                            ind.DidEstimate=true;
                                        }
                                    }

                                    Tools.GetDates(MyIndividuals[MyFamilies[childOfFamilies.FamilyID].Wife].DeathDateText, ref EstDate, ref param, ref circa, ref param2);
                                    if (param != 0)
                                    {
                                        if (ind.MaxBirthYear > param)
                                        {
                                            ind.MaxBirthYear = SetMaxYear(ind.MaxBirthYear,param);
                                            FireDebugMessage(@"Constraint 13:" + param.ToString() + ":" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                            ind.DidEstimate=true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            childOfFamilies = null;
                        }

                        // Normalisation and the new BirthDateText happen only when the lower bound
                        // has reached _MinAllowedYear. Otherwise the clamp below raises the bound,
                        // and the text is written on a later pass if there is one.
                        if (ind.MinBirthYear >= _MinAllowedYear )
                        {
                            // An inverted range is collapsed to its lower bound, so conflicting
                            // constraints give a single year instead of an impossible range.
                            if (ind.MinBirthYear > ind.MaxBirthYear)
                            {
                                ind.MaxBirthYear = ind.MinBirthYear;
                                FireDebugMessage(@"Min > Max:" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                ind.DidEstimate=true;
                            }

                            // Neither bound may go past the current year.
                            if (ind.MinBirthYear > DateTime.Now.Year)
                            {
                                ind.MinBirthYear = DateTime.Now.Year;
                                FireDebugMessage(@"Min > Now:" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                ind.DidEstimate=true;
                            }

                            if (ind.MaxBirthYear > DateTime.Now.Year)
                            {
                                ind.MaxBirthYear = DateTime.Now.Year;
                                FireDebugMessage(@"Max > Now:" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                ind.DidEstimate=true;
                            }

                            // Equal bounds become one year, such as "1850 (calc)"; otherwise the
                            // text reads "between 1840 and 1850 (calc)". Later passes and
                            // ExcludeLivingIndividuals read these texts.
                            if (ind.MinBirthYear == ind.MaxBirthYear)
                            {
                                ind.BirthDateText = ind.MinBirthYear.ToString() + @" (calc)";
                                FireDebugMessage(@"Min = Max:" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                
                                ind.DidEstimate=true;
                            }
                            else
                            {
                                ind.BirthDateText = @"between " + ind.MinBirthYear.ToString() + @" and " + ind.MaxBirthYear.ToString() + @" (calc)";
                                FireDebugMessage(@"Did Estimate:" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                                ind.DidEstimate=true;
                            }
                        }
                    }
                    
                    // This clamp runs for the individuals being estimated; those with recorded
                    // births are left alone.
                    if (ind.MinBirthYear < _MinAllowedYear && (ind.BirthDateText.Length == 0 || ind.DidEstimate == true))
                    {
                        ind.MinBirthYear=_MinAllowedYear;
                        FireDebugMessage(@"Min < _MinAllowedYear:" + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                        ind.DidEstimate=true;
                    }

                    // Unlike the clamp above, this check runs for every individual, including
                    // those with a recorded birth. A negative upper bound is replaced with
                    // _MinAllowedYear.
                    if (ind.MaxBirthYear < 0 )
                    {
                        ind.MaxBirthYear = _MinAllowedYear;
                        FireDebugMessage(@"Max < _MinAllowedYear " + ind.MinBirthYear.ToString() + ":" + ind.MaxBirthYear + @" " + ind.ID + ":" + ind.Forenames + @" " + ind.Surname);
                        ind.DidEstimate=true;
                    }

                }
                // Prints one dot per pass as console progress; the WriteLine after the loop ends
                // that line.
                Console.Write(@".");
            }

            Console.WriteLine(@"");
        }



        /// <summary>
        /// it seems LFTWIN doesnt save these out? so do manually
        /// </summary>
        public void ExcludeLivingIndividuals()
        {
            Tools tools = new Tools();
            string s;
            int i,j;

            // Anyone born after this year is removed. With BirthCutOffYears 100, a person born
            // exactly 100 years before the current year stays, because the test is strictly
            // greater.
            int cutOffYear=DateTime.Now.Year - m_cfg.BirthCutOffYears;
            // Walks from the last index down, the usual order when entries are removed inside the
            // loop.
            for(i = MyIndividuals.Count-1 ; i >=0 ; i--)
            {
                Individual ind = MyIndividuals[i];

                try
                {
                    // The year is taken from the last four characters of the trimmed birth text.
                    // Texts that do not end in digits, such as the estimator's "(calc)" forms,
                    // fail to parse, and the person is kept.
                    if(ind.BirthDateText.Length >= 4)
                    {
                        string yearString = ind.BirthDateText.Trim();
                        yearString = yearString.Substring(yearString.Length - 4, 4);
                        int year;

                        try
                        {
                            year = Int32.Parse(yearString);
                        }
                        catch
                        {
                            continue;
                        }

                        if(year > cutOffYear)
                        {
                            // Before removal the person is blanked out of each family they belong
                            // to as a spouse by writing "?" into their slot. That is the marker
                            // the estimator and the family sweep below test for.
                            if (ind.FamList.Count > 0)
                            {
                                for (j=0;j < ind.FamList.Count; j++) 
                                {
						
                                    if (ind.Sex == @"F")
                                    {
                                        MyFamilies[ind.FamList[j].FamId].Wife = @"?";
                                    }
                                    else
                                    {
                                        MyFamilies[ind.FamList[j].FamId].Husband = @"?";
                                    }
                                }
                            }

                            // Uses the same family-plus-individual key as the child lookup in
                            // EstimateBirthDates. A failure here or in the individual removal is
                            // logged at debug level and ignored.
                            s = ind.FamilyID + ind.ID;

                            try
                            {
                                MyChildren.Remove(s);
                            }
                            catch(Exception e)
                            {
                                _logger.DebugFormat(@"Error: {0}",e.ToString());
                            }

                            try
                            {
                                MyIndividuals.Remove(ind.ID);
                            }
                            catch(Exception e)
                            {
                                _logger.DebugFormat(@"Error: {0}",e.ToString());
                            }
                        }
                    }

				
                }
                catch(Exception e)
                {
                    // Any other failure for one individual is logged, and the loop moves on to the
                    // next index.
                    _logger.DebugFormat(@"Error: {0}",e.ToString());
                }
            }

            // Removes families with "?" in both spouse slots, whether the spouses were excluded
            // here or were already unknown. Children are not checked.
            for( i = MyFamilies.Count - 1;i>=0;i--)
            {
                Family fam = MyFamilies[i];
                if (fam.Wife == @"?" && fam.Husband == @"?")
                {
                    /*orphaned*/
                    MyFamilies.Remove(fam.ID);
                }
            }
        }

        public void SaveEstimatedDatesList()
        {
            FileStream wrFs;
            StreamWriter wrSw;
            string path;
            string data;
            int count = 0;
			
            // Writes EstimatedDates.txt in the configured HTML folder, joining the path with a
            // backslash. FileMode.Create replaces an existing file.
            path = m_cfg.HtmlPath + @"\EstimatedDates.txt";
			
            wrFs = new FileStream(path,FileMode.Create);
            wrSw = new StreamWriter(wrFs);
			
            // Tab-separated output: a header row, then one row per estimated individual.
            wrSw.WriteLine(@"ID" + '\t' +  @"NAME" + '\t' +  @"EST DATE");

            foreach (Individual ind in MyIndividuals)
            {
                // Lists only people the estimator changed whose lower bound is not zero. Equal
                // bounds are written as "EST 1850", others as "BET 1840 AND 1850".
                if (ind.DidEstimate && ind.MinBirthYear != 0)
                {
                    if (ind.MinBirthYear == ind.MaxBirthYear )
                    {
                        data = @"EST " + ind.MinBirthYear.ToString();
                    }
                    else
                    {
                        data = @"BET " + ind.MinBirthYear.ToString() + @" AND " + ind.MaxBirthYear.ToString();
                    }
				
                    wrSw.WriteLine(FixRin(ind.ID) + '\t' +  ind.Forenames + @" " + ind.Surname + '\t' + data);
                    count++;
                }
            }

            // The writer is closed before the underlying FileStream so that buffered text is
            // flushed first.
            wrSw.Close();
            wrFs.Close();

        }


        /// <summary>
        /// Keeps the larger value, so a lower bound can only rise. SetMinYear(1800, 1790) returns
        /// 1800, and SetMinYear(1800, 1810) returns 1810.
        /// </summary>
        private int SetMinYear(int oldMinYear, int newMinYear)
        {
            if (newMinYear < oldMinYear)
                return oldMinYear;
            else
                return newMinYear;
        }

        /// <summary>
        /// Keeps the smaller value, so an upper bound can only fall. SetMaxYear(1900, 1950) returns
        /// 1900, and SetMaxYear(1900, 1880) returns 1880.
        /// </summary>
        private int SetMaxYear(int oldMaxYear, int newMaxYear)
        {
            if (newMaxYear > oldMaxYear)
                return oldMaxYear;
            else
                return newMaxYear;           
        }
	}
}
