/*
 * Handles the buttons and links of the compliance alert view through commands bound in XAML. Each
 * handler takes the bound object as its parameter and returns quietly if that is not of the
 * expected type. Most handlers record a tracking event through FEATURESBRIDGE. A handler then
 * raises an event for the host, removes the alert from the shared ActiveAlertsModel, or passes a
 * link to ExecuteQbCommand. ExecuteQbCommand is the one path into the application through
 * ProxyToQb, and it chooses between an in-application command and the built-in browser.
 */
namespace QBProActiveView.Alerts.ViewModel
{
    using ManagedCommon.Commands;
    using ManagedCommon.Utils;
    using QBProActiveView.Alerts.Model;
    using QBProActiveView.AlertsEngine;
    using System;
    using System.Text;
    using System.Windows.Input;

    /// <summary>
    /// ViewModel for the protocol compliance alerts
    /// </summary>
    public class ComplianceAlertsViewModel
    {
        /// <summary>
        /// The model handed in by the constructor; exposed as AlertsModel for the view's bindings.
        /// </summary>
        private ComplianceAlertsModel _complianceAlertsModel;
        /// <summary>
        /// Created once per view model; every action and link goes through it.
        /// </summary>
        private ProxyToQb proxyToQb;
        private ICommand _ignoreAlertCommand;
        private ICommand _remindAlertLaterCommand;
        private ICommand _doAlertActionCommand;
        private ICommand _doItemActionCommand;
        private ICommand _doOpenAddContentLinkCommand;

        public event EventHandler<EventArgsString<string>> IgnoreAlertClicked;

        public event EventHandler<EventArgsString<string>> RemindAlertLaterClicked;

        /// <summary>
        /// Raised with the alert's ID before the alert leaves the active list, so a listener runs
        /// while the alert is still listed.
        /// </summary>
        public event EventHandler<EventArgsString<string>> DismissAlertClicked;

        public IntPtr QbParentWnd { get; set; }

       
        public ComplianceAlertsModel AlertsModel
        {
            get { return _complianceAlertsModel; }
            set { _complianceAlertsModel = value; }
        }

        public double MaxWidth { get; set; }

        public double MaxHeight { get; set; }

        public ICommand RemindAlertLaterCommand
        {
            get { return _remindAlertLaterCommand; }
            set { _remindAlertLaterCommand = value; }
        }

        public ICommand IgnoreAlertCommand
        {
            get { return _ignoreAlertCommand; }
            set { _ignoreAlertCommand = value; }
        }

        public ICommand DoAlertActionCommand
        {
            get { return _doAlertActionCommand; }
            set { _doAlertActionCommand = value; }
        }

        public ICommand DoItemActionCommand
        {
            get { return _doItemActionCommand; }
            set { _doItemActionCommand = value; }
        }

        public ICommand DoOpenAddContentLinkCommand
        {
            get { return _doOpenAddContentLinkCommand; }
            set { _doOpenAddContentLinkCommand = value; }
        }

        /// <summary>
        /// Wires each command to its handler; IgnoreAlertCommand runs DismissAlert, and
        /// RemindAlertLaterCommand runs RemindUrgentAlertLater.
        /// </summary>
        public ComplianceAlertsViewModel(ComplianceAlertsModel complianceModel)
        {
            proxyToQb = new ProxyToQb();

            _complianceAlertsModel = complianceModel;

            _ignoreAlertCommand = new DelegateCommand<object>(DismissAlert);
            _remindAlertLaterCommand = new DelegateCommand<object>(RemindUrgentAlertLater);
            _doAlertActionCommand = new DelegateCommand<object>(DoAlertAction);
            _doItemActionCommand = new DelegateCommand<object>(DoItemAction);
            _doOpenAddContentLinkCommand = new DelegateCommand<object>(DoOpenAddContentLink);
        }

        public void DismissAlert(object parameter)
        {

            // A null parameter or one of another type makes the handler return without logging or
            // any other effect.
            QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem alert = parameter as QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem;

            if (alert == null)
            {
                return;
            }

            // Event name is the alert ID plus a suffix; an alert with ID "abc" logs
            // "abc_dashboard_dismiss".
            StringBuilder sbEvent = new StringBuilder(alert.ID);
            sbEvent.Append("_dashboard_dismiss");
            FEATURESBRIDGE.LogQbProActive_TrackEvent(sbEvent.ToString());

            if (DismissAlertClicked != null)
            {
                DismissAlertClicked.Invoke(this,new EventArgsString<string>(alert.ID));
            }
           
            // The shared active-alerts model may not exist yet; when GetActiveAlertsModel returns
            // null, the alert stays listed, though the event above was still raised.
            ActiveAlertsModel activeAlertsModel = QBProActiveView.Alerts.Model.ActiveAlertsModel.GetActiveAlertsModel();

            if (activeAlertsModel != null)
            {
                activeAlertsModel.RemoveAlertFromAlertListAndNotifyListeners(alert);
            }
            
        }

        /// <summary>
        /// Unlike DismissAlert, this only logs and notifies listeners; the alert stays in the
        /// active list, and any rescheduling is left to whoever handles RemindAlertLaterClicked.
        /// </summary>
        public void RemindUrgentAlertLater(object parameter)
        {
           

            QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem alert = parameter as QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem;

            if (alert == null)
            {
                return;
            }

            StringBuilder sbEvent = new StringBuilder(alert.ID);
            sbEvent.Append("_alert_remind_later");
            FEATURESBRIDGE.LogQbProActive_TrackEvent(sbEvent.ToString());

            if (RemindAlertLaterClicked != null)
            {
                RemindAlertLaterClicked.Invoke(this,new EventArgsString<string>(alert.ID));
            }
        }

        /// <summary>
        /// Runs the template's main Action after logging "&lt;ID&gt;_alert_action".
        /// </summary>
        private void DoAlertAction(object parameter)
        {

            QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem alert = parameter as QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem;

            if (alert == null)
            {
                return;
            }

            StringBuilder sbEvent = new StringBuilder(alert.ID);
            sbEvent.Append("_alert_action");
            FEATURESBRIDGE.LogQbProActive_TrackEvent(sbEvent.ToString());

            ExecuteQbCommand(alert.Action);
        }

        private void DoItemAction(object parameter)
        {

            // Bound per listed error item rather than per alert, so it takes a
            // ProtocolEnforcementError.
            QBProActiveView.Alerts.Model.ProtocolEnforcementError alert = parameter as QBProActiveView.Alerts.Model.ProtocolEnforcementError;

            if (alert == null)
            {
                return;
            }
            
            // The event name does not depend on the item: every item logs
            // "qb_tls_compliance_alert_action".
            StringBuilder sbEvent = new StringBuilder("qb_tls_compliance");
            sbEvent.Append("_alert_action");
            FEATURESBRIDGE.LogQbProActive_TrackEvent(sbEvent.ToString());

            ExecuteQbCommand(alert.ActionLink);
        }
        /// <summary>
        /// Opens the template's AdditionalContentLink; unlike the other handlers it logs no
        /// tracking event.
        /// </summary>
        private void DoOpenAddContentLink(object parameter)
        {
            QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem alert = parameter as QBProActiveView.AlertTemplates.ComplianceAlertTemplateItem;

            if (alert == null)
            {
                return;
            }

            ExecuteQbCommand(alert.AdditionalContentLink);
        }

        private void ExecuteQbCommand(string action)
        {
            // Any action containing "qbw:" anywhere is run as an in-application command;
            // everything else goes to the built-in browser. A null action, as from a template
            // with no Action, ActionLink or AdditionalContentLink, is ignored.
            if (action == null)
            {
                return;
            }
            // Contains is case-sensitive and position-free, so "QBW:" goes to the browser while "x
            // qbw:" is run as a command.
            if (action.Contains("qbw:"))
            {
                proxyToQb.ExecQBCommand(action);
            } else
            {
                proxyToQb.LaunchQBBrowser(action);
            }
        }
    }
}
