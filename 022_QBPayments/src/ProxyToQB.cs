/*
 * Forwards each call one to one to a ProxyToQb created with the object, so the payments module
 * reaches company values, user and company preferences, event tracking and host commands through
 * one type. Most members keep the host's method names, but a few differ: the auto-login pair maps
 * to the host's payments auto-login status, GetRealmId to GetDRATETIARealmId, TrackPaymentsEvent
 * to TrackEvent and GetAuthId to GetPaymentAuthId. No member adds checks or caching, so results
 * and exceptions are those of the host.
 */
namespace QBPayments
{
    /// <summary>
    /// The payments module's way into the host: the company's values, preferences and commands, through ManagedCommon's
    /// ProxyToQb (the host's values, ProxyToQb.Payments.cs).
    /// </summary>
    public class ProxyToQB
    {
        /// <summary>
        /// One host proxy per ProxyToQB instance, reused by every call made on that instance.
        /// </summary>
        private readonly ManagedCommon.Utils.ProxyToQb m_host = new ManagedCommon.Utils.ProxyToQb();

        public string GetCompanyEmailID() { return m_host.GetCompanyEmailID(); }
        public bool GetAutoLoginStatus() { return m_host.GetPaymentsAutoLoginStatus(); }
        public void SetAutoLoginStatus(bool autoLogin) { m_host.SetPaymentsAutoLoginStatus(autoLogin); }
        public bool GetCompanyNetworkEnabled() { return m_host.GetCompanyNetworkEnabled(); }
        public void SetCompanyNetworkEnabled(bool enabled) { m_host.SetCompanyNetworkEnabled(enabled); }

        /// <summary>The company's payments auth ID.</summary>
        public string GetAuthId() { return m_host.GetPaymentAuthId(); }
        /// <summary>
        /// Only forwards to the host's HidePaymentsLoginIcon; nothing here checks that a sign-in
        /// actually succeeded.
        /// </summary>
        public void HideLoginIconOnSuccessfulSignin() { m_host.HidePaymentsLoginIcon(); }

        /// <summary>
        /// The four values come back through the ref parameters; a value the host does not assign
        /// keeps whatever the caller passed in, since the method returns nothing.
        /// </summary>
        public void GetPaymentAuthDetails(ref string accessKey, ref string accessKeySecret, ref string consumerKey, ref string consumerKeySecret)
        {
            m_host.GetPaymentAuthDetails(ref accessKey, ref accessKeySecret, ref consumerKey, ref consumerKeySecret);
        }

        public bool IsAdminUser() { return m_host.IsAdminUser(); }
        public bool CheckDDEnabled(bool includeInactive) { return m_host.CheckDDEnabled(includeInactive); }
        public string GetIPNEmail() { return m_host.GetIPNEmail(); }
        public string GetIPPEmail() { return m_host.GetIPPEmail(); }
        public string GetACEValue(string key) { return m_host.GetACEValue(key); }
        public string GetCompanyFileName() { return m_host.GetCompanyFileName(); }
        public string GetCompanyName() { return m_host.GetCompanyName(); }
        public string GetCompanyInfo() { return m_host.GetCompanyInfo(); }
        public string GetCurrentUserName() { return m_host.GetCurrentUserName(); }
        public string GetCompanyUID() { return m_host.GetCompanyUID(); }
        public string GetPSID() { return m_host.GetPSID(); }
        /// <summary>
        /// The same host realm ID that PaymentsIdentitySignIn uses for its realm check and its
        /// hydration URL.
        /// </summary>
        public string GetRealmId() { return m_host.GetDRATETIARealmId(); }
        public bool IsMultiUserMode() { return m_host.IsMultiUserMode(); }
        public int GetUsersCountInCompany() { return m_host.GetUsersCountInCompany(); }
        public bool RunQBCommand(string command) { return m_host.RunQBCommand(command); }
        public bool RunQBCommandDelayed(string command) { return m_host.RunQBCommandDelayed(command); }
        public string GetUserPreferences_String(string key) { return m_host.GetUserPreferences_String(key); }
        public void SetUserPreferences_String(string key, string value) { m_host.SetUserPreferences_String(key, value); }
        public string GetCompanyPreferences_String(string key) { return m_host.GetCompanyPreferences_String(key); }
        public void SetCompanyPreferences_String(string key, string value) { m_host.SetCompanyPreferences_String(key, value); }
        /// <summary>
        /// The tracking data goes unchanged to the host's general TrackEvent.
        /// </summary>
        public void TrackPaymentsEvent(string trackingData) { m_host.TrackEvent(trackingData); }
        /// <summary>
        /// The same host settings read that TaskQueue's QBProxy.GetSBSSettingsFor makes.
        /// </summary>
        public string GetSBSSettingsParameterFor(string key) { return m_host.GetSBSSettingsParameterFor(key); }
        public bool SetEMVNoFallbackAIDs(string aids) { return m_host.SetEMVNoFallbackAIDs(aids); }
    }
}
