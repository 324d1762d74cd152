using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ButtonPanels
{
    internal class ButtonPanel : System.Windows.Forms.UserControl
    {
        #region Private Fields

        private Infragistics.Win.Misc.UltraButton[] bandButtons;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar[] bandScrollBars;
        private PanelEvents.ActionRequestedHandler actionRequested;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;

        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar1;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar2;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar3;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar4;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar5;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar6;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar7;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar8;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar9;

        private Infragistics.Win.Misc.UltraButton uxfolderButton1;

        private Infragistics.Win.Misc.UltraButton uxfolderButton2;

        private Infragistics.Win.Misc.UltraButton uxfolderButton3;

        private Infragistics.Win.Misc.UltraButton uxfolderButton4;

        private Infragistics.Win.Misc.UltraButton uxfolderButton5;

        private Infragistics.Win.Misc.UltraButton uxfolderButton6;

        private Infragistics.Win.Misc.UltraButton uxfolderButton7;

        private Infragistics.Win.Misc.UltraButton uxfolderButton8;

        private Infragistics.Win.Misc.UltraButton uxfolderButton9;

        private Infragistics.Win.Misc.UltraButton uxfolderButton10;

        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;

        private Infragistics.Win.Misc.UltraLabel ultraLabel3;

        private Infragistics.Win.Misc.UltraLabel ultraLabel4;

        private Infragistics.Win.Misc.UltraLabel ultraLabel5;

        private Infragistics.Win.Misc.UltraLabel ultraLabel6;

        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;

        private Infragistics.Win.Misc.UltraLabel ultraLabel9;

        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar waveformScrollbar;

        private Infragistics.Win.Misc.UltraButton uxHideWindow;

        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        #endregion

        #region Constructor

        public ButtonPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        public event PanelEvents.ActionRequestedHandler ActionRequested
        {
            add { this.actionRequested += value; }
            remove { this.actionRequested -= value; }
        }

        #endregion

        #region Levels

        public float[] GetBandLevels()
        {
            return null;
        }

        public void ResetLevels()
        {
        }

        public void SetBandLevels(float[] levels)
        {
        }

        internal float[] LoadPresetLevels(string presetName)
        {
            return null;
        }

        protected void UpdateLevel(string name, int band, float level)
        {
        }

        #endregion

        #region Event Handlers

        private void uxfolderButton_Click(object sender, EventArgs e)
        {
        }

        private void uxscrollbar_ValueChanged(object sender, EventArgs e)
        {
        }

        private void uxHideWindow_Click(object sender, EventArgs e)
        {
        }

        private void ButtonPanel_Load(object sender, EventArgs e)
        {
        }

        private void InitializeArrays()
        {
        }

        private void ButtonPanel_HelpRequested(object sender, HelpEventArgs e)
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
