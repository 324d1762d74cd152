/*
 * Opens the preferences dialog from the main window's menu, edits its controls by name and checks
 * where each confirmed value lands. Values go to user settings, the data store's settings, the
 * time-stretch profile manager and SearchNode's static search options. The constructor gives each
 * test a new data store folder, the Default time-stretch profile and reset settings before the
 * form is shown. Dispose undoes the static and persisted values so they don't carry into other
 * tests. WithPreferences runs the menu click and the dialog work through TestFiles.WithDialog, and
 * each callback ends by closing the dialog with OK, Cancel or Close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DravaLia.mTrax;
using DravaLia.mTrax.Data;
using DravaLia.mTrax.Properties;
using DravaLia.mTraxAudio;
using FileSearch;
using Infragistics.Win.UltraWinEditors;
using SpinControls;
using Startup;
using Xunit;

namespace mTrax.Tests
{
    public class PreferencesTests : IDisposable
    {
        /// <summary>
        /// The field initializer builds the form, so it exists before the constructor body swaps in
        /// the data store and profile; it is shown only after that setup.
        /// </summary>
        private readonly frmMain main = new frmMain();

        public PreferencesTests()
        {
            AppStartup.DataStore = new mTraxData(TestFiles.NewFolder());
            TimeStretchProfileManager.Initialize("Default");
            Settings.Default.Reset();
            main.Show();
        }

        public void Dispose()
        {
            main.Close();
            Settings.Default.Reset();
            // SearchNode's options are static, so without this the 20 and true that the first test
            // applies would carry into later tests.
            SearchNode.MaxDepth = 10;
            SearchNode.IncludeHidden = false;
        }

        private void WithPreferences(Action<frmPreferences> act)
        {
            TestFiles.WithDialog(() => main.PreferencesMenuItem.PerformClick(), act);
        }

        [Fact]
        public void AnAppliedChangeReachesItsValueAndShowsAgainOnReopening()
        {
            WithPreferences(dialog =>
            {
                TestFiles.Find<UltraOptionSet>(dialog, "optOverwriteFiles").CheckedIndex = 0;
                TestFiles.Find<ComboBox>(dialog, "cboCulture").SelectedItem = "de-DE";
                // Backups index 2 is stored as 3 kept files, one more than the index.
                TestFiles.Find<ComboBox>(dialog, "cboBackupsKept").SelectedIndex = 2;
                TestFiles.Find<UltraOptionSet>(dialog, "optTimeStretchProfile").SelectedItem = "Speech";
                TestFiles.Find<UltraOptionSet>(dialog, "optIncludeHidden").CheckedIndex = 0;
                // Depth item "20" is the third option, which is why reopening reads CheckedIndex
                // 2.
                TestFiles.Find<UltraOptionSet>(dialog, "optSearchDepth").SelectedItem = "20";
                TestFiles.Find<Button>(dialog, "btnOK").PerformClick();
            });
            Assert.True(Settings.Default.OverwriteFiles);
            Assert.Equal("de-DE", Settings.Default.CurrentCulture);
            Assert.Equal(3, AppStartup.DataStore.Settings.MaxBackupFiles);
            Assert.Equal("Speech", TimeStretchProfileManager.CurrentProfile.Name);
            Assert.Equal("Speech", AppStartup.DataStore.Settings.TimeStretchProfile);
            Assert.True(SearchNode.IncludeHidden);
            Assert.Equal(20, SearchNode.MaxDepth);

            // These are read back on a second opening to check that the dialog loads its controls
            // from the applied values; -1 stays only if the callback never ran.
            int overwrite = -1, depth = -1;
            WithPreferences(dialog =>
            {
                overwrite = TestFiles.Find<UltraOptionSet>(dialog, "optOverwriteFiles").CheckedIndex;
                depth = TestFiles.Find<UltraOptionSet>(dialog, "optSearchDepth").CheckedIndex;
                dialog.Close();
            });
            Assert.Equal(0, overwrite);
            Assert.Equal(2, depth);
        }

        [Fact]
        public void CancelKeepsTheOldValueAndApplyIsEnabledOnlyAfterAChange()
        {
            // Holds Apply's state at opening, after one change, and right after applying.
            bool[] applyEnabled = new bool[3];
            WithPreferences(dialog =>
            {
                Button apply = TestFiles.Find<Button>(dialog, "btnApply");
                applyEnabled[0] = apply.Enabled;
                TestFiles.Find<UltraOptionSet>(dialog, "optIncludeHidden").CheckedIndex = 0;
                applyEnabled[1] = apply.Enabled;
                apply.PerformClick();
                applyEnabled[2] = apply.Enabled;
                // This change comes after Apply and is then cancelled. Only it is dropped;
                // IncludeHidden, already applied, survives the cancel.
                TestFiles.Find<UltraOptionSet>(dialog, "optOverwriteFiles").CheckedIndex = 0;
                TestFiles.Find<Button>(dialog, "btnCancel").PerformClick();
            });
            Assert.Equal(new[] { false, true, false }, applyEnabled);
            Assert.True(SearchNode.IncludeHidden);
            Assert.False(Settings.Default.OverwriteFiles);
        }

        [Fact]
        public void EveryGroupShowsWholeOnItsTab()
        {
            List<string> cut = new List<string>();
            WithPreferences(dialog =>
            {
                // A control whose bounds spill past its tab page's client area is clipped. Its
                // Text is recorded so a failure names the group.
                foreach (TabPage page in TestFiles.Find<TabControl>(dialog, "tabPreferences").TabPages)
                    foreach (Control group in page.Controls)
                        if (!page.ClientRectangle.Contains(group.Bounds)) cut.Add(group.Text);
                dialog.Close();
            });
            Assert.Empty(cut);
        }

        [Fact]
        public void ASpinClickMovesTheComboAndStopsAtItsEnds()
        {
            // The dialog is built without being shown, and spin clicks go straight to
            // SpinButtonHelper.
            using (frmPreferences dialog = new frmPreferences())
            {
                UltraComboEditor backups = TestFiles.Find<UltraComboEditor>(dialog, "cboBackupsKept");
                // Index 9 is the combo's last item. Next from 8 moves to 9, Next again stays at 9,
                // and Previous from 0 stays at 0 instead of wrapping.
                backups.SelectedIndex = 8;
                SpinButtonHelper.OnSpinClick(backups, new SpinButtonClickEventArgs(SpinButtonItem.NextItem));
                Assert.Equal(9, backups.SelectedIndex);
                SpinButtonHelper.OnSpinClick(backups, new SpinButtonClickEventArgs(SpinButtonItem.NextItem));
                Assert.Equal(9, backups.SelectedIndex);
                backups.SelectedIndex = 0;
                SpinButtonHelper.OnSpinClick(backups, new SpinButtonClickEventArgs(SpinButtonItem.PreviousItem));
                Assert.Equal(0, backups.SelectedIndex);
            }
        }
    }
}
