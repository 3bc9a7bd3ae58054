/*
 * Drives DialogPresenter's help host, screen share and pay-by-refund widget launches. Each launch
 * is checked against the lines written to the log file named by QBHOST_LOG and the events sent to
 * the static telemetry sink. Each test gets its own temporary log file, and Dispose clears the
 * variable and the static sink and deletes the file. The tests read a launch result of 1 as
 * launched and 0 as refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Intuit.Applications.ProSeries.Utils.UI;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The dialog presenter's help host, screen share and widget launches over their stand-ins, which record each
    /// launch in the native host stand-in's log. The dialogs themselves are WPF windows and are not run here.
    /// </summary>
    [Collection("QBHost")]
    public class ProSeriesUtilsTests : IDisposable
    {
        /// <summary>
        /// A new temporary file per test; the constructor names it in QBHOST_LOG.
        /// </summary>
        private readonly string m_log = Path.GetTempFileName();
        private readonly DialogPresenter m_presenter = new DialogPresenter();

        /// <summary>
        /// Records each event as "scenario message" and then runs OnEvent, so a test can act from
        /// inside a telemetry send.
        /// </summary>
        private class Sink : ITelemetrySink
        {
            /// <summary>
            /// Appears in the help host's configuration as HFID.
            /// </summary>
            public string HfId => "hf-9";
            public List<string> Events = new List<string>();
            public Action OnEvent;

            public void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue)
            {
                Events.Add(scenario + " " + messageIdentifier);
                OnEvent?.Invoke();
            }
        }

        public ProSeriesUtilsTests()
        {
            Environment.SetEnvironmentVariable("QBHOST_LOG", m_log);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_LOG", null);
            // The sink is static, so it is cleared here so that it does not reach later tests.
            DialogPresenter.TelemetrySink = null;
            File.Delete(m_log);
        }

        private string[] Log()
        {
            return File.ReadAllLines(m_log);
        }

        /// <summary>
        /// IsBasic picks the product code in the widget URL: true gives 11 and false gives 07, as
        /// the theory data shows.
        /// </summary>
        private static AppFabricInitInfo AppFabric(bool isBasic)
        {
            return new AppFabricInitInfo
            {
                ProductName = "ProSeries", AppId = "app-1", AppToken = "token-1", Environment = "PROD", CAN = "4711",
                AuthId = "user-1", AuthKey = "key-1", RealmId = "realm-1", UserName = "pat", UserIdPseudonym = "p-1", IsBasic = isBasic
            };
        }

        [Fact]
        public void SelfHelpHostGetsTheProductConfigWithTheHashedAuthIdAndDropsASecondLaunchWhileOneRuns()
        {
            var data = new SelfHelpHostInitInfo { SearchText = "e-file", ScreenName = "Home", QuestionsUrl = "q", HapId = "h" };
            var sink = new Sink();
            m_presenter.InitializeAppFabricInfrastructure(AppFabric(false));
            DialogPresenter.TelemetrySink = sink;
            uint second = 9;
            // The guard means the second launch happens once, from inside the first launch's
            // telemetry event.
            sink.OnEvent = () => { if (second == 9) second = m_presenter.LaunchSelfHelpHost(data); };

            Assert.Equal(1u, m_presenter.LaunchSelfHelpHost(data));
            // The nested launch also returns 1, yet only one launch line is logged.
            Assert.Equal(1u, second);
            m_presenter.CloseSelfHelpHost();

            // The configuration carries a hashed form of the auth id, while the other values pass
            // through as given.
            Assert.Equal(new[]
            {
                "SelfHelpHost LaunchHelpSystem e-file | ProductName=ProSeries;TaxYear=2019;OIIAppId=app-1;AppToken=token-1;Environment=PROD;" +
                "CAN=4711;AuthID=d6d7705392bc7af633328bea8c4c6904;AuthKey=key-1;RealmID=realm-1;UserName=pat;userIdPseudonym=p-1;HFID=hf-9;" +
                "Questions_Url=q;ScreenName=Home;SearchText=e-file;hapId=h | services 0",
                "SelfHelpHost CloseHelpSystem"
            }, Log());
            Assert.Equal(new[] { "SelfHelpHost HelpSystemLaunched" }, sink.Events);
        }

        [Fact]
        public void SelfHelpHostFailsWithoutAnInitializedInfrastructureOrTelemetrySink()
        {
            var data = new SelfHelpHostInitInfo { SearchText = "e-file" };
            m_presenter.InitializeAppFabricInfrastructure(AppFabric(false));
            // Without a telemetry sink, the launch is refused and nothing is logged.
            Assert.Equal(0u, m_presenter.LaunchSelfHelpHost(data));

            DialogPresenter.TelemetrySink = new Sink();
            m_presenter.ShutdownSelfHelpHost();
            // After shutdown, a launch is refused even though a sink is set.
            Assert.Equal(0u, m_presenter.LaunchSelfHelpHost(data));
            m_presenter.CloseSelfHelpHost();
            m_presenter.ShutdownSelfHelpHost();

            // One shutdown line, though shutdown is called twice.
            Assert.Equal(new[] { "SelfHelpHost ShutdownHelpSystem" }, Log());
        }

        [Theory]
        [InlineData("https://pbr.test/start", true, "https://pbr.test/start?can=4711&productCode=11")]
        [InlineData("https://pbr.test/start?", false, "https://pbr.test/start?can=4711&productCode=07")]
        [InlineData("https://pbr.test/start?a=1", false, "https://pbr.test/start?a=1&can=4711&productCode=07")]
        public void PayByRefundWidgetGetsTheCompanyAndEditionInItsUrlAndTheProductConfig(string url, bool isBasic, string widgetUrl)
        {
            m_presenter.InitializeAppFabricInfrastructure(AppFabric(isBasic));

            // The URL gets "?" when it has none, reuses a trailing "?" and appends with "&" after
            // an existing query.
            Assert.Equal(1u, DialogPresenter.LaunchPayByRefundWidget(url));

            Assert.Equal(new[]
            {
                "WidgetLoader LaunchWidget ProSeriesPayByRefundV1 \"\" " + widgetUrl + " 960x692 | ProductName=ProSeries;TaxYear=2019;" +
                "OIIAppId=app-1;AppToken=token-1;Environment=PROD;CAN=4711;UserName=pat;userIdPseudonym=p-1;Context=none"
            }, Log());
        }

        [Fact]
        public void PayByRefundWidgetFailsWithoutAppFabricInfoOrUrl()
        {
            m_presenter.InitializeAppFabricInfrastructure(AppFabric(false));
            Assert.Equal(0u, DialogPresenter.LaunchPayByRefundWidget(null));
            DialogPresenter.AppFabricInitInfoObj = null;
            // A null URL or cleared static info both return 0 and log nothing.
            Assert.Equal(0u, DialogPresenter.LaunchPayByRefundWidget("https://pbr.test/start"));
            Assert.Empty(Log());
        }

        [Fact]
        public void ScreenShareLaunchesForTheProductAndReportsThroughTheSink()
        {
            var sink = new Sink();
            DialogPresenter.TelemetrySink = sink;

            Assert.Equal(1u, m_presenter.LaunchSmartLook(new SmartLookInitInfo { ProductName = "ProSeries", ProductYear = "2019", Environment = "PROD" }));
            // Null launch info returns 0 and logs nothing.
            Assert.Equal(0u, m_presenter.LaunchSmartLook(null));

            Assert.Equal(new[] { "ScreenShare Launch ProSeries 2019 PROD" }, Log());
            Assert.Equal(new[] { "ScreenShare ScreenShareLaunched" }, sink.Events);
        }

        [Fact]
        public void ADialogClosedWithoutFinishingIsAUserAbort()
        {
            Assert.Throws<UserAbortException>(() => m_presenter.ThrowIfNotFinished(false));
            // False and null both count as not finished and throw; only true returns normally.
            Assert.Throws<UserAbortException>(() => m_presenter.ThrowIfNotFinished(null));
            m_presenter.ThrowIfNotFinished(true);
        }
    }
}
