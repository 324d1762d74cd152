/*
 * Tests the search for library folders. Most tests build a tree of empty .wav and .txt files under
 * a new folder, search it with SearchNode for .wav, and read the resulting table of folder paths
 * and file counts. SearchNode's MaxDepth, IncludeHidden and SearchCompleted are static and shared
 * by all tests, so Dispose puts the first two back to 10 and false. The last two tests drive the
 * search dialog opened from the main window and check what reaches the settings and what happens
 * after the dialog closes.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DravaLia.mTrax;
using DravaLia.mTrax.Properties;
using FileSearch;
using Xunit;

namespace mTrax.Tests
{
    public class LibrarySearchTests : IDisposable
    {
        private readonly string folder = TestFiles.NewFolder();

        public void Dispose()
        {
            SearchNode.MaxDepth = 10;
            SearchNode.IncludeHidden = false;
        }

        // Makes count .wav files and others other files in the folder below the test's folder.
        private string MakeFolder(string relative, int count, int others)
        {
            string path = Path.Combine(folder, relative);
            Directory.CreateDirectory(path);
            // Empty files are still counted.
            for (int i = 0; i < count; i++) File.WriteAllText(Path.Combine(path, i + ".wav"), "");
            for (int i = 0; i < others; i++) File.WriteAllText(Path.Combine(path, i + ".txt"), "");
            return path;
        }

        private DataTable Search()
        {
            // The test folder's path ends in a slash, as the concatenations elsewhere show; the
            // slash is trimmed off the search root.
            SearchNode root = SearchNode.FromPath(folder.TrimEnd('/'));
            root.AddPattern(".wav");
            root.StartSearch();
            return root.GetResultTable();
        }

        private static string[] Paths(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => (string)row["Path"]).ToArray();
        }

        [Fact]
        public void FindsAndRanksTheFoldersWithEnoughAudioFiles()
        {
            string big = MakeFolder("music/big", 10, 0);
            string small = MakeFolder("music/small", 2, 1);
            MakeFolder("documents", 1, 9);
            bool completed = false;
            EventHandler handler = delegate { completed = true; };
            SearchNode.SearchCompleted += handler;
            DataTable results = Search();
            SearchNode.SearchCompleted -= handler;
            // StartSearch has already raised SearchCompleted by the time it returns, so this holds
            // without waiting.
            Assert.True(completed);
            // documents, with 1 .wav among 10 files, is not listed. big, with 10 .wav files, comes
            // before small, with 2.
            Assert.Equal(new[] { big, small }, Paths(results));
            Assert.Equal(10, results.Rows[0]["AudioFiles"]);
            // Files counts every file: small's 2 .wav files plus its 1 .txt.
            Assert.Equal(3, results.Rows[1]["Files"]);
        }

        [Fact]
        public void HonoursMaxDepthAndIncludeHiddenAndPassesOverLinks()
        {
            string deep = MakeFolder("a/b/c", 3, 0);
            string hidden = MakeFolder(".hidden", 3, 0);
            // Makes a symbolic link to the deep folder with the Unix ln tool; deep must still be
            // listed only once.
            Process.Start("ln", "-s " + deep + " " + folder + "link").WaitForExit();
            SearchNode.MaxDepth = 2;
            // deep lies three levels down at a/b/c, so a MaxDepth of 2 finds nothing and 3 finds
            // it.
            Assert.Empty(Search().Rows);
            SearchNode.MaxDepth = 3;
            Assert.Equal(new[] { deep }, Paths(Search()));
            SearchNode.IncludeHidden = true;
            // Sorting by length fixes the order: folder + "a/b/c" is 2 characters shorter than
            // folder + ".hidden".
            Assert.Equal(new[] { deep, hidden }, Paths(Search()).OrderBy(p => p.Length).ToArray());
        }

        [Fact]
        public void ASecondSearchGivesOnlyItsOwnResults()
        {
            string first = MakeFolder("first", 3, 0);
            Assert.Equal(new[] { first }, Paths(Search()));
            Directory.Delete(first, true);
            string second = MakeFolder("second", 3, 0);
            // Nothing from the first search, whose folder is now gone, shows up in the second.
            Assert.Equal(new[] { second }, Paths(Search()));
        }

        // Opens the search dialog from the main window's File menu and checks the root drive.
        private static void WithSearchDialog(Action<frmFindLibraryFolders, StatusStrip> act)
        {
            frmMain main = new frmMain();
            main.Show();
            TestFiles.WithDialog<frmFindLibraryFolders>(() => main.FindLibraryMenuItem.PerformClick(), dialog =>
            {
                CheckedListBox drives = TestFiles.Find<CheckedListBox>(dialog, "checkedListBox1");
                drives.SetItemChecked(drives.Items.IndexOf(drives.Items.Cast<string>().First(d => d.StartsWith("/ "))), true);
                act(dialog, TestFiles.Find<StatusStrip>(dialog, "ultraStatusBar1"));
            });
            main.Close();
        }

        [Fact]
        public void TheDialogListsTheDrivesAndItsOkResultReachesLibraryPath()
        {
            // A library folder at the top of the root drive, found with a shallow search.
            string library = "/mTraxTests_" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(library);
            File.WriteAllText(Path.Combine(library, "song.wav"), "");
            SearchNode.MaxDepth = 1;
            int listed = -1;
            WithSearchDialog((dialog, bar) =>
            {
                DataGridView grid = TestFiles.Find<DataGridView>(dialog, "ultraGrid1");
                listed = TestFiles.Find<CheckedListBox>(dialog, "checkedListBox1").Items.Count;
                bar.Items["SearchButton"].PerformClick();
                // Waits for the dialog's ResultsTable; if it never comes, First on the next line
                // throws and fails the test.
                AudioTests.Pump(() => dialog.ResultsTable != null);
                // Selects the library's row so that OK takes its path.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Path"].Value == library).Cells[0];
                bar.Items["OkButton"].PerformClick();
            });
            Directory.Delete(library, true);
            // The dialog listed one entry per drive that SearchNode reports.
            Assert.Equal(SearchNode.GetDrives().Count, listed);
            Assert.Equal(library, Settings.Default.LibraryPath);
        }

        [Fact]
        public void ASearchKeepsSearchDisabledAndEndsHarmlesslyAfterItsDialogCloses()
        {
            // A depth of 5 over the root drive gives a search that is still running when Cancel
            // closes the dialog.
            SearchNode.MaxDepth = 5;
            bool searchEnabled = true, completed = false;
            // Called after the dialog's own handler, so only when that one does not throw.
            EventHandler handler = delegate { completed = true; };
            WithSearchDialog((dialog, bar) =>
            {
                bar.Items["SearchButton"].PerformClick();
                SearchNode.SearchCompleted += handler;
                // Changing tabs while searching must not re-enable Search; its state is read right
                // after.
                TestFiles.Find<TabControl>(dialog, "ultraTabControl1").SelectedIndex = 0;
                searchEnabled = bar.Items["SearchButton"].Enabled;
                bar.Items["CancelButton"].PerformClick();
            });
            Assert.True(AudioTests.Pump(() => completed));
            SearchNode.SearchCompleted -= handler;
            Assert.False(searchEnabled);
        }
    }
}
