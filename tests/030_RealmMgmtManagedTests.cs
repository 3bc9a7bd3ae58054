/*
 * Checks two things in the realm management library: how many days a signed-in user's token lasts,
 * and which browser control the CEF window picks for each workflow name. The browser window type
 * is internal, so Choose builds it and calls its methods through reflection.
 */
using System;
using CefSharp.Wpf;
using RealmMgmtManaged;
using Xunit;

namespace Tests
{
    [Collection("host settings")]
    public class RealmMgmtManagedTests
    {
        [Fact]
        public void TokenExpiryDaysComeFromTheSessionAnd180WhenUnknown()
        {
            TestHost.SignInNewUser();
            // A freshly signed-in user's session gives 29 days.
            Assert.Equal(29, ReLoginExpMgmtUtils.GetTokenExpiryTime());

            TestHost.SignInNewUser();
            TestHost.Set(TestHost.Environment + ".SIGNIN", TestHost.FreeLocalUrl(string.Empty));
            // With the sign-in setting pointed at an unused local address, the expiry is unknown
            // and the fallback of 180 is returned.
            Assert.Equal(180, ReLoginExpMgmtUtils.GetTokenExpiryTime());
        }

        private static ChromiumWebBrowser Choose(object control, string workflow, string url = null)
        {
            // GetType is called with throwOnError true, so a missing type fails the test at once
            // instead of returning null.
            Type type = typeof(Helper).Assembly.GetType("RealmMgmtManaged.window.RealmMgtCefBrowser", true);
            object window = Activator.CreateInstance(type, control);
            type.GetMethod("InitCef").Invoke(window, new object[] { workflow });
            if (url != null)
                type.GetMethod("setCefBrowserUrl").Invoke(window, new object[] { url });
            return (ChromiumWebBrowser)type.GetMethod("GetChromiumWebBrowser").Invoke(window, null);
        }

        [Fact]
        public void TheBrowserIsChosenByWorkflowName()
        {
            var preRoa = new PREROA_ROAUC();
            Helper.isPreRoaV3Enabled = false;
            // With the V3 flag off, the first control's browser is chosen, with legacy binding on
            // and the given address.
            ChromiumWebBrowser browser = Choose(preRoa, "RM_PreROA", "http://127.0.0.1:9/signin");
            Assert.True(ReferenceEquals(preRoa.CefBrowserUC.GetBrowser(), browser));
            Assert.True(browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled);
            Assert.Equal("http://127.0.0.1:9/signin", browser.Address);

            Helper.isPreRoaV3Enabled = true;
            Assert.True(ReferenceEquals(preRoa.CefBrowserUCV2.GetBrowser(), Choose(preRoa, "RM_PreROA")));
            // The flag is static, so it is set back to false for the checks that follow.
            Helper.isPreRoaV3Enabled = false;

            var relogin = new ReLoginWebBrowserControl();
            Assert.True(ReferenceEquals(relogin.CefBrowserUC.GetBrowser(), Choose(relogin, "Relogin_PreROA")));
            // A workflow name that does not suit the control's kind yields no browser.
            Assert.Null(Choose(preRoa, "RFA_PreROA"));
            Assert.Null(Choose(relogin, "RM_PreROA"));
        }
    }
}
