/* Stand-in for the native core's FeaturesBridge.DLL entry points that 004_QBFormNavBar (the transaction-form ribbon)
   calls: each command or state change of the open form is recorded (qbhost.h); each value the ribbon asks for comes
   from the host's settings. Strings returned are malloc'd copies (the caller frees them). */
#include <stdio.h>
#include "qbhost.h"

void OnExecuteQBCommandQBFormNavBar(const char *qbCmd) { qbhost_record("OnExecuteQBCommandQBFormNavBar %s", qbCmd); }
void OnExecuteDelayedQBCommandQBFormNavBar(const char *qbCmd) { qbhost_record("OnExecuteDelayedQBCommandQBFormNavBar %s", qbCmd); }
void OnExecutePropertyChangedQBFormNavBar(const char *value, const char *name) { qbhost_record("OnExecutePropertyChangedQBFormNavBar %s=%s", name, value); }
void OnExecuteMenuAppMsgQBFormNavBar(const char *menuCmd) { qbhost_record("OnExecuteMenuAppMsgQBFormNavBar %s", menuCmd); }
void HandlePTxnBtn(const char *name) { qbhost_record("HandlePTxnBtn %s", name); }
void HandleTxnBtn(const char *name) { qbhost_record("HandleTxnBtn %s", name); }
void OnFormResizeOnRibbonExpandCollapse(int minimized) { qbhost_record("OnFormResizeOnRibbonExpandCollapse %d", minimized != 0); }
void OnSuperMaxMode(int superMax) { qbhost_record("OnSuperMaxMode %d", superMax != 0); }
void HandlePaymentToolBarBtn(const char *name) { qbhost_record("HandlePaymentToolBarBtn %s", name); }
void HandleSalesToolBarBtn(const char *name) { qbhost_record("HandleSalesToolBarBtn %s", name); }
void LaunchLandedCostWorkFlow(int fromMenu) { qbhost_record("LaunchLandedCostWorkFlow %d", fromMenu != 0); }
void HandleLandedCostUnApplyBtn(void) { qbhost_record("HandleLandedCostUnApplyBtn"); }
void HandlePrintWithoutLandedCost(void) { qbhost_record("HandlePrintWithoutLandedCost"); }
void RibbonTabSelectionChanged(void) { qbhost_record("RibbonTabSelectionChanged"); }
void ShowShippingManagerNudge(void) { qbhost_record("ShowShippingManagerNudge"); }
void OnExecuteDropDownMenuPaymntRcptPropertyChanged(const char *recNum) { qbhost_record("OnExecuteDropDownMenuPaymntRcptPropertyChanged %s", recNum); }
void OnExecuteDropDownMenuBillPmtCheckPropertyChanged(const char *recNum) { qbhost_record("OnExecuteDropDownMenuBillPmtCheckPropertyChanged %s", recNum); }
void OnExecuteDropDownMenuBillPmtCCPropertyChanged(const char *recNum) { qbhost_record("OnExecuteDropDownMenuBillPmtCCPropertyChanged %s", recNum); }

int IsAccountantCopy(void) { return qbhost_flag("IsAccountantCopy", 0); }
int IsBillPaymentEnabled(void) { return qbhost_flag("IsBillPaymentEnabled", 0); }
char *GetIPNEmail(void) { return qbhost_setting("IPNEmail"); }
char *GetIPDSearchTransURL(void) { return qbhost_setting("IPDSearchTransURL"); }

/* The user may not enter bills (setting CanEnterBills=0): the host shows its warning and answers 1. */
int ShowBillsPermissionWarningMessage(void)
{
    int shown = !qbhost_flag("CanEnterBills", 1);
    if (shown)
        qbhost_record("ShowBillsPermissionWarningMessage");
    return shown;
}

void GetPaymentReceiptTemplateList(char **jsonString) { *jsonString = qbhost_setting("PaymentReceiptTemplateList"); }

void GetBillPaymentTemplateList(char **jsonString, int isCheckView)
{
    *jsonString = qbhost_setting(isCheckView ? "BillPaymentCheckTemplateList" : "BillPaymentCCTemplateList");
}

/* The approval history of a transaction: the setting ApprovalData_<txnId> (JSON). */
char *GetApprovalData(int txnId)
{
    char key[64];
    snprintf(key, sizeof key, "ApprovalData_%d", txnId);
    return qbhost_setting(key);
}
