/*
 * Holds the named time-stretch settings and the one currently chosen. Initialize must run first:
 * it rebuilds the dictionary with three built-in profiles and selects one by name. Until then,
 * CurrentProfile and TimeStretchProfiles are both null.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DravaLia.mTraxAudio
{
    public static class TimeStretchProfileManager
    {
        public static Dictionary<string, TimeStretchProfile> TimeStretchProfiles;

        static TimeStretchProfile currentProfile;

        public static void Initialize(string CurrentAudioProfile)
        {
            TimeStretchProfiles = new Dictionary<string, TimeStretchProfile>();
            // SoundTouch's own defaults.
            AddProfile("Default", true, 32, 12, 82, 28);
            // Arguments after the name: anti-alias filter on, filter length, overlap, sequence and
            // seek window, the last three in milliseconds.
            AddProfile("Speech", true, 32, 8, 40, 15);
            AddProfile("Music", true, 64, 16, 100, 30);
            TimeStretchProfile profile;
            // A null name becomes an empty string because TryGetValue throws on a null key.
            // Initialize("Music") selects Music; an unknown name such as "Jazz" falls back to
            // Default.
            currentProfile = TimeStretchProfiles.TryGetValue(CurrentAudioProfile ?? "", out profile) ? profile : TimeStretchProfiles["Default"];
        }

        private static void AddProfile(string name, bool useAAFilter, int aaFilterLength, int overlap, int sequence, int seekWindow)
        {
            TimeStretchProfile profile = new TimeStretchProfile();
            profile.Name = name;
            profile.UseAAFilter = useAAFilter;
            profile.AntiAliasAFilterLength = aaFilterLength;
            profile.OverlapMilliSeconds = overlap;
            profile.SequenceMilliseconds = sequence;
            profile.SeekWindowMilliseconds = seekWindow;
            // Assigning through the indexer means a repeated name replaces the earlier profile
            // instead of throwing.
            TimeStretchProfiles[name] = profile;
        }

        /// <summary>
        /// Gets or sets the currentProfile. Before Setting the Current Profile, u have to ensure that the Profile has already been initialized
        /// using the Initialized method.
        /// </summary>
        public static TimeStretchProfile CurrentProfile
        {
            get { return currentProfile; }
            // The setter does not check that the profile is in TimeStretchProfiles, and it accepts
            // null.
            set { currentProfile = value; }
        }
    }
}
