/*
 * Sets up the UICtrl_PelsaLin user control and loads its table of downloaded transactions.
 * InitializeMapCtrlLists turns off tab stops on most child controls. It then fills a Hashtable
 * that maps each view key from Resource to a ListOfControls naming the child controls used by that
 * view. InitializeOLBDataTable is the public entry point: it refreshes the button text and, when
 * an account type is given, runs SetupOLBDataTable, which sorts and loads the binding, formats
 * columns and configures the grid. The logo and header-link steps run once each, guarded by
 * first-time flags that ResetFILogo or the first load clear and set.
 */
using OLBUICustomControlLibrary;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.XPath;

namespace PelsaLin
{
    public partial class UICtrl_PelsaLin : UserControl
    {
        /// <summary>
        /// Builds m_MapCtrlLists, one ListOfControls per view key, each holding the same shared
        /// child-control instances with a per-entry true/false argument whose meaning is defined by
        /// ListOfControls.
        /// </summary>
        private void InitializeMapCtrlLists()
        {
            // A fresh Hashtable replaces any earlier map, so a repeat call rebuilds every list
            // from empty. Hashtable.Add throws ArgumentException on a duplicate key, so every
            // Resource key below must be a distinct string.
            m_MapCtrlLists = new Hashtable();
            m_MapCtrlLists.Add(Resource.StrFirstTimePanel, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrNoDataToDisplay, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrExpense, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrExpenseDetails, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrDeposit, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrDepositWithLinkableTransactions, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrCreditCardCredit, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrCreditCardCreditDetails, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrCreditCardCharge, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrCreditCardChargeDetails, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrCreditCardPayment, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrJournalMoneyOut, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrPayQBBill, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrMatchedTransaction, new ListOfControls());
            m_MapCtrlLists.Add(Resource.StrManualMatch, new ListOfControls());

            // Clearing TabStop makes the Tab key skip these links, buttons and the split
            // container.
            m_LinkShowOptions.TabStop = false;
            m_MainSplitContainer.TabStop = false;
            m_BtnAcceptAddToQB.TabStop = false;
            m_BtnNotAMatch.TabStop = false;
            m_BtnFinishLater.TabStop = false;
            m_ctrlGeneralLinks.TabStop = false;
            m_LinkShowMatched.TabStop = false;
            m_LinkShowRenamed.TabStop = false;

            // The downloaded-transaction grid and its two buttons are likewise removed from Tab
            // navigation.
            m_ctrlDownloadedTransactions.m_DataGridView.TabStop = false;
            m_ctrlDownloadedTransactions.m_BtnAddMultiple.TabStop = false;
            m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete.TabStop = false;

            // In the simple transaction panel, the date, number, names, accounts, memo and
            // expenses grid stay reachable by Tab. Amount, the two details links and the remove
            // button are skipped.
            m_ctrlSimpleTransaction.m_DateTimePicker.TabStop = true;
            m_ctrlSimpleTransaction.m_TextBoxNumber.TabStop = true;
            m_ctrlSimpleTransaction.m_Amount.TabStop = false;
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.TabStop = true;
            m_ctrlSimpleTransaction.m_ComboBoxAccounts.TabStop = true;
            m_ctrlSimpleTransaction.m_TextBoxMemo.TabStop = true;
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.TabStop = true;
            m_ctrlSimpleTransaction.HideDetailsLink.TabStop = false;
            m_ctrlSimpleTransaction.ShowDetailsLink.TabStop = false;
            m_ctrlSimpleTransaction.m_BtnRemove.TabStop = false;

            // The deposit list grid is assigned twice here. The second assignment has no added
            // effect.
            m_ctrlDeposit.m_DateTimePicker.TabStop = false;
            m_ctrlDeposit.m_TabControlLinkableTransactions.TabStop = false;
            m_ctrlDeposit.m_DataGridViewDepositList.TabStop = false;
            m_ctrlDeposit.m_DataGridViewOpenInvoices.TabStop = false;
            m_ctrlDeposit.m_DataGridViewDepositList.TabStop = false;
            m_ctrlDeposit.m_LinkCashBack.TabStop = false;

            // All six credit card payment fields are taken out of Tab navigation.
            m_ctrlCCPaymentTransaction.m_DateTimePicker.TabStop = false;
            m_ctrlCCPaymentTransaction.m_TextBoxNumber.TabStop = false;
            m_ctrlCCPaymentTransaction.m_Amount.TabStop = false;
            m_ctrlCCPaymentTransaction.m_TextBoxMemo.TabStop = false;
            m_ctrlCCPaymentTransaction.m_ComboBoxQBName.TabStop = false;
            m_ctrlCCPaymentTransaction.m_ComboBoxQBAccount.TabStop = false;

            // Five bill payment controls are set. The accounts combo used in the PayQBBill list
            // below is not touched by this block.
            m_ctrlBillPaymentTable.m_ComboBoxQBNames.TabStop = false;
            m_ctrlBillPaymentTable.m_TextBoxMemo.TabStop = false;
            m_ctrlBillPaymentTable.m_TextBoxNumber.TabStop = false;
            m_ctrlBillPaymentTable.m_DateTimePicker.TabStop = false;
            m_ctrlBillPaymentTable.m_DataGridView.TabStop = false;

            m_ctrlMatchedTransaction.m_TextBoxMemo.TabStop = false;

            // All manual match inputs, including both radio buttons and the grid, are removed from
            // Tab navigation.
            m_ctrlManualMatch.m_DateTimePicker.TabStop = false;
            m_ctrlManualMatch.m_NumberTextBox.TabStop = false;
            m_ctrlManualMatch.m_TextBoxDescription.TabStop = false;
            m_ctrlManualMatch.m_TextBoxPaymentAmount.TabStop = false;
            m_ctrlManualMatch.m_TextBoxDepositAmount.TabStop = false;
            m_ctrlManualMatch.m_RadioButtonLast30Days.TabStop = false;
            m_ctrlManualMatch.m_RadioButtonAll.TabStop = false;
            m_ctrlManualMatch.m_DataGridView.TabStop = false;

            ////////////////////////////////////////
            ListOfControls ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrFirstTimePanel];
            ////
            ListCtrl.Add(this.m_LinkShowMatched, false);
            // The cast succeeds because the key was added above; a missing key would give null and
            // the following Add would throw NullReferenceException.
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            // The downloaded grid is passed with true in every list built here, which makes it the
            // one entry common to all fifteen views.
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrNoDataToDisplay];
            ////
            ListCtrl.Add(this.m_LinkShowMatched, false);
            // The no-data list receives the same three entries with the same flags as the
            // first-time list.
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrExpense];
            ////
            ListCtrl.Add(this.m_MainSplitContainer, false);
            // The Expense list covers the left grid and its buttons, the general links, the
            // options link and four option radio buttons, the simple transaction fields and the
            // accept button. m_MainSplitContainer is passed to Add a second time at the start of
            // the next group.
            ListCtrl.Add(this.m_LinkShowMatched, false);
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnAddMultiple, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete, false);

            ListCtrl.Add(this.m_MainSplitContainer, false);
            ListCtrl.Add(this.m_ctrlGeneralLinks, false);
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            // For Expense only the names and accounts combos get true among the transaction
            // fields. For example, the date picker goes in with false here but with true in the
            // ExpenseDetails list.
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DateTimePicker, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxQBNames, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxNumber, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxAccounts, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxMemo, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DataGridViewExpenses, false);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);
            
            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrExpenseDetails];
            ////
            ListCtrl.Add(this.m_MainSplitContainer, false);
            ListCtrl.Add(this.m_LinkShowMatched, false);
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnAddMultiple, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete, false);

            ListCtrl.Add(this.m_MainSplitContainer, false);
            ListCtrl.Add(this.m_ctrlGeneralLinks, false);
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            // This is the reverse of the Expense list: date, number, names, memo and the expenses
            // grid get true, and the accounts combo gets false.
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DateTimePicker, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxNumber, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxQBNames, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxAccounts, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxMemo, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DataGridViewExpenses, true);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);
            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrDeposit];
            ////
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            // Deposit lists leave out the split container, the matched and renamed links and the
            // general links, but keep the options link and radio buttons.
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            // Only the deposit date, memo and deposit list grid are added for the plain deposit
            // view.
            ListCtrl.Add(this.m_ctrlDeposit.m_DateTimePicker, true);
            ListCtrl.Add(this.m_ctrlDeposit.m_MemoTextBox1, true);
            ListCtrl.Add(this.m_ctrlDeposit.m_DataGridViewDepositList, true);


            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);
            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrDepositWithLinkableTransactions];
            ////
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            ListCtrl.Add(this.m_ctrlDeposit.m_DateTimePicker, true);
            ListCtrl.Add(this.m_ctrlDeposit.m_MemoTextBox1, true);
            // The linkable variant adds the tab control with true and the undeposited funds and
            // open invoices grids with false, between the memo and the deposit list grid.
            ListCtrl.Add(this.m_ctrlDeposit.m_TabControlLinkableTransactions, true);
            ListCtrl.Add(this.m_ctrlDeposit.m_DataGridViewUndepositedFunds, false);
            ListCtrl.Add(this.m_ctrlDeposit.m_DataGridViewOpenInvoices, false);
            ListCtrl.Add(this.m_ctrlDeposit.m_DataGridViewDepositList, true);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrCreditCardCredit];
            ////
            ListCtrl.Add(this.m_MainSplitContainer, false);
            // The credit card credit list matches the Expense list entry for entry, including the
            // flags and the repeated split container.
            ListCtrl.Add(this.m_LinkShowMatched, false);
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnAddMultiple, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete, false);

            ListCtrl.Add(this.m_MainSplitContainer, false);
            ListCtrl.Add(this.m_ctrlGeneralLinks, false);
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DateTimePicker, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxQBNames, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxNumber, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxAccounts, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxMemo, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DataGridViewExpenses, false);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrCreditCardCreditDetails];
            ////
            ListCtrl.Add(this.m_MainSplitContainer, false);
            // The credit card credit details list matches the ExpenseDetails list entry for entry.
            ListCtrl.Add(this.m_LinkShowMatched, false);
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnAddMultiple, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete, false);

            ListCtrl.Add(this.m_MainSplitContainer, false);
            ListCtrl.Add(this.m_ctrlGeneralLinks, false);
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DateTimePicker, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxNumber, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxQBNames, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxAccounts, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxMemo, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DataGridViewExpenses, true);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrCreditCardCharge];
            ////
            ListCtrl.Add(this.m_MainSplitContainer, false);
            // The credit card charge list again repeats the Expense pattern.
            ListCtrl.Add(this.m_LinkShowMatched, false);
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnAddMultiple, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete, false);

            ListCtrl.Add(this.m_MainSplitContainer, false);
            ListCtrl.Add(this.m_ctrlGeneralLinks, false);
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DateTimePicker, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxQBNames, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxNumber, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxAccounts, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxMemo, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DataGridViewExpenses, false);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrCreditCardChargeDetails];
            ////
            ListCtrl.Add(this.m_MainSplitContainer, false);
            // The credit card charge details list repeats the ExpenseDetails pattern.
            ListCtrl.Add(this.m_LinkShowMatched, false);
            ListCtrl.Add(this.m_LinkShowRenamed, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnAddMultiple, false);
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete, false);

            ListCtrl.Add(this.m_MainSplitContainer, false);
            ListCtrl.Add(this.m_ctrlGeneralLinks, false);
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DateTimePicker, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxNumber, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxQBNames, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_ComboBoxAccounts, false);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_TextBoxMemo, true);
            ListCtrl.Add(this.m_ctrlSimpleTransaction.m_DataGridViewExpenses, true);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrCreditCardPayment];
            ////
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            // The credit card payment view pairs the options controls with all five payment
            // fields, each passed true, although their tab stops were cleared above.
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            ListCtrl.Add(this.m_ctrlCCPaymentTransaction.m_ComboBoxQBAccount, true);
            ListCtrl.Add(this.m_ctrlCCPaymentTransaction.m_ComboBoxQBName, true);
            ListCtrl.Add(this.m_ctrlCCPaymentTransaction.m_DateTimePicker, true);
            ListCtrl.Add(this.m_ctrlCCPaymentTransaction.m_TextBoxNumber, true);
            ListCtrl.Add(this.m_ctrlCCPaymentTransaction.m_TextBoxMemo, true);


            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);

            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrPayQBBill];
            ////
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            // The bill payment view passes all six bill table controls with true, among them the
            // accounts combo, which has no TabStop setting above.
            ListCtrl.Add(this.m_LinkShowOptions, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton1, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton2, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton3, false);
            ListCtrl.Add(this.m_ctrlTransactionOptions.m_RadioButton4, false);

            ListCtrl.Add(this.m_ctrlBillPaymentTable.m_ComboBoxQBNames, true);
            ListCtrl.Add(this.m_ctrlBillPaymentTable.m_ComboBoxQBAccounts, true);
            ListCtrl.Add(this.m_ctrlBillPaymentTable.m_DateTimePicker, true);
            ListCtrl.Add(this.m_ctrlBillPaymentTable.m_TextBoxMemo, true);
            ListCtrl.Add(this.m_ctrlBillPaymentTable.m_TextBoxNumber, true);
            ListCtrl.Add(this.m_ctrlBillPaymentTable.m_DataGridView, true);


            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);
            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrMatchedTransaction];
            ////
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);


            // The matched view holds just the grid, the memo field with false, and the accept
            // button.
            ListCtrl.Add(this.m_ctrlMatchedTransaction.m_TextBoxMemo, false);
            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);
            ////////////////////////////////////////
            ListCtrl = (ListOfControls)this.m_MapCtrlLists[Resource.StrManualMatch];
            ////
            ListCtrl.Add(this.m_ctrlDownloadedTransactions.m_DataGridView, true);
            // The manual match view adds the options link without the radio buttons, then its own
            // fields.
            ListCtrl.Add(this.m_LinkShowOptions, false);

            ListCtrl.Add(this.m_ctrlManualMatch.m_DateTimePicker, false);
            ListCtrl.Add(this.m_ctrlManualMatch.m_NumberTextBox, false);
            ListCtrl.Add(this.m_ctrlManualMatch.m_TextBoxDescription, false);
            ListCtrl.Add(this.m_ctrlManualMatch.m_TextBoxPaymentAmount, false);
            ListCtrl.Add(this.m_ctrlManualMatch.m_TextBoxDepositAmount, false);
            // Among the manual match controls, only the two date-range radio buttons and the grid
            // are passed true. The five text and date inputs are passed false.
            ListCtrl.Add(this.m_ctrlManualMatch.m_RadioButtonLast30Days, true);
            ListCtrl.Add(this.m_ctrlManualMatch.m_RadioButtonAll, true);
            ListCtrl.Add(this.m_ctrlManualMatch.m_DataGridView, true);

            ListCtrl.Add(this.m_BtnAcceptAddToQB, true);
        }


        #region Public Methods

        /// <summary>
        /// Initial Bind of the OLBDataGridView and corresponding initialization
        /// </summary>
        /// <param name="strQBAccountType"></param>
        public void InitializeOLBDataTable(string strQBAccountType)
        {
            // m_bProcessingExternal is held true for the whole setup and reset to false at the
            // end.
            m_bProcessingExternal = true;


            // Button text is refreshed even when no account type is supplied.
            SetButtonText();
            // A null or empty account type skips the table setup entirely, so the grid keeps
            // whatever it showed before.
            if (!string.IsNullOrEmpty(strQBAccountType))
            {
                SetupOLBDataTable(strQBAccountType);
            }


            // No try/finally surrounds the setup, so an exception from SetupOLBDataTable leaves
            // the flag true.
            m_bProcessingExternal = false;
        }

        /// <summary>
        /// Sorts the OLB binding, loads it into the left grid, runs the one-time logo and
        /// header-link steps, formats the Deposit and Payment columns, updates counts, configures
        /// columns from the provider's XML iterator dictionary and relabels headers for the account
        /// type.
        /// </summary>
        public void SetupOLBDataTable(string strQBAccountType)
        {
            BindingSource srcOLBData = m_DataProvider.GetOLBDataBinding();
            // With no DataSource the sort state is left untouched, and the binding is still passed
            // to LoadData below.
            if (srcOLBData.DataSource != null)
            {
                if (srcOLBData.Count > 0)
                {
                    // A bare column name as the BindingSource.Sort string sorts ascending by the
                    // status column.
                    srcOLBData.Sort = UIData.strLHSDataColumnNameStatus;
                }
                else
                {
                    // With zero rows any earlier sort is cleared instead of applied.
                    srcOLBData.RemoveSort();
                }
                
            }

            // The column formatting calls below come after LoadData, so they apply to the table
            // just loaded.
            m_ctrlDownloadedTransactions.LoadData(srcOLBData);
            // These run only on their first call, because each is guarded by a first-time flag.
            InitializeFILogo();
            InitializeHeaderLinks();

            // Deposit and Payment are marked numeric and then right-justified.
            m_ctrlDownloadedTransactions.SetTableColumnNumeric(UIData.strLHSDataColumnNameDeposit);
            m_ctrlDownloadedTransactions.SetTableColumnNumeric(UIData.strLHSDataColumnNamePayment);

            m_ctrlDownloadedTransactions.SetTableColumnRightJustified(UIData.strLHSDataColumnNameDeposit);
            m_ctrlDownloadedTransactions.SetTableColumnRightJustified(UIData.strLHSDataColumnNamePayment);

            // Called after the header links, so on the first load it runs once the UnMatched
            // filter has been set.
            SetMatchedPreFillUnMatchedNumbers();

            // Column layout comes from the data provider's dictionary of XPath node iterators.
            m_ctrlDownloadedTransactions.ConfigureTable(m_DataProvider.GetXMLNodeIteratorDictionaryGridOLBData());

            // The header text is adjusted last, after the columns are configured.
            m_ctrlDownloadedTransactions.ChangeColumnHeaderText(strQBAccountType);
        }

        /// <summary>
        /// Re-arms the first-time flag so InitializeFILogo reloads the logo path from the master
        /// controller now and on no later call until it is re-armed again.
        /// </summary>
        public void ResetFILogo()
        {
            m_bFirstTimeFILogoInitializing = true;
            InitializeFILogo();
        }

        #endregion //Public Methods

        #region OLB Data

        /// <summary>
        /// Loads and applies the financial institution logo only while
        /// m_bFirstTimeFILogoInitializing is set.
        /// </summary>
        private void InitializeFILogo()
        {
            if (m_bFirstTimeFILogoInitializing)
            {
                String strFILogoPath = m_MasterController.GetFILogoPath();
                SetFILogo(strFILogoPath);
                // The flag is cleared only after SetFILogo returns, so an exception in between
                // leaves it set and the next call tries again.
                m_bFirstTimeFILogoInitializing = false;
            }
        }

        /// <summary>
        /// On the first table load only, sets both link captions to Show, selects unmatched rows as
        /// the only visible status and applies the matching provider filter.
        /// </summary>
        private void InitializeHeaderLinks()
        {
            if (m_bFirstTimeOLBDataTableInitializing)
            {

                m_LinkShowMatched.Text = "Show";
                m_LinkShowRenamed.Text = "Show";

                // These three status flags start as unmatched shown and matched and prefilled
                // hidden, in agreement with the filter below.
                m_bShowUnmatchedStatus = true;
                m_bShowMatchedStatus = false;
                m_bShowPrefillStatus = false;

                // The filter expression keeps rows whose Status column equals UnMatched, so
                // matched and prefilled rows stay hidden until a Show link is used.
                m_DataProvider.SetOLBDataFilter("Status='UnMatched'");

                // Cleared last, so later SetupOLBDataTable calls keep the user's current filter
                // and link captions.
                m_bFirstTimeOLBDataTableInitializing = false;
            }
        }

        #endregion //OLB Data

        #region Show/Hide Prefilled
        /// <summary>
        /// Sets the prefill flag before SetFilteredView so the refreshed view includes prefilled
        /// rows, then switches the link to offer hiding.
        /// </summary>
        public void DoShowPreFilledTransactions()
        {
            m_bShowPrefillStatus = true;
            SetFilteredView();
            // The ampersand makes the following letter i the link's mnemonic, shown underlined.
            m_LinkShowRenamed.Text = "H&ide";
        }

        /// <summary>
        /// Clears the prefill flag, refreshes the filtered view without prefilled rows, and
        /// restores the Show caption.
        /// </summary>
        public void DoHidePrefilledTransactions()
        {
            m_bShowPrefillStatus = false;
            SetFilteredView();
            // This caption carries no mnemonic ampersand, matching the text set in
            // InitializeHeaderLinks.
            m_LinkShowRenamed.Text = "Show";
        }
        #endregion //Show/Hide Prefilled  
    }
}
