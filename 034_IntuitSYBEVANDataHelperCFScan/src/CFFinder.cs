using System;
using System.Collections;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
    /// <summary>
    /// Finds the company files under a folder on a thread of its own and gives each one the files that let clients
    /// reach it through this machine's database server: the .ND file (the company file's path and its server) and
    /// the .DSN file (its ODBC data source), both named after the whole company file name (Co.qbw.ND, Co.qbw.DSN).
    /// </summary>
    public class CFFinder
    {
        public enum cfReturnCodes
        {
            Success,
            GeneralFailure
        }

        /// <summary>
        /// Company files (*.qbw) and their backups (*.qba).
        /// </summary>
        public static readonly string[] qbFileTypes = { "*.qbw", "*.qba" };

        private const string k_ND_EXTENSION = ".ND";
        private const string k_DSN_EXTENSION = ".DSN";
        private const string k_SEARCH_INDEX_EXTENSION = ".SearchIndex";

        /// <summary>Company files found by the scan.</summary>
        public ArrayList _qbFileList = new ArrayList();

        /// <summary>.ND files the scan wrote (new, or holding another path or server before).</summary>
        public ArrayList _ndFileList = new ArrayList();

        /// <summary>.DSN files the scan wrote.</summary>
        public ArrayList _dsnFileList = new ArrayList();

        private readonly ArrayList _alteredFileList = new ArrayList();
        private readonly string _baseDirectory;
        private readonly string[] _fileTypes;
        private readonly bool _includeSubdirs;
        private Thread _scanThread;
        private volatile bool _stopScanning;
        private bool _done;
        private DateTime _startTime;

        public event ScannerFolderChangeHandler ScannerFolderChange;

        /// <summary>
        /// A finder for the single-file operations (descriptor files, index folder).
        /// </summary>
        public CFFinder()
            : this(string.Empty, qbFileTypes, false)
        {
        }

        public CFFinder(string baseDirectory, string[] fileTypes, bool includeSubdirs)
        {
            _baseDirectory = baseDirectory;
            _fileTypes = fileTypes;
            _includeSubdirs = includeSubdirs;
        }

        public string GetBaseDirectory()
        {
            return _baseDirectory;
        }

        public void SetStartTime(DateTime startTime)
        {
            _startTime = startTime;
        }

        public DateTime GetStartTime()
        {
            return _startTime;
        }

        public bool GetDone()
        {
            return _done;
        }

        public void SetDone()
        {
            _done = true;
        }

        /// <summary>
        /// Starts the scan of the base folder on a background thread.
        /// </summary>
        public void StartScanning()
        {
            _stopScanning = false;
            _scanThread = new Thread(() => ScanFolder(_baseDirectory));
            _scanThread.IsBackground = true;
            _scanThread.Start();
        }

        /// <summary>
        /// The scan stops before the next folder or file; what it has done stays.
        /// </summary>
        public void StopScanning()
        {
            _stopScanning = true;
        }

        public bool ScanAlive()
        {
            return _scanThread != null && _scanThread.IsAlive;
        }

        /// <summary>
        /// The company files whose .ND or .DSN file the scan wrote.
        /// </summary>
        public ArrayList GetQBAlteredFiles()
        {
            lock (_alteredFileList)
            {
                return new ArrayList(_alteredFileList);
            }
        }

        private void ScanFolder(string folder)
        {
            if (_stopScanning)
            {
                return;
            }
            if (ScannerFolderChange != null)
            {
                ScannerFolderChange(this, folder);
            }
            try
            {
                foreach (string fileType in _fileTypes)
                {
                    // The extension matches ignoring case, as on Windows (Mono's search pattern keeps case off Windows).
                    foreach (string companyFile in Array.FindAll(Directory.GetFiles(folder), f => f.EndsWith(fileType.TrimStart('*'), StringComparison.OrdinalIgnoreCase)))
                    {
                        if (_stopScanning)
                        {
                            return;
                        }
                        AddCompanyFile(companyFile);
                    }
                }
                if (_includeSubdirs)
                {
                    foreach (string subFolder in Directory.GetDirectories(folder))
                    {
                        ScanFolder(subFolder);
                    }
                }
            }
            catch (Exception e)
            {
                // a folder that can't be read is left out; the scan goes on
                Logger.WriteToLog(string.Format("Scanner could not read {0}", folder), e);
            }
        }

        private void AddCompanyFile(string companyFile)
        {
            _qbFileList.Add(companyFile);
            SetCompanyFilePermission(companyFile);
            bool ndWritten, dsnWritten;
            if (WriteDescriptor(companyFile + k_ND_EXTENSION, NdContent(companyFile), out ndWritten) == cfReturnCodes.Success && ndWritten)
            {
                _ndFileList.Add(companyFile + k_ND_EXTENSION);
            }
            if (WriteDescriptor(companyFile + k_DSN_EXTENSION, DsnContent(companyFile), out dsnWritten) == cfReturnCodes.Success && dsnWritten)
            {
                _dsnFileList.Add(companyFile + k_DSN_EXTENSION);
            }
            if (ndWritten || dsnWritten)
            {
                lock (_alteredFileList)
                {
                    _alteredFileList.Add(companyFile);
                }
            }
        }

        /// <summary>
        /// Writes the company file's .ND file unless it already holds the file's path and server.
        /// </summary>
        public cfReturnCodes CreateNdFile(string companyFile)
        {
            bool written;
            return WriteDescriptor(companyFile + k_ND_EXTENSION, NdContent(companyFile), out written);
        }

        /// <summary>
        /// Writes the company file's .DSN file unless it already holds the file's data source.
        /// </summary>
        public cfReturnCodes CreateDSNFile(string companyFile)
        {
            bool written;
            return WriteDescriptor(companyFile + k_DSN_EXTENSION, DsnContent(companyFile), out written);
        }

        /// <summary>
        /// Creates the company file's search index folder if it is not there, with the permissions of a company file.
        /// </summary>
        public cfReturnCodes FixSearchIndexDirectoryPermissions(string companyFile)
        {
            try
            {
                Directory.CreateDirectory(companyFile + k_SEARCH_INDEX_EXTENSION);
                return SetCompanyFilePermission(companyFile + k_SEARCH_INDEX_EXTENSION);
            }
            catch (Exception e)
            {
                Logger.WriteToLog(string.Format("Could not create the search index folder of {0}", companyFile), e);
                return cfReturnCodes.GeneralFailure;
            }
        }

        /// <summary>
        /// Moves the search index folder of a renamed company file to the new name; nothing to move is no failure.
        /// </summary>
        public cfReturnCodes RenameSearchIndexDirectory(string oldCompanyFile, string newCompanyFile)
        {
            try
            {
                if (Directory.Exists(oldCompanyFile + k_SEARCH_INDEX_EXTENSION))
                {
                    Directory.Move(oldCompanyFile + k_SEARCH_INDEX_EXTENSION, newCompanyFile + k_SEARCH_INDEX_EXTENSION);
                }
                return cfReturnCodes.Success;
            }
            catch (Exception e)
            {
                Logger.WriteToLog(string.Format("Could not rename the search index folder of {0} to {1}", oldCompanyFile, newCompanyFile), e);
                return cfReturnCodes.GeneralFailure;
            }
        }

        /// <summary>
        /// Lets the machine's users, the database server's among them, read and write the company file or folder:
        /// the file loses its read-only mark, and the users get full control in its access list.
        /// </summary>
        public static cfReturnCodes SetCompanyFilePermission(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
                }
                var users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                if (Directory.Exists(path))
                {
                    DirectorySecurity security = Directory.GetAccessControl(path);
                    security.AddAccessRule(new FileSystemAccessRule(users, FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                    Directory.SetAccessControl(path, security);
                }
                else
                {
                    FileSecurity security = File.GetAccessControl(path);
                    security.AddAccessRule(new FileSystemAccessRule(users, FileSystemRights.FullControl, AccessControlType.Allow));
                    File.SetAccessControl(path, security);
                }
                return cfReturnCodes.Success;
            }
            catch (PlatformNotSupportedException)
            {
                // no access lists here (Mono off Windows): the file's own permission bits stay
                return cfReturnCodes.Success;
            }
            catch (Exception e)
            {
                Logger.WriteToLog(string.Format("Could not set the permissions of {0}", path), e);
                return cfReturnCodes.GeneralFailure;
            }
        }

        /// <summary>
        /// The .ND file: where the company file is and which server serves it.
        /// </summary>
        private static string NdContent(string companyFile)
        {
            return "[NetConnect]\r\nServerName=" + Environment.MachineName + "\r\nFilePath=" + Path.GetFullPath(companyFile) + "\r\n";
        }

        /// <summary>
        /// The .DSN file: an ODBC file data source for the company file on this machine's server.
        /// </summary>
        private static string DsnContent(string companyFile)
        {
            return "[ODBC]\r\nENG=" + Environment.MachineName + "\r\nDBN=" + Path.GetFileNameWithoutExtension(companyFile)
                + "\r\nDBF=" + Path.GetFullPath(companyFile) + "\r\n";
        }

        private static cfReturnCodes WriteDescriptor(string descriptorFile, string content, out bool written)
        {
            written = false;
            try
            {
                if (File.Exists(descriptorFile) && File.ReadAllText(descriptorFile) == content)
                {
                    return cfReturnCodes.Success;
                }
                File.WriteAllText(descriptorFile, content, Encoding.ASCII);
                SetCompanyFilePermission(descriptorFile);
                written = true;
                return cfReturnCodes.Success;
            }
            catch (Exception e)
            {
                Logger.WriteToLog(string.Format("Could not write {0}", descriptorFile), e);
                return cfReturnCodes.GeneralFailure;
            }
        }
    }
}
