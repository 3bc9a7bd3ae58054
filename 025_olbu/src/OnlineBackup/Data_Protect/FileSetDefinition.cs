using System.ComponentModel;
using System.Globalization;

namespace OnlineBackup.Data_Protect
{
    /// <summary>One file set of the backup: its name, its files and folders, and its count and size as last worked out.</summary>
    /// <remarks>The purge page sets the count, size and calculating state from the thread pool; those shown in its list raise PropertyChanged.</remarks>
    public class FileSetDefinition : INotifyPropertyChanged
    {
        private long m_fileSetSize;
        private bool m_calculating;
        private string m_fileSetQtyString;
        private string m_fileSetMB;

        public event PropertyChangedEventHandler PropertyChanged;

        public string FileSetName { get; set; }

        /// <summary>The file set's name (FileSetName).</summary>
        public string Name
        {
            get { return FileSetName; }
        }

        /// <summary>The files and folders of the set.</summary>
        public string[] Paths { get; set; }

        /// <summary>True while the count and size are being worked out.</summary>
        public bool Calculating
        {
            get { return m_calculating; }
            set { m_calculating = value; NotifyPropertyChanged("Calculating"); }
        }

        public int FileSetQty { get; set; }

        public string FileSetQtyString
        {
            get { return m_fileSetQtyString; }
            set { m_fileSetQtyString = value; NotifyPropertyChanged("FileSetQtyString"); }
        }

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
        public string FileSetMB
        {
            get { return m_fileSetMB; }
            set { m_fileSetMB = value; NotifyPropertyChanged("FileSetMB"); }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
