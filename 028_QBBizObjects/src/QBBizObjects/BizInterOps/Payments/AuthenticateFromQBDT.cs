using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace QBBizObjects.BizInterOps.Payments
{
    /// <summary>
    /// This function used for authenticating from QB Desktop .
    /// </summary>    
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class AuthenticateFromQBDT
    {
        /// <summary>
        /// Major and minor versions are reported separately so the web page can check what this
        /// bridge object supports before calling it.
        /// </summary>
        public int getObjectVersionMajor()
        {
            return 1;
        }

        public int getObjectVersionMinor()
        {
            return 0;
        }

        // Call to do the Authenticate
        public string authenticateURL(string url)
        {
            // Authentication goes through the shared identity manager singleton of the payments module, so every
            // bridge object uses the same identity state.
            return (string)new QBPaymentsModule().call_PaymentIdentityManagerMethod("AuthenticateURL", new object[] { url });
        }
    }
}
