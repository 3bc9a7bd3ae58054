using OLB_Aliases;
using OLB_Aliases.Admin;
using OLB_AliasesMgmt;
using OLBUICustomControlLibrary;
using System;
using System.Windows.Forms;

namespace PelsaLin;

public partial class UICtrl_PelsaLin : UserControl
{
    private string GetCurrentHostedPaneName()
    {
        string CurrentPaneName = m_MasterController.GetCurrentRHSPaneType();
        if (CurrentPaneName.Equals(OLB_Aliases.Resource.StrExpense) || CurrentPaneName.Equals(OLB_Aliases.Resource.StrRecognizedTransactionMoneyOut) || CurrentPaneName.Equals(OLB_Aliases.Resource.StrJournalMoneyIn) || CurrentPaneName.Equals(OLB_Aliases.Resource.StrJournalMoneyOut))
        {
            CurrentPaneName = OLB_Aliases.Resource.StrExpenseDetails;
        }
        else if (CurrentPaneName.Equals(OLB_Aliases.Resource.StrDeposit))
        {
            CurrentPaneName = OLB_Aliases.Resource.StrDepositWithLinkableTransactions;
        }
        else if (CurrentPaneName.Equals(OLB_Aliases.Resource.StrRecognizedTransactionMoneyIn))
        {
            CurrentPaneName = OLB_Aliases.Resource.StrDepositWithLinkableTransactions;
        }
        else if (CurrentPaneName.Equals(OLB_Aliases.Resource.StrCreditCardCredit))
        {
            CurrentPaneName = OLB_Aliases.Resource.StrCreditCardCreditDetails;
        }
        else if (CurrentPaneName.Equals(OLB_Aliases.Resource.StrRecognizedTransactionCCCredit))
        {
            CurrentPaneName = OLB_Aliases.Resource.StrCreditCardCreditDetails;
        }
        else if (CurrentPaneName.Equals(OLB_Aliases.Resource.StrCreditCardCharge))
        {
            CurrentPaneName = OLB_Aliases.Resource.StrCreditCardChargeDetails;
        }
        else if (CurrentPaneName.Equals(OLB_Aliases.Resource.StrRecognizedTransactionCCCharge))
        {
            CurrentPaneName = OLB_Aliases.Resource.StrCreditCardChargeDetails;
        }
        return CurrentPaneName;
    }

    private System.Windows.Forms.Control GetCurrentControlInFocus()
    {
        Control control;
        if (m_bIsWpf)
        {
            if (ActiveControl != null)
            {
                return GetCurrentControlInFocus(ActiveControl);
            }
            return null;
        }
        control = GetCurrentControlInFocus(m_MainSplitContainer.Panel1);
        if (control == null)
        {
            control = GetCurrentControlInFocus(m_MainSplitContainer.Panel2);
        }
        if (control == null && ActiveControl != null)
        {
            control = GetCurrentControlInFocus(ActiveControl);
        }
        return control;
    }

    public Control GetCurrentControlInFocus(Control parentControl)
    {
        foreach (Control control in parentControl.Controls)
        {
            if (control.Visible && control.Enabled)
            {
                if (IsMatchingOptionsControl(control))
                {
                    m_bShowOptionsFoundActive = true;
                }
                else if (control.Focused)
                {
                    if (m_bShowOptionsFoundActive)
                    {
                        m_bShowOptionsFoundActive = false;
                    }
                    return control;
                }
            }
        }
        foreach (Control childControl in parentControl.Controls)
        {
            if (childControl.Visible && childControl.Enabled)
            {
                Control focusedControl = GetCurrentControlInFocus(childControl);
                if (focusedControl != null)
                {
                    return focusedControl;
                }
            }
        }
        if (m_bShowOptionsFoundActive)
        {
            m_bShowOptionsFoundActive = false;
        }
        return null;
    }

    private bool IsMatchingOptionsControl(System.Windows.Forms.Control ctrl)
    {
        if (ctrl == m_LinkShowOptions || ctrl == m_ctrlTransactionOptions.m_RadioButton1 || ctrl == m_ctrlTransactionOptions.m_RadioButton2 || ctrl == m_ctrlTransactionOptions.m_RadioButton3 || ctrl == m_ctrlTransactionOptions.m_RadioButton4)
        {
            return true;
        }
        return false;
    }

    public Control HostedPaneFirstControl()
    {
        return GetHostedPanelsControlList().GetFirstControl();
    }

    public void SetFirstTabControl(Control ctrl)
    {
        if (m_bIsWpf)
        {
            GetHostedPanelsControlList().SetFirstControl(ctrl);
        }
        else
        {
            GetCurrentPanelsControlList().SetFirstControl(ctrl);
            if (m_bTransactionAdded)
            {
                BeginInvoke(m_FuncDoSelectFirstControl);
            }
        }
    }

    private ListOfControls GetHostedPanelsControlList()
    {
        return m_MapCtrlLists[GetCurrentHostedPaneName()] as ListOfControls;
    }

    private ListOfControls GetCurrentPanelsControlList()
    {
        return m_MapCtrlLists[GetCurrentPaneName()] as ListOfControls;
    }

    private void SetFocusToFirstControl()
    {
        Control control = GetCurrentPanelsControlList().GetFirstControl();
        if (control != null)
        {
            if (control.CanSelect)
            {
                control.Select();
            }
            if (control.CanFocus)
            {
                control.Focus();
                UpdateCurrentControlForTabbing(control);
            }
        }
    }
}
