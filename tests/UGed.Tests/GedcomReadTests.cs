/*
 * Reads small GEDCOM texts, written with '|' between lines, and checks notes, the recorded source
 * file name and cancellation.
 */
using System.IO;
using Xunit;

namespace UGed.Tests
{
    public class GedcomReadTests
    {
        [Fact]
        public void NotesKeepTheirTextAndContinuations()
        {
            // PAF keeps an individual's note in a note record under the individual's id.
            GedReader gr = Gedcom.Read("1 SOUR PAF|0 @I1@ INDI|1 NOTE Kept the Bi|2 CONC ble.|"
                + "0 @N1@ NOTE Moved to Le|1 CONC eds.");
            // The individual's Notes holds a key into MyNotes, here its own id. CONC joins lines
            // with no space, so "Kept the Bi" plus "ble." gives "Kept the Bible.".
            Assert.Equal("@I1@", gr.MyIndividuals["@I1@"].Notes);
            Assert.Equal("Kept the Bible.", gr.MyNotes["@I1@"].NoteText);
            Assert.Equal("Moved to Leeds.", gr.MyNotes["@N1@"].NoteText);
        }

        [Fact]
        public void ALongFileNameIsTakenFromThePath()
        {
            string dir = Gedcom.NewFolder();
            UGedProject proj = Gedcom.Project(dir);
            File.WriteAllText(Path.Combine(dir, "smithfamily.gedcom"), "0 HEAD\n0 @I1@ INDI\n0 TRLR\n");
            // The path is joined with a backslash. FileSource must still come out as the bare file
            // name with the full long extension.
            string file = dir + "\\smithfamily.gedcom";
            Assert.True(new GedReader(proj, new LocalApplication(), file).ProcessGedComFile(file, true));
            Assert.Equal("smithfamily.gedcom", proj.FileSource);
        }

        [Fact]
        public void ACancelledReadReportsFailure()
        {
            string dir = Gedcom.NewFolder();
            string file = Path.Combine(dir, "test.ged");
            File.WriteAllText(file, "0 HEAD\n0 @I1@ INDI\n0 TRLR\n");
            GedReader gr = new GedReader(Gedcom.Project(dir), new LocalApplication(), file);
            // Cancel is set at the first status message, so the read stops early, returns false
            // and leaves MyIndividuals null.
            gr.StatusMessage += delegate(object sender, StatusMessageArgs e) { gr.Cancel = true; };
            Assert.False(gr.ProcessGedComFile(file, true));
            Assert.Null(gr.MyIndividuals);
        }
    }
}
