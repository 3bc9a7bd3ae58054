using System;
using System.Globalization;
using ManagedConfigEngine;

namespace QBPayments
{
    /// <summary>The payments module's values in the remote configuration (DCE, 017's ConfigEngine).</summary>
    public static class ConfigHelper
    {
        /// <summary>The value of a key in a group, or the default when the configuration has none.</summary>
        public static T GetDCEValue<T>(string group, string key, T defaultValue)
        {
            string value = ConfigEngine.Instance.GetValue(group, key);
            return string.IsNullOrEmpty(value) ? defaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
