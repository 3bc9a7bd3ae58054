using ManagedCommon.Utils;
using QBPayments;

namespace TaskQueue
{
    /// <summary>The task queue's way into the host (company file, settings) and into the payments sign-in.</summary>
    public class QBProxy
    {
        private static readonly QBProxy s_instance = new QBProxy();

        public static QBProxy Instance
        {
            get { return s_instance; }
        }

        /// <summary>The open company file's connection string.</summary>
        public string DBConnectionString
        {
            get { return new ProxyToQb().GetDBConnectionString(); }
        }

        /// <summary>A setting of the payments services, e.g. EMV.ParameterDownload (the parameter service's URL).</summary>
        public static string GetSBSSettingsFor(string key)
        {
            return new ProxyToQb().GetSBSSettingsParameterFor(key);
        }

        public static string GetCompanyFileAuthId()
        {
            return new ProxyToQb().GetPaymentAuthId();
        }

        /// <summary>Whether the company has a merchant account service.</summary>
        public bool IsMASEnable()
        {
            return new ProxyToQb().IsMASEnabled();
        }

        public void InitalizePaymentAuthCache()
        {
            QBPaymentsSignInAdapter.Instance.InitalizePaymentCache();
        }

        public bool IsUserSignedinToPayments(bool showLoginPrompt)
        {
            return QBPaymentsSignInAdapter.Instance.SignIn(showLoginPrompt, false);
        }
    }
}
