/*
 * Pairs a person ID with ancestor and generation numbers; the Ancestors collection keys entries by
 * PersonId and rejects duplicates.
 */
namespace UncleGED.Collections
{
	public class Ancestor
	{
		private string _personId;
		private int _ancestorNumber;
		private int _generationNumber;

		public string PersonId
		{
			get{return _personId;}
			set{_personId = value;}
		}

		public int AncestorNumber
		{
			get{return _ancestorNumber;}
			set{_ancestorNumber = value;}
		}

		public int GenerationNumber
		{
			get{return _generationNumber;}
			set{_generationNumber = value;}
		}
	}
}
