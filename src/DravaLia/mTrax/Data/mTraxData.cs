using System;
using System.Data;
using System.IO;

namespace DravaLia.mTrax.Data
{
    /// <summary>
    /// The program's data store: a DataSet kept as one XML file in the folder it is loaded from.
    /// </summary>
    public class mTraxData : DataSet
    {
        public const string FileName = "mTraxData.xml";

        private readonly string filePath;

        public mTraxData(string folder)
        {
            DataSetName = "mTraxData";
            Directory.CreateDirectory(folder);
            filePath = Path.Combine(folder, FileName);
            Tracks = new TracksDataTable();
            Tables.Add(Tracks);
            Tables.Add(new SettingsDataTable());
            Backup = new DataBackup(filePath, Path.Combine(folder, "Backup"));
            if (File.Exists(filePath))
            {
                ReadXml(filePath, XmlReadMode.IgnoreSchema);
                AcceptChanges();
            }
        }

        public TracksDataTable Tracks { get; private set; }

        public DataBackup Backup { get; private set; }

        /// <summary>
        /// The program's settings, one row that is made on first use.
        /// </summary>
        public SettingsRow Settings
        {
            get
            {
                DataTable table = Tables["Settings"];
                if (table.Rows.Count == 0)
                {
                    table.Rows.Add(table.NewRow());
                }
                return (SettingsRow)table.Rows[0];
            }
        }

        /// <summary>
        /// Saves the data store to its file.
        /// </summary>
        public void Update()
        {
            AcceptChanges();
            WriteXml(filePath);
        }

        public class TracksDataTable : DataTable
        {
            public TracksDataTable() : base("Tracks")
            {
                Columns.Add("FilePath", typeof(string));
                foreach (string name in new[] { "Title", "Artist", "Album", "Genre", "Comment" })
                {
                    Columns.Add(name, typeof(string));
                }
                foreach (string name in new[] { "Year", "TrackNumber", "TrackCount", "DiscNumber", "DiscCount" })
                {
                    Columns.Add(name, typeof(int));
                }
            }

            public TracksRow this[int index]
            {
                get { return (TracksRow)Rows[index]; }
            }

            public TracksRow AddTracksRow(string filePath)
            {
                TracksRow row = (TracksRow)NewRow();
                row.FilePath = filePath;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType()
            {
                return typeof(TracksRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TracksRow(builder);
            }
        }

        /// <summary>
        /// One track file with its tag fields; the tag columns are named as AudioTag's properties.
        /// </summary>
        public class TracksRow : DataRow
        {
            internal TracksRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string FilePath
            {
                get { return (string)this["FilePath"]; }
                set { this["FilePath"] = value; }
            }
        }

        public class SettingsDataTable : DataTable
        {
            public SettingsDataTable() : base("Settings")
            {
                Columns.Add("MaxBackupFiles", typeof(int)).DefaultValue = 5;
                Columns.Add("TimeStretchProfile", typeof(string)).DefaultValue = "Default";
                Columns.Add("IncludeHidden", typeof(bool)).DefaultValue = false;
                Columns.Add("SearchDepth", typeof(int)).DefaultValue = 10;
            }

            protected override Type GetRowType()
            {
                return typeof(SettingsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SettingsRow(builder);
            }
        }

        public class SettingsRow : DataRow
        {
            internal SettingsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int MaxBackupFiles
            {
                get { return (int)this["MaxBackupFiles"]; }
                set { this["MaxBackupFiles"] = value; }
            }

            /// <summary>
            /// The name of the time-stretch profile the player's streams use.
            /// </summary>
            public string TimeStretchProfile
            {
                get { return (string)this["TimeStretchProfile"]; }
                set { this["TimeStretchProfile"] = value; }
            }

            /// <summary>
            /// Whether the library folder search looks into hidden folders.
            /// </summary>
            public bool IncludeHidden
            {
                get { return (bool)this["IncludeHidden"]; }
                set { this["IncludeHidden"] = value; }
            }

            /// <summary>
            /// How many folders deep the library folder search goes.
            /// </summary>
            public int SearchDepth
            {
                get { return (int)this["SearchDepth"]; }
                set { this["SearchDepth"] = value; }
            }
        }
    }

    /// <summary>
    /// Time-stamped copies of the data store's saved file, kept in a backup folder.
    /// </summary>
    public class DataBackup
    {
        private readonly string filePath;
        private readonly string folder;

        public DataBackup(string filePath, string folder)
        {
            this.filePath = filePath;
            this.folder = folder;
        }

        /// <summary>
        /// Copies the saved file into the backup folder: as a new, time-stamped copy, or over the
        /// latest copy when overwrite is set.
        /// </summary>
        public string CreateBackup(bool overwrite)
        {
            Directory.CreateDirectory(folder);
            string[] copies = GetBackups();
            string name = overwrite && copies.Length > 0
                ? copies[copies.Length - 1]
                : Path.Combine(folder, "mTraxData_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".xml");
            File.Copy(filePath, name, true);
            return name;
        }

        /// <summary>
        /// Deletes the oldest copies until at most max remain.
        /// </summary>
        public void PurgeBackups(int max)
        {
            string[] copies = GetBackups();
            for (int i = 0; i < copies.Length - max; i++)
            {
                File.Delete(copies[i]);
            }
        }

        /// <summary>
        /// The copies, oldest first: their time stamps sort as their names do.
        /// </summary>
        public string[] GetBackups()
        {
            if (!Directory.Exists(folder))
            {
                return new string[0];
            }
            string[] copies = Directory.GetFiles(folder, "mTraxData_*.xml");
            Array.Sort(copies, StringComparer.Ordinal);
            return copies;
        }
    }
}
