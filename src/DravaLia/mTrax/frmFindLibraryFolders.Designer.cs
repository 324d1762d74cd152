using System;
using System.IO;
using Microsoft.Win32;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using DravaLia.mTrax.Data;
using FileSearch;

namespace DravaLia.mTrax
{
    public class frmFindLibraryFolders : System.Windows.Forms.Form
    {
        internal System.Data.DataTable ResultsTable;
        private List<string> audioFilesExtensions;
        private FileSearch.SearchNode searchRoot;
        private Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1;
        private List<DriveInfo> drives;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar2;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private System.Windows.Forms.ProgressBar progressBarUpdates;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private System.Windows.Forms.Timer progressTimer;
        // Shows a search's results; the dialog stops listening when it closes.
        private EventHandler searchCompleted;

        /// <summary>
        /// The path of the result row the user picked, or null.
        /// </summary>
        internal string SelectedFolder
        {
            get { return ultraGrid1.CurrentRow == null ? null : (string)ultraGrid1.CurrentRow.Cells["Path"].Value; }
        }

        #region C'tor

        internal frmFindLibraryFolders(List<string> audioFilesExtensions)
        {
            InitializeComponent();

            this.audioFilesExtensions = audioFilesExtensions;
        }

        #endregion

        #region Form Load routines

        private void frmFindLibraryFolders_Load(object sender, EventArgs e)
        {
            drives = SearchNode.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                checkedListBox1.Items.Add(drive.Name + "  (" + drive.DriveFormat + ", " + drive.AvailableFreeSpace / (1 << 30) + " GB free)");
            }
        }

        private void frmFindLibraryFolders_Shown(object sender, EventArgs e)
        {
            ultraTabControl1_ActiveTabChanged(ultraTabControl1, null);
            ultraStatusBar1.Items["StatusPanel"].Text = "Check the drives to search.";
        }

        private void ultraStatusBar1_ButtonClick(object sender, Infragistics.Win.UltraWinStatusBar.PanelEventArgs e)
        {
            switch (e.Panel.Name)
            {
                case "SearchButton":
                    if (!HasSelectedDrives())
                    {
                        ultraStatusBar1.Items["StatusPanel"].Text = "Check a drive first.";
                        return;
                    }
                    ultraTabControl1.SelectedTab = ultraTabPageControl2;
                    GatherLibraryFolders();
                    break;
                case "OkButton":
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    break;
                case "CancelButton":
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    break;
            }
        }

        private bool HasSelectedDrives()
        {
            return checkedListBox1.CheckedIndices.Count > 0;
        }

        private void GatherLibraryFolders()
        {
            List<DriveInfo> selected = new List<DriveInfo>();
            foreach (int index in checkedListBox1.CheckedIndices)
            {
                selected.Add(drives[index]);
            }
            searchRoot = new SearchNode(audioFilesExtensions, selected);
            ultraLabel1.Text = "";
            ultraLabel2.Text = "";
            searchCompleted = delegate
            {
                SearchNode.SearchCompleted -= searchCompleted;
                BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
                {
                    progressTimer.Stop();
                    ResultsTable = searchRoot.GetResultTable();
                    ultraGrid1.DataSource = ResultsTable;
                    ultraStatusBar3.Items["CountPanel"].Text = ResultsTable.Rows.Count + " library folders found";
                    ultraTabControl1.SelectedTab = ultraTabPageControl3;
                });
            };
            SearchNode.SearchCompleted += searchCompleted;
            progressBarUpdates.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressTimer.Start();
            Thread thread = new Thread(searchRoot.StartSearch);
            thread.IsBackground = true;
            thread.Start();
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (checkedListBox1.SelectedIndex >= 0)
            {
                DriveInfo drive = drives[checkedListBox1.SelectedIndex];
                ultraStatusBar1.Items["StatusPanel"].Text = drive.Name + ": " + drive.TotalSize / (1 << 30) + " GB";
            }
        }

        private void UpdateProgress()
        {
            SearchNode current = searchRoot.NextNode();
            if (current != null)
            {
                ultraLabel1.Text = current.Path();
                ultraLabel2.Text = (current.Index() + 1) + " folders searched";
            }
        }

        private void ultraTabControl1_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
        {
            // The progress timer runs while a search does.
            ultraStatusBar1.Items["SearchButton"].Enabled = ultraTabControl1.SelectedTab == ultraTabPageControl1 && !progressTimer.Enabled;
            ultraStatusBar1.Items["OkButton"].Enabled = ultraTabControl1.SelectedTab == ultraTabPageControl3;
        }

        private void frmFindLibraryFolders_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            System.Windows.Forms.Help.ShowPopup(this, "Check the drives to search and press Search. The results list the folders whose files are mostly audio, best first; pick one and press OK to make it the library folder.", e.MousePos);
            e.Handled = true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            progressBarUpdates = new System.Windows.Forms.ProgressBar();
            ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ultraStatusBar1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            ultraStatusBar2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            ultraStatusBar3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            progressTimer = new System.Windows.Forms.Timer(components);
            SuspendLayout();

            ultraTabPageControl1.Text = "Drives";
            ultraTabPageControl1.Controls.Add(checkedListBox1);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            checkedListBox1.CheckOnClick = true;
            checkedListBox1.SelectedIndexChanged += new EventHandler(checkedListBox1_SelectedIndexChanged);

            ultraTabPageControl2.Text = "Progress";
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.SetBounds(12, 16, 440, 20);
            ultraLabel2.Name = "ultraLabel2";
            ultraLabel2.SetBounds(12, 44, 440, 20);
            progressBarUpdates.Name = "progressBarUpdates";
            progressBarUpdates.SetBounds(12, 76, 440, 20);
            ultraStatusBar2.Name = "ultraStatusBar2";
            ultraStatusBar2.Items.Add("Searching the checked drives for folders of audio files");
            ultraTabPageControl2.Controls.AddRange(new System.Windows.Forms.Control[] { ultraLabel1, ultraLabel2, progressBarUpdates, ultraStatusBar2 });

            ultraTabPageControl3.Text = "Results";
            ultraGrid1.Name = "ultraGrid1";
            ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraGrid1.ReadOnly = true;
            ultraGrid1.AllowUserToAddRows = false;
            ultraGrid1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            ultraStatusBar3.Name = "ultraStatusBar3";
            ultraStatusBar3.Items.Add(new System.Windows.Forms.ToolStripStatusLabel { Name = "CountPanel" });
            ultraTabPageControl3.Controls.Add(ultraGrid1);
            ultraTabPageControl3.Controls.Add(ultraStatusBar3);

            ultraTabControl1.Name = "ultraTabControl1";
            ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraTabControl1.TabPages.AddRange(new System.Windows.Forms.TabPage[] { ultraTabPageControl1, ultraTabPageControl2, ultraTabPageControl3 });
            ultraTabControl1.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(ultraTabControl1_ActiveTabChanged);

            ultraStatusBar1.Name = "ultraStatusBar1";
            ultraStatusBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                new System.Windows.Forms.ToolStripStatusLabel { Name = "StatusPanel", Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft },
                new System.Windows.Forms.ToolStripButton("Search") { Name = "SearchButton" },
                new System.Windows.Forms.ToolStripButton("OK") { Name = "OkButton" },
                new System.Windows.Forms.ToolStripButton("Cancel") { Name = "CancelButton" }
            });
            ultraStatusBar1.ButtonClick += new Infragistics.Win.UltraWinStatusBar.PanelEventHandler(ultraStatusBar1_ButtonClick);

            progressTimer.Interval = 200;
            progressTimer.Tick += delegate { UpdateProgress(); };

            Controls.Add(ultraTabControl1);
            Controls.Add(ultraStatusBar1);
            ClientSize = new System.Drawing.Size(480, 360);
            Name = "frmFindLibraryFolders";
            Text = "Find library folders";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Load += new EventHandler(frmFindLibraryFolders_Load);
            Shown += new EventHandler(frmFindLibraryFolders_Shown);
            FormClosed += delegate { SearchNode.SearchCompleted -= searchCompleted; };
            HelpRequested += new System.Windows.Forms.HelpEventHandler(frmFindLibraryFolders_HelpRequested);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
