/*
 * Hosts the dashboard and gives the view model add and delete handlers that queue the model's
 * collection changes onto this control's dispatcher thread. The view model, set as DataContext,
 * forwards the model's requests here.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using QBProActiveView.DashBoard.ViewModel;
using QBProActiveView.AlertTemplates;

namespace QBProActiveView.Dashboard.View
{
    /// <summary>
    /// Interaction logic for DashboardUserControl.xaml
    /// </summary>
    public partial class DashboardUserControl : UserControl
    {
        private DashboardViewModel _dashboardViewModel;
        public DashboardViewModel DashboardViewModel
        {
            get { return _dashboardViewModel; }
            set { _dashboardViewModel = value; }
        }

        public DashboardUserControl(DashboardViewModel inDashboardViewModel)
        {
            InitializeComponent();
            _dashboardViewModel = inDashboardViewModel;
             // Until these are set, the view model drops the model's add and delete requests.
             _dashboardViewModel.addNewAlertsAndRefreshUIDelegate = this.AddNewAlertsAndRefreshUI;
             _dashboardViewModel.deleteAlertsAndRefreshUIDelegate = this.DeleteAlertsAndRefreshUI;
             DataContext = DashboardViewModel;
        }

        public void AddNewAlertsAndRefreshUI(Action<AlertTemplateItem> addAlertIntoCollection, Collection<AlertTemplateItem> newAlerts)
        {
            // BeginInvoke queues the work and returns at once, so the alerts are added later on
            // the UI thread, in collection order; the collection is enumerated only when the
            // queued work runs.
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var newAlert in newAlerts)
                    {
                        addAlertIntoCollection(newAlert);
                    }
                }));
        }

        public void DeleteAlertsAndRefreshUI(Action<AlertTemplateItem> deleteAlertFromCollection, Collection<AlertTemplateItem> deletedAlerts)
        {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var deletedAlert in deletedAlerts)
                    {
                        deleteAlertFromCollection(deletedAlert);
                    }
                }));
        }
    }
}
