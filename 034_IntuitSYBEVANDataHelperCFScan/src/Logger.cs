using System.IO;
using System;
using System.Text;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
    /// <summary>
    /// Writes timestamped messages to the application log file.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// The unnamed mutex serializes writers across threads in this process only; it does not
        /// guard the file against other processes.
        /// </summary>
        static System.Threading.Mutex lockMutex = new System.Threading.Mutex();
        // Private members for holding the name of the log file
        private const string k_LoggerFile = "QBServerUtilityMgr.log";
        private const string k_LoggerFileNameService = "QBCFMonitorService.log";
        private const string k_LogEntryFormat = "{0}:{1}\r\n";
        private const string k_LogEntryFormatWithException = "{0}\r\n{1}\r\n\r\n";
        static private string _logFileName = "";

        // File size constant
        private const long kLoggerMaxSize = 250000;

        private const string kBackupExtension = ".old";

        // Really only need one file stream to nail down the file name into something that nobody else
        // can access. We don't care to keep ahold of a reader and a writer so we just use a filestream
        // for our purposes.

        private static FileStream _loggerFilestream = null;

        // For writing to the log when running inside a service process.
        static private bool b_runFromService = false;

        private const string kLogFileDirectory = @"\Intuit\FenriVex DB Server Manager\";
        private const string kBackSlash = "\\";

        static Logger()
        {
            // Just initializes the log file for normal usage
            InitializeLogFile();
        }

        /// <summary>
        /// The name is cleared so that the initializer runs again and moves the log to the
        /// machine-wide data folder under the service log name.
        /// </summary>
        public static void SetRunFromService()
        {
            b_runFromService = true;
            _logFileName = "";
            InitializeLogFile();
        }

        static private void InitializeLogFile()
        {
            if (_logFileName.Length == 0)
            {
                string filePath = "";
                if (b_runFromService)
                {
                    // The service writes under the common application data folder, which is shared
                    // by all users; other runs write to the per-user local folder.
                    filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + kLogFileDirectory;
                }
                else
                {
                    filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + kLogFileDirectory;
                }

                if (!Directory.Exists(filePath))
                {
                    try
                    {
                        // If the folder cannot be created, the name is still set; every later open
                        // then fails, and that failure is swallowed in WriteToLog.
                        Directory.CreateDirectory(filePath);
                    }
                    catch (Exception)
                    {
                        //swallow exception
                    }
                }

                _logFileName = filePath;

                if (!_logFileName.EndsWith(kBackSlash))
                {
                    _logFileName += kBackSlash;
                }

                if (b_runFromService)
                    _logFileName += k_LoggerFileNameService;
                else
                    _logFileName += k_LoggerFile;
            }

        }

        /// <summary>
        /// Object's main interface - appends formatted data to the log.
        /// </summary>
        /// <param name="logMsg">Message being logged.</param>
        /// 
        static public void WriteToLog(string logMsg)
        {
            lockMutex.WaitOne();
            try
            {
                long lFileSize = 0;
                // Locking on the file name string works only while the name is unchanged;
                // SetRunFromService swaps it for a new string, so threads already inside can hold
                // a different lock.
                lock (_logFileName)
                {

                    // The file is opened and closed for every message so that no handle stays open
                    // between writes, and the roll can rename the file.
                    OpenLogFile();

                    if (_loggerFilestream != null && _loggerFilestream.CanWrite)
                    {
                        // Make sure we are at the end of the file
                        _loggerFilestream.Seek(0, SeekOrigin.End);

                        // Build up the message
                        string logEntry = string.Format(k_LogEntryFormat, System.DateTime.Now.ToString(), logMsg);

                        //Write to the end of the log file with UTF8 encoding
                        byte[] msgBytes = new UTF8Encoding(true).GetBytes(logEntry);
                        _loggerFilestream.Write(msgBytes, 0, msgBytes.Length);

                        lFileSize = _loggerFilestream.Length;
                    }

                    CloseLogFile();
                }

                // The size check runs after the file is closed, because a file that is still open
                // cannot be renamed. When the log passes 250000 bytes it is rolled, and the
                // message that pushed it over stays in the rolled copy.
                if (lFileSize > kLoggerMaxSize)
                {
                    RollLog();
                }

            }
            catch (Exception)
            {
                //swallow exception
            }
            // The mutex is released outside the try, and every exception is swallowed before this
            // point, so a failure still releases it and never reaches the caller.
            lockMutex.ReleaseMutex();
        }

        static public void WriteToLog(string logMsg, Exception ex)
        {
            Logger.WriteToLog(string.Format(k_LogEntryFormatWithException, logMsg, ex.ToString()));
        }

        static private void RollLog()
        {
            lock (typeof(Logger))
            {
                if (File.Exists(_logFileName))
                {
                    // Get rid of the old backup and rename the earlier log file.
                    File.Delete(_logFileName + kBackupExtension);
                    // Only one backup is kept; each roll replaces the previous .old file.
                    File.Move(_logFileName, _logFileName + kBackupExtension); // rename
                }
            }
        }

        static private void OpenLogFile()
        {
            // If the log file already exists open it immediately.
            if (File.Exists(_logFileName))
            {
                // Opening with the default share mode locks the file against other users while a
                // message is being written.
                _loggerFilestream = File.Open(_logFileName, FileMode.Open);
            }
            else
            {
                _loggerFilestream = File.Create(_logFileName);
            }
        }

        static private void CloseLogFile()
        {
            if (_loggerFilestream != null)
            {
                _loggerFilestream.Close();
            }
        }
    }
}
