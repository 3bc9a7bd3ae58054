using ManagedCommon.Utils;

namespace ManagedCommon.QBEnvironment
{
    /// <summary>
    /// The service environment the program is pointed at, when it is not the production one: the host value
    /// QBEnvironment names it, and the host values "&lt;name&gt;.&lt;key&gt;" hold its base URLs (e.g. dev.DCE).
    /// </summary>
    public class QBEnvironment
    {
        private readonly string m_name;

        private QBEnvironment(string name)
        {
            m_name = name;
        }

        /// <summary>The environment set on the host, or null when none is (production).</summary>
        public static QBEnvironment CreateQBEnvironment()
        {
            string name = ProxyToQb.GetHostValue("QBEnvironment");
            return string.IsNullOrEmpty(name) ? null : new QBEnvironment(name);
        }

        /// <summary>The environment's base URL for a service key; null when it has none.</summary>
        public string ReadBaseURLForKey(string key)
        {
            return ProxyToQb.GetHostValue(m_name + "." + key);
        }
    }
}
