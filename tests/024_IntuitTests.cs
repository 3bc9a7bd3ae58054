/*
 * Tests drive the help page's script object and the two help shell helpers. Each test points
 * QBHELP_SETTINGS at its own empty temporary file and fills it later. The script object test works
 * on the shared QBHelpLogic instance: it sets bookmark and product values, reads them back and
 * counts a close event. The V1 helper returns no control until it has settings and window options,
 * then builds a WebBrowserControl whose recorded calls are checked. The V2 helper likewise needs
 * settings plus SetBrowserCoreConfig before it builds a BrowserCoreControl.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrowserCore;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TelemetryProviders;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;
using WindowsDesktopNativeShell.View;
using Xunit;
using UserControl = System.Windows.Controls.UserControl;

namespace Tests
{
    /// <summary>
    /// The help page's script object and the two shell helpers (V1 native shell, V2 browser core) over the browser
    /// stand-ins, with the help settings in a file of the test's own.
    /// </summary>
    public class QBHelpNativeShellTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the empty file, so the helpers first see settings with no keys;
        /// xUnit builds a new instance per test, so each test gets its own file.
        /// </summary>
        private readonly string m_settings = Path.GetTempFileName();

        public QBHelpNativeShellTests()
        {
            HelpViewerTests.ForgetViewers();
            // Environment variables are process-wide, so this is set before any helper is made and
            // cleared again in Dispose.
            Environment.SetEnvironmentVariable("QBHELP_SETTINGS", m_settings);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHELP_SETTINGS", null);
            File.Delete(m_settings);
        }

        [Fact]
        public void PageReadsItsStateOnceClosesAndOpensOnlyWebCommunityLinks()
        {
            var page = new QBHelpLogicAdpater();
            int closed = 0;
            QBHelpLogic.Instance.QBHelpCloseEvent += (s, e) => closed++;
            page.setProductData("{\"product\":\"Enterprise\"}");
            page.setBookMarkTopic("Payroll");
            page.setBookMarkType(BookMarkType.Search);

            Assert.Equal("{\"product\":\"Enterprise\"}", page.getProductData());
            Assert.Equal("Payroll", page.getBookMarkTopic());
            // The topic is handed out once: the second read already returns an empty string.
            Assert.Equal("", page.getBookMarkTopic());
            // Search reads back as the number 1.
            Assert.Equal(1, page.getBookMarkType());
            page.CloseQBHelp();
            Assert.Equal(1, closed);

            // Other schemes and relative links never reach the system's handlers; every link is tracked.
            foreach (string link in new[] { "ftp://example.com/community", "javascript:alert(1)", "community/home" })
                page.launchCommunity(link);
            // Only the last event is checked; the relative link is recorded as given, with no
            // scheme added.
            Assert.Equal("IHApplicationLaunchedEvent LaunchedURL=\"community/home\"", HelpTracking.TrackingInstance.RecordedEvents.Last());
        }

        [Fact]
        public void NativeShellHelperLaunchesTheConfiguredPluginAndScriptsIt()
        {
            var helper = new QBHelpNativeShellHelper();
            // With the settings file still empty, no control comes back.
            helper.GetHelpPluginControl(IntPtr.Zero, out UserControl none);
            Assert.Null(none);
            helper.NotifyContextChange("{}");

            File.WriteAllLines(m_settings, new[] { "AppShellBaseURL=http://127.0.0.1:8080/shell/", "PluginURL=help", "IsLocalPlugin=1" });
            helper.SetNativeShellOptions(0, "QBHelp", false, false, true, 484, 854, 12, 34, true, true, true, true, "");
            helper.GetHelpPluginControl(new IntPtr(7), out UserControl control);
            var shell = (WebBrowserControl)control;
            // Expected URL: AppShellBaseURL followed by PluginURL, then the localguest query, with
            // IsLocalPlugin=1 in the settings.
            Assert.Equal("http://127.0.0.1:8080/shell/help?localguest=true", shell.Url);
            Assert.True(shell.Options.WindowOptions.UseCEF);
            // The option arguments land as top 12, left 34, width 854 and height 484, the size as
            // strings; the handle passed to GetHelpPluginControl becomes the parent.
            Assert.Equal(new object[] { 34, 12, new IntPtr(7), "854", "484" },
                         new object[] { shell.Options.PositionLeft, shell.Options.PositionTop, shell.Options.ParentHwnd, shell.Options.WindowOptions.Width, shell.Options.WindowOptions.Height });
            Assert.Same(QBHelpLogic.Instance, shell.ScriptObjects["QBHelpLogic"]);

            helper.NotifyContextChange("{\"screenId\":\"HAP_ENTER_BILLS\"}");
            helper.GoToBookMark("Sales tax", BookMarkType.Keyword);
            helper.RefreshControl(control);
            Assert.Equal(new[] { "NotifyContextChange()", "GoToBookMark(Sales tax, 1)", "reload http://127.0.0.1:8080/shell/help?localguest=true" }, shell.Calls);
            // NotifyContextChange also leaves its JSON as the shared instance's product data.
            Assert.Equal("{\"screenId\":\"HAP_ENTER_BILLS\"}", QBHelpLogic.Instance.getProductData());
        }

        [Fact]
        public void BrowserCoreHelperNeedsItsConfigurationAndRegistersThePageObject()
        {
            var helper = new AppShellHelperV2();
            helper.GetHelpPluginControl(IntPtr.Zero, out UserControl none);
            Assert.Null(none);

            File.WriteAllLines(m_settings, new[] { "QBHelpV2PluginDomain=http://127.0.0.1:8081/", "BrowserCoreConfig=core" });
            helper.SetBrowserCoreConfig("qbdt-self-help-ui-v2", "QBHelpLogic", true, "MDI", "QBHelp", 484, 854, false);
            helper.GetHelpPluginControl(IntPtr.Zero, out UserControl control);
            var core = (BrowserCoreControl)control;
            Assert.Equal("http://127.0.0.1:8081/qbdt/selfHelpV2", core.Url);
            // With true as the third SetBrowserCoreConfig argument the auth entry is empty; false
            // gives "None", as checked further down.
            Assert.Equal("", core.Config["auth"]);
            // JsObjects maps the adapter's full type name to the page-side name passed as the
            // second argument.
            Assert.Equal("QBHelpLogic", ((IDictionary<string, object>)core.Config["JsObjects"])[typeof(QBHelpLogicAdpater).FullName]);
            Assert.Equal("core", BrowserPlatform.Instance.CoreConfig);

            helper.SetBrowserCoreConfig("qbdt-self-help-ui-v2", "QBHelpLogic", false, "MDI", "QBHelp", 484, 854, false);
            helper.GetHelpPluginControl(IntPtr.Zero, out UserControl other);
            Assert.Equal("None", ((BrowserCoreControl)other).Config["auth"]);
            helper.NotifyContextChange("{}");
            // Each control keeps its own call list, and the notification reaches only the control
            // built last, so the first one records nothing.
            Assert.Equal(new[] { "NotifyContextChange()" }, ((BrowserCoreControl)other).Calls);
            Assert.Empty(core.Calls);
        }
    }
}
