namespace UGed
{
    /// <summary>
    /// This holds application-level state that is kept separately from any single project.
    /// </summary>
    public class LocalApplication
    {
        private string mvarMostRecentProject = "";

        /// <summary>
        /// The path and name of the last opened project
        /// </summary>
        public string MostRecentProject
        {
            // An empty string means that no project has been opened yet.
            get { return mvarMostRecentProject; }
            set { mvarMostRecentProject = value; }
        }

    }
}
