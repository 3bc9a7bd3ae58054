/*
 * Passes requests from the WPF navigation bar through to static FormsFeaturesBridge methods,
 * usually one bridge call per method with arguments unchanged. The class has no fields, so no
 * state is shared between calls. A few methods add logic of their own. IsAccountantCopy catches
 * bridge failures. RibbonTabSelectionChanged inspects the ribbon before it may show a shipping
 * nudge. The two template-list getters trace entry and exit around a bridge call that fills a
 * string through a ref parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls.Ribbon;
using QBFormNavBar.ViewModel;
using System.Runtime.CompilerServices;
using System.Runtime;
using ManagedCommon.Utils.Tracing;

namespace QBFormNavBar.Model
{
    public class Wpf2QBForms
    {
        public void InvokeQBCmd(string qbCmd)
        {
            FormsFeaturesBridge.OnExecuteQBCommandQBFormNavBar(qbCmd);
        }
        public void InvokeDelayedQBCmd(string qbCmd)
        {
            FormsFeaturesBridge.OnExecuteDelayedQBCommandQBFormNavBar(qbCmd);
        }

        /// <summary>
        /// Arguments reach the bridge in the same order, value before name.
        /// </summary>
        public void InvokePropertyChanged(string value, string name)
        {
            FormsFeaturesBridge.OnExecutePropertyChangedQBFormNavBar(value, name);
        }

        public void InvokeMenuCmd(string menuCmd)
        {
            FormsFeaturesBridge.OnExecuteMenuAppMsgQBFormNavBar(menuCmd);
        }

        public void HandlePTxnBtn(string pTxnBtnName)
        {
            FormsFeaturesBridge.HandlePTxnBtn(pTxnBtnName);
        }

        public void HandleTxnBtn(string TxnBtnName)
        {
            FormsFeaturesBridge.HandleTxnBtn(TxnBtnName);
        }

        public void FrmResizeOnExpandCollapseRibbon(bool bIsMinimizedRibbon)
        {
            FormsFeaturesBridge.OnFormResizeOnRibbonExpandCollapse(bIsMinimizedRibbon);
        }

        public void SetSuperMaxMode(bool bIsSuperMaxMode)
        {
            FormsFeaturesBridge.OnSuperMaxMode(bIsSuperMaxMode);
        }

        public void HandlePaymentToolBarBtn(string pToolBarBtnName)
        {
            FormsFeaturesBridge.HandlePaymentToolBarBtn(pToolBarBtnName);
        }

        public void HandleSalesToolBarBtn(string pToolBarBtnName)
        {
            FormsFeaturesBridge.HandleSalesToolBarBtn(pToolBarBtnName);
        }

        public void HandleLandedCostBtn(string cmdValue)
        {
            FormsFeaturesBridge.LaunchLandedCostWorkFlow(false);
        }

        public void HandleLandedCostUnApplyBtn()
        {
            FormsFeaturesBridge.HandleLandedCostUnApplyBtn();
        }

        public void HandlePrintWithoutLandedCostMenu()
        {
            FormsFeaturesBridge.HandlePrintWithoutLandedCost();
        }

        /// <summary>
        /// Returns false whenever the bridge call throws, after showing the exception text in a
        /// message box.
        /// </summary>
        public bool IsAccountantCopy()
        {
            // Starting at false makes that the result when the try block fails before assignment.
            bool isAccountantCopy = false;
            try
            {
                isAccountantCopy = FormsFeaturesBridge.IsAccountantCopy();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            return isAccountantCopy;
        }

        public string GetIPNEmail()
        {
            return FormsFeaturesBridge.GetIPNEmail();
        }

        /// <summary>
        /// Being static, this can be called without a Wpf2QBForms instance, unlike most members
        /// here.
        /// </summary>
        public static string GetIPDSearchTransURL()
        {
            return FormsFeaturesBridge.GetIPDSearchTransURL();
        }

        /// <summary>
        /// Expects sender to be a Ribbon whose DataContext is a QBFormNavBarVMBase. The bridge is
        /// told of the tab change first, on every call, before any nudge check.
        /// </summary>
        public static void RibbonTabSelectionChanged(object sender)
        {
            Ribbon ribbon = sender as Ribbon;
            QBFormNavBarVMBase model = ribbon.DataContext as QBFormNavBarVMBase;
            RibbonTab selectedTb = ribbon.SelectedItem as RibbonTab;
            FormsFeaturesBridge.RibbonTabSelectionChanged();

            try
            {
                // The nudge is shown only when all three hold: the onboarding element exists, it
                // is Visible, and the selected tab header matches "Send/Ship" exactly by
                // case-sensitive ordinal comparison. Any other header, such as "send/ship", skips
                // it.
                if (model.ShipMgrOnboard != null && model.ShipMgrOnboard.Visibility == Visibility.Visible && selectedTb.Header.ToString().Equals("Send/Ship"))
                {
                    FormsFeaturesBridge.ShowShippingManagerNudge();
                }
            }
            catch (Exception)
            {
                TraceMessage.Info("shipping manager button not visible");
            }
        }

        public string GetPaymentReceiptTemplateStyleList()
        {
            TraceMessage.Info("PayRecipt: Entered FeatureBridge GetPaymentReceiptTemplateStyleList");
            // Starts as null and is returned as null if the bridge leaves it unassigned.
            string jsonString = null;
            // The bridge writes the JSON text into jsonString through the ref parameter.
            FormsFeaturesBridge.GetPaymentReceiptTemplateList(ref jsonString);
            TraceMessage.Info("PayRecipt: Exiting FeatureBridge GetPaymentReceiptTemplateStyleList");
            return jsonString;
        }

        public void InvokeDropDownMenuPropertyChanged(string recNum)
        {
            FormsFeaturesBridge.OnExecuteDropDownMenuPaymntRcptPropertyChanged(recNum);
        }

        public bool ShowNativeBillPermissionsWarning()
        {
            return FormsFeaturesBridge.ShowBillsPermissionWarningMessage();
        }

        public void InvokeBillPmtCheckDropDownMenuPropertyChanged(string recNum)
        {
            FormsFeaturesBridge.OnExecuteDropDownMenuBillPmtCheckPropertyChanged(recNum);
        }

        public void InvokeBillPmtCCDropDownMenuPropertyChanged(string recNum)
        {
            FormsFeaturesBridge.OnExecuteDropDownMenuBillPmtCCPropertyChanged(recNum);
        }

        public bool IsBillPaymentEnabled()
        {
            return FormsFeaturesBridge.IsBillPaymentEnabled();
        }

        /// <summary>
        /// Passes isCheckView straight to the bridge alongside the ref string.
        /// </summary>
        public string GetBillPaymentTemplateStyleList(bool isCheckView)
        {
            TraceMessage.Info("BillPmt: Entered FeatureBridge GetBillPaymentTemplateList");
            // Starts as null so the result is null unless the bridge assigns it.
            string jsonString = null;
            FormsFeaturesBridge.GetBillPaymentTemplateList(ref jsonString, isCheckView);
            TraceMessage.Info("BillPmt: Exiting FeatureBridge GetBillPaymentTemplateList");
            return jsonString;
        }
    }
}
