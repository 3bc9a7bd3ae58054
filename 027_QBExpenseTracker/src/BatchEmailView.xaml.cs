/*
 * Shows the batch email window over a shared view model instance and fills that view model in
 * small steps on the UI thread. On load it calls EmailInfoForTransactions once directly, queues
 * another call at idle priority and hooks the dispatcher's inactive event. That hook keeps calling
 * EmailInfoForTransactions whenever the dispatcher goes idle, until FinishedDataLoading reports
 * true. Closing the window unhooks the handler, tells the view model the view is unloaded and
 * clears the DataContext. EmailPart.bFromBatchEmail is true from load until close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ManagedCommon;
using ManagedCommon.Utils.Tracing;
using QBExpenseTracker.View.CommonComponents;
using QBExpenseTracker.ViewModel;
using QBExpenseTracker.Utils;
using WpfQBMailEdit.Utils;
using System.Windows.Threading;

namespace QBExpenseTracker
{
    /// <summary>
    /// Interaction logic for BatchEmailView.xaml
    /// </summary>
    public partial class BatchEmailView : Window
    {
        /// <summary>
        /// Parameterless delegate matching EmailInfoForTransactions, so that method can be handed
        /// to Dispatcher.BeginInvoke as a queued work item.
        /// </summary>
        delegate void EmailInfoTransactionFetcher();
        /// <summary>
        /// Callback handler for this dispatcher inactive event 
        /// </summary>
        private EventHandler _dispatchInactiveHandler;

        public BatchEmailView()
        {
            // The DataContext is set before InitializeComponent so bindings created by the markup
            // resolve against the shared view model right away; every new window reuses that same
            // instance.
            DataContext = ViewModel.QBExpenseTrackerEmailCViewModelWrapper.Instance.ViewModel;
            InitializeComponent();

            (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel).ConsolidatedEmailWindow = this;
        }

        void Window_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Marking the key handled keeps Escape from reaching other handlers; the window
                // then closes with a false dialog result.
                e.Handled = true;
                DialogResult = false;
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Static flag that marks email parts as being built for a batch; Window_Closed
                // sets it back to false.
                EmailPart.bFromBatchEmail = true;
               
                if (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel != null)
                {
                    // The delegate is bound to the view model instance current at this point, so
                    // the queued call targets that instance even if DataContext changes later.
                    EmailInfoTransactionFetcher emailTransactionFetcher = new EmailInfoTransactionFetcher((DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel).EmailInfoForTransactions);
                    (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel).OnViewLoadComplete();

                    (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel).EmailInfoForTransactions();

                    if (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel != null)
                    {
                        // ApplicationIdle places the next fetch behind input and rendering. The
                        // inactive hook then runs more fetches each time the dispatcher queue
                        // empties, so the window stays responsive while data loads.
                        Dispatcher.CurrentDispatcher.BeginInvoke(
                                      emailTransactionFetcher,
                                      DispatcherPriority.ApplicationIdle,
                                      null);
                        // The handler instance is kept in a field so Window_Closed and the handler
                        // itself remove the same delegate that was added here.
                        _dispatchInactiveHandler = new EventHandler(DispatcherInactiveHandler);
                        this.Dispatcher.Hooks.DispatcherInactive += _dispatchInactiveHandler;

                    }    
                }
                else
                {
                    TraceMessage.Error("DataContext is null in BatchEmailView::Window_Loaded");
                }
            }
            catch (Exception ex)
            {
                // A failure while loading is only logged; the window stays open with whatever was
                // fetched.
                TraceMessage.Error("Exception in BatchEmailView::Window_Loaded" + ex.ToString());
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel != null)
            {
                // Unhooking first stops idle fetches against a view model that is about to be told
                // the view is unloaded.
                this.Dispatcher.Hooks.DispatcherInactive -= _dispatchInactiveHandler;
                (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel).ViewUnloaded();
                // With DataContext cleared, any inactive callback still attached takes the else
                // branch of the handler and detaches itself.
                DataContext = null;
            }
            else
            {
                TraceMessage.Error("DataContext is null in Window_Closed");
            }
            EmailPart.bFromBatchEmail = false;
        }

        /// <summary>
        /// Callback for the dispatcher inactive event
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        public void DispatcherInactiveHandler(object obj, EventArgs args)
        {
            // Runs on each dispatcher idle. It fetches one more step of email data and removes
            // itself once the view model reports loading is finished, so the work is spread over
            // many idle moments.
            if (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel != null)
            {
                // The sender of a DispatcherHooks event is the Dispatcher raising it, so this cast
                // yields the dispatcher to unhook from.
                Dispatcher dispatcher = (Dispatcher)obj;
                (DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel).EmailInfoForTransactions();

                // unhook the callback when we finish loading the datagrid objects
                if ((DataContext as ViewModel.QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel).FinishedDataLoading())
                {
                    dispatcher.Hooks.DispatcherInactive -= _dispatchInactiveHandler;
                }
            }
            else
            {
                TraceMessage.Error("DataContext is null in DispatcherInactiveHandler");
                // Without a view model there is nothing left to load, so the handler detaches
                // rather than run on every idle.
                Dispatcher dispatcher = (Dispatcher)obj;
                dispatcher.Hooks.DispatcherInactive -= _dispatchInactiveHandler;
            }
        }
    }
}
