using System;
using System.IO;

namespace ugvbtools
{
    /// <summary>
    /// Folder helpers shared by the tools
    /// </summary>
    public static class VbTools
    {
        /// <summary>The folder of the running program</summary>
        public static string GetAppPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, '\\');
        }

        /// <summary>The user's own data folder</summary>
        public static string GetUserPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
    }
}
