/*
 * Drives the audio layer end to end. xUnit makes a new instance per test, so each test gets its
 * own started AudioDevice, folder and AudioStream, and Dispose releases the stream before
 * disposing the device. Tests play generated tone WAV files and check status, position, events,
 * RMS peaks, equalizer and time-stretch settings, recorded WAV headers, errors and a drawn
 * spectrum. Events are awaited with Pump, which the library search tests also use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DravaLia.mTraxAudio;
using Xunit;

namespace mTrax.Tests
{
    public class AudioTests : IDisposable
    {
        private readonly AudioDevice device = new AudioDevice();
        private readonly string folder = TestFiles.NewFolder();
        private readonly AudioStream player = new AudioStream(null);

        public AudioTests()
        {
            device.Start();
        }

        public void Dispose()
        {
            player.ReleaseStream();
            device.Dispose();
        }

        /// <summary>Pumps messages, as the program's message loop does, until done or 3 s pass.</summary>
        internal static bool Pump(Func<bool> done)
        {
            // Checks done once more after the 3 s run out, so a condition met at the deadline
            // still counts. A false result means it never held, which the looping test expects.
            DateTime end = DateTime.Now.AddSeconds(3);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        private void PlayTone(double seconds, double amplitude = 0.5)
        {
            player.FileName = TestFiles.WriteWav(folder + "tone.wav", seconds, amplitude);
            player.Play();
        }

        [Fact]
        public void DeviceReportsVersionAndRecordingDevice()
        {
            Assert.StartsWith("BASS 2.4", device.GetInfo());
            Assert.Equal(1, device.RecordingDeviceCount);
        }

        [Fact]
        public void PlayPauseContinueStop()
        {
            List<float> positions = new List<float>();
            player.PositionChanged += positions.Add;
            PlayTone(5);
            Assert.Equal(AudioStatusType.Playing, player.Status);
            Assert.Equal("00:05", player.TimeTotalString);
            Assert.True(Pump(() => positions.Count > 1 && player.Position > 0.2f));

            player.Pause();
            Assert.Equal(AudioStatusType.Paused, player.Status);
            float paused = player.Position;
            Thread.Sleep(200);
            Assert.Equal(paused, player.Position);

            player.Continue();
            Assert.True(player.IsAudioPlaying);
            player.Stop();
            Assert.Equal(AudioStatusType.Stopped, player.Status);
            Assert.Equal(0f, player.Position);
        }

        [Fact]
        public void SeeksAndLoopsUntilLoopingEndsThenTrackEnds()
        {
            bool ended = false;
            player.TrackEnd += delegate { ended = true; };
            player.FileName = TestFiles.WriteWav(folder + "tone.wav", 1);
            // Starts 0.5 s into the 1 s tone; the upper bound of 0.6 allows for what plays before
            // the position is read.
            player.Play(0.5f);
            Assert.InRange(player.Position, 0.5f, 0.6f);

            player.StartPosition = 0.1f;
            player.EndPosition = 0.3f;
            player.Play();
            player.LoopToggle();
            // 700 ms covers more than three passes of the 0.1 to 0.3 s span, yet looping keeps the
            // position inside it.
            Thread.Sleep(700);
            Assert.InRange(player.Position, 0.1f, 0.3f);
            // Pump must time out here: while looping, the track neither ends nor passes 0.3 s.
            Assert.False(Pump(() => ended || player.Position > 0.3f));

            // A second toggle turns looping off, so the track runs out and raises TrackEnd.
            player.LoopToggle();
            Assert.True(Pump(() => ended));
        }

        [Fact]
        public void LevelsRaiseTheirEventsAndReachTheChannel()
        {
            List<string> changes = new List<string>();
            player.VolumeChanged += v => changes.Add("volume " + v);
            player.GainChanged += g => changes.Add("gain " + g);
            player.PanChanged += p => changes.Add("pan " + p);
            player.PitchChanged += p => changes.Add("pitch " + p);
            player.TempoChanged += t => changes.Add("tempo " + t);
            PlayTone(5, 0.25);
            // Drops the events raised while the stream started, leaving only the five set below.
            changes.Clear();
            int plain = player.GetRmsPeaks()[0];

            player.PreventCliking = true;
            player.Gain = 6;
            // +6 dB is a factor of 10^(6/20) ≈ 2.0. With plain = 1000, integer division gives an
            // accepted range of 1900 to 2100.
            Assert.InRange(player.GetRmsPeaks()[0], plain * 19 / 10, plain * 21 / 10);
            player.Pan = -100;
            // Pan -100 leaves the second channel's peak at 0.
            Assert.Equal(0, player.GetRmsPeaks()[1]);
            player.Volume = 50;
            player.Pitch = 2;
            player.Tempo = 100;
            float start = player.Position;
            Thread.Sleep(500);
            // About 1 s of track passes in 500 ms, so tempo 100 roughly doubles the speed; the
            // range allows for timing.
            Assert.InRange(player.Position - start, 0.8f, 1.5f);
            // Each setter raised its own event once with the new value, in the order set;
            // PreventCliking raised none.
            Assert.Equal(new[] { "gain 6", "pan -100", "volume 50", "pitch 2", "tempo 100" }, changes);
        }

        [Fact]
        public void EqualizerKeepsItsGainsForTheNextStream()
        {
            PlayTone(2);
            Equalizer10 first = player.Equalizer;
            first.SetBandGain(3, 6f);
            Assert.Equal(6f, first.GetBandGain(3));
            // Playing again gives a new Equalizer object, yet band 3 keeps its gain of 6 and
            // untouched band 4 stays at 0.
            player.Play();
            Assert.NotSame(first, player.Equalizer);
            Assert.Equal(6f, player.Equalizer.GetBandGain(3));
            Assert.Equal(0f, player.Equalizer.GetBandGain(4));
        }

        [Fact]
        public void CurrentProfileReachesTheTempoStream()
        {
            TimeStretchProfileManager.Initialize("Speech");
            PlayTone(1);
            Assert.Equal(40, player.SequenceMilliseconds);
            Assert.Equal(8, player.OverlapMilliSeconds);
            Assert.True(player.UseAAFilter);

            // An unknown name falls back to Default, which also leaves that shared profile current
            // for later tests.
            TimeStretchProfileManager.Initialize("no such profile");
            Assert.Equal("Default", TimeStretchProfileManager.CurrentProfile.Name);
        }

        [Fact]
        public void RecordsWhilePlayingIntoAWavFileUntilTheNextPlay()
        {
            List<bool> recording = new List<bool>();
            player.RecStatusChanged += recording.Add;
            player.RecordWhilePlaying = true;
            player.RecordingFileName = folder + "first.wav";
            PlayTone(5);
            player.RecordingFileName = folder + "take.wav";
            PlayTone(0.5);
            Assert.True(Pump(() => recording.Count == 4));
            // Each play starts a recording, and the next play or the take's end stops it, hence
            // true, false, true, false.
            Assert.Equal(new[] { true, false, true, false }, recording);
            // Byte 24 holds the sample rate and byte 40 the data length. The data length must
            // equal the file size less the 44-byte header, the layout WaveWriter completes on
            // Close.
            foreach (string file in new[] { folder + "first.wav", player.RecordingFileName })
            {
                byte[] wav = File.ReadAllBytes(file);
                Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
                Assert.Equal(wav.Length - 44, BitConverter.ToInt32(wav, 40));
            }
            // More than 44100 bytes shows that the take's samples, not just its header, were
            // written.
            Assert.True(new FileInfo(player.RecordingFileName).Length > 44100);
        }

        [Fact]
        public void AFileThatIsNotWavRaisesAudioError()
        {
            string error = null;
            player.AudioError += message => error = message;
            player.FileName = folder + "song.mp3";
            File.WriteAllText(player.FileName, "not audio");
            player.Play();
            Assert.Contains("BASS_ERROR_FILEFORM", error);
            Assert.Equal(AudioStatusType.Stopped, player.Status);
        }

        [Fact]
        public void AutoGainBringsThePeakToFullScale()
        {
            // Half full scale needs 20·log10(1 / 0.5) ≈ 6.02 dB, which the call gives as 6.
            Assert.Equal(6, player.ComputeAutoGain(TestFiles.WriteWav(folder + "half.wav", 0.5, 0.5)));
        }

        [Fact]
        public void SpectrumShowsThePlayingTone()
        {
            PlayTone(2);
            // Counts bottom-row pixels that are not black; a single tone should light at least one
            // of the 128 columns and at most 40.
            Bitmap spectrum = player.DrawSpectrum(0, 128, 64);
            int lit = 0;
            for (int x = 0; x < 128; x++)
                if (spectrum.GetPixel(x, 63).ToArgb() != Color.Black.ToArgb()) lit++;
            Assert.InRange(lit, 1, 40);
        }
    }
}
