/*
 * Holds the help session's shared state as one process-wide instance exposed to COM: product data,
 * a pending bookmark topic and type, and the cached environment name. Hosts write this state, and
 * the help page reads it through the COM-visible adapter or the interop dictionary. The page can
 * also ask to close help, which raises QBHelpCloseEvent, or to open a web link in the default
 * browser.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Configuration;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TelemetryProviders;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;

namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model
{
    [ComVisibleAttribute(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class QBHelpLogic
    {
        #region Private Variables

        /// <summary>
        /// Created lazily by Instance with double-checked locking, so concurrent first calls still
        /// build only one object.
        /// </summary>
        private static QBHelpLogic _instance = null;
        private static readonly object _lockObject = new object();
        private string mProductData;
        /// <summary>
        /// Static, unlike the other fields, and cached: the configuration is read again only while
        /// the stored value is null or empty.
        /// </summary>
        private static string mQBEnv;
        private string mTopicID;
        private BookMarkType mBookMarkType;
        public event EventHandler QBHelpCloseEvent;

        #endregion

        #region Properties

        public static QBHelpLogic Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new QBHelpLogic();
                        }
                    }
                }

                return _instance;
            }
        }

        #endregion

        #region Public Interface

        public void setProductData(string productData)
        {
            mProductData = productData;
        }

        public string getProductData()
        {
            return mProductData;
        }

        public void setBookMarkTopic(string topicID)
        {
            mTopicID = topicID;
        }

        /// <summary>
        /// Read-once: the stored topic is returned and then cleared to empty, so a second call
        /// without a new setBookMarkTopic yields an empty string.
        /// </summary>
        public string getBookMarkTopic()
        {
            string bookMarkTopic = mTopicID;
            mTopicID = string.Empty;
            return bookMarkTopic;
        }

        public void setBookMarkType(BookMarkType bookMarkType)
        {
            mBookMarkType = bookMarkType;
        }

        public BookMarkType getBookMarkType()
        {
            return mBookMarkType;
        }

        public string getQBDTEnvironment()
        {
            if (string.IsNullOrEmpty(mQBEnv))
                mQBEnv = ValueRetriever.GetInstance().GetStringValue("QBEnvironment");
            return mQBEnv;
        }

        /// <summary>
        /// Passes null as the EventArgs, so subscribers must not rely on that argument.
        /// </summary>
        public void CloseQBHelp()
        {
            if (QBHelpCloseEvent != null)
            {
                QBHelpCloseEvent(this, null);
            }
        }

        /// <summary>
        /// Tracking runs before validation, so rejected URLs are still recorded.
        /// </summary>
        public void launchCommunity(string url)
        {
            HelpTracking.TrackingInstance.DoTracking("IHApplicationLaunchedEvent", "LaunchedURL=\"" + url +"\"");
            Uri launchUri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out launchUri) ||
                (launchUri.Scheme != Uri.UriSchemeHttp && launchUri.Scheme != Uri.UriSchemeHttps))
            {
                return;
            }
            System.Diagnostics.Process.Start(url);
        }

        #endregion
    }
}
