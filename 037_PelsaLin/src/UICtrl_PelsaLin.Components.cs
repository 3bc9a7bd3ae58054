/*
 * Builds the bank-feeds window in code and keeps the state its other members share.
 * InitializeComponent creates every control and docks panel1 (logo, counts and show links) at the
 * top, the Finish Later button at the bottom and a split container in between. The split container
 * holds the downloaded-transactions list on the left and panel2 on the right, where the panes are
 * stacked at one point, and every event is wired to a handler of this class. Tab and Shift+Tab
 * reach MoveToNextControl through ProcessCmdKey. RefreshLHSAfterChange and RefreshLHSSelection
 * raise m_bProcessingExternal while they change the list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using OLBUICustomControlLibrary;

namespace PelsaLin
{
    /// <summary>
    /// The window's controls and state, its layout (InitializeComponent) and the members the other pieces of the class
    /// call: Tab walking, the accept and close actions, the left-hand list's refresh.
    /// </summary>
    public partial class UICtrl_PelsaLin : UserControl
    {
        private const short _ScreenMargin = 20;

        #region Controls
        /// <summary>
        /// Owns the three tooltips created in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        internal Panel m_PanelMain;
        internal Panel panel1;
        internal Panel panel2;
        internal SplitContainer m_MainSplitContainer;
        internal PictureBox m_PictureBoxFILogo;
        internal Label m_LabelTotalDownloadedTranscationsCount;
        internal Label m_LabelNumberUnMatched;
        internal Label m_LabelNumberMatched;
        internal Label m_LabelNumberRenamed;
        internal LinkLabel m_LinkShowMatched;
        internal LinkLabel m_LinkShowRenamed;
        internal LinkLabel m_LinkChangeOLBMode;
        internal LinkLabel m_LinkMatchedTxnHelp;
        internal VerticalPalette m_ctrlGeneralLinks;
        internal OLBFIDataTable m_ctrlDownloadedTransactions;
        internal Label m_LabelRightSideTitle;
        internal LinkLabel m_LinkShowOptions;
        internal TransactionOptions m_ctrlTransactionOptions;
        internal WelcomePane m_ctrlWelcomePane;
        internal ZeroDataSate m_ctrlRHS_NoItemsOnLHS;
        internal SimpleTransaction m_ctrlSimpleTransaction;
        internal MoneyInDeposit m_ctrlDeposit;
        internal BillPaymentTable m_ctrlBillPaymentTable;
        internal CCPaymentTransaction m_ctrlCCPaymentTransaction;
        internal ManualMatch m_ctrlManualMatch;
        internal MatchedTransaction m_ctrlMatchedTransaction;
        internal Button m_BtnAcceptAddToQB;
        internal Button m_BtnNotAMatch;
        internal Button m_BtnFinishLater;
        internal ToolTip m_ToolTipUICtrl;
        internal ToolTip m_ToolTipMatchedTxnLink;
        internal ToolTip m_ToolTipRenamedTxnLink;
        #endregion

        #region State
        private UIMasterContorller m_MasterController;
        private UIDataProvider m_DataProvider;
        private ProxyQBOLB m_ProxyQBOLB;
        private UICtrl_AddMultiple m_UICtrl_AddMultiple;
        private Hashtable m_MapCtrlLists;
        private TransactionInfo m_InitialTransactionInfo;
        private TransactionInfo m_CurrentTransactionInfo;
        /// <summary>
        /// Starts at 1; option buttons are counted from 1, as GetCurrentOptionSelection in the pane
        /// base reads them.
        /// </summary>
        private int m_PreviousRHSRadioButtonSelection = 1;

        private DataGridViewCell m_CurrentSimpleTxnGridCellForTabbing;
        private DataGridViewCell m_CurrentBillPaymentGridCellForTabbing;
        private DataGridViewCell m_CurrentDepositListGridCellForTabbing;
        private DataGridViewCell m_CurrentDepositOpenInvoiceGridCellForTabbing;
        private DataGridViewCell m_CurrentDepositUndepositedFundsGridCellForTabbing;
        private bool m_bSimpleTxnGridInFirstRowAndFirstColumn;
        private bool m_bBillPaymentGridInLastRowAndLastColumn;
        private bool m_bBillPaymentGridPreviouslyInLastColumn;
        private bool m_bDepositListGridInLastRowAndLastColumn;
        private bool m_bDepositOpenInvoicesGridInLastRowAndLastColumn;
        private bool m_bDepositUndepositedFundsGridInLastRowAndLastColumn;

        private bool m_bIsWpf;
        private bool m_bProcessingExternal;
        private bool m_InitializingRightHandSide;
        private bool m_bFirstTimeFILogoInitializing;
        private bool m_bFirstTimeOLBDataTableInitializing;
        /// <summary>
        /// Of the three status flags, only the unmatched one starts true.
        /// </summary>
        private bool m_bShowUnmatchedStatus = true;
        private bool m_bShowMatchedStatus;
        private bool m_bShowPrefillStatus;
        private bool m_bShowOptionsFoundActive;
        private bool m_bTransactionAdded;
        private bool m_bAddNewForAddMultipleEntered;
        private bool m_bAddNewWorkflowInProgress;
        private bool m_bAddNewWorkflowJustCompleted;
        private bool m_bIsAddMultipleRunning;
        private bool m_bStopAddNew;
        private bool m_bIgnoreEnterKey;
        private bool m_bIgnoreEscapeKey;
        private bool m_bIgnoreControlEnterKey;
        private bool m_bEnterKeyPressedFromComboBox;
        private bool m_bControlEnterKeyPressedFromComboBox;
        private bool m_bPostponeSaveTransactionUntilAccountAssociationHandled;
        private bool m_bIsAccountAssociationHandlingInProgress;
        private bool m_bOpenBillsForVendorExist;
        private bool m_bPreserveRHSViewStateWhenUpdating;
        private bool m_bSimplePayeeRestoreInProcess;

        private D_TabToNextControl m_FunTabToNextControl;
        private D_DoClosePelsaLin m_FuncDoClosePelsaLin;
        private D_DoSelectFirstControl m_FuncDoSelectFirstControl;
        private m_DHandleAcceptOrAdd m_FuncDoHandleAcceptOrAdd;
        private D_ShowOLBModePreference m_FuncShowOLBModePreference;
        private D_SetAccountDataViewAndDisplay m_FuncSetAccountDataViewAndDisplay;
        private D_ResetStopAddNew m_FuncResetStopAddNew;
        private D_DisplayOpenBillsMessage m_FuncDisplayOpenBillsMessage;
        #endregion

        public UIDataProvider GetDataProvider() { return m_DataProvider; }
        internal UIMasterContorller GetMasterController() { return m_MasterController; }

        private bool GetQBData(string strOLBTxnID, MatchedTxn matchedTxn)
        {
            return m_MasterController.GetQBData(strOLBTxnID, matchedTxn);
        }

        private void DoAcceptOrAddTransactionToQB()
        {
            // The accept button hands the whole accept-or-add step to the master controller.
            m_MasterController.HandleAcceptOrAdd();
        }

        private void AcceptAdd2QBButton_Click(object sender, EventArgs e)
        {
            DoAcceptOrAddTransactionToQB();
        }

        private void BtnClickNotAMatch(object sender, EventArgs e)
        {
            DoUnMatch();
        }

        private void ShowOptionsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DoToggleShowHideTransactionOptions();
        }

        /// <summary>Closes the host's window around this control once the message in hand (finish later) is done.</summary>
        internal void DoClosePelsaLinAfterCurrentMessage()
        {
            // BeginInvoke posts the delegate to this control's message queue, so the close runs
            // after the current event handler returns rather than inside it; m_FuncDoClosePelsaLin
            // must be assigned before this is called.
            BeginInvoke(m_FuncDoClosePelsaLin);
        }

        private void CloseQBFormPelsaLin()
        {
            // FindForm gives null when the control is not on a form, and then nothing is closed.
            Form form = FindForm();
            if (form != null)
                form.Close();
        }

        private void SaveLHSGridState()
        {
            // Must run before the list is filtered again; the ID kept here is what the show/hide
            // restore selects afterwards.
            m_strLHSLastSelectedItemIDBeforeRefresh = GetLHSSelectedItemID();
        }

        /// <summary>Keeps the transaction selected before the list was filtered when it is still listed.</summary>
        private void RestoreLHSGridStateWhenHandlingShowHideMatchedOrPrefilledTransactions()
        {
            RefreshLHSSelection(m_strLHSLastSelectedItemIDBeforeRefresh);
        }

        /// <summary>After the host took, deleted or unmatched transactions: the list, its counts and the selection.</summary>
        internal void RefreshLHSAfterChange(string strSelectID)
        {
            // The filtering and the new counts run under the flag, which is cleared before
            // RefreshLHSSelection sets and clears it again.
            m_bProcessingExternal = true;
            SetFilteredTable();
            SetMatchedPreFillUnMatchedNumbers();
            m_bProcessingExternal = false;
            RefreshLHSSelection(strSelectID);
            // The right-hand side is redrawn only when the requested ID really ended up selected;
            // when the selection fell back to the first row, it is not redrawn here.
            if (GetLHSSelectedItemID() == strSelectID)
                DisplayRightSideUIForLHSSelectedItem(true);
        }

        /// <summary>Selects the transaction when it is listed (the right-hand side is left as it is), else the first one.</summary>
        private void RefreshLHSSelection(string strID)
        {
            m_bProcessingExternal = true;
            if (!string.IsNullOrEmpty(strID))
                m_ctrlDownloadedTransactions.SetSelectedRow(strID);
            // Success is read back from the selection after the call, so an ID that is no longer
            // listed falls through to the first row.
            bool bFound = !string.IsNullOrEmpty(strID) && GetLHSSelectedItemID() == strID;
            if (!bFound)
                RestoreFirstRowSelection();
            m_bProcessingExternal = false;
        }

        /// <summary>
        /// Tab / Shift+Tab: walks the tab order of the pane state shown; inside a grid, the grid's own walk decides when
        /// focus leaves it (until then the grid moves between its cells). True when focus was moved here.
        /// </summary>
        private bool MoveToNextControl(bool bForward)
        {
            Control ctrlCurrent = GetCurrentControlInFocus();
            Control ctrl = ctrlCurrent;
            // A cell's editing control sits in the grid's editing panel, so its grandparent is the
            // grid; the walk then starts from the grid itself.
            if (ctrlCurrent != null && !InGrid(ctrlCurrent) && ctrlCurrent.Parent != null && InGrid(ctrlCurrent.Parent.Parent))
                ctrlCurrent = ctrlCurrent.Parent.Parent;
            if (InGrid(ctrlCurrent))
            {
                ctrl = ctrlCurrent;
                // HandleGridTabbing leaves ctrl non-null when the move stays inside the grid;
                // returning false then lets ProcessCmdKey pass the key on to normal handling.
                HandleGridTabbing(bForward, ref ctrl, ref ctrlCurrent);
                if (ctrl != null)
                    return false;
            }
            // The WPF-hosted layout and the WinForms layout each have their own control list.
            ListOfControls controlsList = m_bIsWpf ? GetHostedPanelsControlList() : GetCurrentPanelsControlList();
            if (controlsList == null)
                return false;
            ctrl = GetFirstFormCtrlEnabledAndVisible(bForward, controlsList, ctrlCurrent);
            // When no other enabled, visible control is found, false lets the key fall through to
            // normal handling.
            if (ctrl == null || ctrl == ctrlCurrent)
                return false;
            ctrl.Focus();
            UpdateCurrentControlForTabbing(ctrl);
            return true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Masking out Shift makes both Tab and Shift+Tab match, with Shift meaning backward;
            // Ctrl+Tab and Alt+Tab keep their modifier and do not match.
            if ((keyData & ~Keys.Shift) == Keys.Tab && MoveToNextControl((keyData & Keys.Shift) == 0))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Must run before any member uses the controls, because every control field is null until
        /// then. The split container is added to m_PanelMain before panel1 and the Finish Later
        /// button, which puts it at the front of the z-order; it is docked last and fills what the
        /// top panel and bottom button leave. The no-items pane is moved to (10, 50) after the loop
        /// that places every pane at (10, 118).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_PanelMain = new Panel();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.m_MainSplitContainer = new SplitContainer();
            this.m_PictureBoxFILogo = new PictureBox();
            this.m_LabelTotalDownloadedTranscationsCount = new Label();
            this.m_LabelNumberUnMatched = new Label();
            this.m_LabelNumberMatched = new Label();
            this.m_LabelNumberRenamed = new Label();
            this.m_LinkShowMatched = new LinkLabel();
            this.m_LinkShowRenamed = new LinkLabel();
            this.m_LinkChangeOLBMode = new LinkLabel();
            this.m_LinkMatchedTxnHelp = new LinkLabel();
            this.m_ctrlGeneralLinks = new VerticalPalette();
            this.m_ctrlDownloadedTransactions = new OLBFIDataTable();
            this.m_LabelRightSideTitle = new Label();
            this.m_LinkShowOptions = new LinkLabel();
            this.m_ctrlTransactionOptions = new TransactionOptions();
            this.m_ctrlWelcomePane = new WelcomePane();
            this.m_ctrlRHS_NoItemsOnLHS = new ZeroDataSate();
            this.m_ctrlSimpleTransaction = new SimpleTransaction();
            this.m_ctrlDeposit = new MoneyInDeposit();
            this.m_ctrlBillPaymentTable = new BillPaymentTable();
            this.m_ctrlCCPaymentTransaction = new CCPaymentTransaction();
            this.m_ctrlManualMatch = new ManualMatch();
            this.m_ctrlMatchedTransaction = new MatchedTransaction();
            this.m_BtnAcceptAddToQB = new Button();
            this.m_BtnNotAMatch = new Button();
            this.m_BtnFinishLater = new Button();
            this.m_ToolTipUICtrl = new ToolTip(this.components);
            this.m_ToolTipMatchedTxnLink = new ToolTip(this.components);
            this.m_ToolTipRenamedTxnLink = new ToolTip(this.components);
            this.SuspendLayout();
            //
            // panel1: the bank's logo, the counts and the show / hide links
            //
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 96;
            this.panel1.BackColor = Color.Transparent;
            this.m_PictureBoxFILogo.SetBounds(10, 8, 48, 48);
            this.m_PictureBoxFILogo.SizeMode = PictureBoxSizeMode.Zoom;
            PaneLayout.Caption(this.panel1, "Downloaded transactions", 70, 6, 160);
            this.m_LabelTotalDownloadedTranscationsCount.SetBounds(235, 9, 40, 18);
            PaneLayout.Caption(this.panel1, "Unmatched", 70, 26, 160);
            this.m_LabelNumberUnMatched.SetBounds(235, 29, 40, 18);
            PaneLayout.Caption(this.panel1, "Matched", 290, 6, 90);
            this.m_LabelNumberMatched.SetBounds(380, 9, 40, 18);
            this.m_LinkShowMatched.SetBounds(420, 9, 50, 18);
            PaneLayout.Caption(this.panel1, "Renamed", 290, 26, 90);
            this.m_LabelNumberRenamed.SetBounds(380, 29, 40, 18);
            this.m_LinkShowRenamed.SetBounds(420, 29, 50, 18);
            this.m_LinkChangeOLBMode.SetBounds(70, 62, 160, 18);
            this.m_LinkChangeOLBMode.Text = "Change bank feeds mode";
            this.m_ctrlGeneralLinks.Location = new Point(520, 6);
            this.panel1.Controls.AddRange(new Control[] { this.m_PictureBoxFILogo, this.m_LabelTotalDownloadedTranscationsCount, this.m_LabelNumberUnMatched,
                this.m_LabelNumberMatched, this.m_LinkShowMatched, this.m_LabelNumberRenamed, this.m_LinkShowRenamed, this.m_LinkChangeOLBMode, this.m_ctrlGeneralLinks });
            this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
            this.panel1.Scroll += new ScrollEventHandler(this.panel1_Scroll);
            this.m_LinkShowMatched.LinkClicked += new LinkLabelLinkClickedEventHandler(this.MatchedLinkLabel_LinkClicked);
            this.m_LinkShowMatched.MouseHover += new EventHandler(this.m_LinkShowMatched_MouseHover);
            this.m_LinkShowRenamed.LinkClicked += new LinkLabelLinkClickedEventHandler(this.PreFillLinkLabel_LinkClicked);
            this.m_LinkShowRenamed.MouseHover += new EventHandler(this.m_LinkShowRenamed_MouseHover);
            this.m_LinkChangeOLBMode.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ChangeOLBMode_LinkClicked);
            //
            // m_MainSplitContainer: the downloaded transactions on the left, the pane of the selected one on the right
            //
            this.m_MainSplitContainer.Dock = DockStyle.Fill;
            this.m_MainSplitContainer.Panel1MinSize = 200;
            this.m_ctrlDownloadedTransactions.Dock = DockStyle.Fill;
            this.m_ctrlDownloadedTransactions.Name = "m_ctrlDownloadedTransactions";
            this.m_MainSplitContainer.Panel1.Padding = new Padding(3);
            this.m_MainSplitContainer.Panel1.Controls.Add(this.m_ctrlDownloadedTransactions);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.AutoScroll = true;
            this.panel2.BackColor = Color.Transparent;
            this.m_LabelRightSideTitle.SetBounds(10, 8, 500, 36);
            this.m_LabelRightSideTitle.Font = new Font(this.Font.FontFamily, 10F, FontStyle.Bold);
            this.m_LinkShowOptions.SetBounds(10, 46, 200, 18);
            this.m_ctrlTransactionOptions.Location = new Point(10, 64);
            this.m_LinkMatchedTxnHelp.SetBounds(400, 46, 120, 18);
            this.m_LinkMatchedTxnHelp.Text = "About matching";
            foreach (Control pane in new Control[] { this.m_ctrlWelcomePane, this.m_ctrlRHS_NoItemsOnLHS, this.m_ctrlSimpleTransaction, this.m_ctrlDeposit,
                this.m_ctrlBillPaymentTable, this.m_ctrlCCPaymentTransaction, this.m_ctrlManualMatch, this.m_ctrlMatchedTransaction })
            {
                pane.Location = new Point(10, 118);
                this.panel2.Controls.Add(pane);
            }
            this.m_ctrlRHS_NoItemsOnLHS.Location = new Point(10, 50);
            this.m_BtnAcceptAddToQB.SetBounds(10, 430, 150, 26);
            this.m_BtnNotAMatch.SetBounds(170, 430, 110, 26);
            this.m_BtnNotAMatch.Text = Resource.StrBtnTxtNotAMatch;
            this.panel2.Controls.AddRange(new Control[] { this.m_LabelRightSideTitle, this.m_LinkShowOptions, this.m_ctrlTransactionOptions,
                this.m_LinkMatchedTxnHelp, this.m_BtnAcceptAddToQB, this.m_BtnNotAMatch });
            this.m_MainSplitContainer.Panel2.Controls.Add(this.panel2);
            this.panel2.Scroll += new ScrollEventHandler(this.panel2_Scroll);
            this.m_LinkShowOptions.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ShowOptionsLink_LinkClicked);
            this.m_LinkShowOptions.MouseHover += new EventHandler(this.LinkShowOptions_MouseHover);
            this.m_LinkShowOptions.Enter += new EventHandler(this.ShowOptionsLink_Enter);
            this.m_LinkShowOptions.Leave += new EventHandler(this.ShowOptionsLink_Leave);
            this.m_LinkMatchedTxnHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.MatchedTxnLink_LinkClicked);
            this.m_BtnAcceptAddToQB.Click += new EventHandler(this.AcceptAdd2QBButton_Click);
            this.m_BtnAcceptAddToQB.Enter += new EventHandler(this.AcceptAdd2QBButton_Enter);
            this.m_BtnAcceptAddToQB.Leave += new EventHandler(this.AcceptAdd2QBButton_Leave);
            this.m_BtnNotAMatch.Click += new EventHandler(this.BtnClickNotAMatch);
            this.m_MainSplitContainer.Panel1.Paint += new PaintEventHandler(this.m_MainSplitContainer_Panel1_Paint);
            this.m_MainSplitContainer.Panel1.Scroll += new ScrollEventHandler(this.m_MainSplitContainer_Panel1_Scroll);
            this.m_MainSplitContainer.Panel1.Resize += new EventHandler(this.m_MainSplitContainer_Panel1_Resize);
            this.m_MainSplitContainer.Panel2.Paint += new PaintEventHandler(this.m_MainSplitContainer_Panel2_Paint);
            this.m_MainSplitContainer.Panel2.Scroll += new ScrollEventHandler(this.m_MainSplitContainer_Panel2_Scroll);
            this.m_MainSplitContainer.Panel2.Resize += new EventHandler(this.m_MainSplitContainer_Panel2_Resize);
            //
            // the panes' events
            //
            this.m_ctrlDownloadedTransactions.RowSelectionChanged += new OLBFIDataTable.RowSelectionChangedHandler(this.OnLHSGridRowSelectionChanged);
            this.m_ctrlDownloadedTransactions.Button1Clicked += new OLBFIDataTable.ButtonClickedHandler(this.AddMultipleClicked);
            this.m_ctrlDownloadedTransactions.Button2Clicked += new OLBFIDataTable.ButtonClickedHandler(this.DoOpenDeleteMultipleDialog);
            this.m_ctrlDownloadedTransactions.Enter += new EventHandler(this.m_ctrlDownloadedTransactions_Enter);
            this.m_ctrlDownloadedTransactions.Leave += new EventHandler(this.m_ctrlDownloadedTransactions_Leave);
            this.m_ctrlSimpleTransaction.LeaveGrid += new SimpleTransaction.D_Changed(this.m_ctrlSimpleTransaction_LeaveGrid);
            this.m_ctrlSimpleTransaction.GridCellEnter += new SimpleTransaction.D_Changed(this.m_ctrlSimpleTransaction_GridCellEnter);
            this.m_ctrlSimpleTransaction.EnterControlforTabbing += new SimpleTransaction.D_EnterControl(this.m_ctrlSimpleTransaction_EnterControlforTabbing);
            this.m_ctrlSimpleTransaction.RemoveButtonEnabledChanged += new SimpleTransaction.D_Changed(this.simpleTransaction1_RemoveButtonEnabledChanged);
            this.m_ctrlSimpleTransaction.PayeeNameChanged += new SimpleTransaction.D_Changed(this.simpleTransaction1_PayeeNameChanged);
            this.m_ctrlDeposit.DepositListEnter += new D_PaneEvent(this.m_ctrlDeposit_DepositListEnter);
            this.m_ctrlDeposit.DepositListLeave += new D_PaneEvent(this.m_ctrlDeposit_DepositListLeave);
            this.m_ctrlDeposit.UndepositedFundsGridEnter += new D_PaneEvent(this.m_ctrlDeposit_UndepositedFundsGridEnter);
            this.m_ctrlDeposit.UndepositedFundsGridLeave += new D_PaneEvent(this.m_ctrlDeposit_UndepositedFundsGridLeave);
            this.m_ctrlDeposit.OpenInvoicesGridEnter += new D_PaneEvent(this.m_ctrlDeposit_OpenInvoicesGridEnter);
            this.m_ctrlDeposit.OpenInvoicesGridLeave += new D_PaneEvent(this.m_ctrlDeposit_OpenInvoicesGridLeave);
            this.m_ctrlDeposit.RemoveButtonEnabledChanged += new D_PaneEvent(this.moneyInDeposit1_RemoveButtonEnabledChanged);
            this.m_ctrlBillPaymentTable.VendorComboBoxChanged += new D_PaneEvent(this.billPaymentTable_VendorComboBoxChanged);
            this.m_ctrlBillPaymentTable.AccountComboBoxChanged += new D_PaneEvent(this.billPaymentTable_AccountComboBoxChanged);
            this.m_ctrlBillPaymentTable.BillPaymentGridEnter += new D_PaneEvent(this.m_ctrlBillPaymentTable_BillPaymentGridEnter);
            this.m_ctrlBillPaymentTable.BillPaymentGridLeave += new D_PaneEvent(this.m_ctrlBillPaymentTable_BillPaymentGridLeave);
            this.m_ctrlBillPaymentTable.BillPaymentGridMouseCellClicked += new BillPaymentTable.D_GridCell(this.m_ctrlBillPaymentTable_BillPaymentGridMouseCellClicked);
            this.m_ctrlBillPaymentTable.BillPaymentGridArrowKeyDown += new BillPaymentTable.D_GridArrow(this.m_ctrlBillPaymentTable_BillPaymentGridArrowKeyDown);
            this.m_ctrlManualMatch.GridSelectionChanged += new D_PaneEvent(this.m_ctrlManualMatch_GridSelectionChanged);
            this.m_ctrlManualMatch.ShowAllCheckBoxChanged += new D_PaneEvent(this.m_ctrlManualMatch_ShowAllCheckBoxChanged);
            this.m_ctrlManualMatch.ThirtyDayCheckBoxChanged += new D_PaneEvent(this.m_ctrlManualMatch_ThirtyDayCheckBoxChanged);
            this.m_ctrlTransactionOptions.Radio1ButtonChanged += new D_PaneEvent(this.transactionOptions1_Radio1ButtonChanged);
            this.m_ctrlTransactionOptions.Radio2ButtonChanged += new D_PaneEvent(this.transactionOptions1_Radio2ButtonChanged);
            this.m_ctrlTransactionOptions.Radio3ButtonChanged += new D_PaneEvent(this.transactionOptions1_Radio3ButtonChanged);
            this.m_ctrlTransactionOptions.Radio4ButtonChanged += new D_PaneEvent(this.transactionOptions1_Radio4ButtonChanged);
            //
            // m_PanelMain, the Finish Later button
            //
            this.m_BtnFinishLater.Dock = DockStyle.Bottom;
            this.m_BtnFinishLater.Height = 30;
            this.m_BtnFinishLater.Click += new EventHandler(this.BtnClickFinishLater);
            this.m_PanelMain.SetBounds(0, 0, 1000, 640);
            this.m_PanelMain.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            this.m_PanelMain.Controls.Add(this.m_MainSplitContainer);
            this.m_PanelMain.Controls.Add(this.panel1);
            this.m_PanelMain.Controls.Add(this.m_BtnFinishLater);
            this.m_PanelMain.Paint += new PaintEventHandler(this.m_PanelMain_Paint);
            //
            // UICtrl_PelsaLin
            //
            this.Controls.Add(this.m_PanelMain);
            this.Name = "UICtrl_PelsaLin";
            this.Size = new Size(1000, 640);
            this.MinimumSize = new Size(800, 520);
            this.m_MainSplitContainer.SplitterDistance = 420;
            this.Load += new EventHandler(this.Form1_Load);
            this.KeyPress += new KeyPressEventHandler(this.UICtrl_PelsaLin_KeyPress);
            this.HelpRequested += new HelpEventHandler(this.UICtrl_PelsaLin_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
