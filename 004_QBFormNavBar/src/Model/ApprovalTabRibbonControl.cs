/*
 * A ribbon control model for an approval tab that hands its CommonControls value to
 * BaseRibbonControl.
 */
using ManagedCommon.Enum;

namespace QBFormNavBar.Model
{
    public class ApprovalTabRibbonControl : BaseRibbonControl
    {
        public ApprovalTabRibbonControl(CommonControls val) : base(val)
        {
        }
    }
}
