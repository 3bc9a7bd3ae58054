/*
 * Shows a zero-state message in the right-hand pane when the left side has no items to act on, and
 * answers both pane interfaces with mostly empty or constant members. Initialize reads the
 * matched, unmatched and autofilled counts from the data provider and uses them to choose the
 * title text and whether the four zero-state labels are visible. Show and Hide then toggle the
 * shared title label and the zero-state panel on the owning control. The write-data members
 * describe no transaction: their getters return empty strings, and the target walk goes from begin
 * straight to end.
 */
using Intuit.Ipp.AnywhereIntegration.QBOService;
using PelsaLin.WPF.Model;
using System.Collections;
using System.Windows.Forms;

namespace PelsaLin
{
    class NoDataToDisplayUI : IRightHandSideUI, ITransaction
    {
        /// <summary>
        /// Set to None in the constructor and never changed here, so GetTransactionType and
        /// GetTransactionTypeString always describe None.
        /// </summary>
        TxnType m_TxnType;
        /// <summary>
        /// Owning control whose title label, zero-state panel, links and option control this pane
        /// drives; Show, Hide, Initialize and GetCurrentOptionSelection all dereference it.
        /// </summary>
        UICtrl_PelsaLin m_UICtrl_PelsaLin;
 
        #region "ZeroState ui 일부"
        public NoDataToDisplayUI(UICtrl_PelsaLin uiCtrl_PelsaLin)
        {
            m_UICtrl_PelsaLin = uiCtrl_PelsaLin;
            m_TxnType = TxnType.None;
        }
        public string GetPaneTypeName()
        {
            return Resource.StrNoDataToDisplay;
        }
        public void RestoreRHSStateAccountListChanged(
        TransactionInfo currentTransactionInfo, Hashtable selectedNames)
        {

        }
        public void RestoreRHSStateQBNamesListChanged(
            TransactionInfo currentTransactionInfo, Hashtable selectedNames)
        {

        }
        /// <summary>
        /// Reports success without reading or changing selectedNames.
        /// </summary>
        public bool GetSelectedNamesIndexes(Hashtable selectedNames)
        {
            return true;
        }
        #endregion

        public void Show()
        {
            // Layout is suspended so that showing the title and the panel leads to a single layout
            // pass at ResumeLayout.
            m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.SuspendLayout();
            m_UICtrl_PelsaLin.m_LabelRightSideTitle.Show();
            m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.Show();
            m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.ResumeLayout();
            // Sets the first tab stop to the show-matched link.
            m_UICtrl_PelsaLin.SetFirstTabControl(m_UICtrl_PelsaLin.m_LinkShowMatched);
        }
        public void Hide()
        {
            // Only visibility changes, so the title text and label visibility set by Initialize
            // persist into the next Show.
            m_UICtrl_PelsaLin.m_LabelRightSideTitle.Hide();
            m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.Hide();
        }
        public void DoRefreshDataBindingsAfterAddNew()
        {
        }

        public void Initialize()
        {
            // Show does not set any text, so what it displays is whatever Initialize last wrote.
            UIDataProvider DPro = m_UICtrl_PelsaLin.GetDataProvider();
            int matchedCnt = DPro.GetMatchedCount();
            int unmatchedCnt = DPro.GetUnmatchedCount();
            int autofilledCnt = DPro.GetAutoFilledCount();
            // For example, matched 3, unmatched 0 and autofilled 0 sum to 3, which takes the else
            // branch and shows the four labels. Only when all three counts are zero do the labels
            // get hidden.
            if (matchedCnt + unmatchedCnt + autofilledCnt == 0)
            {
                m_UICtrl_PelsaLin.m_LabelRightSideTitle.Text = "There are no transactions to review. \nClick the ‘Done’ button to close this window.";
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label1ZeroState.Hide();
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label2ZeroState.Hide();
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label3ZeroState.Hide();
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label4ZeroState.Hide();
            }
            else
            {
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label1ZeroState.Show();
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label2ZeroState.Show();
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label3ZeroState.Show();
                m_UICtrl_PelsaLin.m_ctrlRHS_NoItemsOnLHS.label4ZeroState.Show();

                // In this branch the four labels are shown beneath this title.
                m_UICtrl_PelsaLin.m_LabelRightSideTitle.Text =
    "There are no unmatched transactions to review. \nWould you like to";

            }
            // Runs in both branches, so the options link text is reset on every Initialize.
            m_UICtrl_PelsaLin.m_LinkShowOptions.Text = UIData.strShowOptionsShowMsg;
        }

        public void Fill()
        {
        }

        public void SaveCurrentView()
        {
        }
        public void RestoreCurrentView()
        {
        }
        public void Clear()
        {
        }

        #region "Methods needed for Editable panes"

        /// <summary>
        /// Stores nothing and always reports success.
        /// </summary>
        public bool Save(string strOLBTxnID, RenamingRulesData renamingRulesData)
        {
            return true;
        }
        public void Edit(string strOLBTxnID, RenamingRulesData renamingRulesData)
        {
        }
        public string GetEditMenuTitle()
        {
            return string.Empty;
        }
        /// <summary>
        /// Returns -1 for no row, since this pane has no grid.
        /// </summary>
        public int GetRowIndexForCellInitiatingAddNew()
        {
            return -1;
        }
        public void LaunchRHView(PelsaLin.WPF.Model.OlbTransaction transaction)
        {
        }
        #endregion

        public TransactionOption GetCurrentOptionSelection()
        {
            TransactionOption txo = TransactionOption.None;
            // Selections 1 through 4 each map to CreateAPayment. Any other value leaves the result
            // at None.
            switch (m_UICtrl_PelsaLin.m_ctrlTransactionOptions.GetCurrentSelection())
            {
                case 1:
                    txo = TransactionOption.CreateAPayment;
                    break;
                case 2:
                    txo = TransactionOption.CreateAPayment;
                    break;
                case 3:
                    txo = TransactionOption.CreateAPayment;
                    break;
                case 4:
                    txo = TransactionOption.CreateAPayment;
                    break;
            }
            return txo;
        }
        public void RepositionPanelUp()
        {
        }
        public void RepositionPanelDown()
        {
        }
        #region "WriteData related methods"
        public string GetSpecialInstructions()
        {
            return (string.Empty);
        }
        public string GetDate()
        {
            return string.Empty;
        }
        public string GetNumber()
        {
            return string.Empty;
        }
        public string GetName()
        {
            return string.Empty;
        }
        public string GetAmount()
        {
            return string.Empty;
        }
        public string GetAccount()
        {
            return string.Empty;
        }
        public string GetMemo()
        {
            return string.Empty;
        }
        public string GetTransactionTypeString()
        {
            // Passes the stored type, which is always None, to the shared helper for its display
            // string.
            return TxnTypeHelper.GetInstance().GetTranscationType(m_TxnType);
        }
        public TxnType GetTransactionType()
        {
            return m_TxnType;
        }
        /// <summary>
        /// Together with SetNextTarget, this gives a caller looping over targets a begin status
        /// followed at once by an end status.
        /// </summary>
        public TargetStatus SetFirstTarget()
        {
            return TargetStatus.TargetBegin;
        }
        public TargetStatus SetNextTarget()
        {
            return TargetStatus.TargetEnd;
        }
        public string GetTargetAccount()
        {
            return string.Empty;
        }
        public string GetTargetAmount()
        {
            return string.Empty;
        }
        public string GetTargetMemo()
        {
            return string.Empty;
        }
        public string GetTargetName()
        {
            return string.Empty;
        }
        public string GetTargetClass()
        {
            return string.Empty;
        }
        public string GetTargetCheckNumber()
        {
            return string.Empty;
        }
        public string GetTargetBillable()
        {
            return string.Empty;
        }
        public string GetTargetTransactionTypeString()
        {
            return string.Empty;
        }
        public string GetTargetType()
        {
            return string.Empty;
        }
        public string GetTargetRecNum()
        {
            return string.Empty;
        }
        public string GetTargetPayment()
        {
            // Unlike the other target getters, this one returns the shared zero string rather than
            // an empty string.
            return UIData.strZero; ;
        }

        /// <summary>
        /// There is nothing to check, so validation always passes.
        /// </summary>
        public bool ValidationBeforeSave()
        {
            return true;
        }
        #endregion
    }
}
