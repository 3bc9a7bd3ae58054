using System.Runtime.InteropServices;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// The company's payments values and preferences (022): host values; a change is kept by the host (QBHost_Store).
    /// </summary>
    public partial class ProxyToQb
    {
        [DllImport("QBHost", EntryPoint = "QBHost_Store", CallingConvention = CallingConvention.Cdecl)]
        private static extern void QBHost_Store(string key, string value);

        /// <summary>Whether the payments sign-in is kept in the company file (host value PaymentsAutoLogin).</summary>
        public bool GetPaymentsAutoLoginStatus()
        {
            return IsHostFlagSet("PaymentsAutoLogin", false);
        }

        public void SetPaymentsAutoLoginStatus(bool autoLogin)
        {
            QBHost_Store("PaymentsAutoLogin", autoLogin ? "1" : "0");
        }

        /// <summary>Whether the company's payments network is on (host value CompanyNetworkEnabled).</summary>
        public bool GetCompanyNetworkEnabled()
        {
            return IsHostFlagSet("CompanyNetworkEnabled", false);
        }

        public void SetCompanyNetworkEnabled(bool enabled)
        {
            QBHost_Store("CompanyNetworkEnabled", enabled ? "1" : "0");
        }

        public void HidePaymentsLoginIcon()
        {
            SendToHost("HidePaymentsLoginIcon");
        }

        /// <summary>The e-invoicing OAuth1 keys of an older payments sign-in (host values EInvoiceOAuth1.*); empty when none.</summary>
        public void GetPaymentAuthDetails(ref string accessKey, ref string accessKeySecret, ref string consumerKey, ref string consumerKeySecret)
        {
            accessKey = GetHostValue("EInvoiceOAuth1.AccessKey") ?? string.Empty;
            accessKeySecret = GetHostValue("EInvoiceOAuth1.AccessKeySecret") ?? string.Empty;
            consumerKey = GetHostValue("EInvoiceOAuth1.ConsumerKey") ?? string.Empty;
            consumerKeySecret = GetHostValue("EInvoiceOAuth1.ConsumerKeySecret") ?? string.Empty;
        }

        /// <summary>Whether the signed-in user is the company's administrator (host value IsAdminUser).</summary>
        public bool IsAdminUser()
        {
            return IsHostFlagSet("IsAdminUser", false);
        }

        /// <summary>
        /// Whether the company has direct deposit (host value DirectDeposit: active or inactive): set up at all, or,
        /// with includeInactive false, active.
        /// </summary>
        public bool CheckDDEnabled(bool includeInactive)
        {
            string directDeposit = GetHostValue("DirectDeposit");
            return directDeposit == "active" || (includeInactive && directDeposit == "inactive");
        }

        public string GetIPNEmail()
        {
            return GetHostValue("IPNEmail") ?? string.Empty;
        }

        public string GetIPPEmail()
        {
            return GetHostValue("IPPEmail") ?? string.Empty;
        }

        /// <summary>An ACE (application configuration) value (host value ACE.key).</summary>
        public string GetACEValue(string key)
        {
            return GetHostValue("ACE." + key) ?? string.Empty;
        }

        public string GetCompanyFileName()
        {
            return GetHostValue("CompanyFileName") ?? string.Empty;
        }

        /// <summary>The company's information as the host gives it (JSON, host value CompanyInfo).</summary>
        public string GetCompanyInfo()
        {
            return GetHostValue("CompanyInfo") ?? string.Empty;
        }

        public string GetCurrentUserName()
        {
            return GetHostValue("CurrentUserName") ?? string.Empty;
        }

        /// <summary>The company file's unique ID (host value CompanyUID).</summary>
        public string GetCompanyUID()
        {
            return GetHostValue("CompanyUID") ?? string.Empty;
        }

        /// <summary>The product's installation ID (host value PSID).</summary>
        public string GetPSID()
        {
            return GetHostValue("PSID") ?? string.Empty;
        }

        public int GetUsersCountInCompany()
        {
            int count;
            return int.TryParse(GetHostValue("UsersCountInCompany"), out count) ? count : 0;
        }

        /// <summary>Runs a command of the program now (as the host's RunQBCommand).</summary>
        public bool RunQBCommand(string command)
        {
            SendToHost("RunQBCommand " + command);
            return true;
        }

        /// <summary>Runs a command of the program after the current one.</summary>
        public bool RunQBCommandDelayed(string command)
        {
            SendToHost("RunQBCommandDelayed " + command);
            return true;
        }

        /// <summary>A user preference (host value UserPreference.key, as 028's preferences keep it).</summary>
        public string GetUserPreferences_String(string key)
        {
            return GetHostValue("UserPreference." + key) ?? string.Empty;
        }

        public void SetUserPreferences_String(string key, string value)
        {
            QBHost_Store("UserPreference." + key, value);
        }

        /// <summary>A company preference (host value DbPreference.key, as 028's preferences keep it).</summary>
        public string GetCompanyPreferences_String(string key)
        {
            return GetHostValue("DbPreference." + key) ?? string.Empty;
        }

        public void SetCompanyPreferences_String(string key, string value)
        {
            QBHost_Store("DbPreference." + key, value);
        }

        /// <summary>A setting of the payments services (host value SBSSettings.key), e.g. EMV.VendorToken.</summary>
        public string GetSBSSettingsParameterFor(string key)
        {
            return GetHostValue("SBSSettings." + key) ?? string.Empty;
        }

        /// <summary>The card applications (AIDs, comma-separated) whose cards may not fall back to a swipe.</summary>
        public bool SetEMVNoFallbackAIDs(string aids)
        {
            QBHost_Store("EMV.NoFallbackAIDs", aids);
            return true;
        }

        /// <summary>Whether the company has a merchant account service (host value MASEnabled).</summary>
        public bool IsMASEnabled()
        {
            return IsHostFlagSet("MASEnabled", false);
        }

        /// <summary>The open company file's connection string (host value DBConnectionString).</summary>
        public string GetDBConnectionString()
        {
            return GetHostValue("DBConnectionString") ?? string.Empty;
        }

        /// <summary>The auth ID of the company's core (identity) account (host value CoreAuthId).</summary>
        public string GetCoreAuthId()
        {
            return GetHostValue("CoreAuthId") ?? string.Empty;
        }

        /// <summary>The realm of the company's payments account (host value PaymentsRealmId).</summary>
        public string GetPaymentsRealmId()
        {
            return GetHostValue("PaymentsRealmId") ?? string.Empty;
        }

        /// <summary>The company's core realm and auth ID become these (host values DRATETIARealmId, CoreAuthId).</summary>
        public void SetCoreRealmAndAuth(string realmId, string authId)
        {
            QBHost_Store("DRATETIARealmId", realmId);
            QBHost_Store("CoreAuthId", authId);
            SendToHost("CoreRealmAndAuthChanged " + realmId + " " + authId);
        }

        /// <summary>The company's payments account status (host value PaymentsAccountStatus; 1: active).</summary>
        public int GetPaymentsAccountStatus()
        {
            int status;
            return int.TryParse(GetHostValue("PaymentsAccountStatus"), out status) ? status : 0;
        }

        /// <summary>The payments icon shows the payments linking status.</summary>
        public void RefreshPaymentsLinkingIcon(string status)
        {
            SendToHost("RefreshPaymentsLinkingIcon " + status);
        }

        /// <summary>The payments icon shows the payments identity's login state.</summary>
        public void RefreshPaymentsLoginIcon(int loginState)
        {
            SendToHost("RefreshPaymentsLoginIcon " + loginState);
        }
    }
}
