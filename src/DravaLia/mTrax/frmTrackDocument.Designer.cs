using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using DravaLia.mTrax.Data;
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
        }

        private void frmTrackDocument_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        #endregion
        
        #region Form Load

        private void RefreshTracks()
        {
        }

        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void frmTrackDocument_Load(object sender, EventArgs e)
        {
        }

        private void FillGrid()
        {
        }

        private void ultraGrid1_DoubleClickCell(object sender, Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs e)
        {
        }

        private void ultraStatusBar1_PanelActivating(object sender, Infragistics.Win.UltraWinStatusBar.PanelEventArgs e)
        {
        }

        private void checkedListBox1_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        private void frmTrackDocument_HelpRequested(object sender, HelpEventArgs e)
        {
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }
    }
}
