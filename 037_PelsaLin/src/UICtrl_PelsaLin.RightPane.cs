/*
 * Handles the right-hand pane of the downloaded-transaction control: it adds new classes and
 * accounts from text typed into combo boxes, tracks whether the transaction being edited has
 * changed, validates its split accounts, and routes keyboard shortcuts and Finish Later or close
 * requests. Each add-new method blocks reentry with m_bAddNewForAddMultipleEntered, builds XML
 * from the typed text through SetParentAndNewChild and GenerateAddNewXML, passes it to
 * m_MasterController, then refreshes data bindings and sets the combo text again. Dirty tracking
 * compares m_InitialTransactionInfo, captured after the pane is displayed, with a fresh read in
 * m_CurrentTransactionInfo. HandleRHSDirtyState uses that comparison to confirm discarding edits
 * before moving or closing. The Enter and Ctrl+Enter paths share flags that decide whether an
 * accept command is ignored, postponed, or queued through BeginInvoke.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OLBCustomerCentralClient;
using OLBUICustomControlLibrary;
using ManagedCommon.Model;
using Microsoft.Win32;



namespace PelsaLin
{
    public partial class UICtrl_PelsaLin : UserControl
    {
        /// <summary>
        /// Creates a new class from the text typed into ctrl. Unlike the account variants, this
        /// method catches every exception from the XML and add steps and shows it in a message box
        /// instead of rethrowing it.
        /// </summary>
        public void AddNewQBClass(ComboBoxQB ctrl)
        {
            // The guard is set before any work and cleared on each exit path below. A second call
            // that arrives while the first is still running, such as one from Ctrl+Enter, is
            // dropped instead of adding the same item twice.
            if (m_bAddNewForAddMultipleEntered == true) // to catch use of Ctrl+Enter
                return;
            else
                m_bAddNewForAddMultipleEntered = true;

            try
            {
                String strOLBECAccountType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
                AddNewData addNewData = new AddNewData();

                // The typed text is the name requested for the new item; SetParentAndNewChild
                // copies it into addNewData before the data is serialised to XML.
                String strNewChildQBItemName = ctrl.GetUserTypedTextForAddNew();
                String strNewCreatedQBName = String.Empty;

                SetParentAndNewChild(strNewChildQBItemName, addNewData);

                String strNewElememtXML = GenerateAddNewXML(addNewData);

                // The controller returns the name it actually created. A null or empty result
                // means nothing was added, and the else branch puts the user's typed text back
                // into the combo.
                strNewCreatedQBName = m_MasterController.AddNewQBClass(strNewElememtXML);
                if (!String.IsNullOrEmpty(strNewCreatedQBName))
                {
                    // The payee is read before the class list is re-read and rebound so it can be
                    // written back into the payee combo after the refresh below.
                    String strCurrentPayeeName = m_ctrlSimpleTransaction.GetPayeeName();
                    // Update ComboBoxes
                    m_DataProvider.ReadQBClasses();
                    // If the re-read flagged non-printable characters, the method stops here and
                    // only clears the reentry guard. HandleFocusBackToGridAfterAddNew is skipped
                    // on this path.
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    // The controller-wide refresh runs first; the add-multiple control, when it
                    // exists, then rebinds its class list to the split-table binding.
                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_UICtrl_AddMultiple != null)
                    {
                        // The non-printable check is repeated after this refresh because the new
                        // binding can raise the flag again, and the method then stops the same way
                        // as above.
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForClasses(m_DataProvider.GetQBClassesSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }

                    // This needs to be specifcally done at this point to handle add multiple case properly 
                    if (ctrl != null)
                        if (ctrl.IsInsideGrid())
                            OLBUIUtility.InitializeComboBox((DataView)m_DataProvider.GetQBClassesSplitTableDataBinding().DataSource, ctrl);

                    // Writes back the payee captured before the refresh, using SetFormattedText on
                    // the simple transaction's payee combo.
                    m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetFormattedText(strCurrentPayeeName);

                    // The created name goes into the edit text only if IsNameOnList finds it in
                    // the class grid combo's list; otherwise the edit text is emptied, so the
                    // combo does not show a name that is missing from its list.
                    if (IsNameOnList(ctrl, strNewCreatedQBName, OLBUIUtility.GetStrClassGridComboBox()) == true)
                        ctrl.SetEditPortionText(strNewCreatedQBName, false);
                    else
                        ctrl.SetEditPortionText("", false);

                }
                else
                {
                    // On a failed add the typed text is restored. The cursor is placed at the end
                    // only when there is text; an empty or null name passes false.
                    Boolean bLeaveCursorLocationAtEnd = true;
                    if (String.IsNullOrEmpty(strNewChildQBItemName))
                        bLeaveCursorLocationAtEnd = false;
                    ctrl.SetEditPortionText(strNewChildQBItemName, bLeaveCursorLocationAtEnd);
                }
            }
            catch( Exception ex )
            {
                // Invalid-XML-character exceptions get the dedicated non-printable-characters
                // message; any other exception is shown in full through ex.ToString().
                if (OLBUIUtility.IsXMLInvalidCharacterException(ex) == true)
                    m_MasterController.ShowMessageBoxNonPrintableCharacters();
                else
                    MessageBox.Show(ex.ToString());
            }

            // This line is reached after a successful add, a failed add or a caught exception, but
            // not after the early returns for non-printable characters.
            HandleFocusBackToGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
  	 }

        /// <summary>
        /// Re-reads names, then refreshes the accounts binding, then re-reads classes, all from
        /// m_DataProvider, in that order.
        /// </summary>
        public void RefreshListsDataBindings()
        {
            m_DataProvider.ReadQBNames();
            m_DataProvider.RefreshQBAccountsDataBinding();
            m_DataProvider.ReadQBClasses();
        }

        /// <summary>
        /// Adds a new account from the credit-card payment pane. Before XML generation,
        /// GetAddNewAccountData fills addNewData with account-specific data for the combo's
        /// workflow type. Exceptions from XML generation or the controller call are rethrown to the
        /// caller; exceptions from the refresh steps are shown in a message box.
        /// </summary>
        public void AddNewQBAccountForCCPayment(ComboBoxQB ctrl)
        {
            if (m_bAddNewForAddMultipleEntered == true) // to catch use of Ctrl+Enter
                return;
            else
                m_bAddNewForAddMultipleEntered = true;

            // This workflow type comes from the combo's user data and is passed to
            // GetAddNewAccountData, which selects what account data goes into the XML.
            String strOLBECAccountType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            AddNewData addNewData = new AddNewData();

            String strNewChildQBItemName = ctrl.GetUserTypedTextForAddNew();
            String strNewCreatedQBName = String.Empty;

            SetParentAndNewChild(strNewChildQBItemName, addNewData);

            GetAddNewAccountData(strOLBECAccountType, addNewData);

            try
            {
                String strNewElememtXML = GenerateAddNewXML(addNewData);

                strNewCreatedQBName = m_MasterController.AddNewQBAccount(strNewElememtXML);
            }
            catch
            {
                // The guard is cleared before rethrowing; if it stayed set, every later add-new
                // call would return at once.
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }
            if (!String.IsNullOrEmpty(strNewCreatedQBName))
            {
                try
                {
                    // The credit-card payment's payee is saved before the account binding is
                    // refreshed and is written back into its combo afterwards.
                    String strCurrentPayeeName = m_ctrlCCPaymentTransaction.PayeeName;

                    // Only the accounts binding is refreshed here, followed by the controller-wide
                    // refresh. Each step is checked for non-printable characters, and a positive
                    // check ends the method without focus handling.
                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    m_ctrlCCPaymentTransaction.m_ComboBoxQBName.SetFormattedText(strCurrentPayeeName);
                    // The created name is placed without an IsNameOnList check. The bill-payment
                    // and simple-transaction variants do check the name.
                    ctrl.SetEditPortionText(strNewCreatedQBName, false);
                }
                catch (Exception ex)
                {
                    if (OLBUIUtility.IsXMLInvalidCharacterException(ex) == true)
                        m_MasterController.ShowMessageBoxNonPrintableCharacters();
                    else
                        MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                Boolean bLeaveCursorLocationAtEnd = true;
                if (String.IsNullOrEmpty(strNewChildQBItemName))
                    bLeaveCursorLocationAtEnd = false;
                ctrl.SetEditPortionText(strNewChildQBItemName, bLeaveCursorLocationAtEnd);
            }

            HandleFocusBackToGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
        }

        /// <summary>
        /// Follows the same flow as the credit-card variant, but it saves and restores the vendor
        /// of the bill payment table. It also checks the new name against the account grid combo's
        /// list before showing it.
        /// </summary>
        public void AddNewQBAccountForBillPayment(ComboBoxQB ctrl)
        {
            if (m_bAddNewForAddMultipleEntered == true) // to catch use of Ctrl+Enter
                return;
            else
                m_bAddNewForAddMultipleEntered = true;

            String strOLBECAccountType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            AddNewData addNewData = new AddNewData();

            String strNewChildQBItemName = ctrl.GetUserTypedTextForAddNew();
            String strNewCreatedQBName = String.Empty;

            SetParentAndNewChild(strNewChildQBItemName, addNewData);

            GetAddNewAccountData(strOLBECAccountType, addNewData);

            try
            {
                String strNewElememtXML = GenerateAddNewXML(addNewData);

                strNewCreatedQBName = m_MasterController.AddNewQBAccount(strNewElememtXML);
            }
            catch
            {
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }
            if (!String.IsNullOrEmpty(strNewCreatedQBName))
            {
                try
                {
                    // The vendor is read before the refresh so it can be written back into the
                    // bill payment table's name combo after rebinding.
                    String strCurrentPayeeName = m_ctrlBillPaymentTable.GetVendor();

                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    m_ctrlBillPaymentTable.m_ComboBoxQBNames.SetFormattedText(strCurrentPayeeName);
                    // If the new account is not found in the account grid combo's list, the edit
                    // text is emptied instead of showing the name.
                    if (IsNameOnList(ctrl, strNewCreatedQBName, OLBUIUtility.GetStrAccountGridComboBox()) == true)
                        ctrl.SetEditPortionText(strNewCreatedQBName, false);
                    else
                        ctrl.SetEditPortionText("", false);
                }
                catch (Exception ex)
                {
                    if (OLBUIUtility.IsXMLInvalidCharacterException(ex) == true)
                        m_MasterController.ShowMessageBoxNonPrintableCharacters();
                    else
                        MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                Boolean bLeaveCursorLocationAtEnd = true;
                if (String.IsNullOrEmpty(strNewChildQBItemName))
                    bLeaveCursorLocationAtEnd = false;
                ctrl.SetEditPortionText(strNewChildQBItemName, bLeaveCursorLocationAtEnd);
            }

            HandleFocusBackToGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
        }

        /// <summary>
        /// Deposits use the same add-account path as simple transactions, including saving and
        /// restoring the simple transaction's payee.
        /// </summary>
        public void AddNewQBAccountForDeposit(ComboBoxQB ctrl)
        {
            AddNewQBAccount(ctrl);
        }

        /// <summary>
        /// Forwards to AddNewQBAccount without any transaction-specific handling.
        /// </summary>
        public void AddNewQBAccountForSimpleTransaction(ComboBoxQB ctrl)
        {
            AddNewQBAccount(ctrl);
        }

        /// <summary>
        /// Shared add-account path for deposits and simple transactions. Beyond the credit-card
        /// flow, it refreshes the add-multiple control's accounts when that control exists. It also
        /// reinitialises a combo that sits in a grid before setting its text.
        /// </summary>
        public void AddNewQBAccount(ComboBoxQB ctrl)
        {
            if (m_bAddNewForAddMultipleEntered == true) // to catch use of Ctrl+Enter
                return;
            else
                m_bAddNewForAddMultipleEntered = true;

            String strOLBECAccountType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            AddNewData addNewData = new AddNewData();

            String strNewChildQBItemName = ctrl.GetUserTypedTextForAddNew();
            String strNewCreatedQBName = String.Empty;

            SetParentAndNewChild(strNewChildQBItemName, addNewData);

            GetAddNewAccountData(strOLBECAccountType, addNewData);

            try
            {
                String strNewElememtXML = GenerateAddNewXML(addNewData);

                strNewCreatedQBName = m_MasterController.AddNewQBAccount(strNewElememtXML);
            }
            catch
            {
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }
            if (!String.IsNullOrEmpty(strNewCreatedQBName))
            {
                try
                {
                    // The simple transaction's payee is captured here because the binding
                    // refreshes below can change that combo's display, and it is restored after
                    // them.
                    String strCurrentPayeeName = m_ctrlSimpleTransaction.GetPayeeName();

                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    // The add-multiple control gets the split-table accounts binding, not the
                    // plain accounts binding used below to reinitialise a grid combo.
                    if (m_UICtrl_AddMultiple != null)
                    {
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForAccounts(m_DataProvider.GetQBAccountsSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }

                    // This needs to be specifcally done at this point to handle add multiple case properly 
                    if( ctrl != null )
                        if( ctrl.IsInsideGrid() )                        
                            OLBUIUtility.InitializeComboBox((DataView)m_DataProvider.GetQBAccountsDataBinding().DataSource, ctrl);

                    // Restores the payee text saved before the refresh sequence.
                    m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetFormattedText(strCurrentPayeeName);
                    // The new account appears only if IsNameOnList finds it in the account grid
                    // combo's list; otherwise the edit text is set to an empty string.
                    if (IsNameOnList(ctrl, strNewCreatedQBName, OLBUIUtility.GetStrAccountGridComboBox()) == true)
                        ctrl.SetEditPortionText(strNewCreatedQBName, false);
                    else
                        ctrl.SetEditPortionText("", false);
                }
                catch (Exception ex)
                {
                    if (OLBUIUtility.IsXMLInvalidCharacterException(ex) == true)
                        m_MasterController.ShowMessageBoxNonPrintableCharacters();
                    else
                        MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                Boolean bLeaveCursorLocationAtEnd = true;
                if (String.IsNullOrEmpty(strNewChildQBItemName))
                    bLeaveCursorLocationAtEnd = false;
                ctrl.SetEditPortionText(strNewChildQBItemName, bLeaveCursorLocationAtEnd);
            }

            HandleFocusBackToGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
        }

        /// <summary>
        /// Variant for the add-multiple grid that does not run the controller-wide refresh or the
        /// add-multiple control refresh. It reinitialises ctrl from the accounts binding whether or
        /// not it is inside a grid, and it returns focus through
        /// HandleFocusBackToAddMultipleGridAfterAddNew.
        /// </summary>
        public void AddNewQBAccountAddMultipleForWPF(ComboBoxQB ctrl)
        {
            if (m_bAddNewForAddMultipleEntered == true) // to catch use of Ctrl+Enter
                return;
            else
                m_bAddNewForAddMultipleEntered = true;

            String strOLBECAccountType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            AddNewData addNewData = new AddNewData();

            String strNewChildQBItemName = ctrl.GetUserTypedTextForAddNew();
            String strNewCreatedQBName = String.Empty;

            SetParentAndNewChild(strNewChildQBItemName, addNewData);

            GetAddNewAccountData(strOLBECAccountType, addNewData);

            try
            {
                String strNewElememtXML = GenerateAddNewXML(addNewData);

                strNewCreatedQBName = m_MasterController.AddNewQBAccount(strNewElememtXML);
            }
            catch
            {
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }
            if (!String.IsNullOrEmpty(strNewCreatedQBName))
            {
                try
                {
                    String strCurrentPayeeName = m_ctrlSimpleTransaction.GetPayeeName();

                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    // The binding's DataSource is cast to DataView; if it is any other type, the
                    // cast throws InvalidCastException, which the catch below reports in a message
                    // box.
                    if (ctrl != null)
                        OLBUIUtility.InitializeComboBox((DataView)m_DataProvider.GetQBAccountsDataBinding().DataSource, ctrl);
                   
                    // The created name is set directly, without checking it against the combo's
                    // list.
                    ctrl.SetEditPortionText(strNewCreatedQBName, false);
                }
                catch (Exception ex)
                {
                    if (OLBUIUtility.IsXMLInvalidCharacterException(ex) == true)
                        m_MasterController.ShowMessageBoxNonPrintableCharacters();
                    else
                        MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                Boolean bLeaveCursorLocationAtEnd = true;
                if (String.IsNullOrEmpty(strNewChildQBItemName))
                    bLeaveCursorLocationAtEnd = false;
                ctrl.SetEditPortionText(strNewChildQBItemName, bLeaveCursorLocationAtEnd);
            }

            HandleFocusBackToAddMultipleGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
        }


        /// <summary>
        /// Follows the same sequence as AddNewQBAccount, but it sets the created name without an
        /// IsNameOnList check and returns focus to the add-multiple grid instead of the normal
        /// grid.
        /// </summary>
        public void AddNewQBAccountAddMultiple(ComboBoxQB ctrl)
        {
            if (m_bAddNewForAddMultipleEntered == true) // to catch use of Ctrl+Enter
                return;
            else
                m_bAddNewForAddMultipleEntered = true;

            String strOLBECAccountType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            AddNewData addNewData = new AddNewData();

            String strNewChildQBItemName = ctrl.GetUserTypedTextForAddNew();
            String strNewCreatedQBName = String.Empty;

            SetParentAndNewChild(strNewChildQBItemName, addNewData);

            GetAddNewAccountData(strOLBECAccountType, addNewData);

            try
            {
                String strNewElememtXML = GenerateAddNewXML(addNewData);

                strNewCreatedQBName = m_MasterController.AddNewQBAccount(strNewElememtXML);
            }
            catch
            {
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }
            if (!String.IsNullOrEmpty(strNewCreatedQBName))
            {
                try
                {
                    String strCurrentPayeeName = m_ctrlSimpleTransaction.GetPayeeName();

                    // The steps below run in this order: accounts binding, controller-wide
                    // refresh, then the add-multiple control. Each is followed by a
                    // non-printable-character check that ends the method early.
                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    if (m_UICtrl_AddMultiple != null)
                    {
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForAccounts(m_DataProvider.GetQBAccountsSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected() == true)
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }

                    // This needs to be specifcally done at this point to handle add multiple case properly 
                    if (ctrl != null)
                        if (ctrl.IsInsideGrid())
                            OLBUIUtility.InitializeComboBox((DataView)m_DataProvider.GetQBAccountsDataBinding().DataSource, ctrl);

                    m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetFormattedText(strCurrentPayeeName);
                    // Unlike AddNewQBAccount, the name is shown even if it is not on the combo's
                    // list.
                    ctrl.SetEditPortionText(strNewCreatedQBName, false);
                }
                catch (Exception ex)
                {
                    if (OLBUIUtility.IsXMLInvalidCharacterException(ex) == true)
                        m_MasterController.ShowMessageBoxNonPrintableCharacters();
                    else
                        MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                Boolean bLeaveCursorLocationAtEnd = true;
                if (String.IsNullOrEmpty(strNewChildQBItemName))
                    bLeaveCursorLocationAtEnd = false;
                ctrl.SetEditPortionText(strNewChildQBItemName, bLeaveCursorLocationAtEnd);
            }

            // Focus goes to the add-multiple grid; the guard is then cleared so the next add-new
            // request is accepted.
            HandleFocusBackToAddMultipleGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
        }
        
        /// <summary>
        /// Fits the control to the primary screen. A dimension larger than the screen is shrunk by
        /// _ScreenMargin pixels but never below MinimumSize, and that side is then not anchored, so the main
        /// panel does not stretch with it.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // A flag stays true when that dimension already fits on the screen and becomes false
            // when it is shrunk; the anchoring choice below depends on these flags.
            Boolean bWidthAdjusted = true;
            Boolean bHeightAdjusted = true;

            int width = Size.Width;
            int height = Size.Height;

            // Uses the full bounds of the primary screen as the limit, whichever screen the
            // control is actually on.
            Rectangle desktopBounds = Screen.PrimaryScreen.Bounds;

            if (desktopBounds.Width < width)
            {
                // Example: with a screen height of 768 and a control height of 900, height becomes
                // 768 minus _ScreenMargin, is raised to MinimumSize.Height if that is larger, and
                // the Bottom anchor is later dropped.
                width = desktopBounds.Width - _ScreenMargin;
                if (MinimumSize.Width > width)
                    width = MinimumSize.Width;
                bWidthAdjusted = false;
            }
            if (desktopBounds.Height < height)
            {
                height = desktopBounds.Height - _ScreenMargin;
                if (MinimumSize.Height > height)
                    height = MinimumSize.Height;
                bHeightAdjusted = false;
            }
            // Places the control at the parent's origin; a dimension that fit keeps its original
            // size.
            SetBounds(0, 0, width, height);

            // Each side that was shrunk loses its anchor. Left and Top are always kept, giving
            // four combinations, with both flags true keeping all four anchors.
            if (bHeightAdjusted & bWidthAdjusted)
                m_PanelMain.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            else if (bHeightAdjusted)
                m_PanelMain.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
            else if (bWidthAdjusted)
                m_PanelMain.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            else
                m_PanelMain.Anchor = AnchorStyles.Left | AnchorStyles.Top;


            // Button captions come from Resource before RestoreLayout runs; SaveLayout is called
            // as its counterpart in DoProcesFinishLaterButtonClick.
            m_BtnFinishLater.Text = Resource.StrBtnTxtFinishLater;
            m_ctrlDownloadedTransactions.m_BtnAddMultiple.Text = Resource.StrBtnTxtAddMultiple;
            m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete.Text = Resource.StrBtnTxtDelete;

            RestoreLayout();
        }

        public void SetAcceptAdd2QBButtonText(String strButtonText)
        {
            m_BtnAcceptAddToQB.Text = strButtonText;
        }

        public void SetRightSideTitleLabelText(String strTitleText)
        {
            m_LabelRightSideTitle.Text = strTitleText;
        }

        /// <summary>
        /// Returns true only for Yes, meaning the edits are discarded; a No answer keeps the edits
        /// and returns false.
        /// </summary>
        private bool DoesUserWantToContinue()
        {
            System.Windows.MessageBoxResult messageBoxResult = CustomMessageBox.Show("Do you want to discard the changes you made to this transaction?", "Bank Feeds ", System.Windows.MessageBoxButton.YesNo);
            if (System.Windows.MessageBoxResult.Yes == messageBoxResult)
                return true;
            return false;

          
        }

        /// <summary>
        /// Shows a wait cursor while the current pane is chosen and filled. The previous cursor is
        /// restored only if neither controller call throws.
        /// </summary>
        private void DisplayRightSideUIForNoLHSItem()
        {
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            m_MasterController.SetCurrentRHSPanel();
            m_MasterController.UpdateRightHandSide( true );
            Cursor.Current = previousCursor;
        }

        public void ClearPreviouslySelectedSimpleTransactionPayee()
        {
            m_MasterController.ClearPreviouslySelectedPayee();
        }

        /// <summary>
        /// When bUpdate is true, the pane is rebuilt and the initial snapshot is taken again, so
        /// dirty tracking starts from the newly displayed state. When bUpdate is false, the
        /// existing pane is only shown. In both cases the postpone-save flag is cleared.
        /// </summary>
        private void DisplayRightSideUIForLHSSelectedItem(bool bUpdate)
        {
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            
            if (bUpdate == true)
            {
                m_MasterController.SetCurrentRHSPanel();
                // Preserving the view updates the pane in place. Otherwise the previous payee is
                // cleared and the update runs with SwapUI turned on only for that call.
                if (m_bPreserveRHSViewStateWhenUpdating == true)
                {
                    m_MasterController.UpdateRightHandSide(true);
                }
                else
                {
                    ClearPreviouslySelectedSimpleTransactionPayee();
                    m_MasterController.SetSwapUI(true);
                    m_MasterController.UpdateRightHandSide(true);
                    m_MasterController.SetSwapUI(false);
                }
                // The snapshot is skipped when non-printable characters were detected, which
                // leaves the previous initial and current info in place.
                if (!m_MasterController.GetNonPrintableCharactersDetected())
                    SetInitialAndCurrentTransactionInfo();
            }
            else
            {
                    m_MasterController.ShowRightHandSide();
            }

            //if we are simple trasaction mode (if false, then we are Suggested Match mode)
            m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;

            Cursor.Current = previousCursor;
        }

        /// <summary>
        /// Both fields refer to the same object until SetCurrentTransactionInfo assigns whatever
        /// GetCurrentRHSTransactionInfo returns.
        /// </summary>
        public void SetInitialAndCurrentTransactionInfo()
        {
            m_InitialTransactionInfo = m_MasterController.GetTransactionInfo();
            m_CurrentTransactionInfo = m_InitialTransactionInfo;
        }

        /// <summary>
        /// Returns true without checks when the pane is not dirty. Otherwise it checks, in order:
        /// an account equal to this account, AP together with AR, and more than one AP or AR, each
        /// returning false after a message. A retained-earnings account then needs OK to pass.
        /// Example: split accounts of types AP and AP give RHSAPCount 2, which fails the
        /// multiple-AP check; AP and AR fail the mixed check first.
        /// </summary>
        public bool ValidateTransactionInfo()
        {
            if (IsRHSDirty() == true)
            {   
                int RHSAPCount = 0;
                int RHSARCount = 0;

                bool bCheckForWarningAboutRetainedEarnings = false;
                bool bRHSContainsRetainedEarningsItem = false;
                bool bUsingAccountBeingModified = false;

                bCheckForWarningAboutRetainedEarnings = m_DataProvider.IsRetainedEarningsWarningPreferenceOn();
                if (bCheckForWarningAboutRetainedEarnings)
                    m_MasterController.GetQBRetainedEarningsAccountName();

                // Split lines with a null or empty account are skipped and count toward no rule.
                foreach (TransactionTargetInfo targetInfo in m_CurrentTransactionInfo.listTransactionTargetInfo)
                {
                    if (!String.IsNullOrEmpty(targetInfo.strAccount))
                    {
                        String strFullAccountNameHasCharacterEntites = targetInfo.strAccount;
                        // Account names in the split are stored with character entities, such as
                        // &amp;, so they are decoded before the type lookups and the comparison
                        // with this account's name.
                        String strFullAccountName = System.Web.HttpUtility.HtmlDecode(strFullAccountNameHasCharacterEntites);
                        // The type is compared with the AP and AR resource strings; any other type
                        // counts toward neither total.
                        String strType = GetAccountType(strFullAccountName);
                        if (strType.Equals(Resource.StrAccountTypeAP))
                        {
                            RHSAPCount++;
                        }
                        else if (strType.Equals(Resource.StrAccountTypeAR))
                        {
                            RHSARCount++;
                        }
                        if (bCheckForWarningAboutRetainedEarnings  )   
                        {
                            // The special type is looked up only when the retained-earnings
                            // preference is on; a null or empty result never matches.
                            String strSpecialType = GetAccountSpecialType(strFullAccountName);
                            if (!String.IsNullOrEmpty(strSpecialType) && strSpecialType.Equals(UIData.strAccountSpecialTypeRetainedEarnings))
                            {
                                bRHSContainsRetainedEarningsItem = true; 
                            }
                        }
                        // This check runs for every non-empty account, whatever its type, and one
                        // match is enough to fail validation.
                        if (!ValidateAccountNotCurrentAccount(strFullAccountName))
                        {
                            bUsingAccountBeingModified = true;
                        }
                    }
                }

                // The current-account check comes first, so it takes precedence over the AP/AR and
                // retained-earnings messages.
                if (bUsingAccountBeingModified == true)
                {
                    StringBuilder strBuilderMsg = new StringBuilder();
                    strBuilderMsg.Append(Resource.StrValidationCurrentAccountMsg1);
                    strBuilderMsg.Append(m_MasterController.GetQBAccountName());
                    strBuilderMsg.Append(Resource.StrValidationCurrentAccountMsg2);
                    MessageBox.Show(strBuilderMsg.ToString(), Resource.StrValidationCurrentAccountInUse);
                    return false;
                }

                // Example: one AP line and one AR line give counts 1 and 1, which fail here before
                // the multiple-of-one-type check runs.
                if (RHSAPCount > 0 && RHSARCount > 0)
                {
                    MessageBox.Show(Resource.StrWarningCantUseAPAndARtypes, Resource.StrTitleValidationWarning, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }

                if (RHSAPCount > 1 || RHSARCount > 1)
                {
                    MessageBox.Show(Resource.StrWarningCantUseMultipleAPorARtypes, Resource.StrTitleValidationWarning, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }

                // Reached only when every earlier check passed, so this confirmation never appears
                // together with a validation error. OK returns true and Cancel returns false.
                if( ( bCheckForWarningAboutRetainedEarnings ) & ( bRHSContainsRetainedEarningsItem) )
                {
                    DialogResult confirmRetainedEarningsResult = MessageBox.Show(Resource.StrWarningUsingQBRetainedEarningsAccount, Resource.StrTitleValidationWarning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (DialogResult.OK == confirmRetainedEarningsResult)
                        return true;
                    else
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the decoded account name with GetThisAccountLongName using String.Equals, which
        /// is an exact, case-sensitive match.
        /// </summary>
        private bool ValidateAccountNotCurrentAccount(String strAccountBeingUsed)
        {
            bool bIsValid = true;
            if (OLBUIUtility.GetThisAccountLongName().Equals(strAccountBeingUsed))
            {
                bIsValid = false;
            }
            return bIsValid;
        }

        /// <summary>
        /// Returns false when no snapshot has been taken yet. Otherwise each call replaces
        /// m_CurrentTransactionInfo with a fresh read before comparing, so callers always compare
        /// against the pane's present contents.
        /// </summary>
        public bool IsRHSDirty()
        {
            if (m_InitialTransactionInfo == null || m_CurrentTransactionInfo == null)
                return false;
            
            SetCurrentTransactionInfo();

            // Comparison must always be made with initial as the object we call the method on.
            if (m_InitialTransactionInfo.IsEqual(m_CurrentTransactionInfo))
                return false;
            else
                return true;
        }

        private void SetCurrentTransactionInfo()
        {
            // The re-read is keyed by the initial transaction's ID, payee, renamed payee and memo,
            // so these downloaded-side values come from the snapshot and not from the pane.
            String strTransactionID = m_InitialTransactionInfo.bankTransactionInfo.strOLBTxnID;
            String strInitialLHSPayee = m_InitialTransactionInfo.bankTransactionInfo.strDownloadedTransactionPayee;
            String strInitialLHSRenamedPayee = m_InitialTransactionInfo.bankTransactionInfo.strDownloadedTransactionRenamedPayee;
            String strInitialMemo = m_InitialTransactionInfo.bankTransactionInfo.strDownloadedTransactionMemo;
            m_CurrentTransactionInfo = m_MasterController.GetCurrentRHSTransactionInfo(strTransactionID, strInitialLHSPayee, strInitialLHSRenamedPayee, strInitialMemo);
        }

        /// <summary>
        /// A true result tells the caller to stop and stay on the current item; false lets it
        /// proceed. Summary of outcomes: add-new in progress gives true; dirty with discard and
        /// moving moves on and gives false; dirty with discard and not moving resets the pane and
        /// gives false; dirty and kept gives true; not dirty gives false, after moving when
        /// bIsMoving is set.
        /// </summary>
        private bool HandleRHSDirtyState(bool bIsMoving)
        {
            if (m_bAddNewWorkflowInProgress)
            {
                // Reselects the transaction being edited by its initial ID, so the left-hand
                // selection does not drift away from the pane's contents.
                SetLHSSelectedItem(m_InitialTransactionInfo.bankTransactionInfo.strOLBTxnID);
                return true;    //Do not allow moving while we are working on an add into the new pane as it would dispose of the data that user was entering.
            }
            else
            {
                if (IsRHSDirty() == true)
                {
                    if (DoesUserWantToContinue())
                    {
                        if (bIsMoving)
                            return RHSNotDirtyMoveToNextUIPane();
                        else
                        {
                            // Discarding without moving restores the pane to its initial data
                            // instead of redisplaying it.
                            m_MasterController.ResetRHSToInitialData();
                            return false;
                        }
                    }
                    else
                    {
                        SetLHSSelectedItem(m_InitialTransactionInfo.bankTransactionInfo.strOLBTxnID);
                        return true;       // Dirty and user does not want to continue - reset initial state of UI.
                    }
                }
                else // Not dirty
                {
                    if (bIsMoving)
                        return RHSNotDirtyMoveToNextUIPane();   // if bIsMoving is false do nothing since RHS is not dirty, just return false
                }
                return false;
            }
        }

        /// <summary>
        /// Always returns false, so callers treat the move as allowed. Clearing the preserve flag
        /// makes the redisplay clear the previous payee and run with SwapUI on.
        /// </summary>
        private bool RHSNotDirtyMoveToNextUIPane()
        {
            m_MasterController.SetRHSShowOptionsStateToDefaultState();

            m_bPreserveRHSViewStateWhenUpdating = false;
            ClearCurrentRHS();
            DisplayRightSideUIForLHSSelectedItem(true);
            return false;
        }

        private void ClearCurrentRHS()
        {
            try
            {
                // Exceptions from clearing the pane are shown, not thrown, so the redisplay that
                // follows still runs.
                m_MasterController.GetCurrentRHSPane().Clear();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private void FillCurrentRHS()
        {
            try
            {
                // Errors from filling the pane are reported in a message box and not propagated.
                m_MasterController.GetCurrentRHSPane().Fill();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private void BtnClickFinishLater(object sender, System.EventArgs e)
        {
            DoProcesFinishLaterButtonClick();
        }

        /// <summary>
        /// m_bIgnoreEscapeKey absorbs one close request: when it is set, it is cleared and nothing
        /// closes; the next request goes through Finish Later.
        /// </summary>
        public void DoClosePelsaLinDialog()
        {
            if( m_bIgnoreEscapeKey == true )
            {
                m_bIgnoreEscapeKey = false;
            }
            else
            {
                DoProcesFinishLaterButtonClick();
            }
        }

        public void DoAutoCompleted()
        {
           
            // Acts only when the accept button's caption is the confirm-match text and the button
            // is visible and enabled, so this shortcut confirms a match but never adds a
            // transaction.
            if (m_BtnAcceptAddToQB.Text.Equals(Resource.StrBtnTxtConfirmThisMatch) &&
                    m_BtnAcceptAddToQB.Visible == true && m_BtnAcceptAddToQB.Enabled == true)
            {
                DoAcceptOrAddTransactionToQB();
            }  
            
        }
        public void DoSelectItemsToDelete()
        {
            // The delete dialog opens only when its button is visible and enabled, mirroring what
            // a click could do.
            if (m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete.Visible == true && m_ctrlDownloadedTransactions.m_BtnSelectItemsToDelete.Enabled == true)
            {
                DoOpenDeleteMultipleDialog();
            }
        }

        /// <summary>
        /// Order matters: the button must be visible and enabled, then unsaved pane edits are
        /// settled, then an optional deposit prompt can abort. Finally the controller's message
        /// decides between closing directly and a Yes/No/Cancel choice. Any exception is shown and
        /// leaves the control open.
        /// </summary>
        public void DoFinishLater()
        {
            try
            {
                if (m_BtnFinishLater.Visible == false)
                    return;
                if (m_BtnFinishLater.Enabled == false)
                    return;

                // bIsMoving is false, so discarding edits resets the pane and continues closing,
                // while keeping them stops here.
                if (HandleRHSDirtyState(false))
                    return; //Do not close QB form until they are finished with the transaction, otherwise finish later has been pressed so they are finished.


                //in US get the message if MAS if is being used and if there are any deposit transactions to match to a group, do not close OLB Workflow
                string[] strParam = new string[1];
                strParam[0] = "";
                // The command result is combined with the unmatched-deposit check, and only both
                // being true brings up the prompt.
                bool bIsMASUsed = ProxyQBOLB.ExecuteQBCommand("IsIMSMessageNeeded", ref strParam);
                bool bHasUnmatchDepositTxns = m_DataProvider.HasUnmatchedDeposits();
                // Defaults to Yes so that, without the prompt, the flow continues to the save
                // message.
                DialogResult dialogMASUsedResult = DialogResult.Yes;
                if (bIsMASUsed && bHasUnmatchDepositTxns)
                    dialogMASUsedResult = MessageBox.Show(this, Resource.StrMASMsg, Resource.StrTitleMASMsg, MessageBoxButtons.YesNo);
                if (dialogMASUsedResult == DialogResult.No)
                    return;

                String strDisplayMessage = m_MasterController.GetMessageToDisplayForFinishLater();
                // An empty message means there is nothing to confirm, so the control closes
                // without calling HandleFinishLater.
                if (String.IsNullOrEmpty(strDisplayMessage))
                {
                    m_MasterController.DoCloseQBFormPelsaLin();
                }
                else
                {
                    DialogResult dlgRes = DialogResult.Yes;
                    dlgRes = MessageBox.Show(this, strDisplayMessage, Resource.StrTitleSaveAndClose, MessageBoxButtons.YesNoCancel);
                    // Yes runs HandleFinishLater before closing; No closes without it; Cancel
                    // leaves everything open.
                    switch (dlgRes)
                    {
                        case DialogResult.Yes:
                            {
                                m_MasterController.HandleFinishLater();
                                m_MasterController.DoCloseQBFormPelsaLin();
                            }
                            break;
                        case DialogResult.Cancel:
                            {
                                // do nothing
                            }
                            break;
                        case DialogResult.No:
                            // hit close but don't save or acknoledge the deposit changes
                            m_MasterController.DoCloseQBFormPelsaLin();
                            break;
                    }
                 }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

        }

        /// <summary>
        /// The two checks are independent; each hide runs only when its status flag is set and its
        /// link is visible.
        /// </summary>
        public void DoHideMatchedOrRenamed()
        {
            // Only show hide one at time
            // Can only have one or the other links displayed only if user has display option referencing the link
            if (m_bShowPrefillStatus & m_LinkShowRenamed.Visible)
            {
                DoHidePrefilledTransactions();
            }

            if (m_bShowMatchedStatus & m_LinkShowMatched.Visible)
            {
                DoHideMatchedTransactions();
            }
        }

        public void DoAcceptAll()
        {
            // Accept-all acts only when the Add Multiple button could be clicked.
            if (m_ctrlDownloadedTransactions.m_BtnAddMultiple.Visible == true && m_ctrlDownloadedTransactions.m_BtnAddMultiple.Enabled == true)
            {
                DoAcceptMultiple();
            }
        }

        public void Do_ShowHideOtherOptions_Or_NotAMatchBtn()
        {
            // When the show-options link is usable it wins; the Not A Match button is used only if
            // the link is hidden or disabled.
            if (m_LinkShowOptions.Visible == true && m_LinkShowOptions.Enabled == true)
            {
                DoToggleShowHideTransactionOptions();
            }
            else if(m_BtnNotAMatch.Visible == true && m_BtnNotAMatch.Enabled == true )
            {
                DoUnMatch();
            }
        }

        public void DoShowHideDetailsInPaymentView_Or_ToggleBetweenTabsInLinkingDeposit()
        {
            // Precedence is show details, then hide details, then the deposit tab toggle. The
            // toggle sends index 0 to 1 and any other index to 0.
            if (m_ctrlSimpleTransaction.ShowDetailsLink.Visible == true)
            {
                ShowSimpleTransactionDetails();
            }
            else if (m_ctrlSimpleTransaction.HideDetailsLink.Visible == true)
            {
                HideSimpleTransactionDetails();
            }
            else if (m_ctrlDeposit.m_TabControlLinkableTransactions.Visible == true)
            {
                try
                {
                    // Setting an index the tab control does not have throws; the exception is
                    // shown in a message box.
                    if (m_ctrlDeposit.m_TabControlLinkableTransactions.SelectedIndex == 0)
                        m_ctrlDeposit.m_TabControlLinkableTransactions.SelectedIndex = 1;
                    else
                        m_ctrlDeposit.m_TabControlLinkableTransactions.SelectedIndex = 0;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
             }
        }

        /// <summary>
        /// Called through the m_FuncDoHandleAcceptOrAdd delegate queued by BeginInvoke in
        /// DoAddToFenriVex.
        /// </summary>
        private void DoHandleAcceptOrAdd()
        {
            m_MasterController.HandleAcceptOrAdd();
        }

        /// <summary>
        /// Ctrl+Enter counterpart of DoAcceptOrAdd, using the control-enter flags.
        /// m_bIgnoreControlEnterKey absorbs a single request and also clears the postpone flag. A
        /// postponed save proceeds only once the simple transaction has an account name; otherwise
        /// the flag stays set for the next request.
        /// </summary>
        public void DoForceAcceptOrAdd()
        {
            // Focus moves to the accept button before any decision, so pending combo edits lose
            // focus first.
            m_BtnAcceptAddToQB.Focus();
            m_bControlEnterKeyPressedFromComboBox = false;

            if (m_bIgnoreControlEnterKey == true)
            {
                m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                m_bIgnoreControlEnterKey = false;
            }
            else
            {
                if (m_bAddNewWorkflowInProgress)
                {
                    // This is to catch the use case where the combobox was rejected from prefill, 
                    // (e.g. when user added a new payee for the Simple Transaction from the combobox with the enter key)
                    // and the CMD_ACCTACCEPT is generated after a diaplog comes up and the UI is not finished updating 
                    // with changes from the addition of a new payee. We want to ignore CMD_ACCTACCEPT in this case.
                    m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                    return;
                }
                else if (m_bPostponeSaveTransactionUntilAccountAssociationHandled == true)
                {
                    // This is needed to handle case where switching UI causes the sending of a CMD_ACCTACCEPT message
                    // that needs to be ignored, otherwise it attempts to add the transaction before the account association 
                    // changes have been made to the backing data.
                    if (!String.IsNullOrEmpty(m_ctrlSimpleTransaction.GetAccountName()))
                    {
                        m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                        DoAddToFenriVex();
                    }
                }
                else
                {
                    DoAddToFenriVex();
                }
            }
        }

        /// <summary>
        /// Nothing happens while an add-new is in progress or while m_bOpenBillsForVendorExist is
        /// set. BeginInvoke queues the accept handler on the control's message loop, so it runs
        /// after the current key handling returns. If the accept button is unusable and Finish
        /// Later reads Done, the request is handled as Finish Later.
        /// </summary>
        private void DoAddToFenriVex()
        {
            if (!m_bAddNewWorkflowInProgress && !m_bOpenBillsForVendorExist)
            {
                if (m_BtnAcceptAddToQB.Visible == true && m_BtnAcceptAddToQB.Enabled == true)
                {
                    this.BeginInvoke(m_FuncDoHandleAcceptOrAdd);
                }
                else if (m_BtnFinishLater.Text == Resource.StrBtnTxtDone)
                {
                    DoProcesFinishLaterButtonClick();
                }
            }
        }
       

        public void SetEnterKeyPressedFromComboBox()
        {
            // This flag is cleared again at the start of DoAcceptOrAdd.
            m_bEnterKeyPressedFromComboBox = true;
        }

        public void SetPostponeSaveTransactionUntilAccountAssociationHandled()
        {
            // While set, DoAcceptOrAdd and DoForceAcceptOrAdd save only after the simple
            // transaction has an account name. Displaying a selected item or finishing the
            // postponed save clears it.
            m_bPostponeSaveTransactionUntilAccountAssociationHandled = true;
        }

        public void SetControlEnterKeyPressedFromComboBox()
        {
            // This flag is cleared again at the start of DoForceAcceptOrAdd.
            m_bControlEnterKeyPressedFromComboBox = true;
        }

        /// <summary>
        /// Enter-key path. m_bIgnoreEnterKey absorbs one request and clears the postpone flag. An
        /// add-new in progress also cancels the postponement and returns; otherwise the save runs
        /// now or, if postponed, once an account name is present.
        /// </summary>
        public void DoAcceptOrAdd()
        {
            m_BtnAcceptAddToQB.Focus();
            m_bEnterKeyPressedFromComboBox = false;

            if (m_bIgnoreEnterKey == true)
            {
                m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                m_bIgnoreEnterKey = false;
            }
            else
            {
                if (m_bAddNewWorkflowInProgress)
                {
                    // This is to catch the use case where the combobox was rejected from prefill, 
                    // (e.g. when user added a new payee for the Simple Transaction from the combobox with the enter key)
                    // and the CMD_ACCTACCEPT is generated after a diaplog comes up and the UI is not finished updating 
                    // with changes from the addition of a new payee. We want to ignore CMD_ACCTACCEPT in this case.
                    m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                    return;
                }
                else if (m_bPostponeSaveTransactionUntilAccountAssociationHandled == true)
                {
                    // This is needed to handle case where switching UI causes the sending of a CMD_ACCTACCEPT message
                    // that needs to be ignored, otherwise it attempts to add the transaction before the account association 
                    // changes have been made to the backing data.
                    if (!String.IsNullOrEmpty(m_ctrlSimpleTransaction.GetAccountName()))
                    {
                        m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                        DoAddToFenriVex();
                    }
                }
                else
                {
                    DoAddToFenriVex();
                }
            }
        }


        /// <summary>
        /// DoFinishLater handles its own exceptions, so SaveLayout runs after every outcome,
        /// including Cancel and an aborted close.
        /// </summary>
        private void DoProcesFinishLaterButtonClick()
        {
            DoFinishLater();
            SaveLayout();
        }


    }
}
