using System;

namespace UncleGED.Collections
{
	/// <summary>
	/// One dated or placed event in a person's life. Text fields set through CleanHtml are stored
	/// already escaped for HTML output.
	/// </summary>
	public class LifeEvent
	{
		/// <summary>
		/// etUnknown is first, so an event whose type is never set reads as etUnknown.
		/// </summary>
		public enum EventTypes{
			etUnknown,
			etBirth, 
			etBaptism, 
			etDeath, 
			etBurial, 
			etOccupation, 
			etMarriage, 
			etResidence, 
			etImmigration, 
			etMilitary, 
			etDeathOfSpouse, 
			etDivorce, 
			etOther, 
			etNationality, 
			etElected, 
			etExcommunicated, 
			etMission, 
			etBaptismLDS, 
			etBar_Mitzvah, 
			etBat_Mitzvah, 
			etBlessing, 
			etCaste, 
			etCensus, 
			etChristening, 
			etConfirmation, 
			etConfirmationLDS, 
			etCremation, 
			etEducation, 
			etEmigration, 
			etEndowmentLDS, 
			etFirstCommunion, 
			etGraduation, 
			etNaturalization, 
			etOrdination, 
			etProbate, 
			etProperty, 
			etReligion, 
			etRetirement, 
			etSealedToParentsLDS, 
			etSSN, 
			etWill, 
			etChange}
		
		// Constructor for LifeEvent
		public LifeEvent()
		{			
		}

		/// <summary>
		/// Escapes '&amp;', '&lt;', '&gt;' and '"'. Assigning an already escaped value escapes it
		/// again: "A &amp; B" becomes "A &amp;amp; B". A null value throws here.
		/// </summary>
		private string CleanHtml(string data) {
			data = data.Replace("&",                 "&amp;");
			data = data.Replace("<",                 "&lt;");
			data = data.Replace(">",                 "&gt;");
			data = data.Replace("\"",                "&quot;");
			return data;
		}
    
		// EventDescription is the description of the significant event
		public string EventDescription {
			get		{return mvarEventDescription;}
			set		{mvarEventDescription = CleanHtml(value);}
		}

		public string EventNote {
			get		{return mvarEventNote;}
			set		{mvarEventNote = CleanHtml(value);}
		}

		public string EventText {
			get		{return mvarEventText;}
			set		{mvarEventText = CleanHtml(value);}
		}

		// ID is the unique identifier for this event. They usually have the form 2 VALUE
		public string ID {
			// ID and EventDateString are stored as given, with no escaping.
			get		{return mvarID;}
			set		{mvarID = value;}
		} 


		// EventPlace is the place where the significant event took place
		public string EventPlace {
			get		{return mvarEventPlace;}
			set		{mvarEventPlace = CleanHtml(value);}
		}

		// EventDateString is the date string that describes the date of this event
		public string EventDateString {
			get		{return mvarEventDateString;}
			set		{mvarEventDateString = value;}
		}

		// EventType is from the enum type above
		public EventTypes EventType {
			get		{return mvarEventType;}
			set		{mvarEventType = value;}
		}

		private string mvarEventDateString="";
		private string mvarEventPlace="";
		private string mvarID="";
		private string mvarEventText="";
		private string mvarEventNote="";
		private string mvarEventDescription="";
		private EventTypes mvarEventType;
	}	
}
