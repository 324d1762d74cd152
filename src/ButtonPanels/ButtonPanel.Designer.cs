using System;
using System.Windows.Forms;
using System.ComponentModel;
using DravaLia.mTraxAudio;
using SpinControls;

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

        private Infragistics.Win.Misc.UltraButton uxPresetButton1;

        private Infragistics.Win.Misc.UltraButton uxPresetButton2;

        private Infragistics.Win.Misc.UltraButton uxPresetButton3;

        private Infragistics.Win.Misc.UltraButton uxPresetButton4;

        private Infragistics.Win.Misc.UltraButton uxPresetButton5;

        private Infragistics.Win.Misc.UltraButton uxPresetButton6;

        private Infragistics.Win.Misc.UltraButton uxPresetButton7;

        private Infragistics.Win.Misc.UltraButton uxPresetButton8;

        private Infragistics.Win.Misc.UltraButton uxPresetButton9;

        private Infragistics.Win.Misc.UltraButton uxPresetButton10;

        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;

        private Infragistics.Win.Misc.UltraLabel ultraLabel3;

        private Infragistics.Win.Misc.UltraLabel ultraLabel4;

        private Infragistics.Win.Misc.UltraLabel ultraLabel5;

        private Infragistics.Win.Misc.UltraLabel ultraLabel6;

        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;

        private Infragistics.Win.Misc.UltraLabel ultraLabel9;

        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar uxscrollbar10;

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
            return Array.ConvertAll(bandScrollBars, bar => SpinButtonHelper.ScaleValue(bar.Value));
        }

        public void ResetLevels()
        {
            SetBandLevels(new float[bandScrollBars.Length]);
        }

        public void SetBandLevels(float[] levels)
        {
            for (int band = 0; band < bandScrollBars.Length; band++)
            {
                bandScrollBars[band].Value = SpinButtonHelper.Clamp(SpinButtonHelper.RoundToInt(levels[band] * 10), -120, 120);
            }
        }

        internal float[] LoadPresetLevels(string presetName)
        {
            switch (presetName)
            {
                case "Rock":
                    return new float[] { 5, 4, 3, 1, -1, -1, 1, 3, 4, 5 };
                case "Pop":
                    return new float[] { -1, 1, 3, 4, 4, 3, 1, 0, -1, -1 };
                case "Jazz":
                    return new float[] { 3, 2, 1, 2, -1, -1, 0, 1, 2, 3 };
                case "Classical":
                    return new float[] { 4, 3, 2, 1, -1, -1, 0, 2, 3, 4 };
                case "Dance":
                    return new float[] { 6, 5, 3, 0, 0, -2, -2, 0, 3, 4 };
                case "Bass":
                    return new float[] { 8, 6, 4, 2, 0, 0, 0, 0, 0, 0 };
                case "Treble":
                    return new float[] { 0, 0, 0, 0, 0, 0, 2, 4, 6, 8 };
                case "Vocal":
                    return new float[] { -2, -2, -1, 1, 4, 4, 3, 1, 0, -2 };
                case "Soft":
                    return new float[] { 2, 1, 0, -1, -1, 0, 1, 2, 3, 4 };
                default:
                    return new float[10];
            }
        }

        protected void UpdateLevel(string name, int band, float level)
        {
            if (actionRequested != null)
            {
                actionRequested(this, name, band, level);
            }
        }

        #endregion

        #region Event Handlers

        private void uxPresetButton_Click(object sender, EventArgs e)
        {
            SetBandLevels(LoadPresetLevels(((Control)sender).Text));
        }

        private void uxscrollbar_ValueChanged(object sender, EventArgs e)
        {
            Infragistics.Win.UltraWinScrollBar.UltraScrollBar bar = (Infragistics.Win.UltraWinScrollBar.UltraScrollBar)sender;
            UpdateLevel("SetBand", Array.IndexOf(bandScrollBars, bar), SpinButtonHelper.ScaleValue(bar.Value));
        }

        private void uxHideWindow_Click(object sender, EventArgs e)
        {
            UpdateLevel("Hide", -1, 0f);
        }

        private void ButtonPanel_Load(object sender, EventArgs e)
        {
            Infragistics.Win.Misc.UltraLabel[] labels = { ultraLabel1, ultraLabel2, ultraLabel3, ultraLabel4, ultraLabel5, ultraLabel6, ultraLabel7, ultraLabel8, ultraLabel9, ultraLabel10 };
            for (int band = 0; band < labels.Length; band++)
            {
                float hz = Equalizer10.Frequencies[band];
                labels[band].Text = hz < 1000 ? hz + " Hz" : hz / 1000 + " kHz";
            }
        }

        private void InitializeArrays()
        {
            bandScrollBars = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar[] { uxscrollbar1, uxscrollbar2, uxscrollbar3, uxscrollbar4, uxscrollbar5, uxscrollbar6, uxscrollbar7, uxscrollbar8, uxscrollbar9, uxscrollbar10 };
            bandButtons = new Infragistics.Win.Misc.UltraButton[] { uxPresetButton1, uxPresetButton2, uxPresetButton3, uxPresetButton4, uxPresetButton5, uxPresetButton6, uxPresetButton7, uxPresetButton8, uxPresetButton9, uxPresetButton10 };
        }

        private void ButtonPanel_HelpRequested(object sender, HelpEventArgs e)
        {
            Help.ShowPopup(this, "Each bar sets one band of the equalizer, from -12 to +12 dB; each button on the right sets all bands to a preset.", e.MousePos);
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
            tableLayoutPanel1 = new TableLayoutPanel();
            uxscrollbar1 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar2 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar3 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar4 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar5 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar6 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar7 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar8 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar9 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxscrollbar10 = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            uxPresetButton1 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton2 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton3 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton4 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton5 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton6 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton7 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton8 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton9 = new Infragistics.Win.Misc.UltraButton();
            uxPresetButton10 = new Infragistics.Win.Misc.UltraButton();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            uxHideWindow = new Infragistics.Win.Misc.UltraButton();
            SuspendLayout();

            // One row a band: its frequency, its level and a preset.
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 64F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 84F));
            tableLayoutPanel1.RowCount = 10;
            for (int row = 0; row < 10; row++)
            {
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 10F));
            }
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            string[] presetNames = { "Flat", "Rock", "Pop", "Jazz", "Classical", "Dance", "Bass", "Treble", "Vocal", "Soft" };
            InitializeArrays();
            Infragistics.Win.Misc.UltraLabel[] labels = { ultraLabel1, ultraLabel2, ultraLabel3, ultraLabel4, ultraLabel5, ultraLabel6, ultraLabel7, ultraLabel8, ultraLabel9, ultraLabel10 };
            for (int band = 0; band < bandScrollBars.Length; band++)
            {
                labels[band].Name = "ultraLabel" + (band + 1);
                labels[band].Dock = DockStyle.Fill;
                bandScrollBars[band].Name = "uxscrollbar" + (band + 1);
                bandScrollBars[band].Minimum = -120;
                bandScrollBars[band].Maximum = 120;
                bandScrollBars[band].LargeChange = 1;
                bandScrollBars[band].Dock = DockStyle.Fill;
                bandScrollBars[band].ValueChanged += new EventHandler(uxscrollbar_ValueChanged);
                bandButtons[band].Name = "uxPresetButton" + (band + 1);
                bandButtons[band].Text = presetNames[band];
                bandButtons[band].Dock = DockStyle.Fill;
                bandButtons[band].Click += new EventHandler(uxPresetButton_Click);
                tableLayoutPanel1.Controls.Add(labels[band], 0, band);
                tableLayoutPanel1.Controls.Add(bandScrollBars[band], 1, band);
                tableLayoutPanel1.Controls.Add(bandButtons[band], 2, band);
            }

            uxHideWindow.Name = "uxHideWindow";
            uxHideWindow.Text = "Hide";
            uxHideWindow.Dock = DockStyle.Bottom;
            uxHideWindow.Click += new EventHandler(uxHideWindow_Click);

            Controls.Add(tableLayoutPanel1);
            Controls.Add(uxHideWindow);
            Name = "ButtonPanel";
            Size = new System.Drawing.Size(300, 300);
            Load += new EventHandler(ButtonPanel_Load);
            HelpRequested += new HelpEventHandler(ButtonPanel_HelpRequested);
            ResumeLayout(false);
        }
    }
}
