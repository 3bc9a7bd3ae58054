/*
 * Declares the contract for a reader that refreshes and returns the proactive configuration, and
 * the fixed string IDs that name the dashboard alerts; the dashboard model passes these IDs to the
 * alert reader factory and compares them with each alert item's ID.
 */
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace QBProActiveView.AlertTemplates
{
    public interface IAlertReader
    {
        // read the property configuration and fill a QBProactive object
        void RefreshConfiguration();

        // return the QBProActive object
        QBProactive GetProActiveConfiguration();
    }

    internal static class AlertIDs
    {
        /// <summary>
        /// The dashboard model matches IDs with ==, so spelling and letter case must match exactly.
        /// </summary>
        public const string kstrQBMemoryUsageAlert      = "qb_memory_usage";
        public const string kstrQBRecommendedMemoryAlert = "qb_recommended_memory";
        public const string kstrLowInstallDiskSpaceAlert= "low_install_disk_space";
        public const string kstrQBSyncAlert             = "qb_sync_status";
        public const string kstrQBIDPAlert              = "qb_olb_backup_status";
        public const string kstrQBConflictResolution    = "qb_conflict_resolution";
        public const string kstrQBCriticalFixUpdate     = "qb_critical_fixes_update_needed";
        public const string kstrQBTLSCompliance         = "qb_tls_compliance";
    }
}
