/*
 * A transport-and-levels panel that drives the AudioStream handed in as Player. Bar and option
 * changes go through the Handle methods, or SetVolume, to player properties. Button clicks call
 * the player and then RefreshState, which moves SeekBar to the current position, re-enables the
 * buttons and rebuilds the value tool tips. The refreshing flag stops that SeekBar move from
 * seeking. Player must be set before the transport buttons are clicked, since their handlers call
 * it directly; the Handle methods do nothing while it is null.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.Misc;
using Infragistics;

using Infragistics.Win.UltraWinToolTip;

using DravaLia.mTraxAudio;
using DravaLia.mTrax.Data;
using SpinControls;

namespace DravaLia.mTrax.Controls
{
    public class NavigationControl : System.Windows.Forms.UserControl
    {
        #region Variables and Constants

        /// <summary>
        /// When true, volume changes still move VolumeBar but are not passed to the player.
        /// HandleMuteChanged applies the flag, so set it first and then call that method.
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

        /// <summary>
        /// The player the controls drive; the owner hands it in.
        /// </summary>
        internal AudioStream Player;

        // Set while RefreshState moves SeekBar, so that the move does not seek.
        private bool refreshing;

        #endregion

        #region DLLImports

        [DllImport("winmm.dll")]
        internal static extern int waveOutGetVolume(
            IntPtr waveOutPtr, out uint currentVolume);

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
            InitializeComponent();
        }
       
        #endregion
        /// <summary>
        /// Returns early with no player, leaving the buttons as they are.
        /// </summary>
        internal void RefreshState()
        {
            if (Player == null)
            {
                return;
            }
            refreshing = true;
            // Maps the position to a percentage: 30 of 120 gives 25. A zero TimeTotal gives 0
            // rather than dividing by zero, and Clamp keeps overshoots within 0..100.
            SeekBar.Value = SpinButtonHelper.Clamp(Player.TimeTotal > 0 ? SpinButtonHelper.RoundToInt(Player.Position * 100 / Player.TimeTotal) : 0, 0, 100);
            refreshing = false;
            // Buttons and tool tips are refreshed after the seek bar, so they show the state just
            // read.
            UpdateButtons();
            UpdateToolTips();
        }

        /// <summary>
        /// Clamps to the bar's range, 0..100, so 150 becomes 100. The bar always moves, but the
        /// player only gets the value while unmuted.
        /// </summary>
        internal void SetVolume(int volValue)
        {
            VolumeBar.Value = SpinButtonHelper.Clamp(volValue, VolumeBar.Minimum, VolumeBar.Maximum);
            if (Player != null && !IsMuted)
            {
                Player.Volume = VolumeBar.Value;
            }
        }

        /// <summary>
        /// A null player counts as Stopped with no file, which disables every transport button.
        /// Play needs a file name and a status other than Playing. Pause needs Playing. Stop and
        /// the seek buttons need Playing or Paused.
        /// </summary>
        internal void UpdateButtons()
        {
            AudioStatusType status = Player == null ? AudioStatusType.Stopped : Player.Status;
            bool hasFile = Player != null && !string.IsNullOrEmpty(Player.FileName);
            PlayButton.Enabled = hasFile && status != AudioStatusType.Playing;
            PauseButton.Enabled = status == AudioStatusType.Playing;
            StopButton.Enabled = status != AudioStatusType.Stopped;
            uxRewindButton.Enabled = status != AudioStatusType.Stopped;
            uxFastForwardButton.Enabled = status != AudioStatusType.Stopped;
            EjectButton.Enabled = hasFile;
        }

        /// <summary>
        /// Muting sets the player to 0. Unmuting restores the current VolumeBar value, not the one
        /// set before muting.
        /// </summary>
        internal void HandleMuteChanged()
        {
            if (Player != null)
            {
                Player.Volume = IsMuted ? 0 : VolumeBar.Value;
            }
        }

        /// <summary>
        /// Runs on each SeekBar change. The bar value goes through ToRatio and is scaled by
        /// TimeTotal, except while RefreshState is moving the bar.
        /// </summary>
        internal void HandleSeekChanged()
        {
            if (Player != null && !refreshing)
            {
                Player.Position = SpinButtonHelper.ToRatio(SeekBar.Value) * Player.TimeTotal;
            }
        }

        /// <summary>
        /// Both PanBar and BalanceBar call this, so each change sends both values. Pan is -100..100
        /// and Gain is -12..12.
        /// </summary>
        internal void HandleBalanceChanged()
        {
            if (Player != null)
            {
                Player.Pan = PanBar.Value;
                Player.Gain = BalanceBar.Value;
            }
        }

        /// <summary>
        /// RepeatOptions starts at "Repeat off", so the player's loop must also start off for the
        /// selection and the toggling to stay in step.
        /// </summary>
        internal void HandleRepeatChanged()
        {
            // The player's looping is private to it: each change between the two options toggles it.
            if (Player != null)
            {
                Player.LoopToggle();
            }
        }

        internal void HandleModeChanged()
        {
            if (Player != null)
            {
                // Only index 1, "Record while playing", turns recording on; "Play" turns it off.
                Player.RecordWhilePlaying = ModeOptions.CheckedIndex == 1;
            }
        }

        /// <summary>
        /// Static tips are set before RefreshState adds the value tips.
        /// </summary>
        private void NavigationControl_Load(object sender, EventArgs e)
        {
            InitializeToolTips();
            RefreshState();
        }

        /// <summary>
        /// Buttons and option sets get fixed texts here; the bars' texts change with their values
        /// and come from UpdateToolTips.
        /// </summary>
        private void InitializeToolTips()
        {
            SetToolTip(PlayButton, "Play", "Plays the track, or continues it when paused.");
            SetToolTip(PauseButton, "Pause", "Pauses the track.");
            SetToolTip(StopButton, "Stop", "Stops the track and goes back to its start.");
            SetToolTip(uxRewindButton, "Rewind", "Goes back 5 seconds; the right button goes back a tenth of the way to the start.");
            SetToolTip(uxFastForwardButton, "Fast forward", "Goes forward 5 seconds; the right button goes a tenth of the way to the end.");
            SetToolTip(uxSkipButton, "Skip", "Plays the next track; a double click plays the previous one.");
            SetToolTip(EjectButton, "Eject", "Stops and releases the track.");
            SetToolTip(uxHelpButton, "Help", "Press F1 on a control to see what it does.");
            SetToolTip(RepeatOptions, "Repeat", "Loop plays the track again and again.");
            SetToolTip(ModeOptions, "Mode", "Record while playing records from the recording device as the track plays.");
            UpdateToolTips();
        }

        /// <summary>
        /// Rebuilds the value texts before showing, so the tip matches the current bar positions.
        /// </summary>
        private void control_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            UpdateToolTips();
            ultraToolTipManager1.ShowToolTip((Control)sender);
        }

        #region EventsForSeekButtons
        private void uxFastForwardButton_Click(object sender, EventArgs e)
        {
            // Moves forward 5 and stops at the end: 118 of 120 gives 120.
            Player.Position = Math.Min(Player.Position + 5, Player.TimeTotal);
            RefreshState();
        }
        private void uxRewindButton_Click(object sender, EventArgs e)
        {
            // Moves back 5 and floors at 0: 3 gives 0.
            Player.Position = Math.Max(Player.Position - 5, 0);
            RefreshState();
        }
        /// <summary>
        /// Handles right-button presses only; left clicks go to the Click handler. Interpolate
        /// moves Position toward TimeTotal with a factor of 0.1.
        /// </summary>
        private void uxFastForwardButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && uxFastForwardButton.Enabled)
            {
                Player.Position = SpinButtonHelper.Interpolate(Player.Position, Player.TimeTotal, 0.1f);
                RefreshState();
            }
        }
        private void uxRewindButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && uxRewindButton.Enabled)
            {
                // Same as the fast-forward case, but toward 0.
                Player.Position = SpinButtonHelper.Interpolate(Player.Position, 0, 0.1f);
                RefreshState();
            }
        }
        #endregion

        private void control_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            ultraToolTipManager1.HideToolTip();
        }

        /// <summary>
        /// Each call hands a new info object to the manager, so repeated calls from UpdateToolTips
        /// replace the text.
        /// </summary>
        private void SetToolTip(Control control, string title, string text)
        {
            UltraToolTipInfo info = new UltraToolTipInfo();
            info.ToolTipTitle = title;
            info.ToolTipText = text;
            ultraToolTipManager1.SetUltraToolTip(control, info);
        }

        private void UpdateToolTips()
        {
            SetToolTip(SeekBar, "Position", Player == null ? "" : Player.TimeElaspedString + " of " + Player.TimeTotalString);
            SetToolTip(VolumeBar, "Volume", IsMuted ? "Muted" : VolumeBar.Value + " %");
            // Negative values read as left, so -30 gives "30 % left" and 0 gives "0 % right".
            SetToolTip(PanBar, "Pan", PanBar.Value < 0 ? -PanBar.Value + " % left" : PanBar.Value + " % right");
            SetToolTip(BalanceBar, "Gain", SpinButtonHelper.FormatValue(BalanceBar.Value));
        }

        private void RepeatOptions_ValueChanged(object sender, EventArgs e)
        {
            HandleRepeatChanged();
        }

        private void ModeOptions_ValueChanged(object sender, EventArgs e)
        {
            HandleModeChanged();
        }

        private void NavigationControl_HelpRequested(object sender, HelpEventArgs e)
        {
            // F1 shows the focused control's tip, or the Help button's tip when no control has
            // focus.
            Control control = ActiveControl ?? uxHelpButton;
            ultraToolTipManager1.ShowToolTip(control);
            e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static Infragistics.Win.Misc.UltraButton NewButton(string name, string text, int column)
        {
            Infragistics.Win.Misc.UltraButton button = new Infragistics.Win.Misc.UltraButton();
            button.Name = name;
            button.Text = text;
            // Lays buttons out in 64-pixel columns, 60 wide, so column 3 starts at x 200.
            // uxSkipButton is placed by hand at column 5 because it is a different button type.
            button.SetBounds(8 + column * 64, 20, 60, 28);
            return button;
        }

        private static Infragistics.Win.UltraWinScrollBar.UltraScrollBar NewBar(string name, int minimum, int maximum, int value, int row)
        {
            Infragistics.Win.UltraWinScrollBar.UltraScrollBar bar = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            bar.Name = name;
            bar.Minimum = minimum;
            bar.Maximum = maximum;
            bar.LargeChange = 1;
            bar.Value = value;
            // Stacks bars 24 pixels apart from y 20, so row 3 sits at y 92.
            bar.SetBounds(8, 20 + row * 24, 280, 18);
            return bar;
        }

        /// <summary>
        /// Bars get their starting values in NewBar before any ValueChanged handler is attached, so
        /// building the control sends nothing to the player.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(components);
            ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            PlayButton = NewButton("PlayButton", "Play", 0);
            PauseButton = NewButton("PauseButton", "Pause", 1);
            StopButton = NewButton("StopButton", "Stop", 2);
            uxRewindButton = NewButton("uxRewindButton", "<<", 3);
            uxFastForwardButton = NewButton("uxFastForwardButton", ">>", 4);
            uxSkipButton = new UltraDoubleClickButton();
            uxSkipButton.Name = "uxSkipButton";
            uxSkipButton.Text = "Skip";
            uxSkipButton.SetBounds(8 + 5 * 64, 20, 60, 28);
            EjectButton = NewButton("EjectButton", "Eject", 6);
            uxHelpButton = NewButton("uxHelpButton", "?", 7);
            VolumeBar = NewBar("VolumeBar", 0, 100, 100, 0);
            SeekBar = NewBar("SeekBar", 0, 100, 0, 1);
            PanBar = NewBar("PanBar", -100, 100, 0, 2);
            BalanceBar = NewBar("BalanceBar", -12, 12, 0, 3);
            RepeatOptions = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            RepeatOptions.Name = "RepeatOptions";
            RepeatOptions.Items.AddRange(new object[] { "Repeat off", "Loop" });
            RepeatOptions.CheckedIndex = 0;
            RepeatOptions.SetBounds(300, 20, 140, 40);
            ModeOptions = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            ModeOptions.Name = "ModeOptions";
            ModeOptions.Items.AddRange(new object[] { "Play", "Record while playing" });
            ModeOptions.CheckedIndex = 0;
            ModeOptions.SetBounds(300, 70, 140, 40);
            SuspendLayout();

            ultraGroupBox1.Text = "Transport";
            ultraGroupBox1.SetBounds(4, 4, 528, 56);
            ultraGroupBox1.Controls.AddRange(new Control[] { PlayButton, PauseButton, StopButton, uxRewindButton, uxFastForwardButton, uxSkipButton, EjectButton, uxHelpButton });
            ultraGroupBox2.Text = "Levels";
            ultraGroupBox2.SetBounds(4, 64, 528, 120);
            ultraGroupBox2.Controls.AddRange(new Control[] { VolumeBar, SeekBar, PanBar, BalanceBar, RepeatOptions, ModeOptions });

            PlayButton.Click += delegate
            {
                if (Player.Status == AudioStatusType.Paused)
                {
                    Player.Continue();
                }
                else
                {
                    Player.Play();
                }
                RefreshState();
            };
            PauseButton.Click += delegate { Player.Pause(); RefreshState(); };
            StopButton.Click += delegate { Player.Stop(); RefreshState(); };
            uxRewindButton.Click += new EventHandler(uxRewindButton_Click);
            uxRewindButton.MouseDown += new MouseEventHandler(uxRewindButton_MouseDown);
            uxFastForwardButton.Click += new EventHandler(uxFastForwardButton_Click);
            uxFastForwardButton.MouseDown += new MouseEventHandler(uxFastForwardButton_MouseDown);
            uxHelpButton.Click += delegate { ultraToolTipManager1.ShowToolTip(ActiveControl ?? uxHelpButton); };
            VolumeBar.ValueChanged += delegate { SetVolume(VolumeBar.Value); };
            SeekBar.ValueChanged += delegate { HandleSeekChanged(); };
            PanBar.ValueChanged += delegate { HandleBalanceChanged(); };
            BalanceBar.ValueChanged += delegate { HandleBalanceChanged(); };
            RepeatOptions.ValueChanged += new EventHandler(RepeatOptions_ValueChanged);
            ModeOptions.ValueChanged += new EventHandler(ModeOptions_ValueChanged);
            foreach (Infragistics.Win.Misc.UltraButton button in new[] { PlayButton, PauseButton, StopButton, uxRewindButton, uxFastForwardButton, EjectButton, uxHelpButton })
            {
                button.MouseEnterElement += new UIElementEventHandler(control_MouseEnterElement);
                button.MouseLeaveElement += new UIElementEventHandler(control_MouseLeaveElement);
            }
            foreach (Infragistics.Win.UltraWinScrollBar.UltraScrollBar bar in new[] { VolumeBar, SeekBar, PanBar, BalanceBar })
            {
                bar.MouseEnterElement += new UIElementEventHandler(control_MouseEnterElement);
                bar.MouseLeaveElement += new UIElementEventHandler(control_MouseLeaveElement);
            }
            foreach (Infragistics.Win.UltraWinEditors.UltraOptionSet options in new[] { RepeatOptions, ModeOptions })
            {
                options.MouseEnterElement += new UIElementEventHandler(control_MouseEnterElement);
                options.MouseLeaveElement += new UIElementEventHandler(control_MouseLeaveElement);
            }

            Controls.Add(ultraGroupBox1);
            Controls.Add(ultraGroupBox2);
            Name = "NavigationControl";
            Size = new System.Drawing.Size(536, 188);
            Load += new EventHandler(NavigationControl_Load);
            HelpRequested += new HelpEventHandler(NavigationControl_HelpRequested);
            ResumeLayout(false);
        }
    }
}
