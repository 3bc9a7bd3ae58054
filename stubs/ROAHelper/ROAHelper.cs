// Stand-in for the vendor's sign-in library (ROAHelper): the signed-in user's session with the sign-in service (the
// identity stand-in, stubs/IdentityService, at the environment's SIGNIN URL). It shows no sign-in page: the desktop
// program has signed the user in (host value IAMUserId), and the library asks the service for that user's ticket.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using ROAHelper.ConfigHelper;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace ROAHelper
{
    /// <summary>The sign-in widget's callback: the user signed in with these credentials.</summary>
    public delegate int DelegateLoginSuccessful(object sender, OAuthCredentials creds);

    /// <summary>What the host asks of a browser sign-in provider (the program's provider implements it).</summary>
    public interface IRoaProvider
    {
        UserControl GetControl();
        bool LoadWidgetWithCallback(UserControl roaControl, DRATETIAOptions dratetiaOptions, DelegateLoginSuccessful SaveOauth);
        string GetHydratedURL(string pluginUrl);
        WebBrowser GetEmbededBrowser();
    }
}

namespace ROAHelper.View
{
    /// <summary>
    /// The sign-in widget's control (WPF). The stand-in shows no sign-in page: loading the widget signs the host's
    /// user in with the sign-in service and calls back with the session.
    /// </summary>
    public class IUSWPFUserControl : UserControl
    {
        public DRATETIAHelper.DelegateLoginSuccessful _cb;

        public DRATETIAOptions DRATETIAOptions { get; set; }

        public WebBrowser EmbBrowser { get; } = new WebBrowser();

        public void LoadDRATETIAWidget()
        {
            DRATETIAHelper.RefreshWebSessionSync(DRATETIAOptions);
            _cb?.Invoke(this, new OAuthCredentials { Authorization = DRATETIAHelper.GetOAuth2Header(DRATETIAOptions)["Authorization"] });
        }
    }
}

namespace ROAHelper.Model
{
    /// <summary>A sign-in's outcome; ValidationSuccess / ValidationFailed are the caller's answer to a new session.</summary>
    public enum DRATETIAStatusCode
    {
        Success,
        Failure,
        ValidationSuccess,
        ValidationFailed
    }

    /// <summary>The credentials of a signed-in session (or the OAuth1 keys of an older one, for migration).</summary>
    public class OAuthCredentials
    {
        public string Authorization;
        public string AccessKey;
        public string AccessKeySecret;
        public string ConsumerKey;
        public string ConsumerKeySecret;
    }

    public enum OfferingID
    {
        SharedProd,
        QBDT,
        WEBCONNECTOR,
        PAYMENTS_QBW
    }

    /// <summary>What the host program hands the library (nothing that the stand-in uses).</summary>
    public interface IDependencies
    {
    }

    /// <summary>
    /// Where the caller keeps a session instead of the library (e.g. in the company file): the library saves the
    /// session there after a sign-in and reads it back for each call.
    /// </summary>
    public interface ISecureStorage
    {
        void SaveData(string data);
        string ReadData();
        void DeleteData();
    }

    /// <summary>Whose session a call is for, and for which offering; the sign-in window's settings.</summary>
    public class DRATETIAOptions
    {
        public DRATETIAOptions(string userId, bool showSignIn = false, IDependencies dependencies = null, ISecureStorage secureStorage = null)
        {
            UserId = userId;
            SecureStorageObj = secureStorage;
        }

        public string UserId { get; private set; }

        public OfferingID OfferingId { get; set; }

        /// <summary>Where the session is kept; null: the library keeps it.</summary>
        public ISecureStorage SecureStorageObj { get; set; }

        /// <summary>The e-mail the sign-in window starts with.</summary>
        public string UserEmailID { get; set; }

        public bool ShowSignupLink { get; set; }
        public string APPID { get; set; }
        public string FlowString { get; set; }
        public string IppOAuth { get; set; }
        public string DRATETIA_URL { get; set; }
        public string OAUTH_CUSTOM_URL { get; set; }
    }
}

namespace ROAHelper.ConfigHelper
{
    /// <summary>The service environment's base URLs (ManagedCommon's environment; none when it sets none).</summary>
    public class QBEnvironment
    {
        public static QBEnvironment CreateQBEnvironment()
        {
            return new QBEnvironment();
        }

        public string ReadBaseURLForKey(string key)
        {
            var environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            return environment == null ? null : environment.ReadBaseURLForKey(key);
        }
    }
}

namespace ROAHelper.Utils
{
    /// <summary>The host's values the sign-in library reads.</summary>
    public static class ProxyToQb
    {
        public static string GetIAMUserId()
        {
            return QBHostStandIn.HostSettings.Value("IAMUserId");
        }

        /// <summary>The e-mail of the open company's master admin.</summary>
        public static string GetMMAUserIdOfRealm()
        {
            return QBHostStandIn.HostSettings.Value("MMAUserIdOfRealm");
        }

        public static string GetRealmId()
        {
            return QBHostStandIn.HostSettings.Value("RealmId");
        }

        public static bool IsGuestUserWorkflowDisabledFromDCE()
        {
            return QBHostStandIn.HostSettings.Value("GuestUserWorkflowDisabled") == "1";
        }
    }

    /// <summary>Sessions of signed-in users with the sign-in service, one per user and offering.</summary>
    public static class DRATETIAHelper
    {
        public delegate DRATETIAStatusCode DelegateLoginSuccessful(object sender, OAuthCredentials creds);

        private static readonly Dictionary<string, JObject> s_sessions = new Dictionary<string, JObject>();

        private static string SignInURL
        {
            get { return QBEnvironment.CreateQBEnvironment().ReadBaseURLForKey("SIGNIN") + "/signin/v1/tickets"; }
        }

        private static JObject Session(DRATETIAOptions options, bool refresh)
        {
            if (options.SecureStorageObj != null)
            {
                // A stored session that the sign-in service has ended is renewed for its user, as a refresh token would.
                string stored = options.SecureStorageObj.ReadData();
                if (string.IsNullOrEmpty(stored))
                    throw new InvalidOperationException("No session is stored.");
                JObject kept = JObject.Parse(stored);
                if (!IsLive((string)kept["ticket"]))
                {
                    kept = NewSession((string)kept["userId"], options.OfferingId);
                    options.SecureStorageObj.SaveData(kept.ToString());
                }
                return kept;
            }
            string key = options.UserId + "|" + options.OfferingId;
            lock (s_sessions)
            {
                JObject session;
                if (refresh || !s_sessions.TryGetValue(key, out session))
                {
                    session = NewSession(options.UserId, options.OfferingId);
                    s_sessions[key] = session;
                }
                return session;
            }
        }

        /// <summary>Keeps a session for the options: in their storage, else in the library.</summary>
        internal static void Keep(DRATETIAOptions options, JObject session)
        {
            if (options.SecureStorageObj != null)
                options.SecureStorageObj.SaveData(session.ToString());
            else
                lock (s_sessions)
                    s_sessions[options.UserId + "|" + options.OfferingId] = session;
        }

        /// <summary>A new session of the user with the sign-in service.</summary>
        internal static JObject NewSession(string userId, OfferingID offeringId)
        {
            if (string.IsNullOrEmpty(userId))
                throw new InvalidOperationException("No user is signed in.");
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                JObject session = JObject.Parse(client.UploadString(SignInURL, new JObject { ["userId"] = userId, ["offeringId"] = offeringId.ToString() }.ToString()));
                session["userId"] = userId;
                return session;
            }
        }

        private static bool IsLive(string ticket)
        {
            try
            {
                using (var client = new WebClient())
                    client.DownloadString(SignInURL + "/" + ticket);
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>Ends the options' session with the sign-in service and forgets it; false when there is none.</summary>
        public static bool SignOut(DRATETIAOptions options)
        {
            string key = options.UserId + "|" + options.OfferingId;
            JObject session = null;
            if (options.SecureStorageObj != null)
            {
                string stored = options.SecureStorageObj.ReadData();
                session = string.IsNullOrEmpty(stored) ? null : JObject.Parse(stored);
                options.SecureStorageObj.DeleteData();
            }
            else
                lock (s_sessions)
                    if (s_sessions.TryGetValue(key, out session))
                        s_sessions.Remove(key);
            if (session == null)
                return false;
            try
            {
                using (var client = new WebClient())
                    client.UploadString(SignInURL + "/" + session["ticket"], "DELETE", string.Empty);
            }
            catch (WebException)
            {
                // Already ended by the service.
            }
            return true;
        }

        /// <summary>The Authorization header of the user's session; null when there is none.</summary>
        public static WebHeaderCollection GetOAuth2Header(DRATETIAOptions options)
        {
            try
            {
                var headers = new WebHeaderCollection();
                headers.Add("Authorization", "Bearer " + Session(options, false)["ticket"]);
                return headers;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A new session for the user; throws when the sign-in service refuses.</summary>
        public static void RefreshWebSessionSync(DRATETIAOptions options)
        {
            Session(options, true);
        }

        /// <summary>
        /// A URL of the sign-in service that takes the session's ticket and sends the browser on to the plugin URL.
        /// </summary>
        public static string GetHydrationURLWithUnscopedTicket(DRATETIAOptions options, string pluginUrl, string realmId)
        {
            return QBEnvironment.CreateQBEnvironment().ReadBaseURLForKey("SIGNIN") + "/signin/v1/hydrate?ticket=" + Session(options, false)["ticket"]
                + "&realmId=" + Uri.EscapeDataString(realmId ?? string.Empty) + "&redirect=" + Uri.EscapeDataString(pluginUrl);
        }

        /// <summary>How long until the user's session ends (the sign-in service's expiry of the session's ticket).</summary>
        public static Task<TimeSpan> GetTimeUntilAutomaticSignOut(DRATETIAOptions options)
        {
            return Task.Run(() =>
            {
                using (var client = new WebClient())
                {
                    var session = JObject.Parse(client.DownloadString(SignInURL + "/" + Session(options, false)["ticket"]));
                    return ((DateTime)session["expiresAt"]).ToUniversalTime() - DateTime.UtcNow;
                }
            });
        }

        public static string GetAuthID(string iamUserId)
        {
            return (string)Session(new DRATETIAOptions(iamUserId), false)["authId"];
        }
    }

    /// <summary>After the company's master admin changed, the user's sessions are renewed so that they carry the new role.</summary>
    public class TokenAndUserInfoMngt
    {
        public void PerformAction(bool isMasterAdmin, string authId, string iamUserId)
        {
            DRATETIAHelper.RefreshWebSessionSync(new DRATETIAOptions(iamUserId));
        }
    }
}
