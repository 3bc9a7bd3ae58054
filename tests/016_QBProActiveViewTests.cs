/*
 * Exercises the maintenance alerts end to end. The alert configuration is read from a
 * base64-encoded XML file whose path the host reports. The alert view models turn clicks into host
 * calls and events, and the dashboard and active-alert models keep counts and report them to the
 * host. Every host call becomes a line in host.log inside a per-test temporary folder, so most
 * assertions compare those lines. UseAlertConfig changes the reported path and clears the cached
 * readers together, so the next reader request reads the new path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ManagedCommon.Commands;
using QBProActiveView.Alerts.Model;
using QBProActiveView.Alerts.ViewModel;
using QBProActiveView.AlertsEngine;
using QBProActiveView.AlertTemplates;
using QBProActiveView.DashBoard.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Maintenance alerts over the native host stand-in: the host's settings come from QBHOST_* variables, what the
    /// alerts send it is read back from its log. The part keeps its readers and models for the process.
    /// </summary>
    [Collection("NativeHost")]
    public class QBProActiveViewTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder and its own
        /// host log.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "qbproactive-" + Guid.NewGuid().ToString("N"));

        public QBProActiveViewTests()
        {
            Directory.CreateDirectory(m_dir);
            Environment.SetEnvironmentVariable("QBHOST_LOG", Path.Combine(m_dir, "host.log"));
            // OnlineBackupAlertFollowsTheBackupState leaves this variable set, so every test
            // starts by clearing it.
            Environment.SetEnvironmentVariable("QBHOST_IDPEnabled", null);
            // The XML is copied next to the test assembly and encoded to base64, because the
            // configured file is read as base64 text; text that isn't base64 leads to the
            // defaults.
            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "016_QBProActiveView", "AlertsConfiguration.xml"));
            UseAlertConfig(WriteFile("alerts.cfg", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xml))));
        }

        public void Dispose()
        {
            // A null path puts back the no-file state and drops the cached readers, so no reader
            // built from this test's folder survives its deletion.
            UseAlertConfig(null);
            Environment.SetEnvironmentVariable("QBHOST_LOG", null);
            Directory.Delete(m_dir, true);
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        private string[] HostLog()
        {
            string path = Path.Combine(m_dir, "host.log");
            // A missing log means the host was never called; an empty array keeps the Where and
            // Equal assertions working in that case.
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        private static void UseAlertConfig(string path)
        {
            Environment.SetEnvironmentVariable("QBHOST_AlertConfigPath", path);
            // The factory keeps the reader it chose for the process: start it afresh.
            typeof(AlertReaderFactory).GetField("_alertReader", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(AlertTemplateReader).GetField("_alertTemplateReader", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void ConfigurationIsReadFromTheFileTheHostNames()
        {
            // A readable file yields the template reader, and the alerts come back in file order,
            // so index 3 is the online backup alert.
            IAlertReader reader = AlertReaderFactory.GetAlertReader();
            Assert.IsType<AlertTemplateReader>(reader);
            QBProactiveAlert[] alerts = reader.GetProActiveConfiguration().QBProactiveAlerts;
            Assert.Equal(new[] { "qb_memory_usage", "qb_recommended_memory", "low_install_disk_space", "qb_olb_backup_status", "qb_tls_compliance" }, alerts.Select(a => a.ID));
            Assert.Equal("Your last online backup failed.", alerts[3].BackupFailedHeader);
        }

        [Fact]
        public void NoPathMissingFileOrBadTextFallsBackToTheBuiltInDefaults()
        {
            // There are three failing inputs: no path, a path to a file that doesn't exist, and a
            // file whose text isn't base64. Each one yields the defaults reader with three
            // built-in alerts.
            foreach (string path in new[] { null, Path.Combine(m_dir, "missing.cfg"), WriteFile("bad.cfg", "<not base64>") })
            {
                UseAlertConfig(path);
                IAlertReader reader = AlertReaderFactory.GetAlertReader();
                Assert.IsType<AlertDefaultsReader>(reader);
                Assert.Equal(3, reader.GetProActiveConfiguration().QBProactiveAlerts.Length);
            }
            var item = new AlertTemplateItem();
            // After the loop the bad file is still configured, so these item texts are checked
            // while the defaults are in effect.
            AlertReaderFactory.AssignAlertItem("qb_memory_usage", item);
            Assert.Equal("Want FenriVex to work faster? Try restarting.", item.ProblemText);
            Assert.Equal("Restart FenriVex", item.ButtonText);
            Assert.Equal("Visible", item.AdditionalContentLinkTextVisibility);
        }

        [Fact]
        public void AlertBarShowsTheAlertsAndSendsTheClicksToTheHost()
        {
            // The flag is static, so it is set only while the view model is built and reset at
            // once. The items are built in multi-user mode, where the third alert checked below is
            // Critical with remind-later hidden.
            AlertsGenerator.IsMultiUserMode = true;
            var viewModel = new AlertsViewModel(new AlertsModel(new List<string> { "low_install_disk_space", "qb_memory_usage", "qb_recommended_memory" }));
            AlertsGenerator.IsMultiUserMode = false;
            var events = new List<string>();
            viewModel.DismissAlertClicked += (s, e) => events.Add("dismiss " + e.Value);
            viewModel.RemindAlertLaterClicked += (s, e) => events.Add("remind " + e.Value);

            // The urgent items keep the order of the IDs passed to the model.
            var items = viewModel.AlertsModel.UrgentAlertsCollection;
            Assert.Equal(new[] { "low_install_disk_space", "qb_memory_usage", "qb_recommended_memory" }, items.Select(i => i.ID));
            Assert.Equal("Critical", items[2].Type);
            Assert.Equal("Hidden", items[2].RemindLaterButtonVisibility);
            Assert.Equal("The drive FenriVex is installed on is almost full.", items[0].ProblemText);

            // The action writes a track event and then an ExecQBCommand for the alert, and the
            // link command opens the alert's configured article in the browser.
            viewModel.DoAlertActionCommand.Execute(items[1]);
            viewModel.DoOpenAddContentLinkCommand.Execute(items[1]);
            // an alert the configuration doesn't define has no link: nothing is opened
            var unknown = new AlertsViewModel(new AlertsModel(new List<string> { "not_configured" }));
            // The unconfigured alert adds no line to the log; the expected log below has nothing
            // between the browser launch and the remind-later event.
            unknown.DoOpenAddContentLinkCommand.Execute(unknown.AlertsModel.UrgentAlertsCollection.Single());
            viewModel.RemindAlertLaterCommand.Execute(items[0]);
            viewModel.IgnoreAlertCommand.Execute(items[0]);
            // A parameter that is not an alert item produces neither an event nor a host call.
            viewModel.DoAlertActionCommand.Execute("not an alert");

            Assert.Equal(new[] { "remind low_install_disk_space", "dismiss low_install_disk_space" }, events);
            // NotifyMaintenanceAlertsChanged lines are filtered out here because their counts
            // depend on model state, which the next two tests check.
            Assert.Equal(new[]
            {
                "LogQbProActive_TrackEvent qb_memory_usage_alert_action",
                "ExecQBCommand qbw:qb_memory_usage",
                "LaunchQBBrowser http://kb.example/Articles/memory-usage",
                "LogQbProActive_TrackEvent low_install_disk_space_alert_remind_later",
                "LogQbProActive_TrackEvent low_install_disk_space_dashboard_dismiss",
            }, HostLog().Where(l => !l.StartsWith("NotifyMaintenanceAlertsChanged")));
        }

        [Fact]
        public void DismissUpdatesTheActiveAlertCountsAndNotifiesTheHost()
        {
            ActiveAlertsModel active = ActiveAlertsModel.GetActiveAlertsModel();
            // The duplicate ID is counted once: the host first receives "2 1", which is two alerts
            // with one critical.
            active.RefreshAlertsListAfterQbProactiveStart(new List<string> { "qb_memory_usage", "qb_recommended_memory", "qb_memory_usage" });
            var viewModel = new AlertsViewModel(new AlertsModel(new List<string> { "qb_memory_usage" }));

            // Dismissing qb_memory_usage removes it from the totals and the critical list, so the
            // second notification is "1 0".
            viewModel.DismissAlert(viewModel.AlertsModel.UrgentAlertsCollection[0]);

            Assert.Equal(new[] { "qb_recommended_memory" }, active.TotalAlertsCollection.Select(a => a.ID));
            Assert.Empty(active.CriticalAlertsCollection);
            Assert.Equal(new[] { "NotifyMaintenanceAlertsChanged 2 1", "NotifyMaintenanceAlertsChanged 1 0" },
                HostLog().Where(l => l.StartsWith("NotifyMaintenanceAlertsChanged")));
        }

        [Fact]
        public void DashboardCountsAlertsByTypeAndDismissNotifiesTheHost()
        {
            DashboardModel model = DashboardModel.GetDashboardModel();
            int countUpdates = 0;
            model.UpdateAlertsCountCommand = new DelegateCommand<object>(p => countUpdates++);

            // Four IDs with one duplicate give three alerts: two urgent and one important. The
            // refresh sends "3 1" to the host.
            model.RefreshAlertListBeforeDisplaying(new List<string> { "qb_memory_usage", "qb_recommended_memory", "low_install_disk_space", "qb_memory_usage" });
            Assert.Equal(3, model.TotalAlertsCollection.Count);
            Assert.Equal(new[] { "qb_memory_usage", "low_install_disk_space" }, model.UrgentAlertsCollection.Select(a => a.ID));
            Assert.Equal(new[] { "qb_recommended_memory" }, model.ImportantAlertsCollection.Select(a => a.ID));

            // The removal leaves two alerts and sends "2 1". The counter reaches 2, one for the
            // refresh and one for the removal.
            model.RemoveAlertFromMaintenanceCenterAndNotifyListeners(model.UrgentAlertsCollection[0]);
            Assert.Equal(2, model.TotalAlertsCollection.Count);
            Assert.Single(model.UrgentAlertsCollection);
            Assert.Equal(2, countUpdates);
            Assert.Equal(new[] { "NotifyMaintenanceAlertsChanged 3 1", "NotifyMaintenanceAlertsChanged 2 1" }, HostLog());
            // The counting delegate is detached so it doesn't stay on the model after this test.
            model.UpdateAlertsCountCommand = null;
        }

        [Fact]
        public void ComplianceAlertCarriesItsErrorCategoriesAndOpensAnErrorsLink()
        {
            // The category's single error carries the link that DoItemActionCommand is expected to
            // open.
            var category = new ProtocolEnforcementErrorCategory { Category = "Bank feeds" };
            category.Errors.Add(new ProtocolEnforcementError { Header = "Old protocol", ActionLink = "http://kb.example/fix" });
            var viewModel = new ComplianceAlertsViewModel(new ComplianceAlertsModel(new List<Tuple<string, List<ProtocolEnforcementErrorCategory>>>
            {
                Tuple.Create("qb_tls_compliance", new List<ProtocolEnforcementErrorCategory> { category })
            }));
            var dismissed = new List<string>();
            viewModel.DismissAlertClicked += (s, e) => dismissed.Add(e.Value);

            var item = Assert.IsType<ComplianceAlertTemplateItem>(Assert.Single(viewModel.AlertsModel.UrgentAlertsCollection));
            Assert.Equal("Some services will stop working with this computer.", item.ProblemText);
            Assert.Same(category, Assert.Single(item.ErrorsList));

            // The item action on an error logs a track event and launches its ActionLink. The
            // alert action logs a track event and an ExecQBCommand. Ignore logs the dismiss event
            // and raises DismissAlertClicked once.
            viewModel.DoItemActionCommand.Execute(category.Errors[0]);
            viewModel.DoAlertActionCommand.Execute(item);
            viewModel.IgnoreAlertCommand.Execute(item);
            Assert.Equal(new[] { "qb_tls_compliance" }, dismissed);
            Assert.Equal(new[]
            {
                "LogQbProActive_TrackEvent qb_tls_compliance_alert_action",
                "LaunchQBBrowser http://kb.example/fix",
                "LogQbProActive_TrackEvent qb_tls_compliance_alert_action",
                "ExecQBCommand qbw:qb_tls_compliance",
                "LogQbProActive_TrackEvent qb_tls_compliance_dashboard_dismiss",
            }, HostLog().Where(l => !l.StartsWith("NotifyMaintenanceAlertsChanged")));
        }

        [Fact]
        public void OnlineBackupAlertFollowsTheBackupState()
        {
            DashboardModel model = DashboardModel.GetDashboardModel();
            // Each case holds IDPEnabled, the backup state and the expected "ProblemText|Action"
            // of the alerts joined together. An empty string means no alert, as with IDP off even
            // for a failed backup, or with a healthy backup.
            var cases = new[]
            {
                Tuple.Create("0", BackupState.BUS_IDP_Failed, ""),
                Tuple.Create("1", BackupState.BUS_IDP_OK, ""),
                Tuple.Create("1", BackupState.BUS_IDP_Failed_Retrying, "Your online backup failed and will be tried again.|qbw:olbu_open"),
                Tuple.Create("1", BackupState.BUS_IDP_TokensExpired, "Sign in again to keep backing up online.|qbw:olbu_login"),
                Tuple.Create("1", BackupState.BUS_IDP_SubExpired_30Days, "Your online backup subscription has expired.|http://backup.example/renew"),
            };
            foreach (var c in cases)
            {
                Environment.SetEnvironmentVariable("QBHOST_IDPEnabled", c.Item1);
                Environment.SetEnvironmentVariable("QBHOST_BackupState", ((int)c.Item2).ToString());
                // An empty ID list leaves only the backup alert, whose presence depends solely on
                // the two variables.
                model.RefreshAlertListBeforeDisplaying(new List<string>());
                Assert.Equal(c.Item3, string.Join("", model.TotalAlertsCollection.Select(a => a.ProblemText + "|" + a.Action)));
            }
            // Only the backup state is cleared here; IDPEnabled is cleared by the next
            // constructor.
            Environment.SetEnvironmentVariable("QBHOST_BackupState", null);
        }
    }
}
