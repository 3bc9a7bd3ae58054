/*
 * Wraps REST calls to the DRATETIA account service and to a separate grant service. A constructor
 * stores either OAuth 1 tokens or an OAuth2 header collection. It then resolves both base URLs
 * (production default, then configuration for the grant URL, then environment overrides) and
 * creates the JavaScriptSerializer that later calls depend on. Most public methods append fixed
 * paths and query strings to a base URL, call DRATETIAUtil with m_oAuth2Headers and deserialize
 * the JSON reply. A WebException with a response usually becomes an IxroRelException; one without
 * is swallowed. Persona, offering role and offering lookups retry once after refreshing the
 * session and rerunning SetOAuth2Headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net;
using System.IO;
using System.Web.Script.Serialization;
using Newtonsoft.Json.Linq;


/**
 *  Wrapper class to talk to DRATETIA service
 *  This class talks to the user and realms resource of DRATETIA API
 */


namespace IxroRel
{
    /// <summary>
    /// Wraps the DRATETIA user and realm resources and the grant service. The URLs and headers are set
    /// at construction and reset after each token refresh. Every request uses m_oAuth2Headers; the
    /// OAuth 1 tokens are stored but do not take part in any request shown here.
    /// </summary>
    public class IxroRelUnit
    {
        /// <summary>
        /// Relative paths joined to m_strDRATETIAServer or m_strGrantServiceURL by plain string
        /// concatenation, so each starts with a slash. REALM_API serves both DRATETIA realm calls
        /// and the grant lookups on the grant service URL.
        /// </summary>
        private const string USER_API = "/v1/users/";
        private const string REALM_API = "/v1/realms/";
        private const string REALM_API2 = "/v2/realms/";
        private const string GRANTS_API = "/v1/grants/";
        private const string GRANT_LIST_API = "/grants";
        private const string PERSONA_LIST_API = "/personas/";

        /// <summary>
        /// Gates most Info and Error trace calls. The first constructor sets it to true and the
        /// third copies its argument. The OAuth2 constructor never assigns it, so there it keeps
        /// the default false. The grant methods and a few error lines trace whatever its value.
        /// </summary>
        private bool enable_tracing;
        /// <summary>
        /// Used twice by CheckForOfferingIdInListOfRealms: as the maxNbrOfRealmsPerCall query value
        /// and as the length that marks a page as full, which asks for another page.
        /// </summary>
        private const int MAX_NO_OF_REALMS_TO_BE_FETCHED = 50;

        /// <summary>
        /// Production base URLs. They are used only when neither configuration nor the environment
        /// supplies a value.
        /// </summary>
        private const string DRATETIAServer_Production = "https://accounts.platform.example";
        private const string DRATETIAServer_Production_For_Grant = "https://grants.api.example";
        /// <summary>
        /// Base for the user and realm calls. It is reset to production and then possibly
        /// overridden each time SetOAuthToken or SetOAuth2Headers runs, which includes every
        /// successful token refresh.
        /// </summary>
        private string m_strDRATETIAServer;
        /// <summary>
        /// Base for LookUpGrants, LookUpGrant, CreateGrant, UpdateGrant and CreateAppGrant.
        /// Precedence is environment "GrantURL", then configuration "GrantService"/"GrantURL", then
        /// the production constant.
        /// </summary>
        private string m_strGrantServiceURL;
        private OAuthToken m_authTokens;
        /// <summary>
        /// Passed as the header set to every DRATETIAUtil call in this class. After a successful
        /// refresh it is replaced with headers built from the refreshed options.
        /// </summary>
        private WebHeaderCollection m_oAuth2Headers;


        /// <summary>
        /// Serializes request bodies and deserializes every response. It exists only after a setup
        /// method reaches its end.
        /// </summary>
        private JavaScriptSerializer m_jSeralizer;

        /// <summary>
        /// Starts from the production DRATETIA URL and the configured grant URL, which falls back to
        /// production, and then lets environment entries override either one. If any of the four
        /// tokens is empty, the method returns false before the environment check and before the
        /// serializer is created.
        /// </summary>
        private bool SetOAuthToken(OAuthToken oauthTokens)
        {
            // Default to production URI for DRATETIA to start with.
            this.m_strDRATETIAServer = IxroRelUnit.DRATETIAServer_Production;
            // The configured grant URL is read first. An empty or missing value falls back to the
            // production grant constant on the next lines.
            this.m_strGrantServiceURL = ManagedConfigEngine.ConfigEngine.Instance.GetValue("GrantService", "GrantURL");

            if (string.IsNullOrEmpty(this.m_strGrantServiceURL))
            {
                this.m_strGrantServiceURL = DRATETIAServer_Production_For_Grant;
            }

            // This trace is unconditional. It runs whatever enable_tracing holds.
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Grant: Invoking Grant Service URL:" + this.m_strGrantServiceURL);

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA: Connecting to DRATETIA Production Server");
            }

            // bRet is returned only on the early exit. The success path returns true directly at
            // the end.
            bool bRet = false;

            if (string.IsNullOrEmpty(oauthTokens.AccessSecret) ||
                string.IsNullOrEmpty(oauthTokens.AccessToken) ||
                string.IsNullOrEmpty(oauthTokens.ConsumerKey) ||
                string.IsNullOrEmpty(oauthTokens.ConsumerSecret))
            {
                return bRet;
            }

           // The four strings are copied into a fresh OAuthToken, so later changes to the caller's
           // object do not change the stored values.
           m_authTokens = new OAuthToken();
            this.m_authTokens.ConsumerKey = oauthTokens.ConsumerKey;
            this.m_authTokens.ConsumerSecret = oauthTokens.ConsumerSecret;
            this.m_authTokens.AccessToken = oauthTokens.AccessToken;
            this.m_authTokens.AccessSecret = oauthTokens.AccessSecret;

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA: OauthTokens are set");
            }

            // Check whether to switch to EI or staging server.
            // We don't need to reset OAuth tokens.
            ManagedCommon.QBEnvironment.QBEnvironment oQBEnv = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            if (null != oQBEnv)
            {
                // A non-empty environment entry replaces the production DRATETIA URL. For example,
                // an empty entry leaves the production URL in place.
                string strBaseURI = oQBEnv.ReadBaseURLForKey("DRATETIA");
                if (!string.IsNullOrEmpty(strBaseURI))
                {
                    this.m_strDRATETIAServer = strBaseURI;
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA: **** DRATETIA Server URL changed  **** : " + this.m_strDRATETIAServer);
                    }
                }

                // The environment grant URL wins over configuration. If configuration is empty and
                // this entry is set, the entry is used. If both are empty, the production grant
                // URL set earlier remains.
                string strGBaseURI = oQBEnv.ReadBaseURLForKey("GrantURL");
                if (!string.IsNullOrEmpty(strGBaseURI))
                {
                    this.m_strGrantServiceURL = strGBaseURI;
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("GrantURL: **** Grant URL changed  **** : " + this.m_strGrantServiceURL);
                }
            }

            // The serializer is created only after the tokens passed validation. Every method that
            // serializes or deserializes needs it.
            m_jSeralizer = new JavaScriptSerializer();

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA :  IxroRelUnit Configured Successfully. ");
            }
            return true;
        }

        /// <summary>
        /// Performs the same URL resolution as SetOAuthToken but stores an OAuth2 header collection
        /// and has no failing path; it always returns true. Refresh paths run it again, so a
        /// refresh also re-reads configuration and environment, resets both URLs and replaces the
        /// serializer.
        /// </summary>
        private bool SetOAuth2Headers(WebHeaderCollection oAuth2Headers)
        {
            // Default to production URI for DRATETIA to start with.
            this.m_strDRATETIAServer = IxroRelUnit.DRATETIAServer_Production;
            this.m_strGrantServiceURL = ManagedConfigEngine.ConfigEngine.Instance.GetValue("GrantService", "GrantURL");

            if (string.IsNullOrEmpty(this.m_strGrantServiceURL))
            {
                this.m_strGrantServiceURL = DRATETIAServer_Production_For_Grant;
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("Grant: Invoking Grant Service URL:" + this.m_strGrantServiceURL);

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA: Connecting to DRATETIA Production Server");
            }

            // Only the reference is stored. Every later request sends this collection.
            this.m_oAuth2Headers = oAuth2Headers;

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA: OauthTokens are set");
            }

            // Check whether to switch to EI or staging server.
            // We don't need to reset OAuth tokens.
            ManagedCommon.QBEnvironment.QBEnvironment oQBEnv = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            if (null != oQBEnv)
            {
                string strBaseURI = oQBEnv.ReadBaseURLForKey("DRATETIA");
                if (!string.IsNullOrEmpty(strBaseURI))
                {
                    this.m_strDRATETIAServer = strBaseURI;
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA: **** DRATETIA Server URL changed  **** : " + this.m_strDRATETIAServer);
                    }
                }

                string strGBaseURI = oQBEnv.ReadBaseURLForKey("GrantURL");
                if (!string.IsNullOrEmpty(strGBaseURI))
                {
                    this.m_strGrantServiceURL = strGBaseURI;
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("GrantURL: **** Grant URL changed  **** : " + this.m_strGrantServiceURL);
                }
            }

            m_jSeralizer = new JavaScriptSerializer();

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA :  IxroRelUnit Configured Successfully. ");
            }
            return true;
        }

        /**
         * Explicit Constructor for production server with tracing set to true
         */
        public IxroRelUnit(OAuthToken oauthTokens)
        {
            // Tracing is forced on for this constructor. The bool returned by SetOAuthToken is
            // ignored, so empty tokens leave the serializer unset.
            this.enable_tracing = true;
            this.SetOAuthToken(oauthTokens);
        }

        /*
         * Constructor for Oauth2
         */
        public IxroRelUnit(WebHeaderCollection oAuth2Headers)
        {
            // The headers are assigned here and again inside SetOAuth2Headers. enable_tracing is
            // never set on this path and stays false.
            this.m_oAuth2Headers = oAuth2Headers;
            this.SetOAuth2Headers(oAuth2Headers);
        }

        /**
         * Explicit Constructor with tracing to be set from the passed parameter
         * @param oauthTokens - oauth tokens (consumer_key, consumer_secret, token and token secret)
         * @param tracing - Whether to enable TraceMessage or not.
         */
        public IxroRelUnit(OAuthToken oauthTokens, Boolean tracing)
        {
            // Same as the single-argument OAuth 1 constructor, except that the caller chooses
            // tracing. The setup result is again not checked.
            this.enable_tracing = tracing;
            this.SetOAuthToken(oauthTokens);
        }

        /**
         * Get user details for the authorized user
         * Fail silently on error - Just log the error and return.
         * @return User object containing name, address and other details
         */
        public User GetUserInfo()
        {
            // Stays null when a WebException arrives without a response, or when the account call
            // returns null.
            User usr = null;

            try
            {
                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Getting user info");
                }

                // Under Identity 2.0 the profile comes from the account service instead of DRATETIA.
                // The task is waited on synchronously here.
                if (IDLMWrapper.Utils.Utils.GetIDLMEnabled() == IDLMEnums.Utils.IDLMEnabled.Identity2_0)
                {
                    // The account object is built with a null argument. It supplies the profile in
                    // place of the DRATETIA call.
                    IDLMWrapper.Account.Account account = new IDLMWrapper.Account.Account(null);

                    // Task.Run followed by .Result blocks until the account call ends. A failure
                    // inside surfaces as an AggregateException, which the WebException handler
                    // below does not catch.
                    usr = System.Threading.Tasks.Task.Run(function: () => { return account.GetUserAccountInfo(); }).Result;
                    if (usr != null)
                    {
                        if (this.enable_tracing)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Info("ID20::DRATETIA : Got the user info Successfully");
                        }
                    }
                }
                else
                {
                    // "/v1/users/me" names the authorized user rather than an id. The third
                    // argument is false here; GetRealmsList is the only call in this class that
                    // passes true.
                    string strResp = DRATETIAUtil.ExecuteGETAPI(m_strDRATETIAServer + "/v1/users/me", m_oAuth2Headers, false, null);

                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Got the user info Successfully");
                    }
                    usr = m_jSeralizer.Deserialize<User>(strResp);
                }
            }
            catch (WebException wex)
            {
                wex.ToString();

                // WebException.Response is null when no HTTP response was received. In that case
                // the method falls through and returns usr as it stands, normally null.
                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                    }
                    // The HTTP status and description go to the caller as an IxroRelException.
                    // Callers can therefore branch on the status, as GetPersonas does.
                    throw new IxroRelException(response.StatusCode, response.StatusDescription);
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exit GetUserInfo");
            }

            return usr;
        }

        /**
         * Update the user info
         * Since email supersedes the logon profile in DRATETIA, if the user provides new email
         * we have to update the logon profile too. If password is present that takes precedence.
         * Only one of them goes in. If both are given throw error
         * @param User - is the user object which contains the details of the user to be updated
         * @param String - is the current password to be set in the request.
         * @return User - is the user object, which contains the details of the User for which the update was successful.
         * Unwanted details are set to null. We should not send back information which user has not have asked for
         */
        public User UpdateUserInfo(User usr, string currentPassword)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering UpdateUserInfo");
            }
            // ret_usr is not assigned anywhere below. A call that does not throw therefore returns
            // null.
            User ret_usr = null;
            try
            {
                string strUrl = m_strDRATETIAServer + "/v1/users/me";
                String strData = String.Empty;
                strData = CleanUpEmail(strData);
                // The body depends on the password. Without one, only displayName, address and
                // fullName are sent, giving {"user":{...}}. With one, the whole user is serialized
                // and sent as {"user":{...},"currentPassword":"..."}.
                if (string.IsNullOrEmpty(currentPassword))
                {
                    NonSensitiveUserData nsud = GetNonSensitiveDataOnly(usr);
                    strData = m_jSeralizer.Serialize(nsud);
                    strData = "{\"user\":" + strData + "}";
                }
                else
                {
                    strData = m_jSeralizer.Serialize(usr);
                    strData = "{\"user\":" + strData + ",\"currentPassword\":\"" + currentPassword + "\"}";
                }

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Updating user info");
                }
                string response;

                // PUT to the same "/v1/users/me" resource that GetUserInfo reads.
                response = DRATETIAUtil.ExecuteWriteAPI(strUrl, "PUT", strData, m_oAuth2Headers);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Updating of user Successful");
                }

                // Success is signalled by an empty body. Any returned text is read as an error
                // object, and its responseMessage is thrown with HttpStatusCode.Unused. That
                // exception is not a WebException, so it reaches the caller directly.
                if (!string.IsNullOrEmpty(response))
                {
                    updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(response);
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + ur.responseMessage);
                    throw new IxroRelException(HttpStatusCode.Unused, ur.responseMessage);
                }
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    // The error body is read in full and parsed as updateResponse. An empty body
                    // leaves the handler without throwing, and the method returns null.
                    string str = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    if (!string.IsNullOrEmpty(str))
                    {
                        updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(str);
                        if (this.enable_tracing)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + ur.responseMessage);
                        }
                        throw new IxroRelException(HttpStatusCode.Unused, ur.responseMessage);
                    }
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting update user info");
            }
            return ret_usr;
        }


        /// <summary>
        /// Builds the payload for a password-less update. It copies the displayName, address and
        /// fullName arrays element by element into new arrays, and leaves any null array unset in
        /// the result. i is reset before each loop; for example, two display names fill indexes 0
        /// and 1 before i returns to 0 for addresses. usr must not be null.
        /// </summary>
        private NonSensitiveUserData GetNonSensitiveDataOnly(User usr)
        {
            NonSensitiveUserData nsud = new NonSensitiveUserData();
            int i = 0;

            if (null != usr.displayName)
            {
                nsud.displayName = new string[usr.displayName.Length];
                foreach (String a in usr.displayName)
                {
                    nsud.displayName[i] = a;
                    i++;
                }
            }

            if (null != usr.address)
            {
                nsud.address = new Address[usr.address.Length];
                i = 0;
                foreach (Address a in usr.address)
                {
                    nsud.address[i] = a;
                    i++;
                }
            }

            if (null != usr.fullName)
            {
                nsud.fullName = new FullName[usr.fullName.Length];
                i = 0;
                foreach (FullName a in usr.fullName)
                {
                    nsud.fullName[i] = a;
                    i++;
                }
            }

            return nsud;
        }

        /**
        * Gets the list of realms of user based on the filters
        * @param realmType - Type of Realm - Can be one of the following
        *   COMM & DESKTOP - Desktop realm
        *   COMM & DESKTOP2 - Desktop 2.0 realm
        *   COMM & ONLINE - Online realm
        * @param businessRole - Role of the user in the Realm.
        *   OWNER - Owner of the realm
        *   PARTNER - Accountant/Partner having access to the realm
        *   ADMIN - Company admin in QBO
        *   ASSISTANT - Company assistant in QBO
        *   COMPANY - Base company in QBO
        *   EMPLOYEE - Employee in QBO
        *   VENDOR - Vendor in QBO
        * @param productId
        *   QBSD - Comm
        *   QWIN - Desktop
        *   QBSD-ECOMM - Online
        * @param productFieldFilter - Field (s) to be sent in response
        * These filter are chained to form the query string of the request URL.
        * @return RealmsList
        */
        public RealmsList GetRealmsList(String realm_type, String business_role, string product_id,
            String product_field_filter)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering GetRealmsList");
            }

            RealmsList realms = null;

            try
            {
                // Each non-empty filter is appended, with "&" only when something precedes it. For
                // example, an empty realm_type, business_role "OWNER" and product_id "QWIN" give
                // "business_role=OWNER&product_id=QWIN".
                String strUrlParam = string.Empty;

                if (!string.IsNullOrEmpty(realm_type))
                {
                    strUrlParam = "realm_type=" + realm_type;
                }

                if (!string.IsNullOrEmpty(business_role))
                {
                    if (!string.IsNullOrEmpty(strUrlParam))
                    {
                        strUrlParam = strUrlParam + "&business_role=" + business_role;
                    }
                    else
                    {
                        strUrlParam = "business_role=" + business_role;
                    }
                }

                if (!string.IsNullOrEmpty(product_id))
                {
                    if (!string.IsNullOrEmpty(strUrlParam))
                    {
                        strUrlParam = strUrlParam + "&product_id=" + product_id;
                    }
                    else
                    {
                        strUrlParam = "product_id=" + product_id;
                    }
                }

                if (!string.IsNullOrEmpty(product_field_filter))
                {
                    if (!string.IsNullOrEmpty(strUrlParam))
                    {
                        strUrlParam = strUrlParam + "&product_field_filter=" + product_field_filter;
                    }
                    else
                    {
                        strUrlParam = "product_field_filter=" + product_field_filter;
                    }
                }

                // The "?" stays even when no filter was given, so with all four filters empty the
                // request ends in "realms?".
                String strRequestURI = m_strDRATETIAServer + "/v1/users/me/realms?";
                if (!string.IsNullOrEmpty(strUrlParam))
                {
                    strRequestURI += strUrlParam;
                }

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Getting Realms List");
                }

                string strResp = DRATETIAUtil.ExecuteGETAPI(strRequestURI, m_oAuth2Headers, true, null);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Got Realms list successfully");
                }

                // The realms stay null if a WebException arrived without a response.
                realms = m_jSeralizer.Deserialize<RealmsList>(strResp);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                    }
                    throw new IxroRelException(response.StatusCode, response.StatusDescription);
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting GetRealmsList");
            }
            return realms;
        }

        /**
         * Get information about specified realm
         * @param realmId - Id of the realm for which information is needed.
         */
        public Realm GetRealmInfo(String realmId)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering GetRealmInfo");
            }

            // Starts as an empty Realm rather than null. A WebException without a response
            // therefore returns an empty object, unlike the other getters. CreateRealm and
            // UpdateRealm return this value as their result.
            Realm realm_info = new Realm();

            try
            {
                // Builds "/v1/realms/{realmId}?" with nothing after the question mark.
                String strRequestURI = m_strDRATETIAServer + REALM_API + realmId + "?";

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Getting information on Realm");
                }

                string strResp = DRATETIAUtil.ExecuteGETAPI(strRequestURI, m_oAuth2Headers, false, null);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Realm information acquired");
                }

                realm_info = m_jSeralizer.Deserialize<Realm>(strResp);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                    }
                    throw new IxroRelException(response.StatusCode, response.StatusDescription);
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting GetRealmInfo");
            }
            return realm_info;
        }

        /**
         * Get persona information of a given realm
         * @param realmId - Id of the realm for which information is needed.
         */
        public PersonaList GetPersonas(String realmId, String intuit_tid = null)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering GetPersonas");
            }

            PersonaList personas = null;

            // The first attempt uses the current headers. Only an IxroRelException, which
            // GetPersonasInternal raises from an HTTP error response, is examined below.
            try
            {
                personas = this.GetPersonasInternal(realmId, intuit_tid);
            }
            catch (IxroRelException ex)
            {
                int stausCode = (int)ex.StatusCode;
                // 401, 403 and 499 trigger one refresh and retry. GetPersona and the other
                // retrying methods retry only on 401 and 499.
                if (new int[3] { 401, 403, 499 }.Contains(stausCode))
                {
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Refresh the token");
                    }

                    // The refresh options are built from the DRATETIA user id returned by
                    // ProxyToQb, with false as the second argument. The same options object later
                    // produces the new headers.
                    ROAHelper.Model.DRATETIAOptions options = new ROAHelper.Model.DRATETIAOptions(new ManagedCommon.Utils.ProxyToQb().GetDRATETIAUserId(), false);

                    // Headers and URLs are rebuilt only if the refresh did not throw. If it
                    // failed, the retry below still runs with the old headers.
                    if (this.doRefreshAuthTokens(options))
                    {
                        WebHeaderCollection oAuth2Headers = ROAHelper.Utils.DRATETIAHelper.GetOAuth2Header(options);
                        this.SetOAuth2Headers(oAuth2Headers);
                    }

                    // The second attempt is not guarded. Any exception it raises goes to the
                    // caller.
                    personas = this.GetPersonasInternal(realmId, intuit_tid);
                }
                else
                {
                    // Any other status is passed on to the caller.
                    throw ex;
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting GetPersonas");
            }
            return personas;
        }


        /// <summary>
        /// Does a single persona-list request with no retry. Error handling is left to GetPersonas,
        /// which calls it up to twice.
        /// </summary>
        PersonaList GetPersonasInternal(String realmId, String intuit_tid = null)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering GetPersonasInternal");
            }

            PersonaList personas = null;

            try
            {
                // Asks for the realm's personas with qbn_role=true, for example
                // "/v1/realms/123/personas/?qbn_role=true".
                String strRequestURI = m_strDRATETIAServer + REALM_API + realmId + "/personas/?qbn_role=true";

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Getting information on Personas");
                }

                // Failures come back as IxroRelException, and GetPersonas reads their status to
                // decide whether to retry.
                string strResp = DRATETIAUtil.ExecuteGETAPI(strRequestURI, m_oAuth2Headers, false, intuit_tid);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Persona information acquired");
                }

                // The personas stay null if the WebException had no response.
                personas = m_jSeralizer.Deserialize<PersonaList>(strResp);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                    }
                    throw new IxroRelException(response.StatusCode, response.StatusDescription);
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting GetPersonasInternal");
            }
            return personas;
        }

        /**
         * Get persona information of a given realm
         * @param realmId - Id of the realm for which information is needed.
         */
        public Persona GetPersona(String realmId, String authID, short callDepth = 0, String intuit_tid = null)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering GetPersona");
            }

            // callDepth counts attempts: 0 is the first call, 1 is the retry after a refresh, and
            // 2 or more stops with a plain Exception. For example, 401 at depth 0 leads to a
            // refresh at depth 1, and a second 401 leads to the throw at depth 2.
            if (1 < callDepth)
            {
                throw new System.Exception("Error occured while fetching the user Persona details");
            }

            // The refresh runs only at depth 1, before the request. This way the retried request
            // uses the new headers and URLs.
            if (1 == callDepth)
            {
                //  Refresh and get the oauthheader
                ROAHelper.Model.DRATETIAOptions options = new ROAHelper.Model.DRATETIAOptions(new ManagedCommon.Utils.ProxyToQb().GetDRATETIAUserId(), false);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Refresh the token");
                }

                if (this.doRefreshAuthTokens(options))
                {
                    WebHeaderCollection oAuth2Headers = ROAHelper.Utils.DRATETIAHelper.GetOAuth2Header(options);
                    this.SetOAuth2Headers(oAuth2Headers);
                }
            }

            Persona persona = null;

            try
            {
                //  Construct the request URI
                String strRequestURI = m_strDRATETIAServer + USER_API + authID + "/personas?realm_id=" + realmId + "&fields=all";

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Getting information on Persona");
                }

                string strResp = DRATETIAUtil.ExecuteGETAPI(strRequestURI, m_oAuth2Headers, false, intuit_tid);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Persona information acquired");
                }

                // An empty JSON object "{}" leaves persona null. Any other reply is deserialized
                // as a PersonaList, and only its first persona is returned.
                JObject jObject = JObject.Parse(strResp);

                if (!(jObject.Count == 0)) //Checking whether the response is empty or not
                {
                    persona = m_jSeralizer.Deserialize<PersonaList>(strResp).persona[0];
                }
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    int stausCode = (int)response.StatusCode;
                    // Statuses other than 401 and 499 become an IxroRelException. The Error trace
                    // here runs even when tracing is off.
                    if (!new int[2] { 401, 499 }.Contains(stausCode))
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                        throw new IxroRelException(response.StatusCode, response.StatusDescription);
                    }
                    // The recursive retry passes only realmId, authID and depth. The optional last
                    // argument is not forwarded, so the retried request goes out without it.
                    persona = this.GetPersona(realmId, authID, callDepth: (short)(callDepth + 1));
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting GetPersona");
            }
            return persona;
        }

        /**
        * Get user's Offering Role List based on passed realm id
        * @param realmId - Id of the realm for which information is needed.
        * @param authId - Id of the user for which Offering Role List is to be fetched
        * @param callDepth - Recurrsive call depth for Retrying using Retreived token again.
        */
        public Realm GetUserOfferingRoleList(String realmId, String authId, short callDepth = 0)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering GetUserOfferingRoleList");
            }

            // Uses the same depth scheme as GetPersona: depth 1 refreshes before asking again, and
            // depth 2 throws a plain Exception.
            if (1 < callDepth)
            {
                throw new System.Exception("Error occured while fetching the OfferingRoleList");
            }

            if (1 == callDepth)
            {
                //  Refresh and get the oauthheader
                ROAHelper.Model.DRATETIAOptions options = new ROAHelper.Model.DRATETIAOptions(new ManagedCommon.Utils.ProxyToQb().GetDRATETIAUserId(), false);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Refresh the token");
                }

                if (this.doRefreshAuthTokens(options))
                {
                    WebHeaderCollection oAuth2Headers = ROAHelper.Utils.DRATETIAHelper.GetOAuth2Header(options);
                    this.SetOAuth2Headers(oAuth2Headers);
                }
            }

            RealmList realms = null;
            Realm realm = null;

            try
            {
                //  The constant values for the query are fixed except for realm Id and Auth Id
                String ariUri = m_strDRATETIAServer + USER_API + authId + "/bulk_lookup_realms?realmIdRealmFilter=" + realmId + "&roleTypesRoleFilter=OFFERING&businessRoleRealmFilter=ALL";

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Getting information on UserOfferingRoleList");
                }

                string strResp = DRATETIAUtil.ExecuteGETAPI(ariUri, m_oAuth2Headers, false, null);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : UserOfferingRoleList information acquired");
                }

                // An empty reply leaves realm null. Otherwise the first realm of the list is
                // returned, and any others are ignored.
                if (!string.IsNullOrEmpty(strResp))
                {
                    realms = m_jSeralizer.Deserialize<RealmList>(strResp);

                    if (realms.realm != null)
                    {
                        realm = realms.realm[0];
                    }
                }
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                    }

                    // The second Error line runs without the tracing check. Statuses 401 and 499
                    // recurse with depth + 1, and anything else is thrown with its status.
                    int stausCode = (int)response.StatusCode;
                    if (!new int[2] { 401, 499 }.Contains(stausCode))
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                        throw new IxroRelException(response.StatusCode, response.StatusDescription);
                    }
                    else
                    {
                        realm = this.GetUserOfferingRoleList(realmId, authId, (short)(callDepth + 1));
                    }
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting GetUserOfferingRoleList");
            }
            return realm;
        }

        /**
         * Auth token refresh
         */
        private bool doRefreshAuthTokens(ROAHelper.Model.DRATETIAOptions options)
        {

            bool blRetVal = false;

            try
            {
                ROAHelper.Utils.DRATETIAHelper.RefreshWebSessionSync(options);

                blRetVal = true;
            }
            catch (System.Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in doRefreshAuthTokens. " + ex.ToString());
            }

            return blRetVal;
        }

        /*
          * Get grant information of the user
          * @param offetingId - Offering Id of the app in IDS
          * @param realmId - Realm Id of the user
          */
        public GrantList LookUpGrants(String offeringId, String realmId)
        {
            // Grant methods trace unconditionally, unlike the DRATETIA methods.
            ManagedCommon.Utils.Tracing.TraceMessage.Info("LookUpGrants : Entering LookUpGrants");

            GrantList grants = null;

            try
            {
                // The lookup goes to the grant service: realmId "123" gives grant URL +
                // "/v1/realms/123/grants".
                String ariUri = m_strGrantServiceURL + REALM_API + realmId + GRANT_LIST_API;

                ManagedCommon.Utils.Tracing.TraceMessage.Info("Grant : Getting information on GRANTS: " + ariUri);

                string strResp = DRATETIAUtil.ExecuteGETAPI(ariUri, m_oAuth2Headers, false, null);

                ManagedCommon.Utils.Tracing.TraceMessage.Info("LookUpGrants : GRANTS information acquired");

                // The grants stay null on a WebException without a response.
                grants = m_jSeralizer.Deserialize<GrantList>(strResp);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("Grant Error : " + response.StatusDescription);
                    throw new IxroRelException(response.StatusCode, response.StatusDescription);
                }
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("LookUpGrants : Exiting LookUpGrants");

            return grants;
        }

        /*
         * Get grant information of the user
         * @param offetingId - Offering Id of the app in IDS
         * @param realmId - Realm Id of the user
         */
        public GrantListForGrant LookUpGrant(String offeringId, String realmId)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("LookUpGrant : Entering LookUpGrants");

            GrantListForGrant grants = null;

            try
            {
                // Sends the same request as LookUpGrants; only the type the reply is deserialized
                // into differs.
                String ariUri = m_strGrantServiceURL + REALM_API + realmId + GRANT_LIST_API;

                ManagedCommon.Utils.Tracing.TraceMessage.Info("LookUpGrant : Getting information on GRANTS:" + ariUri);

                string strResp = DRATETIAUtil.ExecuteGETAPI(ariUri, m_oAuth2Headers, false, null);

                ManagedCommon.Utils.Tracing.TraceMessage.Info("LookUpGrant : GRANTS information acquired");

                grants = m_jSeralizer.Deserialize<GrantListForGrant>(strResp);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("LookUpGrant Error : " + response.StatusDescription);
                    throw new IxroRelException(response.StatusCode, response.StatusDescription);
                }
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("LookUpGrant : Exiting LookUpGrants");

            return grants;
        }



        /**
         * Create realm
         * @param realmData - Realm information for the new realm
         * @return the created realm on success, null otherwise
         */
        public Realm CreateRealm(Realm realmData)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering CreateRealm");
            }

            Realm ret_realm = null;

            try
            {
                // POST to the realms collection of the authorized user. The trailing "?" carries
                // no query.
                String strUrl = m_strDRATETIAServer + "/v1/users/me/realms?";
                String strData = m_jSeralizer.Serialize(realmData);
                // An empty email object is collapsed to null before sending, through CleanUpEmail.
                strData = CleanUpEmail(strData);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Executing Create Realm ");
                }
                String response;

                response = DRATETIAUtil.ExecuteWriteAPI(strUrl, "POST", strData, m_oAuth2Headers);

                // The POST reply is used for its realmId. The full realm is then fetched again
                // through GetRealmInfo.
                ret_realm = m_jSeralizer.Deserialize<Realm>(response);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Realm created successfully. Realm ID : " + ret_realm.realmId);
                }

                ret_realm = GetRealmInfo(ret_realm.realmId);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    string str = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    if (!string.IsNullOrEmpty(str))
                    {
                        updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(str);
                        if (this.enable_tracing)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + ur.responseMessage);
                        }

                        // Here the real HTTP status is carried, unlike UpdateUserInfo, which
                        // throws with HttpStatusCode.Unused.
                        throw new IxroRelException(response.StatusCode, ur.responseMessage);
                    }
                    else
                    {
                        if (this.enable_tracing)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                        }

                        throw new IxroRelException(response.StatusCode, response.StatusDescription);
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering CreateRealm");
            }

            return ret_realm;
        }

        /**
         * Update realm
         * @param realmData - Realm information for updating realm
         * If realmid is not present in realmData return null
         * @return the updated realm on success
         */
        public Realm UpdateRealm(Realm realmData)
        {
            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Entering UpdateRealm");
            }

            Realm ret_realm = null;

            // A missing id or the id "0" returns null without any request.
            if (string.IsNullOrEmpty(realmData.realmId) || realmData.realmId == "0")
            {
                return ret_realm;
            }
            try
            {
                // PUT to "/v1/realms/{realmId}" with the serialized realm as the body.
                String strUrl = m_strDRATETIAServer + REALM_API + realmData.realmId;
                String strData = m_jSeralizer.Serialize(realmData);
                strData = CleanUpEmail(strData);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Executing UpdateRealm");
                }

                string response;

                response = DRATETIAUtil.ExecuteWriteAPI(strUrl, "PUT", strData, m_oAuth2Headers);

                // As in UpdateUserInfo, an empty body means success. Any text is read as an error
                // message and thrown with HttpStatusCode.Unused.
                if (!string.IsNullOrEmpty(response))
                {
                    updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(response);
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + ur.responseMessage);
                    }

                    throw new IxroRelException(HttpStatusCode.Unused, ur.responseMessage);
                }

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Update Realm succeeded to realm id " + realmData.realmId);
                }

                // Success is followed by a fresh GET of the realm. With no general catch here, an
                // exception from that GET reaches the caller.
                ret_realm = GetRealmInfo(realmData.realmId);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    string str = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    if (!string.IsNullOrEmpty(str))
                    {
                        updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(str);
                        if (this.enable_tracing)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + ur.responseMessage);
                        }

                        throw new IxroRelException(response.StatusCode, ur.responseMessage);
                    }
                    else
                    {
                        if (this.enable_tracing)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error : " + response.StatusDescription);
                        }

                        throw new IxroRelException(response.StatusCode, response.StatusDescription);
                    }
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Leaving UpdateRealm");
            }

            return ret_realm;
        }
        /// <summary>
        /// Replaces the exact compact JSON of an email object whose fields all hold defaults with
        /// the literal null. For example, "x":{"address":null,"primary":false,"status":null}
        /// becomes "x":null. Only that property order with no whitespace matches, which is how
        /// JavaScriptSerializer writes it.
        /// </summary>
        String CleanUpEmail(String data)
        {
            data = data.Replace("{\"address\":null,\"primary\":false,\"status\":null}", "null");

            return data;
        }

        /**
         * Create grant
         * @param grant - grant information for the new grant
         * @return grant on successful creation of grant exception in case of failure
         */
        public Grant CreateGrant(Grant grant)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("CreateGrant : Entering CreateGrant");

            Grant retGrant = null;

            try
            {
                // Grant calls go to the grant service URL, not to the DRATETIA server.
                String strUrl = m_strGrantServiceURL + GRANTS_API;
                // Grant bodies are sent without CleanUpEmail.
                String strData = m_jSeralizer.Serialize(grant);

                ManagedCommon.Utils.Tracing.TraceMessage.Info("CreateGrant : Executing Create Grant ");

                String response = DRATETIAUtil.ExecuteWriteAPI(strUrl, "POST", strData, m_oAuth2Headers);

                // The reply is taken as the created grant, and its grantId is traced. A
                // WebException that has a response rethrows with its real status.
                retGrant = m_jSeralizer.Deserialize<Grant>(response);

                ManagedCommon.Utils.Tracing.TraceMessage.Info("CreateGrant : Grant created successfully. Grant ID : " + retGrant.grantId);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    string str = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    if (!string.IsNullOrEmpty(str))
                    {
                        updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(str);
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("CreateGrant Error : " + ur.responseMessage);

                        throw new IxroRelException(response.StatusCode, ur.responseMessage);
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("CreateGrant Error : " + response.StatusDescription);

                        throw new IxroRelException(response.StatusCode, response.StatusDescription);
                    }
                }
            }

            return retGrant;
        }

        /**
        * Update grant
        * @param grant - grant information for updating grant
        * If grantid is not present in grantData return null
        * @return grant on successful updation of grant exception otherwise
        */
        public Grant UpdateGrant(Grant grant)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateGrant : Entering UpdateGrant");

            Grant retGrant = null;

            // A grant without an id, or with the id "0", returns null without any request.
            if (string.IsNullOrEmpty(grant.grantId) || grant.grantId == "0")
            {
                return retGrant;
            }

            try
            {
                // PUT to "/v1/grants/{grantId}" on the grant service.
                String strUrl = m_strGrantServiceURL + GRANTS_API + grant.grantId;
                String strData = m_jSeralizer.Serialize(grant);

                ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateGrant : Executing UpdateGrant: " + strUrl);

                string response = DRATETIAUtil.ExecuteWriteAPI(strUrl, "PUT", strData, m_oAuth2Headers);

                // A non-empty reply is treated as an error object and thrown with
                // HttpStatusCode.Unused. The success path therefore continues only with an empty
                // reply.
                if (!string.IsNullOrEmpty(response))
                {
                    updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(response);
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("UpdateGrant Error : " + ur.responseMessage);

                    throw new IxroRelException(HttpStatusCode.Unused, ur.responseMessage);
                }

                ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateGrant : Update Grant succeeded to grant id " + grant.grantId);

                retGrant = m_jSeralizer.Deserialize<Grant>(response);
            }
            catch (WebException wex)
            {
                wex.ToString();

                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    string str = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    if (!string.IsNullOrEmpty(str))
                    {
                        updateResponse ur = m_jSeralizer.Deserialize<updateResponse>(str);
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("UpdateGrant Error : " + ur.responseMessage);

                        throw new IxroRelException(response.StatusCode, ur.responseMessage);
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("UpdateGrant Error : " + response.StatusDescription);

                        throw new IxroRelException(response.StatusCode, response.StatusDescription);
                    }
                }
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateGrant : Leaving UpdateGrant");

            return retGrant;
        }

        /**
        * Create App grant
        * @return grant id on successful creation of grant, empty string in case of failure
        */
        public string CreateAppGrant(String realmId, String offeringId, String versionNum, String relNum,
                        String flavor, String featureSetCode, String appId, String appName)
        {
            // Stays empty on any failure, because both handlers below only log. The method
            // therefore never throws.
            String grantId = String.Empty;

            try
            {
                String strUrl = m_strGrantServiceURL + GRANTS_API;

                ManagedCommon.Utils.Tracing.TraceMessage.Info("CreateAppGrant : Executing CreateAppGrant: " + strUrl);

                // Builds an ACTIVE grant with empty grantId and assetId and one feature set.
                // featureSet lists featureSetCode, and featureSetObjs holds that same code with
                // one feature whose code is appId and whose type is appName.
                FeatureGrant grant = new FeatureGrant();

                grant.assetId = String.Empty;
                grant.flavor = flavor;
                grant.grantId = String.Empty;
                grant.offeringId = offeringId;
                grant.realmId = realmId;
                grant.releaseNumber = relNum;
                grant.status = "ACTIVE";
                grant.versionNumber = versionNum;
                grant.featureSet = new string[] { featureSetCode };

                grant.featureSetObjs = new Featuresetobj[1];
                grant.featureSetObjs[0] = new Featuresetobj();
                grant.featureSetObjs[0].featureSetCode = featureSetCode;
                grant.featureSetObjs[0].features = new Feature[1];
                grant.featureSetObjs[0].features[0] = new Feature();
                grant.featureSetObjs[0].features[0].code = appId;
                grant.featureSetObjs[0].features[0].type = appName;

                String strData = m_jSeralizer.Serialize(grant);

                String response = DRATETIAUtil.ExecuteWriteAPI(strUrl, "POST", strData, m_oAuth2Headers);

                // An empty reply, or one that deserializes to null, leaves grantId empty.
                if (!string.IsNullOrEmpty(response))
                {
                    FeatureGrant retGrant = m_jSeralizer.Deserialize<FeatureGrant>(response);
                    if (null != retGrant)
                    {
                        grantId = retGrant.grantId;
                    }
                }

                ManagedCommon.Utils.Tracing.TraceMessage.Info("CreateAppGrant : Leaving CreateAppGrant ");
            }
            catch (WebException wex)
            {
                wex.ToString();
                ManagedCommon.Utils.Tracing.TraceMessage.Error("CreateAppGrant : WebException CreateAppGrant");
            }
            catch (Exception e)
            {
                e.ToString();
                ManagedCommon.Utils.Tracing.TraceMessage.Error("CreateAppGrant : Exception CreateAppGrant");
            }

            return grantId;
        }

        /**
        * Get user's realm id list based on the input params
        * @param authId - Id of the user for which Realm Grant List is to be fetched
        * @param realmIdRealmFilter - Colon separated Realm Ids
        * @param grantStatusFilter - Grant status should be equals to ACTIVE
        * return true if input offerign Id present as child grant in list of realms.
        */

        public bool CheckForOfferingIdInListOfRealms(String authId, String realmIdRealmFilter, String offeringIdFilter, String grantStatusFilter, short callDepth = 0)
        {

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("IxroRelUnit : Entering CheckForOfferingIdInListOfRealms");
            }

            // Uses the same depth scheme as GetPersona: depth 1 refreshes the session first, and
            // depth 2 throws a plain Exception.
            if (1 < callDepth)
            {
                throw new System.Exception("IxroRelUnit :  Error occured while fetching the CheckForOfferingIdInListOfRealms");
            }
            if (1 == callDepth)
            {
                //  Refresh and get the oauthheader
                ROAHelper.Model.DRATETIAOptions options = new ROAHelper.Model.DRATETIAOptions(new ManagedCommon.Utils.ProxyToQb().GetDRATETIAUserId(), false);

                if (this.enable_tracing)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Info("IxroRelUnit : Refresh the token in CheckForOfferingIdInListOfRealms");
                }

                if (this.doRefreshAuthTokens(options))
                {
                    WebHeaderCollection oAuth2Headers = ROAHelper.Utils.DRATETIAHelper.GetOAuth2Header(options);
                    this.SetOAuth2Headers(oAuth2Headers);
                }
            }

            Realm[] realm_ary = null;
            try
            {
                int callSeqNumber = 1;
                bool hasMoreResults = true;
                // Each pass first clears the flag and sets it again only when the page came back
                // full. For example, 120 matching realms take calls 1, 2 and 3, which return 50,
                // 50 and 20; the third, partial page ends the loop.
                while (hasMoreResults)
                {
                    hasMoreResults = false;
                    // Each page request carries the filters, the page size 50 and callSeqNumber,
                    // which starts at 1 and rises only after a full page.
                    String ariUri = m_strDRATETIAServer + USER_API + authId + "/bulk_lookup_realms?realmIdRealmFilter=" + realmIdRealmFilter +
                        "&offeringIdGrantFilter=" + offeringIdFilter + "&grantStatusGrantFilter=" + grantStatusFilter + "&maxNbrOfRealmsPerCall=" +
                        MAX_NO_OF_REALMS_TO_BE_FETCHED.ToString() + "&callSeqNumber=" + callSeqNumber.ToString();
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("IxroRelUnit : Getting information on CheckForOfferingIdInListOfRealms");
                    }

                    string strResp = DRATETIAUtil.ExecuteGETAPI(ariUri, m_oAuth2Headers, false, null);

                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("IxroRelUnit : CheckForOfferingIdInListOfRealms information acquired");
                    }

                    // An empty reply, or one with no realm array, leaves hasMoreResults false and
                    // ends the loop.
                    if (!string.IsNullOrEmpty(strResp))
                    {
                        realm_ary = m_jSeralizer.Deserialize<RealmList>(strResp).realm;
                        if (realm_ary != null)
                        {
                            if (realm_ary.Length == MAX_NO_OF_REALMS_TO_BE_FETCHED)
                            {
                                hasMoreResults = true;
                                ++callSeqNumber;
                            }
                            // The first realm on any page with a non-null grant returns true at
                            // once, so later pages are not requested.
                            for (int i = 0; i < realm_ary.Length; i++)
                            {
                                if (realm_ary[i].grant != null)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                }
            }
            catch (WebException wex)
            {
                // A retry restarts the paging at page 1, since callSeqNumber is local to each
                // call.
                var response = (HttpWebResponse)wex.Response;
                if (null != response)
                {
                    if (this.enable_tracing)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error in CheckForOfferingIdInListOfRealms " + response.StatusDescription);
                    }
                    int stausCode = (int)response.StatusCode;
                    if (!new int[2] { 401, 499 }.Contains(stausCode))
                    {
                        if (this.enable_tracing)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("DRATETIA Error in CheckForOfferingIdInListOfRealms with Status Code " + stausCode.ToString() + " and Status Description" + response.StatusDescription);
                        }
                        throw new IxroRelException(response.StatusCode, response.StatusDescription);
                    }
                    else
                    {
                        // Only 401 and 499 lead to a retry. Every other status becomes an
                        // IxroRelException that carries the HTTP status.
                        return this.CheckForOfferingIdInListOfRealms(authId, realmIdRealmFilter, offeringIdFilter, grantStatusFilter, (short)(callDepth + 1));
                    }
                }
            }

            if (this.enable_tracing)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("DRATETIA : Exiting CheckForOfferingIdInListOfRealms");
            }
            // Reached when no realm on any page carried a grant, or when a WebException had no
            // response.
            return false;
        }


        /// <summary>
        /// Shape of the JSON error bodies read by the update and create methods. responseMessage
        /// becomes the IxroRelException message; responseCode is not read in this class.
        /// </summary>
        private class updateResponse
        {
            public string responseCode;
            public string responseMessage;
        }

    }
}
