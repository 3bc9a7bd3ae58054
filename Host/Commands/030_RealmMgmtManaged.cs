/*
 * Two host commands. token-expiry prints ReLoginExpMgmtUtils.GetTokenExpiryTime() inside an
 * IdentityStandIn scope. realm-browser builds the user control for a workflow and wraps it in the
 * internal RealmMgtCefBrowser window, created by reflection. It runs InitCef with the workflow
 * name, then reports which of the control's browsers the window hands back and that browser's
 * legacy-binding setting. When a URL is given, it also reports the address after setCefBrowserUrl.
 */
using System;
using System.Linq;
using CefSharp.Wpf;
using RealmMgmtManaged;

namespace Host.Commands
{
    internal static class RealmMgmtManagedCommands
    {
        [HostCommand("token-expiry", "token-expiry",
            "030 days until the signed-in user's web connector session ends (180 when the sign-in service can't tell)")]
        private static int TokenExpiry(string[] args)
        {
            using (IdentityStandIn.Start())
                Console.WriteLine(ReLoginExpMgmtUtils.GetTokenExpiryTime());
            return 0;
        }

        [HostCommand("realm-browser", "realm-browser <workflow> [v3] [url]",
            "030 the browser RealmMgtCefBrowser takes for a workflow (RM_PreROA, Relogin_PreROA, RFA_Success, UserMgtInviteSuccessForm, RFA_PreROA), then the URL set on it")]
        private static int RealmBrowser(string[] args)
        {
            // This is set before any control or window is built below, so all of them see this
            // run's choice.
            Helper.isPreRoaV3Enabled = args.Contains("v3");
            // The URL is the first argument after the workflow that is not "v3", so "v3" may come
            // before or after it. For example {"RM_PreROA","v3","page"} gives "page"; with no such
            // argument it is null and no URL is set.
            string url = args.Skip(1).FirstOrDefault(a => a != "v3");
            object control;
            string name;
            ChromiumWebBrowser[] browsers;
            // Any name not listed here, including RM_PreROA and RFA_PreROA, gets PREROA_ROAUC, the
            // only control with two candidate browsers. An empty args array throws here.
            switch (args[0])
            {
                case "Relogin_PreROA":
                    var relogin = new ReLoginWebBrowserControl();
                    control = relogin;
                    browsers = new[] { relogin.CefBrowserUC.GetBrowser() };
                    break;
                case "RFA_Success":
                    var rfa = new RFASuccess_UC();
                    control = rfa;
                    browsers = new[] { rfa.CefBrowserUC.GetBrowser() };
                    break;
                case "UserMgtInviteSuccessForm":
                    var invite = new UserMgtInviteSuccessForm();
                    control = invite;
                    browsers = new[] { invite.CefBrowserUC.GetBrowser() };
                    break;
                default:
                    var preRoa = new PREROA_ROAUC();
                    control = preRoa;
                    // browsers[0] is always CefBrowserUC; the naming below compares against it
                    // alone.
                    browsers = new[] { preRoa.CefBrowserUC.GetBrowser(), preRoa.CefBrowserUCV2.GetBrowser() };
                    break;
            }
            // The window class is internal: the host creates it for the page, by name.
            Type type = typeof(Helper).Assembly.GetType("RealmMgmtManaged.window.RealmMgtCefBrowser", true);
            object window = Activator.CreateInstance(type, control);
            // This runs before GetChromiumWebBrowser, so the browser queried next is the one left
            // after initialization for this workflow.
            type.GetMethod("InitCef").Invoke(window, new object[] { args[0] });
            var chosen = (ChromiumWebBrowser)type.GetMethod("GetChromiumWebBrowser").Invoke(window, null);
            // (Mono's DependencyObject has no Equals: the browsers are compared by reference.)
            name = chosen == null ? "none" : control.GetType().Name + (ReferenceEquals(browsers[0], chosen) ? ".CefBrowserUC" : ".CefBrowserUCV2");
            Console.WriteLine("browser: " + name);
            if (chosen != null)
                Console.WriteLine("legacy binding: " + chosen.JavascriptObjectRepository.Settings.LegacyBindingEnabled);
            if (url != null)
            {
                // The address is read back from the chosen browser after the call; "(no browser)"
                // is printed when the window returned none.
                type.GetMethod("setCefBrowserUrl").Invoke(window, new object[] { url });
                Console.WriteLine("address: " + (chosen == null ? "(no browser)" : chosen.Address));
            }
            return 0;
        }
    }
}
