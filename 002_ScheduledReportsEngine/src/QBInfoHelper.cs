using ManagedCommon.Utils;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// What the scheduled reports need to know of the open company, asked of the host.
    /// </summary>
    public class QBInfoHelper
    {
        private static readonly QBInfoHelper m_instance = new QBInfoHelper();
        private readonly ProxyToQb m_proxyToQb = new ProxyToQb();

        public static QBInfoHelper Instance
        {
            get { return m_instance; }
        }

        public string GetCompanyName()
        {
            return m_proxyToQb.GetCompanyName();
        }
    }
}
