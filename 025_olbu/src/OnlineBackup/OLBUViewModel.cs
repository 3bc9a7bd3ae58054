using System.Collections.ObjectModel;
using System.Linq;
using OnlineBackup.Data_Protect;

namespace OnlineBackup
{
    /// <summary>The online backup pages' view model: the file sets of the backup shown on the purge page.</summary>
    public class OLBUViewModel
    {
        public static readonly OLBUViewModel Instance = new OLBUViewModel();

        /// <summary>The user's own file set, made of the folders the user picks.</summary>
        public static readonly FileSetDefinition defaultMyCustomData = new FileSetDefinition { FileSetName = "MyCustomData" };

        public ObservableCollection<FileSetDefinition> PurgeFileSetDefinitionCollection
        {
            get { return OnlineBackupManager.GetInstance().FileSets; }
        }

        /// <summary>Drops the file set of the name from the backup.</summary>
        public void DeleteFileList(string fileSetName)
        {
            foreach (FileSetDefinition fileSet in PurgeFileSetDefinitionCollection.Where(f => f.FileSetName == fileSetName).ToList())
            {
                PurgeFileSetDefinitionCollection.Remove(fileSet);
            }
        }

        /// <summary>Adds the user's own file set to the backup, once.</summary>
        public void AddCustomFolders()
        {
            if (!PurgeFileSetDefinitionCollection.Contains(defaultMyCustomData))
            {
                PurgeFileSetDefinitionCollection.Add(defaultMyCustomData);
            }
        }
    }
}
