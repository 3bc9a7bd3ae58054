/*
 * Supplies the right-hand-side pane shown on first use, which only toggles the controller's
 * welcome pane; the rest of the IRightHandSideUI contract is filled with empty methods or fixed
 * answers. Initialize sets the options link text and hides the options area. Show displays the
 * welcome pane and then passes the show-matched link to SetFirstTabControl, and Hide hides the
 * welcome pane again.
 */
using System.Collections;
using System.Windows.Forms;

namespace PelsaLin
{
    class FirstTimePanel : IRightHandSideUI
    {
        /// <summary>
        /// Controller passed in at construction; every method here that does work reaches the
        /// welcome pane and links through it.
        /// </summary>
        UICtrl_PelsaLin m_UICtrl_PelsaLin;
        public FirstTimePanel(UICtrl_PelsaLin uiCtrl_PelsaLin)
        {
            m_UICtrl_PelsaLin = uiCtrl_PelsaLin;
        }

        public string GetPaneTypeName()
        {
            return Resource.StrFirstTimePanel;
        }

        public void RestoreRHSStateAccountListChanged(TransactionInfo currentTransactionInfo, Hashtable selectedNames)
        {            
        }

        public void RestoreRHSStateQBNamesListChanged(TransactionInfo currentTransactionInfo, Hashtable selectedNames)
        {            
        }

        public bool GetSelectedNamesIndexes(Hashtable selectedNames)
        {
            return true;
        }
        
        public void Show()
        {
            // Layout is suspended around Show so the pane's layout runs once, when ResumeLayout is
            // called.
            m_UICtrl_PelsaLin.m_ctrlWelcomePane.SuspendLayout();
            m_UICtrl_PelsaLin.m_ctrlWelcomePane.Show();
            m_UICtrl_PelsaLin.m_ctrlWelcomePane.ResumeLayout();

            m_UICtrl_PelsaLin.SetFirstTabControl(m_UICtrl_PelsaLin.m_LinkShowMatched);
        }

        public void Hide()
        {
            m_UICtrl_PelsaLin.m_ctrlWelcomePane.Hide();
        }

        public void DoRefreshDataBindingsAfterAddNew()
        {
        }

        public void Initialize()
        {
            m_UICtrl_PelsaLin.m_LinkShowOptions.Text = UIData.strShowOptionsShowMsg;
            m_UICtrl_PelsaLin.HideShowOptions();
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

        /// <summary>
        /// Reports success without using either argument, so nothing is saved from this pane.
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
        public int GetRowIndexForCellInitiatingAddNew()
        {
            // -1 is not a valid row index, so no row is reported as starting an add-new.
            return -1;
        }

        public void LaunchRHView(WPF.Model.OlbTransaction transaction)
        {

        }

        public TransactionOption GetCurrentOptionSelection()
        {
            // None is returned because this pane offers no transaction option to select.
            return TransactionOption.None;
        }

        public void RepositionPanelUp()
        {
        }

        public void RepositionPanelDown()
        {
        }

        public bool ValidationBeforeSave()
        {
            return true;
        }
    }
}       
