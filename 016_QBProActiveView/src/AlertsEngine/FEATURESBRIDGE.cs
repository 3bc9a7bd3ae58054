/*
 * Declares native functions exported by FeaturesBridge.DLL, which let the managed alert code read
 * host state, log tracking events and report alert counts. Calls go through platform invoke with
 * default marshaling. If the DLL or an entry point cannot be found on first use, the call throws
 * instead of returning.
 */
using System;
using System.Runtime.InteropServices;

namespace QBProActiveView.AlertsEngine {
    // clr exported methods by featuresbridge
    class FEATURESBRIDGE {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetActiveSku")]
        public static extern string GetActiveSku();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetAlertConfigPath")]
        public static extern string GetAlertConfigPath();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCompanyFileName")]
        public static extern string GetCompanyFileName();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "IsIDPEnabled")]
        public static extern bool IsIDPEnabled();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetBackupState")]
        public static extern int GetBackupState();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "LogQbProActive_TrackEvent")]
        public static extern void LogQbProActive_TrackEvent(string alertEventName);

        /// <summary>
        /// Receives the total alert count and whether any critical alert is present, the same pair
        /// that ActiveAlertsModel sends after each change.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "NotifyMaintenanceAlertsChanged")]
        public static extern void NotifyMaintenanceAlertsChanged(Int32 alertsCount, bool isThereAnyUrgentAlert);
    }
}
