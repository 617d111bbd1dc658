/*
 * Holds TimeLine events under string keys in the base collection. Add builds each event from a
 * year, a date, details, an about flag, a color code and an estimate style. Unlike the other two
 * collections, it keeps no shared key table, so Clear, Remove and the indexers act on the base
 * collection alone.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using UncleGED.Collections;

namespace UGed
{
    /****************************************
     * CLASS: TimeLineEntries
     * DESC:  A Hashtable of TimeLine objects
     ***************************************/
    public class TimeLineEntries : NameObjectCollectionBase
    { 
        public bool Add(int TheYear, 
                        DateTime ActualDate, 
                        string EventDetails,
                        bool IsAbout,
                        string ColorCode,
                        int EstimateStyle,
                        string Key)
        {
            try
            {
                TimeLine tl = new TimeLine();
                tl.TheYear = TheYear;
                tl.ActualDate = ActualDate;
                tl.EventDetails = EventDetails;
                tl.IsAbout = IsAbout;
                tl.ColorCode = ColorCode;
                tl.EstimateStyle = EstimateStyle;
                // A new table is made on each call and holds only this key, so its Add throws only
                // for a null Key, which the catch reports as false.
                Hashtable ht = new Hashtable();
                ht.Add(Key, null);
                base.BaseAdd(Key, tl);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            base.BaseClear();
        }

        public void Remove(string key)
        {
            base.BaseRemove(key);
        }

        public void Remove(int index)
        {
            base.BaseRemoveAt(index);
        }

        public TimeLine this[string key]
        {
            get { return (TimeLine)base.BaseGet(key); }
            set { base.BaseSet(key, value); }
        }

        public TimeLine this[int index]
        {
            get { return (TimeLine)base.BaseGet(index); }
            set { base.BaseSet(index, value); }
        }
    }
}
