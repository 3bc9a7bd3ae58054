/*
 * Sorts alerts for the dashboard into urgent and important groups, plus a combined list, from a
 * list of alert IDs. AlertReaderFactory.AssignAlertItem turns each ID into an AlertTemplateItem,
 * and that item's Type decides the group. The same item object goes into its group and into the
 * total list, so a change to an item shows in both.
 */
using System.Collections.ObjectModel;
using ManagedCommon.BusienssObjects;
using System.Collections.Generic;
using ManagedCommon.Utils.Tracing;
using System;
using QBProActiveView.AlertTemplates;


namespace QBProActiveView.DashBoard.Model
{
    public class DashboardModel : BusinessBase
    {
        /// <summary>
        /// Each collection property's setter raises a change notification, but the constructor
        /// fills the fields directly without one.
        /// </summary>
        ObservableCollection<AlertTemplateItem> _urgentAlertsCollection;
        public ObservableCollection<AlertTemplateItem> ImportantAlertsCollection
        {
            get { return _importantAlertsCollection; }
            set
            {
                _importantAlertsCollection = value;
                NotifyPropertyChanged("ImportantAlertsCollection");
            }
        }

        public ObservableCollection<AlertTemplateItem> UrgentAlertsCollection
        {
            get { return _urgentAlertsCollection; }
            set
            {
                _urgentAlertsCollection = value;
                NotifyPropertyChanged("UrgentAlertsCollection");
            }
        }
        ObservableCollection<AlertTemplateItem> _importantAlertsCollection;

        ObservableCollection<AlertTemplateItem> _totalAlertsCollection;
        public ObservableCollection<AlertTemplateItem> TotalAlertsCollection
        {
            get { return _totalAlertsCollection; }
            set
            {
                _totalAlertsCollection = value;
                NotifyPropertyChanged("TotalAlertsCollection");
            }
        }

        public DashboardModel(List<string> alertIDList)
        {
            _urgentAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            _importantAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            _totalAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            AlertTemplateItem _tempAlert;
            foreach (string alert in alertIDList)
            {
                //Assign the alert to the appropriate collection based on the alert types
                try
                {
                    _tempAlert = new AlertTemplateItem();
                    AlertReaderFactory.AssignAlertItem(alert, _tempAlert);
                    // Only a Type equal to Critical, ignoring case, counts as urgent; anything
                    // else goes to important, including the null Type of an ID with no matching
                    // entry. Example with the default IDs qb_memory_usage, qb_recommended_memory
                    // and low_install_disk_space: multi-user mode gives three urgent and none
                    // important, single-user mode gives two urgent and one important, and the
                    // total holds three either way.
                    if (string.Equals(_tempAlert.Type, @"Critical", StringComparison.OrdinalIgnoreCase))
                    {
                        _urgentAlertsCollection.Add(_tempAlert);
                    }
                    else
                    {
                        _importantAlertsCollection.Add(_tempAlert);
                    }
                     _totalAlertsCollection.Add(_tempAlert);
                }
                catch (Exception e)
                {
                    // A failing ID is logged with its stack trace and skipped, and the remaining
                    // IDs still load.
                    TraceMessage.Error("DashboardModel Error: " + e.StackTrace);
                }
            }

        }
    }
}
