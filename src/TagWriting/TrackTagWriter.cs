using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Codecs;
using DravaLia.mTraxAudio;
using DravaLia.mTrax.Data;

namespace TagWriting
{
    /// <summary>
    /// Writes audio tag fields for rows of the mTraxData Tracks table, building on AudioTag. The
    /// tag columns are named as AudioTag's properties; failures reach AudioError.
    /// </summary>
    internal class TrackTagWriter : AudioTag
    {
        public TrackTagWriter()
        {
        }

        public void WriteTagField(string fieldName, mTraxData.TracksRow track)
        {
            Write(track, new string[] { fieldName });
        }

        public void WriteTags(mTraxData.TracksRow track)
        {
            List<string> fieldNames = new List<string>();
            foreach (DataColumn column in track.Table.Columns)
            {
                if (column.ColumnName != "FilePath")
                {
                    fieldNames.Add(column.ColumnName);
                }
            }
            Write(track, fieldNames.ToArray());
        }

        /// <summary>
        /// Whether the row's file reads as an audio file with tags; when it does, the row's tag
        /// fields are filled from it.
        /// </summary>
        public bool IsTagValid(mTraxData.TracksRow track)
        {
            try
            {
                if (!Read(track.FilePath))
                {
                    return false;
                }
                ReadTags(track);
                return true;
            }
            catch (Exception ex)
            {
                OnError(ex.Message);
                return false;
            }
            finally
            {
                Close();
            }
        }

        // Reads the file, sets the named fields from the row and saves the file.
        private void Write(mTraxData.TracksRow track, string[] fieldNames)
        {
            try
            {
                if (!Read(track.FilePath))
                {
                    return;
                }
                foreach (string fieldName in fieldNames)
                {
                    object value = track[fieldName];
                    if (!TextCodec.IsNullValue(value))
                    {
                        PropertyInfo property = typeof(AudioTag).GetProperty(fieldName);
                        property.SetValue(this, Convert.ChangeType(value, property.PropertyType));
                    }
                }
                Write();
            }
            catch (Exception ex)
            {
                OnError(ex.Message);
            }
            finally
            {
                Close();
            }
        }

        private void ReadTags(mTraxData.TracksRow track)
        {
            foreach (DataColumn column in track.Table.Columns)
            {
                if (column.ColumnName != "FilePath")
                {
                    track[column] = Convert.ChangeType(typeof(AudioTag).GetProperty(column.ColumnName).GetValue(this), column.DataType);
                }
            }
        }
    }
}
