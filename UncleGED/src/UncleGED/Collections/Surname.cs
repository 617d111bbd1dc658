namespace UncleGED.Collections
{	
	/// <summary>
	/// One distinct family name, with a count of how often it occurs and the page of its first
	/// occurrence.
	/// </summary>
	public class Surname
	{
		private string mvarFamilyName;
		private string mvarFirstLink;
		private int mvarNumItems;
		
		// Constructor for Surname
		public Surname()
		{
			mvarFamilyName = "";
			mvarFirstLink = "";
			// Starts at 1, so a newly created surname already counts the occurrence that created
			// it.
			mvarNumItems = 1;
		}
		
		public int NumItems
		{
			get		{return mvarNumItems;}
			set		{mvarNumItems = value;}
		}

		// FirstLink is the name of the web page to link to for the first occurrence of this surname
		public string FirstLink{
			get		{return mvarFirstLink;}
			set		{mvarFirstLink = value;}
		}

		// FamilyName is the Surname... miscalled to make the program easier to read
		public string FamilyName {
			get		{return mvarFamilyName;}
			set		{mvarFamilyName = value;}
		}
	}	
}
