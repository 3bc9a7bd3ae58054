/*
 * Creates the view model for the requested alert control, from alert IDs or from pairs of ID and
 * error categories. A construction error is logged and leaves that view model's field null. Each
 * instance fills at most one field, so the other getters return null and callers must check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.Alerts.Model;
using QBProActiveView.Alerts.ViewModel;
using QBProActiveView.DashBoard.Model;
using QBProActiveView.DashBoard.ViewModel;

namespace QBProActiveView.AlertsEngine {
    public enum AlertsControl {
        DashboardControl,
        AlertBarControl,
        ComplianceAlertBarControl
    }

    public class AlertsGenerator {
        public static bool IsMultiUserMode { get; set; }

        private DashboardViewModel _dashboardViewModel;
        private AlertsViewModel _alertsViewModel;
        private ComplianceAlertsViewModel _complianceAlertsViewModel;

        public AlertsGenerator(AlertsControl controlType, List<string> alertIDList) {
            // Only DashboardControl takes this path; AlertBarControl and ComplianceAlertBarControl
            // both fall through to an AlertsViewModel built from plain IDs.
            if (controlType == AlertsControl.DashboardControl) {
                try {
                    //clean up any expired alerts for Admin Features Only
                    DashboardModel.GetDashboardModel().RefreshAlertListBeforeDisplaying(alertIDList);
                    _dashboardViewModel = new DashboardViewModel(DashboardModel.GetDashboardModel());
                } catch(Exception exception) {
                    TraceMessage.Error("Error creating DashboardViewModel: " + exception.StackTrace);
                }

                return;
            }

            try {
                _alertsViewModel = new AlertsViewModel(new AlertsModel(alertIDList));
            } catch(Exception exception) {
                TraceMessage.Error("Error creating AlertsViewModel: " + exception.StackTrace);
            }
        }

        public AlertsGenerator(List<Tuple<string, List<ProtocolEnforcementErrorCategory>>> alertIDList) {
            try {
                // Builds the compliance view model over a ComplianceAlertsModel; the error message
                // logged on failure matches the one in the other constructor.
                _complianceAlertsViewModel = new ComplianceAlertsViewModel(new ComplianceAlertsModel(alertIDList));
            } catch(Exception exception) {
                TraceMessage.Error("Error creating AlertsViewModel: " + exception.StackTrace);
            }

            return;
        }
        
        // getters
        public DashboardViewModel GetDashboardViewModel() {
            return _dashboardViewModel;
        }
        public AlertsViewModel GetAlertsViewModel() {
            return _alertsViewModel;
        }
        public ComplianceAlertsViewModel GetComplianceAlertsViewModel() {
            return _complianceAlertsViewModel;
        }
    }
}
