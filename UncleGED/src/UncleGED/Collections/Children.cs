using System;
using System.Collections;
using System.Collections.Specialized;

namespace UncleGED.Collections
{
	/// <summary>
	/// Children of families, keyed by FamilyID followed by ChildID. The hashtable makes Add refuse
	/// a key already added, which the base collection alone would accept.
	/// </summary>
	public class Children: NameObjectCollectionBase
	{
		private Hashtable ht = new Hashtable(); // Extra hashtable to reject duplicate keys

		private class myEnumerator:IEnumerator {
         
         private Children  parent;
         private Child  currObject;
         private int index;
         
         public myEnumerator(Children fc) {
            parent=fc;
         }
         
         /// <summary>
         /// index is re-read against Count on every step, so removing items during a walk shifts
         /// what is visited.
         /// </summary>
         public bool MoveNext() {
            // Moves to the next element
            if(index<parent.Count) {
               currObject=parent[index];
               index++;
               return true;
            }
            // Rewinds at the end, so the same enumerator can be walked again. Reset does nothing.
            index=0;
            return false;
         }

         public Object Current {
            // Holds null before the first MoveNext, and still holds the last item after the walk
            // ends.
            get { return currObject; }
         }

         public void Reset() {
         }
      };

		public Children(){}

		// Add a new child to the collection
		public bool Add(Child NewChild) {
			// Make a key from the FamilyID + ChildID
			try{
				string key = NewChild.FamilyID + NewChild.ChildID;
				// Hashtable throws on a duplicate or null key before BaseAdd runs. A refused child
				// is never half added, and the call returns false.
				ht.Add(key, null);
				this.BaseAdd(key, NewChild);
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

		// Indexer (read/write) for accessing children by name
		public Child this[String key] {
			get {
				// A key that is not present gives null, not an exception.
				return ((Child)(this.BaseGet(key)));
			}
			set {
				ht[key] = null;
				this.BaseSet(key, value);
			}
		}

		// Indexer (read/write) for accessing children by index
		public Child this[int index] {
			get {
				return ((Child)(this.BaseGet(index)));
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
