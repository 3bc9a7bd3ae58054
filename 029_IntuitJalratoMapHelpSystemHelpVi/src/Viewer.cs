using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Interfaces;
using Intuit.Jalrato.Map.HelpSystem.HelpInterfaces;
using Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin.Frames;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TraceProviders;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Configuration;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Constants;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.CrashReporting;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TelemetryProviders;
using Intuit.Jalrato.Map.HelpSystem.HelpDataAccess.Manager;
using Intuit.Jalrato.Map.HelpSystem.HelpDataAccess.Objects;
using Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;


namespace Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin
{
    /// <summary>    
    /// This class is the abstraction of the WPF based plugin.
    /// This class does all the WPF like operation.
    /// </summary>
    [CLSCompliant(false)]
    public class Viewer : Form
    {
        #region Member Variables

        private string qbProductData = string.Empty;
        private Thread mThread = null;
        private nint ownerWindow;
        private Stopwatch mStopWatch = new Stopwatch();
        private System.Windows.Controls.UserControl browserControl;
        private nint mClientsTopWindow = System.IntPtr.Zero;
        private static HelpCrashReporting sCrashReporting;
        private static bool sFatalCrash = false;
        private bool mPanelLayoutWasSet = false;
        //QB Help Frames
        private ViewerFrameBase mPluginViewerBase;

        #endregion

        private System.Windows.Forms.Integration.ElementHost wpfBrowserControl;
        private System.Windows.Controls.DockPanel mainDockPanel;
        private IAppShellHelper appShellHelper;
        private IHelpSystemClient mHelpSystemClient;
        private System.ComponentModel.IContainer components;
        private string mTrackSelfHelpV1State = string.Empty;

        #region Delegate Functions

        /// <summary>
        /// Delegate for IsVisibleOrMinimized
        /// </summary>
        /// <returns>Returns if or not the window is visible</returns>
        private delegate bool IsVisibleOrMinimizedDelegate();

        private delegate void QuickstartCloseDelegate();

        /// <summary>
        /// delegate for ReleaseClient
        /// </summary>
        private delegate void ReleaseClientDelegate();

        /// <summary>
        /// Delegate workaround to thread marshaling issue
        /// SelectTopic is taking a string parameter
        /// </summary>
        /// <param name="hapid">
        /// Hap ID of the topic
        /// </param>
        private delegate void SelectTopicDelegate(string hapid);

        /// <summary>
        /// Delegate workaround to thread marshaling issue
        /// SendSelfHelpId is taking a string parameter
        /// </summary>
        /// <param name="tab">
        /// Self Help tab id
        /// </param>
        private delegate void SendHapIdDelegate(string tab);

        /// <summary>
        /// Delegate workaround to thread marshaling issue
        /// SetClient is taking an IHelpSystemClient interface and a handle to the user's window
        /// </summary>
        private delegate void SetClientDelegate(IHelpSystemClient client, nint hwndClientTop);

        /// <summary>
        /// Delegate for SetFrameStyle
        /// </summary>
        /// <returns>Retuns if or not the frame style was set for the picture </returns>
        private delegate bool SetFrameStyleDelegate();

        /// <summary>
        /// Delegate for SetClientOwnerWindow
        /// </summary>
        /// <param name="hwndOwner"></param>
        private delegate void SetOwnerWindowDelegate(nint hwndOwner);

        /// <summary>
        /// Delegate for SetPanelLayout
        /// </summary>
        /// <returns>Retuns bool to if or not it was successful</returns>
        private delegate bool SetPanelLayoutDelegate();

        /// <summary>
        /// Delegate workaround to thread marshaling issue
        /// SetSizeAndPosition is taking four integer and a FrameWindowState
        /// </summary>
        /// <param name="left">
        /// Integer X coordinate
        /// </param>
        /// <param name="top">
        /// Integer Y coordinate
        /// </param>
        /// <param name="width">
        /// Integer Width
        /// </param>
        /// <param name="height">
        /// Integer Height
        /// </param>
        /// <param name="xLimitOffset">
        /// Integer for X-Offset of the HelpViewer plugin Frame.
        /// </param>
        /// <param name="state">
        /// The state in which to set the style of the window.
        /// </param>
        private delegate void SetSizeAndPositionDelegate
            (int left, int top, int width, int height, int xLimitOffset, FrameWindowState state);

        /// <summary>
        /// Delegate workaround to thread marshaling issue
        /// SetVisible is taking a boolean parameter.
        /// </summary>
        /// <param name="show">
        /// show is a boolean used to set the viewer's visible property.
        /// When true, the viewer is shown.
        /// When false the viewer is hidden.
        /// </param>
        private delegate void SetVisibleDelegate(bool show);

        /// <summary>
        /// Delegate for Shutdown
        /// </summary>
        private delegate void ShutdownDelegate();

        #endregion

        #region Methods

        // intitializes the browser frame and thread members
        public Viewer()
        {
            this.InitializeComponent();

            // The form is shown on the new thread. Calls made before its handle exists can fail
            // InvokeRequired checks or BeginInvoke.
            StartThread();
        }

        // runs the viewer's message loop on its own thread.
        private void ThreadProc()
        {
            try
            {

                Application.EnableVisualStyles();
                // The handlers are attached before Application.Run, so that exceptions thrown by
                // the form's own handlers reach the crash reporter instead of the default dialog.
                Application.ThreadException += new ThreadExceptionEventHandler(Application_UIThreadException);
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledThreadException);

                string appName = "QBHelp";
                string appVersion = "27.0";
                string buildVersion = "R16";
                // The reporter is static and created once, so a second Viewer reuses it.
                if (sCrashReporting == null)
                {
                    sCrashReporting = new HelpCrashReporting(appName, appName, appVersion, buildVersion);
                }
                Application.AddMessageFilter(new CustomMessageFilter());
                // The message loop runs for the hidden Viewer form. Every public method hands its
                // work to this thread, which keeps the handle-owning thread the same for all
                // windows.
                Application.Run(this);
            }
            catch
            {
                throw;
            }
        }

        // starts the thread
        private void StartThread()
        {
            mThread = new Thread(new ThreadStart(ThreadProc));
            mThread.Name = "PluginViewer";
            // WPF controls and ElementHost need an STA thread, which also owns every window
            // created through the marshalled calls.
            mThread.SetApartmentState(ApartmentState.STA);
            mThread.Start();
        }

        /// <summary>
        /// Handler for Application.ThreadException if fired it indicates that the unhandled exception occurred in UI thread.
        /// </summary>
        /// <param name="sender"> Object sender</param>
        /// <param name="e">Threadexceptioneventargs containg the exception details</param>
        private void Application_UIThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The flag is set before the warning box, so calls queued or made while the box is
            // open are ignored. The process exits afterwards whatever the exception type.
            sFatalCrash = true;

            if (e.Exception.GetType() == typeof(HelpFileSystem.FileSysAccessException))
            {
                HelpUtilities.UserMessage.ShowWarningBox("FenriVex Help cannot open because of some of its program files are missing or corrupted.\n\nTo fix this problem and get the most current FenriVex files, download the latest FenriVex update.");
            }

            if (e.Exception.GetType() == typeof(HelpDataAccess.Manager.DataAccessManagerSerializationException))
            {
                HelpUtilities.UserMessage.ShowWarningBox("FenriVex Help cannot open because of some of its program files are missing or corrupted.\n\nTo fix this problem and get the most current FenriVex files, download the latest FenriVex update.");
            }
            sCrashReporting.SendUnhandledExceptionReport(e.Exception);
            Environment.Exit(0);
        }

        //Handler for AppDomain.CurrentDomain.UnhandledException event if fired it indicates that the unhandled exception occurred.
        private void Application_UnhandledThreadException(object sender, UnhandledExceptionEventArgs e)
        {
            // This handler sends a crash report and exits on any thread, including the client's.
            // It relies on sCrashReporting having been created in ThreadProc.
            sCrashReporting.SendUnhandledExceptionReport((Exception)e.ExceptionObject);
            Environment.Exit(0);
        }

        /// <summary>
        /// Sets the help system client interface
        /// </summary>
        /// <param name="client">
        /// IHelpSystemClient interface
        /// </param>
        /// <param name="hwndClientTop">
        /// Handle to FenriVex window
        /// </param>
        [CLSCompliant(false)]
        public void SetClient(IHelpSystemClient client, nint hwndClientTop)
        {
            // After a fatal crash the public entry points become no-ops, but the process is
            // already exiting through Environment.Exit.
            if (sFatalCrash)
            {
                return;
            }

            if (InvokeRequired)
            {
                SetClientDelegate setClient = new SetClientDelegate(SetClient);
                BeginInvoke(setClient, new object[] { client, hwndClientTop });
            }
            else
            {
                mHelpSystemClient = client;
                mClientsTopWindow = hwndClientTop;

                // Values are forwarded only when the frame's handle is non-zero. Otherwise they
                // stay in the fields until SetFrameStyle copies them to a new frame.
                if (mPluginViewerBase != null && mPluginViewerBase.Handle != IntPtr.Zero)
                {
                    mPluginViewerBase.HelpSystemClient = client;
                    mPluginViewerBase.ClientsTopWindow = hwndClientTop;
                    mPluginViewerBase.BringToTop(false);
                }
            }
        }

        /// <summary>
        /// Release the container's accesibility interface
        /// </summary>
        public void ReleaseClient()
        {
            if (InvokeRequired)
            {
                ReleaseClientDelegate releaseClient = new ReleaseClientDelegate(ReleaseClient);
                // This is a blocking Invoke, so the client reference is cleared on the UI thread
                // before the caller continues releasing the client.
                Invoke(releaseClient);
            }
            else
            {
                if (mPluginViewerBase != null)
                {
                    mPluginViewerBase.HelpSystemClient = null;
                }
            }
        }

        /// <summary>
        /// Navigates the help control to the specified topic bookmark
        /// </summary>
        /// <param name="hapid">
        /// Hap ID of the topic
        /// </param>
        public void SelectTopic(string hapid)
        {
            if (sFatalCrash || string.IsNullOrEmpty(hapid))
            {
                return;
            }

            if (InvokeRequired)
            {
                SelectTopicDelegate delegateSendTopic = new SelectTopicDelegate(SelectTopic);
                BeginInvoke(delegateSendTopic, new object[] { hapid });
            }
            else
            {
                try
                {
                    // SetOIHSLaunchType sets this flag when the layout already passed a bookmark
                    // into the control. The first SelectTopic after that is swallowed so the same
                    // topic is not navigated to twice, and the flag is cleared.
                    if (mPanelLayoutWasSet)
                    {
                        mPanelLayoutWasSet = false;
                    }
                    else if (browserControl != null)
                    {
                        string topicId = GetTopicIdFromHapId(hapid);
                        BookMarkType bookMarkType = GetBookMarkType(hapid);

                        HelpTracking.TrackingInstance.DoTracking("IHApplicationLaunchedEvent",
                            mTrackSelfHelpV1State + " BookMarkID=\"" + topicId + "\" BookMarkType=\"" + bookMarkType + "\"");

                        appShellHelper.GoToBookMark(topicId, bookMarkType);
                    }
                }
                catch (Exception ex)
                {
                    HelpLog.LogError("Exception in HelpViewerPlugin.Viewer.SelectTopic()" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sets the size and position of the viewer window
        /// </summary>
        /// <param name="left">
        /// X coordinate of the window
        /// </param>
        /// <param name="top">
        /// Y coordinate of the window
        /// </param>
        /// <param name="width">
        /// Width of the window
        /// </param>
        /// <param name="height">
        /// Heigth of the window
        /// </param>
        /// <param name="xLimitOffset">
        /// X-Limit offset of the window
        /// Offset to the left of frame window from the size Monitor right
        /// </param>
        /// <param name="state">
        /// The state in which to set the stytle of the window
        /// </param>
        public void SetSizeAndPosition(
            int left,
            int top,
            int width,
            int height,
            int xLimitOffset,
            FrameWindowState state)
        {
            if (sFatalCrash)
            {
                return;
            }

            if (InvokeRequired)
            {
                SetSizeAndPositionDelegate setSizeAndPosition = new SetSizeAndPositionDelegate(SetSizeAndPosition);
                // When the frame is visible the call blocks until the resize is done, so the
                // caller sees the new geometry. Otherwise it is queued without waiting.
                if (mPluginViewerBase != null && mPluginViewerBase.Visible)
                {
                    Invoke(setSizeAndPosition, new object[] { left, top, width, height, xLimitOffset, state });
                }
                else
                {
                    BeginInvoke(setSizeAndPosition, new object[] { left, top, width, height, xLimitOffset, state });
                }
            }
            else
            {
                if (mPluginViewerBase != null)
                {
                    // Client notification stays off during programmatic resizes so that the frame
                    // does not report these moves back to the client as user changes. It is turned
                    // on again after the switch.
                    mPluginViewerBase.DisableClientNotification = true;

                    switch (state)
                    {
                        case FrameWindowState.FrameWindowState_Minimized:
                            {
                                mPluginViewerBase.Minimize(left, top, width, height);
                                break;
                            }
                        case FrameWindowState.FrameWindowState_Maximized:
                            {
                                // This has to be read before Maximize changes the state. When
                                // restoring from minimized, a WM_NCACTIVATE with wParam zero is
                                // posted so the caption is drawn in its inactive look.
                                bool bWasMinimized = (mPluginViewerBase.WindowState == FormWindowState.Minimized);

                                mPluginViewerBase.Maximize(left, top, width, height);

                                if (bWasMinimized)
                                {
                                    Win32.PostMessage(mPluginViewerBase.Handle, 0x0086u /* WM_NCACTIVATE */, IntPtr.Zero, IntPtr.Zero);
                                }

                                break;
                            }
                        case FrameWindowState.FrameWindowState_Normal:
                            {
                                bool bSizeWasChanged = false;
                                bool bPositionWasChanged = false;

                                // A minimized window that is also hidden is made visible first, so
                                // that Restore acts on a shown window.
                                if ((mPluginViewerBase.WindowState == FormWindowState.Minimized) && (!mPluginViewerBase.Visible))
                                {
                                    mPluginViewerBase.Visible = true;
                                }

                                mPluginViewerBase.Restore();

                                if (mPluginViewerBase.Left != left ||
                                   mPluginViewerBase.Top != top)
                                {
                                    bPositionWasChanged = true;
                                }

                                if (mPluginViewerBase.Width != width ||
                                    mPluginViewerBase.Height != height)
                                {
                                    bSizeWasChanged = true;
                                }

                                if (bPositionWasChanged || bSizeWasChanged)
                                {
                                    // The requested bounds are applied, and the window is shown
                                    // without activating it or changing the Z order.
                                    Win32.SetWindowPos(mPluginViewerBase.Handle,
                                        (System.IntPtr)0, left,
                                        top,
                                        width,
                                        height,
                                        0x0054u /* SWP_NOZORDER | SWP_NOACTIVATE | SWP_SHOWWINDOW */);
                                }

                                break;
                            }
                    }

                    mPluginViewerBase.DisableClientNotification = false;
                }
            }
        }

        /// <summary>
        ///When the viewer is closing stop the stop watch and send tracking event
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">FormClosingEventArgs</param>
        private void mPluginViewerBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The elapsed time is measured from the last SetPanelLayout, which resets the
            // stopwatch, and is reported in milliseconds.
            mStopWatch.Stop();
            String sessionTime;
            sessionTime = String.Format("{0}", mStopWatch.ElapsedMilliseconds);
            HelpTracking.TrackingInstance.DoTracking("IHApplicationClosedEvent", mTrackSelfHelpV1State + " PanelType=\"HelpViewerPlugin\"" + " QBHelpSessionTime=\"" + sessionTime + "\"");
            // This raises Viewer's own FormClosing event with the frame's arguments, so Viewer's
            // listeners can observe or cancel the frame's close.
            OnFormClosing(e);
        }

        /// <summary>
        /// Sets the style of the frame window
        /// </summary>
        /// <returns>Returns bool value to decide if or not frame style is set</returns>
        public bool SetFrameStyle()
        {
            if (sFatalCrash)
            {
                return true;
            }

            if (InvokeRequired)
            {
                SetFrameStyleDelegate setFrameStyle = new SetFrameStyleDelegate(this.SetFrameStyle);
                // When marshalled, the call is queued and returns true at once, before the frame
                // exists. The same happens in SetPanelLayout.
                BeginInvoke(setFrameStyle, new object[] { });
            }
            else
            {
                mPluginViewerBase = new FloatingViewerFrame();
                mPluginViewerBase.FormClosing += new FormClosingEventHandler(this.mPluginViewerBase_FormClosing);
                // These values are percentages of the primary screen. For example, on a 1920x1080
                // screen: width 25% = 480, raised to the 485 floor; height 80.5% = 869; left 60% =
                // 1152; top 9% ≈ 97.
                double winMaxWidthPer = 25;
                double winMaxHeigthPer = 80.5;
                double winMaxLftPer = 60;
                var yPelsMaxScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                var xPelsMaxScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                var winMaxWid = Convert.ToInt32(xPelsMaxScreen * (winMaxWidthPer / 100));
                var winMaxHgt = Convert.ToInt32(yPelsMaxScreen * (winMaxHeigthPer / 100));
                // When 25% of the width is below 485 and the screen is narrower than 1280, the
                // window is 435 wide and starts at 55% instead. For example, on a 1024-wide
                // screen: width 435, left 563.
                if (winMaxWid < 485)
                {
                    winMaxWid = 485;
                    if (xPelsMaxScreen < 1280)
                    {
                        winMaxLftPer = 55;
                        winMaxWid = winMaxWid - 50;
                    }
                }

                // The minimum size equals the starting size, so the user can enlarge the sizable
                // frame but cannot shrink it below this.
                mPluginViewerBase.MinimumSize = new System.Drawing.Size(winMaxWid, winMaxHgt);
                mPluginViewerBase.Width = winMaxWid;
                mPluginViewerBase.Height = winMaxHgt;

                mPluginViewerBase.FormBorderStyle = FormBorderStyle.Sizable;
                mPluginViewerBase.Left = Convert.ToInt32(xPelsMaxScreen * (winMaxLftPer / 100));
                mPluginViewerBase.Top = Convert.ToInt32(yPelsMaxScreen * 0.09);
                mPluginViewerBase.StartPosition = FormStartPosition.Manual;

                // Client and top-window values stored earlier by SetClient are copied to the new
                // frame, since SetClient only forwards them when a frame already has a handle.
                if (mHelpSystemClient != null)
                {
                    mPluginViewerBase.HelpSystemClient = mHelpSystemClient;
                }

                if (mClientsTopWindow != System.IntPtr.Zero)
                {
                    mPluginViewerBase.ClientsTopWindow = mClientsTopWindow;
                }
                if (Intuit.Jalrato.Map.HelpSystem.HelpUtilities.DPIHelper.IsDPIException())
                {
                    Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging.HelpLog.LogError("Exception in DPIHelper.SetPerMonitorDpiAwareness");
                }
            }
            return true;
        }

        /// <summary>
        /// Sets panel layout after initial show
        /// </summary>
        /// <returns>Returns bool value to decide if or not panel layout is set</returns>
        public bool SetPanelLayout()
        {
            if (sFatalCrash)
            {
                return true;
            }

            if (InvokeRequired)
            {
                SetPanelLayoutDelegate setPanelLayout = new SetPanelLayoutDelegate(SetPanelLayout);
                BeginInvoke(setPanelLayout, new object[] { });
            }
            else
            {
                try
                {
                    // Check to see if the ViewerFrameBase was initialized.
                    if (mPluginViewerBase == null)
                    {
                        SetFrameStyle();
                    }

                    mStopWatch.Reset();
                    mStopWatch.Start();
                    // Get the logic instance and register for the APP close event
                    if (mPluginViewerBase != null)
                    {
                        //This is an initial call and the user controls are not initialized correctly.
                        if (mainDockPanel == null || browserControl == null)
                        {
                            // Clear the frame and release IhBrowser. Use the previously search result, or navigate to the start page.
                            mPluginViewerBase.Controls.Clear();
                            mPluginViewerBase.SuspendLayout();

                            //QC IH Control Init Start
                            mainDockPanel = new System.Windows.Controls.DockPanel();

                            // Only the exact value "1" selects the native shell helper. Any other
                            // value, including a missing one, selects the V2 browser-core helper,
                            // and each path subscribes its own close handler.
                            string selfHelpV1State = ValueRetriever.GetInstance().GetStringValue("SelfHelpV1State");
                            if (!string.IsNullOrEmpty(selfHelpV1State) && selfHelpV1State.Equals("1"))
                            {
                                mTrackSelfHelpV1State = "SelfHelpV1State=\"1\"";
                                HelpTracking.TrackingInstance.DoTracking("IHApplicationLaunchedEvent", mTrackSelfHelpV1State + " PanelType=\"HelpViewerPlugin\"");
                                appShellHelper = new QBHelpNativeShellHelper();
                                ((QBHelpNativeShellHelper)appShellHelper).SetNativeShellOptions(1, "QBHelp", false, false, true, 484, 854, 0, 0, true, true, true, true, "");
                                appShellHelper.GetQBHelpLogicInstance().QBHelpCloseEvent += new EventHandler(QbHelpLogic_QBHelpCloseEvent);
                            }
                            else
                            {
                                mTrackSelfHelpV1State = "SelfHelpV1State=\"0\"";
                                HelpTracking.TrackingInstance.DoTracking("IHApplicationLaunchedEvent", mTrackSelfHelpV1State + " PanelType=\"HelpViewerPlugin\"");
                                appShellHelper = new AppShellHelperV2();
                                ((AppShellHelperV2)appShellHelper).SetBrowserCoreConfig(
                                    "qbdt-self-help-ui-v2", "QBHelpLogic",
                                    false, "MDI", "QBHelp", 484, 854, false);
                                appShellHelper.GetQBHelpLogicInstance().QBHelpCloseEvent += new EventHandler(QbHelpLogic_QBHelpCloseEvent_V2);
                            }
                            // Get the product data from registry and format it.
                            string contextId = ValueRetriever.GetInstance().GetStringValue("ContextID");
                            if (!string.IsNullOrEmpty(contextId))
                            {
                                qbProductData = GetQBProductData(contextId);
                                // The product data has to reach the shell helper before
                                // GetHelpPluginControl builds the control, because the control
                                // reads it during creation.
                                appShellHelper.SetQBProductData(qbProductData); //Must be called before GetHelpPlugin
                            }
                            // The bookmark data must be set before the control is requested, and
                            // after the shell helper exists, since the method calls into
                            // appShellHelper.
                            SetOIHSLaunchType();

                            // ownerWindow is never assigned in this class, so it is always passed
                            // as zero.
                            appShellHelper.GetHelpPluginControl(ownerWindow, out browserControl); //get iHelp or LOE browser control

                            mainDockPanel.Children.Add(browserControl);
                            wpfBrowserControl = new System.Windows.Forms.Integration.ElementHost();
                            wpfBrowserControl.Dock = System.Windows.Forms.DockStyle.Fill;
                            wpfBrowserControl.Child = mainDockPanel;
                            mPluginViewerBase.Controls.Add(wpfBrowserControl);
                            try
                            {
                                mPluginViewerBase.ApplySkin();
                            }
                            catch (Exception ex)
                            {
                                HelpLog.LogError("Exception in loading skin framework :" + ex.Message);
                                // Rethrowing with "throw ex" resets the stack trace. The exception
                                // reaches the outer catch, is logged a second time, and then
                                // propagates to the UI-thread exception handler.
                                throw ex;
                            }

                            mPluginViewerBase.ResumeLayout();
                        }
                        // This is a call to refresh an already initialized control.
                        else
                        {
                            // Get the product data from registry and format it.
                            string contextId = ValueRetriever.GetInstance().GetStringValue("ContextID");
                            if (!string.IsNullOrEmpty(contextId))
                            {
                                qbProductData = GetQBProductData(contextId);
                                appShellHelper.SetQBProductData(qbProductData);
                            }

                            SetOIHSLaunchType();

                            appShellHelper.RefreshControl(browserControl);
                        }
                    }
                }
                catch (Exception ex)
                {
                    HelpLog.LogError("Exception in HelpViewerPlugin.Viewer.SetPanelLayout() :" + ex.Message);
                    // The rethrow sends layout failures to Application_UIThreadException when the
                    // call was marshalled with BeginInvoke, and that handler ends the process.
                    throw ex;
                }
            }
            return true;
        }

        /// <summary>
        /// Event hanlder for close event supported by logic class.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void QbHelpLogic_QBHelpCloseEvent(object sender, EventArgs e)
        {
            mPluginViewerBase.Close();
        }

        private void QbHelpLogic_QBHelpCloseEvent_V2(object sender, EventArgs e)
        {
            try
            {
                // The close is marshalled through the control's dispatcher, because the V2 helper
                // may raise this event off the UI thread. Without a control, no close happens.
                if (browserControl != null)
                    browserControl.Dispatcher.Invoke(() =>
                    {
                        mPluginViewerBase.Close();
                    });
            }
            catch (Exception ex)
            {
                HelpLog.LogError("OIHS V2 Exception: QbHelpLogic_QBHelpCloseEvent_V2() -" + ex.ToString());
            }
        }

        private void SetOIHSLaunchType()
        {
            //OIHS launch type determines how the help system should display the search/browser control: 
            //popup menu at top/bottom of screen, docked object within instance of Desktop/SP/TBD app 
            string topicId = ValueRetriever.GetInstance().GetStringValue("TopicID");
            if (!string.IsNullOrEmpty(topicId)) //popup
            {
                // This flag makes the next SelectTopic call a no-op, because the bookmark is
                // handed over here before the control is created.
                mPanelLayoutWasSet = true; //was set is referring to topicID needing to be passed into the dll
                string bookMarkId = GetTopicIdFromHapId(topicId);
                BookMarkType bookMarkType = GetBookMarkType(topicId);
                appShellHelper.SetBookMarkData(bookMarkId, bookMarkType);

                HelpTracking.TrackingInstance.DoTracking("IHApplicationLaunchedEvent",
                    mTrackSelfHelpV1State + " BookMarkID=\"" + bookMarkId + "\" BookMarkType=\"" + bookMarkType + "\"");

                //Blank out registry first time after popup so that in subsequent times, it doesnt render popup again
                ValueRetriever.GetInstance().UpdateStringValue("TopicID", "");
            }
        }

        /// <summary>
        /// Sets the help viewer visibility. The logic for visibility is also defined in this method.
        /// The dock frame panel is turned off as it is not in use.
        /// </summary>
        /// <param name="show">
        /// show is a boolean used to set the viewer's visible property.
        /// When true, the viewer is shown.
        /// When false the viewer is hidden.
        /// </param>
        public void SetVisible(bool show)
        {

            if (InvokeRequired)
            {
                SetVisibleDelegate setVisible = new SetVisibleDelegate(SetVisible);
                BeginInvoke(setVisible, new object[] { show });
            }
            else
            {
                try
                {
                    // A minimized frame counts as shown here. IsVisibleOrMinimized, despite its
                    // name, returns true only when the frame is visible and not minimized.
                    bool visibleOrMinimized = (mPluginViewerBase != null) ? (mPluginViewerBase.WindowState == FormWindowState.Minimized || mPluginViewerBase.Visible) : false;

                    if (!visibleOrMinimized && mPluginViewerBase != null)
                    {
                        mPluginViewerBase.InitializationNeeded = true;
                    }

                    if (mPluginViewerBase != null && mPluginViewerBase.InitializationNeeded)
                    {
                        mPluginViewerBase.InitializationNeeded = false;
                    }

                    if (mPluginViewerBase != null)
                    {
                        mPluginViewerBase.DisableClientNotification = true;
                        // StayHidden is cleared on every call, so an explicit show from the client
                        // overrides any earlier hide request.
                        mPluginViewerBase.StayHidden = false;

                        mPluginViewerBase.Visible = show;

                        if (show)
                        {
                            mPluginViewerBase.Invalidate();
                        }
                        else
                        {
                            // A hidden frame is flagged for re-initialization, which the next
                            // SetVisible call on a hidden frame clears again.
                            mPluginViewerBase.InitializationNeeded = true;
                        }

                        mPluginViewerBase.DisableClientNotification = false;
                    }
                }
                catch (Exception ex)
                {
                    HelpLog.LogError("Exception in HelpViewerPlugin.Viewer.SetVisible()" + ex.ToString());
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Returns a bool indicating if the viewer is visible or minimized
        /// </summary>
        /// <returns>
        /// True if visible
        /// False otherwise
        /// </returns>
        public bool IsVisibleOrMinimized()
        {
            if (mPluginViewerBase == null)
            {
                return false;
            }

            if (InvokeRequired)
            {
                IsVisibleOrMinimizedDelegate isVisibleOrMinimizedDelegate = new IsVisibleOrMinimizedDelegate(IsVisibleOrMinimized);
                // This is a blocking Invoke, because the caller needs the result.
                return (bool)Invoke(isVisibleOrMinimizedDelegate);
            }
            else
            {
                bool retVal = (mPluginViewerBase.WindowState != FormWindowState.Minimized && mPluginViewerBase.Visible);
                return retVal;
            }
        }

        /// <summary>
        /// Sets the FenriVex parent window handle
        /// </summary>
        /// <param name="hwndOwner">
        /// Handle to parent window
        /// </param>
        public void SetOwnerWindow(nint hwndOwner)
        {
            if (sFatalCrash)
            {
                return;
            }

            if (InvokeRequired)
            {
                SetOwnerWindowDelegate setOwnerWindow = new SetOwnerWindowDelegate(SetOwnerWindow);
                BeginInvoke(setOwnerWindow, new object[] { hwndOwner });
            }
            else
            {
                // This throws if SetFrameStyle has not created the frame yet.
                mPluginViewerBase.ClientsOwnerWindow = hwndOwner;
                mPluginViewerBase.BringToTop(false);
            }
        }

        /// <summary>
        /// Get the product data from registry and format it;
        /// Add a presearch query parameter for the new HapID navigation feature.
        /// </summary>
        /// <param name="hapId">Hap ID of the topic</param>
        /// <returns>A string in JSON format.</returns>
        private string GetQBProductData(string hapId)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            //Get the product data from registry
            string qbProductDataBeforeFormat = ValueRetriever.GetInstance().GetStringValue("QBProductData");

            // The stored value must be a flat JSON object of string values. Nested objects or
            // non-string values fail to deserialize into this dictionary.
            Dictionary<string, string> qbProductDataDic = jsonSerializer.Deserialize<Dictionary<string, string>>(qbProductDataBeforeFormat);

            string presearchQuery = string.Empty;
            string encryptedLicenseNumber = string.Empty;
            //If is the Keyword BookMark, use the topic id as the presearch query.
            if (hapId[hapId.Length - 1] == '*')
            {
                hapId = GetTopicIdFromHapId(hapId);
                presearchQuery = hapId;
            }
            else //Use the hap id get a presearch query
            {
                presearchQuery = DataAccessManager.GetTopicTitleFromHapId(hapId);
            }
            // Dictionary.Add throws if the stored product data already has a "screenId",
            // "presearchQuery" or "encryptedLicenseNumber" key, so the stored JSON must not
            // contain these keys.
            qbProductDataDic.Add("screenId", hapId);
            qbProductDataDic.Add("presearchQuery", presearchQuery);

            string licenseCodeNumber = ValueRetriever.GetInstance().GetStringValue("LicenseCodeNumber");
            encryptedLicenseNumber = Encryption.GetInstance().GetEncryptedLicenseNumber(licenseCodeNumber);
            qbProductDataDic.Add("encryptedLicenseNumber", encryptedLicenseNumber);

            HelpTracking.TrackingInstance.DoTracking("IHApplicationLaunchedEvent", mTrackSelfHelpV1State + " screenId=\"" + hapId + "\"" + " presearchQuery=\"" + presearchQuery + "\"");
            return jsonSerializer.Serialize(qbProductDataDic);
        }
        /// <summary>
        /// This method removes the special character * from the hapId and also unescapes the special html characters such as "include" in Setup.
        /// </summary>
        /// <param name="hapId">Hapid for the topic</param>
        /// <returns>Topic Id.</returns>
        private string GetTopicIdFromHapId(string hapId)
        {
            if (hapId[hapId.Length - 1] == '*')
            {
                hapId = hapId.Remove(hapId.Length - 1);
                hapId = hapId.Trim();

                if (!string.IsNullOrEmpty(hapId))
                {
                    hapId = System.Web.HttpUtility.HtmlDecode(hapId);
                }
            }
            return hapId;
        }

        /// <summary>
        /// This method determines the BookMarkType for the given hapId.
        /// </summary>
        /// <param name="hapId">
        /// HapID of the topic requested
        /// </param>
        /// <returns>
        /// BookMarkType of the bookmark. 
        /// </returns>
        private BookMarkType GetBookMarkType(string hapId)
        {
            if (hapId[hapId.Length - 1] == '*')
            {
                return BookMarkType.Keyword;
            }
            return BookMarkType.Topic;
        }

        /// <summary>
        /// Sends the hapId to the help logic class if the client is the help system client.
        /// </summary>
        /// <param name="hapId"></param>
        public void SendHapId(string hapId)
        {
            // Keyword bookmarks ending in '*' are skipped here. They are only handled through
            // SelectTopic and the stored TopicID.
            if (sFatalCrash || string.IsNullOrEmpty(hapId) || hapId[hapId.Length - 1] == '*')
            {
                return;
            }

            if (InvokeRequired)
            {
                SendHapIdDelegate delegateSendTab = new SendHapIdDelegate(SendHapId);
                BeginInvoke(delegateSendTab, new object[] { hapId });
            }
            else
            {

                try
                {
                    int idx = hapId.IndexOf('{');
                    // IndexOf returns -1 when there is no '{', making the length -2 and throwing;
                    // the catch below only logs it. With a brace, the character just before it is
                    // dropped as well, so "ABC {x}" gives "ABC".
                    hapId = hapId.Substring(0, idx - 1);
                    // This sentinel id means there is no help topic for the screen, so the current
                    // context is kept.
                    if (hapId.CompareTo("HAP_NO_HAP_ID") == 0)
                    {
                        return;
                    }

                    // Get the product data from registry and format it.
                    string newQBProductData = GetQBProductData(hapId);
                    // Comparing the full serialized JSON skips a context notification when nothing
                    // changed. Because the serializer keeps the dictionary's insertion order,
                    // identical inputs give identical strings.
                    if (newQBProductData == qbProductData)
                    {
                        return;
                    }

                    // qbProductData is only replaced once a control exists to notify, so a later
                    // call with the same id can still go through after the control is created.
                    if (browserControl != null)
                    {
                        qbProductData = newQBProductData;
                        appShellHelper.NotifyContextChange(qbProductData);
                    }
                }
                catch (Exception ex)
                {
                    HelpLog.LogError("Exception in HelpViewerPlugin.Viewer.SendHapId() : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Closes the QuickStart
        /// </summary>
        public void QuickstartClose()
        {
            if (sFatalCrash)
            {
                return;
            }

            if (InvokeRequired)
            {
                QuickstartCloseDelegate Close = new QuickstartCloseDelegate(QuickstartClose);
                BeginInvoke(Close);
            }
            else
            {
                // This throws if no frame has been created.
                mPluginViewerBase.Close();
            }
        }

        /// <summary>
        /// Shutdown the plugin cleanly
        /// </summary>
        public void Shutdown()
        {
            if (InvokeRequired)
            {
                ShutdownDelegate shutdown = new ShutdownDelegate(Shutdown);
                // This blocks until the frame is disposed. The Viewer form and its message loop
                // keep running afterwards.
                Invoke(shutdown, new object[] { });
            }
            else
            {
                if (mPluginViewerBase != null)
                {
                    mPluginViewerBase.Dispose();
                    mPluginViewerBase = null;
                }
            }
        }

        /// <summary>
        /// Sets the DPI awareness and keeps the hosting form hidden.
        /// </summary>
        private void PluginViewer_Load(object sender, EventArgs e)
        {
            // DPI awareness is set before any frame window is created on this thread.
            // SetFrameStyle later only logs whether this failed.
            HelpUtilities.DPIHelper.SetPerMonitorDpiAwareness(HelpUtilities.DPIHelper.PROCESS_DPI_AWARENESS.PROCESS_PER_MONITOR_DPI_AWARE);
            // The host form only supplies the message loop and the Invoke target, so it stays
            // hidden and out of the taskbar.
            Visible = false;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Clean up any resources that are in use.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required for designer
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PluginViewer
            // 
            this.ClientSize = new System.Drawing.Size(384, 562);
            this.Name = "PluginViewer";
            this.Text = "PluginViewer";
            this.Load += new System.EventHandler(this.PluginViewer_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }

    internal class CustomMessageFilter : IMessageFilter
    {
        const uint WM_HOTKEY_QBHELP = 0x201A;

        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            // Returning true swallows this message for every window on the viewer thread, so it
            // never reaches the help controls.
            if (m.Msg == WM_HOTKEY_QBHELP)
            {
                return true;
            }
            return false;
        }
    }
}
