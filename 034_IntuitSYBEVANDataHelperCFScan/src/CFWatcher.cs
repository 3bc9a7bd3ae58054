using System;
using System.Security.Principal;
using System.IO;
using Microsoft.Win32;
using System.Management;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
    /// <summary>
    /// Class that monitors file system events for a particular folder.
    /// </summary>
    public class CFWatcher
    {
        /// <summary>
        /// FileSystemWatcher instance for watching qbw files
        /// </summary>
        private System.IO.FileSystemWatcher _QBWWatcher;

        /// <summary>
        /// FileSystemWatcher instance for watching qba files
        /// </summary>
        private System.IO.FileSystemWatcher _QBAWatcher;

        private const string k_QBW_EXTENSION = "*.qbw";

        private const string k_QBA_EXTENSION = "*.qba";

        /// <summary>
        /// Constructor to intialize the FilesystemWatcher classes and register the handlers for the events.
        /// </summary>
        /// <param name="folderToWatch">String holding the name of the folder to watch.</param>
        /// <param name="includeSubdirs">Boolean indicating whether subdirectories need to monitored.</param>
        public CFWatcher(string folderToWatch, bool includeSubdirs)
        {
            // Two watchers are used because a watcher takes a single filter pattern, and both
            // company files and their backups must be tracked.
            _QBWWatcher = new FileSystemWatcher(folderToWatch, k_QBW_EXTENSION);
            _QBAWatcher = new FileSystemWatcher(folderToWatch, k_QBA_EXTENSION);

            _QBWWatcher.NotifyFilter = System.IO.NotifyFilters.FileName |
                                      System.IO.NotifyFilters.DirectoryName |
                                      System.IO.NotifyFilters.LastWrite |
                                      System.IO.NotifyFilters.LastAccess;
            _QBAWatcher.NotifyFilter = System.IO.NotifyFilters.FileName |
                                      System.IO.NotifyFilters.DirectoryName |
                                      System.IO.NotifyFilters.LastWrite |
                                      System.IO.NotifyFilters.LastAccess;

            _QBWWatcher.Created += new FileSystemEventHandler(OnCreated);
            _QBWWatcher.Deleted += new FileSystemEventHandler(OnDeleted);
            _QBWWatcher.Renamed += new RenamedEventHandler(OnRenamed);

            _QBAWatcher.Created += new FileSystemEventHandler(OnCreated);
            _QBAWatcher.Deleted += new FileSystemEventHandler(OnDeleted);
            _QBAWatcher.Renamed += new RenamedEventHandler(OnRenamed);

            // Events start flowing before IncludeSubdirectories is set, so for a short window only
            // the top folder is watched.
            _QBWWatcher.EnableRaisingEvents = true;
            _QBAWatcher.EnableRaisingEvents = true;

            // If you want to monitor all subdirectories not just the top level folder, set property to True
            if (includeSubdirs)
            {
                _QBWWatcher.IncludeSubdirectories = true;
                _QBAWatcher.IncludeSubdirectories = true;
            }

        } // end of Constructor

        /// <summary>
        /// Event raising is already on after construction, so this call only matters after
        /// StopWatching.
        /// </summary>
        public void StartWatching()
        {
            _QBWWatcher.EnableRaisingEvents = true;
            _QBAWatcher.EnableRaisingEvents = true;
        }

        public void StopWatching()
        {
            _QBWWatcher.EnableRaisingEvents = false;
            _QBAWatcher.EnableRaisingEvents = false;
        }

        ///<summary>
        ///Handler method for the FileSystemWatcher.Created event, its code is invoked
        ///by the event listener created in the class constructor. Whenever the monitored
        ///folder triggers the Created event, this method will be called automatically.
        ///</summary>
        /// <param name="source">The source that raised this event. In this example this 
        /// would be a FileSystemWatcher instance.</param>
        /// <param name="e">Class instance holding various event details e.g. the name of the file fired the event.</param>
        /// <remarks>
        ///The FileSystemEventArgs parameter is your best friend here. It contains essential information about the event that fired which
        ///is the number one decision making factor for what processing steps to take, e.g. the name of the file. 
        ///For a list of the properties and methods for the FileSystemEventArgs class please see the documentation 
        ///regarding the namespace System.IO. 
        ///</remarks>
        private void OnCreated(object source, System.IO.FileSystemEventArgs e)
        {
            Logger.WriteToLog(
                string.Format("Checkpoint::Monitor Processing OnCreated event on Thread Id:{0}", Thread.CurrentThread.ManagedThreadId));

            // check to see if this is a opened related to recycle bin
            String fileName = e.FullPath;
            // Events from files being moved into the recycle bin are ignored so that deleting a
            // company file through the shell does not recreate its descriptor files.
            if (fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar)).Contains("$Recycle.Bin"))
            {
                return;
            }
            // The ND file is created first, then the DSN file, then the index folder permissions
            // are fixed; each step sets the file and parent folder permissions again, so any one
            // of them alone still leaves the permissions applied.
            CreateNdFile(fileName);
            CreateDSNFile(fileName);
            FixSearchIndexDirectoryPermissions(fileName);
        }

        private void CreateNdFile(String fileName)
        {
            CFFinder objFinder = new CFFinder();
            CFFinder.cfReturnCodes retVal = CFFinder.cfReturnCodes.GeneralFailure;
            CFFinder.SetCompanyFilePermission(fileName);
            // The parent folder is the path up to the last separator; for C:\Data\Co.qbw it is
            // C:\Data. A path with no separator would throw here.
            CFFinder.SetCompanyFilePermission(fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar)));

            // A failure is logged with its return code and stops only this step, so the DSN and
            // index steps still run.
            if (CFFinder.cfReturnCodes.Success != (retVal = objFinder.CreateNdFile(fileName)))
            {
                Logger.WriteToLog(
                    string.Format("Monitor Could not create ND file for {0}. Error {1}", fileName, retVal));
                return;
            }
            Logger.WriteToLog(
                string.Format("Monitor Created ND file for {0}.", fileName));
        }
        private void DeleteNdFile(String fileName)
        {
            // The descriptor name is the full company file name plus the suffix, so Co.qbw maps to
            // Co.qbw.ND rather than Co.ND.
            if (File.Exists(fileName + ".ND"))
            {
                File.Delete(fileName + ".ND");
                Logger.WriteToLog(
                    string.Format("Monitor deleted  ND file for {0}.", fileName));
            }

        }

        private void CreateDSNFile(String fileName)
        {
            CFFinder objFinder = new CFFinder();
            CFFinder.cfReturnCodes retVal = CFFinder.cfReturnCodes.GeneralFailure;
            CFFinder.SetCompanyFilePermission(fileName);
            CFFinder.SetCompanyFilePermission(fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar)));

            if (CFFinder.cfReturnCodes.Success != (retVal = objFinder.CreateDSNFile(fileName)))
            {
                Logger.WriteToLog(
                    string.Format("Monitor Could not create DSN file for {0}. Error {1}", fileName, retVal));
                return;
            }
            Logger.WriteToLog(
                string.Format("Monitor Created DSN file for {0}.", fileName));

        }

        private void DeleteDSNFile(String fileName)
        {
            if (File.Exists(fileName + ".DSN"))
            {
                File.Delete(fileName + ".DSN");
                Logger.WriteToLog(
                    string.Format("Monitor deleted  DSN file for {0}.", fileName));
            }
        }

        private void DeleteSearchIndexDirectory(String fileName)
        {
            string DirName;
            DirName = fileName + ".SearchIndex";
            if (Directory.Exists(DirName))
            {
                // The recursive delete removes the whole index folder with its contents; an
                // I/O failure here is logged and the folder is left in place.
                try
                {
                    Directory.Delete(DirName, true);
                }
                catch (IOException ex)
                {
                    Logger.WriteToLog(
                        string.Format("Monitor could not delete SearchIndex Directory for {0}. Error {1}", fileName, ex.Message));
                    return;
                }

                Logger.WriteToLog(
                    string.Format("Monitor deleted  SearchIndex Directory for {0}.", fileName));
            }
        }

        /// <summary>
        /// A delete removes the ND file, the DSN file and the index folder that belong to the
        /// deleted path; each removal is skipped when its target is missing.
        /// </summary>
        private void OnDeleted(object source, System.IO.FileSystemEventArgs e)
        {
            Logger.WriteToLog(
                string.Format("Checkpoint::Monitor Processing OnDeleted event on Thread Id:{0}", Thread.CurrentThread.ManagedThreadId));
            DeleteNdFile(e.FullPath);
            DeleteDSNFile(e.FullPath);

            // also delete the SearchIndex folder with its contents
            DeleteSearchIndexDirectory(e.FullPath);
        }

        private void FixSearchIndexDirectoryPermissions(String fileName)
        {
            CFFinder objFinder = new CFFinder();
            CFFinder.cfReturnCodes retVal = CFFinder.cfReturnCodes.GeneralFailure;
            CFFinder.SetCompanyFilePermission(fileName);
            CFFinder.SetCompanyFilePermission(fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar)));

            if (CFFinder.cfReturnCodes.Success != (retVal = objFinder.FixSearchIndexDirectoryPermissions(fileName)))
            {
                Logger.WriteToLog(
                    string.Format("Monitor Could not create searchIndex folder for {0}. Error {1}", fileName, retVal));
                return;
            }
            Logger.WriteToLog(
                string.Format("Monitor Created searchIndex folder for {0}.", fileName));
        }

        /// <summary>
        /// Handler method for the FileSystemWatcher.Renamed event, its code is invoked 
        /// by the event listener created in the class constructor. Whenever the monitored 
        /// folder triggers the Renamed event, this method will be called automatically.
        /// </summary>
        /// <param name="source">The source that raised this event. In this example this would be a FileSystemWatcher instance.</param>
        /// <param name="e">Class instance holding various event details e.g. the name of the file fired the event.</param> 
        private void OnRenamed(object source, System.IO.RenamedEventArgs e)
        {
            Logger.WriteToLog(
                string.Format("Checkpoint::Monitor Processing OnRenamed event on Thread Id:{0}", Thread.CurrentThread.ManagedThreadId));

            // Descriptors for the old name are removed before new ones are made, so a rename never
            // leaves both sets behind. The recycle bin check in OnCreated is not made here, so a
            // rename into the bin still creates descriptors there.
            DeleteNdFile(e.OldFullPath);
            DeleteDSNFile(e.OldFullPath);

            CreateNdFile(e.FullPath);
            CreateDSNFile(e.FullPath);

            CFFinder objFinder = new CFFinder();
            // The index folder is renamed rather than rebuilt, so its contents follow the company
            // file to the new name.
            objFinder.RenameSearchIndexDirectory(e.OldFullPath, e.FullPath);

        } // end of OnRenamed
    } //end of class

} // end of namespace
