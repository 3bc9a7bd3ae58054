/*
 * Wraps one of four hosting controls and, on InitCef, takes the ChromiumWebBrowser from that
 * control according to the workflow name. It then enables legacy JavaScript binding with no name
 * conversion. Each constructor sets only its own host field, so InitCef needs the workflow name
 * that matches the constructor used. Until InitCef assigns a browser, GetChromiumWebBrowser
 * returns null and setCefBrowserUrl does nothing.
 */
using System;
using CefSharp;
using CefSharp.Wpf;
using System.Windows.Controls;
using ManagedCommon.Utils.Tracing;

namespace RealmMgmtManaged.window
{
    class RealmMgtCefBrowser
    {
        private PREROA_ROAUC preroa_roauc;
        private ReLoginWebBrowserControl reloginWebControl;
        private RFASuccess_UC rfaSuccessUC;
        private UserMgtInviteSuccessForm userMgtInviteSuccessForm;
        private ChromiumWebBrowser hBrowser;

        public RealmMgtCefBrowser(PREROA_ROAUC preroa_roauc)
        {
            this.preroa_roauc = preroa_roauc;
        }

        public RealmMgtCefBrowser(ReLoginWebBrowserControl reloginWebControl)
        {
            this.reloginWebControl = reloginWebControl;
        }

        public RealmMgtCefBrowser(RFASuccess_UC rfaSuccessUC)
        {
            this.rfaSuccessUC = rfaSuccessUC;
        }
        
        public RealmMgtCefBrowser(UserMgtInviteSuccessForm userMgtInviteSuccessForm)
        {
            this.userMgtInviteSuccessForm = userMgtInviteSuccessForm;
        }

        public ChromiumWebBrowser GetChromiumWebBrowser() {
            return hBrowser;
        }

        public void InitCef(string strWorkflow)
        {
            try
            {
                // Each case reads the host passed to the matching constructor. For RFA_PreROA, an
                // unknown name, or a host left null, no browser is assigned here, the binding
                // lines below throw, and the catch only logs.
                switch (strWorkflow)
                {
                    case "RM_PreROA":
                        // The flag decides which of the PreROA host's two browser controls is
                        // used.
                        if (RealmMgmtManaged.Helper.isPreRoaV3Enabled)
                        {
                            hBrowser = preroa_roauc.CefBrowserUCV2.GetBrowser();
                        }
                        else
                        {
                            hBrowser = preroa_roauc.CefBrowserUC.GetBrowser();
                        }
                        break;
                    case "Relogin_PreROA":
                        hBrowser = reloginWebControl.CefBrowserUC.GetBrowser();
                        break;
                    case "RFA_Success":
                        hBrowser = rfaSuccessUC.CefBrowserUC.GetBrowser();
                        break;
                    case "UserMgtInviteSuccessForm":
                        hBrowser = userMgtInviteSuccessForm.CefBrowserUC.GetBrowser();
                        break;
                    case "RFA_PreROA":
                        break;
                    default:
                        TraceMessage.Error("Unknown module in CEF PreROA: " + strWorkflow);
                        break;
                }
                // Legacy binding exposes registered objects to pages without a bind call from
                // script.
                hBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                // A null converter keeps .NET member names unchanged on the JavaScript side.
                hBrowser.JavascriptObjectRepository.NameConverter = null;
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in InitCef: " + e.Message);
            }
        }

        public void setCefBrowserUrl(string url) {
            // Null or empty URLs are ignored, and so is any call made before a browser is
            // assigned.
            if(hBrowser != null && !string.IsNullOrEmpty(url)) { 
                hBrowser.Address = url;
            }
        }
    }
}
