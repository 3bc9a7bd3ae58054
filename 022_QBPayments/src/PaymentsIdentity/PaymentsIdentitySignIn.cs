using System;
using System.Net;
using ManagedCommon.Utils.Tracing;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace QBPayments.PaymentsIdentity
{
    /// <summary>
    /// The payments identity's sign-in: the program's signed-in user (its own session, for the payments offering),
    /// with access to the company's realm or not.
    /// </summary>
    public class PaymentsIdentitySignIn
    {
        private static readonly PaymentsIdentitySignIn s_instance = new PaymentsIdentitySignIn();

        private WebHeaderCollection m_headers;
        private bool m_signedOut;

        public static PaymentsIdentitySignIn Instance
        {
            get { return s_instance; }
        }

        private static DRATETIAOptions Options
        {
            get { return new DRATETIAOptions(new ManagedCommon.Utils.ProxyToQb().GetDRATETIAUserId(), false) { OfferingId = OfferingID.PAYMENTS_QBW }; }
        }

        /// <summary>
        /// A session of the program's signed-in user (a new one after the cache was cleared); false when nobody is
        /// signed in. After a payments sign-out only a sign-in with the prompt signs the user in again.
        /// </summary>
        public bool SignIn(bool showLoginPrompt)
        {
            if (showLoginPrompt)
                m_signedOut = false;
            if (m_headers == null && !m_signedOut)
            {
                try
                {
                    DRATETIAHelper.RefreshWebSessionSync(Options);
                    m_headers = DRATETIAHelper.GetOAuth2Header(Options);
                }
                catch (Exception ex)
                {
                    TraceMessage.Info("WASABI: no payments identity session: " + ex.Message);
                }
            }
            return m_headers != null;
        }

        public PaymentsLoginState LoginState(bool showLoginPrompt)
        {
            if (!SignIn(showLoginPrompt))
                return PaymentsLoginState.SIGNOUT;
            return HasRealmAccess() ? PaymentsLoginState.SIGNIN : PaymentsLoginState.SIGNIN_NO_REALM;
        }

        /// <summary>Whether the identity service lets the user into the company's realm.</summary>
        private bool HasRealmAccess()
        {
            string realmId = new ManagedCommon.Utils.ProxyToQb().GetDRATETIARealmId();
            if (string.IsNullOrEmpty(realmId))
                return false;
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers.Add(m_headers);
                    client.DownloadString(new ROAHelper.ConfigHelper.QBEnvironment().ReadBaseURLForKey("DRATETIA") + "/v1/realms/" + Uri.EscapeDataString(realmId));
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>The signed-in user's sign-in name (e-mail); empty when nobody is signed in.</summary>
        public string GetUserEmailId()
        {
            return SignIn(false) ? Options.UserId : string.Empty;
        }

        /// <summary>How long until the user's session ends; zero when there is none.</summary>
        public TimeSpan GetTokenExpiryTimeSpan()
        {
            try
            {
                return SignIn(false) ? DRATETIAHelper.GetTimeUntilAutomaticSignOut(Options).Result : TimeSpan.Zero;
            }
            catch (Exception)
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>The page URL that signs the browser in with the user's session; empty when nobody is signed in.</summary>
        public string GetHydratedURL(string url)
        {
            return SignIn(false) ? DRATETIAHelper.GetHydrationURLWithUnscopedTicket(Options, url, new ManagedCommon.Utils.ProxyToQb().GetDRATETIARealmId()) : string.Empty;
        }

        public bool GetWebRequestHeaders(out WebHeaderCollection webHeaders)
        {
            webHeaders = m_headers;
            return webHeaders != null;
        }

        public void InitalizePaymentCache()
        {
            m_headers = null;
        }

        /// <summary>Ends the user's payments session; false when there was none.</summary>
        public bool SignOut()
        {
            m_headers = null;
            m_signedOut = true;
            return DRATETIAHelper.SignOut(Options);
        }
    }
}
