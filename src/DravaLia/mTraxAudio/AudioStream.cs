using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Midi;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.Misc;
using Un4seen.Bass;
using DravaLia.Common.Logging;
using DravaLia.mTraxAudio;


namespace DravaLia.mTraxAudio
{
    /// <summary>
    /// One playback channel together with its gain, pan, equalizer, tempo, spectrum and recording
    /// state.
    /// </summary>
    public class AudioStream
    {
        // Error EventHandler.
        public event ErrorEventHandler AudioError;
        // Gain EventHandler.
        public event GainChangedEventHandler GainChanged;
        // Pan EventHandler.
        public event PanChangedEventHandler PanChanged;
        // Pitch EventHandler.
        public event PitchChangedEventHandler PitchChanged;
        // Position EventHandler.
        public event PositionChangedEventHandler PositionChanged;
        // RecStatus EventHandler.
        public event RecStatusChangedEventHandler RecStatusChanged;
        // Tempo EventHandler.
        public event TempoChangedEventHandler TempoChanged;
        // Volume EventHandler.
        public event VolumeChangedEventHandler VolumeChanged;
        // Raised when playback reaches the end without looping.
        public event TrackEndEventHandler TrackEnd;
        #region Fields

        // This indicates whether the decoder Stream can be converted to an Mp3
        public bool CanConvertToMp3;
        /// <summary>
        /// The Equalizer for the player.
        /// </summary>
        public Equalizer10 Equalizer;
        // This is the Recording FileName to use
        public string RecordingFileName;
        // This indicates whether we are Recording when playing
        public bool RecordWhilePlaying;
        // This is the Dsp.Gain instance that will be used for this stream
        private DSP_Gain dspGain;
        // This is the Dsp.Pan instance that will be used for this stream
        private DSP_Pan dspPan;
        // if we should prevent cliking when changing audio levels
        private bool preventClicking;
        private int recordHandle;
        private float endPosition;
        // The Audio Recording thread.
        private Thread threadAudioRecording;
        private float[] rms;
        private Visuals visuals;
        // These indicate the positions
        private float loopEnd;
        private string recordDirectory;
        private int streamEQ;
        private float currentGain;
        private float currentPan;
        private int recordingDevice;
        private int streamFX;
        private float tempo;
        private float currentPitch;
        private int volume = 100;
        private int loopSync;
        private WaveWriter waveWriter;
        private RECORDPROC recordProc;
        private SYNCPROC loopProc;
        // Raises PositionChanged while the stream plays, and TrackEnd when it stops on its own.
        private System.Windows.Forms.Timer positionTimer;
        /// <summary>
        /// This is static, so one logger serves every AudioStream. The constructor sets it, not
        /// type load, so it stays null until the first instance is created.
        /// </summary>
        internal static Logger logger;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Each new instance overwrites the shared logger, so every existing stream then logs to
        /// the one passed last.
        /// </summary>
        public AudioStream(Logger evtLog)
        {
            logger = evtLog;
            Equalizer = new Equalizer10(0);
            visuals = new Visuals();
            recordProc = new RECORDPROC(RecordProc);
            loopProc = new SYNCPROC(LoopProc);
            positionTimer = new System.Windows.Forms.Timer();
            positionTimer.Interval = 100;
            positionTimer.Tick += new EventHandler(positionTimer_Tick);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This is static: one value is shared by all streams, unlike the per-stream Volume.
        /// </summary>
        public static float OutPutDeviceVolume
        {
            get { return Bass.BASS_GetVolume(); }
            set { Bass.BASS_SetVolume(value); }
        }

        public int AntiAliasAFilterLength
        {
            get { return (int)GetAttribute(BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_AA_FILTER_LENGTH); }
            set { Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_AA_FILTER_LENGTH, value); }
        }

        /// <summary>
        /// The end of the loop, in seconds; 0 loops to the end of the file.
        /// </summary>
        public float EndPosition
        {
            get { return endPosition; }
            set { endPosition = value; }
        }

        // The public properties.
        public string FileName { get; set; }

        /// <summary>
        /// The gain in dB, applied through the gain DSP.
        /// </summary>
        public int Gain
        {
            get { return (int)currentGain; }
            set
            {
                float from = currentGain;
                currentGain = value;
                if (dspGain != null)
                {
                    Ramp(from, value, delegate(double level) { dspGain.Gain_dBV = level; });
                }
                OnGainChanged(value);
            }
        }

        public bool IsAudioPlaying
        {
            get { return Status == AudioStatusType.Playing; }
        }

        public int LatencyInBytes
        {
            get { return Seconds2Bytes(LatencyInSeconds); }
        }

        public float LatencyInSeconds
        {
            get { return Bass.BASS_GetInfo().latency / 1000f; }
        }

        // This returns the length of this stream.
        public int LengthInMilliSeconds
        {
            get { return (int)(TimeTotal * 1000); }
        }

        public int OverlapMilliSeconds
        {
            get { return (int)GetAttribute(BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_OVERLAP_MS); }
            set { Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_OVERLAP_MS, value); }
        }

        public bool PreventCliking
        {
            get { return preventClicking; }
            set { preventClicking = value; }
        }

        // This indicates whether this device is using the Anti-Aliasing Filter
        public bool UseAAFilter
        {
            get { return GetAttribute(BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_USE_AA_FILTER) != 0; }
            set { Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_USE_AA_FILTER, value ? 1 : 0); }
        }

        /// <summary>
        /// The pan from -100 (left) to 100 (right), applied through the pan DSP.
        /// </summary>
        public int Pan
        {
            get { return (int)currentPan; }
            set
            {
                float from = currentPan;
                currentPan = value;
                if (dspPan != null)
                {
                    Ramp(from / 100.0, value / 100.0, delegate(double level) { dspPan.Pan = level; });
                }
                OnPanChanged(value);
            }
        }

        /// <summary>
        /// The pitch change in semitones, applied to the tempo stream.
        /// </summary>
        public float Pitch
        {
            get { return currentPitch; }
            set
            {
                currentPitch = value;
                Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO_PITCH, value);
                OnPitchChanged(value);
            }
        }

        // This returns the Position of the current playback.
        public float Position
        {
            get { return streamEQ == 0 ? 0 : (float)Bytes2Seconds((int)Bass.BASS_ChannelGetPosition(streamEQ)); }
            set
            {
                Bass.BASS_ChannelSetPosition(streamEQ, value);
                OnPositionChanged(value);
            }
        }

        public int PositionInMilliSeconds
        {
            get { return (int)(Position * 1000); }
            set { Position = value / 1000f; }
        }

        public int SeekWindowMilliseconds
        {
            get { return (int)GetAttribute(BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_SEEKWINDOW_MS); }
            set { Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_SEEKWINDOW_MS, value); }
        }

        public int SequenceMilliseconds
        {
            get { return (int)GetAttribute(BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_SEQUENCE_MS); }
            set { Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO_OPTION_SEQUENCE_MS, value); }
        }

        // These indicates the different positions
        public float StartPosition { get; set; }

        public AudioStatusType Status
        {
            get
            {
                switch (Bass.BASS_ChannelIsActive(streamEQ))
                {
                    case BASSActive.BASS_ACTIVE_PLAYING:
                    case BASSActive.BASS_ACTIVE_STALLED:
                        return AudioStatusType.Playing;
                    case BASSActive.BASS_ACTIVE_PAUSED:
                        return AudioStatusType.Paused;
                    default:
                        return AudioStatusType.Stopped;
                }
            }
        }

        // The handle of the Bass Stream: the decoding stream of the file.
        public int Stream { get; private set; }

        /// <summary>
        /// The tempo stream over Stream, which plays.
        /// </summary>
        public int StreamFX
        {
            get { return streamFX; }
        }

        public float Tempo
        {
            get { return tempo; }
            set
            {
                // The value is stored before the BASS call, so the getter and TempoChanged report
                // the requested value even if BASS rejects it.
                tempo = value;

                // The attribute is applied to streamEQ, not streamFX, so streamEQ must hold the
                // BASS_FX tempo stream. The value is a percent change: 0 keeps the original speed
                // and 10 plays 10% faster. The call's result is not checked.
                Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO, tempo);
                // This is raised on every set, including when the value is unchanged.
                OnTempoChanged(tempo);

            }
        }

        public float TimeElasped
        {
            get { return Position; }
        }

        public string TimeElaspedString
        {
            get { return TimeFormat(TimeElasped, false); }
        }

        public float TimeRemaining
        {
            get { return TimeTotal - TimeElasped; }
        }

        // This returns the current time of the player as an readable string.
        public string TimeRemainingString
        {
            get { return TimeFormat(TimeRemaining, false); }
        }

        public float TimeTotal
        {
            get { return streamEQ == 0 ? 0 : (float)Bytes2Seconds((int)Bass.BASS_ChannelGetLength(streamEQ)); }
        }

        public string TimeTotalString
        {
            get { return TimeFormat(TimeTotal, false); }
        }

        /// <summary>
        /// The volume from 0 to 100.
        /// </summary>
        public int Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_VOL, value / 100f);
                OnVolumeChanged(value);
            }
        }

        /// <summary>
        /// This is private, so callers change looping only through LoopToggle.
        /// </summary>
        private bool IsLooping { get; set; }

        private long LoopStartBytes { get; set; }

        #endregion Properties

        #region Methods

        public void ClearSpectrumPeaks()
        {
            visuals.ClearPeaks();
        }

        /// <summary>
        /// Scans the file and returns the gain, in dB, that brings its peak to full scale.
        /// </summary>
        public short ComputeAutoGain(string fileName)
        {
            int decoder = Bass.BASS_StreamCreateFile(fileName, 0, 0, BASSFlag.BASS_STREAM_DECODE);
            if (decoder == 0)
            {
                OnError("Unable to open " + fileName + ": " + Bass.BASS_ErrorGetCode());
                return 0;
            }
            float peak = 0;
            float[] buffer = new float[4096];
            int length;
            while ((length = Bass.BASS_ChannelGetData(decoder, buffer, buffer.Length * 4 | (int)BASSData.BASS_DATA_FLOAT)) > 0)
            {
                for (int i = 0; i < length / 4; i++)
                {
                    peak = Math.Max(peak, Math.Abs(buffer[i]));
                }
            }
            Bass.BASS_StreamFree(decoder);
            return peak == 0 ? (short)0 : (short)Math.Round(-20 * Math.Log10(peak));
        }

        // This function continues the current playback.
        public void Continue()
        {
            Bass.BASS_ChannelPlay(streamEQ, false);
            positionTimer.Start();
        }

        /// <summary>
        /// Draws a spectrum of a particular type 
        /// </summary>
        /// <param name="spectrumType">1 draws lines, any other value bars</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Bitmap DrawSpectrum(int spectrumType, int width, int height)
        {
            if (spectrumType == 1)
            {
                return visuals.CreateSpectrumLine(streamEQ, width, height, Color.Lime, Color.Red, Color.Black, 2, 1, false, false, false);
            }
            return visuals.CreateSpectrum(streamEQ, width, height, Color.Lime, Color.Red, Color.Black, false, false, false);
        }

        /// <summary>
        /// The current RMS level of the left and right channels, from 0 to 32768.
        /// </summary>
        public int[] GetRmsPeaks()
        {
            rms = new float[2];
            Bass.BASS_ChannelGetLevel(streamEQ, rms, 0.05f, BASSLevel.BASS_LEVEL_RMS);
            return new int[] { (int)(rms[0] * 32768), (int)(rms[1] * 32768) };
        }

        // This function will ensure that clicking is prevented while adjusting the audio levels
        private void LoadDSP()
        {
            dspGain = new DSP_Gain(streamEQ, 0);
            dspGain.Gain_dBV = currentGain;
            dspPan = new DSP_Pan(streamEQ, 0);
            dspPan.Pan = currentPan / 100.0;
        }

        // Steps a DSP level from one value to another, in small steps when clicks are prevented.
        private void Ramp(double from, double to, Action<double> apply)
        {
            int steps = preventClicking ? 8 : 1;
            for (int i = 1; i <= steps; i++)
            {
                apply(from + (to - from) * i / steps);
                if (i < steps)
                {
                    Thread.Sleep(5);
                }
            }
        }

        // This function toggles the loop variable of the audio player.
        public void LoopToggle()
        {
            IsLooping = !IsLooping;
            SetLoop();
        }

        // Loops between StartPosition and EndPosition, the end of the file where it is unset.
        private void SetLoop()
        {
            Bass.BASS_ChannelRemoveSync(streamEQ, loopSync);
            loopSync = 0;
            if (IsLooping && streamEQ != 0)
            {
                LoopStartBytes = Seconds2Bytes(StartPosition);
                loopEnd = EndPosition > 0 ? EndPosition : TimeTotal;
                loopSync = Bass.BASS_ChannelSetSync(streamEQ, BASSSync.BASS_SYNC_POS | BASSSync.BASS_SYNC_MIXTIME, Seconds2Bytes(loopEnd), loopProc, IntPtr.Zero);
            }
        }

        private void LoopProc(int handle, int channel, int data, IntPtr user)
        {
            Bass.BASS_ChannelSetPosition(channel, LoopStartBytes);
        }

        // This function pauses the current playback.
        public void Pause()
        {
            Bass.BASS_ChannelPause(streamEQ);
        }

        // This function initiates the playback of the stream.
        public void Play()
        {
            ReleaseStream();
            Stream = Bass.BASS_StreamCreateFile(FileName, 0, 0, BASSFlag.BASS_STREAM_DECODE);
            if (Stream == 0)
            {
                OnError("Unable to open " + FileName + ": " + Bass.BASS_ErrorGetCode());
                return;
            }
            streamFX = BassFx.BASS_FX_TempoCreate(Stream, BASSFlag.BASS_FX_FREESOURCE);
            streamEQ = streamFX;

            TimeStretchProfile profile = TimeStretchProfileManager.CurrentProfile;
            if (profile != null)
            {
                UseAAFilter = profile.UseAAFilter;
                AntiAliasAFilterLength = profile.AntiAliasAFilterLength;
                OverlapMilliSeconds = profile.OverlapMilliSeconds;
                SequenceMilliseconds = profile.SequenceMilliseconds;
                SeekWindowMilliseconds = profile.SeekWindowMilliseconds;
            }

            // The new stream's equalizer starts with the last one's gains.
            float[] gains = new float[Equalizer10.Frequencies.Length];
            for (int band = 0; band < gains.Length; band++)
            {
                gains[band] = Equalizer.GetBandGain(band);
            }
            Equalizer = new Equalizer10(streamEQ, gains);
            LoadDSP();
            Volume = volume;
            Tempo = tempo;
            Pitch = currentPitch;
            SetLoop();

            if (RecordWhilePlaying)
            {
                RecordDSP();
            }
            Bass.BASS_ChannelPlay(streamEQ, false);
            positionTimer.Start();
        }

        public void Play(float position)
        {
            Play();
            Position = position;
        }

        // This function restarts the current playback.
        public void Restart()
        {
            ToStartPosition();
            Continue();
        }

        public void Stop()
        {
            Bass.BASS_ChannelStop(streamEQ);
            positionTimer.Stop();
            ToStartPosition();
        }

        public void ToStartPosition()
        {
            Position = StartPosition;
        }

        public double Bytes2Seconds(int bytes)
        {
            return Bass.BASS_ChannelBytes2Seconds(streamEQ, bytes);
        }

        public int Seconds2Bytes(float seconds)
        {
            return (int)Bass.BASS_ChannelSeconds2Bytes(streamEQ, seconds);
        }

        private float GetAttribute(BASSAttribute attribute)
        {
            float value = 0;
            Bass.BASS_ChannelGetAttribute(streamEQ, attribute, ref value);
            return value;
        }

        private void positionTimer_Tick(object sender, EventArgs e)
        {
            switch (Status)
            {
                case AudioStatusType.Playing:
                    OnPositionChanged(Position);
                    break;
                case AudioStatusType.Stopped:
                    positionTimer.Stop();
                    if (TrackEnd != null)
                    {
                        TrackEnd(this);
                    }
                    break;
            }
        }

        // This function fires the error event.
        protected void OnError(string msg)
        {
            if (logger != null)
            {
                logger.Write("Error", msg);
            }
            if (AudioError != null)
            {
                AudioError(msg);
            }
        }

        // This function fires the Gain changed event.
        protected void OnGainChanged(int i)
        {
            if (GainChanged != null)
            {
                GainChanged(i);
            }
        }

        // This function fires the Pan changed event.
        protected void OnPanChanged(int i)
        {
            if (PanChanged != null)
            {
                PanChanged(i);
            }
        }

        // This function fires the Pitch changed event.
        protected void OnPitchChanged(float f)
        {
            if (PitchChanged != null)
            {
                PitchChanged(f);
            }
        }

        // This function fires the Position changed event.
        protected void OnPositionChanged(float f)
        {
            if (PositionChanged != null)
            {
                PositionChanged(f);
            }
        }

        // This function fires the RecStatus changed event.
        protected void OnRecStatusChanged(bool isRecording)
        {
            if (RecStatusChanged != null)
            {
                RecStatusChanged(isRecording);
            }
        }

        // This function fires the Tempo changed event.
        protected void OnTempoChanged(float f)
        {
            if (TempoChanged != null)
            {
                TempoChanged(f);
            }
        }

        // This function fires the Volume changed event.
        protected void OnVolumeChanged(int i)
        {
            if (VolumeChanged != null)
            {
                VolumeChanged(i);
            }
        }

        // Starts recording from the recording device into the WAV file, until playback ends.
        private void RecordToFile(string fileName, string directory)
        {
            recordDirectory = directory;
            Directory.CreateDirectory(directory);
            if (!Bass.BASS_RecordInit(recordingDevice))
            {
                OnError("Unable to open the recording device: " + Bass.BASS_ErrorGetCode());
                return;
            }
            waveWriter = new WaveWriter(Path.Combine(directory, fileName), 2, 44100, 16);
            recordHandle = Bass.BASS_RecordStart(44100, 2, BASSFlag.BASS_DEFAULT, recordProc, IntPtr.Zero);
            OnRecStatusChanged(true);
            threadAudioRecording = new Thread(RecordThread);
            threadAudioRecording.IsBackground = true;
            threadAudioRecording.Start(streamEQ);
        }

        private bool RecordProc(int handle, IntPtr buffer, int length, IntPtr user)
        {
            byte[] data = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(buffer, data, 0, length);
            waveWriter.Write(data, length);
            return true;
        }

        // Frees the channel, the source stream with it.
        internal void ReleaseStream()
        {
            positionTimer.Stop();
            if (streamEQ != 0)
            {
                Equalizer.Dispose();
                Bass.BASS_StreamFree(streamEQ);
                streamEQ = 0;
                streamFX = 0;
                Stream = 0;
                dspGain = null;
                dspPan = null;
            }
            // The stream's recording ends with it, before another stream can record.
            if (threadAudioRecording != null)
            {
                threadAudioRecording.Join();
            }
        }

        // This function will ensure that recording of the user speech is done before playing back the song
        private void RecordDSP()
        {
            RecordToFile(Path.GetFileName(RecordingFileName), Path.GetDirectoryName(Path.GetFullPath(RecordingFileName)));
        }

        // This function records the audio: it waits for its stream's playback to end or the
        // stream to be released, then stops recording.
        private void RecordThread(object stream)
        {
            do
            {
                Thread.Sleep(50);
            }
            while (Bass.BASS_ChannelIsActive((int)stream) != BASSActive.BASS_ACTIVE_STOPPED);
            Bass.BASS_ChannelStop(recordHandle);
            Bass.BASS_RecordFree();
            waveWriter.Close();
            OnRecStatusChanged(false);
        }

        private void SplitTime(int time, out int minutes, out int seconds)
        {
            minutes = time / 60;
            seconds = time % 60;
        }

        /// <summary>
        /// Format a time value
        /// </summary>
        /// <param name="time">seconds</param>
        /// <param name="showMilliseconds"></param>
        /// <returns>mm:ss, or mm:ss.fff</returns>
        private string TimeFormat(double time, bool showMilliseconds)
        {
            int minutes;
            int seconds;
            SplitTime((int)time, out minutes, out seconds);
            string text = string.Format("{0:00}:{1:00}", minutes, seconds);
            if (showMilliseconds)
            {
                text += string.Format(".{0:000}", (int)((time - Math.Floor(time)) * 1000));
            }
            return text;
        }
        #endregion Methods

    }
}
