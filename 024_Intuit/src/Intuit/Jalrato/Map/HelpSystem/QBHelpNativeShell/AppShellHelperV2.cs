using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Controls;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Interfaces;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;
using BrowserCore;
using BrowserCore.Interfaces;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Configuration;
using QBHelpNativeShell.Utils;

namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell
{
    /// <summary>
    /// JALRATO App Shell Helper class which exposes interface methods defined in the 
    /// AppShell SDK library provided by JALRATO Team.
    /// </summary>
    public class AppShellHelperV2 : IAppShellHelper
    {
        private const string PLUGIN_ROUTE_PATH = "qbdt/selfHelpV2";
        private const string QBHELP_PLUGIN_DOMAIN = "https://help-plugin.example/app/";
        private const string QBHELP_E2E_PLUGIN_DOMAIN = "https://help-plugin-e2e.example/app/";
        private IBrowserLogger appShellV2Logger = new AppShellV2Logger();
        private dynamic config = null;
        private string browserInstanceId = null;

        #region IAppShellHelper Members
        
        /// <summary>
        /// To create an instance of the platform level embedded browser control
        /// </summary>
        /// <param name="parentWindow"> To provide the window handle of the parent window</param>
        /// <param name="control"> To output the user control created to load the URL</param>
        public void GetHelpPluginControl(IntPtr parentWindow, out UserControl control)
        {
            try
            {
                // The out parameter must be assigned before anything can throw, so control is null
                // on the error path.
                control = null;

                // The QBHelpV2 HTML is embedded inside a BrowserCoreControl.
                // The BrowserCoreControl loads the full URL to launch the Plugins. 
                var browserPlatform = BrowserPlatform.Instance;
                if (browserPlatform != null && config != null)
                {
                    // The control is created only after SetBrowserCoreConfig has built config;
                    // calling this first leaves control null and logs an error.
                    control = (UserControl)browserPlatform.createBrowserControlEx(config, null);
                }
                else
                {
                    HelpLog.LogError("AppShellHelperV2.GetHelpPluginControl() : Failed.");
                }
            }
            catch (Exception ex)
            {
                HelpLog.LogError("OIHS V2 Exception: AppShellHelperV2.GetHelpPluginControl() -" + ex.ToString());
                // Rethrowing with "throw ex" resets the stack trace to this method; the full
                // original trace is kept only in the logged text.
                throw ex;
            }
        }

        /// <summary>
        /// To create an instance of the bookmark
        /// </summary>
        /// <param name="topic"> String identifying the Topic </param>
        /// <param name="bookMarkType"> String identifying the Bookmark Type</param>
        public void GoToBookMark(string topic, BookMarkType bookMarkType)
        {
            try
            {
                // The bookmark is stored before the script call, so the data is kept even when no
                // browser platform is available or the call throws.
                SetBookMarkData(topic, bookMarkType);
                var browserPlatform = BrowserPlatform.Instance;
                if (browserPlatform != null)
                {
                    // Backslashes are doubled before quotes are escaped so the added escape
                    // characters are not themselves doubled; a null topic becomes an empty string.
                    // For example, O'Brien\x is sent as 'O\'Brien\\x', which keeps the
                    // single-quoted JavaScript argument intact.
                    string escapedTopic = (topic ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                    // The bookmark type goes to the page as its integer enum value, not its name.
                    browserPlatform.ExecuteJavaScript(
                        browserInstanceId, "GoToBookMark('" + escapedTopic + "', " + (int)bookMarkType + ")");
                }
                else
                {
                    HelpLog.LogError("AppShellHelperV2.GoToBookMark() : Call to Go To BookMark Failed.");
                }
            }
            catch (Exception ex)
            {
                HelpLog.LogError("OIHS V2 Exception: AppShellHelperV2.GoToBookMark() - " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// To get the instance of the Help Logic.
        /// </summary>
        public QBHelpLogic GetQBHelpLogicInstance()
        {
            return QBHelpLogic.Instance;
        }


        /// <summary> 
        /// To Set the QBProduct data 
        /// </summary>
        /// <param name="productData">string containing product Data</param>
        public void SetQBProductData(string productData)
        {
            QBHelpLogicAdpater qBHelpLogicAdpater = new QBHelpLogicAdpater();
            qBHelpLogicAdpater.setProductData(productData);
        }

        /// <summary>
        /// To Notify a change in context.
        /// </summary>
        /// <param name="productData">string containing product Data</param>
        public void NotifyContextChange(string productData)
        {
            // Product data is stored before the page is notified, so NotifyContextChange in the
            // page can read the new context.
            QBHelpLogicAdpater qBHelpLogicAdpater = new QBHelpLogicAdpater();
            qBHelpLogicAdpater.setProductData(productData);

            try
            {
                // Send Notification directly to the Browser.
                var browserPlatform = BrowserPlatform.Instance;
                if (browserPlatform != null)
                {
                    // browserInstanceId stays null until SetBrowserCoreConfig has run, so the
                    // message targets the instance configured there.
                    browserPlatform.ExecuteJavaScript(browserInstanceId, "NotifyContextChange()");
                }
                else
                {
                    HelpLog.LogError("AppShellHelperV2.NotifyContextChange() : QBDT Context Change notification could not be sent.");
                }
            }
            catch (Exception ex)
            {
                HelpLog.LogError("OIHS V2 Exception: AppShellHelperV2.NotifyContextChange() - " + ex.ToString());
                throw ex;
            }
        }


        /// <summary>
        /// To Set the bookmark data
        /// </summary>
        /// <param name="topic"> Identifies the Topic</param>
        /// <param name="bookMarkType"> Identifies the Bookmark Type.</param>
        public void SetBookMarkData(string topic, BookMarkType bookMarkType)
        {
            QBHelpLogicAdpater qBHelpLogicAdpater = new QBHelpLogicAdpater();
            qBHelpLogicAdpater.setBookMarkTopic(topic);
            qBHelpLogicAdpater.setBookMarkType(bookMarkType);
        }

        /// <summary>
        /// Description : To send Refresh signal to the Browser.
        /// Usage : User Control is passed as param.
        /// Returns: None.
        /// </summary>
        /// <param name="control"></param>
        public void RefreshControl(UserControl control)
        {
            try
            {
                // Only a BrowserCoreControl can be reloaded; any other UserControl, or null, is
                // logged and ignored.
                var uc = control as BrowserCoreControl;
                if (uc != null)
                {
                    // Passing false asks for a reload that need not bypass the cache.
                    uc.BrowserControl.Reload(false);
                }
                else
                {
                    HelpLog.LogError("AppShellHelperV2.RefreshControl() : Could not refresh UserControl.");
                }
            }
            catch (Exception ex)
            {
                HelpLog.LogError("OIHS V2 Exception: AppShellHelperV2.RefreshControl() - " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Description: To set Browser Core configuration properties needed to load the help Plugin
        /// Usage: Pass values needed for the plugin to render on the platform window.
        /// Returns: none.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="jsObjectName"></param>
        /// <param name="isAuthReqd"></param>
        /// <param name="windowType"></param>
        /// <param name="windowTitle"></param>
        /// <param name="NativeWindowWidth"></param>
        /// <param name="NativeWindowHeight"></param>
        /// <param name="bringMDIWindowOnTop"></param>
        public void SetBrowserCoreConfig(
            string pluginID, string jsObjectName, bool isAuthReqd, string windowType, string windowTitle,
            int NativeWindowWidth, int NativeWindowHeight, bool bringMDIWindowOnTop)
        {
            try
            {
                // An instance of BrowserCoreConfiguration must be passed when creating an instance of
                // the platform level embedded browser control (BrowserPlatform.createBrowserControlEx());
                config = new ExpandoObject();
                config.pluginid = pluginID;

                string qbHelpV2PluginDomain = string.Empty;
                string e2eEnabled = ValueRetriever.GetInstance().GetStringValue("QBHelpV2E2EEnabled");

                // The E2E switch takes precedence over any configured domain and is on only when
                // the value is exactly "1".
                if (!string.IsNullOrEmpty(e2eEnabled) && e2eEnabled.Equals("1"))
                {
                    qbHelpV2PluginDomain = QBHELP_E2E_PLUGIN_DOMAIN;
                }
                else
                {
                    // An empty or missing configured domain falls back to the built-in production
                    // domain.
                    qbHelpV2PluginDomain = ValueRetriever.GetInstance().GetStringValue("QBHelpV2PluginDomain");

                    if (string.IsNullOrEmpty(qbHelpV2PluginDomain))
                    {
                        qbHelpV2PluginDomain = QBHELP_PLUGIN_DOMAIN;
                    }
                }

                string qbHelpV2PluginRoutePath = ValueRetriever.GetInstance().GetStringValue("QBHelpV2PluginRoutePath");

                // An empty or missing route path falls back to PLUGIN_ROUTE_PATH.
                if (string.IsNullOrEmpty(qbHelpV2PluginRoutePath))
                    qbHelpV2PluginRoutePath = PLUGIN_ROUTE_PATH;

                config.url = (qbHelpV2PluginDomain + qbHelpV2PluginRoutePath);

                // An empty string means authentication is required; "None" turns it off.
                config.auth = (isAuthReqd == true) ? "" : "None";
                config.windowtype = windowType;
                config.windowtitle = windowTitle;
                config.minwidth = NativeWindowWidth;
                config.minheight = NativeWindowHeight;
                config.bringMDIWindowOnTop = bringMDIWindowOnTop;

                #region JSObjects registration for BrowserCore-3.X

                var browserPlatform = BrowserPlatform.Instance;
                // The adapter type is registered with the platform, and the returned property name
                // becomes the key that maps to the JavaScript object name the page uses.
                var propName = browserPlatform.RegisterJSType(typeof(QBHelpLogicAdpater));
                dynamic JsObjects = new ExpandoObject();
                // The ExpandoObject is used as a dictionary because the key is only known at run
                // time.
                var JsObjects_AsDictionary = JsObjects as IDictionary<string, Object>;

                JsObjects_AsDictionary.Add(propName, jsObjectName);
                config.JsObjects = JsObjects;

                #endregion

                // A new instance id is taken on each call, and the later ExecuteJavaScript calls
                // are sent to this id.
                browserInstanceId = FenriVex.AppShell.AppshellIdGenerator.Instance.getID();
                config.BrowserInstanceId = browserInstanceId;

                // BrowserCore configuration
                var BrowserCoreConfig = ValueRetriever.GetInstance().GetStringValue("BrowserCoreConfig");
                var BrowserEngineConfig = ValueRetriever.GetInstance().GetStringValue("BrowserEngineConfig");

                // The platform is initialized here from the stored BrowserCore and engine
                // settings; a missing BrowserPlatform.Instance throws here and the exception is
                // rethrown.
                browserPlatform.Initialize(BrowserCoreConfig, BrowserEngineConfig, appShellV2Logger);
            }
            catch (Exception ex)
            {
                HelpLog.LogError("OIHS V2 Exception: AppShellHelperV2.SetBrowserCoreConfig() - " + ex.ToString());
                throw ex;
            }
        }
        #endregion
    }
}
