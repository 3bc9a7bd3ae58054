using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using OnlineBackup.Utilities;

namespace OnlineBackup
{
    /// <summary>
    /// The online backup's settings on this machine, kept in OLBUSettings.xml in the data folder: the account's
    /// database ID (DBid, given when the backup is activated; without it nothing is exchanged with the account),
    /// the file-set options and the backup and survey dates.
    /// </summary>
    public class OLBUPersistedSettings
    {
        private const string FileName = "OLBUSettings.xml";
        private static readonly object s_lock = new object();
        private static OLBUPersistedSettings s_instance;
        private static string s_instanceFolder;

        /// <summary>The folder of the online backup's files on this machine (settings, debug properties, log).</summary>
        public static string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OLBU");

        public string DBid { get; set; }
        public int IncludeAttachDocs { get; set; }
        public DateTime NextBackupTime { get; set; }
        public DateTime LastBackupTime { get; set; }
        public DateTime LastSuccessfulBackupTime { get; set; }
        public DateTime ActivationDate { get; set; }
        public DateTime LastSurveyTime { get; set; }
        public DateTime LastAttemptedRestoreDate { get; set; }
        public bool SurveyOptOut { get; set; }

        /// <summary>The settings of the data folder, read from its file the first time (new ones when it has none).</summary>
        public static OLBUPersistedSettings GetInstance()
        {
            lock (s_lock)
            {
                if (s_instance == null || s_instanceFolder != DataFolder)
                {
                    string path = Path.Combine(DataFolder, FileName);
                    s_instance = new OLBUPersistedSettings();
                    if (File.Exists(path))
                    {
                        using (FileStream file = File.OpenRead(path))
                            s_instance = (OLBUPersistedSettings)new XmlSerializer(typeof(OLBUPersistedSettings)).Deserialize(file);
                    }
                    s_instanceFolder = DataFolder;
                }
                return s_instance;
            }
        }

        public void WriteDataToDisk()
        {
            lock (s_lock)
            {
                Directory.CreateDirectory(DataFolder);
                using (FileStream file = File.Create(Path.Combine(DataFolder, FileName)))
                    new XmlSerializer(typeof(OLBUPersistedSettings)).Serialize(file, this);
            }
        }

        /// <summary>A time as it is stored and exchanged with the account: ISO 8601 with the local offset.</summary>
        public static string PrepareDateTimeForStorage(DateTime time)
        {
            return time.ToString("o", CultureInfo.InvariantCulture);
        }

        /// <summary>A stored time read back; DateTime.MinValue (logged with the value's name) when it is not one.</summary>
        public static DateTime ParseDateTime(string value, string name)
        {
            DateTime time;
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time))
            {
                return time;
            }
            Logger.WriteToLog("Could not parse {0}", name + " '" + value + "'", Logger.OLBULogLevel.ERROR);
            return DateTime.MinValue;
        }
    }
}
