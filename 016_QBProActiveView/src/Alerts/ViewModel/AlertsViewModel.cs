/*
 * Turns user actions on displayed alerts into tracking events, outgoing events and host commands.
 * Each handler accepts only an AlertTemplateItem and logs, through FEATURESBRIDGE, an event named
 * from the alert ID plus a suffix. It then raises an event, or runs the alert's action or link
 * through ProxyToQb. Dismissing also removes the alert from the shared ActiveAlertsModel, which
 * updates the native alert count.
 */
using System;
using System.Text;
using System.Windows.Input;
using ManagedCommon.Commands;
using ManagedCommon.Utils;
using QBProActiveView;
using QBProActiveView.AlertsEngine;
using QBProActiveView.Alerts.Model;
using QBProActiveView.AlertTemplates;

namespace QBProActiveView.Alerts.ViewModel {
    public class AlertsViewModel {
        private AlertsModel _alertsModel;
        private ProxyToQb   proxyToQb;

        // setters & getters
        public IntPtr QbParentWnd {
            get;
            set;
        }

        public AlertsModel AlertsModel {
            get { return _alertsModel; }
            set { _alertsModel = value; }
        }

        // events
        public event EventHandler<EventArgsString<String>> IgnoreAlertClicked;
        public event EventHandler<EventArgsString<String>> RemindAlertLaterClicked;
        public event EventHandler<EventArgsString<String>> DismissAlertClicked;

        // commands
        private ICommand _ignoreAlertCommand;
        private ICommand _remindAlertLaterCommand;
        private ICommand _doAlertActionCommand;
        private ICommand _doOpenAddContentLinkCommand;

        public ICommand RemindAlertLaterCommand {
            get { return _remindAlertLaterCommand; }
            set { _remindAlertLaterCommand = value; }
        }
        
        public ICommand IgnoreAlertCommand {
            get { return _ignoreAlertCommand; }
            set { _ignoreAlertCommand = value; }
        }

        public ICommand DoAlertActionCommand {
            get { return _doAlertActionCommand; }
            set { _doAlertActionCommand = value; }
        }

        public ICommand DoOpenAddContentLinkCommand {
            get { return _doOpenAddContentLinkCommand; }
            set { _doOpenAddContentLinkCommand = value; }
        }
        
        // constructors
        public AlertsViewModel(AlertsModel alertsModel) {
            proxyToQb = new ProxyToQb();
            _alertsModel = alertsModel;
            // IgnoreAlertCommand runs DismissAlert, not IgnoreUrgentAlert. Binding to it logs the
            // dismiss event and raises DismissAlertClicked; no command here runs
            // IgnoreUrgentAlert.
            _ignoreAlertCommand       = new DelegateCommand<Object>(DismissAlert);
            _remindAlertLaterCommand  = new DelegateCommand<Object>(RemindUrgentAlertLater);
			_doAlertActionCommand     = new DelegateCommand<Object>(DoAlertAction);
            _doOpenAddContentLinkCommand = new DelegateCommand<Object>(DoOpenAddContentLink);
        }

        // methods
        public void DismissAlert(Object parameter) {
            // The view passes the parameter as an object; null or any value that is not an alert
            // makes the handler do nothing.
            var currentAlert = parameter as AlertTemplateItem;
            if (currentAlert == null) return;
            
			// For an alert with ID X, the tracked event is "X_dashboard_dismiss".
			StringBuilder eventName = new StringBuilder(currentAlert.ID);
			eventName.Append("_dashboard_dismiss");
			FEATURESBRIDGE.LogQbProActive_TrackEvent(eventName.ToString());

            // Listeners hear of the dismissal before the alert leaves ActiveAlertsModel and before
            // the native count is updated.
            if (DismissAlertClicked != null) {
                DismissAlertClicked(this, new EventArgsString<String>(currentAlert.ID));
            }

            ActiveAlertsModel activeAlertsModel = ActiveAlertsModel.GetActiveAlertsModel();

            // A null model means its construction failed. The dismissal is still logged and
            // announced; only the shared list is left unchanged.
            if (activeAlertsModel != null) {
                activeAlertsModel.RemoveAlertFromAlertListAndNotifyListeners(currentAlert);
            }
        }

        public void IgnoreUrgentAlert(Object parameter) {
			var currentAlert = parameter as AlertTemplateItem;
            if (currentAlert == null) return;

			// Follows the same pattern as DismissAlert with the suffix "_alert_ignore", but leaves
			// ActiveAlertsModel untouched.
			StringBuilder eventName = new StringBuilder(currentAlert.ID);
			eventName.Append("_alert_ignore");
			FEATURESBRIDGE.LogQbProActive_TrackEvent(eventName.ToString());

            if (IgnoreAlertClicked != null) {
                IgnoreAlertClicked(this, new EventArgsString<String>(currentAlert.ID));
            }
        }

        public void RemindUrgentAlertLater(Object parameter) {
			var currentAlert = parameter as AlertTemplateItem;
            if (currentAlert == null) return;

			// Only logs the event and raises RemindAlertLaterClicked; scheduling the reminder is
			// left to that event's handlers.
			StringBuilder eventName = new StringBuilder(currentAlert.ID);
			eventName.Append("_alert_remind_later");
			FEATURESBRIDGE.LogQbProActive_TrackEvent(eventName.ToString());

            if (RemindAlertLaterClicked != null) {
                RemindAlertLaterClicked(this, new EventArgsString<String>(currentAlert.ID));
            }
        }

		void DoAlertAction(Object parameter) {
			var currentAlert = parameter as AlertTemplateItem;
            if (currentAlert == null) return;
            
			StringBuilder eventName = new StringBuilder(currentAlert.ID);
			eventName.Append("_alert_action");
			FEATURESBRIDGE.LogQbProActive_TrackEvent(eventName.ToString());
            // The event is logged before the action runs, so it is recorded even if the action
            // fails.
            ExecuteQbCommand(currentAlert.Action);
        }

        void DoOpenAddContentLink(Object parameter) {
			var currentAlert = parameter as AlertTemplateItem;
            if (currentAlert == null) return;
            // Unlike DoAlertAction, opening the additional content link logs no tracking event.
            ExecuteQbCommand(currentAlert.AdditionalContentLink);
        }

        /// <summary>
        /// A null action, as from an alert with no Action or no link, is ignored without error.
        /// </summary>
        void ExecuteQbCommand(String action) {
            if (action == null) return;
            // A case-sensitive substring test: "qbw:x" goes to ExecQBCommand, while "QBW:x" or any
            // other text goes to LaunchQBBrowser.
            if (action.Contains("qbw:")) {
                proxyToQb.ExecQBCommand(action);
            } else {
                proxyToQb.LaunchQBBrowser(action);
            }
        }
    }
}
