/*
 * Supplies the native shell with the objects the help page may call, and routes the shell's log
 * messages into HelpLog. Both GetWrapperObject and GetBizInterops hand out the single QBHelpLogic
 * instance. It also keeps the launched browser control so that other code can later run script in
 * the page.
 */
using System.Collections.Generic;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;
using WindowsDesktopNativeShell.Model;
using WindowsDesktopNativeShell.View;

namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model
{
    public partial class QBHelpPlatformNativeProvider:IPlatformNativeProvider
    {
        private QBHelpLogic qbHelpLogic = null;
        private WebBrowserControl mWebBrowserControl = null;
        
        public QBHelpPlatformNativeProvider()
        {
        }

        #region Public Interface

        /// <summary>
        /// Names other than "QBHelpLogic" return an empty string rather than null, so a caller that
        /// casts the result to QBHelpLogic would get an InvalidCastException.
        /// </summary>
        public object GetWrapperObject(string className)
        {
            switch (className)
            {
                case "QBHelpLogic":
                    return QBHelpLogic.Instance;               
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps by the level's integer value: 0, 1 and any unknown value are logged as info, and 2
        /// and 3 as errors.
        /// </summary>
        public void TraceMessage(LogLevel level, string msg)
        {
            switch ((int)level)
            {
                case 0:
                    HelpLog.LogInfo(msg);
                    break;
                case 1:
                    HelpLog.LogInfo(msg);
                    break;
                case 2:
                    HelpLog.LogError(msg);
                    break;
                case 3:
                    HelpLog.LogError(msg);
                    break;
                default:
                    HelpLog.LogInfo(msg);
                    break;
            }  
        }

        #endregion
        /// <summary>
        /// Returns a new dictionary on each call, with the shared instance under the key
        /// "QBHelpLogic".
        /// </summary>
        public Dictionary<string, object> GetBizInterops()
        {
            var dic = new Dictionary<string, object>();
            dic.Add("QBHelpLogic", QBHelpLogic.Instance);             

            return dic;
        }

        public WebBrowserControl BrowserControl
        {
            get { return mWebBrowserControl; }
            set
            {
                if (mWebBrowserControl != value)
                {
                    mWebBrowserControl = value;
                }
            }
        }
    }
}
