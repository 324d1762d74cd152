namespace DravaLia.mTraxAudio
{
    public delegate void ErrorEventHandler(string message);

    public delegate void GainChangedEventHandler(int gain);

    public delegate void PanChangedEventHandler(int pan);

    public delegate void PitchChangedEventHandler(float pitch);

    public delegate void PositionChangedEventHandler(float position);

    public delegate void RecStatusChangedEventHandler(bool isRecording);

    public delegate void TempoChangedEventHandler(float tempo);

    public delegate void VolumeChangedEventHandler(int volume);

    public delegate void TrackEndEventHandler(object sender);

    public enum AudioStatusType
    {
        Stopped,
        Playing,
        Paused
    }

    /// <summary>
    /// A named set of time-stretch values for the tempo stream.
    /// </summary>
    public class TimeStretchProfile
    {
        public string Name;
        public bool UseAAFilter;
        public int AntiAliasAFilterLength;
        public int OverlapMilliSeconds;
        public int SequenceMilliseconds;
        public int SeekWindowMilliseconds;
    }
}
