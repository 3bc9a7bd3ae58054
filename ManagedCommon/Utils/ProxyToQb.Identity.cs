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

        /// <summary>The open company's realm id as the payments features know it (host value PaymentAuthId).</summary>
        public string GetPaymentAuthId()
        {
            return GetHostValue("PaymentAuthId");
        }

        /// <summary>The payments user's auth id (host value PaymentUserAuthId).</summary>
        public string GetPaymentUserAuthId()
        {
            return GetHostValue("PaymentUserAuthId");
        }
    }
}
