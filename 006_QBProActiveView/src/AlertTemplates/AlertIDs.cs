/*
 * Holds string constants that identify alert kinds; each value is a lowercase,
 * underscore-separated key.
 */
namespace QBProActiveView.AlertTemplates
{
    static class AlertIDs
    {
         public const string kstrPerformanceCallDrv = "performance";
         public const string kstrQBMemoryUsageAlert = "qb_memory_usage";
         public const string kstrQBRecommendedMemoryAlert = "qb_recommended_memory";
         public const string kstrLowInstallDiskSpaceAlert = "low_install_disk_space";
    }
}
