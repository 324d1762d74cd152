using System;
using System.IO;
using Microsoft.Win32;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using DravaLia.mTrax.Data;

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
        }

        private void frmFindLibraryFolders_Shown(object sender, EventArgs e)
        {
        }

        private void ultraStatusBar1_ButtonClick(object sender, Infragistics.Win.UltraWinStatusBar.PanelEventArgs e)
        {
        }

        private bool HasSelectedDrives()
        {
            return true;
        }

        private void GatherLibraryFolders()
        {
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void UpdateProgress()
        {
        }

        private void ultraTabControl1_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
        {
        }

        private void frmFindLibraryFolders_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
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
