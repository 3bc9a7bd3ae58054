/*
 * Provides COM-visible payment helpers. A customer ID is looked up through a native QBMAS32.DLL
 * export, and the company payment auth ID is read through ProxyToQb.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;


namespace QBBizObjects.BizInterOps.Payments
{
    [ComVisible(true)]
    public class ECheckBizLogic
    {
        public string getCustomerID(string customerName)
        {
            // The native call fills this through a BStr reference. If it does not write a value,
            // the method returns an empty string.
            string custId = string.Empty;
            GetCustomerID(customerName, ref custId);
            return custId;
        }

        public string getCompanyAuthId()
        {
            ManagedCommon.Utils.ProxyToQb sres = new ManagedCommon.Utils.ProxyToQb();
            return sres.GetPaymentAuthId();
        }

        [DllImport("QBMAS32.DLL", EntryPoint = "GetCustomerID")]
        public static extern void GetCustomerID(String custName,
            [MarshalAs(UnmanagedType.BStr)] ref string retCustomerId
        );
    }
}
