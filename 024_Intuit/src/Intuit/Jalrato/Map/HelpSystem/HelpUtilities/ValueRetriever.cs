using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Configuration
{
    /// <summary>
    /// The help system's configuration values (product data, context and topic ids, plugin addresses): the lines
    /// <c>key=value</c> of a plain settings file, the file named by the environment variable QBHELP_SETTINGS, else
    /// QBHelp.settings in the current folder. A missing file or key gives null.
    /// </summary>
    public class ValueRetriever
    {
        private static readonly ValueRetriever sInstance = new ValueRetriever();
        private readonly object mLock = new object();

        private ValueRetriever()
        {
        }

        public static ValueRetriever GetInstance()
        {
            return sInstance;
        }

        private static string SettingsPath
        {
            get { return Environment.GetEnvironmentVariable("QBHELP_SETTINGS") ?? "QBHelp.settings"; }
        }

        public string GetStringValue(string key)
        {
            lock (mLock)
            {
                string line = ReadLines().FirstOrDefault(l => l.StartsWith(key + "=", StringComparison.Ordinal));
                return line == null ? null : line.Substring(key.Length + 1);
            }
        }

        /// <summary>Sets the key's value in the file, replacing its line, else adding one.</summary>
        public void UpdateStringValue(string key, string value)
        {
            lock (mLock)
            {
                List<string> lines = ReadLines().Where(l => !l.StartsWith(key + "=", StringComparison.Ordinal)).ToList();
                lines.Add(key + "=" + value);
                File.WriteAllLines(SettingsPath, lines);
            }
        }

        private static IEnumerable<string> ReadLines()
        {
            return File.Exists(SettingsPath) ? File.ReadAllLines(SettingsPath) : new string[0];
        }
    }
}
