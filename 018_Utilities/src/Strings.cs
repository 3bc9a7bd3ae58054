/*
 * Maps fixed upload-status identifiers to the user-facing text shown for them. The constructor
 * fills a private dictionary from the constants once, and GetString then looks up a message by its
 * exact key. No other state changes after construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utilities
{
    public class Strings
    {
        /// <summary>
        /// Each message text is reachable from outside only through its key in uploadStatusMsgs,
        /// not by its constant name.
        /// </summary>
        private const string nointernet = "We couldn’t find an Internet connection. Please make sure you’re connected to the Internet and try again";
        /// <summary>
        /// The slow-connection heading and its three numbered tips are separate entries, so each
        /// tip's key suffix is one higher than its tip number: SLOW_INTERNET2 holds tip 1.
        /// </summary>
        private const string slowInternet = "Sorry, this is taking longer than expected. To speed things up, you can:";
        private const string slowInternet2 = "1. Temporarily stop using the Internet for other activities.";
        private const string slowInternet3 = "2. Check your Internet or wireless connection.";
        private const string slowInternet4 = "3. Upload your company file later";
        private const string filetoosmall = "The file you're uploading is too small to be a company file. Please select the right file and try again.";
        /// <summary>
        /// Ends in ': ', ready for an error message to follow it.
        /// </summary>
        private const string needhelp = "Please call customer support and provide this error message: ";
        private const string needhelplink = "You can find the phone number at http://support.example/Support/ContactUsPhoneList.aspx";
        private const string filetoobig = "Sorry, your company file is too large to upload.";
        private const string serverdown = "Sorry, the server isn’t responding right now. Please try uploading your company file later.";
        private const string firewallblock = "The file upload was blocked by your firewall or antivirus. This may be the firewall included with Windows, or from another program. Try the upload again after you configure your firewall with an exception for DBRepairTool.exe";
        private const string noentitlement = "Sorry, we can’t check the status of your service plan right now. Please try again later.";
        private const string adrerror = "Unable to recover your company file using ADR. You can upload your company file to Intuit data services who will try to fix the problem";
        private const string defaultinfo = "File Diagnostic Tool was unable to complete the operation. Please try again later.";
        private const string fileinuse = "The company file chosen seems to be open in FenriVex. Please close FenriVex and try again. ";

        /// <summary>
        /// Keys use the default string comparer, so ids are case-sensitive: "no_internet" finds
        /// nothing.
        /// </summary>
        private Dictionary<string, string> uploadStatusMsgs = new Dictionary<string, string>();

        public Strings()
        {
            InitiazeStrings();
        }
        /// <summary>
        /// Runs from the constructor, and calling it again on the same instance throws
        /// ArgumentException, because Add rejects a key already present.
        /// </summary>
        public void InitiazeStrings()
        {
            uploadStatusMsgs.Add("ADR_ERROR", adrerror);
            uploadStatusMsgs.Add("DEFAULT_INFO", defaultinfo);
            uploadStatusMsgs.Add("FILE_IN_USE", fileinuse);
            uploadStatusMsgs.Add("FILE_TOO_BIG", filetoobig);
            uploadStatusMsgs.Add("FILE_TOO_SMALL", filetoosmall);
            uploadStatusMsgs.Add("FIREWALL_BLOCK", firewallblock);
            uploadStatusMsgs.Add("NEED_HELP", needhelp);
            uploadStatusMsgs.Add("NEED_HELP_LINK", needhelplink);
            uploadStatusMsgs.Add("NO_ENTITLEMENT", noentitlement);
            uploadStatusMsgs.Add("NO_INTERNET", nointernet);
            uploadStatusMsgs.Add("SERVER_DOWN", serverdown);
            uploadStatusMsgs.Add("SLOW_INTERNET", slowInternet);
            uploadStatusMsgs.Add("SLOW_INTERNET2", slowInternet2);
            uploadStatusMsgs.Add("SLOW_INTERNET3", slowInternet3);
            uploadStatusMsgs.Add("SLOW_INTERNET4", slowInternet4);
        }

        public string GetString(string id)
        {
            // For example, GetString("FILE_TOO_BIG") returns the too-large message. An unknown id
            // throws KeyNotFoundException, and null throws ArgumentNullException.
            return uploadStatusMsgs[id];
        }
    }
}
