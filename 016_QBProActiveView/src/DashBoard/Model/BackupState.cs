namespace QBProActiveView.DashBoard.Model
{
    /// <summary>
    /// The values are matched to numbers used elsewhere, so keep the explicit values and the order
    /// of the implicit members.
    /// </summary>
    public enum BackupState
    {
        BUS_Unknown = -1,             // BU status is unknown

        // OLB
        BUS_IDP_OK = 0,               // backup exists and recent (does not apply if it looks like a cancelled backup)
        BUS_IDP_NoBackup,             // there is no OLB backup available
        BUS_IDP_Failed,               // backup failed
        BUS_IDP_BackupOtherUser,      // last backup was done by another QBUser
        BUS_IDP_FileNotInBackupList,
        BUS_IDP_BackupInProgress,     // a backup seems to be in progress
        BUS_IDP_BackupOld,            // backup exists but too old
        BUS_IDP_EntitledNotActive,    // user is entitled but the service is not active (no backup)

        // LOCAL
        BUS_LocalBU_None = 8,             // file never backup'ed
        BUS_LocalBU_OK,               // backup exists and recent
        BUS_LocalBU_Old,               // backup exists but too old

        // OLB
        BUS_IDP_FailedQBW,
        BUS_IDP_PartialSuccess,
        BUS_IDP_Failed_Retrying,
        BUS_IDP_RetriesFailed,
        BUS_IDP_Cancelled_BackupNew,
        BUS_IDP_Cancelled_BackupOld,
        BUS_IDP_TokensExpired,
        BUS_IDP_SubExpired_30Days,
        BUS_IDP_SubExpired_TooLong,
        /// <summary>
        /// An alias for BUS_LocalBU_Old (10), not a separate state.
        /// </summary>
        BUS_Default = BUS_LocalBU_Old
    };
}
