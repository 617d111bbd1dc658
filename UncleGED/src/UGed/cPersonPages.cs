/*
 * Holds the labels used on person pages: a page title pattern, short event markers such as "b."
 * and "d.", captions for parents, sex, family, sources, notes, pedigree and marriage, and a
 * last-updated caption with a flag to show it. It is a settings object with fourteen string
 * properties and one bool, each over a private field. UGedProject creates one instance per project
 * in its PersonPages field, so these defaults are what a new project starts with.
 */
namespace UGed
{
    /// <summary>
    /// Optional args for person pages
    /// </summary>
    public class cPersonPages
    {
        /// <summary>
        /// The bracketed N is stored as literal text; nothing in this class replaces it.
        /// </summary>
        private string mvarPageTitleString = "Person Page - [N]";
        private string mvarBornString = "b.";
        private string mvarDiedString = "d.";
        private string mvarMarriedString = "m.";
        private string mvarFatherString = "Father";
        private string mvarMotherString = "Mother";
        private string mvarMaleString = "M";
        private string mvarFemaleString = "F";
        private string mvarFamilyString = "Family";
        private string mvarSourcesString = "Sources";
        private string mvarNotesString = "Notes";
        private string mvarPedigreeString = "Pedigree";
        private string mvarMarriageString = "Marriage";
        private string mvarLastUpdatedString = "Last Updated";
        /// <summary>
        /// The only non-string setting here, defaulting to true.
        /// </summary>
        private bool mvarLastUpdatedDisplay = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public cPersonPages()
        {
            // Reassigns every field with the value its initializer already gave it. This
            // assignment runs last, so it is the one that holds, and a default changed only in the
            // initializer is lost.
            mvarPageTitleString = "Person Page - [N]";
            mvarBornString = "b.";
            mvarDiedString = "d.";
            mvarMarriedString = "m.";
            mvarFatherString = "Father";
            mvarMotherString = "Mother";
            mvarMaleString = "M";
            mvarFemaleString = "F";
            mvarFamilyString = "Family";
            mvarSourcesString = "Sources";
            mvarNotesString = "Notes";
            mvarPedigreeString = "Pedigree";
            mvarMarriageString = "Marriage";
            mvarLastUpdatedString = "Last Updated";
            mvarLastUpdatedDisplay = true;
        }

        /// <summary>
        /// Each property passes its field through unchanged, with no null or empty checks.
        /// </summary>
        public string PageTitleString
        {
            get { return mvarPageTitleString; }
            set { mvarPageTitleString = value; }
        }

        public string BornString
        {
            get { return mvarBornString; }
            set { mvarBornString = value; }
        }
        public string DiedString
        {
            get { return mvarDiedString; }
            set { mvarDiedString = value; }
        }

        public string MarriedString
        {
            get { return mvarMarriedString; }
            set { mvarMarriedString = value; }
        }
        public string FatherString
        {
            get { return mvarFatherString; }
            set { mvarFatherString = value; }
        }

        public string MotherString
        {
            get { return mvarMotherString; }
            set { mvarMotherString = value; }
        }
        public string MaleString
        {
            get { return mvarMaleString; }
            set { mvarMaleString = value; }
        }

        public string FemaleString
        {
            get { return mvarFemaleString; }
            set { mvarFemaleString = value; }
        }
        public string FamilyString
        {
            get { return mvarFamilyString; }
            set { mvarFamilyString = value; }
        }

        public string SourcesString
        {
            get { return mvarSourcesString; }
            set { mvarSourcesString = value; }
        }
        public string NotesString
        {
            get { return mvarNotesString; }
            set { mvarNotesString = value; }
        }

        public string PedigreeString
        {
            get { return mvarPedigreeString; }
            set { mvarPedigreeString = value; }
        }
        public string MarriageString
        {
            get { return mvarMarriageString; }
            set { mvarMarriageString = value; }
        }

        /// <summary>
        /// LastUpdatedString is the caption text and LastUpdatedDisplay is a separate on/off flag;
        /// setting the caption to empty does not change the flag.
        /// </summary>
        public string LastUpdatedString
        {
            get { return mvarLastUpdatedString; }
            set { mvarLastUpdatedString = value; }
        }
        public bool LastUpdatedDisplay
        {
            get { return mvarLastUpdatedDisplay; }
            set { mvarLastUpdatedDisplay = value; }
        }
    }
}
