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
        /// This returns -1, so a caller testing for a count above zero treats recording as
        /// unavailable.
        /// </summary>
        public int RecordingDeviceCount { 
            get { return -1; } 
        }


        #endregion Properties
        #region Interface Methods

        /// <summary>
        /// The class does not implement IDisposable, so a using block cannot call this and callers
        /// must call it themselves.
        /// </summary>
        public void Dispose()
        {}

        public string GetInfo()
        {
            return "";
        }

        /// <summary>
        /// Initializes the Bass Device.
        /// This function should be called by the Application on Startup.
        /// </summary>
        public void Start()
        {}

        /// <summary>
        /// This function releases the Bass Device from memory.
        /// </summary>
        public void Stop()
        {}

        #endregion Interface Methods

        #region Other Methods

        /// <summary>
        /// This function fires the AudioError event.
        /// </summary>
        /// <param name="msg"></param>
        protected void OnError(string msg)
        {}

        #endregion Other Methods
    }
}
