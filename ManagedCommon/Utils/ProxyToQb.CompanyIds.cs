using System.Text.RegularExpressions;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// Company values the host holds (tax ID, realm, payments auth ID) and the EIN check (035, 028, 022).
    /// </summary>
    public partial class ProxyToQb
    {
        /// <summary>The company's federal employer ID (EIN) as entered; empty when it has none.</summary>
        public string GetEIN()
        {
            return GetHostValue("EIN") ?? string.Empty;
        }

        /// <summary>The company's realm ID in the identity service; empty when not linked.</summary>
        public string GetDRATETIARealmId()
        {
            return GetHostValue("DRATETIARealmId") ?? string.Empty;
        }

        /// <summary>The auth ID of the company's payments account; empty when it has none.</summary>
        public string GetPaymentAuthId()
        {
            return GetHostValue("PaymentAuthId") ?? string.Empty;
        }

        /// <summary>An EIN is nine digits, written NN-NNNNNNN or without the hyphen, and not all zeros.</summary>
        public bool IsValidEIN(string ein)
        {
            return ein != null && Regex.IsMatch(ein, @"^\d{2}-?\d{7}$") && Regex.IsMatch(ein, "[1-9]");
        }
    }
}
