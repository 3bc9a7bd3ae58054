/*
 * Exposes two COM-visible lookups: a customer ID fetched from a native QBMAS32 export by customer
 * name, and the company's payment auth ID read through a fresh ProxyToQb.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace QBPayments.BizInterOps
{
    /// <summary>
    ///     This class contains methods to support interaction with the Check bill payment project.
    /// </summary>
    /// 
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ECheckBizLogic
    {
        /// <summary>
        /// The native function returns nothing and delivers the ID by writing a BSTR into the ref
        /// argument.
        /// </summary>
        [DllImport("QBMAS32.DLL")]
        public static extern void GetCustomerID(string custName,
            [MarshalAs(UnmanagedType.BStr)] ref string retCustomerId);
               
        public string getCustomerID(string customerName)
        {
            string retCustomerID = string.Empty;
            GetCustomerID(customerName, ref retCustomerID);
            return retCustomerID;
        }

        public string getCompanyAuthId()
        {
            // A new proxy is created per call, so this class keeps no state between calls.
            ManagedCommon.Utils.ProxyToQb pqb = new ManagedCommon.Utils.ProxyToQb();
            return pqb.GetPaymentAuthId();
        }
    }
}
