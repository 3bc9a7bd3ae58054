/*
 * Turns the shared dashboard model into the labels, header styling and commands the dashboard view
 * binds to. The constructor points the model's count command at the label computation and the
 * model's UI delegates at this class. This class forwards those requests to delegates the user
 * control sets, so an add or removal travels from model to view model, control and dispatcher,
 * then back into the model. The dismiss, action and link commands take the clicked alert item.
 * Actions and links run either as a product command or in the product browser.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;
using ManagedCommon.Commands;
using ManagedCommon.BusienssObjects;
using System.Text;
using QBProActiveView.AlertsEngine;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.AlertTemplates;
using QBProActiveView.DashBoard.Model;
using System.Windows;

namespace QBProActiveView.DashBoard.ViewModel
{
    public class DashboardViewModel : BusinessBase
    {
        /// <summary>
        /// Raised after a dismissed alert has left the model, carrying the alert's ID.
        /// </summary>
        public event EventHandler<EventArgsString<string>> DismissAlertClicked;

        public delegate void AddNewAlertsAndRefreshUIDelegate(Action<AlertTemplateItem> addAlertIntoCollection, Collection<AlertTemplateItem> newAlerts);
        public AddNewAlertsAndRefreshUIDelegate addNewAlertsAndRefreshUIDelegate;

        public delegate void DeleteAlertsAndRefreshUIDelegate(Action<AlertTemplateItem> deleteAlertFromCollection, Collection<AlertTemplateItem> deletedAlerts);
        public DeleteAlertsAndRefreshUIDelegate deleteAlertsAndRefreshUIDelegate;

        private DashboardModel _dashboardModel;
        private string _urgentAlertsCount = string.Empty;
        private string _totalAlertsCount = string.Empty;

        //text to add
        private string _urgentAlertStr = " Important Alert";
        /// <summary>
        /// Both suffixes follow a count; the urgent one gets a trailing "s" when its count is above
        /// one.
        /// </summary>
        private string _totalAlertStr = " Total Alerts";
        //color to apply on dashboard button appearance, in action
        private Brush _totalAlertsHeaderColor = Brushes.Black;
        /// <summary>
        /// These defaults match what UpdateNumbers sets when there are no alerts.
        /// </summary>
        private FontWeight _totalAlertsHeaderFontWeight = FontWeights.Normal;

        /// <summary>
        /// One proxy is shared by all instances and used for every command and browser launch.
        /// </summary>
        static ProxyToQb proxyToQb = new ProxyToQb();


        public DashboardModel DashboardModel
        {
            get { return _dashboardModel;}
            set { _dashboardModel = value; }
        }

        public string UrgentAlertsCount
        {
            get { return _urgentAlertsCount; }
            set
            {
                _urgentAlertsCount = value;
                NotifyPropertyChanged("UrgentAlertsCount");
            }
        }

        public string TotalAlertsCount
        {
            get { return _totalAlertsCount; }
            set
            {
                _totalAlertsCount = value;
                NotifyPropertyChanged("TotalAlertsCount");
            }
        }

        public Brush TotalAlertsHeaderColor
        {
            get { return _totalAlertsHeaderColor; }
            set
            {
                _totalAlertsHeaderColor = value;
                NotifyPropertyChanged("TotalAlertsHeaderColor");
            }
        }

        public FontWeight TotalAlertsHeaderFontWeight
        {
            get { return _totalAlertsHeaderFontWeight; }
            set
            {
                _totalAlertsHeaderFontWeight = value;
                NotifyPropertyChanged("TotalAlertsHeaderFontWeight");
            }
        }
        
        public ICommand DismissAlertCommand
        {
            get { return _dismissAlertCommand; }
            set { _dismissAlertCommand = value; }
        }

        public ICommand DoAlertActionCommand
        {
            get { return _doAlertActionCommand; }
            set { _doAlertActionCommand = value; }
        }

        public ICommand DoOpenAddContentLinkCommand
        {
            get { return _doOpenAddContentLinkCommand; }
            set { _doOpenAddContentLinkCommand = value; }
        }

        private ICommand _dismissAlertCommand;
        private ICommand _doAlertActionCommand;
        private ICommand _doOpenAddContentLinkCommand;

        public DashboardViewModel(DashboardModel dashboardModel)
        {
            _dashboardModel = dashboardModel;
            _dismissAlertCommand = new DelegateCommand<object>(DismissAlert);
            _doAlertActionCommand = new DelegateCommand<object>(DoAlertAction);
            _doOpenAddContentLinkCommand = new DelegateCommand<object>(DoOpenAddContentLink);
            // From here on, each count change in the model recomputes the labels through
            // UpdateNumbers.
            _dashboardModel.UpdateAlertsCountCommand = new DelegateCommand<object>(UpdateNumbers);

            _dashboardModel.addNewAlertsAndRefreshUIDelegate = this.AddNewAlertsAndRefreshUI;
            _dashboardModel.deleteAlertsAndRefreshUIDelegate = this.DeleteAlertsAndRefreshUI;
            // Builds the initial labels from whatever the model already holds.
            UpdateNumbers(null);
        }

        /// <summary>
        /// The header text comes from the three collection counts; the separate urgent label is
        /// filled only when both kinds of alert exist.
        /// </summary>
        public void UpdateNumbers(object parameter)
        {
            // No alerts: the header reads "There are no alerts" in black at normal weight, and the
            // urgent label is empty.
            if (_dashboardModel.TotalAlertsCollection.Count <= 0)
            {
                TotalAlertsCount = "There are no alerts";
                TotalAlertsHeaderColor = Brushes.Black;
                TotalAlertsHeaderFontWeight = FontWeights.Normal;
                UrgentAlertsCount = string.Empty;
            }
            else if (_dashboardModel.UrgentAlertsCollection.Count <= 0 && _dashboardModel.ImportantAlertsCollection.Count > 0)
            {
                // Only important alerts: one gives "1 Alert", three give "3 Total Alerts".
                if (_dashboardModel.ImportantAlertsCollection.Count == 1)
                {
                    TotalAlertsCount = "1 Alert";
                    UrgentAlertsCount = string.Empty;
                    TotalAlertsHeaderColor = Brushes.Black;
                }
                else if (_dashboardModel.ImportantAlertsCollection.Count > 1)
                {
                    int numberOfAlerts = _dashboardModel.ImportantAlertsCollection.Count;
                    StringBuilder stringBuilder = new StringBuilder(numberOfAlerts.ToString());
                    stringBuilder.Append(_totalAlertStr);
                    TotalAlertsCount = stringBuilder.ToString();
                    UrgentAlertsCount = string.Empty;
                    TotalAlertsHeaderColor = Brushes.Black;
                }
            }
            else if (_dashboardModel.ImportantAlertsCollection.Count <= 0)
            {
                // Reached when the important list is empty but the total is not; under the model's
                // add path those alerts are urgent. Example: two give "2 Important Alerts" in bold
                // red-orange.
                int numberOfAlerts = _dashboardModel.UrgentAlertsCollection.Count;
                StringBuilder stringBuilder = new StringBuilder(numberOfAlerts.ToString());
                stringBuilder.Append(_urgentAlertStr);
                if(_dashboardModel.UrgentAlertsCollection.Count > 1)
                {
                    stringBuilder.Append("s");
                }
                TotalAlertsCount = stringBuilder.ToString();
                TotalAlertsHeaderColor = new SolidColorBrush(Color.FromArgb(255, 220, 60, 30));
                TotalAlertsHeaderFontWeight = FontWeights.Bold;
                UrgentAlertsCount = string.Empty;
            }
            else
            {
                // Both kinds present, e.g. 3 total with 1 urgent gives "3 Total Alerts" and "|
                // 1 Important Alert"; this branch sets no header color or weight.
                int numberOfAlerts = _dashboardModel.TotalAlertsCollection.Count;
                StringBuilder stringBuilder = new StringBuilder(numberOfAlerts.ToString());
                stringBuilder.Append(_totalAlertStr);
                TotalAlertsCount = stringBuilder.ToString();
                stringBuilder = new StringBuilder("|    ");
                stringBuilder.Append(_dashboardModel.UrgentAlertsCollection.Count.ToString());
                stringBuilder.Append(_urgentAlertStr);
                if (_dashboardModel.UrgentAlertsCollection.Count > 1)
                {
                    stringBuilder.Append("s");
                }
                UrgentAlertsCount = stringBuilder.ToString();
            }        
        }

        public void DismissAlert(object parameter)
        {
            // A null or non-alert parameter is ignored.
            AlertTemplateItem doObject = parameter as AlertTemplateItem;
            if (doObject == null)
            {
                return;
            }
            // The tracking name is the alert ID plus a suffix, e.g.
            // "qb_sync_status_dashboard_dismiss".
            StringBuilder trackName = new StringBuilder(doObject.ID);
            trackName.Append("_dashboard_dismiss");
            FEATURESBRIDGE.LogQbProActive_TrackEvent(trackName.ToString());

            // Removed directly on the calling thread, before the event fires, so handlers see the
            // model without this alert.
            _dashboardModel.RemoveAlertFromMaintenanceCenterAndNotifyListeners(doObject);

            if (DismissAlertClicked != null)
            {
                DismissAlertClicked(this, new EventArgsString<string>(doObject.ID));
            }
        }

        private void DoAlertAction(object parameter)
        {
            AlertTemplateItem doObject = parameter as AlertTemplateItem;
            if (doObject == null)
            {
                return;
            }
            StringBuilder trackName = new StringBuilder(doObject.ID);
            trackName.Append("_dashboard_action");
            FEATURESBRIDGE.LogQbProActive_TrackEvent(trackName.ToString());

            // Runs the alert's Action string; a null Action is ignored.
            ExecuteQbCommand(doObject.Action);
        }
         
        private void DoOpenAddContentLink(object parameter)
        {
            AlertTemplateItem doObject = parameter as AlertTemplateItem;
            if (doObject == null)
            {
                return;
            }
            // Unlike the dismiss and action commands, this logs no tracking event.
            ExecuteQbCommand(doObject.AdditionalContentLink);
        }

        /// <summary>
        /// Any action containing "qbw:" is run as a command in the product. Everything else opens
        /// in its browser. A null action, as from an alert with no Action or no link, is ignored.
        /// </summary>
        internal static void ExecuteQbCommand(string action)
        {
            if (action == null)
            {
                return;
            }
            // Contains is an ordinal, case-sensitive search anywhere in the string, so an action
            // holding "QBW:" opens in the browser, while a link with "qbw:" in its middle runs as
            // a command.
            if (action.Contains("qbw:"))
            {
                proxyToQb.ExecQBCommand(action);
            }
            else
            {
                proxyToQb.LaunchQBBrowser(action);
            }
        }

        public void AddNewAlertsAndRefreshUI(Action<AlertTemplateItem> addAlertIntoCollection, Collection<AlertTemplateItem> newAlerts)
        {
            // If the user control has not set its delegate yet, the request is dropped and the
            // model's collections stay unchanged.
            if (addNewAlertsAndRefreshUIDelegate != null)
            {
                addNewAlertsAndRefreshUIDelegate.Invoke(addAlertIntoCollection, newAlerts);
            }
        }

        public void DeleteAlertsAndRefreshUI(Action<AlertTemplateItem> deleteAlertFromCollection, Collection<AlertTemplateItem> deletedAlerts)
        {
            // The same applies to removals: with no delegate set, the alert stays in the model.
            if (deleteAlertsAndRefreshUIDelegate != null)
            {
                deleteAlertsAndRefreshUIDelegate.Invoke(deleteAlertFromCollection, deletedAlerts);
            }
        }
    }
}
