/*
 * Plain settings object for XML serialization: the XmlRoot attribute names the root element
 * FileSetSettings, and each public property maps to an element holding file-set lists, backup,
 * restore and survey times as strings, and two flags.
 */
using System.Xml.Serialization;

namespace OnlineBackup.Utilities
{
    [XmlRootAttribute("FileSetSettings")]
    public class FileSetPrefQuickBase
    {
        
        public string[] SelectedFileSet { get; set; }

        public string[] QBFileSetList { get; set; }

        public bool QBAttachedDoc { get; set; }

        public string[] CustomFileSetList { get; set; }

        public string ScheduleBackupTime { get; set; }

        public string LastSuccessfulBackupTime { get; set; }

        public string ActivationDate { get; set; }

        public string LastSurveyTime { get; set; }
        
        public string LastRestoreTime{ get; set; }

        public bool NPSOptOut { get; set; }
    }
}
