using ManagedCommon.Enum;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// The kinds of ribbon control of the form bar, as the program's RibbonLinkType values, so that a control's Type
    /// compares with either name.
    /// </summary>
    public static class ControlType
    {
        public const RibbonLinkType QBCmd = RibbonLinkType.eQBCmdType;
        public const RibbonLinkType MenuCmd = RibbonLinkType.eMenuCmdType;
        public const RibbonLinkType ToggleBtn = RibbonLinkType.eToggleBtnType;
        public const RibbonLinkType LandedCostBtnCmd = RibbonLinkType.eLandedCostBtnCmdType;
        public const RibbonLinkType LandedCostUnApplyCmd = RibbonLinkType.eLandedCostUnApplyCmdType;
        public const RibbonLinkType PrintWithoutLandedCost = RibbonLinkType.ePrintWithoutLandedCostType;
        public const RibbonLinkType ImportBillCmd = RibbonLinkType.eImportBillCmdType;
    }
}
