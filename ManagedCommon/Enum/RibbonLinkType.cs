namespace ManagedCommon.Enum
{
    /// <summary>
    /// What a ribbon control does when it is clicked: which host call its command value goes to.
    /// </summary>
    public enum RibbonLinkType
    {
        /// <summary>A "qbw:..." command of the program.</summary>
        eQBCmdType,
        /// <summary>A menu command of the open form, e.g. "InsertLine".</summary>
        eMenuCmdType,
        /// <summary>An on/off state of the form, sent to the host as a changed property.</summary>
        eToggleBtnType,
        eLandedCostBtnCmdType,
        eLandedCostUnApplyCmdType,
        ePrintWithoutLandedCostType,
        eImportBillCmdType,
        /// <summary>A search: the command value followed by the text typed in.</summary>
        eQBSearchTextType
    }
}
