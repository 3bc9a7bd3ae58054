/*
 * Opens a selected income transaction in QuickBooks when the user presses Enter in this grid, and
 * gives the "Num" column its own sort. On Enter key-up, OnKeyUp reads the selected
 * QBAllIncomeTransactionEntity and passes it to LaunchEditSelectedTransCommandExecute. That method
 * picks a "qbw:" command template from the entity's Type, fills in its TransId, and sends the
 * result through the ProxyToQb field. OnKeyDown swallows Enter so that the base grid never acts on
 * that key. OnSorting leaves every column except "Num" to the base grid.
 */
using System;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using Microsoft.Windows.Controls;
using QBExpenseTracker.Compare;
using QBExpenseTracker.Model;
using ExpenseTrackerAction = QBExpenseTracker.Model.QBExpenseTrackerEnvironment.ExpenseTrackerAction;
using SpecialAction = QBExpenseTracker.Model.QBExpenseTrackerEnvironment.ExpenseTrackerSpecialActionType;
using ManagedCommon.Utils;
using System.Windows.Data;
using ManagedCommon.Utils.Tracing;
using System.ComponentModel;

namespace QBExpenseTracker.Controls
{
    public class EnhancedDataGridIncomeTracker : EnhancedDataGrid
    {
        /// <summary>
        /// Sends the built command strings; one instance is created per grid and reused for every
        /// Enter press.
        /// </summary>
        ProxyToQb _proxyToQb = new ProxyToQb();
        /// <summary>
        /// Each template has one {0} slot that receives the transaction's TransId, e.g. Invoice
        /// with TransId 42 gives "qbw:invoice?MasterRecordNumber=42".
        /// </summary>
        private const string kQBCommandOpenInvoice = "qbw:invoice?MasterRecordNumber={0}";
        private const string kQBCommandOpenEstimate = "qbw:estimate?MasterRecordNumber={0}";
        private const string kQBCommandOpenReceivePayment = "qbw:recvpmts?MasterRecordNumber={0}";
        private const string kQBCommandOpenSalesOrder = "qbw:salesordermenu?MasterRecordNumber={0}";
        private const string kQBCommandOpenStatmentChange = "qbw:statement_charges?MasterRecordNumber={0}";
        private const string kQBCommandOpenCreditMemo = "qbw:creditmemo?MasterRecordNumber={0}";
        private const string kQBCommandOpenSalesReceipt = "qbw:cashsale?MasterRecordNumber={0}";
        private const string kQBCommandOpenGeneralJournal = "qbw:genjrnl?MasterRecordNumber={0}";



        #region ExpenseTracker Action Procesing Code

        /// <summary>
        /// Maps the entity's Type text to a command template by exact string match. A Type that
        /// matches no case leaves whatToDo as the empty string, and that empty string is still
        /// passed to OnExecuteQBCommandQBMoneyBar. Any exception, including one from a null entity,
        /// is logged and not rethrown.
        /// </summary>
        private void LaunchEditSelectedTransCommandExecute(QBAllIncomeTransactionEntity qbAllIncomeTransactionEntity)
        {
            try
            {
                string whatToDo = "";
                int transactionID = qbAllIncomeTransactionEntity.TransId;
                switch (qbAllIncomeTransactionEntity.Type)
                {
                    case "Invoice":
                        whatToDo = string.Format(kQBCommandOpenInvoice, transactionID);
                        break;
                    case "Estimate":
                        whatToDo = string.Format(kQBCommandOpenEstimate, transactionID);
                        break;
                    case "Sales Order":
                        whatToDo = string.Format(kQBCommandOpenSalesOrder, transactionID);
                        break;
                    case "Payment":
                        whatToDo = string.Format(kQBCommandOpenReceivePayment, transactionID);
                        break;
                    case "Sales Receipt":
                        whatToDo = string.Format(kQBCommandOpenSalesReceipt, transactionID);
                        break;
                    // Both labels open the same credit memo screen.
                    case "Credit Memo":
                    case "Credit Note":
                        whatToDo = string.Format(kQBCommandOpenCreditMemo, transactionID);
                        break;
                    case "Stmt Charge":
                        whatToDo = string.Format(kQBCommandOpenStatmentChange, transactionID);
                        break;
                    case "General Journal":
                        whatToDo = string.Format(kQBCommandOpenGeneralJournal, transactionID);
                        break;
                }
                _proxyToQb.OnExecuteQBCommandQBMoneyBar(whatToDo);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception caught in LaunchEditSelectedTransCommandExecute function " + ex.Message);
            }
        }

        /// <summary>
        /// Always reports that editing can begin and marks the query handled, so the base class's
        /// own check does not run.
        /// </summary>
        protected override void OnCanExecuteBeginEdit(CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter is marked handled here so that the base grid does not act on the key-down; the
            // transaction is opened on key-up instead.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                QBAllIncomeTransactionEntity item;
                // Enter does nothing when the current cell is in display column 0, when the column
                // or its header is missing, or when the header reads "ACTION". The key is still
                // marked handled in every one of these cases.
                if (this.CurrentCell.Column != null && this.CurrentCell.Column.DisplayIndex != 0 && this.CurrentCell.Column.Header != null && !this.CurrentCell.Column.Header.ToString().Equals("ACTION"))
                {
                    item = (QBAllIncomeTransactionEntity)this.SelectedItem;
                    if (item != null)
                    {
                        LaunchEditSelectedTransCommandExecute(item);
                    }
                }
                e.Handled = true;
                return;
            }
            base.OnKeyUp(e);
        }


        /// <summary>
        /// Sorting on "Num" replaces the default sort with a NaturalComparison on the default
        /// collection view. Every other column goes to the base implementation unchanged.
        /// </summary>
        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            try
            {
                DataGridColumn sortingColumn = eventArgs.Column;

                if (!sortingColumn.SortMemberPath.Equals("Num"))
                {
                    base.OnSorting(eventArgs);
                    return;
                }
                
                eventArgs.Handled = true;
                // Toggles the direction: Ascending becomes Descending, and both Descending and an
                // unsorted (null) column become Ascending.
                ListSortDirection direction = (eventArgs.Column.SortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
                eventArgs.Column.SortDirection = direction;
                // This cast throws if the default view is not a ListCollectionView; the catch
                // below logs that case and the sort is skipped.
                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(this.ItemsSource);
                lcv.CustomSort = new NaturalComparison(direction);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception caught in income tracker OnSorting function" + ex.Message);
            }

           
        }

        #endregion
    }
}
