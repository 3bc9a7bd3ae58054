using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace OnlineBackup.Data_Protect
{
    /// <summary>The backup on this machine: its file sets and what they hold.</summary>
    public class OnlineBackupManager
    {
        private static readonly OnlineBackupManager s_instance = new OnlineBackupManager();

        public static OnlineBackupManager GetInstance()
        {
            return s_instance;
        }

        public ObservableCollection<FileSetDefinition> FileSets { get; } = new ObservableCollection<FileSetDefinition>();

        /// <summary>
        /// The number of files of the named file set and their size in bytes: each file of the set, and the files in
        /// each of its folders (with their subfolders when includeSubfolders). Paths that do not exist count nothing.
        /// </summary>
        public void GetBackupFileSetStats(string fileSetName, out int count, out ulong size, bool includeSubfolders)
        {
            FileSetDefinition fileSet = FileSets.FirstOrDefault(f => f.FileSetName == fileSetName);
            if (fileSet == null)
            {
                throw new ArgumentException("No file set named " + fileSetName, nameof(fileSetName));
            }
            count = 0;
            size = 0;
            SearchOption option = includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string path in fileSet.Paths ?? new string[0])
            {
                string[] files = File.Exists(path) ? new[] { path }
                    : Directory.Exists(path) ? Directory.GetFiles(path, "*", option) : new string[0];
                count += files.Length;
                size += (ulong)files.Sum(f => new FileInfo(f).Length);
            }
        }
    }
}
