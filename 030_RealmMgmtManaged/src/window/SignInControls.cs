using CefSharp.Wpf;

namespace RealmMgmtManaged
{
    /// <summary>
    /// Realm-management settings: whether the version 3 pre-sign-in page is on (the host sets it).
    /// </summary>
    public static class Helper
    {
        public static bool isPreRoaV3Enabled = false;
    }

    /// <summary>
    /// The browser area of the realm-management pages: one browser, created with the area.
    /// </summary>
    public class CefBrowserUC
    {
        private readonly ChromiumWebBrowser m_browser = new ChromiumWebBrowser();

        public ChromiumWebBrowser GetBrowser()
        {
            return m_browser;
        }
    }

    /// <summary>
    /// The pre-sign-in page: its browser area, and the version 3 page's.
    /// </summary>
    public class PREROA_ROAUC
    {
        public CefBrowserUC CefBrowserUC { get; } = new CefBrowserUC();

        public CefBrowserUC CefBrowserUCV2 { get; } = new CefBrowserUC();
    }

    /// <summary>The re-login page's browser area.</summary>
    public class ReLoginWebBrowserControl
    {
        public CefBrowserUC CefBrowserUC { get; } = new CefBrowserUC();
    }

    /// <summary>The access-request success page's browser area.</summary>
    public class RFASuccess_UC
    {
        public CefBrowserUC CefBrowserUC { get; } = new CefBrowserUC();
    }

    /// <summary>The user-invitation success page's browser area.</summary>
    public class UserMgtInviteSuccessForm
    {
        public CefBrowserUC CefBrowserUC { get; } = new CefBrowserUC();
    }
}
