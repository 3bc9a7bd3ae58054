// Stand-in for the vendor's authorization SDK (Identity.AuthZ.SDK): role checks of a user in a realm, answered from the
// user's persona in that realm at the identity stand-in (stubs/IdentityService, the environment's AUTHZ URL): a role
// is held when the persona carries a role of that name (MASTER_ADMIN, ADMIN, COMPANY_ADMIN, EMPLOYEE).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Identity.AuthZ.SDK.Model.RequestHeader;
using Newtonsoft.Json.Linq;

namespace Identity.AuthZ.SDK.Model.RequestHeader
{
    /// <summary>The headers sent with each check; a key added again replaces the earlier value.</summary>
    public class AuthZRequestHeader
    {
        internal readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();

        public void Add(string key, string value)
        {
            m_headers[key] = value;
        }
    }
}

namespace Identity.AuthZ.SDK.exception
{
    public class AuthZException : Exception
    {
        public AuthZException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

namespace Identity.AuthZ.SDK.Client
{
    public static class AuthZConstants
    {
        public enum AuthZEnv
        {
            PROD,
            INT
        }
    }

    /// <summary>The SDK's settings: the environment whose AuthZ service is asked (AUTHZ, or AUTHZ_INT for INT).</summary>
    public class AuthZOptions
    {
        private static readonly AuthZOptions s_instance = new AuthZOptions();

        public AuthZConstants.AuthZEnv m_env = AuthZConstants.AuthZEnv.PROD;

        public static AuthZOptions GetInstance()
        {
            return s_instance;
        }

        internal string ServiceURL
        {
            get
            {
                var environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
                string url = environment == null ? null : environment.ReadBaseURLForKey(m_env == AuthZConstants.AuthZEnv.INT ? "AUTHZ_INT" : "AUTHZ");
                if (string.IsNullOrEmpty(url))
                    throw new exception.AuthZException("No AuthZ service is configured for " + m_env, null);
                return url;
            }
        }
    }

    public interface AuthZClient
    {
        bool HasMasterAdminRole(string realmId, string authId, string intuitTid);
        bool HasAdminRole(string realmId, string authId, string intuitTid);
        bool HasCompanyAdminRole(string realmId, string authId, string intuitTid);
        bool HasEmployeeRole(string realmId, string authId, string intuitTid);
        bool IsUserPartOfRealm(string realmId, string authId, string intuitTid);
    }

    /// <summary>Checks roles with the caller's OAuth2 Authorization header.</summary>
    public class OAuthAuthZClientImpl : AuthZClient
    {
        private readonly AuthZRequestHeader m_header;

        public OAuthAuthZClientImpl(AuthZRequestHeader header)
        {
            m_header = header;
        }

        /// <summary>The role names of the user's persona in the realm; null when the user has none there.</summary>
        private string[] Roles(string realmId, string authId, string intuitTid)
        {
            try
            {
                using (var client = new WebClient())
                {
                    foreach (var header in m_header.m_headers)
                        client.Headers[header.Key] = header.Value;
                    client.Headers["intuit_tid"] = intuitTid;
                    var personas = JObject.Parse(client.DownloadString(AuthZOptions.GetInstance().ServiceURL + "/v1/users/" + authId + "/personas?realm_id=" + realmId))["persona"];
                    return personas == null ? null : personas.SelectMany(p => p["role"] ?? new JArray()).Select(r => (string)r["name"]).ToArray();
                }
            }
            catch (WebException e)
            {
                throw new exception.AuthZException("Role check failed for realm " + realmId, e);
            }
        }

        public bool HasMasterAdminRole(string realmId, string authId, string intuitTid)
        {
            return Roles(realmId, authId, intuitTid)?.Contains("MASTER_ADMIN") == true;
        }

        public bool HasAdminRole(string realmId, string authId, string intuitTid)
        {
            return Roles(realmId, authId, intuitTid)?.Contains("ADMIN") == true;
        }

        public bool HasCompanyAdminRole(string realmId, string authId, string intuitTid)
        {
            return Roles(realmId, authId, intuitTid)?.Contains("COMPANY_ADMIN") == true;
        }

        public bool HasEmployeeRole(string realmId, string authId, string intuitTid)
        {
            return Roles(realmId, authId, intuitTid)?.Contains("EMPLOYEE") == true;
        }

        public bool IsUserPartOfRealm(string realmId, string authId, string intuitTid)
        {
            return Roles(realmId, authId, intuitTid) != null;
        }
    }
}
