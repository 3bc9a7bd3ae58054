using System;
using System.Net;
using Newtonsoft.Json.Linq;
using ROAHelper.Utils;

namespace QBPayments
{
    /// <summary>Checks on a payments session.</summary>
    public class QBPaymentsSignInHelper
    {
        /// <summary>Whether the session the payments sign-in just got belongs to the company's payments account.</summary>
        public bool IsOAuthAssociatedWithPaymentsAccount()
        {
            return IsOAuthAssociatedWithPaymentsAccount(DRATETIAHelper.GetOAuth2Header(Deprecated.QBPaymentsSignIn._drateTiaOptions));
        }

        /// <summary>
        /// Whether the session of these headers belongs to the company's payments account: the identity service's user
        /// of the session (its auth ID) must be the account's (the company's payments auth ID).
        /// </summary>
        public bool IsOAuthAssociatedWithPaymentsAccount(WebHeaderCollection headers)
        {
            string companyAuthId = new ProxyToQB().GetAuthId();
            if (headers == null || string.IsNullOrEmpty(companyAuthId))
                return false;
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers.Add(headers);
                    string me = client.DownloadString(new ROAHelper.ConfigHelper.QBEnvironment().ReadBaseURLForKey("DRATETIA") + "/v1/users/me");
                    return (string)JObject.Parse(me)["authId"] == companyAuthId;
                }
            }
            catch (WebException ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Warning("Payments session not checked: " + ex.Message);
                return false;
            }
        }
    }
}
