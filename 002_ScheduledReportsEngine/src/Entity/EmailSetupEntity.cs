/*
 * Holds the default email settings for sent reports. Recipients start empty, password protection
 * is on with an empty password, and the subject and signed body both use the company name from the
 * QBInfoHelper singleton.
 */
using System;
using System.Linq;

namespace ScheduledReports.Engine.Entity
{
    public class EmailSetupEntity
    {
        public EmailSetupEntity()
        {
            EmailIds = "";
            SubjectLine = "Report(s) from " + QBInfoHelper.Instance.GetCompanyName();
            IsPasswordProtected = true;
            // The body uses CRLF line breaks and places a no-break space between the two
            // sentences.
            BodyText = "Hello, " + "\r\n" + "\r\n"
                           + " Please review the attached report(s)." + '\x00A0'
                           + "Feel free to contact us if you have any "
                           + "questions." + "\r\n" + "Thank you.\r\n" + "\r\n"
                           + "Sincerely," + "\r\n" + QBInfoHelper.Instance.GetCompanyName();
            Password = String.Empty;
        }
        public string EmailIds { set; get; }
        public string SubjectLine { set; get; }
        public bool IsPasswordProtected { set; get; }
        public string BodyText { set; get; }
        public string Password { set; get; }

    }
}
