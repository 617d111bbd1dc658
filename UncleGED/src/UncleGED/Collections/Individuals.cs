using System;
using System.Collections;
using System.Collections.Specialized;

namespace UncleGED.Collections
{
	/// <summary>
	/// Individuals keyed by person ID. The hashtable makes Add refuse an ID already added.
	/// </summary>
	public class Individuals: NameObjectCollectionBase
	{
		private Hashtable ht = new Hashtable(); // Extra hashtable to reject duplicate keys

		private class myEnumerator:IEnumerator {
         
         private Individuals  parent;
         private Individual  currObject;
         private int index;
         
         public myEnumerator(Individuals fc) {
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

		public Individuals(){}

		// Add a new individual to the collection
		public bool Add(Individual NewIndividual) {
			try{
				string key = NewIndividual.ID;
				// A duplicate or null ID throws here, before BaseAdd, so the person is not stored
				// and Add returns false.
				ht.Add(key, null);
				this.BaseAdd(key, NewIndividual);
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

		// Indexer (read/write) for accessing individuals by name
		public Individual this[String key] {
			get {
				// A missing ID gives null.
				return ((Individual)(this.BaseGet(key)));
			}
			set {
				ht[key] = null;
				this.BaseSet(key, value);
			}
		}

		// Indexer (read/write) for accessing individuals by index
		public Individual this[int index] {
			get {
				return ((Individual)(this.BaseGet(index)));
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
