/*
 * Hosts use this to drive the help plugin. SetNativeShellOptions must come first. Later,
 * GetHelpPluginControl launches the browser control for a parent window and stores it on the
 * options' provider. After that, NotifyContextChange and GoToBookMark can run script in the page.
 * Product data and bookmark values are written into the shared QBHelpLogic instance that the page
 * reads back. The checked methods log an error and do nothing when no options exist.
 * SetBookMarkData and GetQBHelpLogicInstance have no such check and throw NullReferenceException.
 */
using System.Windows.Controls;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Interfaces;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;
using WindowsDesktopNativeShell.Factory;
using WindowsDesktopNativeShell.View;

namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell
{
    public class QBHelpNativeShellHelper : IAppShellHelper
    {
        QBHelpNativeShellOptions qbHelpNativeShellOptions = null;

        /// <summary>
        /// Each call replaces the previous options and provider. The integer sizes and positions
        /// become strings, and the parent stays IntPtr.Zero until GetHelpPluginControl sets it.
        /// </summary>
        public void SetNativeShellOptions(int useIE, string windowTitle, bool showNavBar, bool isAuthReqd, bool ShudownCEF, int NativeWindowHeight, int NativeWindowWidth, int PositionTop, int PositionLeft, bool setLocalPluginJs, bool isModal, bool allowMove, bool isScrollBarDisable, string experimentName)
        {
            qbHelpNativeShellOptions = new QBHelpNativeShellOptions(System.IntPtr.Zero, useIE, windowTitle, showNavBar, isAuthReqd, ShudownCEF, NativeWindowHeight.ToString(), NativeWindowWidth.ToString(), PositionTop.ToString(), PositionLeft.ToString(), setLocalPluginJs, isModal, allowMove, isScrollBarDisable, experimentName);
        }

        public void GetHelpPluginControl(System.IntPtr parentWindow, out UserControl control)
        {
            // The out value stays null on any failure, so callers must check it.
            control = null;

            if (qbHelpNativeShellOptions != null)
            {
                qbHelpNativeShellOptions.ParentWindow = parentWindow;

                WebBrowserControl browserControl = null;
                var status = WindowsDesktopNativeShellFactory.GetNativeShellControl(qbHelpNativeShellOptions.GetNativeShellOptions(), ref browserControl);

                // The control is handed out and stored only when the factory reports Launched and
                // returns a non-null control.
                if (status == LaunchStatus.Launched && browserControl != null)
                {
                    // Stored here so that later calls to NotifyContextChange and GoToBookMark can
                    // run script in this page.
                    qbHelpNativeShellOptions.qbHelpNativeProvider.BrowserControl = browserControl;
                    control = browserControl;
                }

            }
            else
            {
                HelpLog.LogError("QBHelpNativeShellHelper.GetHelpPluginControl() : Failed.");
            }
        }

        public void NotifyContextChange(string productData)
        {
            if (qbHelpNativeShellOptions != null)
            {
                var qbHelpNativeProvider = qbHelpNativeShellOptions.qbHelpNativeProvider;
                // Resolves to the shared singleton, so this update reaches the same object the
                // page is given through GetBizInterops.
                var qbHelpLogic = (QBHelpLogic)qbHelpNativeProvider.GetWrapperObject("QBHelpLogic");
                qbHelpLogic.setProductData(productData);

                if (qbHelpNativeProvider.BrowserControl != null)
                {
                    // The script call carries no arguments; the new data is already stored in the
                    // shared instance.
                    qbHelpNativeProvider.BrowserControl.ExecuteJSMethod("NotifyContextChange", null);
                }
                else
                {
                    HelpLog.LogError("QBHelpNativeShellHelper.NotifyContextChange() : QBDT Context Change notification could not be sent.");
                }

            }
            else
            {
                HelpLog.LogError("QBHelpNativeShellHelper.NotifyContextChange() : QBDT Context Change notification could not be sent.");
            }
        }

        /// <summary>
        /// Stores the data without notifying the page; if no options are set, the call silently
        /// does nothing.
        /// </summary>
        public void SetQBProductData(string productData)
        {
            if (qbHelpNativeShellOptions != null)
            {
                var qbHelpNativeProvider = qbHelpNativeShellOptions.qbHelpNativeProvider;
                var qbHelpLogic = (QBHelpLogic)qbHelpNativeProvider.GetWrapperObject("QBHelpLogic");
                qbHelpLogic.setProductData(productData);
            }
        }

        public void GoToBookMark(string topic, BookMarkType bookMarkType)
        {
            if (qbHelpNativeShellOptions != null)
            {
                var qbHelpNativeProvider = qbHelpNativeShellOptions.qbHelpNativeProvider;
                if (qbHelpNativeProvider.BrowserControl != null)
                {
                    // The topic and bookmark type are passed directly as arguments to the page's
                    // GoToBookMark function.
                    qbHelpNativeProvider.BrowserControl.ExecuteJSMethod("GoToBookMark",
                                                       topic, bookMarkType);
                }
                else
                {
                    HelpLog.LogError("QBHelpNativeShellHelper.GoToBookMark() : Call to Go To BookMark Failed.");
                }
            }
            else
            {
                HelpLog.LogError("QBHelpNativeShellHelper.GoToBookMark() : Call to Go To BookMark Failed.");
            }
        }

        /// <summary>
        /// Precondition: SetNativeShellOptions has run. The values are kept in the shared instance
        /// for the page to read, and the topic is cleared on its first read.
        /// </summary>
        public void SetBookMarkData(string topic, BookMarkType bookMarkType)
        {
            var qbHelpNativeProvider = qbHelpNativeShellOptions.qbHelpNativeProvider;
            var qbHelpLogic = (QBHelpLogic)qbHelpNativeProvider.GetWrapperObject("QBHelpLogic");
            qbHelpLogic.setBookMarkTopic(topic);
            qbHelpLogic.setBookMarkType(bookMarkType);
        }

        public QBHelpLogic GetQBHelpLogicInstance()
        {
            var qbHelpNativeProvider = qbHelpNativeShellOptions.qbHelpNativeProvider;
            var qbHelpLogic = (QBHelpLogic)qbHelpNativeProvider.GetWrapperObject("QBHelpLogic");
            return qbHelpLogic;
        }

        /// <summary>
        /// Returns silently if the control is not a WebBrowserControl or no options exist;
        /// otherwise it reloads the current plugin URL.
        /// </summary>
        public void RefreshControl(UserControl control)
        {
            WebBrowserControl webBrowserControl = control as WebBrowserControl;
            if (webBrowserControl == null || qbHelpNativeShellOptions == null)
            {
                return;
            }
            webBrowserControl.refreshWebBrowser(qbHelpNativeShellOptions.PluginURL);
        }
    }
}
