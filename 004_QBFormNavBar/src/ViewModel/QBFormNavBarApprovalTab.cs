using ManagedCommon.Utils.Tracing;
using QBFormNavBar.Model;

namespace QBFormNavBar.ViewModel
{
    /// <summary>
    /// View model of the ribbon of the forms that go through approval (bills, purchase orders); its approval tab
    /// (QBFormNavBarApprovalTabUserControl) shows the approval history of QBFormNavBarFactory.txn_id.
    /// </summary>
    public class QBFormNavBarApprovalTab : QBFormNavBarVMBase
    {
        public QBFormNavBarApprovalTab(BaseRibbonControl val) : base(val)
        {
        }

        /// <summary>The approval tab was unloaded (its form closed or another tab chosen).</summary>
        public void RibbonUserCtrlUnloaded()
        {
            TraceMessage.Info("Approvals: approval tab unloaded, transaction " + QBFormNavBarFactory.txn_id);
        }
    }
}
