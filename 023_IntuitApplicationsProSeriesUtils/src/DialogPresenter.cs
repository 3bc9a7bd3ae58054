using System;
using System.Collections.Generic;
using System.Threading;
using Intuit.Applications.ProSeries.Utils.Logging;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.PTG.ScreenShare;
using Intuit.PTG.ScreenShare.Interfaces;
using Intuit.PTG.SelfHelpHost;
using Intuit.PTG.SelfHelpHost.Interfaces;
using Intuit.PTG.WidgetLoader.Interfaces;
using Intuit.PTG.WidgetLoader.Helpers;
using System.Windows.Forms;
using Intuit.Applications.ProSeries.Utils.Resources;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// The link between a CLIENT wanting an UI and the DIALOGS needed for UI response.
    /// </summary>
    public class DialogPresenter : IDialogPresenter
    {
        private static readonly ILogWrapper _Logger = new LogWrapper(typeof (DialogPresenter).FullName);

        /// <summary>
        /// Stays null until InitializeAppFabricInfrastructure succeeds, and is set back to null by
        /// ShutdownSelfHelpHost.
        /// </summary>
        private static HelpLoader _HelpLoaderObj = null;
        /// <summary>
        /// A count of one makes this a process-wide gate shared by the help host and the widget
        /// launcher, so only one of them runs at a time. A second launch while one holds it is
        /// silently dropped.
        /// </summary>
        private static readonly Semaphore browserHostLock = new Semaphore(1, 1);

        /// <summary>
        /// Telemetry service
        /// </summary>
        public static ITelemetrySink TelemetrySink { get; set; }

        /// <summary>
        /// This will launch the Waiting dialog window
        /// </summary>
        /// <param name="funcToRun">The time consuming function that needs to be run asynchronously</param>
        /// <param name="parent">the parent window</param>
        /// <returns>Returns the output from the time consuming function</returns>
        public object DisplayWaitingDialog(Func<object> funcToRun, IntPtr parent)
        {
            WaitingWindow waitingWindow = new WaitingWindow(funcToRun, true);
            System.Windows.Interop.WindowInteropHelper interopHelper =
                new System.Windows.Interop.WindowInteropHelper(waitingWindow);
            // Setting the owner through the interop helper lets a native window handle own the WPF
            // window. It must be set before ShowDialog.
            interopHelper.Owner = parent;
            bool? finished = waitingWindow.ShowDialog();
            // A failure inside funcToRun is rethrown here rather than reported as a cancel. The
            // check must come before ThrowIfNotFinished, or the exception would be hidden behind
            // UserAbortException.
            if (waitingWindow.Exception != null)
            {
                throw waitingWindow.Exception;
            }
            ThrowIfNotFinished(finished);
            return waitingWindow.Result;
        }

        public void DisplayWebBrowser(string title, string url, int width, int height, IntPtr parent)
        {
            WebBrowserWindow webBrowserWindow = new WebBrowserWindow(parent, title, url, width, height, false);
            bool? finished = webBrowserWindow.ShowDialog();
            ThrowIfNotFinished(finished);
        }

        /// <summary>
        /// This will launch the AlertMessage dialog window
        /// </summary>
        /// <param name="alertMessageHeading">The heading text on the AlertMessage dialog window</param>
        /// <param name="alertMessageContent">The AlertMessage </param>
        /// <param name="parent">the parent or owner window</param>
        public void DisplayAlertMessageDialog(string alertMessageHeading, string alertMessageContent, IntPtr parent)
        {
            if (string.IsNullOrEmpty(alertMessageHeading))
            {
                // An empty heading becomes "Alert". The content is passed on unchecked, even when
                // null.
                alertMessageHeading = "Alert";
            }
            {
                // The dialog shows itself from its constructor, so the object is never used after
                // this line.
                AlertMessageDialog alertMessageDialogObj = new AlertMessageDialog(alertMessageHeading, alertMessageContent, parent);
            }
        }

        /// <summary>
        /// This will launch the ErrorMessage only dialog window without any subject line
        /// </summary>
        /// <param name="errorMessage">The content of the error message</param>
        /// <param name="parent">the parent window</param>
        public void DisplayErrorMessageDialog(string errorMessage, IntPtr parent)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = "Error";
            }
            {
                ErrorMessageDialog errorMessageDialog = new ErrorMessageDialog(errorMessage, parent);
            }
        }

        /// <summary>
        /// This will launch the ErrorMessage only dialog window with a subject line
        /// </summary>
        /// <param name="errorTitleMessage">The subject line content</param>
        /// <param name="errorMessage">The error message</param>
        /// <param name="parent">the parent window</param>
        public void DisplayErrorMessageDialog(string errorTitleMessage, string errorMessage, IntPtr parent)
        {
            if (string.IsNullOrEmpty(errorTitleMessage))
            {
                // Null and empty both become an empty title, so the subject TextBlock never gets
                // null.
                errorTitleMessage = "";
            }

            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = "Error";
            }

            {
                ErrorMessageDialog errorMessageDialog = new ErrorMessageDialog(errorTitleMessage, errorMessage, parent);
            }
        }

        /// <summary>
        /// This will launch the composite Error message dialog containing hyperlinks as well
        /// This is suitable for eFile R-Form Reject messages in LandingGrid
        /// </summary>
        /// <param name="hyperLinkedTextList"></param>
        public void DisplayErrorMessageDialog(List<HyperlinkedText> hyperLinkedTextList)
        {
            {
                // The list is not checked here; a null list makes the dialog's foreach throw.
                ErrorMessageDialog errorMessageDialog = new ErrorMessageDialog(hyperLinkedTextList);
            }
        }

        /// <summary>
        /// This will launch the 2DBarcode dialog window
        /// </summary>
        /// <param name="title"></param>
        /// <param name="barcodeData"></param>
        public void View2DBarcodeDialog(string title, string barcodeData)
        {
            if (string.IsNullOrEmpty(title))
            {
                title = "View 2D Barcode";
            }

            if (string.IsNullOrEmpty(barcodeData))
            {
                barcodeData = "No barcode data";
            }

            View2DBarcode view2DBarcodeObj = new View2DBarcode(title, barcodeData);
        }

        /// <summary>
        /// This will launch the QuestionMessage dialog window
        /// </summary>
        /// <param name="questionMessageHeading">The heading text on the QuestionMessage dialog window</param>
        /// <param name="questionMessageContent">The Question message </param>
        /// <param name="parent">the parent window</param>
        public QuestionResponseStatus LaunchQuestionMessageDialog(string questionMessageHeading, string questionMessageContent, IntPtr parent)
        {
            QuestionMessageDialog questionMessageDialogObj = new QuestionMessageDialog(questionMessageHeading, questionMessageContent);

            System.Windows.Interop.WindowInteropHelper interopHelper =
                new System.Windows.Interop.WindowInteropHelper(questionMessageDialogObj);
            interopHelper.Owner = parent;
            questionMessageDialogObj.DisplayQuestionMessageDialog();
            return (questionMessageDialogObj.GetQuestionResponseStatus());
        }

        /// <summary>
        /// This will launch the Message dialog window
        /// </summary>
        /// <param name="buttonChoice">The buttons shown on the Message dialog window</param>
        /// <param name="titleText">The title text on the Message dialog window</param>
        /// <param name="messageContent">The message </param>
        /// <param name="parent">the parent window</param>
        public MessageResponseStatus LaunchMessageDialog(ButtonSelector buttonChoice, string titleText, string messageContent, IntPtr parent)
        {
            MessageDialog messageDialogObj = new MessageDialog(buttonChoice, titleText, messageContent);

            System.Windows.Interop.WindowInteropHelper interopHelper =
                new System.Windows.Interop.WindowInteropHelper(messageDialogObj);
            interopHelper.Owner = parent;
            messageDialogObj.DisplayMessageDialog();
            return (messageDialogObj.GetMessageResponseStatus());
        }

        /// <summary>
        /// This will launch the WPFAlert Dialog window
        /// </summary>
        /// <param name="buttonPairListWPF">WPFAlert Dialog Button Text</param>
        /// <param name="strText">WPFAlert Dialog Content text</param>
        /// <param name="strTitle">WPFAlert Dialog Title text</param>
        /// <param name="icon">WPFAlert Dialog Icon</param>
        /// <param name="justify">WPFAlert Dialog Button justification</param>
        /// <param name="justifyTo"></param>
        /// <param name="helpID">WPFAlert Dialog Help ID</param>
        /// <param name="launchHelpCenterFunc"></param>
        /// <param name="style">WPFAlert Dialog style</param>
        /// <param name="okToBeepForWPF"></param>
        /// <param name="parent">WPFAlert Dialog Parent Window</param>
        /// <param name="strCheckBoxText"></param>
        /// <param name="checkBox"></param>
        public uint LaunchWPFAlertDialog(System.Collections.Specialized.OrderedDictionary buttonPairListWPF,
            string strText, string strTitle, IntPtr icon, Justify justify, JustifyTo justifyTo, string helpID, Action<string> launchHelpCenterFunc,
            uint style, bool okToBeepForWPF, IntPtr parent, string strCheckBoxText, ref bool? checkBox)
        {
            Intuit.Applications.ProSeries.Utils.UI.WPFAlertDialog objWPFAlertDialog = new Intuit.Applications.ProSeries.Utils.UI.WPFAlertDialog(
                buttonPairListWPF, strText, strTitle, icon, justify, justifyTo, helpID, style, okToBeepForWPF, parent,
                strCheckBoxText, checkBox);
            System.Windows.Interop.WindowInteropHelper interopHelper =
                new System.Windows.Interop.WindowInteropHelper(objWPFAlertDialog);
            interopHelper.Owner = parent;

            objWPFAlertDialog.LaunchHelpCenter += launchHelpCenterFunc;
            objWPFAlertDialog.DisplayWPFAlertDialog();
            // The handler is detached as soon as the dialog closes, so the dialog object holds no
            // reference to the caller's delegate afterwards.
            objWPFAlertDialog.LaunchHelpCenter -= launchHelpCenterFunc;
            // checkBox goes into the constructor by value, and the user's choice comes back only
            // through this out parameter.
            return (objWPFAlertDialog.GetButtonResponse(out checkBox));
        }

        private static HelpLoader HelpLoaderObj
        {
            get
            {
                // Reading this before initialization throws instead of returning null. The null
                // checks in ShutdownSelfHelpHost and CloseSelfHelpHost therefore never see null;
                // the throw lands in their catch blocks and is logged instead.
                if (_HelpLoaderObj == null)
                {
                    throw new ApplicationException("Failed to initialize App Fabric infrastructure");
                }
                else
                {
                    return _HelpLoaderObj;
                }
            }

            set
            {
                _HelpLoaderObj = value;
            }
        }

        public static AppFabricInitInfo AppFabricInitInfoObj { get; set; }

        /// <summary>
        /// Store the AppFabric Init Info Object, 
        /// and create a HelpLoader object.
        /// </summary>
        /// <param name="data"></param>
        public void InitializeAppFabricInfrastructure(AppFabricInitInfo data)
        {
            _Logger.Info("Initialize app fabric infrastructure");
            try
            {
                // The loader is assigned before the init info. If the HelpLoader constructor
                // throws, AppFabricInitInfoObj keeps its previous value and the failure is only
                // logged.
                HelpLoaderObj = new HelpLoader();
                AppFabricInitInfoObj = data;
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to init app fabric", ex);
            }
        }

        /// <summary>
        /// Stop the SelfHelpHost
        /// </summary>
        public void ShutdownSelfHelpHost()
        {
            try
            {
                if (HelpLoaderObj != null)
                {
                    HelpLoaderObj.ShutdownHelpSystem();
                    // After this, a later ShutdownSelfHelpHost or CloseSelfHelpHost throws from
                    // the getter, and that throw is logged as an error.
                    HelpLoaderObj = null;
                }
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to shutdown self help host", ex);
            }
        }

        /// <summary>
        /// Launch Screen Share.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public uint LaunchSmartLook(SmartLookInitInfo data)
        {
            _Logger.Debug("Launching SmartLook");
            try
            {
                IScreenShareInit m = new ScreenShareInit();
                Intuit.PTG.ScreenShare.Interfaces.IClientUtil clientUtil = new SelfHelpClientUtil(TelemetrySink);
                m.Launch(clientUtil, data.ProductName, data.ProductYear, data.Environment.ToString());
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch SmartLook", ex);
                // Returns 0 on failure and 1 on success, so callers can treat the result as a
                // native-style boolean. A null data object also ends up here as a logged failure.
                return 0u;
            }

            return 1u;
        }

        /// <summary>
        /// launch the SelfHelpHost
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public uint LaunchSelfHelpHost(SelfHelpHostInitInfo data)
        {
            _Logger.Debug("Launching self help host");
            try
            {
                _Logger.Debug("DoLaunchSelfHelpHost");
                DoLaunchSelfHelpHost(data);
                _Logger.Debug("DoLaunchSelfHelpHost returns");
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch self help host", ex);
                return 0u;
            }
            return 1u;
        }

        /// <summary>
        /// Close the SelfHelpHost, but do not terminate its infrastructure
        /// </summary>
        public void CloseSelfHelpHost()
        {
            _Logger.Debug("Close self help host");
            try
            {
                if (HelpLoaderObj != null)
                {
                    HelpLoaderObj.CloseHelpSystem();
                }
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to close self help host", ex);
            }
        }

        /// <summary>
        /// Generate the product configuration, which will be passed to the SelfHelpHost
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetProductConfig(SelfHelpHostInitInfo data)
        {

            Dictionary<string, string> productConfig = new Dictionary<string, string>()
                    {
                        {"ProductName", AppFabricInitInfoObj.ProductName},
                        {"TaxYear", "2019"},
                        {"OIIAppId", AppFabricInitInfoObj.AppId},
                        {"AppToken", AppFabricInitInfoObj.AppToken},
                        {"Environment", AppFabricInitInfoObj.Environment.ToString()},
                        {"CAN", AppFabricInitInfoObj.CAN},
                        {"AuthID", UIUtilities.GetMD5Hash(AppFabricInitInfoObj.AuthId)},
                        {"AuthKey", AppFabricInitInfoObj.AuthKey},
                        {"RealmID", AppFabricInitInfoObj.RealmId},
                        {"UserName", AppFabricInitInfoObj.UserName},
                        {"userIdPseudonym", AppFabricInitInfoObj.UserIdPseudonym},
                        {"HFID", TelemetrySink.HfId},
                        {"Questions_Url", data.QuestionsUrl},
                        {"ScreenName", data.ScreenName},
                        {"SearchText", data.SearchText},
                        {"hapId",data.HapId}
                    };

            _Logger.Debug("ProductConfig:");
            foreach (var key in productConfig.Keys) 
            {
                // These three keys are masked in the debug log. Any new credential key must be
                // added to this check.
                bool isSecret = key == "AppToken" || key == "AuthKey" || key == "AuthID";
                _Logger.Debug(string.Format("Key = {0}, Value = {1}", key, isSecret ? "****" : productConfig[key]));
            }

            return productConfig;
        }

        /// <summary>
        /// Launch SelfHelpHost
        /// </summary>
        /// <param name="data"></param>
        private void DoLaunchSelfHelpHost(SelfHelpHostInitInfo data)
        {
            _Logger.Debug("Launching DoLaunchSelfHelpHost");
            _Logger.Debug("Search Text = " + data.SearchText);

            // Set singleton for process to prevent duplicate launches
            if (browserHostLock.WaitOne(0))
            {
                try
                {
                    var config = GetProductConfig(data);

                    // Dictionary cannot be null or closing the host will fail in SelfHelpHost.HelpLoader
                    Dictionary<string, string> productServices = new Dictionary<string, string>();

                    Intuit.PTG.SelfHelpHost.Interfaces.IClientUtil clientUtil = new SelfHelpClientUtil(TelemetrySink);

                    HelpLoaderObj.LaunchHelpSystem(data.SearchText,
                                                   clientUtil,
                                                   config,
                                                   productServices);
                }
                finally
                {
                    // Release singleton for process
                    browserHostLock.Release();
                }
            }
        }

        #region Embedded SelfHelpHost support code

        internal class SelfHelpClientUtil : Intuit.PTG.SelfHelpHost.Interfaces.IClientUtil, Intuit.PTG.ScreenShare.Interfaces.IClientUtil
        {
            private ITelemetrySink _sink;
            public SelfHelpClientUtil(ITelemetrySink sink)
            {
                _sink = sink;
            }

            public void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue)
            {
                if (_sink != null)
                {
                    _sink.SendTelemetry(scenario, messageIdentifier, keysAndValue);
                }
            }
        }
        #endregion

        #region Embedded WidgetLoader support code

        private Intuit.PTG.WidgetLoader.WidgetLoader WidgetLoader { get; set; }

        private void SendTelemetry(string scenario, string messageIdentifier,
            Dictionary<string, string> keysAndValue)
        {
            if (TelemetrySink != null)
            {
                TelemetrySink.SendTelemetry(scenario, messageIdentifier, keysAndValue);
            }
        }

        public static uint LaunchPayByRefundWidget(string url)
        {
            _Logger.Debug("LaunchPayByRefundWidget");
            {
                try
                {
                    if (AppFabricInitInfoObj == null)
                        throw new ApplicationException("Failed to initialize AppFabricInitInfoObj");

                    var productConfig = new ProductConfig();
                    productConfig.WidgetDisplayName = "Pay By Refund";

                    // The product code is "11" for the basic edition and "07" otherwise.
                    string productCode = AppFabricInitInfoObj.IsBasic ? "11" : "07";
                    // For a url with no query, "?" is added; a url already ending in "?" is left
                    // as is; otherwise "&" is added. For example, "x?a=1" becomes
                    // "x?a=1&can=…&productCode=07".
                    if (!url.Contains("?"))
                    {
                        url = url + "?";
                    }
                    else if (!url.EndsWith("?"))
                    {
                        url = url + "&";
                    }
                    productConfig.WidgetURL =
                         string.Format("{0}can={1}&productCode={2}", url, AppFabricInitInfoObj.CAN, productCode);

                    // Each call builds a new presenter, so its WidgetLoader is always null and the
                    // first branch in DoLaunchWidget is the one that runs.
                    DialogPresenter pd = new DialogPresenter();
                    // DoLaunchWidget is async void, so this returns at its first await. A failure
                    // after that point does not reach the catch below, and 1 may be returned
                    // before the widget is shown.
                    pd.DoLaunchWidget(productConfig, null);
                    _Logger.Debug("DoLaunchWidget returns");
                }
                catch (Exception ex)
                {
                    _Logger.Error("Failed to launch widget", ex);
                    return 0u;
                }
            }
            return 1u;
        }

        private async void DoLaunchWidget(ProductConfig config, Dictionary<string, string> productContext)
        {
            _Logger.Debug("Launching DoLaunchWidget: " + config.WidgetURL);

            // Set singleton for process to prevent duplicate launches
            if (browserHostLock.WaitOne(0))
            {
                try
                {
                    if (WidgetLoader == null)
                    {
                        config.ProductName = AppFabricInitInfoObj.ProductName;
                        config.TaxYear = "2019";
                        config.OIIAppId = AppFabricInitInfoObj.AppId;
                        config.AppToken = AppFabricInitInfoObj.AppToken;
                        config.Environment = AppFabricInitInfoObj.Environment.ToString();
                        config.CAN = AppFabricInitInfoObj.CAN;
                        config.UserIdPseudonym = AppFabricInitInfoObj.UserIdPseudonym;
                        config.UserName = AppFabricInitInfoObj.UserName;
                        config.Context = productContext;
                        config.WidgetName = "ProSeriesPayByRefundV1";
                        // This clears the "Pay By Refund" display name that
                        // LaunchPayByRefundWidget set before calling in.
                        config.WidgetDisplayName = "";
                        config.DefaultWidth = 960;
                        config.DefaultHeight = 692;

                        WidgetLoader = new Intuit.PTG.WidgetLoader.WidgetLoader();
                        WidgetLoader.InitializeConfig(config);

                        try
                        {
                           await WidgetLoader.LaunchWidgetAsync();
                        }
                        catch (Exception ex)
                        {
                            // Only a failure of the first launch is shown to the user. A failure
                            // on a reused loader propagates out of this async void method.
                            MessageBox.Show(ex.Message);
                        }
                    }
                    else
                    {
                        await WidgetLoader.LaunchWidgetAsync();
                    }
                }
                finally
                {
                    // Release singleton for process
                    browserHostLock.Release();
                }
            }
        }

        #endregion Embedded WidgetLoader support code

        internal void ThrowIfNotFinished(bool? finished)
        {
            // Both null (a window closed without a result) and false are treated as the user
            // cancelling.
            if ((finished.HasValue == false) || (finished.Value == false))
            {
                throw new UserAbortException("User Cancelled Operation");
            }
        }

        public ConnectedServicesDialogButtonOptions DisplayExpiredSessionAlertMessageDialog(IntPtr parent, bool inOpenReturn)
        {
            ExpiredSessionAlertMessageDialog expiredSessionAlertMessageDialog = new ExpiredSessionAlertMessageDialog(parent, inOpenReturn);
            // The dialog is modal inside its constructor, so the selection is already made by the
            // time it is read.
            return expiredSessionAlertMessageDialog.ExpiredSessionAlertSelection;
        }

        /// <summary>
        /// This will launch the New Features dialog window
        /// </summary>
        /// <param name="parent">the parent window</param>
        public void DisplayNewFeaturesDialog(IntPtr parent)
        {
            NewFeaturesDialog newFeaturesDialog = new NewFeaturesDialog(parent);
        }
    }
}
