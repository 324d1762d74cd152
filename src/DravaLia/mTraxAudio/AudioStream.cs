using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Midi;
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
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This is static: one value is shared by all streams, unlike the per-stream Volume.
        /// </summary>
        public static float OutPutDeviceVolume { get; set; }

        public int AntiAliasAFilterLength { get; set; }

        /// <summary>
        /// This auto-property has its own backing store. Assigning the private endPosition field
        /// does not change it.
        /// </summary>
        public float EndPosition
        {
            get; set;
        }

        // The public properties.
        public string FileName { get; set; }

        /// <summary>
        /// This auto-property is independent of the private currentGain field.
        /// </summary>
        public int Gain { get; set; }

        public bool IsAudioPlaying { get; }

        public int LatencyInBytes { get; }

        public float LatencyInSeconds { get; }

        // This returns the length of this stream.
        public int LengthInMilliSeconds { get; }

        public int OverlapMilliSeconds { get; set; }

        public bool PreventCliking { get; set; }

        // This indicates whether this device is using the Anti-Aliasing Filter
        public bool UseAAFilter { get; set; }

        /// <summary>
        /// This auto-property is independent of the private currentPan field.
        /// </summary>
        public int Pan { get; set; }

        /// <summary>
        /// This auto-property is independent of the private currentPitch field. Setting it raises
        /// no PitchChanged event.
        /// </summary>
        public float Pitch
        {
            get;
            set;
        }

        // This returns the Position of the current playback.
        public float Position { get; set; }

        public int PositionInMilliSeconds { get; set; }

        public int SeekWindowMilliseconds { get; set; }

        public int SequenceMilliseconds { get; set; }

        // These indicates the different positions
        public float StartPosition { get; set; }

        public AudioStatusType Status
        {
            get { return default(AudioStatusType); }
        }

        // The handle of the Bass Stream.
        public int Stream { get; }

        /// <summary>
        /// This auto-property has its own backing store, separate from the private streamFX field.
        /// </summary>
        public int StreamFX { get; }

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
                Bass.BASS_ChannelSetAttribute(streamEQ, BASSAttribute.BASS_ATTRIB_TEMPO, (tempo));
                // This is raised on every set, including when the value is unchanged.
                OnTempoChanged(tempo);

            }
        }

        public float TimeElasped { get; }

        public string TimeElaspedString { get; }

        public float TimeRemaining { get; }

        // This returns the current time of the player as an readable string.
        public string TimeRemainingString { get; }

        public float TimeTotal { get; }

        public string TimeTotalString { get; }

        public int Volume { get; set; }

        /// <summary>
        /// This is private, so callers change looping only through LoopToggle.
        /// </summary>
        private bool IsLooping { get; set; }

        private long LoopStartBytes { get; set; }

        #endregion Properties

        #region Methods

        public void ClearSpectrumPeaks()
        {
        }

        public short ComputeAutoGain(string fileName)
        {
            return 0;
        }

        // This function continues the current playback.
        public void Continue()
        {
        }

        /// <summary>
        /// Draws a spectrum of a particular type 
        /// </summary>
        /// <param name="spectrumType"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Bitmap DrawSpectrum(int spectrumType, int width, int height)
        {
            return null;
        }

        public int[] GetRmsPeaks()
        {
            return null;
        }

        // This function will ensure that clicking is prevented while adjusting the audio levels
        private void LoadDSP()
        {
        }

        // This function toggles the loop variable of the audio player.
        public void LoopToggle()
        {
        }

        // This function pauses the current playback.
        public void Pause()
        {
        }

        // This function initiates the playback of the stream.
        public void Play()
        {
        }

        public void Play(float position)
        {
            
        }

        // This function restarts the current playback.
        public void Restart()
        {
        }

        public void Stop()
        {

        }

        public void ToStartPosition()
        {
        }

        public double xxxB2S(int bytes)
        {
            return 0;
        }

        public int xxxS2B(float seconds)
        {
            return 0;
        }

        // This function fires the error event.
        protected void OnError(string msg)
        {
        }

        // This function fires the Gain changed event.
        protected void OnGainChanged(int i)
        {

        }

        // This function fires the Pan changed event.
        protected void OnPanChanged(int i)
        {

        }

        // This function fires the Pitch changed event.
        protected void OnPitchChanged(float f)
        {

        }

        // This function fires the Position changed event.
        protected void OnPositionChanged(float f)
        {

        }

        // This function fires the RecStatus changed event.
        protected void OnRecStatusChanged(bool isRecording)
        {

        }

        // This function fires the Tempo changed event.
        protected void OnTempoChanged(float f)
        {

        }

        // This function fires the Volume changed event.
        protected void OnVolumeChanged(int i)
        {

        }

        private void RecordToFile(string fileName, string directory)
        {
        }

        private void ReleaseStream()
        {
        }

        // This function will ensure that recording of the user speech is done before playing back the song
        private void RecordDSP()
        {
        }

        // This function records the audio.
        private void RecordThread()
        {

        }

        private void SplitTime(int time, out int minutes, out int seconds)
        {
            minutes = 0;
            seconds = 0;
        }

        /// <summary>
        /// Format a time value
        /// </summary>
        /// <param name="time"></param>
        /// <param name="showMilliseconds"></param>
        /// <returns></returns>
        private string TimeFormat(double time, bool showMilliseconds)
        {
            return "";
        }
        #endregion Methods

    }
}
