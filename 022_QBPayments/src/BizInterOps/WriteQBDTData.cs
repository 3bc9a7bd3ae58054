using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using NAAUTHTOOLLib;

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
    public class WriteQBDTData
    {
        /// <summary>
        /// Writes go through this object's own proxy and AuthInfo instances, not the ones held by
        /// ReadQBDTData.
        /// </summary>
        private ProxyToQB p2qb = new ProxyToQB();
        private AuthInfo authInfo = new AuthInfo();
        /// <summary>
        /// Stays -1 until prepare is called; no method shown here reads it.
        /// </summary>
        private int aCookieVal = -1;

        public int getObjectVersionMajor()
        {
            return 1;
        }

        public int getObjectVersionMinor()
        {
            return 0;
        }

        ~WriteQBDTData()
        {
        }

        /// <summary>
        /// accessUrl is accepted for interface compatibility but is not stored.
        /// </summary>
        public int prepare(string accessUrl, int cookieVal)
        {
            aCookieVal = cookieVal;
            return 0;
        }

        /// <summary>
        /// Returns 0 whatever happens in the proxy call; index is ignored because only one
        /// institution is supported.
        /// </summary>
        public int putCompanyNetworkEnabled(int index, bool flag)
        {
            p2qb.SetCompanyNetworkEnabled(flag);
            return 0;
        }

        /// <summary>
        /// Accepts the value and discards it, always returning 0.
        /// </summary>
        public int putDefaultCredentials(int index, string value)
        {
            return 0;
        }

        public int putAutoLoginStatus(int index, bool value)
        {
            p2qb.SetAutoLoginStatus(value);
            return 0;
        }

        /// <summary>
        /// The put methods below write straight to AuthInfo properties and always return 0; any
        /// validation is left to AuthInfo.
        /// </summary>
        public int putRootId(string value)
        {
            authInfo.RootID = value;
            return 0;
        }

        public int putAuthEnv(string value)
        {
            authInfo.AuthEnv = value;
            return 0;
        }
       
        public int putLoginStatus(int value)
        {
            authInfo.LoginStatus = value;
            return 0;
        }

        public int putTicket(string value)
        {
            authInfo.Ticket = value;
            return 0;
        }

        public int putUserAuthId(string value)
        {
            authInfo.UserAuthID = value;
            return 0;
        }
    }
}
