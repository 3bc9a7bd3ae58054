/*
 * Builds the settings needed to host the help plugin in the desktop native shell. The constructor
 * copies the window parameters, reads configuration overrides (with built-in constants as
 * fallbacks) to form the plugin URL, creates the platform provider, and then builds the native
 * config provider. That step needs the provider's TraceMessage for logging and makes sure a
 * per-major-version folder exists under the common documents folder. GetNativeShellOptions later
 * turns the stored values into a NativeShellOptions object. It reads ParentWindow at call time, so
 * the parent can be set after construction.
 */
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Configuration;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;
using System;
using System.IO;
using WindowsDesktopNativeShell.Factory;
using WindowsDesktopNativeShell.Model;
using WindowsDesktopNativeShell.Utils.LogHelper;
using WindowsDesktopNativeShell.View;
using WindowsDesktopNativeShell.ViewModel;

namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model
{
    /// <summary>
    ///     Class which holds the set of options used to launch the help plugin in the native shell.
    /// </summary>
    public class QBHelpNativeShellOptions
    {
        #region Private variables

        /// <summary>
        /// Fallback path, appended to the base URL when the "PluginURL" configuration value is null
        /// or empty.
        /// </summary>
        private const string PLUGIN_URL = "qbdt/selfHelp";
        private const string APPSHELL_BASE_URL = "https://appshell.example/app/";
        private const string JSBRIDGE_URL = "https://download.example/WDNS/1.0.0/DesktopNativeShell.js";
        private BrowserType browserType;
        private bool shutdownCEF = false;
        private bool isAuthenticationrequired = true;
        private bool setLocalPluginJS = false;
        private string pluginURL;
        private IntPtr parentWindow = IntPtr.Zero;
        private string platformVersion;
        private NativeConfigProvider nativeConfigProvider;
        /// <summary>
        /// Public so callers can reach the provider and attach the live browser control to it after
        /// launch.
        /// </summary>
        public QBHelpPlatformNativeProvider qbHelpNativeProvider;

        private string nativeWindowHeight;
        private string nativeWindowWidth;
        private string nativeWindowTitle;
        private bool showNavBarinWindow;
        private string positionTop;
        private string positionLeft;
        private bool isModalWindow;
        private bool allowMove;
        /// <summary>
        /// Loaded only when setLocalPluginJS is true; otherwise it stays null.
        /// </summary>
        private string localPluginRegisterDetails;
        private bool isSrollBarDisable;
        #endregion
        
        #region Public interface

        /// <summary>
        ///     Constructor
        /// </summary>
        public QBHelpNativeShellOptions(IntPtr parentWindow, int useIE, string WindowTitle, bool showNavBar, bool isAuthReqd, bool ShudownCEF, string NativeWindowHeight = "600", string NativeWindowWidth = "400", string PositionTop = "100", string PositionLeft = "100", bool setLocalPluginJS = false, bool isModalWindow = false, bool allowMove = true, bool isScrollDisable = true, string experimentName = "")
        {
            // The integer is cast to BrowserType without a range check; GetNativeShellOptions
            // later enables CEF only when it equals BrowserType.CEF.
            this.browserType = (BrowserType)useIE;
            this.shutdownCEF = ShudownCEF;
            this.nativeWindowHeight = NativeWindowHeight;
            this.nativeWindowWidth = NativeWindowWidth;
            // A missing version is stored as an empty string, so WindowOptions never receives
            // null.
            platformVersion = ValueRetriever.GetInstance().GetStringValue("VersionString");
            if (platformVersion == null)
            {
                platformVersion = string.Empty;
            }

            nativeWindowTitle = WindowTitle;
            showNavBarinWindow = showNavBar;
            this.parentWindow = parentWindow;
            this.positionTop = PositionTop;
            this.positionLeft = PositionLeft;
            this.setLocalPluginJS = setLocalPluginJS;

            if (this.setLocalPluginJS)
            {
                localPluginRegisterDetails = string.Empty;
                localPluginRegisterDetails = ValueRetriever.GetInstance().GetStringValue("LocalPluginDetails");
                if (localPluginRegisterDetails == null)
                {
                    localPluginRegisterDetails = string.Empty;
                }
            }

            this.isModalWindow = isModalWindow;
            this.allowMove = allowMove;
            this.isSrollBarDisable = isScrollDisable;

            // Treats a null or empty configured base URL as absent and falls back to the constant.
            string appShellBaseURL = ValueRetriever.GetInstance().GetStringValue("AppShellBaseURL");
            if (string.IsNullOrEmpty(appShellBaseURL))
            {
                appShellBaseURL = APPSHELL_BASE_URL;
            }
            string pluginUrl = ValueRetriever.GetInstance().GetStringValue("PluginURL");
            if (string.IsNullOrEmpty(pluginUrl))
                pluginUrl = PLUGIN_URL;

            // Only the exact string "1" switches the plugin into local-guest mode; values such as
            // "true" or "0" leave the URL unchanged.
            string isLocalPlugin = ValueRetriever.GetInstance().GetStringValue("IsLocalPlugin");
            if (!string.IsNullOrEmpty(isLocalPlugin) && isLocalPlugin == "1")
            {
                pluginUrl += "?localguest=true";
            }
            pluginURL = appShellBaseURL + pluginUrl;

            // Must be created before InitialiseConfigProvider, which passes this provider's
            // TraceMessage to the logger.
            qbHelpNativeProvider = new QBHelpPlatformNativeProvider();
            isAuthenticationrequired = isAuthReqd;

            // Fields start as null, so within the constructor this check is always true and the
            // config provider is always built.
            if (nativeConfigProvider == null)
            {
                InitialiseConfigProvider(experimentName);
            }
        }

        #endregion
        #region Public Properties

        public IntPtr ParentWindow
        {
            get
            {
                return parentWindow;
            }

            set
            {
                if (value != parentWindow)
                {
                    parentWindow = value;
                }
            }
        }

        /// <summary>
        /// For example, with the common documents folder at C:\Users\Public\Documents, this gives
        /// C:\Users\Public\Documents\Intuit\FenriVex.
        /// </summary>
        private static string QBDocumentPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"Intuit\FenriVex");

        /// <summary>
        /// With the common documents folder at C:\Users\Public\Documents, this gives
        /// C:\Users\Public\Documents\Intuit\FenriVex\DTShellJSBridge.
        /// </summary>
        private static string DTShellJSBridgeLocalPath => Path.Combine(QBDocumentPath, "DTShellJSBridge");

        /// <summary>
        /// Reads the version from configuration on every access; when it is null or empty,
        /// Path.Combine returns the DTShellJSBridge folder itself.
        /// </summary>
        public static string MajorVersionFolder
        {
            get
            {
                string version = ValueRetriever.GetInstance().GetStringValue("QBMajorVersion");
                if (version == null)
                {
                    version = string.Empty;
                }
                return Path.Combine(DTShellJSBridgeLocalPath, version);
            }
        }

        public string PluginURL
        {
            get { return pluginURL; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates each level of the folder chain if missing and resets the version folder's
        /// attributes to Normal. Any exception is only logged, and the path is still returned even
        /// if the folder could not be made.
        /// </summary>
        private static string GetDTShellJSBridgeLocalPath()
        {
            try
            {
                if (!Directory.Exists(QBDocumentPath))
                    Directory.CreateDirectory(QBDocumentPath);
                if (!Directory.Exists(DTShellJSBridgeLocalPath))
                    Directory.CreateDirectory(DTShellJSBridgeLocalPath);
                if (!Directory.Exists(MajorVersionFolder))
                    Directory.CreateDirectory(MajorVersionFolder);
                File.SetAttributes(MajorVersionFolder, FileAttributes.Normal);
            }
            catch (Exception ex)
            {
                HelpLog.LogError("Error when getting DT Shell JS bridge :" + ex.Message);
            }

            return MajorVersionFolder;
        }

        /// <summary>
        /// Passes an empty string when "ShellConfig" is null. It uses the CDN constant when
        /// "JSBridgeCDNURL" is null or empty. Calling GetDTShellJSBridgeLocalPath here also creates
        /// the local folders.
        /// </summary>
        private void InitialiseConfigProvider(string experimentName)
        {
            string shellConfig = ValueRetriever.GetInstance().GetStringValue("ShellConfig");
            if (shellConfig == null)
            {
                shellConfig = string.Empty;
            }

            string JsBridgeLocalPath = string.Empty;
            string JsBridgeCDNURL = string.Empty;
            JsBridgeCDNURL = ValueRetriever.GetInstance().GetStringValue("JSBridgeCDNURL");
            if (string.IsNullOrEmpty(JsBridgeCDNURL))
                JsBridgeCDNURL = JSBRIDGE_URL;
            
            nativeConfigProvider = ConfigProviderFactory.GetNativeConfigProvider(
                shellConfig,
                new DelegateLogger(qbHelpNativeProvider.TraceMessage),
                JsBridgeCDNURL, 
                GetDTShellJSBridgeLocalPath(),
                experimentName,
                "",
                "");
        }

        /// <summary>
        /// Builds a new options object on each call, always with the production environment and a
        /// resize mode that allows only minimizing. It uses the unauthenticated factory.
        /// </summary>
        public NativeShellOptions GetNativeShellOptions()
        {
            var windowOptions = new WindowOptions
            {
                Environment = ENV.prd,
                Height = this.nativeWindowHeight,
                PlatformVersion = this.platformVersion,
                ShowNavBar = this.showNavBarinWindow,
                Title = this.nativeWindowTitle,
                UseCEF = this.browserType == BrowserType.CEF,
                Width = this.nativeWindowWidth,
                ScrollBarDisable = this.isSrollBarDisable,
                Resize = System.Windows.ResizeMode.CanMinimize,
                ShutdownCEF = this.shutdownCEF
            };

            NativeShellOptions nativeShellOptions;

            nativeShellOptions = NativeShellOptionFactory.GetUnAuthenticatedShellOptions(
             this.PluginURL, windowOptions, qbHelpNativeProvider, nativeConfigProvider);

            nativeShellOptions.setLocalPluginJS = this.setLocalPluginJS;

            // int.Parse throws a FormatException for text that is not a number; when the values
            // come from QBHelpNativeShellHelper they are integer strings, so parsing succeeds.
            if (!string.IsNullOrEmpty(positionLeft)){
                nativeShellOptions.PositionLeft = int.Parse(positionLeft);
            }

            if (!string.IsNullOrEmpty(positionTop)){
                nativeShellOptions.PositionTop = int.Parse(positionTop);
            }

            // Uses whatever ParentWindow holds now, which lets a host set it just before launch.
            nativeShellOptions.ParentHwnd = parentWindow;
            nativeShellOptions.IsModalWindow = isModalWindow;
            nativeShellOptions.AllowMove = allowMove;
            nativeShellOptions.localPluginRegisterDetails = localPluginRegisterDetails;
            return nativeShellOptions;
        }

        #endregion
    }
}
