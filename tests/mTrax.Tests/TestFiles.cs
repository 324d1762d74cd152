using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mTrax.Tests
{
    /// <summary>
    /// Temporary folders and the small audio files the tests play and tag.
    /// </summary>
    internal static class TestFiles
    {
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
