/*
 * Five commands exercise the maintenance alerts without the WPF generator. They read the alert
 * configuration; build the alert bar's view model from a list of IDs and replay clicks on it;
 * build the dashboard model and dismiss alerts from it; build a compliance alert from error
 * categories parsed from the arguments; and set the online backup state through environment
 * variables before refreshing the dashboard. ActiveAlertsModel and DashboardModel are obtained
 * from static getters, so any state they hold can carry over between calls in one process.
 * PrintDashboard and PrintAlert give every alert list the same one-line format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBProActiveView.Alerts.Model;
using QBProActiveView.Alerts.ViewModel;
using QBProActiveView.AlertTemplates;
using QBProActiveView.DashBoard.Model;

namespace Host.Commands
{
    /// <summary>
    /// Maintenance alerts. The host names the alert configuration (setting AlertConfigPath) and the online backup's
    /// state; commands and notifications the alerts send it are recorded in the host stand-in's log. AlertsGenerator
    /// and DashboardViewModel hold WPF types that Mono lacks, so these commands build what AlertsGenerator builds.
    /// </summary>
    internal static class QBProActiveViewCommands
    {
        [HostCommand("alert-config", "alert-config", "016 alert configuration: the reader used and the alert templates read")]
        private static int AlertConfig(string[] args)
        {
            // The factory chooses the reader, and its type name is printed so the configuration
            // source in use can be seen.
            IAlertReader reader = AlertReaderFactory.GetAlertReader();
            Console.WriteLine("reader: " + reader.GetType().Name);
            // Alerts are printed in the order the configuration returns them.
            foreach (QBProactiveAlert alert in reader.GetProActiveConfiguration().QBProactiveAlerts)
            {
                Console.WriteLine("{0} [{1}] {2}", alert.ID, alert.Type, alert.Header);
            }
            return 0;
        }

        [HostCommand("alert-bar", "alert-bar <id>[,<id>...] [action|link|ignore|remind|dismiss <id>]...", "016 alert bar: the alert items, then the user's clicks")]
        private static int AlertBar(string[] args)
        {
            // IDs are split on commas with no trimming, so "a, b" yields "a" and " b" with a
            // leading space, which then will not match an ID "b".
            List<string> alertIDs = args[0].Split(',').ToList();
            // The host starts the alerts with the list of active ones.
            ActiveAlertsModel activeAlerts = ActiveAlertsModel.GetActiveAlertsModel();
            activeAlerts.RefreshAlertsListAfterQbProactiveStart(alertIDs);
            // The three event handlers are attached before any click is replayed, so event lines
            // appear interleaved with the click lines that caused them.
            AlertsViewModel viewModel = new AlertsViewModel(new AlertsModel(alertIDs));
            viewModel.DismissAlertClicked += (s, e) => Console.WriteLine("event DismissAlertClicked " + e.Value);
            viewModel.IgnoreAlertClicked += (s, e) => Console.WriteLine("event IgnoreAlertClicked " + e.Value);
            viewModel.RemindAlertLaterClicked += (s, e) => Console.WriteLine("event RemindAlertLaterClicked " + e.Value);
            // Only the urgent collection is printed and can be clicked; alerts in other
            // collections are not listed here.
            foreach (AlertTemplateItem item in viewModel.AlertsModel.UrgentAlertsCollection)
            {
                PrintAlert(item);
            }
            // Clicks are read as pairs after the ID list. For the arguments {a,b action a dismiss
            // b}, i=1 handles "action a" and i=3 handles "dismiss b". A trailing word with no ID
            // is ignored, because i+1 must still be in range.
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                // First throws InvalidOperationException when the ID is not among the urgent
                // alerts, which ends the command.
                AlertTemplateItem item = viewModel.AlertsModel.UrgentAlertsCollection.First(a => a.ID == args[i + 1]);
                Console.WriteLine("click " + args[i] + " " + item.ID);
                switch (args[i])
                {
                    case "action": viewModel.DoAlertActionCommand.Execute(item); break;
                    case "link": viewModel.DoOpenAddContentLinkCommand.Execute(item); break;
                    case "ignore": viewModel.IgnoreAlertCommand.Execute(item); break;
                    case "remind": viewModel.RemindAlertLaterCommand.Execute(item); break;
                    // Dismiss calls the view model's method directly, while the other clicks go
                    // through its commands.
                    case "dismiss": viewModel.DismissAlert(item); break;
                    // An unknown click word throws, so the final counts are never printed.
                    default: throw new ArgumentException("unknown click: " + args[i]);
                }
            }
            // The counts come from the shared active-alerts model after every click, so they
            // include the clicks' effects.
            Console.WriteLine("active alerts: {0}, critical: {1}", activeAlerts.TotalAlertsCollection.Count, activeAlerts.CriticalAlertsCollection.Count);
            return 0;
        }

        [HostCommand("alert-dashboard", "alert-dashboard <id>[,<id>...] [dismiss <id>]...", "016 maintenance dashboard: counts and alerts, dismiss")]
        private static int AlertDashboard(string[] args)
        {
            DashboardModel model = DashboardModel.GetDashboardModel();
            // The ID list is split on commas as in alert-bar, and the model is refreshed with it
            // before the first print.
            model.RefreshAlertListBeforeDisplaying(args[0].Split(',').ToList());
            PrintDashboard(model);
            // Later arguments are read in pairs, but the first word of each pair is never checked:
            // {ids, x, A1} dismisses A1 just as {ids, dismiss, A1} does.
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                // What DashboardViewModel.DismissAlert does once it has logged the click.
                Console.WriteLine("dismiss " + args[i + 1]);
                // First throws when the ID is not in TotalAlertsCollection. The dashboard is
                // printed again after every removal.
                model.RemoveAlertFromMaintenanceCenterAndNotifyListeners(model.TotalAlertsCollection.First(a => a.ID == args[i + 1]));
                PrintDashboard(model);
            }
            return 0;
        }

        [HostCommand("alert-compliance", "alert-compliance <id> <category>=<error>[;<error>...]...", "016 protocol-compliance alert for the given error categories")]
        private static int AlertCompliance(string[] args)
        {
            // Each argument after the ID is split on '=', then its error part on ';':
            // "Bank=Late;Missing" gives category Bank with errors Late and Missing. An argument
            // without '=' throws IndexOutOfRangeException, and text after a second '=' is dropped.
            List<ProtocolEnforcementErrorCategory> categories = args.Skip(1).Select(arg => new ProtocolEnforcementErrorCategory
            {
                Category = arg.Split('=')[0],
                Errors = arg.Split('=')[1].Split(';').Select(e => new ProtocolEnforcementError { Header = e }).ToList()
            }).ToList();
            // The model takes a list of (ID, categories) pairs, and here that list has exactly one
            // entry.
            var alertIDs = new List<Tuple<string, List<ProtocolEnforcementErrorCategory>>> { Tuple.Create(args[0], categories) };
            ComplianceAlertsViewModel viewModel = new ComplianceAlertsViewModel(new ComplianceAlertsModel(alertIDs));
            foreach (ComplianceAlertTemplateItem item in viewModel.AlertsModel.UrgentAlertsCollection)
            {
                PrintAlert(item);
                foreach (ProtocolEnforcementErrorCategory category in item.ErrorsList)
                {
                    Console.WriteLine("  {0}: {1}", category.Category, string.Join("; ", category.Errors.Select(e => e.Header)));
                }
            }
            return 0;
        }

        [HostCommand("alert-backup", "alert-backup <BackupState name or number>", "016 online-backup alert for a backup state (online backup on)")]
        private static int AlertBackup(string[] args)
        {
            // The host's online backup: on, in the state given.
            Environment.SetEnvironmentVariable("QBHOST_IDPEnabled", "1");
            // Enum.Parse is case-sensitive here and accepts either a member name or a number given
            // as text. The variable always receives the number, so a member whose value is 3 is
            // stored as "3".
            Environment.SetEnvironmentVariable("QBHOST_BackupState", ((int)Enum.Parse(typeof(BackupState), args[0])).ToString());
            Console.WriteLine("online backup error: " + IDPAlertConfigReader.GetOnlineBackupError());
            DashboardModel model = DashboardModel.GetDashboardModel();
            // No alert IDs are passed; both environment values above are already set when this
            // refresh runs.
            model.RefreshAlertListBeforeDisplaying(new List<string>());
            PrintDashboard(model);
            return 0;
        }

        private static void PrintDashboard(DashboardModel model)
        {
            // The three counts are printed first, followed by every alert in the total collection.
            Console.WriteLine("total: {0}, urgent: {1}, important: {2}", model.TotalAlertsCollection.Count, model.UrgentAlertsCollection.Count, model.ImportantAlertsCollection.Count);
            foreach (AlertTemplateItem item in model.TotalAlertsCollection)
            {
                PrintAlert(item);
            }
        }

        private static void PrintAlert(AlertTemplateItem item)
        {
            // The output format is ID, type in brackets, problem, solution and button text, then
            // the action after an arrow.
            Console.WriteLine("{0} [{1}] {2} | {3} | {4} -> {5}", item.ID, item.Type, item.ProblemText, item.SolutionText, item.ButtonText, item.Action);
        }
    }
}
