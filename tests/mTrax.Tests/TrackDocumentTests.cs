/*
 * Works the track list document: opening it from the main menu, adding audio files, editing
 * titles, playing from the grid and moving through tracks with the skip button. Each test builds
 * its own folder and data store first and only then the main form, so the form and every document
 * opened from it work on that store. Dispose closes the form and clears OverwriteFiles, which one
 * test turns on. Helpers write tone files with a title tag, read a file's title back, and call a
 * control's non-public handler by reflection to fire a grid or button double-click without user
 * input.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DravaLia.mTrax;
using DravaLia.mTrax.Data;
using DravaLia.mTrax.Properties;
using DravaLia.mTraxAudio;
using Startup;
using Xunit;

namespace mTrax.Tests
{
    public class TrackDocumentTests : IDisposable
    {
        private readonly string folder = TestFiles.NewFolder();
        private readonly frmMain main;

        public TrackDocumentTests()
        {
            AppStartup.DataStore = new mTraxData(folder);
            // The store is set first, so frmMain is built while this folder's store is current.
            main = new frmMain();
            main.Show();
        }

        public void Dispose()
        {
            main.Close();
            Settings.Default.OverwriteFiles = false;
        }

        private frmTrackDocument OpenDocument()
        {
            // The menu click opens a new MDI child, and the newest one is last in MdiChildren.
            main.TracksMenuItem.PerformClick();
            return (frmTrackDocument)main.MdiChildren.Last();
        }

        private string TaggedWav(string name, string title, double seconds = 1)
        {
            string file = TestFiles.WriteWav(folder + name, seconds);
            AudioTag tag = new AudioTag();
            // Write takes no path, so Read first selects the file that Write writes back to.
            tag.Read(file);
            tag.Title = title;
            tag.Write();
            return file;
        }

        private static string TitleOf(string file)
        {
            AudioTag tag = new AudioTag();
            tag.Read(file);
            return tag.Title;
        }

        private static void Invoke(object target, string method, params object[] args)
        {
            // Only non-public instance methods are searched. If no method has that name, GetMethod
            // returns null and the call throws NullReferenceException.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void AddingFilesFillsTheirRowsFromTheirTagsAndRefusesOneThatIsNotAudio()
        {
            frmTrackDocument document = OpenDocument();
            // The new document must fit inside the MDI client area.
            Assert.True(main.Controls.OfType<MdiClient>().Single().ClientRectangle.Contains(document.Bounds));
            ToolStripItem count = ((StatusStrip)document.Controls.Find("ultraStatusBar1", false)[0]).Items["CountPanel"];
            document.AddTracks(new[] { TaggedWav("a.wav", "First song"), TestFiles.WriteWav(folder + "plain.wav", 1) });
            mTraxData.TracksRow row = AppStartup.DataStore.Tracks[0];
            Assert.Equal("First song", row["Title"]);
            Assert.Equal(folder + "a.wav", row.FilePath);
            // A file with no tags still gets a row, with Artist as an empty string, not null.
            Assert.Equal("", AppStartup.DataStore.Tracks[1]["Artist"]);
            Assert.Equal("2 tracks", count.Text);

            File.WriteAllText(folder + "bad.mp3", "not audio");
            // A non-audio file adds no row. The status text keeps the count and appends the error,
            // which starts with MPEG.
            document.AddTracks(new[] { folder + "bad.mp3" });
            Assert.Equal(2, AppStartup.DataStore.Tracks.Rows.Count);
            Assert.StartsWith("2 tracks. MPEG", count.Text);
        }

        [Fact]
        public void AnEditedTagReachesTheFileOnClosingOnlyWhenOverwriteFilesIsSet()
        {
            string file = TaggedWav("a.wav", "Old");
            Settings.Default.OverwriteFiles = false;
            frmTrackDocument document = OpenDocument();
            document.AddTracks(new[] { file });
            // With OverwriteFiles off, closing leaves the file's tag as it was.
            AppStartup.DataStore.Tracks[0]["Title"] = "Kept out";
            document.Close();
            Assert.Equal("Old", TitleOf(file));

            Settings.Default.OverwriteFiles = true;
            document = OpenDocument();
            // With OverwriteFiles on, the same row is edited and the document closed. That writes
            // New into the file, and a new mTraxData over the folder shows it was saved to disk
            // too.
            AppStartup.DataStore.Tracks[0]["Title"] = "New";
            document.Close();
            Assert.Equal("New", TitleOf(file));
            Assert.Equal("New", new mTraxData(folder).Tracks[0]["Title"]);
        }

        [Fact]
        public void DoubleClickingARowPlaysIt()
        {
            frmTrackDocument document = OpenDocument();
            document.AddTracks(new[] { TaggedWav("a.wav", "A"), TaggedWav("b.wav", "B") });
            Control grid = document.Controls.Find("ultraGrid1", false)[0];
            // Column 0, row 1 is the second file added, so b.wav loads and starts playing.
            Invoke(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 1));
            Assert.Equal(folder + "b.wav", main.Player.FileName);
            Assert.Equal(AudioStatusType.Playing, main.Player.Status);
        }

        [Fact]
        public void TrackEndAndSkipMoveToTheNextCheckedTrackThatIsThere()
        {
            frmTrackDocument document = OpenDocument();
            document.AddTracks(new[] { TaggedWav("a.wav", "A", 0.3), TaggedWav("b.wav", "B"), TaggedWav("c.wav", "C"), TaggedWav("d.wav", "D"), TaggedWav("e.wav", "E") });
            // b.wav is deleted after being added and the document is reopened, so its row remains
            // while the file is gone. Index 2, c.wav in the order added, is then unchecked.
            File.Delete(folder + "b.wav");
            document.Close();
            document = OpenDocument();
            CheckedListBox list = (CheckedListBox)document.Controls.Find("checkedListBox1", false)[0];
            list.SetItemChecked(2, false);

            Control grid = document.Controls.Find("ultraGrid1", false)[0];
            // Playing a.wav (0.3 s): at its end b is missing and c unchecked, so playback moves on
            // to d. Skip then goes to e, one double-click steps back to d, and another steps back
            // past c and b to a.
            Invoke(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 0));
            Assert.True(AudioTests.Pump(() => main.Player.FileName == folder + "d.wav"));

            main.Navigation.uxSkipButton.PerformClick();
            Assert.Equal(folder + "e.wav", main.Player.FileName);
            Invoke(main.Navigation.uxSkipButton, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal(folder + "d.wav", main.Player.FileName);
            Invoke(main.Navigation.uxSkipButton, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal(folder + "a.wav", main.Player.FileName);
        }
    }
}
