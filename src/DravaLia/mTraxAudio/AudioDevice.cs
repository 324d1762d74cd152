using System;
using System.IO;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.Midi;
using Un4seen.Bass;

namespace DravaLia.mTraxAudio
{
    /// <summary>
    /// Wraps the BASS device for the whole application. Start initializes it at startup and Stop
    /// releases it, so streams depend on Start having run first.
    /// </summary>
    public class AudioDevice
    {
        #region Fields
        /// <summary>
        /// These are the file names of the BASS add-on libraries for AAC, WMA and encoding.
        /// </summary>
        private const string AAC_DLL_FILE = "bass_aac.dll";
        private const string WMA_DLL_FILE = "basswma.dll";
        private const string ENC_DLL_FILE = "bassenc.dll";
        private const string BASS_NET_REGISTRATION_NAME = "YOUR_BASS_NET_REGISTRATION_CODE";
        private const string BASS_NET_REGISTRATION_KEY = "licensee@mail.example";
        private int bassVersion;
        private int bassEncoderVersion;
        private int bassEncoderPluginVersion;
        private int bassMidiVersion;

        #endregion Fields

        #region Events

        // Error eventHandler.
        public event ErrorEventHandler AudioError;

        #endregion Events

        #region Constructors
        public AudioDevice() { }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// The number of recording devices; a caller testing for a count above zero finds whether
        /// recording is available.
        /// </summary>
        public int RecordingDeviceCount { 
            get { return Bass.BASS_RecordGetDeviceCount(); } 
        }


        #endregion Properties
        #region Interface Methods

        /// <summary>
        /// The class does not implement IDisposable, so a using block cannot call this and callers
        /// must call it themselves.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        public string GetInfo()
        {
            BASS_DEVICEINFO device = Bass.BASS_GetDeviceInfo(Bass.BASS_GetDevice());
            return string.Format("BASS {0}.{1}.{2}.{3}, device: {4}", (bassVersion >> 24) & 0xff, (bassVersion >> 16) & 0xff,
                (bassVersion >> 8) & 0xff, bassVersion & 0xff, device == null ? "none" : device.name);
        }

        /// <summary>
        /// Initializes the Bass Device.
        /// This function should be called by the Application on Startup.
        /// </summary>
        public void Start()
        {
            BassNet.Registration(BASS_NET_REGISTRATION_KEY, BASS_NET_REGISTRATION_NAME);
            if (!Bass.BASS_Init(-1, 44100, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero))
            {
                OnError("Unable to initialize the audio device: " + Bass.BASS_ErrorGetCode());
                return;
            }
            bassVersion = Bass.BASS_GetVersion();
            // A plug-in that is missing only leaves its format unplayable.
            Bass.BASS_PluginLoad(AAC_DLL_FILE);
            Bass.BASS_PluginLoad(WMA_DLL_FILE);
            Bass.BASS_PluginLoad(ENC_DLL_FILE);
            bassEncoderVersion = BassEnc.BASS_Encode_GetVersion();
            bassMidiVersion = BassMidi.BASS_MIDI_GetVersion();
        }

        /// <summary>
        /// This function releases the Bass Device from memory.
        /// </summary>
        public void Stop()
        {
            Bass.BASS_Free();
        }

        #endregion Interface Methods

        #region Other Methods

        /// <summary>
        /// This function fires the AudioError event.
        /// </summary>
        /// <param name="msg"></param>
        protected void OnError(string msg)
        {
            if (AudioError != null)
            {
                AudioError(msg);
            }
        }

        #endregion Other Methods
    }
}
