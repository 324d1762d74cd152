using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ButtonPanels;
using DravaLia.Helper.Win;
using DravaLia.mTrax.Controls;
using DravaLia.mTraxAudio;
using Startup;

namespace DravaLia.mTrax
{
    /// <summary>
    /// The main window: it owns the audio device and the player, hosts the navigation and
    /// equalizer panels, and opens the documents and dialogs.
    /// </summary>
    public class frmMain : Form
    {
        internal AudioDevice Device;
        internal AudioStream Player;
        internal NavigationControl Navigation;
        internal ButtonPanel EqualizerPanel;
        private MenuStrip menuStrip;
        internal ToolStripMenuItem MuteMenuItem;
        internal ToolStripMenuItem EqualizerMenuItem;
        internal ToolStripMenuItem TracksMenuItem;
        internal ToolStripMenuItem FindLibraryMenuItem;
        internal ToolStripMenuItem PreferencesMenuItem;

        /// <summary>
        /// The extensions of the audio files the program plays.
        /// </summary>
        internal static readonly List<string> AudioExtensions = new List<string> { ".wav", ".mp3", ".wma", ".aac", ".m4a", ".ogg", ".flac" };

        public frmMain()
        {
            InitializeComponent();
            Device = new AudioDevice();
            Player = new AudioStream(AppStartup.Log);
            Player.RecordingFileName = Path.Combine(AppStartup.CommonDataFolder, "Recording.wav");
            Player.PositionChanged += delegate { Navigation.RefreshState(); };
            Player.TrackEnd += delegate { Navigation.RefreshState(); };
            Player.AudioError += ShowAudioError;
            Device.AudioError += ShowAudioError;
            Navigation.Player = Player;
        }

        // The player's and the device's errors reach the user.
        private void ShowAudioError(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            Device.Start();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            SplashScreen.Close();
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Player.ReleaseStream();
            Device.Stop();
        }

        private void EjectButton_Click(object sender, EventArgs e)
        {
            Player.Stop();
            Player.ReleaseStream();
            Player.FileName = null;
            Navigation.RefreshState();
        }

        // Searches the drives for library folders; the folder picked with OK becomes LibraryPath.
        private void FindLibraryFolders()
        {
            using (frmFindLibraryFolders dialog = new frmFindLibraryFolders(AudioExtensions))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedFolder != null)
                {
                    Properties.Settings.Default.LibraryPath = dialog.SelectedFolder;
                    Properties.Settings.Default.Save();
                }
            }
        }

        // The skip button plays the next or previous track of the active track document.
        private void SkipTrack(int step)
        {
            frmTrackDocument document = ActiveMdiChild as frmTrackDocument;
            if (document != null)
            {
                document.PlayNext(step);
            }
        }

        private void EqualizerPanel_ActionRequested(object sender, string name, int band, float level)
        {
            if (name == "Hide")
            {
                EqualizerPanel.Visible = false;
            }
            else
            {
                Player.Equalizer.SetBandGain(band, level);
            }
        }

        private void InitializeComponent()
        {
            menuStrip = new MenuStrip();
            Navigation = new NavigationControl();
            EqualizerPanel = new ButtonPanel();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            TracksMenuItem = new ToolStripMenuItem("&Tracks");
            FindLibraryMenuItem = new ToolStripMenuItem("&Find library folders...");
            PreferencesMenuItem = new ToolStripMenuItem("&Preferences...");
            ToolStripMenuItem playerMenu = new ToolStripMenuItem("&Player");
            MuteMenuItem = new ToolStripMenuItem("&Mute");
            EqualizerMenuItem = new ToolStripMenuItem("&Equalizer");
            SuspendLayout();

            TracksMenuItem.Click += delegate
            {
                frmTrackDocument document = new frmTrackDocument();
                document.MdiParent = this;
                document.Show();
            };
            FindLibraryMenuItem.Click += delegate { FindLibraryFolders(); };
            PreferencesMenuItem.Click += delegate
            {
                using (frmPreferences preferences = new frmPreferences())
                {
                    preferences.ShowDialog(this);
                }
            };
            fileMenu.DropDownItems.AddRange(new ToolStripItem[] { TracksMenuItem, FindLibraryMenuItem, PreferencesMenuItem });
            menuStrip.Items.Add(fileMenu);

            MuteMenuItem.Click += delegate
            {
                Navigation.IsMuted = !Navigation.IsMuted;
                MuteMenuItem.Checked = Navigation.IsMuted;
                Navigation.HandleMuteChanged();
            };
            EqualizerMenuItem.Click += delegate { EqualizerPanel.Visible = true; };
            playerMenu.DropDownItems.AddRange(new ToolStripItem[] { MuteMenuItem, EqualizerMenuItem });
            menuStrip.Items.Add(playerMenu);

            Navigation.Dock = DockStyle.Bottom;
            Navigation.EjectButton.Click += new EventHandler(EjectButton_Click);
            Navigation.uxSkipButton.Click += delegate { SkipTrack(1); };
            Navigation.uxSkipButton.DoubleClick += delegate { SkipTrack(-1); };
            EqualizerPanel.Dock = DockStyle.Right;
            EqualizerPanel.ActionRequested += new PanelEvents.ActionRequestedHandler(EqualizerPanel_ActionRequested);

            Controls.Add(EqualizerPanel);
            Controls.Add(Navigation);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            IsMdiContainer = true;
            ClientSize = new System.Drawing.Size(900, 640);
            Name = "frmMain";
            Load += new EventHandler(frmMain_Load);
            Shown += new EventHandler(frmMain_Shown);
            FormClosed += new FormClosedEventHandler(frmMain_FormClosed);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
