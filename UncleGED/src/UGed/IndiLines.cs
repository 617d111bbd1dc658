/*
 * Records which individual ID appears on which line number, one IndiLine per line number. A side
 * Hashtable of keys makes a repeated line number fail, and Add, Clear, Remove and the string-key
 * setter update both stores together.
 */
using System.Collections;
using System.Collections.Specialized;
using UncleGED.Collections;

namespace UGed
{
    /******************************************************************
     * CLASS: INDILINES (plural!) 
     * DESC:  A Hashtable of IndiLine objects, keyed by LineNumber (key)
     *****************************************************************/
    public class IndiLines : NameObjectCollectionBase
    {
        Hashtable ht = new Hashtable();

        public IndiLines()
        {
        }

        public bool Add(string indiID, int lineNumber)
        {
            IndiLine il = new IndiLine();
            try
            {
                string key = "IL" + lineNumber.ToString();
                il.LineNumber = lineNumber;
                il.IndividualID = indiID;
                ht.Add(key, null);
                base.BaseAdd(key, il);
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
            base.BaseClear();
        }

        public void Remove(string key)
        {
            ht.Remove(key);
            base.BaseRemove(key);
        }

        public void Remove(int index)
        {
            // Reads the key at this index before removing it, so the side table drops the same
            // key.
            ht.Remove(base.BaseGetKey(index));
            base.BaseRemoveAt(index);
        }

        public IndiLine this[string key]
        {
            get { return (IndiLine)base.BaseGet(key); }
            set { ht[key] = null; base.BaseSet(key, value); }
        }

        public IndiLine this[int index]
        {
            get { return (IndiLine)base.BaseGet(index); }
            set { base.BaseSet(index, value); }
        }
    }
}
