using System;
using System.Collections;
using System.Collections.Specialized;

namespace UncleGED.Collections
{
	/// <summary>
	/// Families keyed by family ID. The hashtable makes Add refuse an ID already added.
	/// </summary>
	public class Families: NameObjectCollectionBase
	{
		private Hashtable ht = new Hashtable(); // Extra hashtable to reject duplicate keys

		private class myEnumerator:IEnumerator {
         
         private Families  parent;
         private Family  currObject;
         private int index;
         
         public myEnumerator(Families fc) {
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

		public Families(){}

		// Add a new family to the collection
		public bool Add(Family NewFamily) {
			try{
				string key = NewFamily.ID;
				// A duplicate or null ID throws here, before BaseAdd, so nothing is stored and Add
				// returns false.
				ht.Add(key, null);
				this.BaseAdd(key, NewFamily);
				return true;
			} catch {
				return false;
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

		// Indexer (read/write) for accessing families by name
		public Family this[String key] {
			get {
				// A missing key gives null.
				return ((Family)(this.BaseGet(key)));
			}
			set {
				ht[key] = null;
				this.BaseSet(key, value);
			}
		}

		// Indexer (read/write) for accessing families by index
		public Family this[int index] {
			get {
				return ((Family)(this.BaseGet(index)));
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
