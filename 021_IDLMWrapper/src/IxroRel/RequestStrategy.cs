/*
 * Builds an HttpClient that sends requests either to the service URL from Utils.GetIDLMURL or, for
 * grant calls, to Utils.GetAuthZGrantURL. The client gets a 30-second timeout and default headers
 * for the originating IP, a fresh transaction id and a user-agent built from the proxy's version,
 * label and SKU. Callers pick one of three setup paths: an OAuth2 Authorization header fetched for
 * the current auth id, a caller-supplied header set copied over the defaults, or a realm-specific
 * setup. Each path replaces httpClient, so headers added by an earlier setup are dropped, and a
 * path must run before the client is used.
 */
namespace IxroRel
{
    using System;
    using System.Collections.Specialized;
    using System.Net;
    using System.Net.Http;
    using IDLMWrapper.Utils;
    using ManagedCommon.Utils;
    using ManagedCommon.Utils.Tracing;
    using ROAHelper.Model;
    using ROAHelper.Utils;
    using ProxyToQb = ManagedCommon.Utils.ProxyToQb;

    public class RequestStrategy
    {
        public HttpClient httpClient { get; set; }

        public string userId { get; set; }

        /// <summary>
        /// Every call creates a new HttpClient and a new transaction id, so an instance only
        /// carries the headers of its latest setup.
        /// </summary>
        public void Initialize(bool isGrantAPI=false)
        {
            var proxy = new ProxyToQb();

            if(isGrantAPI)
            {
                this.httpClient = new HttpClient
                {
                    BaseAddress = Utils.GetAuthZGrantURL(),
                    Timeout = TimeSpan.FromSeconds(30)
                };
            }
            else
            {
                this.httpClient = new HttpClient
                {
                    BaseAddress = Utils.GetIDLMURL(),
                    Timeout = TimeSpan.FromSeconds(30)
                };
            }
            this.httpClient.DefaultRequestHeaders.Add("intuit_originatingip", Utils.GetLocalIPAddress());
            this.httpClient.DefaultRequestHeaders.Add("intuit_tid", Guid.NewGuid().ToString());
            this.httpClient.DefaultRequestHeaders.Add("user-agent", proxy.GetVersionString() + " " + proxy.GetQBLabel() + " " + proxy.GetActiveSku());            
        }

        /// <summary>
        /// Returns false when the helper gives no collection or no Authorization entry; httpClient
        /// has still been replaced by then, just without an Authorization header.
        /// </summary>
        public bool InitializeAuthHeader(bool isGrantAPI=false)
        {
            this.Initialize(isGrantAPI);
            this.userId = Utils.GetAuthId();

            DRATETIAOptions dratetiaOptions = new DRATETIAOptions(this.userId, false)
            {
                OfferingId = OfferingID.SharedProd
            };

            NameValueCollection headerCollection = DRATETIAHelper.GetOAuth2Header(dratetiaOptions);
            string authorizationHeader = headerCollection?.Get("Authorization");
            if (authorizationHeader == null)
            {
                return false;
            }
            this.httpClient.DefaultRequestHeaders.Add("Authorization", authorizationHeader);
            return true;
        }
        /// <summary>
        /// Returns false for null before touching httpClient, which leaves any earlier client in
        /// place. This path always targets the non-grant base URL.
        /// </summary>
        public bool InitializeAuthHeader(WebHeaderCollection webHeaders)
        {
            if (webHeaders == null)
            {
                return false;
            }
            this.Initialize();
            foreach (string key in webHeaders.Keys)
            {
                // Add appends rather than replaces, so a matching key is removed first and the
                // supplied value wins; for example, a supplied user-agent replaces the one
                // Initialize set.
                if (this.httpClient.DefaultRequestHeaders.Contains(key)) 
                {
                    this.httpClient.DefaultRequestHeaders.Remove(key);
                }
                this.httpClient.DefaultRequestHeaders.Add(key, webHeaders[key]);
            }
            return true;
        }

        /// <summary>
        /// Does not call Initialize: it builds its own client on the non-grant URL and adds
        /// Authorization and the realm id ahead of the usual defaults.
        /// </summary>
        public bool InitializeUpdateRealmAuthHeader(string realmId)
        {
            var proxy = new ProxyToQb();

            this.userId = Utils.GetAuthId();

            DRATETIAOptions dratetiaOptions = new DRATETIAOptions(this.userId, false)
            {
                OfferingId = OfferingID.SharedProd
            };
            this.httpClient = new HttpClient
            {
                BaseAddress = Utils.GetIDLMURL(),
                Timeout = TimeSpan.FromSeconds(30)
            };
            NameValueCollection headerCollection = DRATETIAHelper.GetOAuth2Header(dratetiaOptions);
            string authorizationHeader = headerCollection?.Get("Authorization");
            // The client created above stays assigned with no default headers at all when this
            // returns false.
            if (authorizationHeader == null)
            {
                TraceMessage.Error("InitializeUpdateRealmAuthHeader: AuthHeader Is Null for realmId=" + realmId);
                return false;
            }
            httpClient.DefaultRequestHeaders.Add("Authorization", authorizationHeader);
            httpClient.DefaultRequestHeaders.Add("intuit_originatingip", Utils.GetLocalIPAddress());
            httpClient.DefaultRequestHeaders.Add("intuit_tid", Guid.NewGuid().ToString());
            httpClient.DefaultRequestHeaders.Add("intuit_realmid", realmId);
            httpClient.DefaultRequestHeaders.Add("user-agent", proxy.GetVersionString() + " " + proxy.GetQBLabel() + " " + proxy.GetActiveSku());

            return true;
        }
    }
}
