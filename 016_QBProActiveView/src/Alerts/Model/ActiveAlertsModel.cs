/*
 * Keeps one shared pair of alert lists, built from alert ID strings: every alert, plus the subset
 * whose Type is Critical. The private add, remove and clear helpers change both lists together.
 * Each non-private change ends with FEATURESBRIDGE.NotifyMaintenanceAlertsChanged, which passes
 * the total count and whether any critical alert remains. Callers reach the single instance
 * through GetActiveAlertsModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.AlertsEngine;
using QBProActiveView.AlertTemplates;

namespace QBProActiveView.Alerts.Model {
    public class ActiveAlertsModel : BusinessBase {
        /// <summary>
        /// AddNewAlertIntoList adds here only alongside _totalAlertsCollection, so this stays a
        /// subset unless a setter replaces either list.
        /// </summary>
        private List<AlertTemplateItem> _criticalAlertsCollection;
        private List<AlertTemplateItem> _totalAlertsCollection;
        /// <summary>
        /// Created lazily by GetActiveAlertsModel; the private constructor sends every caller
        /// through it.
        /// </summary>
        private static ActiveAlertsModel _activeAlertsModel;

        // constructors
        private ActiveAlertsModel() {
            _criticalAlertsCollection = new List<AlertTemplateItem>();
            _totalAlertsCollection = new List<AlertTemplateItem>();
        }

        // getters & setters
        public List<AlertTemplateItem> CriticalAlertsCollection {
            get { return _criticalAlertsCollection; }
            set { _criticalAlertsCollection = value; }
        }

        public List<AlertTemplateItem> TotalAlertsCollection {
            get { return _totalAlertsCollection; }
            set { _totalAlertsCollection = value; }
        }

        // singletons
        public static ActiveAlertsModel GetActiveAlertsModel()
        {
            // If construction throws, the field stays null, the caller gets null, and the next
            // call tries again.
            if (_activeAlertsModel == null) {
                try
                {
                    _activeAlertsModel = new ActiveAlertsModel();
                }
                catch (Exception)
                {
                    _activeAlertsModel = null;
                }
            }

            return _activeAlertsModel;
        }

        // methods
        private void AddAlertsFromList(List<string> alertIDList) {
            // An ID whose item cannot be read or added is logged and skipped, so the rest of the
            // list still loads.
            foreach (string alert in alertIDList)
            {
                try
                {
                    AlertTemplateItem item = new AlertTemplateItem();

                    AlertReaderFactory.AssignAlertItem(alert, item);

                    AddNewAlertIntoList(item);
                }
                catch (Exception e)
                {
                    TraceMessage.Error("DashboardModel Error: " + e.StackTrace);
                }
            }

            return;
        }

        private void AddNewAlertIntoList(AlertTemplateItem inNewAlert) {
            // Duplicate IDs are ignored, so each ID appears at most once in each list. Example:
            // adding A (Type "critical"), then B (Type "Info"), then A again leaves total = [A, B]
            // and critical = [A].
            if (_totalAlertsCollection.Where(i => i.ID == inNewAlert.ID).Count() <= 0) {
                if (String.Equals(inNewAlert.Type, "Critical", StringComparison.OrdinalIgnoreCase)) {
                    _criticalAlertsCollection.Add(inNewAlert);
                }
                _totalAlertsCollection.Add(inNewAlert);
            }
        }

        private void RemoveAlertFromList(AlertTemplateItem removedItem) {
            // Items match by ID, not by reference, and the loop stops at the first hit because
            // each ID appears once. An ID that is in neither list changes nothing.
            for (int i = 0; i < _criticalAlertsCollection.Count; i++) {
                if (removedItem.ID == _criticalAlertsCollection[i].ID) {
                    _criticalAlertsCollection.RemoveAt(i);
                    break;
                }
            }

            for (int i = 0; i < _totalAlertsCollection.Count; i++) {
                if (removedItem.ID == _totalAlertsCollection[i].ID) {
                    _totalAlertsCollection.RemoveAt(i);
                    break;
                }
            }
        }

        private void ClearAlertsList() {
            _criticalAlertsCollection.Clear();
            _totalAlertsCollection.Clear();
        }

        public void RefreshAlertsListAfterQbProactiveStart(List<string> alertIDList) {
            // Clearing first drops IDs that are no longer in alertIDList; for the example above,
            // the notify call then passes 2 and true.
            ClearAlertsList();
            AddAlertsFromList(alertIDList);
            FEATURESBRIDGE.NotifyMaintenanceAlertsChanged((Int32)_totalAlertsCollection.Count, _criticalAlertsCollection.Count > 0);
        }

        private void AddAlertIntoAlertListAndNotifyListeners(AlertTemplateItem inNewAlert) {
            AddNewAlertIntoList(inNewAlert);
            FEATURESBRIDGE.NotifyMaintenanceAlertsChanged((Int32)_totalAlertsCollection.Count, _criticalAlertsCollection.Count > 0);
        }

        internal void RemoveAlertFromAlertListAndNotifyListeners(AlertTemplateItem removedItem) {
            RemoveAlertFromList(removedItem);
            FEATURESBRIDGE.NotifyMaintenanceAlertsChanged((Int32)_totalAlertsCollection.Count, _criticalAlertsCollection.Count > 0);
        }
    }
}
