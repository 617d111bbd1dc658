using System;
using System.Collections;
using System.Collections.Specialized;

namespace UncleGED.Collections
{
	/// <summary>
	/// Ancestors keyed by PersonId, so a person is held only once whatever the number of paths to
	/// them.
	/// </summary>
	public class Ancestors: NameObjectCollectionBase
	{
		private Hashtable ht = new Hashtable(); // Extra hashtable to reject duplicate keys

		private class myEnumerator:IEnumerator {
         
         private Ancestors  parent;
         private Ancestor  currObject;
         private int index;
         
         public myEnumerator(Ancestors fc) {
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

		public Ancestors(){}

		// Add a new ancestor to the collection
		public bool Add(Ancestor NewAncestor) {
			try{
				string key = NewAncestor.PersonId;
				// A repeated or null PersonId throws here, before BaseAdd, so the entry is not
				// stored and Add returns false.
				ht.Add(key, null);
				this.BaseAdd(key, NewAncestor);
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

		// Indexer (read/write) for accessing ancestors by name
		public Ancestor this[String key] {
			get {
				return ((Ancestor)(this.BaseGet(key)));
			}
			set {
				ht[key] = null;
				this.BaseSet(key, value);
			}
		}

		// Indexer (read/write) for accessing ancestors by index
		public Ancestor this[int index] {
			get {
				return ((Ancestor)(this.BaseGet(index)));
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
