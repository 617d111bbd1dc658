/*
 * Stores Gendex records under caller-supplied keys. It keeps a private Hashtable of the same keys
 * beside the base collection so that a repeated key is refused. Add returns false instead of
 * throwing, and Clear, both Remove overloads and the string-key setter update both stores
 * together.
 */
using System.Collections;
using System.Collections.Specialized;
using UncleGED.Collections;

namespace UGed
{
    /******************************************************************
     * CLASS: GENDICES (plural!) <Gendex>
     * DESC:  A Hashtable of Gendex objects, keyed by Key
     *****************************************************************/
    public class Gendices : NameObjectCollectionBase
    {
        /// <summary>
        /// Holds keys only, with null values, so that Hashtable.Add throws on a repeated or null
        /// key.
        /// </summary>
        Hashtable ht = new Hashtable();

        public Gendices()
        {
        }

        public bool Add(string PageUrl,
                        string Surname,
                        string Fullname,
                        string Birthdate,
                        string BirthPlace,
                        string DeathDate,
                        string DeathPlace,
                        string Key)
        {
            try
            {
                Gendex gi = new Gendex();
                gi.PageUrl = PageUrl;
                gi.Surname = Surname;
                gi.Fullname = Fullname;
                gi.Birthdate = Birthdate;
                gi.BirthPlace = BirthPlace;
                gi.DeathDate = DeathDate;
                gi.DeathPlace = DeathPlace;
                // The key is registered here first, so a duplicate throws before the base
                // collection receives the record, and the catch turns that into false.
                ht.Add(Key, null);
                base.BaseAdd(Key, gi);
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
            // The key is read before BaseRemoveAt, because afterwards the index no longer points
            // at this entry.
            ht.Remove(base.BaseGetKey(index));
            base.BaseRemoveAt(index);
        }

        public Gendex this[string key]
        {
            get { return (Gendex)base.BaseGet(key); }
            set { ht[key] = null; base.BaseSet(key, value); }
        }

        public Gendex this[int index]
        {
            get { return (Gendex)base.BaseGet(index); }
            set { base.BaseSet(index, value); }
        }
    }
}
