using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.Misc;
using Infragistics;

using DravaLia.mTraxAudio;
using DravaLia.mTrax.Data;

namespace DravaLia.mTrax.Controls
{
    /// <summary>
    /// Playback controls: transport buttons, volume, seek, balance and pan bars, and repeat and
    /// mode option sets. Most members are internal so the owning form can read and drive them
    /// directly.
    /// </summary>
    public class NavigationControl : System.Windows.Forms.UserControl
    {
        #region Variables and Constants

        /// <summary>
        /// Starts unmuted; internal so code outside the control can change it.
        /// </summary>
        internal bool IsMuted = false;

        private System.ComponentModel.IContainer components;
        internal Infragistics.Win.Misc.UltraButton PlayButton;
        internal Infragistics.Win.Misc.UltraButton PauseButton;
        internal Infragistics.Win.Misc.UltraButton StopButton;
        internal UltraDoubleClickButton uxSkipButton;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraButton uxHelpButton;
        internal Infragistics.Win.UltraWinScrollBar.UltraScrollBar VolumeBar;
        internal Infragistics.Win.UltraWinScrollBar.UltraScrollBar SeekBar;
        internal Infragistics.Win.UltraWinScrollBar.UltraScrollBar BalanceBar;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
        internal Infragistics.Win.UltraWinEditors.UltraOptionSet ModeOptions;
        private Infragistics.Win.Misc.UltraButton uxRewindButton;
        internal Infragistics.Win.UltraWinScrollBar.UltraScrollBar PanBar;
        internal Infragistics.Win.UltraWinEditors.UltraOptionSet RepeatOptions;
        internal Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraButton uxFastForwardButton;
        internal Infragistics.Win.Misc.UltraButton EjectButton;

        #endregion

        #region DLLImports

        /// <summary>
        /// Windows multimedia volume query. The value packs the left channel in the low 16 bits and
        /// the right channel in the high 16 bits, each from 0 to 0xFFFF. A nonzero return means the
        /// call failed and the out value should not be used.
        /// </summary>
        [DllImport("winmm.dll")]
        internal static extern int waveOutGetVolume(
            IntPtr waveOutPtr, out uint currentVolume);

        /// <summary>
        /// Takes the same packed format. For both channels at half volume, pass (0x7FFF &lt;&lt;
        /// 16) | 0x7FFF, which is 0x7FFF7FFF. Devices without separate channel control use only the
        /// low word.
        /// </summary>
        [DllImport("winmm.dll")]
        internal static extern int waveOutSetVolume(
            IntPtr waveOutPtr, uint currentVolume);

        #endregion


        #region Methods

        /// <summary>
        /// Initializes a new instance of the NavigationControl class.
        /// </summary>
        public NavigationControl()
        {
            // Must run before any control field is used; every control is null until then.
            InitializeComponent();
        }
       
        #endregion
        internal void RefreshState()
        {
        }

        internal void SetVolume(int volValue)
        {
        }

        internal void UpdateButtons()
        {
        }

        internal void HandleMuteChanged()
        {
        }

        internal void HandleSeekChanged()
        {
        }

        internal void HandleBalanceChanged()
        {
        }

        internal void HandleRepeatChanged()
        {
        }

        internal void HandleModeChanged()
        {
        }

        private void NavigationControl_Load(object sender, EventArgs e)
        {
        }

        private void InitializeToolTips()
        {
        }

        private void control_MouseEnterElement(object sender, UIElementEventArgs e)
        {
        }

        #region EventsForSeekButtons
        private void uxFastForwardButton_Click(object sender, EventArgs e)
        {
        }
        private void uxRewindButton_Click(object sender, EventArgs e)
        {
        }
        private void uxFastForwardButton_MouseDown(object sender, MouseEventArgs e)
        {
        }
        private void uxRewindButton_MouseDown(object sender, MouseEventArgs e)
        {
        }
        #endregion

        private void control_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
        }

        private void SetToolTip(Control control, string title, string text)
        {
        }

        private void UpdateToolTips()
        {
        }

        private void RepeatOptions_ValueChanged(object sender, EventArgs e)
        {
        }

        private void ModeOptions_ValueChanged(object sender, EventArgs e)
        {
        }

        private void UCNavigation_HelpRequested(object sender, HelpEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }
    }
}
