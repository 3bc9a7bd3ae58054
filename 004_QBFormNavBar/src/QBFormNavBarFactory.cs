using QBFormNavBar.Model;
using QBFormNavBar.Properties;
using QBFormNavBar.ViewModel;

namespace QBFormNavBar
{
    /// <summary>The transaction forms that have a ribbon of this part.</summary>
    public enum FormType
    {
        FORM_BILL,
        FORM_PO,
        FORM_CREDMEMO,
        FORM_CHECK,
        FORM_CREDITCARD,
        FORM_SALESRCPT,
        FORM_RECVITEMS
    }

    /// <summary>
    /// Where the host starts a form's ribbon: it names the form and its transaction, and gets the form's view model
    /// over the form's ribbon controls. The form and transaction stay here for the views (the approval tab).
    /// </summary>
    public static class QBFormNavBarFactory
    {
        /// <summary>The open form's transaction id; empty for a new transaction.</summary>
        public static string txn_id;
        public static FormType type;

        public static QBFormNavBarVMBase CreateViewModel(FormType formType, string txnId)
        {
            type = formType;
            txn_id = txnId;
            CommonControls commonControls = new CommonControls();
            switch (formType)
            {
                case FormType.FORM_CREDMEMO:
                    return new QBFormNavBarVMCredMemo(new BaseRibbonControl(commonControls));
                case FormType.FORM_CHECK:
                    return new QBFormNavBarVMOlbChkStk(new BaseRibbonControl(commonControls));
                case FormType.FORM_CREDITCARD:
                    BaseRibbonControl creditCardControls = new BaseRibbonControl(commonControls);
                    creditCardControls.getControlDataObj(StringResources.KeyLaunchBETButton).CmdValue = QBCommandStrs.kQBCommandCreditCardsBETLaunch;
                    return new QBFormNavBarVMOlbCreditCard(creditCardControls);
                case FormType.FORM_SALESRCPT:
                    return new QBFormNavBarVMOlbSalesRcpt(new BaseRibbonControl(commonControls));
                case FormType.FORM_RECVITEMS:
                    return new QBFormNavBarVMRecvItems(new BillStkRibbonControl(commonControls));
                case FormType.FORM_BILL:
                    return new QBFormNavBarApprovalTab(new BillStkRibbonControl(commonControls));
                default:
                    return new QBFormNavBarApprovalTab(new ApprovalTabRibbonControl(commonControls));
            }
        }
    }
}
