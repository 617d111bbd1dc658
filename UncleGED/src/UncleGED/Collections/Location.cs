namespace UncleGED.Collections
{	
	/// <summary>
	/// A place name tied to a person and an event type. Locations builds these itself in its Add.
	/// </summary>
	public class Location
	{
		// Constructor for Location
		public Location()
		{
		}

		// LocationName is the full text name-string of the location.
		public string LocationName{
			get		{return mvarLocationName;}
			set		{mvarLocationName = value;}
		}

		// PersonName is the Surname
		public string PersonName{
			get		{return mvarPersonName;}
			set		{mvarPersonName = value;}
		}

		// EventType is the type of life event that took place at this location
		public LifeEvent.EventTypes EventType{
			get		{return mvarEventType;}
			set		{mvarEventType = value;}
		}

		private string mvarLocationName="";
		private string mvarPersonName="";
		private LifeEvent.EventTypes mvarEventType;
	}
}
