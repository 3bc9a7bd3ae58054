/*
 * Drives the help viewer through HelpViewerHost with string steps and checks what reaches the
 * page, the product data, the QBHelpLogic singleton and the frame. Each test gets its own settings
 * and log files through environment variables set in the constructor. The test class is itself the
 * IHelpSystemClient that receives frame changes. The viewer starts on the first Run and is stopped
 * in Dispose, so the steps within one test build on the same viewer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Host.Commands;
using Intuit.Jalrato.Map.HelpSystem.HelpInterfaces;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Configuration;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TelemetryProviders;
using Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin;
using Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin.Frames;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The help viewer on its own thread (under Xvfb), driven as the program drives it (Host's HelpViewerHost), with
    /// the help settings in a file of the test's own; its page is the browser stand-ins' control in its frame.
    /// </summary>
    [Collection("NativeHost")]
    public class HelpViewerTests : IDisposable, IHelpSystemClient
    {
        /// <summary>
        /// Named by QBHELP_SETTINGS. The constructor writes the product data and screen context
        /// into it, and Dispose deletes it.
        /// </summary>
        private readonly string m_settings = Path.GetTempFileName();
        /// <summary>
        /// Named by QBHOST_LOG. The sizing test reads it to see that SetWindowPos was called.
        /// </summary>
        private readonly string m_log = Path.GetTempFileName();
        /// <summary>
        /// Every frame change reported to this client, as formatted by OnViewerFrameChanged. The
        /// sizing test checks that it stays empty until the frame is moved directly.
        /// </summary>
        private readonly List<string> m_told = new List<string>();
        /// <summary>
        /// Null until the first Run, so Dispose stops a viewer only if one was started.
        /// </summary>
        private Viewer m_viewer;

        public HelpViewerTests()
        {
            // Runs before the environment is set, so close handlers left by earlier tests' viewers
            // cannot fire for this one.
            ForgetViewers();
            Environment.SetEnvironmentVariable("QBHELP_SETTINGS", m_settings);
            Environment.SetEnvironmentVariable("QBHOST_LOG", m_log);
            // The layout tests read this ContextID back as screenId in the product data.
            File.WriteAllLines(m_settings, new[] { "QBProductData={\"product\":\"Enterprise\",\"version\":\"24.0\"}", "ContextID=HAP_CREATE_INVOICES" });
        }

        public void Dispose()
        {
            if (m_viewer != null)
                HelpViewerHost.Stop(m_viewer);
            Environment.SetEnvironmentVariable("QBHELP_SETTINGS", null);
            Environment.SetEnvironmentVariable("QBHOST_LOG", null);
            File.Delete(m_settings);
            File.Delete(m_log);
        }

        public void OnViewerFrameChanged(FrameWindowState state, int left, int top, int width, int height, bool visible)
        {
            // Formats a change as "state left,top widthxheight visible", for example
            // "FrameWindowState_Normal 50,60 600x900 True". The sizing test compares that whole
            // string.
            m_told.Add(string.Format("{0} {1},{2} {3}x{4} {5}", state, left, top, width, height, visible));
        }

        /// <summary>
        /// Each test is a new start of the program: the viewers of earlier tests leave their close handlers on the
        /// process's one QBHelpLogic, as one program has one viewer.
        /// </summary>
        internal static void ForgetViewers()
        {
            // Sets the private event field on the singleton to null through reflection, which
            // drops every subscriber at once.
            typeof(QBHelpLogic).GetField("QBHelpCloseEvent", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(QBHelpLogic.Instance, null);
        }

        private static void Set(string key, string value)
        {
            // Writes through the same ValueRetriever singleton the viewer reads, so a value set
            // here is seen by the steps that follow.
            ValueRetriever.GetInstance().UpdateStringValue(key, value);
        }

        private ViewerFrameBase Run(params string[] steps)
        {
            // Starting on first use lets a test set values before the viewer exists. Later calls
            // reuse the same viewer.
            if (m_viewer == null)
                m_viewer = HelpViewerHost.Start(this);
            foreach (string step in steps)
                HelpViewerHost.Apply(m_viewer, step);
            // Read after all steps have run, so the caller gets the frame as the last step left
            // it.
            return HelpViewerHost.Frame(m_viewer);
        }

        private Tuple<string, List<string>> Page(ViewerFrameBase frame)
        {
            // Runs on the viewer's thread through Invoke, because the browser control belongs to
            // that thread. ToList makes the copy there, so the caller gets a snapshot of the
            // calls.
            return (Tuple<string, List<string>>)m_viewer.Invoke((Func<Tuple<string, List<string>>>)(() =>
            {
                var page = HelpViewerHost.PageOf(HelpViewerHost.BrowserControl(frame));
                return Tuple.Create(page.Item1, page.Item2.ToList());
            }));
        }

        private static Dictionary<string, string> ProductData()
        {
            // Each call parses the product data anew, so a check made after a later step sees the
            // updated values.
            return new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(QBHelpLogic.Instance.getProductData());
        }

        [Fact]
        public void V1LayoutLoadsTheShellPageWithTheContextAndHandsOverThePendingKeyword()
        {
            // The V1 state selects the shell page layout. The TopicID is an escaped keyword with a
            // trailing star.
            Set("SelfHelpV1State", "1");
            Set("TopicID", "Sales &amp; use tax *");
            ViewerFrameBase frame = Run("frame", "layout", "show");

            Assert.Equal("https://appshell.example/app/qbdt/selfHelp", Page(frame).Item1);
            Assert.Equal("Create invoices", ProductData()["presearchQuery"]);
            Assert.Equal("HAP_CREATE_INVOICES", ProductData()["screenId"]);
            // The pending keyword is unescaped, loses its star and becomes a Keyword bookmark.
            // TopicID is then emptied, so it is handed over only once.
            Assert.Equal(BookMarkType.Keyword, QBHelpLogic.Instance.getBookMarkType());
            Assert.Equal("Sales & use tax", QBHelpLogic.Instance.getBookMarkTopic());
            Assert.Equal("", ValueRetriever.GetInstance().GetStringValue("TopicID"));
            Assert.Equal("FenriVex Help", frame.Text);

            // The topic handed over with the layout is not navigated to again; the next one is.
            Run("topic:HAP_ENTER_BILLS", "topic:HAP_ENTER_BILLS");
            // Two identical topic steps give a single GoToBookMark call, with the id unquoted and
            // type 0.
            Assert.Equal(new[] { "GoToBookMark(HAP_ENTER_BILLS, 0)" }, Page(frame).Item2);
        }

        [Fact]
        public void V2LayoutLoadsThePluginDomainAndSelectsTopicsAndKeywordsByScript()
        {
            // With the V2 flag set, the layout loads the plugin domain and topics are selected
            // through script calls.
            Set("QBHelpV2E2EEnabled", "1");
            ViewerFrameBase frame = Run("frame", "layout", "show", "topic:HAP_ENTER_BILLS", "topic:O'Brien &amp; Sons\\x *");

            Assert.Equal("https://help-plugin-e2e.example/app/qbdt/selfHelpV2", Page(frame).Item1);
            // In V2 the id is quoted and its apostrophe and backslash are escaped for script. The
            // &amp; entity is decoded, and the trailing star makes the second call type 1 while
            // the plain id is type 0.
            Assert.Equal(new[] { "GoToBookMark('HAP_ENTER_BILLS', 0)", "GoToBookMark('O\\'Brien & Sons\\\\x', 1)" }, Page(frame).Item2);
            Assert.Contains(HelpTracking.TrackingInstance.RecordedEvents, e => e.EndsWith("BookMarkID=\"HAP_ENTER_BILLS\" BookMarkType=\"Topic\""));
            // A second layout step on a loaded frame reloads the page instead of navigating again.
            Run("layout");
            Assert.Equal("reload", Page(frame).Item2.Last());
        }

        [Fact]
        public void HapIdChangesTheContextOnlyWhenItsProductDataChanges()
        {
            Set("LicenseCodeNumber", "1234-5678");
            Set("LicenseEncryptionKey", "shared secret");
            // A hapid step carries an id followed by a number in braces. The first such step sets
            // the context.
            ViewerFrameBase frame = Run("frame", "layout", "show", "hapid:HAP_WRITE_CHECKS {3}");
            Assert.Equal("Write checks", ProductData()["presearchQuery"]);
            string encrypted = ProductData()["encryptedLicenseNumber"];
            Assert.NotEqual("", encrypted);
            // The license number reaches the product data only in encrypted form, so the value is
            // not empty and does not contain the number's digits.
            Assert.DoesNotContain("1234", encrypted);

            // The same screen again, no help for the screen, a keyword, an id without its braces: no new context.
            Run("hapid:HAP_WRITE_CHECKS {3}", "hapid:HAP_NO_HAP_ID {1}", "hapid:Payroll*", "hapid:HAP_ENTER_BILLS");
            // The single NotifyContextChange comes from the first hapid step; none of the four
            // steps just run adds another.
            Assert.Equal(new[] { "NotifyContextChange()" }, Page(frame).Item2);
            // An unknown braced id does change the product data by clearing presearchQuery, so a
            // second call is recorded.
            Run("hapid:HAP_UNKNOWN {2}");
            Assert.Equal("", ProductData()["presearchQuery"]);
            Assert.Equal(2, Page(frame).Item2.Count);
        }

        [Fact]
        public void FrameShowsHidesAndSizesWithoutTellingTheClientWhatItAsked()
        {
            ViewerFrameBase frame = Run("frame", "layout", "show");
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Assert.True(m_viewer.IsVisibleOrMinimized());
            // Default placement is 60% across and 9% down the primary screen, at the minimum size.
            // For example, a 1920x1080 screen gives 1152,97 (97.2 rounded).
            Assert.Equal(new Point(Convert.ToInt32(screen.Width * 0.6), Convert.ToInt32(screen.Height * 0.09)), frame.Location);
            Assert.Equal(frame.MinimumSize, frame.Size);

            // A size step applies its bounds even when it asks for the minimized state.
            Run("size:10,20,600,900,minimized");
            Assert.Equal(new Rectangle(10, 20, 600, 900), frame.Bounds);
            Run("size:30,40,600,900,normal");
            // The normal state positions the window through SetWindowPos, which shows up only in
            // the host log.
            Assert.Contains("SetWindowPos", File.ReadAllText(m_log));
            Run("hide");
            Assert.False(m_viewer.IsVisibleOrMinimized());
            // Sizes, shows and hides asked for by the client are not reported back to it.
            Assert.Empty(m_told);

            // A move of the user's is told, until the client is released.
            Run("show");
            // The move is made on the viewer's thread, which owns the frame.
            m_viewer.Invoke((Action)(() => frame.Location = new Point(50, 60)));
            Assert.Equal("FrameWindowState_Normal 50,60 600x900 True", m_told.Single());
            Run("release");
            m_viewer.Invoke((Action)(() => frame.Location = new Point(70, 80)));
            // After release the client is no longer told of moves, so the count stays at one.
            Assert.Single(m_told);
        }

        [Fact]
        public void PageCloseHidesTheFrameUntilShownAndShutdownDisposesIt()
        {
            Set("SelfHelpV1State", "1");
            // A close from the page only hides the frame. The frame stays undisposed, and the
            // close is tracked together with the session time.
            ViewerFrameBase frame = Run("frame", "layout", "show", "close");
            Assert.False(frame.IsDisposed);
            Assert.False(frame.Visible);
            Assert.Contains(HelpTracking.TrackingInstance.RecordedEvents, e => e.StartsWith("IHApplicationClosedEvent SelfHelpV1State=\"1\" PanelType=\"HelpViewerPlugin\" QBHelpSessionTime="));
            Assert.True(Run("show").Visible);

            // Shutdown disposes the frame, and the host drops it, so Frame returns null.
            Run("shutdown");
            Assert.True(frame.IsDisposed);
            Assert.Null(HelpViewerHost.Frame(m_viewer));
        }
    }
}
