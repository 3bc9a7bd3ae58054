namespace ManagedCommon.Utils
{
    // Members used by the identity clients (021, 012): the signed-in user, the program's version and the company's ids.
    public partial class ProxyToQb
    {
        /// <summary>The signed-in user's sign-in id (host value IAMUserId).</summary>
        public string GetDRATETIAUserId()
        {
            return GetHostValue("IAMUserId");
        }

        /// <summary>The program's version text (host value VersionString).</summary>
        public string GetVersionString()
        {
            return GetHostValue("VersionString");
        }

        /// <summary>The product label (host value QBLabel).</summary>
        public string GetQBLabel()
        {
            return GetHostValue("QBLabel");
        }

        /// <summary>The active edition (host value ActiveSku).</summary>
        public string GetActiveSku()
        {
            return GetHostValue("ActiveSku");
        }

        /// <summary>The payments user's auth id (host value PaymentUserAuthId).</summary>
        public string GetPaymentUserAuthId()
        {
            return GetHostValue("PaymentUserAuthId");
        }

        /// <summary>Whether payroll grants are kept on the identity service (host value EnableDRATETIAGrantForPayroll = 1).</summary>
        public bool GetEnableDRATETIAGrantForPayroll()
        {
            return GetHostValue("EnableDRATETIAGrantForPayroll") == "1";
        }

        /// <summary>The payroll service's subscription number (host value PayrollSubscriptionNum).</summary>
        public string GetPayrollSubscriptionNum()
        {
            return GetHostValue("PayrollSubscriptionNum");
        }

        /// <summary>The open company file's name without folder or extension (host value CompanyFileNameOnly).</summary>
        public string GetCompanyFileNameOnly()
        {
            return GetHostValue("CompanyFileNameOnly");
        }
    }
}
