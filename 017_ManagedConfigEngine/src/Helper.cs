using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ManagedConfigEngine
{
    /// <summary>
    /// JSON file helpers of the config engine.
    /// </summary>
    public static class Helper
    {
        public static string ReadJsonFile(string path)
        {
            return File.ReadAllText(path);
        }

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// The top-level members of a JSON object; nested objects stay JObjects.
        /// </summary>
        public static Dictionary<string, Object> GetJsonContent(string json)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, Object>>(json);
        }
    }
}
