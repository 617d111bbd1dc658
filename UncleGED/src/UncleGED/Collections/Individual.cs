using System;

namespace UncleGED.Collections
{	
	/// <summary>
	/// One person record. Every string field starts empty rather than null, so callers can compare
	/// or concatenate without null checks.
	/// </summary>
	public class Individual
	{
		public string Title {
			get { return mvarTitle; }
			set { mvarTitle = value; }
		}

		// Constructor for Individual
		public Individual()
		{
			//clear out all values
			mvarSurname= "";
			mvarForenames= "";
			mvarSex="";
			mvarBirthDateText= "";
			mvarBirthPlace= "";
			mvarBaptismDateText="";
			mvarBaptismPlace="";
			mvarDeathDateText="";
			mvarBurialDateText="";
			mvarDeathPlace="";
			mvarAddress="";
			mvarReferenceNumber="";
			mvarNotes="";
			mvarID="";
			mvarBurialPlace="";
			mvarAliasName="";
			mvarNationality="";
			mvarSuffix="";
			mvarHasOwnFamily= false;
			// Default estimation window runs from 1300 to the year the record was built. An object
			// kept across a new year keeps the old upper bound.
			mvarMinBirthYear= 1300;
			mvarMaxBirthYear= DateTime.Now.Year;
			mvarFamilyID="";
			// new DateTime() is DateTime.MinValue, the value meaning no change date has been read.
			mvarLastChangeDate=new DateTime();
			// Stays false until a name has been taken in, so a caller can tell an empty name from
			// one not yet seen.
			mvarGotName = false;
		}

		public int LineNumber {
			get { return mvarLineNumber; }
			set { mvarLineNumber = value; }
		}

		public bool GotName{
			get { return mvarGotName; }
			set { mvarGotName = value; }
		}

		public string PafUniqueID {
			get		{return mvarPafUniqueID;}
			set		{mvarPafUniqueID = value;}
		}

		// DidEstimate notes whether an estimated birth date was calculated for this individual
		public bool DidEstimate {
			get		{return mvarDidEstimate;}
			set		{mvarDidEstimate = value;}
		}

		// MinBirthYear and MaxBirthYear are used when a birth date is being estimated.
		public int MinBirthYear {
			get		{return mvarMinBirthYear;}
			set		{mvarMinBirthYear = value;}
		}
		public int MaxBirthYear {
			get		{return mvarMaxBirthYear;}
			set		{mvarMaxBirthYear = value;}
		}

		// Stores the families linked to this individual
		public FamList FamList{
			get		{return mvarFamList;}
			set		{mvarFamList = value;}
		}

		// LastChangeDate notes the most recent date that this record was changed.
		public DateTime LastChangeDate{
			get		{return mvarLastChangeDate;}
			set		{mvarLastChangeDate = value;}
		}

		// LinkPage stores the name of the web page to link to for this individual
		public string LinkPage{
			get		{return mvarLinkPage;}
			set		{mvarLinkPage = value;}
		}

		// HasOwnFamily notes whether or not this individual is married
		public bool HasOwnFamily {
			get		{return mvarHasOwnFamily;}
			set		{mvarHasOwnFamily = value;}
		}

		// FamilyID is The ID of the family where this person is known as a <CHILD> record
		public string FamilyID {
			get		{return mvarFamilyID;}
			set		{mvarFamilyID = value;}
		}

		// Sources is a Collection of the sources used for this individual
		public Sources Sources {
			get		{return mvarSources;}
			set		{mvarSources = value;}
		}

		// LifeEvents is a collection of significant life events for this person
		public LifeEvents LifeEvents {
			get		{return mvarLifeEvents;}
			set		{mvarLifeEvents = value;}
		}

		// Suffix is part of an individuals name, ex: Jr., Sr., III, etc
		public string Suffix {
			get		{return mvarSuffix;}
			set		{mvarSuffix = value;}
		}

		// Nationality Values can be groups like European American or specific like Scot or Irish
		public string Nationality {
			get		{return mvarNationality;}
			set		{mvarNationality = value;}
		}

		// AliasName is another name for this person, ex: Maiden Name
		public string AliasName {
			get		{return mvarAliasName;}
			set		{mvarAliasName = value;}
		}

		// BurialPlace is the name of the place where the person was buried
		public string BurialPlace {
			get		{return mvarBurialPlace;}
			set		{mvarBurialPlace = value;}
		}

		// ID is the unique identifier for this person. They usually have the form I0000
		// but the only requirement by GedCom is the they start with the letter I
		// ID numbers do not have to be sequential
		public string ID {
			get		{return mvarID;}
			set		{mvarID = value;}
		} 

		// Notes contains any miscellaneous notations about this person
		public string Notes {
			get		{return mvarNotes;}
			set		{mvarNotes = value;}
		}	

		// ReferenceNumber used to store some type of other ID, such as RRN or AFN
		public string ReferenceNumber {
			get		{return mvarReferenceNumber;}
			set		{mvarReferenceNumber = value;}
		}


		// Address is the present mailing address for the individual
		public string Address {
			get		{return mvarAddress;}
			set		{mvarAddress = value;}
		}

		// DeathPlace is the place where the individual died
		public string DeathPlace {
			get		{return mvarDeathPlace;}
			set		{mvarDeathPlace = value;}
		}

		// BurialDateText is the text version of the date the person was buried
		public string BurialDateText {
			get		{return mvarBurialDateText;}
			set		{mvarBurialDateText = value;}
		}

		// DeathDateText is the text version of the date the person died
		public string DeathDateText {
			get		{return mvarDeathDateText;}
			set		{mvarDeathDateText = value;}
		}

		// BaptismPlace is the place where the individual was baptized
		public string BaptismPlace {
			get		{return mvarBaptismPlace;}
			set		{mvarBaptismPlace = value;}
		}

		// BaptismDateText is the text version of the date the person was baptized
		public string BaptismDateText {
			get		{return mvarBaptismDateText;}
			set		{mvarBaptismDateText = value;}
		}
		
		// BirthPlace is the place where the individual was born
		public string BirthPlace {
			get		{return mvarBirthPlace;}
			set		{mvarBirthPlace = value;}
		}

		// BirthDateText is the text version of the date the person was born
		public string BirthDateText {
			get		{return mvarBirthDateText;}
			set		{mvarBirthDateText = value;}
		}

		// Sex is M or F, depending on if the individual is a male or female
		public string Sex {
			get		{return mvarSex;}
			set		{mvarSex = value;}
		}

		// Forenames is the individual's Christian name or names
		public string Forenames {
			get		{return mvarForenames;}
			set		{mvarForenames = value;}
		}

		// Surname is the individual's Surname / Family Name / Last name
		public string Surname {
			get		{return mvarSurname;}
			set		{mvarSurname = value;}
		}

		// IsPrivate notes if this person can be included in publish-ready reports
		public bool IsPrivate {
			get		{return mvarIsPrivate;}
			set		{mvarIsPrivate = value;}
		}

		// IdNumber is the number part of the ID, with the surrounding characters trimmed off
		public int IdNumber {
			get		{
				Utils.StringFunctions mySF = new Utils.StringFunctions();
				try {
					// Keeps all but the first two characters of the ID, then Left drops the last
					// one, leaving what should be the digits.
					string newID = mySF.Right(mvarID, mySF.Len(mvarID)-2);
					newID = mySF.Left(newID, mySF.Len(newID)-1);
					// int.Parse throws on anything but an optional sign and digits. The catch
					// turns that, and any other failure, into 0, so 0 also means "no number".
					return int.Parse(newID);
				} catch { //ID did not contain a number
					return 0;
				}
			}
		}
				
		private string mvarSurname="";
		private string mvarForenames="";
		private string mvarSex="";
		private string mvarBirthDateText="", mvarBirthPlace="";
		private string mvarBaptismDateText="", mvarBaptismPlace="";
		private string mvarDeathDateText="";
		private string mvarBurialDateText="";
		private string mvarDeathPlace="", mvarAddress="";
		private string mvarReferenceNumber="";
		private string mvarNotes="";
		private string mvarID="";
		private string mvarBurialPlace="";
		private string mvarAliasName="";
		private string mvarNationality="";
		private string mvarSuffix="";

		private LifeEvents mvarLifeEvents = new LifeEvents();
		private Sources mvarSources = new Sources();
		private string mvarFamilyID="";
		private string mvarLinkPage="";

		private FamList mvarFamList = new FamList();

		private string mvarPafUniqueID = "";

		private string mvarTitle="";
		/// <summary>
		/// Fields without an initializer take the type default: false, 0 or DateTime.MinValue.
		/// </summary>
		private bool mvarHasOwnFamily;
		private DateTime mvarLastChangeDate;
		private int mvarMinBirthYear;
		private int mvarMaxBirthYear;
		private bool mvarDidEstimate;
		private int mvarLineNumber;
		private bool mvarGotName;
		private bool mvarIsPrivate;
	}	
}
