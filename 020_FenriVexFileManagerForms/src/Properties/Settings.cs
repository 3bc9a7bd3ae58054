using System.Configuration;

namespace FenriVexFileManager.Properties
{
    /// <summary>
    /// The part's user settings. InitialTime: how many minutes a revealed login stays visible.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("15")]
        public int InitialTime
        {
            get
            {
                return (int)this["InitialTime"];
            }
            set
            {
                this["InitialTime"] = value;
            }
        }
    }
}
