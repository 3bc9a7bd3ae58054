using System;
using System.Collections.Generic;
using System.IO;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json.Linq;

namespace ManagedConfigEngine
{
    /// <summary>
    /// Holds the remote configuration (config.json) that FileDownload hands over: a top-level "Version" and sections
    /// of key/value pairs, e.g. { "Version": "3", "GrantService": { "GrantURL": "..." } }. GetValue reads one value.
    /// </summary>
    public sealed class ConfigEngine
    {
        private static readonly ConfigEngine m_instance = new ConfigEngine();

        private Dictionary<string, Object> m_configMap = new Dictionary<string, Object>();

        private ConfigEngine()
        {
        }

        public static ConfigEngine Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Loads the configuration file; on failure the values loaded before stay.
        /// </summary>
        public STATUS InitConfigFile(string configFilePath, bool isInternetConnected)
        {
            TraceMessage.Info("ConfigEngine.InitConfigFile " + configFilePath + ", internet connected: " + isInternetConnected);
            try
            {
                if (string.IsNullOrEmpty(configFilePath) || !File.Exists(configFilePath))
                {
                    return STATUS.INVALID_JSON_LOCATION;
                }
                string configJsonStr = Helper.ReadJsonFile(configFilePath);
                if (Helper.IsNullOrEmpty(configJsonStr))
                {
                    return STATUS.INVALID_JSON_DATA;
                }
                m_configMap = Helper.GetJsonContent(configJsonStr);
                return STATUS.SUCCESS;
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                TraceMessage.Error("config file is not valid JSON. " + e.Message);
                return STATUS.INVALID_JSON_DATA;
            }
            catch (Exception e)
            {
                TraceMessage.Error("An exception has occured in InitConfigFile function. " + e.ToString());
                return STATUS.UNKNOWN_ERROR;
            }
        }

        /// <summary>
        /// The value of a key in a section, or an empty string when the section or key is missing.
        /// </summary>
        public string GetValue(string section, string key)
        {
            Object sectionValue;
            JObject sectionMap = m_configMap.TryGetValue(section, out sectionValue) ? sectionValue as JObject : null;
            JToken value = sectionMap != null ? sectionMap[key] : null;
            return value != null ? value.ToString() : string.Empty;
        }
    }
}
