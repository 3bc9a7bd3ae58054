/*
 * Gives every right-hand pane one base that reads the selected downloaded transaction through the
 * window control it was built with. It answers the transaction questions with neutral values that
 * a subclass overrides. Save passes the pane itself to a TransactionCreator as the transaction
 * source, turns the result into one XML string and sends it through the master controller's proxy.
 * The target walk shares m_nTargetIndex: SetFirstTarget resets it, and each SetNextTarget advances
 * it until GetTargetCount is reached.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>
    /// What every right-hand pane shares: the window it sits in, the selected downloaded transaction's values, the
    /// host's lists, the save through the host's create-transaction command, and the neutral answers of the members a
    /// pane has no use for.
    /// </summary>
    public abstract class RightHandSidePane : IRightHandSideUI, ITransaction
    {
        /// <summary>
        /// The window holding this pane; the downloaded values, the option selection, the data
        /// provider and the master controller are all reached through it.
        /// </summary>
        protected UICtrl_PelsaLin m_UICtrl_PelsaLin;
        /// <summary>
        /// Cursor of the target walk: set to 0 by SetFirstTarget and incremented by SetNextTarget.
        /// </summary>
        protected int m_nTargetIndex;

        protected RightHandSidePane(UICtrl_PelsaLin uiCtrl_PelsaLin)
        {
            m_UICtrl_PelsaLin = uiCtrl_PelsaLin;
        }

        /// <summary>
        /// Both properties ask the window on each use rather than keeping their own copy.
        /// </summary>
        protected UIDataProvider DataProvider { get { return m_UICtrl_PelsaLin.GetDataProvider(); } }
        protected UIMasterContorller MasterController { get { return m_UICtrl_PelsaLin.GetMasterController(); } }

        public abstract string GetPaneTypeName();
        /// <summary>The pane's control on the right-hand side.</summary>
        protected abstract Control PaneControl { get; }
        /// <summary>The title shown above the pane.</summary>
        public virtual string GetTitle() { return GetPaneTypeName(); }
        /// <summary>The other options offered with this pane, in the order of the option buttons.</summary>
        public virtual TransactionOption[] GetOptions() { return new TransactionOption[0]; }

        public virtual void RestoreRHSStateAccountListChanged(TransactionInfo currentTransactionInfo, Hashtable selectedNames) { }
        public virtual void RestoreRHSStateQBNamesListChanged(TransactionInfo currentTransactionInfo, Hashtable selectedNames) { }
        /// <summary>
        /// The default reports success and leaves selectedNames untouched.
        /// </summary>
        public virtual bool GetSelectedNamesIndexes(Hashtable selectedNames) { return true; }

        /// <summary>
        /// All the right-hand panes are placed at the same point in the window's right-hand panel,
        /// so BringToFront is needed to lift the pane shown above the others.
        /// </summary>
        public virtual void Show()
        {
            PaneControl.Show();
            PaneControl.BringToFront();
        }

        public virtual void Hide() { PaneControl.Hide(); }
        /// <summary>The host's lists changed (an item was added): the pane's combo boxes load them again.</summary>
        public virtual void DoRefreshDataBindingsAfterAddNew() { RefreshLists(); }
        protected virtual void RefreshLists() { }
        /// <summary>
        /// Initialization loads the lists the same way a refresh after an added item does.
        /// </summary>
        public virtual void Initialize() { RefreshLists(); }
        public abstract void Fill();
        public virtual void SaveCurrentView() { }
        public virtual void RestoreCurrentView() { }
        public virtual void Clear() { }

        /// <summary>Sends the transaction to the host's create-transaction command; a refusal is shown.</summary>
        public virtual bool Save(string strOLBTxnID, RenamingRulesData renamingRulesData)
        {
            // The creator receives the pane itself and reads its ITransaction answers, so the
            // overrides of a subclass decide the content of the XML.
            TransactionCreator txnCreator = new TransactionCreator();
            txnCreator.AddTransaction(this, strOLBTxnID, renamingRulesData);
            // The one-element array is passed by ref; on refusal, element 0 is what the message
            // box shows, so whatever the proxy leaves there becomes the error text.
            string[] strArray = new string[] { txnCreator.CreateXMLTransactionString() };
            if (MasterController.GetProxy().CreateQBTransaction(ref strArray))
                return true;
            MessageBox.Show(strArray[0], Resource.StrCreateTransactionError);
            return false;
        }

        public virtual void Edit(string strOLBTxnID, RenamingRulesData renamingRulesData) { }
        public virtual string GetEditMenuTitle() { return string.Empty; }
        public virtual int GetRowIndexForCellInitiatingAddNew() { return -1; }
        public virtual void LaunchRHView(WPF.Model.OlbTransaction transaction) { }

        public virtual TransactionOption GetCurrentOptionSelection()
        {
            TransactionOption[] options = GetOptions();
            int nSelection = m_UICtrl_PelsaLin.m_ctrlTransactionOptions.GetCurrentSelection();
            // Option selections count from 1, and 0 or any number past the option count gives
            // None. With two options, selection 2 gives the second option and selection 3 gives
            // None.
            return nSelection > 0 && nSelection <= options.Length ? options[nSelection - 1] : TransactionOption.None;
        }

        public virtual void RepositionPanelUp() { }
        public virtual void RepositionPanelDown() { }
        public virtual bool ValidationBeforeSave() { return true; }

        #region ITransaction
        public virtual string GetSpecialInstructions() { return string.Empty; }
        public virtual TxnType GetTransactionType() { return TxnType.None; }
        public virtual string GetTransactionTypeString() { return TxnTypeHelper.GetInstance().GetTranscationType(GetTransactionType()); }
        public virtual string GetDate() { return string.Empty; }
        public virtual string GetNumber() { return string.Empty; }
        public virtual string GetName() { return string.Empty; }
        /// <summary>
        /// GetTargetAmount falls back to GetAmount, so a pane that overrides neither sends the
        /// downloaded amount as both the amount and the target amount.
        /// </summary>
        public virtual string GetAmount() { return GetDownloadedAmount(); }
        public virtual string GetAccount() { return OLBUIUtility.GetThisAccountLongName(); }
        public virtual string GetMemo() { return string.Empty; }
        /// <summary>
        /// With the default count of 1 this returns TargetEnd at once, which gives the caller one
        /// target. With a count of 3 it returns TargetBegin; SetNextTarget then gives TargetNext at
        /// indexes 1 and 2 and TargetEnd at 3.
        /// </summary>
        public virtual TargetStatus SetFirstTarget() { m_nTargetIndex = 0; return GetTargetCount() > 1 ? TargetStatus.TargetBegin : TargetStatus.TargetEnd; }
        public virtual TargetStatus SetNextTarget() { m_nTargetIndex++; return m_nTargetIndex < GetTargetCount() ? TargetStatus.TargetNext : TargetStatus.TargetEnd; }
        protected virtual int GetTargetCount() { return 1; }
        public virtual string GetTargetAccount() { return string.Empty; }
        public virtual string GetTargetAmount() { return GetAmount(); }
        public virtual string GetTargetMemo() { return string.Empty; }
        public virtual string GetTargetName() { return string.Empty; }
        public virtual string GetTargetClass() { return string.Empty; }
        public virtual string GetTargetBillable() { return string.Empty; }
        public virtual string GetTargetCheckNumber() { return string.Empty; }
        public virtual string GetTargetTransactionTypeString() { return string.Empty; }
        public virtual string GetTargetType() { return string.Empty; }
        public virtual string GetTargetRecNum() { return string.Empty; }
        public virtual string GetTargetPayment() { return UIData.strZero; }
        #endregion

        /// <summary>The downloaded amount: the deposit for money in, else the payment.</summary>
        protected string GetDownloadedAmount()
        {
            string strDeposit = m_UICtrl_PelsaLin.GetLHSSelectedItemDeposit();
            // A deposit that is not empty wins even when a payment is also present; only a null or
            // empty deposit falls back to the payment.
            return string.IsNullOrEmpty(strDeposit) ? m_UICtrl_PelsaLin.GetLHSSelectedItemPayment() : strDeposit;
        }

        protected DateTime GetDownloadedDate()
        {
            DateTime date = OLBUIUtility.GetDateTime(m_UICtrl_PelsaLin.GetLHSSelectedItemDate());
            // When the selected item's date comes back as DateTime.MinValue, today's date is used
            // in its place.
            return date == DateTime.MinValue ? DateTime.Today : date;
        }

        /// <summary>The payee a new transaction starts with: the name a renaming rule gave the downloaded one.</summary>
        protected string GetDownloadedQBName()
        {
            return m_UICtrl_PelsaLin.GetLHSSelectedItemQBLongName();
        }

        protected static string FormatDate(DateTimePicker picker)
        {
            // The invariant culture fixes the month-day-year order with dashes, two-digit month
            // and day and a four-digit year, whatever the user's regional format is.
            return picker.Value.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
        }

        protected static decimal ParseAmount(object value)
        {
            decimal d;
            // NumberStyles.Number accepts a sign, thousands separators and a decimal point under
            // invariant rules; null, empty or unparsable input gives 0 instead of throwing. For
            // example, "1,234.50" gives 1234.50 and "abc" gives 0.
            return decimal.TryParse(Convert.ToString(value), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }

        protected DataView ListView(BindingSource binding)
        {
            // The result is null when the binding's data source is not a DataView.
            return binding.DataSource as DataView;
        }
    }
}
