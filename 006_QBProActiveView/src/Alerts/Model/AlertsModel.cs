/*
 * Builds the alert list from a list of alert IDs, with one AlertTemplateItem per ID in the given
 * order. An ID whose copy throws is logged and skipped. An ID with no matching entry is still
 * added, with its fields left unset.
 */
using System.Collections.ObjectModel;
using QBProActiveView.AlertTemplates;
using ManagedCommon.Utils;
using ManagedCommon.BusienssObjects;
using System.Collections.Generic;
using ManagedCommon.Utils.Tracing;
using System;

namespace QBProActiveView.Alerts.Model
{
    public class AlertsModel : BusinessBase
    {

        ObservableCollection<AlertTemplateItem> _urgentAlertsCollection;
        public ObservableCollection<AlertTemplateItem> UrgentAlertsCollection
        {
            get { return _urgentAlertsCollection; }
            // The constructor writes the field directly, so only a later replacement of the whole
            // collection raises the change notification.
            set
            {
                _urgentAlertsCollection = value;
                NotifyPropertyChanged("UrgentAlertsCollection");
            }
        }

        public AlertsModel(List<string> alertIDList)
        {
            _urgentAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            AlertTemplateItem _tempAlert;
            foreach (string alert in alertIDList)
            {
                try
                {
                    _tempAlert = new AlertTemplateItem();
                    AlertReaderFactory.AssignAlertItem(alert, _tempAlert);
                    _urgentAlertsCollection.Add(_tempAlert);
                }
                catch (Exception e)
                {
                    TraceMessage.Error("AlertsModel Error: " + e.StackTrace);
                }
                
            }

        }
    }
}
