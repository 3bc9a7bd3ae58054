using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using NAAUTHTOOLLib;
using QBPayments.PaymentsIdentity;
using ManagedCommon.Utils;

namespace QBPayments.BizInterOps
{
    /// <summary>
    ///     This class is used by qbJavaScriptBridge (required by the Windows version).
    ///     The qbJavaScriptBridge object exposes the following methods to the web code:
    ///     qbJavaScriptBridge.prepare(accessURL, 0)
    ///     qbJavaScriptBridge.getQBDTData(0)
    ///     qbJavaScriptBridge.putQBDTData(0)
    ///     The caller Initially calls prepare to setup the accessURL to reach the AccessCredentialsManager, using
    ///     AuthLib to authenticate.
    /// </summary>
    /// 
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ReadQBDTData
    {
        /// <summary>
        /// Imported with CharSet.Auto; the native result is passed on to the page unchanged as the
        /// login status number.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetQBUserLoginState", CharSet = CharSet.Auto)]
        public static extern int GetQBUserLoginState();

        // We pass "true" / "false" strings.  The client code will 
        // convert these to boolean values.
        private static string sTrue = "true";
        /// <summary>
        /// Sent as text rather than bool so the JSON dictionary can hold only string values.
        /// </summary>
        private static string sFalse = "false";

        /// <summary>
        /// Two separate proxy types are used; each getter below goes through only the one it calls.
        /// </summary>
        private ProxyToQB p2qb = new ProxyToQB();
        private ManagedCommon.Utils.ProxyToQb proxyToQb = new ManagedCommon.Utils.ProxyToQb();
        private AuthInfo authInfo = new AuthInfo();
        private AccessCredentials accessCredInfo = new AccessCredentials();

        public string getObjectVersion()
        {
            return getObjectVersionMajor() + "." + getObjectVersionMinor();
        }

        public int getObjectVersionMajor()
        {
            return 1;
        }

        public int getObjectVersionMinor()
        {
            return 0;
        }

        public string isAdminUser()
        {
            // Returned as "1" or "0" text for the web page rather than as a COM boolean.
            return (proxyToQb.IsAdminUser() ? "1" : "0");
        }

        public string getPaymentAuthId()
        {
            return proxyToQb.GetPaymentAuthId();
        }

        public string getCompanyName()
        {
            return proxyToQb.GetCompanyName();
        }
        
        public string getCompanyFileName()
        {
            return p2qb.GetCompanyFileName();
        }
        
        public string getCompanyUniqueId()
        {
            return authInfo.UniqueID;
        }

        public string getCompanyInfo()
        {
            return p2qb.GetCompanyInfo();
        }

        // These other methods return env info and the FenriVex root

        public string getEnvironment()
        {
            return authInfo.AuthEnv;
        }

        public string getRootId()
        {
            return authInfo.RootID;
        }

        /// <summary>
        /// An index the credentials object rejects is logged and turned into an empty string, so
        /// this helper never throws to the caller.
        /// </summary>
        private string getDefaultCreds(CredentialsInfo credInfo, int index)
        {
            string defaultCreds;
            try
            {
                defaultCreds = credInfo[index];
            }
            catch (Exception e)
            {
                Tracing.TraceMessage.Warning("Exception in getDefaultCreds: " + e);
                defaultCreds = "";
            }
            return defaultCreds;
        }

        /// <summary>
        /// Only one institution is supported, so accessUrl, cookieVal and index are not used; every
        /// call builds the same set of keys.
        /// </summary>
        public string getEnvInfoJson(string accessUrl, int cookieVal, int index)
        {
            // We currently only support one index institution, so
            // ignore the index parameter

            Dictionary<string, string> environment = new Dictionary<string, string>();
                        
            // The payload carries its own format version so the page can tell how to read the
            // fields below.
            environment.Add("objectversion", "1.0");  // Tell the client the version of what we are sending

            environment.Add("environment", authInfo.AuthEnv);
            environment.Add("email", authInfo.EmailAddress);
            environment.Add("is_net_enabled", p2qb.GetCompanyNetworkEnabled() ? sTrue : sFalse);
            environment.Add("multi_mode", p2qb.IsMultiUserMode() ? sTrue : sFalse);
            // Concatenating with an empty string converts the number to text, for example a count
            // of 3 becomes "3".
            environment.Add("user_count", "" + p2qb.GetUsersCountInCompany());
            environment.Add("is_auto_login", p2qb.GetAutoLoginStatus() ? sTrue : sFalse);
            // defaultCreds is always sent as an empty string; the getDefaultCreds helper is not
            // used here.
            environment.Add("defaultCreds", "");
            environment.Add("qbdtUserId", "" + authInfo.QBUserID);
            environment.Add("rootId", authInfo.RootID);

            environment.Add("cfGuid", authInfo.CompanyFileGUID);
            environment.Add("compId", authInfo.CompanyID);
            environment.Add("uniqueId", authInfo.UniqueID);
            environment.Add("coreCompanyId", authInfo.NGCoreCompanyID);

            // Dictionary.Add throws on a duplicate key, so each key may be added only once.
            return environment.ToJsonString();
        }

        public string getMyCompanyInfoJson()
        {
            Dictionary<string, string> myCompanyInfo = new Dictionary<string, string>();

            myCompanyInfo.Add("objectversion", "1.0");  // Tell the client the version of what we are sending
            myCompanyInfo.Add("realmId", p2qb.GetRealmId());
            // The login state is read from the native DLL on each call, so it reflects the current
            // session rather than a cached value.
            int status = GetQBUserLoginState();
            myCompanyInfo.Add("loginStatus", "" + status);

            return myCompanyInfo.ToJsonString();
        }

        public string getPICRelatedJson()
        {
            PaymentsIdentityManager pm = PaymentsIdentityManager.Instance;
            return pm.GetPaymentIdentityStatus();
        }
    }
}
