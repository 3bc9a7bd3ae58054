using ManagedCommon.Utils;

namespace QBPayments.PaymentsIdentity
{
    /// <summary>The payments identity feature's settings: the remote configuration's group PAYMENTS_IDENTITY, and the company's.</summary>
    public class PaymentsIdentityConfiguration
    {
        private const string DCE_GROUP = "PAYMENTS_IDENTITY";

        private static readonly PaymentsIdentityConfiguration s_instance = new PaymentsIdentityConfiguration();

        public static PaymentsIdentityConfiguration Instance
        {
            get { return s_instance; }
        }

        /// <summary>The feature is off unless the configuration turns it on.</summary>
        public bool IsFeatureEnabled()
        {
            return KillSwitchHelper.IsFeatureEnabled(DCE_GROUP, "Enabled", false);
        }

        /// <summary>Whether the company's payments sign in with the user's payments identity (else the shared sign-in).</summary>
        public bool UsePaymentsIdentity()
        {
            return IsFeatureEnabled();
        }

        /// <summary>The date after which shared payments sessions are no longer used; empty when none is set.</summary>
        public string GetSharedTokenForcedExpiry_AsString()
        {
            return ConfigHelper.GetDCEValue(DCE_GROUP, "SharedTokenForcedExpiry", string.Empty);
        }

        /// <summary>The longest a shared payments session may be used, in days (0: no limit).</summary>
        public int GetSharedTokenMaxValidityDays()
        {
            return ConfigHelper.GetDCEValue(DCE_GROUP, "SharedTokenMaxValidityDays", 0);
        }

        /// <summary>How many times the set-up may be skipped (0: never).</summary>
        public int GetMaxSkipCount()
        {
            return ConfigHelper.GetDCEValue(DCE_GROUP, "MaxSkipCount", 0);
        }

        /// <summary>The payments identity pages' address.</summary>
        public string GetPaymentsIdentityURL()
        {
            return URLHelper.GetWebURL("PAYMENTS_IDENTITY_URL", DCE_GROUP, "PaymentsIdentityURL");
        }

        /// <summary>The auth ID of the company's core (identity) account.</summary>
        public string getCoreAuthID()
        {
            return new ProxyToQb().GetCoreAuthId();
        }

        public string isRealmMergeLinkingEnabled()
        {
            return ConfigHelper.GetDCEValue(DCE_GROUP, "RealmMergeLinking", "false");
        }

        public string isRealmMergePAAFEnabled()
        {
            return ConfigHelper.GetDCEValue(DCE_GROUP, "RealmMergePAAF", "false");
        }
    }
}
