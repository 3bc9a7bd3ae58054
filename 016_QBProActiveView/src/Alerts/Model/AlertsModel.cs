/*
 * Builds the alerts for an alert view from ID strings. Each ID becomes an AlertTemplateItem filled
 * in by AlertReaderFactory.AssignAlertItem and is added to an observable collection. Replacing the
 * collection through the setter raises a property-changed notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.AlertTemplates;

namespace QBProActiveView.Alerts.Model {
    public class AlertsModel: BusinessBase {   
        private ObservableCollection<AlertTemplateItem> _urgentAlertsCollection;
        
        // getters
        public ObservableCollection<AlertTemplateItem> UrgentAlertsCollection {
            get { return _urgentAlertsCollection; }
            set{ 
                _urgentAlertsCollection = value;
                NotifyPropertyChanged("UrgentAlertsCollection");
            }
        }

        public AlertsModel(List<string> alertIDList) {
            _urgentAlertsCollection = new ObservableCollection<AlertTemplateItem>();
            
            // An ID that fails is logged and left out; the items that remain keep the order of
            // alertIDList.
            foreach ( string i in alertIDList ) {
                try {
                    AlertTemplateItem item = new AlertTemplateItem();

                    AlertReaderFactory.AssignAlertItem( i , item );

                    _urgentAlertsCollection.Add( item );
                } catch ( Exception exception ) {
                    TraceMessage.Error( "AlertsModel Error: " + exception.StackTrace );
                }
            }

            return;
        }
    }
}
