/*
 * Hosts the alert list view and binds it to the supplied AlertsViewModel by making that view model
 * its DataContext.
 */
using System.Windows.Controls;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.Alerts.ViewModel;


namespace QBProActiveView.Alerts.View
{	
	public partial class AlertsUserControl : UserControl
	{
        private AlertsViewModel _alertsViewModel;

        public AlertsViewModel AlertsViewModel
        {
            get { return _alertsViewModel; }
            // Assigning here does not update DataContext, so the bindings keep the view model
            // passed to the constructor.
            set { _alertsViewModel = value; }
        }

        public AlertsUserControl(AlertsViewModel inAlertsViewModel)
        {
            InitializeComponent();
            _alertsViewModel = inAlertsViewModel;
            this.DataContext = AlertsViewModel;
        }		
	}
}
