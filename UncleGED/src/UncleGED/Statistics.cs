/*
 * Statistics keeps each value passed to Add in an ArrayList. It computes minimum, maximum, mean,
 * median, sum, sum of squares and mean absolute deviation on demand, scanning the whole list on
 * every property read. Nothing is cached, so each result reflects all values added so far. Min,
 * Max and Median sort the stored list in place, so once any of them has been read the values no
 * longer sit in the order they were added. MoreStats has no logic: it is a set of counters and
 * averages that callers fill and read through plain properties.
 */
using System;
using System.Collections;


namespace UncleGED
{
    public class Statistics
    {
        /// <summary>
        /// Values are held boxed as double. Add is the only way in, so every (double) unboxing cast
        /// below succeeds.
        /// </summary>
        private ArrayList mvarDataList;

        public Statistics()
        {
            mvarDataList = new ArrayList();
        }

        /// <summary>
        /// No filtering: duplicates, NaN and infinities are all stored and counted.
        /// </summary>
        public void Add(double newItem)
        {
            mvarDataList.Add(newItem);

        }

        public double Min //read-only property
        {
            get
            {
                return m_Min();
            }
        }
        public double Max //read-only property
        {
            get
            {
                return m_Max();
            }
        }
        public double Mean //read-only property
        {
            get
            {
                return m_Mean();
            }
        }
        public double Median //read-only property
        {
            get
            {
                return m_Median();
            }
        }
        /// <summary>
        /// Sum and Total return the same value; both call m_Total.
        /// </summary>
        public double Sum //read-only property
        {
            get
            {
                return m_Total();
            }
        }
        public double AverageDeviation //read-only property
        {
            get
            {
                return m_AvgDev();
            }
        }
        public double Total //read-only property
        {
            get
            {
                return m_Total();
            }
        }
        /// <summary>
        /// This is the sum of each value squared, not the square of Total. For 2, 4 and 9 it is
        /// 101, while Total squared is 225.
        /// </summary>
        public double SquareTotal //read-only property
        {
            get
            {
                return m_SqrTotal();
            }
        }
        /// <summary>
        /// The number of Add calls, duplicates included. It is the divisor for Mean and
        /// AverageDeviation.
        /// </summary>
        public int Count //read-only property
        {
            get
            {
                return mvarDataList.Count;
            }
        }

        /// <summary>
        /// Mean absolute deviation, the average distance of each value from the mean. For 2, 4 and
        /// 9 the mean is 5, the distances 3, 1 and 4 sum to 8, and the result is 8/3 ≈ 2.667. With
        /// no values the division is 0.0/0, so the result is NaN rather than an exception.
        /// </summary>
        private double m_AvgDev()
        {
            int x;
            double temp = 0;

            for (x = 0; x <= Count - 1; x++)
            {
                // m_Mean is called once per item, and each call makes a full pass, so the work
                // grows with the square of Count. The mean itself does not change inside the loop.
                temp += Math.Abs((double)mvarDataList[x] - m_Mean());
            }
            return temp / Count;
        }
        /// <summary>
        /// Sorts ascending and takes the first element. At least one value is required: on an empty
        /// list, reading index 0 throws ArgumentOutOfRangeException.
        /// </summary>
        private double m_Min()
        {
            mvarDataList.Sort();
            return (double)mvarDataList[0];
        }
        /// <summary>
        /// Uses the same sort and takes the last element. On an empty list Count - 1 is -1, and the
        /// read throws.
        /// </summary>
        private double m_Max()
        {
            mvarDataList.Sort();
            return (double)mvarDataList[Count - 1];
        }
        /// <summary>
        /// The int Count is promoted to double. Three values totalling 15 give 5.0, and an empty
        /// list gives NaN (0.0/0) rather than a divide-by-zero exception.
        /// </summary>
        private double m_Mean()
        {
            return this.m_Total() / this.Count;
        }
        /// <summary>
        /// Even case example: 3, 1, 4, 2 sorts to 1, 2, 3, 4. Then x0 = 2, so the items at indexes
        /// 1 and 2 give (2 + 3) / 2 = 2.5.
        /// </summary>
        private double m_Median()
        {
            //'The halfway measurement in any group of sorted measurements
            //'where there is an even number of measurements, Average will return
            //'a value interpolated from the two middle numbers.

            mvarDataList.Sort();
            int x0;
            double Result = 0;
            try
            {
                switch (Count % 2)
                {
                    case 0://even number
                        x0 = Count / 2;
                        Result = ((double)mvarDataList[x0 - 1] + (double)mvarDataList[x0]) / 2;
                        break;
                    // Five sorted values give x0 = (5 + 1) / 2 = 3, and index 2 is the middle one.
                    case 1://odd number
                        x0 = (Count + 1) / 2;
                        Result = (double)mvarDataList[x0 - 1];
                        break;
                }

            }
            catch
            {
                // An empty list takes the even branch with x0 = 0, so reading index -1 throws and
                // lands here. Median therefore returns 0 for no data, where Mean gives NaN.
                Result = 0;
            }
            return Result;
        }

        /// <summary>
        /// Sum of squares in stored order; it is 0 for an empty list.
        /// </summary>
        private double m_SqrTotal()
        {
            int x;
            double temp = 0;

            for (x = 0; x <= Count - 1; x++)
            {
                temp += (double)mvarDataList[x] * (double)mvarDataList[x];
            }
            return temp;
        }
        /// <summary>
        /// Running sum in stored order. It is 0 for an empty list, which is what makes Mean 0.0/0
        /// there.
        /// </summary>
        private double m_Total()
        {
            int x;
            double temp = 0;
            for (x = 0; x <= Count - 1; x++)
            {
                temp += (double)mvarDataList[x];
            }

            return temp;
        }

    }


    /// <summary>
    /// Every member is a get/set pair over its own private field, with no checks or computation.
    /// The ints start at 0, the doubles at 0.0, and MaxNumChildrenID at null until set.
    /// </summary>
    public class MoreStats
    {
        /// <summary>
        /// The birth-period counts are independent fields; this class neither totals them nor
        /// requires them to add up to anything.
        /// </summary>
        private int mvarCountBornBefore1600;
        private int mvarCountBorn17thCentury;
        private int mvarCountBorn18thCentury;
        private int mvarCountBorn19thCentury;
        private int mvarCountBorn20thCentury;
        private double mvarAvgNumChildrenPerFamily;
        /// <summary>
        /// MaxNumChildren and MaxNumChildrenID are set separately, and this class does not keep the
        /// ID in step with the count.
        /// </summary>
        private int mvarMaxNumChildren;
        private string mvarMaxNumChildrenID;
        private int mvarCountDiedBefore20;
        /// <summary>
        /// The ages mix types: the three age averages and maxima here are double, while MaxAgeLived
        /// is int. Assigning a fractional age to MaxAgeLived therefore needs an explicit cast,
        /// which drops the fraction.
        /// </summary>
        private double mvarAvgAgeAtChildBirth;
        private double mvarMaxAgeAtChildBirth;
        private double mvarAvgAgeAtDeath;
        private int mvarMaxAgeLived;
        /// <summary>
        /// Twenty-four monthly counters, twelve for births and twelve for deaths, each a separate
        /// field rather than an array. Code that tallies by month number has to pick the matching
        /// property itself.
        /// </summary>
        private int mvarNumBornInJAN;
        private int mvarNumBornInFEB;
        private int mvarNumBornInMAR;
        private int mvarNumBornInAPR;
        private int mvarNumBornInMAY;
        private int mvarNumBornInJUN;
        private int mvarNumBornInJUL;
        private int mvarNumBornInAUG;
        private int mvarNumBornInSEP;
        private int mvarNumBornInOCT;
        private int mvarNumBornInNOV;
        private int mvarNumBornInDEC;
        private int mvarNumDiedInJAN;
        private int mvarNumDiedInFEB;
        private int mvarNumDiedInMAR;
        private int mvarNumDiedInAPR;
        private int mvarNumDiedInMAY;
        private int mvarNumDiedInJUN;
        private int mvarNumDiedInJUL;
        private int mvarNumDiedInAUG;
        private int mvarNumDiedInSEP;
        private int mvarNumDiedInOCT;
        private int mvarNumDiedInNOV;
        private int mvarNumDiedInDEC;

        /// <summary>
        /// Setters overwrite rather than add. A tally is built by reading, incrementing and writing
        /// back, as in NumBornInJAN++, which works because each property has both accessors.
        /// </summary>
        public int CountBornBefore1600
        {
            get
            {
                return mvarCountBornBefore1600;
            }
            set
            {
                mvarCountBornBefore1600 = value;
            }
        }
        public int CountBorn17thCentury
        {
            get
            {
                return mvarCountBorn17thCentury;
            }
            set
            {
                mvarCountBorn17thCentury = value;
            }
        }

        public int CountBorn18thCentury
        {
            get
            {
                return mvarCountBorn18thCentury;
            }
            set
            {
                mvarCountBorn18thCentury = value;
            }
        }

        public int CountBorn19thCentury
        {
            get
            {
                return mvarCountBorn19thCentury;
            }
            set
            {
                mvarCountBorn19thCentury = value;
            }
        }

        public int CountBorn20thCentury
        {
            get
            {
                return mvarCountBorn20thCentury;
            }
            set
            {
                mvarCountBorn20thCentury = value;
            }
        }


        //property AvgNumChildrenPerFamily
        public double AvgNumChildrenPerFamily
        {
            get
            {
                return mvarAvgNumChildrenPerFamily;
            }
            set
            {
                mvarAvgNumChildrenPerFamily = value;
            }
        }   

        public int MaxNumChildren
        {
            get
            {                
                return mvarMaxNumChildren;
            }
            set
            {      
                mvarMaxNumChildren = value;
            }
        }

        public string MaxNumChildrenID
        {
            get
            {                
                return mvarMaxNumChildrenID;
            }
            set
            {      
                mvarMaxNumChildrenID = value;
            }
        }

        public int CountDiedBefore20
        {
            get
            {
                return mvarCountDiedBefore20;
            }
            set
            {
                mvarCountDiedBefore20 = value;
            }
        }


        public double AvgAgeAtChildBirth
        {
            get
            {
                return mvarAvgAgeAtChildBirth;
            }
            set
            {
                mvarAvgAgeAtChildBirth = value;
            }
        }

        public double MaxAgeAtChildBirth
        {
            get
            {
                return mvarMaxAgeAtChildBirth;
            }
            set
            {
                mvarMaxAgeAtChildBirth = value;
            }

        }

        public double AvgAgeAtDeath
        {
            get
            {
                return mvarAvgAgeAtDeath;
            }
            set
            {
                mvarAvgAgeAtDeath = value;
            }

        }

        public int MaxAgeLived
        {
            get
            {
                return mvarMaxAgeLived;
            }
            set
            {
                mvarMaxAgeLived = value;
            }
        }

        public int NumBornInJAN
        {
            get
            {
                return mvarNumBornInJAN;
            }
            set
            {
                mvarNumBornInJAN = value;
            }

        }

        public int NumBornInFEB
        {
            get
            {
                return mvarNumBornInFEB;
            }
            set
            {
                mvarNumBornInFEB = value;
            }
        }

        public int NumBornInMAR
        {
            get
            {
                return mvarNumBornInMAR;
            }
            set
            {
                mvarNumBornInMAR = value;
            }
        }

        public int NumBornInAPR
        {
            get
            {
                return mvarNumBornInAPR;
            }
            set
            {
                mvarNumBornInAPR = value;
            }
        }

        public int NumBornInMAY
        {
            get
            {
                return mvarNumBornInMAY;
            }
            set
            {
                mvarNumBornInMAY = value;
            }
        }
        public int NumBornInJUN
        {
            get
            {
                return mvarNumBornInJUN;
            }
            set
            {
                mvarNumBornInJUN = value;
            }
        }

        public int NumBornInJUL
        {
            get
            {
                return mvarNumBornInJUL;
            }
            set
            {
                mvarNumBornInJUL = value;
            }
        }

        public int NumBornInAUG
        {
            get
            {
                return mvarNumBornInAUG;
            }
            set
            {
                mvarNumBornInAUG = value;
            }
        }

        public int NumBornInSEP
        {
            get
            {
                return mvarNumBornInSEP;
            }
            set
            {
                mvarNumBornInSEP = value;
            }
        }

        public int NumBornInOCT
        {
            get
            {
                return mvarNumBornInOCT;
            }
            set
            {
                mvarNumBornInOCT = value;
            }
        }

        public int NumBornInNOV
        {
            get
            {
                return mvarNumBornInNOV;
            }
            set
            {
                mvarNumBornInNOV = value;
            }
        }
        public int NumBornInDEC
        {
            get
            {
                return mvarNumBornInDEC;
            }
            set
            {
                mvarNumBornInDEC = value;
            }
        }
        public int NumDiedInJAN
        {
            get
            {
                return mvarNumDiedInJAN;
            }
            set
            {
                mvarNumDiedInJAN = value;
            }
        }

        public int NumDiedInFEB
        {
            get
            {
                return mvarNumDiedInFEB;
            }
            set
            {
                mvarNumDiedInFEB = value;
            }
        }
        public int NumDiedInMAR
        {
            get
            {
                return mvarNumDiedInMAR;
            }
            set
            {
                mvarNumDiedInMAR = value;
            }
        }
        public int NumDiedInAPR
        {
            get
            {
                return mvarNumDiedInAPR;
            }
            set
            {
                mvarNumDiedInAPR = value;
            }
        }
        public int NumDiedInMAY
        {
            get
            {
                return mvarNumDiedInMAY;
            }
            set
            {
                mvarNumDiedInMAY = value;
            }
        }
        public int NumDiedInJUN
        {
            get
            {
                return mvarNumDiedInJUN;
            }
            set
            {
                mvarNumDiedInJUN = value;
            }
        }
        public int NumDiedInJUL
        {
            get
            {
                return mvarNumDiedInJUL;
            }
            set
            {
                mvarNumDiedInJUL = value;
            }
        }
        public int NumDiedInAUG
        {
            get
            {
                return mvarNumDiedInAUG;
            }
            set
            {
                mvarNumDiedInAUG = value;
            }
        }
        public int NumDiedInSEP
        {
            get
            {
                return mvarNumDiedInSEP;
            }
            set
            {
                mvarNumDiedInSEP = value;
            }
        }
        public int NumDiedInOCT
        {
            get
            {
                return mvarNumDiedInOCT;
            }
            set
            {
                mvarNumDiedInOCT = value;
            }
        }
        public int NumDiedInNOV
        {
            get
            {
                return mvarNumDiedInNOV;
            }
            set
            {
                mvarNumDiedInNOV = value;
            }
        }
        /// <summary>
        /// Like every counter here, it starts at 0, and the setter accepts any int, negatives
        /// included.
        /// </summary>
        public int NumDiedInDEC
        {
            get
            {
                return mvarNumDiedInDEC;
            }
            set
            {
                mvarNumDiedInDEC = value;
            }
        }
    }
}
