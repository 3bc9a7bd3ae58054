using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using Intuit.Applications.ProSeries.Utils.Logging;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    public static class UIUtilities
    {
        private static readonly ILogWrapper _Logger = new LogWrapper(typeof(UIUtilities).FullName);

        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes, as lower-case hex.
        /// </summary>
        public static string GetMD5Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hash = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    hash.Append(b.ToString("x2"));
                }
                return hash.ToString();
            }
        }

        /// <summary>
        /// Opens the url in the given browser program, or with the shell's handler for its scheme when none is given.
        /// A failure to start it is logged.
        /// </summary>
        public static void LaunchUrl(string url, string browser)
        {
            try
            {
                if (browser == null)
                {
                    Process.Start(url);
                }
                else
                {
                    Process.Start(browser, url);
                }
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch " + url, ex);
            }
        }
    }
}
