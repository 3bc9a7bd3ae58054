using System.Net;
using QBPayments.PaymentsIdentity;

namespace QBPayments
{
    /// <summary>
    /// The payments sign-in the services' requests use: the payments identity's (the user's own) when the company uses
    /// it, else the company's shared one (Deprecated.QBPaymentsSignIn). It hands out one header collection and fills it
    /// again at each sign-in, so a request that keeps the headers carries the session of the latest sign-in.
    /// </summary>
    public class QBPaymentsSignInAdapter
    {
        private static readonly QBPaymentsSignInAdapter s_instance = new QBPaymentsSignInAdapter();

        private readonly WebHeaderCollection m_headers = new WebHeaderCollection();

        public static QBPaymentsSignInAdapter Instance
        {
            get { return s_instance; }
        }

        private static bool UsePaymentsIdentity
        {
            get { return PaymentsIdentityConfiguration.Instance.UsePaymentsIdentity(); }
        }

        /// <param name="isFirstTime">Whether the company has not signed in to payments before.</param>
        public bool SignIn(bool showLoginPrompt, bool isFirstTime)
        {
            bool signedIn = UsePaymentsIdentity ? PaymentsIdentitySignIn.Instance.SignIn(showLoginPrompt)
                : Deprecated.QBPaymentsSignIn.Instance.SignIn(showLoginPrompt);
            WebHeaderCollection headers;
            GetWebRequestHeaders(out headers);
            return signedIn;
        }

        /// <summary>The signed-in session's headers, in the collection this adapter hands out; false when none.</summary>
        public bool GetWebRequestHeaders(out WebHeaderCollection webHeaders)
        {
            WebHeaderCollection current;
            bool signedIn = UsePaymentsIdentity ? PaymentsIdentitySignIn.Instance.GetWebRequestHeaders(out current)
                : Deprecated.QBPaymentsSignIn.Instance.GetWebRequestHeaders(out current);
            lock (m_headers)
            {
                m_headers.Clear();
                if (signedIn)
                    m_headers.Add(current);
            }
            webHeaders = signedIn ? m_headers : null;
            return signedIn;
        }

        public void InitalizePaymentCache()
        {
            if (UsePaymentsIdentity)
                PaymentsIdentitySignIn.Instance.InitalizePaymentCache();
            else
                Deprecated.QBPaymentsSignIn.Instance.InitalizePaymentCache();
        }
    }
}
