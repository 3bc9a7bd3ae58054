/*
 * Binds calls from the form ribbon straight to exports of FeaturesBridge.DLL through P/Invoke;
 * each method is an extern with no managed body, so a call runs the host's code at once on the
 * calling thread. Most send a command name, button name, record number or flag one way; the rest
 * read a flag, a string or a JSON list back. None states a calling convention or character set, so
 * the DllImport defaults apply: Winapi calls, ANSI strings, and bool marshaled as a four-byte
 * Win32 BOOL.
 */
using System.Runtime.InteropServices;

namespace QBFormNavBar
{
    /// <summary>
    /// The native host's entry points for the form ribbon (FeaturesBridge.DLL): commands and state changes of the
    /// open form, and the values the ribbon asks the host for.
    /// </summary>
    internal static class FormsFeaturesBridge
    {
        /// <summary>
        /// qbCmd is the command string; the delayed variant below takes a string of the same kind.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteQBCommandQBFormNavBar")]
        public static extern void OnExecuteQBCommandQBFormNavBar(string qbCmd);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteDelayedQBCommandQBFormNavBar")]
        public static extern void OnExecuteDelayedQBCommandQBFormNavBar(string qbCmd);

        /// <summary>
        /// The value comes before the name in the argument order; swapping the two compiles without
        /// error, since both are strings.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecutePropertyChangedQBFormNavBar")]
        public static extern void OnExecutePropertyChangedQBFormNavBar(string value, string name);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteMenuAppMsgQBFormNavBar")]
        public static extern void OnExecuteMenuAppMsgQBFormNavBar(string menuCmd);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandlePTxnBtn")]
        public static extern void HandlePTxnBtn(string pTxnBtnName);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandleTxnBtn")]
        public static extern void HandleTxnBtn(string txnBtnName);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnFormResizeOnRibbonExpandCollapse")]
        public static extern void OnFormResizeOnRibbonExpandCollapse(bool bIsMinimizedRibbon);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnSuperMaxMode")]
        public static extern void OnSuperMaxMode(bool bIsSuperMaxMode);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandlePaymentToolBarBtn")]
        public static extern void HandlePaymentToolBarBtn(string pToolBarBtnName);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandleSalesToolBarBtn")]
        public static extern void HandleSalesToolBarBtn(string pToolBarBtnName);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "LaunchLandedCostWorkFlow")]
        public static extern void LaunchLandedCostWorkFlow(bool bFromMenu);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandleLandedCostUnApplyBtn")]
        public static extern void HandleLandedCostUnApplyBtn();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandlePrintWithoutLandedCost")]
        public static extern void HandlePrintWithoutLandedCost();

        /// <summary>
        /// The host's BOOL comes back as four bytes, so any nonzero value reads as true.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "IsAccountantCopy")]
        public static extern bool IsAccountantCopy();

        /// <summary>
        /// A returned string is copied into a managed string and the native buffer is freed with
        /// CoTaskMemFree, so the export must allocate it that way; the same holds for
        /// GetIPDSearchTransURL and GetApprovalData.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetIPNEmail")]
        public static extern string GetIPNEmail();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetIPDSearchTransURL")]
        public static extern string GetIPDSearchTransURL();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "RibbonTabSelectionChanged")]
        public static extern void RibbonTabSelectionChanged();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "ShowShippingManagerNudge")]
        public static extern void ShowShippingManagerNudge();

        /// <summary>The payment receipt templates as JSON, assigned through the argument.</summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetPaymentReceiptTemplateList")]
        public static extern void GetPaymentReceiptTemplateList(ref string jsonString);

        /// <summary>
        /// The record number goes over as a string, unlike GetApprovalData, which takes its id as
        /// an int.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteDropDownMenuPaymntRcptPropertyChanged")]
        public static extern void OnExecuteDropDownMenuPaymntRcptPropertyChanged(string recNum);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "ShowBillsPermissionWarningMessage")]
        public static extern bool ShowBillsPermissionWarningMessage();

        /// <summary>
        /// Same shape as the receipt handler above, for bill payment by check; the next method is
        /// the credit card counterpart.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteDropDownMenuBillPmtCheckPropertyChanged")]
        public static extern void OnExecuteDropDownMenuBillPmtCheckPropertyChanged(string recNum);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteDropDownMenuBillPmtCCPropertyChanged")]
        public static extern void OnExecuteDropDownMenuBillPmtCCPropertyChanged(string recNum);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "IsBillPaymentEnabled")]
        public static extern bool IsBillPaymentEnabled();

        /// <summary>The bill payment templates (check or credit card view) as JSON, assigned through the argument.</summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetBillPaymentTemplateList")]
        public static extern void GetBillPaymentTemplateList(ref string jsonString, bool isCheckView);

        /// <summary>The approval history of a transaction as JSON (EventTrailRootData).</summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetApprovalData")]
        public static extern string GetApprovalData(int txnId);
    }
}
