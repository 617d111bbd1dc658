/*
 * Holds ten configurable words used to qualify dates. Each is a string property over a private
 * field, with a plain getter and a setter that accepts any value, null included. The constructor
 * fills in lowercase defaults such as "bef." and "(est)". UGedProject creates one instance per
 * project in its DateStrings field.
 */
namespace UGed
{
    public class cDateStrings
    {
        /// <summary>
        /// These fields have no initializers; their values come only from the constructor.
        /// </summary>
        private string mvarFROM;
        private string mvarTO;
        private string mvarBEF;
        private string mvarAFT;
        private string mvarBET;
        private string mvarAND;
        private string mvarABT;
        private string mvarEST;
        private string mvarCAL;
        private string mvarINT;
        /// <summary>
        /// When XmlSerializer rebuilds this object it calls this constructor first, so words
        /// missing from the stored XML keep these defaults, while words that are present replace
        /// them through the setters.
        /// </summary>
        public cDateStrings()
        {
            mvarFROM = "from";
            mvarTO = "to";
            mvarBEF = "bef.";
            mvarAFT = "aft.";
            mvarBET = "bet.";
            mvarAND = "and";
            mvarABT = "abt.";
            // Tools.GetDates tests for the literal "(EST)" and "(CALC)" and its own fixed
            // prefixes, not for these values, so editing them does not change how dates are parsed
            // there.
            mvarEST = "(est)";
            mvarCAL = "(calc)";
            mvarINT = "int.";
        }
        public string FROM
        {
            get
            {
                return mvarFROM;
            }
            set
            {
                mvarFROM = value;
            }
        }
        public string TO
        {
            get
            {
                return mvarTO;
            }
            set
            {
                mvarTO = value;
            }
        }
        public string BEF
        {
            get
            {
                return mvarBEF;
            }
            set
            {
                mvarBEF = value;
            }
        }
        public string AFT
        {
            get
            {
                return mvarAFT;
            }
            set
            {
                mvarAFT = value;
            }
        }
        public string BET
        {
            get
            {
                return mvarBET;
            }
            set
            {
                mvarBET = value;
            }
        }
        public string AND
        {
            get
            {
                return mvarAND;
            }
            set
            {
                mvarAND = value;
            }
        }
        public string ABT
        {
            get
            {
                return mvarABT;
            }
            set
            {
                mvarABT = value;
            }
        }
        public string EST
        {
            get
            {
                return mvarEST;
            }
            set
            {
                mvarEST = value;
            }
        }
        public string CAL
        {
            get
            {
                return mvarCAL;
            }
            set
            {
                mvarCAL = value;
            }
        }
        public string INT
        {
            get
            {
                return mvarINT;
            }
            set
            {
                mvarINT = value;
            }
        }
    }
}
