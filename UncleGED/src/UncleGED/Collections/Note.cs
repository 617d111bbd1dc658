namespace UncleGED.Collections
{	
	/// <summary>
	/// A free-text note kept under its own ID so records can refer to it.
	/// </summary>
	public class Note
	{
		private string mvarID="";
		private string mvarNoteText="";

		// Constructor for Note
		public Note()
		{
			mvarID="";
			mvarNoteText="";
		}

		// NoteText is the main value of the Note
		public string NoteText {
			get		{return mvarNoteText;}
			set		{mvarNoteText = value;}
		}

		// ID is the unique identifier for this note. They usually have the form R0-999
		public string ID {
			get		{return mvarID;}
			set		{mvarID = value;}
		} 

	}	
}
