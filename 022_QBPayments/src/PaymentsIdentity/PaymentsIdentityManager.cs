using System;
using System.Collections.Generic;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils.Tracking;

namespace QBPayments.PaymentsIdentity
{
    /// <summary>
    /// The payments identity's state for the open company: its set-up status (kept in the company database), its
    /// sign-in and session expiry, the payments account, and the payments identity window.
    /// </summary>
    public class PaymentsIdentityManager
    {
        private static readonly PaymentsIdentityManager s_instance = new PaymentsIdentityManager();

        private string m_status;

        public static PaymentsIdentityManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>Where the payments identity window was opened from (the caller names it).</summary>
        public string AccessPoint { get; set; } = string.Empty;

        /// <summary>Opens the payments identity window in a mode; returns when it is closed.</summary>
        public void ShowPaymentsIdentityUI(PaymentsIdentityUIMode mode, string accessPoint)
        {
            AccessPoint = accessPoint ?? string.Empty;
            new PaymentsIdentityUI(PaymentsIdentityConfiguration.Instance.GetPaymentsIdentityURL() + "?mode=" + (int)mode).ShowDialog();
        }

        #region status

        public void SetStatus(string status)
        {
            PaymentsIdentityStorage.Instance.Write("Status", status);
            m_status = status;
        }

        /// <summary>The set-up status, read from the company database once.</summary>
        public string GetStatusFromCache()
        {
            return m_status ?? (m_status = PaymentsIdentityStorage.Instance.Read("Status"));
        }

        public void SetMMAStatus(string status)
        {
            PaymentsIdentityStorage.Instance.Write("MMAStatus", status);
        }

        /// <summary>Whether the company's payments master admin is the real user (its MMA status is true).</summary>
        public bool IsRealUserAsMMAMode()
        {
            return string.Equals(PaymentsIdentityStorage.Instance.Read("MMAStatus"), "true", StringComparison.OrdinalIgnoreCase);
        }

        public string ReadOAuthEnabledPaymentsActivationFromDB()
        {
            return PaymentsIdentityStorage.Instance.Read("OAuthEnabledPaymentsActivation");
        }

        public void WriteOAuthEnabledPaymentsActivationToDB(string value)
        {
            PaymentsIdentityStorage.Instance.Write("OAuthEnabledPaymentsActivation", value);
        }

        public void WriteMMACompletedSetupToDB(string value)
        {
            PaymentsIdentityStorage.Instance.WriteMMACompletedSetupToDB(value);
        }

        /// <summary>The status as the pages read it (JSON): set-up status, MMA status and login state.</summary>
        public string GetPaymentIdentityStatus()
        {
            return new Dictionary<string, string>
            {
                { "paymentsidentitystatus", GetStatusFromCache() },
                { "mmastatus", PaymentsIdentityStorage.Instance.Read("MMAStatus") },
                { "loginstatus", ((int)PaymentsIdentitySignIn.Instance.LoginState(false)).ToString() }
            }.ToJsonString();
        }

        public int GetMaxSkipCount()
        {
            return PaymentsIdentityConfiguration.Instance.GetMaxSkipCount();
        }

        public int GetRemainingSkipCount()
        {
            int skipped;
            int.TryParse(PaymentsIdentityStorage.Instance.Read("SkipCount"), out skipped);
            return Math.Max(GetMaxSkipCount() - skipped, 0);
        }

        /// <summary>The set-up is put off once more, while skips remain.</summary>
        public void Skip()
        {
            if (GetRemainingSkipCount() > 0)
                PaymentsIdentityStorage.Instance.Write("SkipCount", (GetMaxSkipCount() - GetRemainingSkipCount() + 1).ToString());
        }

        /// <summary>Forgets the cached status and session, so that a new sign-in starts afresh.</summary>
        public void ClearPaymentsIdentityForRetrySignIn()
        {
            m_status = null;
            PaymentsIdentitySignIn.Instance.InitalizePaymentCache();
        }

        public void ClearSession()
        {
            ClearPaymentsIdentityForRetrySignIn();
        }

        #endregion

        #region sign-in and sessions

        /// <summary>Ends the user's payments session; 0 when one was ended, -1 when there was none.</summary>
        public int PaymentsSignOut(string fromWhere)
        {
            TraceMessage.Info("WASABI: Payments sign out " + fromWhere);
            int result = PaymentsIdentitySignIn.Instance.SignOut() ? 0 : -1;
            RefreshPaymentsIdentityLoginStatus();
            return result;
        }

        /// <summary>The page's URL signed in with the user's payments session; empty when nobody is signed in.</summary>
        public string AuthenticateURL(string url)
        {
            return PaymentsIdentitySignIn.Instance.GetHydratedURL(url);
        }

        public string GetPaymentsUserEmailId()
        {
            return PaymentsIdentitySignIn.Instance.GetUserEmailId();
        }

        public TimeSpan GetTokenExpiryTimeSpan()
        {
            return PaymentsIdentitySignIn.Instance.GetTokenExpiryTimeSpan();
        }

        public string GetTokenExpiryDateTime_String()
        {
            return GetTokenExpiryDateTime_String(GetTokenExpiryTimeSpan());
        }

        /// <summary>When a session that ends in the given time ends; empty when it has ended.</summary>
        public string GetTokenExpiryDateTime_String(TimeSpan untilExpiry)
        {
            return untilExpiry > TimeSpan.Zero ? FormatTime(DateTime.Now.Add(untilExpiry)) : string.Empty;
        }

        public TimeSpan GetSharedTokenMaxValidity()
        {
            return TimeSpan.FromDays(PaymentsIdentityConfiguration.Instance.GetSharedTokenMaxValidityDays());
        }

        public string GetSharedTokenMaxValidityDate_String()
        {
            return GetSharedTokenMaxValidityDate_String(GetSharedTokenMaxValidity());
        }

        /// <summary>The last day a shared session may be used (from now); empty when there is no limit.</summary>
        public string GetSharedTokenMaxValidityDate_String(TimeSpan maxValidity)
        {
            return GetTokenExpiryDateTime_String(maxValidity);
        }

        public string GetSharedTokenAutoExpiryTime_String(TimeSpan untilExpiry)
        {
            return GetTokenExpiryDateTime_String(untilExpiry);
        }

        private static string FormatTime(DateTime time)
        {
            return time.ToShortDateString() + " " + time.ToLongTimeString();
        }

        public void RefreshPaymentsIdentityLoginStatus()
        {
            new ProxyToQb().RefreshPaymentsLoginIcon((int)PaymentsIdentitySignIn.Instance.LoginState(false));
        }

        #endregion

        #region payments account and linking

        public int GetPaymentsAccountStatus()
        {
            return new ProxyToQb().GetPaymentsAccountStatus();
        }

        public bool IsPaymentsAccountActive()
        {
            return GetPaymentsAccountStatus() == 1;
        }

        public void RefreshPaymentsLinkingPICStatus(string status)
        {
            new ProxyToQb().RefreshPaymentsLinkingIcon(status);
        }

        public void LinkedPaymentsAccount(string fromWhere)
        {
            TrackOIIRealmMergeEvent("LinkedPaymentsAccount", fromWhere);
            RefreshPaymentsIdentityLoginStatus();
        }

        public void TrackOIIRealmMergeEvent(string action, string message)
        {
            TrinityTracker.AddTrackingTask("PaymentsLinking", action, new Dictionary<string, string> { { "message", message } });
        }

        /// <summary>The company's core realm and auth ID become its payments account's.</summary>
        public void UpdateCoreRealmandAuth()
        {
            var host = new ProxyToQb();
            host.SetCoreRealmAndAuth(host.GetPaymentsRealmId(), host.GetPaymentAuthId());
        }

        /// <summary>A page's request to take the payments realm as the company's core realm ("true"): for an admin only.</summary>
        public void UpdateCoreRealmWithPaymentsRealm(string status)
        {
            if (new ProxyToQb().IsAdminUser() && string.Equals(status, "true", StringComparison.OrdinalIgnoreCase))
            {
                TrackOIIRealmMergeEvent("UpdateCoreRealmandAuth", "UpdateCoreAuthRealmTriggered");
                UpdateCoreRealmandAuth();
            }
        }

        #endregion
    }
}
