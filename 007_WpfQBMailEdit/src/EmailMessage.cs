using System;

namespace WpfQBMailEdit
{
    /// <summary>
    /// State of the message being edited: the size of its attachments, and the estimate of how long sending takes.
    /// </summary>
    public class EmailMessage
    {
        /// <summary>Seconds to hand one e-mail to the mail server, whatever its size.</summary>
        private const double SecondsPerEmail = 3;

        /// <summary>Seconds to upload one MB of attachments (about 1 Mbit/s).</summary>
        private const double SecondsPerMB = 8;

        /// <summary>Total size of the attachments in MB.</summary>
        public double FileSize { get; set; }

        public void ResetEmailMessage()
        {
            FileSize = 0;
        }

        /// <summary>
        /// The time to send nFiles e-mails with totalSize MB of attachments in all, in whole minutes rounded up
        /// (at least one): "1 minute", "25 minutes", "2 hours 5 minutes".
        /// </summary>
        public string CalculateTimetoSendFiles(int nFiles, double totalSize)
        {
            int minutes = Math.Max(1, (int)Math.Ceiling((nFiles * SecondsPerEmail + totalSize * SecondsPerMB) / 60));
            string text = Plural(minutes % 60, "minute");
            if (minutes >= 60)
            {
                text = Plural(minutes / 60, "hour") + (minutes % 60 == 0 ? string.Empty : " " + text);
            }
            return text;
        }

        private static string Plural(int count, string unit)
        {
            return count + " " + unit + (count == 1 ? string.Empty : "s");
        }
    }
}
