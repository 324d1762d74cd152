/*
 * Covers the start-up pieces around the main window: licence validation, service start-up, and the
 * shutdown save, backup and purge. It also covers the named single-instance guard across two
 * processes, audio tag reading and writing, and the seven-segment clock control's painting,
 * countdown and alarm. The tests use real files in new folders, a second process and real message
 * pumping, so several depend on timing and on process-wide state such as the current directory.
 * PaintedClock exposes the clock's protected OnPaint so a paint can be captured into a bitmap and
 * its pixels counted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DravaLia.mTrax.Data;
using DravaLia.mTraxAudio;
using DravaLia.Win;
using LanvoZo;
using SevenSegment;
using Startup;
using Xunit;

namespace mTrax.Tests
{
    public class StartupTests
    {
        [Fact]
        public void LicenceCheckRefuses()
        {
            // LicenseManager.Validate must throw for AppStartup instead of returning a licence.
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(AppStartup)));
        }

        [Fact]
        public void ServicesStartAndShutdownSavesBacksUpAndPurges()
        {
            string folder = TestFiles.NewFolder();
            // The data folder is set before InitializeServices, which puts the data store and
            // mTrax.log under it, as the checks below read them from there.
            AppStartup.CommonDataFolder = folder;
            AppStartup.InitializeServices();
            Assert.StartsWith("mTrax ", AppStartup.WindowTitle);
            Assert.NotNull(AppStartup.MainForm);
            AppStartup.DataStore.Tracks.AddTracksRow("/music/a.wav")["Title"] = "A";
            // This limit of 2 is the one the purge below reads, and it must also survive the save.
            AppStartup.DataStore.Settings.MaxBackupFiles = 2;

            // Main's shutdown, run three times.
            for (int i = 0; i < 3; i++)
            {
                // Each pass saves, writes one backup and purges down to the limit, so three passes
                // make three backups and the purge leaves two.
                AppStartup.DataStore.Update();
                AppStartup.DataStore.Backup.CreateBackup(false);
                AppStartup.DataStore.Backup.PurgeBackups(AppStartup.DataStore.Settings.MaxBackupFiles);
            }
            // The log is disposed before mTrax.log is read below.
            AppStartup.Log.Dispose();
            AppStartup.Log = null;
            AppStartup.MainForm.Dispose();

            Assert.Equal(2, Directory.GetFiles(Path.Combine(folder, "Backup")).Length);
            // A new mTraxData over the same folder shows that the title and the backup limit were
            // written to disk, not just held in memory.
            mTraxData reloaded = new mTraxData(folder);
            Assert.Equal("A", reloaded.Tracks[0]["Title"]);
            Assert.Equal(2, reloaded.Settings.MaxBackupFiles);
            Assert.Contains("Start Application", File.ReadAllText(Path.Combine(folder, "mTrax.log")));
        }

        [Fact]
        public void ALaunchWhileAnotherProcessRunsIsNotSingleAndOneAfterItIs()
        {
            // The other process holds an instance of the same name until its input closes.
            Assembly assembly = typeof(SingleProgramInstance).Assembly;
            // The script for the other process takes the tests_pipe instance and prints
            // IsSingleInstance. It then blocks on ReadLine, so it keeps holding the name until its
            // standard input is closed.
            string code = "var s = new DravaLia.Win.SingleProgramInstance(typeof(DravaLia.Win.SingleProgramInstance).Assembly, \"tests_pipe\");"
                + " Console.WriteLine(s.IsSingleInstance); Console.ReadLine(); s.Dispose();";
            ProcessStartInfo start = new ProcessStartInfo("csharp", "-r:" + assembly.Location + " -e '" + code + "'")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process other = Process.Start(start))
            {
                // Reading its first line waits until the other process holds the name, so the
                // second instance below is created only after that.
                Assert.Equal("True", other.StandardOutput.ReadLine());
                using (SingleProgramInstance second = new SingleProgramInstance(assembly, "tests_pipe"))
                {
                    Assert.False(second.IsSingleInstance);
                    // RaiseOtherProcess is called on the non-single instance while the holder
                    // still runs.
                    second.RaiseOtherProcess();
                }
                // Closing input ends the ReadLine, so the other process disposes its instance and
                // exits; only then can next see itself as single.
                other.StandardInput.Close();
                other.WaitForExit();
            }
            using (SingleProgramInstance next = new SingleProgramInstance(assembly, "tests_pipe"))
            {
                Assert.True(next.IsSingleInstance);
            }
        }

        [Fact]
        public void AudioTagReadsAndWritesTags()
        {
            string file = TestFiles.WriteWav(TestFiles.NewFolder() + "tagged.wav", 1);
            AudioTag tag = new AudioTag();
            Assert.True(tag.Read(file));
            tag.Title = "Song";
            tag.Artist = "Band";
            tag.Album = "Record";
            tag.Genre = "Jazz";
            tag.Year = 1999;
            Assert.True(tag.Write());

            AudioTag again = new AudioTag();
            Assert.True(again.Read(file));
            Assert.Equal("Song", again.Title);
            Assert.Equal("Band", again.Artist);
            Assert.Equal("Record", again.Album);
            Assert.Equal("Jazz", again.Genre);
            Assert.Equal(1999, again.Year);
            // Files from WriteWav are expected to read as 8000 Hz with two channels. These values
            // come from the audio data, not from the tag fields set above.
            Assert.Equal(8000, again.SampleRate);
            Assert.Equal(2, again.Channels);

            string current = Environment.CurrentDirectory;
            // Reading by bare name checks that a relative path resolves against the current
            // directory. That directory is process-wide, so finally restores it.
            Environment.CurrentDirectory = Path.GetDirectoryName(file);
            try
            {
                Assert.True(again.Read("tagged.wav"));
                Assert.Equal("Song", again.Title);
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }

            string error = null;
            again.AudioError += delegate(string message) { error = message; };
            // A text file with an .mp3 extension makes Read return false and report through
            // AudioError, whose message starts with MPEG.
            File.WriteAllText(Path.ChangeExtension(file, ".mp3"), "not audio");
            Assert.False(again.Read(Path.ChangeExtension(file, ".mp3")));
            Assert.StartsWith("MPEG", error);
        }

        /// <summary>
        /// This subclass gives the test access to the control's protected OnPaint.
        /// </summary>
        private class PaintedClock : DigitalClockCtrl
        {
            /// <summary>
            /// Sets the clock mode, paints the whole client area into a new bitmap of the control's
            /// size and returns it; the caller owns the bitmap.
            /// </summary>
            internal Bitmap PaintIn(ClockType type)
            {
                SetClockType = type;
                Bitmap bitmap = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    OnPaint(new PaintEventArgs(g, ClientRectangle));
                }
                return bitmap;
            }
        }

        [Fact]
        public void ClockPaintsInEachMode()
        {
            using (PaintedClock clock = new PaintedClock())
            {
                clock.Size = new Size(220, 52);
                // Lit segments draw in pure green and unlit ones in pure red, so unlit segments
                // can be counted by exact colour.
                clock.SetDigitalColor = new DigitalColor { Green = 255, OffRed = 255 };
                bool countDownDone = false;
                clock.CountDownDone += delegate { countDownDone = true; };
                foreach (ClockType type in new[] { ClockType.Clock, ClockType.CalendarForm, ClockType.CountDown })
                {
                    Bitmap bitmap = clock.PaintIn(type);
                    int offPixels = 0;
                    for (int x = 0; x < bitmap.Width; x++)
                        for (int y = 0; y < bitmap.Height; y++)
                            if (bitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()) offPixels++;
                    // More than 50 red pixels means the mode drew its unlit segments; the message
                    // names the mode and the count.
                    Assert.True(offPixels > 50, type + " drew " + offPixels);
                }
                // One of the three paints, in CountDown mode, raises CountDownDone.
                Assert.True(countDownDone);

                // The AM/PM and mode indicators show on every paint, not only the first.
                foreach (ClockType type in new[] { ClockType.Clock, ClockType.CountDown })
                {
                    Bitmap again = clock.PaintIn(type);
                    // Each mode has a fixed sample column, and either x or x+3 on row 1 must be
                    // lit green. This fails if the indicator was drawn only on the first paint.
                    int x = type == ClockType.Clock ? 0x95 + 4 : 0xb7 + 10;
                    Assert.Contains(Color.Lime.ToArgb(), new[] { again.GetPixel(x, 1).ToArgb(), again.GetPixel(x + 3, 1).ToArgb() });
                }
            }

            // This lone segment sits at the Clock-mode column, and drawing a blank between two As
            // must not leave the second A unlit.
            DigitSegment indicator = new DigitSegment(new Rectangle(0x95, 1, 0x19, 50));
            using (Bitmap bitmap = new Bitmap(200, 60))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                indicator.DrawCharacter('A', g);
                indicator.DrawCharacter(' ', g);
                indicator.DrawCharacter('A', g);
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(0x95 + 4, 1).ToArgb());
            }
        }

        [Fact]
        public void ARunningClockRepaintsAndRaisesItsAlarmOnceAtItsTime()
        {
            using (Form form = new Form())
            {
                DigitalClockCtrl clock = new DigitalClockCtrl { Size = new Size(220, 52) };
                clock.SetDigitalColor = new DigitalColor { Green = 255, OffRed = 255 };
                int paints = 0;
                List<DateTime> alarms = new List<DateTime>();
                clock.Paint += delegate { paints++; };
                clock.RaiseAlarm += delegate { alarms.Add(DateTime.Now); };
                // The alarm is two seconds ahead, and the loop below pumps messages for 7.5 s,
                // well past it, so a repeated raise would show.
                DateTime alarm = DateTime.Now.AddSeconds(2);
                clock.AlarmTime = alarm;
                form.Controls.Add(clock);
                form.Show();
                Stopwatch watch = Stopwatch.StartNew();
                while (watch.ElapsedMilliseconds < 7500)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                // At least two paints show that the running clock repaints itself, and exactly one
                // alarm within a second of its time shows that it fires once.
                Assert.True(paints >= 2, paints + " paints");
                Assert.Single(alarms);
                Assert.InRange(alarms[0], alarm.AddSeconds(-1), alarm.AddSeconds(1));
            }
        }
    }
}
