/*
 * Holds a track's file path, whether it is checked to play, and whether its file is missing.
 */
namespace TrackModels
{
    internal class TrackInfo
    {
        internal bool IsChecked;
        internal string FilePath;
        internal bool IsMissing;

        internal TrackInfo(string filePath, bool isChecked, bool isMissing)
        {
            FilePath = filePath;
            IsChecked = isChecked;
            IsMissing = isMissing;
        }
    }
}
