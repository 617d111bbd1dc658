/*
 * Round-trips project and settings files through ConfigReader. A saved file reads back the same
 * values, page text is kept verbatim, an unreadable project yields defaults without being
 * overwritten, and a missing file is created holding defaults.
 */
using System.IO;
using Xunit;

namespace UGed.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ProjectFileKeepsSettingsAndPageTexts()
        {
            string file = Path.Combine(Gedcom.NewFolder(), "p.ugproj");
            UGedProject proj = new UGedProject();
            proj.ProjectName = "Smiths";
            proj.PageStyle = 1;
            proj.MainPageText = new CDATA("<b>Welcome</b> & more");
            ConfigReader.SaveProject(file, proj);

            // MainPageText goes into a CDATA section, so the markup and the ampersand are stored
            // unescaped and read back identical.
            Assert.Contains("<![CDATA[<b>Welcome</b> & more]]>", File.ReadAllText(file));
            UGedProject read = ConfigReader.LoadProject(file);
            Assert.Equal("Smiths", read.ProjectName);
            Assert.Equal(1, read.PageStyle);
            Assert.Equal("<b>Welcome</b> & more", read.MainPageText.Text);
        }

        [Fact]
        public void UnreadableProjectGivesDefaultsAndIsKept()
        {
            string file = Path.Combine(Gedcom.NewFolder(), "p.ugproj");
            File.WriteAllText(file, "not a project");

            // The defaults are returned, but the bad file is left as it was.
            Assert.Equal("New Uncle GED Project", ConfigReader.LoadProject(file).ProjectName);
            Assert.Equal("not a project", File.ReadAllText(file));

            // Once the file is gone, loading writes a fresh project file with the default name.
            File.Delete(file);
            ConfigReader.LoadProject(file);
            Assert.Contains("<ProjectName>New Uncle GED Project</ProjectName>", File.ReadAllText(file));
        }

        [Fact]
        public void SettingsFileKeepsTheLastProjectAndIsMadeWhenMissing()
        {
            string dir = Gedcom.NewFolder();
            LocalApplication settings = new LocalApplication();
            settings.MostRecentProject = "smiths.ugproj";
            ConfigReader.SaveSettings(Path.Combine(dir, "projects.cfg"), settings);
            Assert.Equal("smiths.ugproj", ConfigReader.LoadSettings(Path.Combine(dir, "projects.cfg")).MostRecentProject);

            // A settings file that does not exist gives an empty MostRecentProject and is created
            // on disk.
            Assert.Equal("", ConfigReader.LoadSettings(Path.Combine(dir, "new.cfg")).MostRecentProject);
            Assert.True(File.Exists(Path.Combine(dir, "new.cfg")));
        }
    }
}
