/*
 * Keeps the dashboard's alert lists in one shared instance: every alert goes into the total
 * collection and, by its Type, into either the urgent or the important collection. A full refresh
 * clears all three lists and rebuilds them from a list of alert IDs, each filled in by the alert
 * reader factory. Conflict-resolution additions and removals are handed to the UI delegates, which
 * run the supplied callback. After each change the count command runs, and the product is told the
 * total count and whether any urgent alert exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.AlertsEngine;
using QBProActiveView.AlertTemplates;

namespace QBProActiveView.DashBoard.Model
{
    public class DashboardModel : BusinessBase
    {
        /// <summary>
        /// The receiver gets the add callback and the alerts, and decides when and on which thread
        /// the callback runs for each alert.
        /// </summary>
        public delegate void AddNewAlertsAndRefreshUIDelegate(Action<AlertTemplateItem> addAlertIntoCollection, Collection<AlertTemplateItem> newAlerts);
        public AddNewAlertsAndRefreshUIDelegate addNewAlertsAndRefreshUIDelegate;

        public delegate void DeleteAlertsAndRefreshUIDelegate(Action<AlertTemplateItem> deleteAlertFromCollection, Collection<AlertTemplateItem> deletedAlerts);
        public DeleteAlertsAndRefreshUIDelegate deleteAlertsAndRefreshUIDelegate;

        /// <summary>
        /// Executed after adds and removals so the view model can recompute its count labels; the
        /// view model's constructor sets it.
        /// </summary>
        public ICommand UpdateAlertsCountCommand { get; set; }

        private DashboardModel()
        {
            _urgentAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            _importantAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            _totalAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            _conflictToolText = string.Empty;
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same instance afterward; if
        /// construction throws, null is returned and the next call tries again.
        /// </summary>
        public static DashboardModel GetDashboardModel()
        {
            if (_dashboardModel == null)
            {
                try
                {
                    _dashboardModel = new DashboardModel();
                }
                catch (Exception)
                {
                    _dashboardModel = null;
                }
            }
            return _dashboardModel;
        }

        public string ConflictToolText
        {
            get { return _conflictToolText; }
            set
            {
                _conflictToolText = value;
                NotifyPropertyChanged("ConflictToolText");
            }
        }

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

        public ObservableCollection<AlertTemplateItem> TotalAlertsCollection
        {
            get { return _totalAlertsCollection; }
            set
            {
                _totalAlertsCollection = value;
                NotifyPropertyChanged("TotalAlertsCollection");
            }
        }

        private ObservableCollection<AlertTemplateItem> _urgentAlertsCollection;
        private ObservableCollection<AlertTemplateItem> _importantAlertsCollection;
        private string _conflictToolText;
        private ObservableCollection<AlertTemplateItem> _totalAlertsCollection;
        private static DashboardModel _dashboardModel;
        private string _lastSyncStartTimeStamp;

        public string LastSyncStartTimeStamp
        {
            get { return _lastSyncStartTimeStamp; }
            set { _lastSyncStartTimeStamp = value; }
        }

        /// <summary>
        /// Mutates the caller's list: with a non-empty backup error the backup alert ID is appended
        /// even if already present, and the ID check on add then drops the duplicate.
        /// </summary>
        public void RefreshAlertListBeforeDisplaying(List<string> alertIDList)
        {
            string onlineBackupError = GetOnlineBackupError();
            if (!(string.IsNullOrEmpty(onlineBackupError)))
            {
                alertIDList.Add(AlertIDs.kstrQBIDPAlert);
            }

            // Clearing first makes this a full rebuild; the clear restores the conflict alert when
            // its text is set.
            ClearAlertsList();
            AddAlertsFromList(alertIDList);

            // Counts are recomputed and reported once, after the whole list is loaded, not once
            // per alert.
            LaunchUpdateAlertsCountCommand();
            FEATURESBRIDGE.NotifyMaintenanceAlertsChanged(_totalAlertsCollection.Count, (_urgentAlertsCollection.Count > 0));
        }

        /// <summary>
        /// An ID whose lookup or fill throws is logged with its stack trace and skipped, so the
        /// remaining IDs still load.
        /// </summary>
        private void AddAlertsFromList(List<string> alertIDList)
        {
            foreach (string alertID in alertIDList)
            {
                try
                {
                    AlertTemplateItem newItemForThisAlertID = new AlertTemplateItem();
                    AlertReaderFactory.AssignAlertItem(alertID, newItemForThisAlertID);
                    AddNewAlertIntoMaintenanceCenter(newItemForThisAlertID);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("DashboardModel Error: " + ex.StackTrace);
                }
            }
        }

        public string GetOnlineBackupError()
        {
            return IDPAlertConfigReader.GetOnlineBackupError();
        }

        /// <summary>
        /// Only the tool text decides the outcome: null or empty removes the conflict alert,
        /// anything else adds it. The field is written directly, so no ConflictToolText
        /// notification is raised, and it is stored before the branch so later clears see it.
        /// </summary>
        public void SetConflictResolutionToolInfo(string conflictMessage, string conflictToolUrl, string conflictToolText, int linkAction, int showTabIcon)
        {
            _conflictToolText = conflictToolText;
            if (string.IsNullOrEmpty(conflictToolText))
            {
                RemoveAlertWithThisID(AlertIDs.kstrQBConflictResolution);
                return;
            }

            AddConflictResolutionAlert();
        }

        private void AddConflictResolutionAlert()
        {
            // Without a UI delegate nothing is added now, though the stored text makes the next
            // full refresh add it.
            if (addNewAlertsAndRefreshUIDelegate != null)
            {
                AlertTemplateItem newConflictAlert = new AlertTemplateItem();
                AlertReaderFactory.AssignAlertItem(AlertIDs.kstrQBConflictResolution, newConflictAlert);
                Collection<AlertTemplateItem> newAlerts = new Collection<AlertTemplateItem> { newConflictAlert };
                // The add-and-notify method is passed as the callback, so the collection change,
                // count update and product notification all happen wherever the delegate runs it.
                addNewAlertsAndRefreshUIDelegate.Invoke(this.AddNewAlertIntoMaintenanceCenterAndNotifyListeners, newAlerts);
            }
        }

        private void AddNewAlertIntoMaintenanceCenterAndNotifyListeners(AlertTemplateItem inNewAlert)
        {
            AddNewAlertIntoMaintenanceCenter(inNewAlert);
            LaunchUpdateAlertsCountCommand();
            FEATURESBRIDGE.NotifyMaintenanceAlertsChanged(_totalAlertsCollection.Count, (_urgentAlertsCollection.Count > 0));
        }

        private void AddNewAlertIntoMaintenanceCenter(AlertTemplateItem inNewAlert)
        {
            // Each ID appears at most once in the total list. Type "Critical" in any letter case
            // goes to urgent; any other Type, null included, goes to important. Example: Type
            // "critical" lands in urgent and total.
            if (_totalAlertsCollection.Where(i => i.ID == inNewAlert.ID).Count() <= 0)
            {
                if (string.Equals(inNewAlert.Type, "Critical", StringComparison.OrdinalIgnoreCase))
                {
                    _urgentAlertsCollection.Add(inNewAlert);
                }
                else
                {
                    _importantAlertsCollection.Add(inNewAlert);
                }
                _totalAlertsCollection.Add(inNewAlert);
            }
        }

        private void RemoveAlertWithThisID(string alertID)
        {
            if (deleteAlertsAndRefreshUIDelegate != null)
            {
                // Only the first item with this ID is passed on; nothing happens if no delegate is
                // set or no item matches.
                var alerts = _totalAlertsCollection.Where(i => i.ID == alertID);
                if (alerts.Count() <= 0)
                {
                    return;
                }
                Collection<AlertTemplateItem> deletedAlerts = new Collection<AlertTemplateItem>();
                deletedAlerts.Add(alerts.First());
                deleteAlertsAndRefreshUIDelegate.Invoke(this.RemoveAlertFromMaintenanceCenterAndNotifyListeners, deletedAlerts);
            }
        }

        /// <summary>
        /// The view model's dismiss command also calls this directly, bypassing the UI delegate.
        /// </summary>
        internal void RemoveAlertFromMaintenanceCenterAndNotifyListeners(AlertTemplateItem removedItem)
        {
            RemoveAlertFromMaintenanceCenter(removedItem);
            FEATURESBRIDGE.NotifyMaintenanceAlertsChanged(_totalAlertsCollection.Count, (_urgentAlertsCollection.Count > 0));
        }

        private void RemoveAlertFromMaintenanceCenter(AlertTemplateItem removedItem)
        {
            // Each list is checked separately; the count command runs only if the item was in the
            // total list.
            if (_importantAlertsCollection.Contains(removedItem))
            {
                _importantAlertsCollection.Remove(removedItem);
            }
            if (_urgentAlertsCollection.Contains(removedItem))
            {
                _urgentAlertsCollection.Remove(removedItem);
            }
            if (_totalAlertsCollection.Contains(removedItem))
            {
                _totalAlertsCollection.Remove(removedItem);
                LaunchUpdateAlertsCountCommand();
            }
        }

        private void ClearAlertsList()
        {
            _importantAlertsCollection.Clear();
            _urgentAlertsCollection.Clear();
            _totalAlertsCollection.Clear();
            // Restored here whenever its text is set, so the conflict alert survives every full
            // refresh; it is added directly, not through the UI delegate.
            if ((!string.IsNullOrEmpty(_conflictToolText)))
            {
                var conflictAlert = new AlertTemplateItem();
                AlertReaderFactory.AssignAlertItem(AlertIDs.kstrQBConflictResolution, conflictAlert);
                AddNewAlertIntoMaintenanceCenter(conflictAlert);
            }
        }

        private void LaunchUpdateAlertsCountCommand()
        {
            if (UpdateAlertsCountCommand != null)
            {
                UpdateAlertsCountCommand.Execute(null);
            }
        }

        /// <summary>
        /// Same rebuild as the before-displaying refresh but without the online backup check, so
        /// the backup alert appears only if its ID is in the list.
        /// </summary>
        public void RefreshAlertsListAfterQbProactiveProcess(List<string> alertIDList)
        {
            ClearAlertsList();
            AddAlertsFromList(alertIDList);

            LaunchUpdateAlertsCountCommand();
            FEATURESBRIDGE.NotifyMaintenanceAlertsChanged(_totalAlertsCollection.Count, (_urgentAlertsCollection.Count > 0));
        }
    }
}
