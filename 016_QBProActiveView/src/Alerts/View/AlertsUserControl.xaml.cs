/*
 * Shows the alerts view: the constructor builds the XAML layout, then stores the given
 * AlertsViewModel and makes it the DataContext, so the markup's bindings and commands resolve
 * against it.
 */
using Microsoft.Win32;
using ProActiveAlertsEngine.Serializer;
using QBProActiveView.Alerts.ViewModel;
using QBProActiveView.AlertsEngine;
using QBProActiveView.AlertTemplates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace QBProActiveView.Alerts.View
{
    /// <summary>
    /// Interaction logic for AlertsUserControl.xaml
    /// </summary>
    public partial class AlertsUserControl : UserControl
    {
        private AlertsViewModel _alertsViewModel;
        public AlertsViewModel AlertsViewModel
        {
            get { return _alertsViewModel; }
            // Replaces only the field; DataContext keeps the instance set in the constructor.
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
