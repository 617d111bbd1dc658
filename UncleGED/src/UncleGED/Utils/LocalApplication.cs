/*
 * Keeps two plain in-memory values: a most-recent-project string that starts empty, and a flag for
 * whether default files were copied, which starts false.
 */
namespace UncleGED.Utils
{	
	public class LocalApplication
	{
		private bool _DidCopyDefaultFiles;

		public LocalApplication()
		{}

		public string MostRecentProject {
			get { return mvarMostRecentProject; }
			set { mvarMostRecentProject = value; }
		}

		public bool DidCopyDefaultFiles
		{
			get
			{
				return _DidCopyDefaultFiles;
			}
			set
			{
				_DidCopyDefaultFiles = value;
			}
		}
		private string mvarMostRecentProject="";
	}
}
