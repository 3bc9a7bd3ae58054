/*
 * Builds the compliance alerts from pairs of an alert ID and its error categories. Each pair
 * becomes a ComplianceAlertTemplateItem, stored in the same observable collection type that
 * AlertsModel uses. Replacing the collection through the setter raises a property-changed
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.AlertTemplates;

namespace QBProActiveView.Alerts.Model {
    public class ComplianceAlertsModel: BusinessBase {

        private ObservableCollection<AlertTemplateItem> _urgentAlertsCollection;

        // getters
        public ObservableCollection<AlertTemplateItem> UrgentAlertsCollection
        {
            get { return _urgentAlertsCollection; }
            set
            {
                _urgentAlertsCollection = value;
                NotifyPropertyChanged("UrgentAlertsCollection");
            }
        }

        public ComplianceAlertsModel(List<Tuple<string, List<ProtocolEnforcementErrorCategory>>> alertIDList) {
            _urgentAlertsCollection = new ObservableCollection<AlertTemplateItem>();

            foreach (Tuple<string, List<ProtocolEnforcementErrorCategory>> i in alertIDList)
            {
                try
                {
					ComplianceAlertTemplateItem item = new ComplianceAlertTemplateItem();
					// The categories are attached before the reader fills in the rest of the item;
					// if that read throws, the whole pair is logged and skipped.
					item.ErrorsList = i.Item2;

                    AlertReaderFactory.AssignAlertItem(i.Item1, item);

                    _urgentAlertsCollection.Add( (AlertTemplateItem)item );
                }
                catch (Exception exception)
                {
                    TraceMessage.Error("ComplianceAlertsModel Error: " + exception.StackTrace);
                }
            }

            return;
        }
    }
}
