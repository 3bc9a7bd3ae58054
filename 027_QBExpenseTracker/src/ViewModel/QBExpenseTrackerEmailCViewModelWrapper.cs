/*
 * Keeps one lazily built view model for the consolidated email window and tears it down when that
 * view model asks to close. The nested view model binds to the shared email model singleton and
 * exposes Send, Cancel and Help commands. It passes work to strategy objects that store
 * transactions, build groups, sort, send and generate XML. Most handlers trace a failure and raise
 * a "CloseViewModel" property notification. The wrapper then unsubscribes, calls Shutdown and
 * drops its reference, so the next ViewModel read builds a fresh instance.
 */
using System;
using System.ComponentModel;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.ViewModel
{
    /// <summary>
    /// Wrapper class to manage circular dependency seen when the model is released.  When model is released
    /// we need to release the view model first.  But circular dependency comes when we release the view
    /// model first, the model holds another reference to view model and hence we cannot release it.  
    /// It will have on public API that is used to return an instance of the ViewModel.  
    /// </summary>
    public class QBExpenseTrackerEmailCViewModelWrapper : BusinessBase
    {
        /// <summary>
        /// It shares state with the rest of the program through the model singleton and the mail
        /// editor's static message. That message is reset both when the view model is built and
        /// when it shuts down.
        /// </summary>
        public class QBExpenseTrackerEmailCViewModel : ManagedCommon.ViewModel.QBBaseViewModel
        {
            #region Data members
            bool _canBeClosed;
            #endregion

            #region Constructor
            public QBExpenseTrackerEmailCViewModel() : base()
            {
                Model = EmailCModelXml.Instance;
                // The collection view wraps the model's own group collection, so views bound to
                // EmailGroupCollectionView show the items the model holds.
                EmailGroupCollectionView = new System.Windows.Data.ListCollectionView(Model.EmailGroupCollection);
                EmailGroupCollectionFactoryInstance = new Utils.EmailGroupCollectionFactory();
                QBProxy = new ManagedCommon.Utils.ProxyToQb();
                Send = new Commands.DelegatedCommand(SendImpl);
                Cancel = new Commands.DelegatedCommand(CancelImpl);
                Help = new Commands.DelegatedCommand(HelpImpl);

                WpfQBMailEdit.QBMailEdit.msg.ResetEmailMessage();
                // The footer message is only produced for non-MAPI sending, so the message area is
                // shown in that case and hidden for MAPI.
                if (Model.EmailTechnique != EMailSendMethod.SEND_USING_MAPI)
                {
                    ShouldDisplayMessage = System.Windows.Visibility.Visible;
                }
                else
                {
                    ShouldDisplayMessage = System.Windows.Visibility.Hidden;
                }

                ConsolidatedEmailWindow = null;
            }
            #endregion

            #region Interface Properties
            public System.Windows.Data.CollectionView EmailGroupCollectionView { get; private set; } 
            internal Utils.EmailGroupCollectionFactoryBase EmailGroupCollectionFactoryInstance { get; private set; }
            public Model.EmailCModelXml Model { get; private set; }
            public System.Windows.Input.ICommand Send { get; private set; }
            public System.Windows.Input.ICommand Cancel { get; private set; }
            public System.Windows.Input.ICommand Help { get; private set; }
            public bool CanBeClosed
            {
                get { return _canBeClosed; }
                set
                {
                    _canBeClosed = true;
                    NotifyPropertyChanged("CanBeClosed");
                }
            }

            public System.Windows.Visibility ShouldDisplayMessage
            {
                get
                {
                    return _shouldDisplayMessage;
                }
                set
                {
                    _shouldDisplayMessage = value;
                    NotifyPropertyChanged("ShouldDisplayMessage");
                }
            }

            ManagedCommon.Utils.ProxyToQb QBProxy { get; set; }
            /// <summary>
            /// The selection is stored on the model, not in this class; setter errors are traced
            /// and rethrown to the caller.
            /// </summary>
            public Items.EmailGroup EmailGroupItemSelected 
            {
                get
                {
                    return Model.EmailGroupItemSelected;
                }
                set
                {
                    try
                    {
                        Model.EmailGroupItemSelected = value;
                    }
                    catch(Exception e)
                    {
                        TraceMessage.Error("Exception in QBExpenseTrackerEmailCViewModel::EmailGroupSelected" + e.ToString());
                        throw;
                    }
                }
            }

            /// <summary>
            /// Null means no sort order has been chosen yet; assigning runs the name sort strategy
            /// with the new value before the value is stored and announced.
            /// </summary>
            public bool? SortOnName
            {
                get
                {
                    return _SortOnNameAscending;
                }
                set
                {
                    Utils.EmailCSortBase sortBase = new Utils.SortOnName();
                    sortBase.Process(value);
                    _SortOnNameAscending = value;
                    NotifyPropertyChanged("SortOnName");
                }
            }

            public System.Windows.Window ConsolidatedEmailWindow { get; set; }
            #endregion

            /// <summary>
            /// Stores all transactions through the StoreAllTransactions strategy; on failure it
            /// asks the wrapper to close this view model and rethrows.
            /// </summary>
            public void OnViewLoadComplete()
            {
                try
                {
                    TraceMessage.Error(System.Reflection.MethodBase.GetCurrentMethod().Name);
                    StoreSelectedTransactions<Utils.StoreAllTransactions>(new Utils.StoreAllTransactions());
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Error in QBExpenseTrackerEmailCViewModel::OnViewLoadComplete" + e.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }
            }

            /// <summary>
            /// Shutdown errors are only traced, so CloseViewModel is raised in every case. The
            /// wrapper's handler then calls Shutdown a second time, which its null checks tolerate.
            /// </summary>
            public void ViewUnloaded()
            {
                try
                {
                    Shutdown();
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Exception in QBExpenseTrackerEmailCViewModel::ViewUnloaded" + e.ToString());
                }
                NotifyPropertyChanged("CloseViewModel");
            }
            #region implementation of interface functions
            void SendImpl()
            {
                try
                {
                    // _sendNow blocks a nested Send while one is already running; it is set back
                    // to false only after the sending strategy returns.
                    if (!_sendNow)
                    {
                        _sendNow = true;
                        // Before sending, the selected group is passed to ActiveItemChange as both
                        // the current and the new item; with nothing selected this step is
                        // skipped.
                        if (null != EmailGroupItemSelected)
                        {
                            Utils.IEmailCActiveItemChangeBase requester = new Utils.ActiveItemChange(Model);
                            var emailGroupSelected = EmailGroupItemSelected;
                            requester.Process(ref emailGroupSelected, emailGroupSelected);
                        }
                        // EmailSendingStrategy does the actual sending, and CanBeClosed is set
                        // only after it returns without throwing.
                        Utils.EmailCSendBase sendBase = new Utils.EmailSendingStrategy();
                        sendBase.Process();
                        _sendNow = false;
                        CanBeClosed = true;
                    }
                }
                catch(Exception e)
                {
                    TraceMessage.Error("Exception in QBExpenseTrackerEmailCViewModel::SendImpl" + e.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }

            }

            /// <summary>
            /// Only marks the view as closable; an error closes the view model and is rethrown.
            /// </summary>
            void CancelImpl()
            {
                try
                {
                    CanBeClosed = true;
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Exception in QBExpenseTrackerEmailCViewModel::SendImpl" + e.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }
            }

            /// <summary>
            /// Opens the help topic by passing the help command string to a new ProxyToQb; errors
            /// close the view model and are rethrown.
            /// </summary>
            void HelpImpl()
            {
                try
                {
                    const string onlinehelpURL = @"qbw:qbhelp?action=show&hapid=HAP_SEND_MESSAGES&scope=topic&mode=default";
                    var proxy = new ManagedCommon.Utils.ProxyToQb();
                    if(null != proxy)
                    {
                        proxy.ExecQBCommand(onlinehelpURL);
                    }
                }
                catch (Exception e)
                {
                    TraceMessage.Error(e.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }
            }
            #endregion

            /// <summary>
            /// Cleans up the group factory, resets the shared mail message and releases the model,
            /// then clears both references. Because of the null checks, a repeat call only resets
            /// the message again.
            /// </summary>
            public void Shutdown()
            {
                if (null != EmailGroupCollectionFactoryInstance)
                {
                    EmailGroupCollectionFactoryInstance.CleanUp();
                }
                WpfQBMailEdit.QBMailEdit.msg.ResetEmailMessage();
                if (null != Model)
                {
                    Model.ReleaseModel();
                }
                EmailGroupCollectionFactoryInstance = null;
                Model = null;
            }

            /// <summary>
            /// The wrapper calls this right after subscribing to PropertyChanged; QBProxy is set in
            /// the constructor.
            /// </summary>
            public void AcceptSubscriptions()
            {
                QBProxy.AcceptQBMoneyBarEmailCSubscriptions();
            }

            #region Methods for invocation by view
            /// <summary>
            /// Asks the factory to build the email groups from the model; once Shutdown has cleared
            /// the factory this does nothing.
            /// </summary>
            public void EmailInfoForTransactions()
            {
                try
                {
                    if(null != EmailGroupCollectionFactoryInstance)
                    {
                        EmailGroupCollectionFactoryInstance.Create(Model);
                    }
                }
                catch(Exception e)
                {
                    TraceMessage.Error(e.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                    throw;
                }
            }

            /// <summary>
            /// Returns false while the factory is still creating groups. Once CreationCompleted is
            /// set, DataLoadFinishedStrategy is applied to the collection view and true is
            /// returned. Unlike the other handlers, an exception here is not rethrown: it raises
            /// CloseViewModel and returns false.
            /// </summary>
            public bool FinishedDataLoading()
            {
                bool retValue = false;
                try
                {
                    if(null != EmailGroupCollectionFactoryInstance)
                    {
                        if(EmailGroupCollectionFactoryInstance.CreationCompleted)
                        {
                            Utils.EmailCDataLoadFinishedBase emailDataBase = new Utils.DataLoadFinishedStrategy(Model);
                            emailDataBase.Process(EmailGroupCollectionView);
                            retValue = true;
                        }
                    }
                    else
                    {
                        /*** we havent passed the list of items for email ***/
                        retValue = true;
                    }
                }
                catch(Exception e)
                {
                    TraceMessage.Error(e.ToString());
                    NotifyPropertyChanged("CloseViewModel");
                }
                return retValue;
            }

            /// <summary>
            /// The supplied instance is the one processed, and a null instance is rejected with
            /// ArgumentNullException.
            /// </summary>
            internal void StoreSelectedTransactions<TransactionStoreStrategy>(TransactionStoreStrategy strategy) where TransactionStoreStrategy : Utils.IStoreTransactionBase ,new()
            {
                if (null != strategy)
                {
                    strategy.Process();
                }
                else
                {
                    throw new ArgumentNullException("strategy", "is null in QBExpenseTrackerEmailCViewModel::StoreSelectedTransactions");
                }
            }

            /// <summary>
            /// Builds the XML for one customer record with XMLGeneratorForCustomerEmail over the
            /// current model.
            /// </summary>
            public string XmlForTransactionsToBeEmailed(int customerRecordNumber)
            {
                Utils.XMLGeneratorForCustomerEmailBase emailXML = new Utils.XMLGeneratorForCustomerEmail(Model);
                return emailXML.Process(customerRecordNumber);
            }

            /// <summary>
            /// The model builds the XML that opens the attachment with the given number and name.
            /// </summary>
            public string OnDoubleClickBatchEmailAttachment(int attachmentNum, string attachmentName)
            {
                return Model.GenerateXMLForOpeningAttachment(attachmentNum, attachmentName);
            }
            /*** callback function for the active item change in ui ***/
            public void HandleActiveItemSelectionChange(Items.EmailGroup newEmailGroup)
            {
                Utils.ActiveItemChange requester = new Utils.ActiveItemChange(Model);
                // A property can't be passed by ref, so the current selection is copied into a
                // local before ActiveItemChange receives it along with the new group.
                var itemGroup = EmailGroupItemSelected;
                requester.Process(ref itemGroup, newEmailGroup);
            }

            public void TriggerPropertyChangedNotification(string name)
            {
                NotifyPropertyChanged(name);
            }
            #endregion

            /// <summary>
            /// Raises QBExpenseTrackerEmailCCommand with the given command kind; with no
            /// subscribers the event is null and nothing is raised.
            /// </summary>
            internal void RaiseQBCommand(object item, Commands.CommandKind command)
            {
                if (null != QBExpenseTrackerEmailCCommand)
                {
                    QBExpenseTrackerEmailCCommand(item, new Commands.EmailCCommandsEventArgs(command));
                }
            }

            public event EventHandler<Commands.EmailCCommandsEventArgs> QBExpenseTrackerEmailCCommand;
            #region data members
            System.Nullable<bool> _SortOnNameAscending = null;//use nullable type since null state is also needed
            System.Windows.Visibility _shouldDisplayMessage;
            bool _sendNow;
            #endregion

        }

        /// <summary>
        /// Null until ViewModel is first read, and null again after CloseViewModel has run.
        /// </summary>
        private QBExpenseTrackerEmailCViewModel _ViewModel;

        /// <summary>
        /// Created once when the type is initialised; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly QBExpenseTrackerEmailCViewModelWrapper _Instance = new QBExpenseTrackerEmailCViewModelWrapper();
        public static QBExpenseTrackerEmailCViewModelWrapper Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Builds the view model on first read and subscribes to its notifications before calling
        /// AcceptSubscriptions, so later close requests reach the wrapper. Later reads return the
        /// cached instance, and construction errors are traced and rethrown.
        /// </summary>
        public QBExpenseTrackerEmailCViewModel ViewModel
        {
            get
            {
                if (null == _ViewModel)
                {
                    try
                    {
                        _ViewModel = new QBExpenseTrackerEmailCViewModel();

                        _ViewModel.PropertyChanged += ViewModel_PropertyChanged;

                        _ViewModel.AcceptSubscriptions();
                    }
                    catch (Exception ce)
                    {
                        if (null != _ViewModel)
                        {
                            ReleaseViewModel();
                        }

                        TraceMessage.Error(ce.ToString());

                        throw;
                    }
                }

                return _ViewModel;
            }
        }

        private QBExpenseTrackerEmailCViewModelWrapper()
        {
            return;
        }

        /// <summary>
        /// Property change valued may be:
        ///     ReleaseViewModel:  In this case, no action is taken.
        ///     CloseViewModel: In this case, the view model is shut down and released.
        /// </summary>
        /// <param name="sender">View Model sending the notification.</param>
        /// <param name="e">The property changed valued.</param>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ReleaseViewModel")
            {
                ReleaseViewModel();
            }
            else if (e.PropertyName == "CloseViewModel")
            {
                CloseViewModel();
            }
        }

        private void ReleaseViewModel()
        {
            return;
        }

        private void CloseViewModel()
        {
            try
            {
                if (null != _ViewModel)
                {
                    // Unsubscribing first stops the discarded view model from calling back into
                    // the wrapper. Setting _ViewModel to null makes the next ViewModel read build
                    // a fresh instance, and errors are only traced, so closing throws nothing back
                    // to the notifying code.
                    _ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    _ViewModel.Shutdown();
                    _ViewModel = null;
                }
            }
            catch (System.Exception ce)
            {
                TraceMessage.Error("Error in QBExpenseTrackerEmailCViewModel::CloseVieweModel" + ce.ToString());
            }
        }
    }
}
