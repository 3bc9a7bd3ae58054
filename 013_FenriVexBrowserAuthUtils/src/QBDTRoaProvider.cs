/*
 * Implements IRoaProvider around an IUSWPFUserControl held in one field that GetControl and
 * LoadWidgetWithCallback each replace and GetEmbededBrowser reads. Loading wires the login
 * callback, then sets options, then loads the widget. GetHydratedURL asks DRATETIAHelper for a URL
 * using the signed-in user name and realm id.
 */
using System;
using System.Windows.Controls;
using ROAHelper;
using ROAHelper.Model;
using ROAHelper.Utils;
using ROAHelper.View;

namespace FenriVex.Browser.AuthUtils
{
    class QBDTRoaProvider : IRoaProvider
    {
        private QBBrowserLogger _qblogger = new QBBrowserLogger();
      
        /// <summary>
        /// Null until GetControl or LoadWidgetWithCallback runs.
        /// </summary>
        private IUSWPFUserControl _roaControl;
        public UserControl GetControl()
        {
            _roaControl = new IUSWPFUserControl();
            return _roaControl;
        }

        public bool LoadWidgetWithCallback(UserControl roaControl, DRATETIAOptions dratetiaOptions, DelegateLoginSuccessful SaveOauth)
        {
            // Throws InvalidCastException when the passed control is not an IUSWPFUserControl.
            _roaControl = (IUSWPFUserControl)roaControl;
            // Adapts the caller's delegate to the DRATETIAHelper delegate type and casts its result to
            // DRATETIAStatusCode. Handlers are added with +=, so loading the same control twice
            // registers the callback twice.
            _roaControl._cb += new DRATETIAHelper.DelegateLoginSuccessful((object sender, OAuthCredentials creds) => { return (DRATETIAStatusCode)SaveOauth(sender, creds); });
            _roaControl.DRATETIAOptions = dratetiaOptions;
            _roaControl.LoadDRATETIAWidget();
            // Always true; failures surface only as exceptions.
            return true;
        }

        public string GetHydratedURL(string pluginUrl)
        {
            // Stays empty if the helper throws, so callers get "" on failure.
            var url = string.Empty;
            _qblogger.Info("pluginUrl " + pluginUrl);
            _qblogger.Info("Realm " + LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId());
            try
            {
                url = DRATETIAHelper.GetHydrationURLWithUnscopedTicket(new DRATETIAOptions(LeftNavigationPane.MyApplications.Model.QIMWrapper.GetSignedInUserName(), false, null), pluginUrl, LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId());
            }
            catch (Exception ex)
            {
                _qblogger.Error("AppshellV2:" + ex.ToString());
            }
            return url;
        }

        public WebBrowser GetEmbededBrowser()
        {
            // Null before any control has been created or loaded.
            if (_roaControl != null)
            {
                return _roaControl.EmbBrowser;
            }
            return null;
        }
    }
}
