namespace Intuit.SYBEVAN.DataHelper.CFScan
{
	using System;
	using System.Collections;
	using System.IO;
    using System.Management;
    using System.Windows;
    using System.Windows.Forms;

    using Intuit.SYBEVAN.DataHelper.CFScan;

    /// <summary>
    /// Public class used to access function in CFFinder
    /// </summary>
    public class CFScan
	{
		private ArrayList   finders;
        private System.Threading.Timer myTimer;
        private string      currentFolder;
        private TimerState  timeState;

		/// <summary>
		/// Constructor for public class
		/// </summary>
		public CFScan()
		{
            timeState = new TimerState();
			finders = new ArrayList();
		}
		
        public event ScannerFolderChangeDelayedHandler FolderChange;
		public event ScanCompleteHandler ScanDone;
		/// <summary>
		/// method that will start a scan and puts the callback in the background
		/// </summary>
		/// <param name="folderList">List of folders to be scanned</param>
		public void ScanFolders(ICollection folderList)
		{
			CFFinder finder;

			// An empty list starts no finder and no timer, so neither event is ever raised.
			if (folderList.Count == 0)
			{
				return;
			}

			foreach(string folder in folderList)
			{
				DateTime startTime = DateTime.Now;
				finder = new CFFinder(folder, CFFinder.qbFileTypes, true);
				finder.ScannerFolderChange += new ScannerFolderChangeHandler(ScannerFolderChanged);
				finder.SetStartTime(startTime);
				// Keep the finders list, because the timer callback and CancelScan go over every
				// finder it holds.
				lock (finders) finders.Add(finder);	// Add finder to ArrayList.
				finder.StartScanning();
                // Only one timer runs at a time: each folder disposes of the one before, and the
                // shared state always points at the newest.
                if (timeState.timer != null)
                {
                    timeState.timer.Dispose();
                }
                // This fires first after one second, then every second, until the callback finds
                // every finder stopped.
                myTimer = new System.Threading.Timer(OnTimerEvent, timeState, 1000, 1000);
                timeState.timer = myTimer;
            }
		}

		/// <summary>
		/// Method to stop the scan
		/// </summary>
		public void CancelScan()
		{
			foreach (CFFinder finder in finders)
			{
				finder.StopScanning();
			}		
		}

		private void ScannerFolderChanged(object sender, string folderName)
		{
            currentFolder = folderName;
		}

        /// <summary>
        /// Timer callback: reports the current folder while a scan is running, and stops the timer and reports the altered files once all scans are done
        /// </summary>
        /// <param name="state">The time state object that contains the timer</param>
        private void OnTimerEvent(object state)
        {
            TimerState ts = (TimerState)state;

            ArrayList alteredFiles = new ArrayList();
            bool fAllDone = false;
            // One running finder ends the loop with fAllDone false. fAllDone becomes true only when no
            // finder is running, and it stays false when the list is empty.
            lock (finders)
            foreach (CFFinder finder in finders)
            {
                if (finder.ScanAlive())
                {
                    fAllDone = false;
                    break;
                }
                else
                {
                    // Each finder is logged once, because SetDone marks it so that later ticks
                    // skip the logging.
                    if (!finder.GetDone())
                    {
                        finder.SetDone();
                        TimeSpan ts1 = new TimeSpan(DateTime.Now.Ticks - finder.GetStartTime().Ticks);

                        // A failure while logging is only logged and does not stop the altered
                        // files being gathered.
                        try
                        {
                            // write to log
                            Logger.WriteToLog(String.Format("Time to scan all of {0} was {1}. {2} files found. {3} nd files created", finder.GetBaseDirectory(), ts1.ToString(), finder._qbFileList.Count, finder._ndFileList.Count));
                            Logger.WriteToLog(String.Format("Time to scan all of {0} was {1}. {2} files found. {3} dsn files created", finder.GetBaseDirectory(), ts1.ToString(), finder._qbFileList.Count, finder._dsnFileList.Count));
                        }
                        catch (Exception e)
                        {
                            Logger.WriteToLog("Exception handled " + e.Message);
                        }
                    }

                    // Altered files are gathered from every finder on each tick, but they are
                    // handed on only when the scans are over.
                    alteredFiles.AddRange(finder.GetQBAlteredFiles());
                    fAllDone = true;
                }
            }

            if (fAllDone)
            {
                // Disposing of the timer and setting it to null stops later ticks, so ScanDone is
                // raised once for this timer.
                if(ts.timer != null)
                {
                    ts.timer.Dispose();
                    ts.timer = null;
                }

                if (ScanDone != null)
                {
                    ScanDone(this, alteredFiles);
                }
            }
            else
            {
                if (FolderChange != null)
                {
                    // This reports the last folder a finder announced, and it is null until one
                    // has been announced.
                    FolderChange(this, currentFolder);
                }
            }

        }

         /// <summary>
        /// This function calls into the system to figure out all of the local drives on the machine.
        /// Network mapped drives are not included.
        /// 
        /// Returns list of drives.
        /// </summary>
        public static ArrayList GetLocalDrives()
        {
            ArrayList logicalDrives = new ArrayList();

            ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("select * from Win32_LogicalDisk where DriveType=3");

            // DriveType 3 in Win32_LogicalDisk selects local fixed disks. Each name gets a
            // trailing backslash, so "C:" becomes "C:\".
            foreach (ManagementObject queryObj in searcher.Get())
            {
                logicalDrives.Add(queryObj["Name"]?.ToString() + "\\");
            }

            return logicalDrives;
        }
	}
}
