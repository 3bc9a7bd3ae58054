/*
 * Appends diagnostic text to QBSearchIndexerError.txt in the temp folder. Each call opens the file
 * in append mode, writes and closes it. Any failure to write is swallowed, so logging never raises
 * an exception to its caller.
 */
using ManagedCommon.Utils;
using System;
using System.IO;

namespace QBSearchIndexer
{
    internal static class Logger
    {

        static string tempFile = Path.GetTempPath() + "\\QBSearchIndexerError.txt";

        const Boolean m_logEnabled = true;
        
        /// <summary>
        /// Writes the local time, source, message and stack trace between START and END markers,
        /// followed by a blank line.
        /// </summary>
        internal static void Log(Exception ex)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(tempFile, true))
                {
                    sw.WriteLine("--Exception Data START--");
                    sw.WriteLine("Time: " + DateTime.Now.ToString());
                    sw.WriteLine(ex.Source);
                    sw.WriteLine(ex.Message);
                    sw.WriteLine(ex.StackTrace);
                    sw.WriteLine("--Exception Data END--");
                    sw.WriteLine();
                }
            }
            catch
            {
            }
        }

        internal static void Log(string msg)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(tempFile, true))
                {
                    sw.WriteLine(msg);
                }
            }
            catch
            {
            }
        }
    }
}
