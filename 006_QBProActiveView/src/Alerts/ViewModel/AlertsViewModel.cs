/*
 * Connects the alert items on screen to actions through four commands. Each command takes the
 * clicked AlertTemplateItem as its parameter and ignores anything else. Ignore and remind-later do
 * no work here; they raise events carrying the alert's ID, and the subscriber decides what
 * dismissing or postponing means. The main action and the additional content link both go through
 * ExecuteQbCommand. Strings containing "qbw:" are sent to ProxyToQb as a command, and everything
 * else is sent to ProxyToQb to open in a browser.
 */
using System;
using System.Windows.Input;
using ManagedCommon.Commands;
using ManagedCommon.Utils;
using QBProActiveView.Alerts.Model;
using System.Windows.Controls;
using QBProActiveView.AlertsEngine;
using ManagedCommon.Utils.Tracing;
using QBProActiveView.AlertTemplates;

namespace QBProActiveView.Alerts.ViewModel
{
    public class AlertsViewModel
    {
        public IntPtr QbParentWnd { get; set; }

        private AlertsModel _alertsModel;
        public AlertsModel AlertsModel
        {
            get { return _alertsModel; }
            set { _alertsModel = value; }
        }

        private ProxyToQb proxyToQb;

        private ICommand _remindAlertLaterCommand;
        public ICommand RemindAlertLaterCommand
        {
            get { return _remindAlertLaterCommand; }
            set { _remindAlertLaterCommand = value; }
        }

        private ICommand _ignoreAlertCommand;
        public ICommand IgnoreAlertCommand
        {
            get { return _ignoreAlertCommand; }
            set { _ignoreAlertCommand = value; }
        }

        private ICommand _doAlertActionCommand;
        public ICommand DoAlertActionCommand
        {
            get { return _doAlertActionCommand; }
            set { _doAlertActionCommand = value; }        
        }

        private ICommand _doOpenAddContentLinkCommand;
        public ICommand DoOpenAddContentLinkCommand
        {
            get { return _doOpenAddContentLinkCommand; }
            set { _doOpenAddContentLinkCommand = value; }
        }


        public event EventHandler<EventArgsString<string>> IgnoreAlertClicked;
        public event EventHandler<EventArgsString<string>> RemindAlertLaterClicked;

        /// <summary>
        /// All four commands are created here, so bindings to them work as soon as the view model
        /// exists. One ProxyToQb serves every action.
        /// </summary>
        public AlertsViewModel(AlertsModel alertsModel)
        {
            proxyToQb = new ProxyToQb();
            this._alertsModel = alertsModel;
            _ignoreAlertCommand = new DelegateCommand<object>(IgnoreUrgentAlert);
            _remindAlertLaterCommand = new DelegateCommand<object>(RemindUrgentAlertLater);
            _doAlertActionCommand = new DelegateCommand<object>(DoAlertAction);
            _doOpenAddContentLinkCommand = new DelegateCommand<object>(DoOpenAddContentLink);
        }

        /// <summary>
        /// Raises IgnoreAlertClicked with the alert's ID; with no subscriber the click has no
        /// effect.
        /// </summary>
        public void IgnoreUrgentAlert(object parameter)
        {
            AlertTemplateItem tempItem = parameter as AlertTemplateItem;
            if (tempItem == null)
            {
                return;
            }

            if (IgnoreAlertClicked != null)
            {
                IgnoreAlertClicked(this, new EventArgsString<string>(tempItem.ID));
            }
        }

        public void RemindUrgentAlertLater(object parameter)
        {
            AlertTemplateItem tempItem = parameter as AlertTemplateItem;
            if (tempItem == null)
            {
                return;
            }

            if (RemindAlertLaterClicked != null)
            {
                RemindAlertLaterClicked(this, new EventArgsString<string>(tempItem.ID));
            }
        }

        private void DoAlertAction(object parameter)
        {
            AlertTemplateItem tempItem = parameter as AlertTemplateItem;
			
            if(tempItem == null)
            {
                return;
            }

            // Example with the embedded defaults: qb_memory_usage has the action
            // "qbw:qb_memory_usage", which goes to ExecQBCommand. qb_recommended_memory has a web
            // address, which goes to LaunchQBBrowser.
            ExecuteQbCommand(tempItem.Action);

        }

        private void DoOpenAddContentLink(object parameter)
        {
            AlertTemplateItem tempItem = parameter as AlertTemplateItem;

            if (tempItem == null)
            {
                return;
            }

            // An empty link is not null and has no "qbw:", so it reaches LaunchQBBrowser as an
            // empty string.
            ExecuteQbCommand(tempItem.AdditionalContentLink);
        }

        /// <summary>
        /// A null action, as from an alert with no Action or no link, is ignored without error.
        /// </summary>
        private void ExecuteQbCommand(string action)
        {
            if (action == null)
            {
                return;
            }

            // Action associated to the alert or an Additional Content link may contain just link or link + QB command.
            // Hence, checking if the action contains QBW command. If yes we pass the actionString and QBW handler will take care of
            // launching the browser.
            if (action.Contains("qbw:"))
            {
                // The test is a case-sensitive substring match, so "qbw:" anywhere in the string
                // routes it here.
                proxyToQb.ExecQBCommand(action);
            }
            else
            {
                proxyToQb.LaunchQBBrowser(action);
            }
        }

     }
}
