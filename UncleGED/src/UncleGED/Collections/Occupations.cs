using System;
using System.Collections;
using System.Collections.Specialized;

namespace UncleGED.Collections
{
	/// <summary>
	/// Occupations keyed by a caller-built key. The hashtable makes Add refuse a key already added.
	/// </summary>
	public class Occupations: NameObjectCollectionBase
	{
		private Hashtable ht = new Hashtable(); // Extra hashtable to reject duplicate keys

		private class myEnumerator:IEnumerator {
         
         private Occupations  parent;
         private Occupation  currObject;
         private int index;
         
         public myEnumerator(Occupations fc) {
            parent=fc;
         }
         
         /// <summary>
         /// Count is checked on each step, and index goes back to 0 at the end so the enumerator
         /// can be reused. Reset does nothing.
         /// </summary>
         public bool MoveNext() {
            // Moves to the next element
            if(index<parent.Count) {
               currObject=parent[index];
               index++;
               return true;
            }
            index=0;
            return false;
         }

         public Object Current {
            get { return currObject; }
         }

         public void Reset() {
         }
      };

		public Occupations(){}

		// Add a new occupation to the collection
		public Occupation Add(string OccupationTitle, string PersonName, string key) {
			Occupation NewOccupation = new Occupation();
			try{
				NewOccupation.OccupationTitle = OccupationTitle;
				NewOccupation.PersonName = PersonName;
				
				// A duplicate or null key throws here, before BaseAdd, so nothing is stored and
				// null is returned.
				ht.Add(key, null);
				this.BaseAdd(key, NewOccupation);
				return NewOccupation;
			} catch {
				return null;
			}
		}

		// Clear - remove all items from the collection
		public void Clear ()
		{
			ht.Clear();
			this.BaseClear();
		}

		// Remove item from collection given the Key
		public void Remove (String key)
		{
			ht.Remove(key);
			this.BaseRemove(key);
		}
     
		// Remove item from collection given the index
		public void Remove (int index)
		{
			ht.Remove(this.BaseGetKey(index));
			this.BaseRemoveAt(index);
		}

		// Indexer (read/write) for accessing occupations by name
		public Occupation this[String key] {
			get {
				return ((Occupation)(this.BaseGet(key)));
			}
			set {
				ht[key] = null;
				this.BaseSet(key, value);
			}
		}

		// Indexer (read/write) for accessing occupations by index
		public Occupation this[int index] {
			get {
				return ((Occupation)(this.BaseGet(index)));
			}
			set {
				this.BaseSet(index, value);
			}
		}
		
		// GetEnumerator
		public IEnumerator GetEnumerator() {
			return new myEnumerator(this);
		}
	}
}
