namespace DravaLia.mTraxAudio
{
    using System;
    using System.Management;
    using System.IO;
    using TagLib;

    /// <summary>
    /// AudioTag class provides method to read and set audio meta tags
    /// using TagLib.
    /// </summary>
    public class AudioTag
    {
        // holds all audio genres
        public static String[] AudioGenres = TagLib.Genres.Audio;

        // handles to tag lib objects
        private TagLib.File mFile = null;

        //fileName name of the file to read tags from
        private string mFileName = null;

        // event handler to handle errors
        ErrorEventHandler mAudioError;

        /// <summary>
        /// Constructor
        /// </summary>
        public AudioTag()
        {
        }

        /// <summary>
        /// register/de-register AudioError event
        /// </summary>
        /// <remarks>General Error handler</remarks>
        public event ErrorEventHandler AudioError
        {
            // Adding replaces any earlier handler, so only the last subscriber is called; removing
            // clears it whichever handler is passed.
            add
            {
                mAudioError = value;
            }
            remove
            {
                mAudioError = null;
            }
        }

        /// <summary>
        /// Gets/Sets Album meta tag from the file
        /// </summary>
        /// <remarks>
        /// Album meta tag provides name of the album that the file belongs to
        /// </remarks>
        public string Album
        {
            get
            {
                if (mFile != null)
                {
                    // Album, Artist, Title and Genre are trimmed, a missing one read as ""; Comment
                    // is returned as stored.
                    return (mFile.Tag.Album ?? "").Trim();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.Album = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Artist meta tag from the file
        /// </summary>
        /// <remarks>
        /// Artist meta tag provides name of the artist that the file belongs to
        /// </remarks>
        public string Artist
        {
            get
            {
                if (mFile != null)
                {
                    // All performers joined into one string; the setter replaces them all with a
                    // single entry.
                    return (mFile.Tag.JoinedPerformers ?? "").Trim();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.Performers = new string[] { value };
                }
            }
        }

        /// <summary>
        /// Gets Bitrate from properties
        /// </summary>
        /// <remarks>
        /// Bitrate contains information about audio bitrate
        /// </remarks>
        public UInt16 Bitrate
        {
            get
            {
                if (mFile != null)
                {
                    // Cast to 16 bits, so a value above 65535 would wrap.
                    return (UInt16)mFile.Properties.AudioBitrate;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets Channels from properties
        /// </summary>
        /// <remarks>
        /// Channels specifies if the audio is stereo/mono
        /// </remarks>
        public int Channels
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Properties.AudioChannels;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Comment meta tag from the file
        /// </summary>
        /// <remarks>
        /// Comment meta tag provides comments about the file
        /// </remarks>
        public string Comment
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Tag.Comment;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.Comment = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets disc number
        /// </summary>
        /// <remarks>Disc number indicates which disc a file belongs to. Useful in multi disc
        /// albums.</remarks>
        public uint DiscNumber
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Tag.Disc;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.Disc = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets number of discs in the album
        /// </summary>
        public uint DiscCount
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Tag.DiscCount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.DiscCount = value;
                }
            }
        }

        /// <summary>
        /// Gets Duration of the file
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Properties.Duration;
                }
                else
                {
                    return TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// Gets file name and path
        /// </summary>
        public string FileName
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Name;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Gets/Sets Genre meta tag from the file
        /// </summary>
        /// <remarks>
        /// Genre meta tag provides information about the type of audio it is
        /// for example Audio Book.
        /// </remarks>
        public string Genre
        {
            get
            {
                if (mFile != null)
                {
                    // Only the first genre is returned; none gives an empty string.
                    if (mFile.Tag.Genres.Length != 0)
                        return mFile.Tag.Genres[0].Trim();
                }

                return "";
            }
            set
            {
                if (mFile != null)
                {
                    // Only an exact, case-sensitive match from AudioGenres is stored; any other
                    // value, null included, leaves the genre unchanged.
                    foreach (String item in AudioGenres)
                    {
                        if (item.Equals(value))
                        {
                            mFile.Tag.Genres = new string[] { value };
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets SampleRate from properties
        /// </summary>
        /// <remartk>SampleRate provides information about the audio quality</remartk>
        public int SampleRate
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Properties.AudioSampleRate;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Title meta tag from the file
        /// </summary>
        /// <remarks>
        /// Title meta tag contains the title of the audio
        /// </remarks>
        public string Title
        {
            get
            {
                if (mFile != null)
                {
                    return (mFile.Tag.Title ?? "").Trim();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.Title = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Track Number
        /// </summary>
        /// <remarks> Track number specifies the position of the file relative to other files
        /// in the album</remarks>
        public uint TrackNumber
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Tag.Track;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.Track = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Total number of tracks
        /// </summary>
        public uint TrackCount
        {
            get
            {
                if (mFile != null)
                {
                    return mFile.Tag.TrackCount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.TrackCount = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Year meta tag from the file
        /// </summary>
        public Int16 Year
        {
            get
            {
                if (mFile != null)
                {
                    // Stored as uint; only years up to 32767 come back unchanged.
                    return (Int16)mFile.Tag.Year;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (mFile != null)
                {
                    mFile.Tag.Year = (uint)value;
                }
            }
        }

        /// <summary>
        /// Reads Tag from a given audio file
        /// </summary>
        /// <param name="fileName">name of the file to read tags/properties from</param>
        /// <returns>
        /// true if no errors and file has been read successfully else
        /// returns false.
        /// </returns>
        public bool Read(string fileName)
        {
            String drive;

            // Set before validation, so it keeps a rejected name even when Read returns false.
            this.mFileName = fileName;

            // if file name is empty
            // report an error
            if ((fileName == null) || (fileName.Length == 0))
            {
                // An empty message makes OnError use its default text.
                OnError("");
                return false;
            }

            try
            {
                // check if drive is available
                drive = Path.GetPathRoot(Path.GetFullPath(this.mFileName));

                DriveInfo df = new DriveInfo(drive);

                // On this return the previously read file, if any, stays open and the properties
                // keep reporting it.
                if (!df.IsReady)
                {
                    OnError("");
                    return false;
                }

                // close if we are already reading tags
                Close();

                // read tag from file
                mFile = TagLib.File.Create(mFileName);
            }
            catch (ArgumentException ex)
            {
                OnError(ex.Message);
                return false;
            }
            catch (TagLib.UnsupportedFormatException ex)
            {
                OnError(ex.Message);
                return false;
            }
            catch (TagLib.CorruptFileException ex)
            {
                OnError(ex.Message);
                return false;
            }

            return (mFile != null);
        }

        /// <summary>
        /// Writes tags to the file
        /// </summary>
        /// <returns>
        /// returns true if write is successful else false
        /// </returns>
        public bool Write()
        {
            try
            {
                // With no file open, Write reports success without saving anything.
                if (mFile != null)
                {
                    mFile.Save();
                }

                return true;
            }
            catch (TagLib.CorruptFileException ex)
            {
                OnError(ex.Message);
                return false;
            }
            catch (System.NullReferenceException ex)
            {
                OnError(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Closes TagLib file handle
        /// </summary>
        protected void Close()
        {
            if (mFile != null)
            {
                mFile.Dispose();
                mFile = null;
            }

        }

        /// <summary>
        /// Event Handler to handle audio errors
        /// </summary>
        /// <param name="msg">Error message</param>
        protected void OnError(string msg)
        {
            // An empty message is replaced with a generic open-failure text before the handler
            // sees it.
            if (msg.Length == 0)
            {
                msg = "Software Error: Unable to Open File.";
            }

            if (mAudioError != null)
            {
                mAudioError(msg);
            }
        }
    }
}
