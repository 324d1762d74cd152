using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DravaLia.mTrax.Data;
using DravaLia.mTrax.Properties;
using Startup;
using TagWriting;
using TrackModels;

namespace DravaLia.mTrax
{
    public class frmTrackDocument : System.Windows.Forms.Form
    {
        #region Private Fields

        private frmMain form;

        private List<TrackInfo> tracks;
        private TrackInfo currentTrack;

        private Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1;
        private int lastRow;
        private Infragistics.Win.UltraWinGrid.UltraGridRow mouseDownRow;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar1;
        private System.Windows.Forms.CheckedListBox checkedListBox1;

        private DravaLia.mTrax.Data.mTraxData trackData;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private ToolTip toolTip1;

        #endregion

        #region C'tor

        public frmTrackDocument()
        {
            InitializeComponent();
        }


        #endregion

        #region TrackEnd Event

        private void Stream_TrackEnd(object sender)
        {
            PlayNext(1);
        }

        private void frmTrackDocument_FormClosing(object sender, FormClosingEventArgs e)
        {
            form.FormClosing -= new FormClosingEventHandler(form_FormClosing);
            form.Player.TrackEnd -= new DravaLia.mTraxAudio.TrackEndEventHandler(Stream_TrackEnd);
            ultraGrid1.EndEdit();
            if (Settings.Default.OverwriteFiles)
            {
                TrackTagWriter writer = new TrackTagWriter();
                foreach (mTraxData.TracksRow track in trackData.Tracks.Rows)
                {
                    if (track.RowState == System.Data.DataRowState.Modified)
                    {
                        writer.WriteTags(track);
                    }
                }
            }
            trackData.Update();
        }

        #endregion
        
        #region Playing

        /// <summary>
        /// Plays the next (step 1) or previous (step -1) checked track whose file is there.
        /// </summary>
        internal void PlayNext(int step)
        {
            for (int i = tracks.IndexOf(currentTrack) + step; i >= 0 && i < tracks.Count; i += step)
            {
                if (tracks[i].IsChecked && !tracks[i].IsMissing)
                {
                    PlayTrack(tracks[i]);
                    return;
                }
            }
        }

        private void PlayTrack(TrackInfo track)
        {
            currentTrack = track;
            checkedListBox1.SelectedIndex = tracks.IndexOf(track);
            form.Player.FileName = track.FilePath;
            form.Player.Play();
            form.Navigation.RefreshState();
        }

        /// <summary>
        /// Adds a Tracks row for each file, its tags read from the file, and saves the data store.
        /// A file whose tags cannot be read is not added, and its message stays in the status bar.
        /// </summary>
        internal void AddTracks(string[] fileNames)
        {
            TrackTagWriter writer = new TrackTagWriter();
            string error = null;
            writer.AudioError += delegate(string message) { error = message; };
            foreach (string fileName in fileNames)
            {
                mTraxData.TracksRow row = trackData.Tracks.AddTracksRow(fileName);
                if (!writer.IsTagValid(row))
                {
                    trackData.Tracks.Rows.Remove(row);
                }
            }
            trackData.Update();
            RefreshTracks();
            if (error != null)
            {
                ultraStatusBar1.Items["CountPanel"].Text += ". " + error;
            }
        }

        #endregion

        #region Form Load

        private void RefreshTracks()
        {
            List<TrackInfo> previous = tracks ?? new List<TrackInfo>();
            tracks = new List<TrackInfo>();
            checkedListBox1.Items.Clear();
            foreach (mTraxData.TracksRow row in trackData.Tracks.Rows)
            {
                TrackInfo old = previous.Find(t => t.FilePath == row.FilePath);
                TrackInfo track = new TrackInfo(row.FilePath, old == null || old.IsChecked, !File.Exists(row.FilePath));
                tracks.Add(track);
                checkedListBox1.Items.Add(Path.GetFileName(track.FilePath) + (track.IsMissing ? " (missing)" : ""), track.IsChecked);
            }
            ultraStatusBar1.Items["CountPanel"].Text = tracks.Count + " tracks";
        }

        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            Close();
        }

        private void frmTrackDocument_Load(object sender, EventArgs e)
        {
            form = (frmMain)MdiParent;
            form.FormClosing += new FormClosingEventHandler(form_FormClosing);
            form.Player.TrackEnd += new DravaLia.mTraxAudio.TrackEndEventHandler(Stream_TrackEnd);
            trackData = AppStartup.DataStore;
            RefreshTracks();
            FillGrid();
        }

        private void FillGrid()
        {
            ultraGrid1.DataSource = trackData.Tracks;
        }

        private void ultraGrid1_DoubleClickCell(object sender, Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs e)
        {
            string filePath = ((mTraxData.TracksRow)((System.Data.DataRowView)e.Row.ListObject).Row).FilePath;
            PlayTrack(tracks.Find(t => t.FilePath == filePath));
        }

        private void ultraStatusBar1_PanelActivating(object sender, Infragistics.Win.UltraWinStatusBar.PanelEventArgs e)
        {
            if (e.Panel.Name == "AddPanel")
            {
                openFileDialog1.InitialDirectory = Settings.Default.LibraryPath;
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    AddTracks(openFileDialog1.FileNames);
                }
            }
        }

        private void checkedListBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                tracks[i].IsChecked = checkedListBox1.GetItemChecked(i);
            }
            if (checkedListBox1.SelectedIndex >= 0)
            {
                currentTrack = tracks[checkedListBox1.SelectedIndex];
            }
        }

        private void frmTrackDocument_HelpRequested(object sender, HelpEventArgs e)
        {
            Help.ShowPopup(this, "Add tracks from the status bar; check the tracks to play, in order; double-click a row to play it. Tags edited in the grid are written to the files on closing when Overwrite files is set.", e.MousePos);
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
            ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ultraStatusBar1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            toolTip1 = new ToolTip(components);
            ToolStripStatusLabel addPanel = new ToolStripStatusLabel("Add tracks...");
            ToolStripStatusLabel countPanel = new ToolStripStatusLabel();
            SuspendLayout();

            ultraGrid1.Name = "ultraGrid1";
            ultraGrid1.Dock = DockStyle.Fill;
            ultraGrid1.AllowUserToAddRows = false;
            ultraGrid1.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(ultraGrid1_DoubleClickCell);

            addPanel.Name = "AddPanel";
            addPanel.IsLink = true;
            countPanel.Name = "CountPanel";
            ultraStatusBar1.Name = "ultraStatusBar1";
            ultraStatusBar1.Items.AddRange(new ToolStripItem[] { addPanel, countPanel });
            ultraStatusBar1.PanelActivating += new Infragistics.Win.UltraWinStatusBar.PanelEventHandler(ultraStatusBar1_PanelActivating);

            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Dock = DockStyle.Left;
            checkedListBox1.Width = 200;
            checkedListBox1.CheckOnClick = true;
            checkedListBox1.SelectedValueChanged += new EventHandler(checkedListBox1_SelectedValueChanged);
            checkedListBox1.ItemCheck += delegate(object sender, ItemCheckEventArgs e) { tracks[e.Index].IsChecked = e.NewValue == CheckState.Checked; };
            toolTip1.SetToolTip(checkedListBox1, "The checked tracks play in this order.");

            openFileDialog1.Multiselect = true;
            openFileDialog1.Title = "Add tracks";
            openFileDialog1.Filter = "Audio files|*.wav;*.mp3;*.wma;*.aac;*.m4a;*.ogg;*.flac|All files|*.*";

            Controls.Add(ultraGrid1);
            Controls.Add(checkedListBox1);
            Controls.Add(ultraStatusBar1);
            ClientSize = new System.Drawing.Size(560, 370);
            Name = "frmTrackDocument";
            Text = "Tracks";
            Load += new EventHandler(frmTrackDocument_Load);
            FormClosing += new FormClosingEventHandler(frmTrackDocument_FormClosing);
            HelpRequested += new HelpEventHandler(frmTrackDocument_HelpRequested);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
