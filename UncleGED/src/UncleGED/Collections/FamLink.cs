/*
 * Plain record classes and collections derived from NameObjectCollectionBase that store those
 * records by string key in insertion order. Each collection's Add builds a record and first passes
 * the key through Hashtable.Add, which throws on a null or repeated key. It then calls BaseAdd,
 * and any exception makes Add return false. FamList, Gendices and IndiLines keep one long-lived
 * hashtable that Clear, Remove and the key indexer setter keep in step, so they refuse repeated
 * keys. TimeLineEntries, DescendantOutlines and Ahnentafels create the hashtable anew on each
 * call, so they refuse only null keys. GedcomLines makes its own keys from a counter, and the two
 * page collections add enumerators that walk entries by index.
 */
namespace UncleGED.Collections
{
   using System;
   using System.Collections;
   using System.Collections.Specialized;

    #region "class FamLink"
   /// <summary>
   /// Holds one family id. FamList stores it as the value under a separate caller-chosen key, so
   /// FamId and that key are unrelated strings.
   /// </summary>
   public class FamLink {
       private string mvarFamId;

       public FamLink() {
       }

       public string FamId
       {
           get { return mvarFamId; }
           set { mvarFamId = value; }
       }
   }
    #endregion

    #region "class GedcomLine"
    /// <summary>
    /// One raw text line plus the number GedcomLines.Add gives it. Line starts as an empty string
    /// and LineNumber as 0 until set.
    /// </summary>
    internal class GedcomLine
    {
        private string _line = "";
        public string Line
        {
            get { return _line; }
            set { _line = value; }
        }

        private int _linenum;
        public int LineNumber
        {
            get { return _linenum; }
            set { _linenum = value; }
        }

    }
    #endregion

    #region "class Gendex"
    /// <summary>
    /// Flat record of seven strings filled in by Gendices.Add. Every field starts as an empty
    /// string, so a field reads back as null only if null is assigned to it.
    /// </summary>
    public class Gendex
    {

        private string _pageUrl = "";
        public string PageUrl
        {
            get { return _pageUrl; }
            set { _pageUrl = value; }
        }

        private string _surname = "";
        public string Surname
        {
            get { return _surname; }
            set { _surname = value; }
        }

        private string _fullname = "";
        public string Fullname
        {
            get { return _fullname; }
            set { _fullname = value; }
        }

        private string _birthdate = "";
        public string Birthdate
        {
            get { return _birthdate; }
            set { _birthdate = value; }
        }

        private string _birthplace = "";
        public string BirthPlace
        {
            get { return _birthplace; }
            set { _birthplace = value; }
        }

        private string _deathdate = "";
        public string DeathDate
        {
            get { return _deathdate; }
            set { _deathdate = value; }
        }

        private string _deathpl = "";
        public string DeathPlace
        {
            get { return _deathpl; }
            set { _deathpl = value; }
        }
    }
    #endregion

    #region "class IndiLine"
    /// <summary>
    /// Pairs an individual id with a line number. IndiLines builds its key from the number alone.
    /// </summary>
    public class IndiLine
    {
        private string _individualid = "";
        public string IndividualID
        {
            get { return _individualid; }
            set { _individualid = value; }
        }


        private int _linenum;
        public int LineNumber
        {
            get { return _linenum; }
            set { _linenum = value; }
        }

    }
    #endregion

    #region "class TimeLine"
    /// <summary>
    /// One timeline event. The year is held apart from the full date, so an entry can carry TheYear
    /// while ActualDate stays at its default.
    /// </summary>
    public class TimeLine
    {
        private int mvarYear;
        public int TheYear
        {
            get { return mvarYear; }
            set { mvarYear = value; }
        }
        private DateTime mvarActualDate;
        public DateTime ActualDate
        {
            get { return mvarActualDate; }
            set { mvarActualDate = value; }
        }
        private string mvarEventDetails = "";
        public string EventDetails
        {
            get { return mvarEventDetails; }
            set { mvarEventDetails = value; }
        }
        private bool mvarIsAbout;
        public bool IsAbout
        {
            get { return mvarIsAbout; }
            set { mvarIsAbout = value; }
        }
        private string mvarColorCode = "";
        public string ColorCode
        {
            get { return mvarColorCode; }
            set { mvarColorCode = value; }
        }
        private int mvarEstimateStyle;
        public int EstimateStyle
        {
            get { return mvarEstimateStyle; }
            set { mvarEstimateStyle = value; }
        }

        /// <summary>
        /// Assigns the same values the fields already hold. default(DateTime) equals
        /// DateTime.MinValue, so an entry whose date is never set reports that value.
        /// </summary>
        public TimeLine()
        {
            mvarYear = 0;
            mvarActualDate = default(DateTime);
            mvarEventDetails = "";
            mvarIsAbout = false;
            mvarColorCode = "";
            mvarEstimateStyle = 0;
        }
    }
    #endregion



    /// <summary>
    /// Maps caller keys to FamLink records. The hashtable ht mirrors the base collection's key set
    /// so that duplicates and nulls can be refused. Every method that adds or removes a key updates
    /// ht before the base, so a throw there leaves the base unchanged.
    /// </summary>
    public class FamList : System.Collections.Specialized.NameObjectCollectionBase {
        /// <summary>
        /// Only the keys matter; every value stored here is null.
        /// </summary>
        private System.Collections.Hashtable ht = new System.Collections.Hashtable();

        /// <summary>
        /// Returns false on a duplicate or null key. The shadow hashtable throws before BaseAdd, so
        /// nothing is stored.
        /// </summary>
        public bool Add(string FamId, string sKey) {
            FamLink myFamLnk = new FamLink();
            try {
                // FamId is stored as given, so one family id may sit under several distinct keys.
                // Only sKey must be unique.
                myFamLnk.FamId = FamId;
                // The shadow hashtable rejects duplicate keys, which BaseAdd alone would accept.
                ht.Add(sKey, null);
                this.BaseAdd(sKey, myFamLnk);
                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Both stores are emptied, so keys used before Clear can be added again.
        /// </summary>
        public void Clear()
        {
            ht.Clear();
            this.BaseClear();
        }

        /// <summary>
        /// Removing an absent key changes nothing in either store. A null key throws from
        /// Hashtable.Remove before the base is touched.
        /// </summary>
        public void Remove(string key)
        {
            ht.Remove(key);
            this.BaseRemove(key);
        }

        /// <summary>
        /// The key is read and dropped from ht before BaseRemoveAt, because afterwards the same
        /// index names the next entry. Example: with keys A, B, C, index 1 removes B from both
        /// stores and leaves A, C. An index outside 0..Count-1 throws from BaseGetKey before
        /// anything changes.
        /// </summary>
        public void Remove(int index)
        {
            ht.Remove(this.BaseGetKey(index));
            this.BaseRemoveAt(index);
        }

        /// <summary>
        /// Get returns null for an unknown key. Set writes the key to ht first, so a null key
        /// throws there and is never stored. An absent key is added to both stores, and an existing
        /// key has its value replaced.
        /// </summary>
        public FamLink this[string key]
        {
            get
            {
                return (FamLink)this.BaseGet(key);
            }
            set
            {
                ht[key] = null;
                this.BaseSet(key, value);
            }
        }

        /// <summary>
        /// Replaces the value at a position and keeps its key, so ht needs no update. An index
        /// outside 0..Count-1 throws.
        /// </summary>
        public FamLink this[int index]
        {
            get
            {
                return (FamLink)this.BaseGet(index);
            }
            set
            {
                this.BaseSet(index, value);
            }
        }

    }


    /// <summary>
    /// Class for GedcomLines 
    /// </summary>
    internal class GedcomLines : NameObjectCollectionBase
    {
        /// <summary>
        /// Holds every key Add has used. Clear and Remove never take keys out of it.
        /// </summary>
        private Hashtable ht = new Hashtable();

        /// <summary>
        /// Counts adds over the object's whole life, and neither Clear nor Remove resets it.
        /// Example: add three lines and remove "GCL2"; the next Add returns 4 under key "GCL4".
        /// </summary>
        int _gclnum;
        /// <summary>
        /// Keys are "GCL" plus a running count starting at 1. The count is also the line number
        /// returned.
        /// </summary>
        public int Add(string sLine)
        {
            GedcomLine myGCL = new GedcomLine();
            try
            {
                _gclnum = _gclnum + 1;
                string sKey = "GCL" + _gclnum;

                myGCL.LineNumber = _gclnum;
                myGCL.Line = sLine;
                ht.Add(sKey, null);
                this.BaseAdd(sKey, myGCL);
            }
            catch
            {
                // On failure the counter resets and 0 is returned, so later keys start again from
                // "GCL1".
                _gclnum = 0;
            }
            return _gclnum;
        }

        public void Clear()
        {
            // Empties only the base collection. The counter keeps its value, so numbering
            // continues after Clear.
            this.BaseClear();
        }

        public void Remove(string key)
        {
            // BaseRemove drops every entry with that key from the base collection only.
            this.BaseRemove(key);
        }

        public void Remove(int index)
        {
            this.BaseRemoveAt(index);
        }

        /// <summary>
        /// Get returns null for an unknown key. Set adds an entry when the key is absent, without
        /// recording it in ht or advancing the counter.
        /// </summary>
        public GedcomLine this[string key]
        {
            get
            {
                return (GedcomLine)this.BaseGet(key);
            }
            set
            {
                this.BaseSet(key, value);
            }
        }

        /// <summary>
        /// Replaces the value at a position. An index outside 0..Count-1 throws.
        /// </summary>
        public GedcomLine this[int index]
        {
            get
            {
                return (GedcomLine)this.BaseGet(index);
            }
            set
            {
                this.BaseSet(index, value);
            }
        }
    }

    /// <summary>
    ///     Class for Gendices 
    /// </summary>
    internal class Gendices : NameObjectCollectionBase
    {

        /// <summary>
        /// Mirrors the live key set, as in FamList, so Add can refuse repeats and Remove frees a
        /// key for reuse.
        /// </summary>
        private Hashtable ht = new Hashtable();

        /// <summary>
        /// Returns false and stores nothing when Key repeats an earlier key or is null.
        /// </summary>
        public bool Add(string PageUrl, string Surname, string Fullname, string Birthdate, string BirthPlace, string DeathDate, string DeathPlace, string Key)
        {
            // All seven strings are copied as given, nulls included. Only Key is checked.
            try
            {
                Gendex myGdx = new Gendex();
                myGdx.PageUrl = PageUrl;
                myGdx.Surname = Surname;
                myGdx.Fullname = Fullname;
                myGdx.Birthdate = Birthdate;
                myGdx.BirthPlace = BirthPlace;
                myGdx.DeathDate = DeathDate;
                myGdx.DeathPlace = DeathPlace;
                ht.Add(Key, null);
                this.BaseAdd(Key, myGdx);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            ht.Clear();
            this.BaseClear();
        }

        public void Remove(string key)
        {
            ht.Remove(key);
            this.BaseRemove(key);
        }

        /// <summary>
        /// The key is read before removal because the index shifts once the entry is gone.
        /// </summary>
        public void Remove(int index)
        {
            ht.Remove(this.BaseGetKey(index));
            this.BaseRemoveAt(index);
        }

        /// <summary>
        /// Set writes ht first, so a null key throws before the base changes. A new key becomes
        /// part of the refused set for later Add calls.
        /// </summary>
        public Gendex this[string key]
        {
            get
            {
                return (Gendex)this.BaseGet(key);
            }
            set
            {
                ht[key] = null;
                this.BaseSet(key, value);
            }
        }

        public Gendex this[int index]
        {
            get
            {
                return (Gendex)this.BaseGet(index);
            }
            set
            {
                this.BaseSet(index, value);
            }
        }
        
    }


    /// <summary>
    /// Class for IndiLines 
    /// </summary>
    internal class IndiLines : NameObjectCollectionBase
    {
        /// <summary>
        /// Live key set for the "IL" keys, kept in step by Clear, Remove and the key indexer.
        /// </summary>
        private Hashtable ht = new Hashtable();

        /// <summary>
        /// The key is derived from the line number, so adding the same line number twice returns
        /// false.
        /// </summary>
        public bool Add(string indiID, int lineNumber)
        {
            IndiLine myIndiLine = new IndiLine();
            try
            {
                // Example: line number 42 gives key "IL42" and -3 gives "IL-3". indiID plays no
                // part in the key, so one individual can be stored at many line numbers.
                string Key = "IL" + lineNumber;
                myIndiLine.LineNumber = lineNumber;
                myIndiLine.IndividualID = indiID;
                ht.Add(Key, null);
                this.BaseAdd(Key, myIndiLine);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            ht.Clear();
            this.BaseClear();
        }

        public void Remove(string key)
        {
            ht.Remove(key);
            this.BaseRemove(key);
        }

        public void Remove(int index)
        {
            ht.Remove(this.BaseGetKey(index));
            this.BaseRemoveAt(index);
        }

        /// <summary>
        /// Get returns null for an unknown key. Set registers the key in ht, so Add with a matching
        /// line number then returns false.
        /// </summary>
        public IndiLine this[string key]
        {
            get
            {
                return (IndiLine)this.BaseGet(key);
            }
            set
            {
                ht[key] = null;
                this.BaseSet(key, value);
            }
        }

        public IndiLine this[int index]
        {
            get
            {
                return (IndiLine)this.BaseGet(index);
            }
            set
            {
                this.BaseSet(index, value);
            }
        }
    }

    /// <summary>
    /// Class for TimeLineEntries 
    /// </summary>
    internal class TimeLineEntries : NameObjectCollectionBase
    {


        /// <summary>
        /// Add a TimeLine entry to the TimeLineEntries collection 
        /// </summary>
        public bool Add(int TheYear, DateTime ActualDate, string EventDetails, bool IsAbout, string ColorCode, int EstimateStyle, string Key)
        {
            TimeLine myTLE;
            // This hashtable is new on every call, so it catches only a null key. A repeated key
            // reaches BaseAdd, which does not reject duplicates.
            Hashtable ht = new Hashtable();
            try
            {
                // A fresh TimeLine is built on every call. With repeated keys, the key indexer's
                // get returns the first entry added under that key.
                myTLE = new TimeLine();
                myTLE.TheYear = TheYear;
                myTLE.ActualDate = ActualDate;
                myTLE.EventDetails = EventDetails;
                myTLE.IsAbout = IsAbout;
                myTLE.ColorCode = ColorCode;
                myTLE.EstimateStyle = EstimateStyle;
                ht.Add(Key, null);
                this.BaseAdd(Key, myTLE);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            // Only the base collection exists to empty here.
            this.BaseClear();
        }

        public void Remove(string key)
        {
            // BaseRemove drops every entry that shares the key, so all repeats go in one call.
            this.BaseRemove(key);
        }

        public void Remove(int index)
        {
            this.BaseRemoveAt(index);
        }

        /// <summary>
        /// Get returns null for an unknown key. Set replaces the first entry with that key or adds
        /// one when it is absent.
        /// </summary>
        public TimeLine this[string key]
        {
            get
            {
                return (TimeLine)this.BaseGet(key);
            }
            set
            {
                this.BaseSet(key, value);
            }
        }

        public TimeLine this[int index]
        {
            get
            {
                return (TimeLine)this.BaseGet(index);
            }
            set
            {
                this.BaseSet(index, value);
            }
        }
    }


    /// <summary>
    /// Class for DescendantOutline
    /// </summary>
    internal class DescendantOutline
    {
        /// <summary>
        /// Title and file default to empty strings, so an unset value never reads back as null.
        /// </summary>
        private string _pageTitle = "";
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; }
        }

        private string _pageFile = "";
        public string PageFile
        {
            get { return _pageFile; }
            set { _pageFile = value; }
        }
    }

    /// <summary>
    /// Class for DescendantOutlines 
    /// </summary>
    internal class DescendantOutlines : NameObjectCollectionBase
    {
        /// <summary>
        /// The index resets to 0 after the end is reached, so the enumerator can be used again
        /// without Reset.
        /// </summary>
        private class myEnumerator : System.Collections.IEnumerator
        {
            /// <summary>
            /// The collection the enumerator walks.
            /// </summary>
            private DescendantOutlines parent;
            /// <summary>
            /// Null until the first successful MoveNext. It keeps the last entry after MoveNext
            /// returns false.
            /// </summary>
            private DescendantOutline currObject;
            /// <summary>
            /// Starts at 0, its default value, so a new enumerator begins at the first entry.
            /// </summary>
            private int index;

            public myEnumerator(DescendantOutlines fc)
            {
                parent = fc;
            }

            public bool MoveNext()
            {

                // Count is read on every call, so entries added during a walk are reached and
                // removals end it sooner.
                if (index < parent.Count)
                {
                    // Reads by position through the indexer, so the entries come out in insertion
                    // order.
                    currObject = (DescendantOutline)(parent[index]);
                    index = index + 1;
                    return true;
                }
                index = 0;
                return false;
            }
            public object Current
            {
                get
                {
                    return currObject;
                }
            }

            public void Reset()
            {

            }
        }

        public bool Add(string PageTitle, string PageFile, string Key)
        {
            DescendantOutline myOutline;
            // This hashtable is new on every call, so duplicate keys are not rejected.
            Hashtable ht = new Hashtable();
            try
            {
                // A fresh record is built each call. Title and file are copied as given, nulls
                // included.
                myOutline = new DescendantOutline();
                myOutline.PageTitle = PageTitle;
                myOutline.PageFile = PageFile;
                ht.Add(Key, null);
                this.BaseAdd(Key, myOutline);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            this.BaseClear();
        }

        public void Remove(string key)
        {
            this.BaseRemove(key);
        }

        public void Remove(int index)
        {
            this.BaseRemoveAt(index);
        }

        /// <summary>
        /// With repeated keys, get returns the first entry added under that key. Set replaces that
        /// first entry, or adds one when the key is absent.
        /// </summary>
        public DescendantOutline this[string key]
        {
            get
            {
                return (DescendantOutline)this.BaseGet(key);
            }
            set
            {
                this.BaseSet(key, value);
            }
        }

        /// <summary>
        /// Reads or replaces by position. An index outside 0..Count-1 throws.
        /// </summary>
        public DescendantOutline this[int index]
        {
            get
            {
                return (DescendantOutline)this.BaseGet(index);
            }
            set
            {
                this.BaseSet(index, value);
            }
        }

        /// <summary>
        /// Hides the base GetEnumerator, which yields keys. A foreach over a variable typed
        /// DescendantOutlines binds to this method and yields DescendantOutline objects. Through
        /// IEnumerable or the base type, keys are still yielded.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new myEnumerator(this);
        }
    }


    /// <summary>
    /// Class for Ahnentafels 
    /// </summary>
    internal class Ahnentafels : NameObjectCollectionBase
    {
        /// <summary>
        /// Works like the DescendantOutlines enumerator: it walks by index in insertion order and
        /// restarts from 0 after the end.
        /// </summary>
        private class myEnumerator : System.Collections.IEnumerator
        {
            /// <summary>
            /// The collection the enumerator walks.
            /// </summary>
            private Ahnentafels parent;
            /// <summary>
            /// Null until the first successful MoveNext. It keeps the last entry after the walk
            /// ends.
            /// </summary>
            private Ahnentafel currObject;
            private int index;

            public myEnumerator(Ahnentafels fc)
            {
                parent = fc;
            }

            public bool MoveNext()
            {

                // Count is checked afresh on each call, so the walk follows the collection's size
                // as it stands.
                if (index < parent.Count)
                {
                    currObject = (Ahnentafel)(parent[index]);
                    index = index + 1;
                    return true;
                }
                index = 0;
                return false;
            }
            public object Current
            {
                get
                {
                    return currObject;
                }
            }

            public void Reset()
            {

            }
        }

        public bool Add(string PageTitle, string PageFile, string Key)
        {
            Ahnentafel myAht;
            // This hashtable is new on every call, so duplicate keys reach BaseAdd.
            Hashtable ht = new Hashtable();
            try
            {
                // A fresh Ahnentafel is built each call. Title and file are copied as given.
                myAht = new Ahnentafel();
                myAht.PageTitle = PageTitle;
                myAht.PageFile = PageFile;
                ht.Add(Key, null);
                this.BaseAdd(Key, myAht);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            this.BaseClear();
        }

        public void Remove(string key)
        {
            // BaseRemove drops every entry with that key, so repeated keys go together.
            this.BaseRemove(key);
        }

        public void Remove(int index)
        {
            this.BaseRemoveAt(index);
        }

        /// <summary>
        /// With repeated keys, get returns the first entry added under that key. Set replaces that
        /// entry, or adds one when the key is absent.
        /// </summary>
        public Ahnentafel this[string key]
        {
            get
            {
                return (Ahnentafel)this.BaseGet(key);
            }
            set
            {
                this.BaseSet(key, value);
            }
        }

        public Ahnentafel this[int index]
        {
            get
            {
                return (Ahnentafel)this.BaseGet(index);
            }
            set
            {
                this.BaseSet(index, value);
            }
        }

        /// <summary>
        /// As in DescendantOutlines, foreach over this type yields Ahnentafel objects. Through
        /// IEnumerable or the base type, it yields keys.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new myEnumerator(this);
        }
    }

   /// <summary>
    /// Class for Ahnentafel
    /// </summary>
    internal class Ahnentafel
    {
        /// <summary>
        /// Same title and file pair as DescendantOutline, both defaulting to empty strings.
        /// </summary>
        private string _pageTitle = "";
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; }
        }

        private string _pageFile = "";
        public string PageFile
        {
            get { return _pageFile; }
            set { _pageFile = value; }
        }
    }
}
