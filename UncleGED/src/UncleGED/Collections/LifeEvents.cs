using System;
using System.Collections;
using System.Collections.Specialized;

namespace UncleGED.Collections
{
	/// <summary>
	/// Life events keyed by event ID. The hashtable makes Add refuse an ID already added.
	/// </summary>
	public class LifeEvents: NameObjectCollectionBase
	{
		private Hashtable ht = new Hashtable(); // Extra hashtable to reject duplicate keys

		private class myEnumerator:IEnumerator {
         
         private LifeEvents  parent;
         private LifeEvent  currObject;
         private int index;
         
         public myEnumerator(LifeEvents fc) {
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

		public LifeEvents(){}

		// Add a new event to the collection
		public bool Add(LifeEvent NewEvent) {
			try{
				string key = NewEvent.ID;
				// A duplicate or null ID throws here, before BaseAdd, so the event is not stored
				// and Add returns false.
				ht.Add(key, null);
				this.BaseAdd(key, NewEvent);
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

		// Indexer (read/write) for accessing by name
		public LifeEvent this[String key] {
			get {
				return ((LifeEvent)(this.BaseGet(key)));
			}
			set {
				ht[key] = null;
				this.BaseSet(key, value);
			}
		}

		// Indexer (read/write) for accessing by index
		public LifeEvent this[int index] {
			get {
				return ((LifeEvent)(this.BaseGet(index)));
			}
			set {
				this.BaseSet(index, value);
			}
		}
		
		// GetEnumerator
		public IEnumerator GetEnumerator() {
			return new myEnumerator(this);
		}
		

		/// <summary>
		/// Counts every event except those whose EventText is exactly "!". For example, 5 events
		/// with 2 marked "!" gives 3. Empty or null text is still counted.
		/// </summary>
		public int IncludedCount{
			get
			{
			int count=0;
			for(int i=0; i<Count; i++){
				LifeEvent myLifeEvent = (LifeEvent)BaseGet(i);
				if(myLifeEvent.EventText != "!") {count++;}
			}
			return count;}
			
		}
	}
}
