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
        var text = m_MasterController.GetCurrentRHSPaneType();
        if (text.Equals(OLB_Aliases.Resource.StrExpense) || text.Equals(OLB_Aliases.Resource.StrRecognizedTransactionMoneyOut) || text.Equals(OLB_Aliases.Resource.StrJournalMoneyIn) || text.Equals(OLB_Aliases.Resource.StrJournalMoneyOut))
        {
            text = OLB_Aliases.Resource.StrExpenseDetails;
        }
        else if (text.Equals(OLB_Aliases.Resource.StrDeposit))
        {
            text = OLB_Aliases.Resource.StrDepositWithLinkableTransactions;
        }
        else if (text.Equals(OLB_Aliases.Resource.StrRecognizedTransactionMoneyIn))
        {
            text = OLB_Aliases.Resource.StrDepositWithLinkableTransactions;
        }
        else if (text.Equals(OLB_Aliases.Resource.StrCreditCardCredit))
        {
            text = OLB_Aliases.Resource.StrCreditCardCreditDetails;
        }
        else if (text.Equals(OLB_Aliases.Resource.StrRecognizedTransactionCCCredit))
        {
            text = OLB_Aliases.Resource.StrCreditCardCreditDetails;
        }
        else if (text.Equals(OLB_Aliases.Resource.StrCreditCardCharge))
        {
            text = OLB_Aliases.Resource.StrCreditCardChargeDetails;
        }
        else if (text.Equals(OLB_Aliases.Resource.StrRecognizedTransactionCCCharge))
        {
            text = OLB_Aliases.Resource.StrCreditCardChargeDetails;
        }
        return text;
    }

    private System.Windows.Forms.Control GetCurrentControlInFocus()
    {
        Control control;
        if (m_bIsWpf)
        {
            if (ActiveControl != null)
            {
                control = GetCurrentControlInFocus(ActiveControl);
                return control;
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
        foreach (Control control2 in parentControl.Controls)
        {
            if (control2.Visible && control2.Enabled)
            {
                Control control3 = GetCurrentControlInFocus(control2);
                if (control3 != null)
                {
                    return control3;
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
        if ((object)ctrl == m_LinkShowOptions || (object)ctrl == m_ctrlTransactionOptions.m_RadioButton1 || (object)ctrl == m_ctrlTransactionOptions.m_RadioButton2 || (object)ctrl == m_ctrlTransactionOptions.m_RadioButton3 || (object)ctrl == m_ctrlTransactionOptions.m_RadioButton4)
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
        string key = GetCurrentHostedPaneName();
        return m_MapCtrlLists[key] as ListOfControls;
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
