using System.Collections.Generic;
using System.Windows.Forms;

namespace DravaLia.mTraxAudio
{
    public static class TimeStretchProfileManager
    {
        /// <summary>
        /// This is a public static field that stays null until something assigns it. Reading it
        /// before then throws NullReferenceException.
        /// </summary>
        public static Dictionary<string, TimeStretchProfile> TimeStretchProfiles;

        static TimeStretchProfile currentProfile;

        /// <summary>
        /// This must run before CurrentProfile is set.
        /// </summary>
        public static void Initialize(string CurrentAudioProfile)
        { }

        /// <summary>
        /// Gets or sets the currentProfile. Before Setting the Current Profile, u have to ensure that the Profile has already been initialized
        /// using the Initialized method.
        /// </summary>
        public static TimeStretchProfile CurrentProfile
        {
            get { return null; }
            set
            {}
        }
    }
}
