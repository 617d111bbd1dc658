using System;
using System.Collections;
using System.Collections.Specialized;

namespace UncleGED.Collections
{
	/// <summary>
	/// Places keyed by a caller-built key. The hashtable makes Add refuse a key already added.
	/// </summary>
	public class Locations: NameObjectCollectionBase
	{
		private Hashtable ht = new Hashtable(); // Extra hashtable to reject duplicate keys

		private class myEnumerator:IEnumerator {
         
         private Locations  parent;
         private Location  currObject;
         private int index;
         
         public myEnumerator(Locations fc) {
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

		public Locations(){}

		// Add a new location to the collection
		public bool Add(string LocationName, string PersonName, LifeEvent.EventTypes EventType, string key) {
			Location NewLocation = new Location();
			try{
				NewLocation.LocationName = LocationName;
				NewLocation.PersonName = PersonName;
				NewLocation.EventType = EventType;
				
				// A duplicate or null key throws here, before BaseAdd, so nothing is stored and
				// Add returns false.
				ht.Add(key, null);
				this.BaseAdd(key, NewLocation);
				return true;
			} catch {
				return false;
			}
		}

		// remove all the keys from the hashtable
		public void DumpHt() {
			ht.Clear();
		}

		// Clear - remove all items from the collection
		public void Clear ()
		{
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

		// Indexer (read/write) for accessing locations by name
		public Location this[String key] {
			get {
				return ((Location)(this.BaseGet(key)));
			}
			set {
				ht[key] = null;
				this.BaseSet(key, value);
			}
		}

		// Indexer (read/write) for accessing locations by index
		public Location this[int index] {
			get {
				return ((Location)(this.BaseGet(index)));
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
