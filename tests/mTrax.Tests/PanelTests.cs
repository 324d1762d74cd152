/*
 * Drives the main window's transport, volume, seek, pan, equalizer and mute controls through their
 * own click handlers and value setters, then checks that the shared player reacts. Each test gets
 * a new frmMain from the field initializer. The constructor loads a generated ten-second tone and
 * shows the form before any control is touched, and Dispose closes it. Assertions read player
 * state right after each click, so the handlers are expected to act at once.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DravaLia.mTrax;
using DravaLia.mTraxAudio;
using Xunit;

namespace mTrax.Tests
{
    public class PanelTests : IDisposable
    {
        private readonly frmMain main = new frmMain();

        public PanelTests()
        {
            main.Player.FileName = TestFiles.WriteWav(TestFiles.NewFolder() + "tone.wav", 10);
            main.Show();
        }

        public void Dispose()
        {
            main.Close();
        }

        [Fact]
        public void TransportButtonsDriveThePlayer()
        {
            main.Navigation.PlayButton.PerformClick();
            Assert.Equal(AudioStatusType.Playing, main.Player.Status);
            // While the track plays, Play is disabled, and after Eject it stays disabled because
            // no file is loaded.
            Assert.False(main.Navigation.PlayButton.Enabled);
            main.Navigation.PauseButton.PerformClick();
            Assert.Equal(AudioStatusType.Paused, main.Player.Status);
            main.Navigation.PlayButton.PerformClick();
            Assert.Equal(AudioStatusType.Playing, main.Player.Status);
            main.Navigation.StopButton.PerformClick();
            Assert.Equal(AudioStatusType.Stopped, main.Player.Status);
            // Eject clears the file name, resets the elapsed text to 00:00 and sets the remaining
            // time to zero.
            main.Navigation.EjectButton.PerformClick();
            Assert.Null(main.Player.FileName);
            Assert.False(main.Navigation.PlayButton.Enabled);
            Assert.Equal("00:00", main.Player.TimeElaspedString);
            Assert.Equal(0f, main.Player.TimeRemaining);
        }

        [Fact]
        public void BarsAndMuteChangeThePlayer()
        {
            main.Navigation.PlayButton.PerformClick();
            main.Navigation.VolumeBar.Value = 40;
            Assert.Equal(40, main.Player.Volume);
            // Mute is a toggle: the first click drops volume to 0, and the second restores the 40
            // set just before, not a default.
            main.MuteMenuItem.PerformClick();
            Assert.Equal(0, main.Player.Volume);
            main.MuteMenuItem.PerformClick();
            Assert.Equal(40, main.Player.Volume);

            // On this 10-second file, a bar value of 50 is expected to land between 5 and 5.2
            // seconds. RefreshState must then leave the bar at 50 and the position where it was,
            // so refreshing from the player does not feed back into a seek.
            main.Navigation.SeekBar.Value = 50;
            Assert.InRange(main.Player.Position, 5f, 5.2f);
            main.Navigation.RefreshState();
            Assert.Equal(50, main.Navigation.SeekBar.Value);
            Assert.InRange(main.Player.Position, 5f, 5.2f);

            main.Navigation.PanBar.Value = -60;
            main.Navigation.BalanceBar.Value = 3;
            // BalanceBar feeds the player's Gain, not Pan; only PanBar sets Pan.
            Assert.Equal(-60, main.Player.Pan);
            Assert.Equal(3, main.Player.Gain);
        }

        [Fact]
        public void LoopRepeatsTheTrackUntilRepeatOffAndRecordModeRecords()
        {
            // A 0.3-second file is swapped in so the 700 ms sleep outlasts one pass; if it is
            // still Playing afterwards, repeat restarted it. Setting repeat back to index 0 must
            // let the current pass end in Stopped, which Pump waits for.
            main.Player.FileName = TestFiles.WriteWav(TestFiles.NewFolder() + "short.wav", 0.3);
            main.Navigation.RepeatOptions.CheckedIndex = 1;
            main.Navigation.ModeOptions.CheckedIndex = 1;
            // Mode index 1 turns on RecordWhilePlaying.
            Assert.True(main.Player.RecordWhilePlaying);
            main.Navigation.PlayButton.PerformClick();
            Thread.Sleep(700);
            Assert.Equal(AudioStatusType.Playing, main.Player.Status);
            main.Navigation.RepeatOptions.CheckedIndex = 0;
            Assert.True(AudioTests.Pump(() => main.Player.Status == AudioStatusType.Stopped));
        }

        [Fact]
        public void EqualizerBandsAndPresetsReachThePlayer()
        {
            main.Navigation.PlayButton.PerformClick();
            // Scroll bar uxscrollbar2 drives band index 1 at a tenth of its value, so 45 gives
            // 4.5.
            Control panel = main.EqualizerPanel;
            ((ScrollBar)panel.Controls.Find("uxscrollbar2", true)[0]).Value = 45;
            Assert.Equal(4.5f, main.Player.Equalizer.GetBandGain(1));

            ((Button)panel.Controls.Find("uxPresetButton7", true)[0]).PerformClick();
            // Preset button 7 loads the Bass levels into both the sliders and the player. Bass
            // puts band 0 at 8, and ResetLevels brings it back to 0.
            Assert.Equal(main.EqualizerPanel.LoadPresetLevels("Bass"), main.EqualizerPanel.GetBandLevels());
            Assert.Equal(8f, main.Player.Equalizer.GetBandGain(0));
            main.EqualizerPanel.ResetLevels();
            Assert.Equal(0f, main.Player.Equalizer.GetBandGain(0));
        }

        [Fact]
        public void EqualizerPanelHidesAndShows()
        {
            ((Button)main.EqualizerPanel.Controls.Find("uxHideWindow", true)[0]).PerformClick();
            // The panel's own hide button hides it, and the Equalizer menu item on the main form
            // shows it again.
            Assert.False(main.EqualizerPanel.Visible);
            main.EqualizerMenuItem.PerformClick();
            Assert.True(main.EqualizerPanel.Visible);
        }
    }
}
