// Stand-in for the BASS audio library, its add-ons and its .NET wrapper (Un4seen.Bass), which
// cannot be had here. It is the audio engine and the sound device, with no sound output: it opens
// PCM WAV files only, keeps each channel's state, and moves a playing channel's position with the
// clock. Levels and FFT data are computed from the file's samples at the current position, after
// the channel's DSPs; the one recording device delivers silence.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Un4seen.Bass
{
    public enum BASSInit { BASS_DEVICE_DEFAULT = 0 }

    [Flags]
    public enum BASSFlag { BASS_DEFAULT = 0, BASS_FX_FREESOURCE = 0x10000, BASS_STREAM_DECODE = 0x200000 }

    public enum BASSActive { BASS_ACTIVE_STOPPED = 0, BASS_ACTIVE_PLAYING = 1, BASS_ACTIVE_STALLED = 2, BASS_ACTIVE_PAUSED = 3 }

    public enum BASSError
    {
        BASS_OK = 0, BASS_ERROR_FILEOPEN = 2, BASS_ERROR_HANDLE = 5, BASS_ERROR_INIT = 8, BASS_ERROR_ALREADY = 14,
        BASS_ERROR_ILLPARAM = 20, BASS_ERROR_DEVICE = 23, BASS_ERROR_NOPLAY = 24, BASS_ERROR_DECODE = 38, BASS_ERROR_ENDED = 45, BASS_ERROR_FILEFORM = 41
    }

    public enum BASSAttribute
    {
        BASS_ATTRIB_VOL = 2,
        BASS_ATTRIB_TEMPO = 0x10000,
        BASS_ATTRIB_TEMPO_PITCH = 0x10001,
        BASS_ATTRIB_TEMPO_OPTION_USE_AA_FILTER = 0x10010,
        BASS_ATTRIB_TEMPO_OPTION_AA_FILTER_LENGTH = 0x10011,
        BASS_ATTRIB_TEMPO_OPTION_SEQUENCE_MS = 0x10013,
        BASS_ATTRIB_TEMPO_OPTION_SEEKWINDOW_MS = 0x10014,
        BASS_ATTRIB_TEMPO_OPTION_OVERLAP_MS = 0x10015
    }

    public enum BASSData { BASS_DATA_FFT512 = unchecked((int)0x80000001), BASS_DATA_FLOAT = 0x40000000 }

    public enum BASSLevel { BASS_LEVEL_RMS = 4 }

    public enum BASSSync { BASS_SYNC_POS = 0, BASS_SYNC_MIXTIME = 0x40000000 }

    public enum BASSFXType { BASS_FX_BFX_PEAKEQ = 0x10004 }

    public delegate void SYNCPROC(int handle, int channel, int data, IntPtr user);

    public delegate void DSPPROC(int handle, int channel, IntPtr buffer, int length, IntPtr user);

    public delegate bool RECORDPROC(int handle, IntPtr buffer, int length, IntPtr user);

    public class BASS_INFO
    {
        public int latency;
    }

    public class BASS_DEVICEINFO
    {
        public string name;
    }

    public static class BassNet
    {
        internal static string Email;

        public static void Registration(string email, string registrationKey)
        {
            Email = email;
        }
    }

    internal class Channel
    {
        internal int Handle;
        internal byte[] Data;
        internal int DataOffset;
        internal long Length;
        internal int Rate;
        internal int Chans;
        internal int Bits;
        internal bool Decode;
        internal Channel Source;
        internal BASSActive State;
        internal long Pos;
        internal double Clock;
        internal readonly Dictionary<BASSAttribute, float> Attributes = new Dictionary<BASSAttribute, float>();
        internal readonly Dictionary<int, KeyValuePair<long, SYNCPROC>> Syncs = new Dictionary<int, KeyValuePair<long, SYNCPROC>>();
        internal readonly List<DSPPROC> Dsps = new List<DSPPROC>();
        internal readonly Dictionary<int, Dictionary<int, float>> Fx = new Dictionary<int, Dictionary<int, float>>();
        internal Timer Recorder;
        // Set while a position sync runs, so that the calls it makes do not move the channel on.
        internal bool InSync;

        internal int BlockAlign { get { return Chans * Bits / 8; } }

        internal float Sample(long byteIndex)
        {
            int i = DataOffset + (int)byteIndex;
            return Bits == 16 ? BitConverter.ToInt16(Data, i) / 32768f : (Data[i] - 128) / 128f;
        }
    }

    public static class Bass
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<int, Channel> channels = new Dictionary<int, Channel>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static int nextHandle = 0x10000;
        private static bool initialized;
        private static bool recordInitialized;
        private static float volume = 1f;
        [ThreadStatic] private static BASSError error;

        private static bool Fail(BASSError code)
        {
            error = code;
            return false;
        }

        private static int FailHandle(BASSError code)
        {
            error = code;
            return 0;
        }

        private static bool Ok()
        {
            error = BASSError.BASS_OK;
            return true;
        }

        internal static Channel Find(int handle)
        {
            Channel channel;
            if (channels.TryGetValue(handle, out channel))
            {
                Advance(channel);
                return channel;
            }
            Fail(BASSError.BASS_ERROR_HANDLE);
            return null;
        }

        private static int Add(Channel channel)
        {
            channel.Handle = ++nextHandle;
            channels[channel.Handle] = channel;
            Ok();
            return channel.Handle;
        }

        // Moves a playing channel's position on by the time passed, at its tempo, calling the
        // position syncs it passes; at the end it stops unless a sync moved it back.
        private static void Advance(Channel c)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (c.State != BASSActive.BASS_ACTIVE_PLAYING || c.InSync)
            {
                c.Clock = now;
                return;
            }
            float tempo;
            c.Attributes.TryGetValue(BASSAttribute.BASS_ATTRIB_TEMPO, out tempo);
            long from = c.Pos;
            long to = from + (long)((now - c.Clock) * (1 + tempo / 100) * c.Rate) * c.BlockAlign;
            c.Clock = now;
            foreach (KeyValuePair<int, KeyValuePair<long, SYNCPROC>> s in new List<KeyValuePair<int, KeyValuePair<long, SYNCPROC>>>(c.Syncs))
            {
                if (from < s.Value.Key && s.Value.Key <= Math.Min(to, c.Length))
                {
                    c.Pos = s.Value.Key;
                    c.InSync = true;
                    s.Value.Value(s.Key, c.Handle, 0, IntPtr.Zero);
                    c.InSync = false;
                    if (c.Pos != s.Value.Key)
                    {
                        return;
                    }
                }
            }
            c.Pos = Math.Min(to, c.Length);
            if (c.Pos == c.Length)
            {
                c.State = BASSActive.BASS_ACTIVE_STOPPED;
            }
        }

        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            lock (sync)
            {
                if (device > 1) return Fail(BASSError.BASS_ERROR_DEVICE);
                if (initialized) return Fail(BASSError.BASS_ERROR_ALREADY);
                initialized = true;
                return Ok();
            }
        }

        public static bool BASS_Free()
        {
            lock (sync)
            {
                if (!initialized) return Fail(BASSError.BASS_ERROR_INIT);
                foreach (int handle in new List<int>(channels.Keys)) BASS_StreamFree(handle);
                initialized = false;
                return Ok();
            }
        }

        public static int BASS_GetVersion()
        {
            return 0x02041100;
        }

        public static BASSError BASS_ErrorGetCode()
        {
            return error;
        }

        public static int BASS_GetDevice()
        {
            return initialized ? 1 : -1;
        }

        public static BASS_DEVICEINFO BASS_GetDeviceInfo(int device)
        {
            return device == 1 ? new BASS_DEVICEINFO { name = "Default (no sound output)" } : null;
        }

        public static BASS_INFO BASS_GetInfo()
        {
            return initialized ? new BASS_INFO { latency = 20 } : null;
        }

        /// <summary>Plug-ins are native libraries, which this stand-in cannot load.</summary>
        public static int BASS_PluginLoad(string file)
        {
            Fail(File.Exists(file) ? BASSError.BASS_ERROR_FILEFORM : BASSError.BASS_ERROR_FILEOPEN);
            return 0;
        }

        public static bool BASS_SetVolume(float value)
        {
            if (value < 0 || value > 1) return Fail(BASSError.BASS_ERROR_ILLPARAM);
            volume = value;
            return Ok();
        }

        public static float BASS_GetVolume()
        {
            return volume;
        }

        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            lock (sync)
            {
                if (!initialized) return FailHandle(BASSError.BASS_ERROR_INIT);
                byte[] data;
                try
                {
                    data = File.ReadAllBytes(file);
                }
                catch (Exception)
                {
                    return FailHandle(BASSError.BASS_ERROR_FILEOPEN);
                }
                Channel c = ReadWave(data);
                if (c == null) return FailHandle(BASSError.BASS_ERROR_FILEFORM);
                c.Decode = (flags & BASSFlag.BASS_STREAM_DECODE) != 0;
                return Add(c);
            }
        }

        // Reads the format and the data chunk of a PCM RIFF WAVE file.
        private static Channel ReadWave(byte[] data)
        {
            if (data.Length < 12 || BitConverter.ToInt32(data, 0) != 0x46464952 || BitConverter.ToInt32(data, 8) != 0x45564157) return null;
            Channel c = new Channel { Data = data };
            for (int i = 12; i + 8 <= data.Length; i += 8 + ((BitConverter.ToInt32(data, i + 4) + 1) & ~1))
            {
                int id = BitConverter.ToInt32(data, i), size = BitConverter.ToInt32(data, i + 4);
                if (id == 0x20746d66)
                {
                    if (BitConverter.ToInt16(data, i + 8) != 1) return null;
                    c.Chans = BitConverter.ToInt16(data, i + 10);
                    c.Rate = BitConverter.ToInt32(data, i + 12);
                    c.Bits = BitConverter.ToInt16(data, i + 22);
                }
                else if (id == 0x61746164 && c.Rate > 0)
                {
                    c.DataOffset = i + 8;
                    c.Length = Math.Min(size, data.Length - c.DataOffset) / c.BlockAlign * c.BlockAlign;
                    return c.Bits == 8 || c.Bits == 16 ? c : null;
                }
            }
            return null;
        }

        internal static int CreateTempo(int source, BASSFlag flags)
        {
            lock (sync)
            {
                Channel s = Find(source);
                if (s == null) return 0;
                if (!s.Decode) return FailHandle(BASSError.BASS_ERROR_DECODE);
                Channel c = new Channel { Data = s.Data, DataOffset = s.DataOffset, Length = s.Length, Rate = s.Rate, Chans = s.Chans, Bits = s.Bits, Pos = s.Pos };
                if ((flags & BASSFlag.BASS_FX_FREESOURCE) != 0) c.Source = s;
                return Add(c);
            }
        }

        public static bool BASS_StreamFree(int handle)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                channels.Remove(handle);
                c.State = BASSActive.BASS_ACTIVE_STOPPED;
                if (c.Recorder != null) c.Recorder.Dispose();
                if (c.Source != null) channels.Remove(c.Source.Handle);
                return Ok();
            }
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                if (c.Decode) return Fail(BASSError.BASS_ERROR_DECODE);
                if (restart || c.Pos >= c.Length) c.Pos = 0;
                c.State = BASSActive.BASS_ACTIVE_PLAYING;
                c.Clock = clock.Elapsed.TotalSeconds;
                return Ok();
            }
        }

        public static bool BASS_ChannelPause(int handle)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                if (c.State != BASSActive.BASS_ACTIVE_PLAYING) return Fail(BASSError.BASS_ERROR_ALREADY);
                c.State = BASSActive.BASS_ACTIVE_PAUSED;
                return Ok();
            }
        }

        public static bool BASS_ChannelStop(int handle)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                c.State = BASSActive.BASS_ACTIVE_STOPPED;
                if (c.Recorder != null) c.Recorder.Dispose();
                return Ok();
            }
        }

        public static BASSActive BASS_ChannelIsActive(int handle)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                return c == null ? BASSActive.BASS_ACTIVE_STOPPED : c.State;
            }
        }

        public static long BASS_ChannelGetLength(int handle)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                return c == null ? -1 : c.Length;
            }
        }

        public static long BASS_ChannelGetPosition(int handle)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                return c == null ? -1 : c.Pos;
            }
        }

        public static bool BASS_ChannelSetPosition(int handle, long pos)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                if (pos < 0 || pos > c.Length) return Fail(BASSError.BASS_ERROR_ILLPARAM);
                c.Pos = pos / c.BlockAlign * c.BlockAlign;
                return Ok();
            }
        }

        public static bool BASS_ChannelSetPosition(int handle, double seconds)
        {
            return BASS_ChannelSetPosition(handle, BASS_ChannelSeconds2Bytes(handle, seconds));
        }

        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                return c == null ? -1 : (double)pos / c.BlockAlign / c.Rate;
            }
        }

        public static long BASS_ChannelSeconds2Bytes(int handle, double pos)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                return c == null ? -1 : (long)(pos * c.Rate) * c.BlockAlign;
            }
        }

        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                c.Attributes[attrib] = value;
                return Ok();
            }
        }

        public static bool BASS_ChannelGetAttribute(int handle, BASSAttribute attrib, ref float value)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null || !c.Attributes.TryGetValue(attrib, out value)) return Fail(BASSError.BASS_ERROR_ILLPARAM);
                return Ok();
            }
        }

        public static int BASS_ChannelSetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return 0;
                c.Syncs[++nextHandle] = new KeyValuePair<long, SYNCPROC>(param, proc);
                Ok();
                return nextHandle;
            }
        }

        public static bool BASS_ChannelRemoveSync(int handle, int sync)
        {
            lock (Bass.sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                return c.Syncs.Remove(sync) ? Ok() : Fail(BASSError.BASS_ERROR_HANDLE);
            }
        }

        public static int BASS_ChannelSetDSP(int handle, DSPPROC proc, IntPtr user, int priority)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return 0;
                c.Dsps.Add(proc);
                Ok();
                return ++nextHandle;
            }
        }

        public static int BASS_ChannelSetFX(int handle, BASSFXType type, int priority)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return 0;
                c.Fx[++nextHandle] = new Dictionary<int, float>();
                Ok();
                return nextHandle;
            }
        }

        public static bool BASS_ChannelRemoveFX(int handle, int fx)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                return c.Fx.Remove(fx) ? Ok() : Fail(BASSError.BASS_ERROR_HANDLE);
            }
        }

        private static Dictionary<int, float> FindFx(int fx)
        {
            foreach (Channel c in channels.Values)
            {
                if (c.Fx.ContainsKey(fx)) return c.Fx[fx];
            }
            Fail(BASSError.BASS_ERROR_HANDLE);
            return null;
        }

        /// <summary>Stores a peaking equalizer band's gain.</summary>
        public static bool BASS_FXSetParameters(int handle, object par)
        {
            lock (sync)
            {
                Dictionary<int, float> bands = FindFx(handle);
                AddOn.Fx.BASS_BFX_PEAKEQ eq = (AddOn.Fx.BASS_BFX_PEAKEQ)par;
                if (bands == null) return false;
                bands[eq.lBand] = eq.fGain;
                return Ok();
            }
        }

        public static bool BASS_FXGetParameters(int handle, object par)
        {
            lock (sync)
            {
                Dictionary<int, float> bands = FindFx(handle);
                AddOn.Fx.BASS_BFX_PEAKEQ eq = (AddOn.Fx.BASS_BFX_PEAKEQ)par;
                if (bands == null || !bands.TryGetValue(eq.lBand, out eq.fGain)) return Fail(BASSError.BASS_ERROR_ILLPARAM);
                return Ok();
            }
        }

        // The frames from the position on, as floats, through the channel's DSPs.
        private static float[] Samples(Channel c, int frames)
        {
            float[] samples = new float[frames * c.Chans];
            int bytesPerSample = c.Bits / 8;
            for (int i = 0; i < samples.Length && c.Pos + (long)i * bytesPerSample < c.Length; i++)
            {
                samples[i] = c.Sample(c.Pos + (long)i * bytesPerSample);
            }
            GCHandle pinned = GCHandle.Alloc(samples, GCHandleType.Pinned);
            try
            {
                foreach (DSPPROC dsp in c.Dsps)
                {
                    dsp(0, c.Handle, pinned.AddrOfPinnedObject(), samples.Length * 4, IntPtr.Zero);
                }
            }
            finally
            {
                pinned.Free();
            }
            return samples;
        }

        /// <summary>
        /// FFT512 gives 256 magnitudes at the position; otherwise (length | BASS_DATA_FLOAT) reads
        /// samples as floats and, on a decoding channel, moves the position past them.
        /// </summary>
        public static int BASS_ChannelGetData(int handle, float[] buffer, int length)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return -1;
                if (length == (int)BASSData.BASS_DATA_FFT512)
                {
                    float[] mono = Samples(c, 512);
                    for (int k = 0; k < 256; k++)
                    {
                        double re = 0, im = 0;
                        for (int n = 0; n < 512; n++)
                        {
                            float x = mono[n * c.Chans] * (float)(0.5 - 0.5 * Math.Cos(2 * Math.PI * n / 511));
                            re += x * Math.Cos(2 * Math.PI * k * n / 512);
                            im -= x * Math.Sin(2 * Math.PI * k * n / 512);
                        }
                        buffer[k] = (float)(Math.Sqrt(re * re + im * im) / 128);
                    }
                    Ok();
                    return 512 * c.BlockAlign;
                }
                int count = (length & ~(int)BASSData.BASS_DATA_FLOAT) / 4 / c.Chans;
                count = (int)Math.Min(count, (c.Length - c.Pos) / c.BlockAlign);
                if (count <= 0) return FailHandle(BASSError.BASS_ERROR_ENDED) - 1;
                Array.Copy(Samples(c, count), buffer, count * c.Chans);
                if (c.Decode) c.Pos += count * c.BlockAlign;
                Ok();
                return count * c.Chans * 4;
            }
        }

        /// <summary>The RMS level of each channel over length seconds from the position.</summary>
        public static bool BASS_ChannelGetLevel(int handle, float[] level, float length, BASSLevel flags)
        {
            lock (sync)
            {
                Channel c = Find(handle);
                if (c == null) return false;
                if (c.State != BASSActive.BASS_ACTIVE_PLAYING) return Fail(BASSError.BASS_ERROR_NOPLAY);
                int frames = Math.Max(1, (int)(length * c.Rate));
                float[] samples = Samples(c, frames);
                for (int ch = 0; ch < level.Length && ch < c.Chans; ch++)
                {
                    double sum = 0;
                    for (int i = ch; i < samples.Length; i += c.Chans) sum += samples[i] * samples[i];
                    level[ch] = (float)Math.Sqrt(sum / frames);
                }
                return Ok();
            }
        }

        public static int BASS_RecordGetDeviceCount()
        {
            return 1;
        }

        public static bool BASS_RecordInit(int device)
        {
            lock (sync)
            {
                if (device > 0) return Fail(BASSError.BASS_ERROR_DEVICE);
                if (recordInitialized) return Fail(BASSError.BASS_ERROR_ALREADY);
                recordInitialized = true;
                return Ok();
            }
        }

        public static bool BASS_RecordFree()
        {
            lock (sync)
            {
                if (!recordInitialized) return Fail(BASSError.BASS_ERROR_INIT);
                recordInitialized = false;
                return Ok();
            }
        }

        /// <summary>Records silence, handing 16-bit blocks of 50 ms to proc until it returns false.</summary>
        public static int BASS_RecordStart(int freq, int chans, BASSFlag flags, RECORDPROC proc, IntPtr user)
        {
            lock (sync)
            {
                if (!recordInitialized) return FailHandle(BASSError.BASS_ERROR_INIT);
                Channel c = new Channel { Rate = freq, Chans = chans, Bits = 16, State = BASSActive.BASS_ACTIVE_PLAYING };
                int handle = Add(c);
                int blockLength = freq / 20 * c.BlockAlign;
                c.Recorder = new Timer(delegate
                {
                    lock (sync)
                    {
                        IntPtr block = Marshal.AllocHGlobal(blockLength);
                        Marshal.Copy(new byte[blockLength], 0, block, blockLength);
                        if (c.State == BASSActive.BASS_ACTIVE_PLAYING && !proc(handle, block, blockLength, user))
                        {
                            c.State = BASSActive.BASS_ACTIVE_STOPPED;
                        }
                        Marshal.FreeHGlobal(block);
                    }
                }, null, 50, 50);
                return handle;
            }
        }
    }
}

namespace Un4seen.Bass.AddOn.Fx
{
    public class BASS_BFX_PEAKEQ
    {
        public int lBand;
        public float fBandwidth;
        public float fCenter;
        public float fGain;
    }

    public static class BassFx
    {
        /// <summary>A playable stream over a decoding one, at the rate BASS_ATTRIB_TEMPO sets.</summary>
        public static int BASS_FX_TempoCreate(int channel, BASSFlag flags)
        {
            return Bass.CreateTempo(channel, flags);
        }
    }
}

namespace Un4seen.Bass.AddOn.Enc
{
    public static class BassEnc
    {
        public static int BASS_Encode_GetVersion()
        {
            return 0x02041100;
        }
    }
}

namespace Un4seen.Bass.AddOn.Midi
{
    public static class BassMidi
    {
        public static int BASS_MIDI_GetVersion()
        {
            return 0x02041100;
        }
    }
}
