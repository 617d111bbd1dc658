namespace UncleGED.Collections
{	
	/// <summary>
	/// A source citation. All fields start empty so partly filled sources print without null
	/// checks.
	/// </summary>
	public class Source
	{
		private string mvarID="";
		private string mvarTitle="";
		private string mvarSourceText="";
		private string mvarPublicationInfo="";
		private string mvarAuthor="";
		private string mvarMedia="";
		private string mvarNote="";
		private string mvarPage="";
		private string mvarEventTag="";
		private string mvarAbbreviation="";


		// Constructor for Source
		public Source()
		{
			mvarID="";
			mvarTitle="";
			mvarSourceText="";
			mvarPublicationInfo="";
			mvarAuthor="";
			mvarMedia="";
			mvarNote="";
			mvarPage="";
			mvarEventTag="";
			mvarAbbreviation="";
		}

		// Abbreviation is a short tag word to describe this source.
		// Usually used in reports 
		public string Abbreviation {
			get		{return mvarAbbreviation;}
			set		{mvarAbbreviation = value;}
		}

		// EventTag is the LDS GedCom event tag attached to this source.
		public string EventTag {
			get		{return mvarEventTag;}
			set		{mvarEventTag = value;}
		}

		// Page number for the source (for Citations)
		public string Page {
			get		{return mvarPage;}
			set		{mvarPage = value;}
		}

		/// <summary>
		/// Media, PublicationInfo, SourceText and Title are stored as given, with no escaping.
		/// </summary>
		public string Note {
			get		{return mvarNote;}
			set		{mvarNote = value;}
		}

		public string Media {
			get		{return mvarMedia;}
			set		{mvarMedia = value;}
		}

		// Author is the author of this source
		public string Author {
			get		{return mvarAuthor;}
			set		{mvarAuthor = value;}
		}

		public string PublicationInfo {
			get		{return mvarPublicationInfo;}
			set		{mvarPublicationInfo = value;}
		}

		public string SourceText {
			get		{return mvarSourceText;}
			set		{mvarSourceText = value;}
		}

		public string Title {
			get		{return mvarTitle;}
			set		{mvarTitle = value;}
		}

		// ID is the unique identifier for this source. They usually have the form S0-999
		public string ID {
			get		{return mvarID;}
			set		{mvarID = value;}
		} 

	}	
}
