using System.Globalization;

namespace OnlineBackup.Data_Protect
{
    /// <summary>One file set of the backup: its name, its files and folders, and its count and size as last worked out.</summary>
    public class FileSetDefinition
    {
        private long m_fileSetSize;

        public string FileSetName { get; set; }

        /// <summary>The file set's name (FileSetName).</summary>
        public string Name
        {
            get { return FileSetName; }
        }

        /// <summary>The files and folders of the set.</summary>
        public string[] Paths { get; set; }

        /// <summary>True while the count and size are being worked out.</summary>
        public bool Calculating { get; set; }

        public int FileSetQty { get; set; }

        public string FileSetQtyString { get; set; }

        /// <summary>The size in bytes; setting it also sets FileSetMB.</summary>
        public long FileSetSize
        {
            get { return m_fileSetSize; }
            set
            {
                m_fileSetSize = value;
                FileSetMB = (value / (1024.0 * 1024.0)).ToString("0.##", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>The size in megabytes, as shown.</summary>
        public string FileSetMB { get; set; }
    }
}
