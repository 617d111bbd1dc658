// Plain stand-in for the HTML Help Workshop compiler (hhc.exe), a Windows host program that can't be
// had here. It reads the .hhp project named in its argument and writes the compiled file that the
// project names: not a real .chm, but a zip archive of the contents file, the index file and the
// pages listed under [Files]. Exit code 0 on success, 1 on error.
using System;
using System.IO;
using System.IO.Compression;

namespace hhc
{
    static class Program
    {
        static int Main(string[] args)
        {
            try
            {
                string project = args[0].Trim('"');
                string folder = Path.GetDirectoryName(Path.GetFullPath(project));
                string[] lines = File.ReadAllLines(project);
                string compiled = Option(lines, "Compiled file=");
                using (ZipArchive zip = ZipFile.Open(Path.Combine(folder, compiled), ZipArchiveMode.Create))
                {
                    foreach (string file in new[] { Option(lines, "Contents file="), Option(lines, "Index file=") })
                        if (file != null && File.Exists(Path.Combine(folder, file)))
                            zip.CreateEntryFromFile(Path.Combine(folder, file), file);
                    bool inFiles = false;
                    foreach (string raw in lines)
                    {
                        string line = raw.Trim();
                        if (line.StartsWith("["))
                            inFiles = line == "[Files]";
                        else if (inFiles && line.Length > 0)
                            zip.CreateEntryFromFile(line, Path.GetFileName(line.Replace('\\', '/')));
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("hhc: " + ex.Message);
                return 1;
            }
        }

        static string Option(string[] lines, string name)
        {
            foreach (string line in lines)
                if (line.StartsWith(name))
                    return line.Substring(name.Length).Trim();
            return null;
        }
    }
}
