using DravaLia.mTraxAudio;
using DravaLia.mTrax.Data;

namespace TagWriting
{
    /// <summary>
    /// Writes audio tag fields for rows of the mTraxData Tracks table, building on AudioTag.
    /// </summary>
    internal class TrackTagWriter : AudioTag
    {
        public TrackTagWriter()
        {
        }

        public void WriteTagField(string fieldName, mTraxData.TracksRow track)
        {
        }

        public void WriteTags(mTraxData.TracksRow track)
        {
        }

        public bool IsTagValid(mTraxData.TracksRow track)
        {
            return true;
        }

        private void ReadTags(mTraxData.TracksRow track)
        {
        }
    }
}
