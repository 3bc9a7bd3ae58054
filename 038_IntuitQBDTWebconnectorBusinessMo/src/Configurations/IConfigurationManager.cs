/*
 * Declares the configuration contract: app token, offering id and identity settings, plus realm
 * records and the app data registered under each realm. App data is looked up by realm id and app
 * id, optionally narrowed to a user SID.
 */
using System;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    public interface IConfigurationManager
    {
        string AppToken { get; set; }
        string OfferingId { get; set; }
        bool DRATETIAVerboseMode { get; set; }
        string DRATETIAIdentityEnvironment { get; set; }
        /// <summary>
        /// A realm is recorded with its company file path and a slot, while later lookups take a
        /// group id.
        /// </summary>
        void AddRealm(String realmId, String companyFilepath, String slot);
        bool IsRealmEnabled(String groupid);
        void UpdateRealm(String groupid, String idSlot, bool update);
        void AddQBAppData(String realmId, QBAppData data);
        /// <summary>
        /// This overload returns every app entry for the realm, and the next returns a single app's
        /// entry.
        /// </summary>
        List<QBAppData> GetQBAppData(String realmId);
        QBAppData GetQBAppData(String realmId, String appId);
        QBAppData GetQBAppDataForUser(String realmId, String appId, string userSID);
        /// <summary>
        /// The bool result reports the outcome of the removal.
        /// </summary>
        bool RemoveQBAppData(String realmId, String appId);        
        List<RealmGroup> GetRealms();
        List<RealmGroup> EnabledRealms();
        RealmGroup GetRealm(string groupId);
        String GetIntuitIdentity(string groupid);
        bool AreAppsConfigured();
        string GetMachineIdentifier();
        long GetAppConfigTime(String realmId, String appId);
        bool IsAppRegistered(string realmId, string appId);

        string GetAppTopicUid(string realmId, string appId);

        void ReInitialize();
    }
}
