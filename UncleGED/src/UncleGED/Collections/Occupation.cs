/*
 * Holds an occupation title, a person name and an index; Occupations.Add sets only the title and
 * name.
 */
namespace UncleGED.Collections
{
	public class Occupation
	{
		public Occupation()
		{
		}

		public string PersonName{
			get		{return mvarPersonName;}
			set		{mvarPersonName = value;}
		}

		public string OccupationTitle{
			get		{return mvarOccupationTitle;}
			set		{mvarOccupationTitle = value;}
		}

		public int OrigIndex{
			get		{return mvarOrigIndex;}
			set		{mvarOrigIndex = value;}
		}

		/// <summary>
		/// These fields have no initializers, so both strings start as null and OrigIndex starts at
		/// zero.
		/// </summary>
		private string mvarOccupationTitle;
		private string mvarPersonName;	
		private	int mvarOrigIndex;
	}
}
