using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mTrax.Tests
{
    /// <summary>
    /// Temporary folders and the small audio files the tests play and tag.
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// Runs open, which shows a dialog of type T modally, and act on that dialog once it is
        /// open; a dialog still open 10 s later is closed.
        /// </summary>
        internal static void WithDialog<T>(Action open, Action<T> act) where T : Form
        {
            int ticks = 0;
            bool acted = false;
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                    if (dialog != null && !acted)
                    {
                        acted = true;
                        act(dialog);
                    }
                    if (dialog != null && ++ticks > 100) dialog.Close();
                };
                timer.Start();
                open();
            }
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "mTraxTests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes a 16-bit stereo PCM WAV file of a sine tone at the given amplitude (0..1).
        /// </summary>
        internal static string WriteWav(string path, double seconds, double amplitude = 0.5, int rate = 8000)
        {
            int frames = (int)(seconds * rate);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new[] { 'R', 'I', 'F', 'F' });
                w.Write(36 + frames * 4);
                w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                w.Write(16);
                w.Write((short)1);
                w.Write((short)2);
                w.Write(rate);
                w.Write(rate * 4);
                w.Write((short)4);
                w.Write((short)16);
                w.Write(new[] { 'd', 'a', 't', 'a' });
                w.Write(frames * 4);
                for (int i = 0; i < frames; i++)
                {
                    short sample = (short)(amplitude * 32767 * Math.Sin(2 * Math.PI * 440 * i / rate));
                    w.Write(sample);
                    w.Write(sample);
                }
            }
            return path;
        }
    }
}
