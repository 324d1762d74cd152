// Stand-in for Un4seen.Bass.Misc, the helpers of the BASS .NET wrapper, which cannot be had here:
// gain and pan DSPs, spectrum drawing and a WAV file writer, built on the BASS stand-in.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Un4seen.Bass.Misc
{
    /// <summary>A DSP on a channel that changes its float samples in place.</summary>
    public abstract class BaseDSP
    {
        private readonly DSPPROC proc;

        protected BaseDSP(int channel, int priority)
        {
            proc = Process;
            Bass.BASS_ChannelSetDSP(channel, proc, IntPtr.Zero, priority);
        }

        private void Process(int handle, int channel, IntPtr buffer, int length, IntPtr user)
        {
            float[] samples = new float[length / 4];
            Marshal.Copy(buffer, samples, 0, samples.Length);
            Process(samples);
            Marshal.Copy(samples, 0, buffer, samples.Length);
        }

        protected abstract void Process(float[] stereo);
    }

    public class DSP_Gain : BaseDSP
    {
        public DSP_Gain(int channel, int priority) : base(channel, priority)
        {
        }

        public double Gain_dBV { get; set; }

        protected override void Process(float[] stereo)
        {
            float factor = (float)Math.Pow(10, Gain_dBV / 20);
            for (int i = 0; i < stereo.Length; i++) stereo[i] *= factor;
        }
    }

    public class DSP_Pan : BaseDSP
    {
        public DSP_Pan(int channel, int priority) : base(channel, priority)
        {
        }

        /// <summary>-1 is left only, 0 the middle, 1 right only.</summary>
        public double Pan { get; set; }

        protected override void Process(float[] stereo)
        {
            float left = (float)Math.Min(1, 1 - Pan), right = (float)Math.Min(1, 1 + Pan);
            for (int i = 0; i + 1 < stereo.Length; i += 2)
            {
                stereo[i] *= left;
                stereo[i + 1] *= right;
            }
        }
    }

    /// <summary>Draws a channel's current spectrum, keeping the peak of each bar.</summary>
    public class Visuals
    {
        private readonly float[] fft = new float[256];
        private float[] peaks = new float[0];

        /// <summary>
        /// highQuality is ignored in this stub, unlike BASS.NET, where true selects anti-aliased
        /// drawing.
        /// </summary>
        public Bitmap CreateSpectrum(int channel, int width, int height, Color color1, Color color2, Color background, bool linear, bool fullSpectrum, bool highQuality)
        {
            return Draw(channel, width, height, color1, color2, background, linear, fullSpectrum, 1, 0);
        }

        public Bitmap CreateSpectrumLine(int channel, int width, int height, Color color1, Color color2, Color background, int linewidth, int distance, bool linear, bool fullSpectrum, bool highQuality)
        {
            return Draw(channel, width, height, color1, color2, background, linear, fullSpectrum, linewidth, distance);
        }

        public void ClearPeaks()
        {
            peaks = new float[0];
        }

        private Bitmap Draw(int channel, int width, int height, Color color1, Color color2, Color background, bool linear, bool fullSpectrum, int lineWidth, int distance)
        {
            if (Bass.BASS_ChannelGetData(channel, fft, (int)BASSData.BASS_DATA_FFT512) < 0) return null;
            int bins = fullSpectrum ? fft.Length : fft.Length / 2;
            int step = lineWidth + distance, bars = Math.Max(1, width / step);
            if (peaks.Length != bars) peaks = new float[bars];
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen bar = new Pen(color1, lineWidth))
            using (Pen peak = new Pen(color2))
            {
                g.Clear(background);
                for (int x = 0; x < bars; x++)
                {
                    float value = fft[x * bins / bars];
                    float level = Math.Min(1f, linear ? value : (float)Math.Sqrt(value));
                    peaks[x] = Math.Max(level, peaks[x] * 0.95f);
                    int left = x * step + lineWidth / 2;
                    g.DrawLine(bar, left, height, left, height - level * height);
                    g.DrawLine(peak, left - lineWidth / 2, height - peaks[x] * height, left + lineWidth / 2, height - peaks[x] * height);
                }
            }
            return bitmap;
        }
    }

    /// <summary>Writes PCM data into a WAV file, whose header is completed on Close.</summary>
    public class WaveWriter
    {
        private readonly BinaryWriter writer;
        private int dataLength;

        public WaveWriter(string fileName, int numChannels, int sampleRate, int bitsPerSample)
        {
            writer = new BinaryWriter(new FileStream(fileName, FileMode.Create));
            int blockAlign = numChannels * bitsPerSample / 8;
            writer.Write(0x46464952);
            writer.Write(0);
            writer.Write(0x45564157);
            writer.Write(0x20746d66);
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)numChannels);
            writer.Write(sampleRate);
            writer.Write(sampleRate * blockAlign);
            writer.Write((short)blockAlign);
            writer.Write((short)bitsPerSample);
            writer.Write(0x61746164);
            writer.Write(0);
        }

        public void Write(byte[] buffer, int length)
        {
            writer.Write(buffer, 0, length);
            dataLength += length;
        }

        public void Close()
        {
            writer.Seek(4, SeekOrigin.Begin);
            writer.Write(36 + dataLength);
            writer.Seek(40, SeekOrigin.Begin);
            writer.Write(dataLength);
            writer.Close();
        }
    }
}
