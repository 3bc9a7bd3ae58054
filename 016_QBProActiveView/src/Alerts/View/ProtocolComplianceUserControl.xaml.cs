/*
 * Shows the protocol compliance view, built the same way: the XAML layout is built first, then the
 * given ComplianceAlertsViewModel becomes the DataContext for its bindings.
 */
using QBProActiveView.Alerts.ViewModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace QBProActiveView.Alerts.View
{
	/// <summary>
	/// Interaction logic for ProtocolComplianceUserControl.xaml
	/// </summary>
	public partial class ProtocolComplianceUserControl : UserControl
    {
        private ComplianceAlertsViewModel _alertsViewModel;
        public ComplianceAlertsViewModel AlertsViewModel
        {
            get { return _alertsViewModel; }
            // Changing this later does not update DataContext, which stays on the constructor's
            // view model.
            set { _alertsViewModel = value; }
        }

        public ProtocolComplianceUserControl(ComplianceAlertsViewModel inAlertsViewModel)
        {
            InitializeComponent();
            _alertsViewModel = inAlertsViewModel;
            this.DataContext = AlertsViewModel;
        }

        
	}
}
