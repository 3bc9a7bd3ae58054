/*
 * Passes preference, version and command requests straight to a proxy object, making one proxy
 * call per method and returning its result unchanged. Each method builds a new proxy and drops it
 * after that single call, so the class holds no state and its methods can be called in any order.
 */
using ManagedCommon.Utils;
using QBBizObjects.Utils;

namespace QBBizObjects.BizInterOps.Payments
{
    /// <summary>
    /// Has no fields; an instance serves only as the receiver for these forwarding calls.
    /// </summary>
    public class QBPreference
    {
        public string getAceValue(string key)
        {
            var proxy = new ProxyToQB();
            return proxy.GetACEValue(key);
        }

        public bool evaluateAceExpression(string expression)
        {
            var proxy = new ProxyToQb();
            return proxy.EvaluateAceExpression(expression);
        }

        public void runQBCommand(string command)
        {
            var proxy = new ProxyToQB();
            proxy.RunQBCommand(command);
        }

        /// <summary>
        /// Takes the same argument as runQBCommand but forwards it to the proxy's delayed variant;
        /// the proxy decides what the delay means.
        /// </summary>
        public void runQBCommandDelayed(string command)
        {
            var proxy = new ProxyToQB();
            proxy.RunQBCommandDelayed(command);
        }

        public string getDBPreference(string key)
        {
            var proxy = new ProxyToQB();
            return proxy.GetDbPreference(key);
        }

        public void setDbPreference(string key, string value)
        {
            var proxy = new ProxyToQB();
            proxy.SetDbPreference(key, value);
        }

        /// <summary>
        /// The user-preference pair goes through the proxy's _String methods, so values travel as
        /// strings in both directions.
        /// </summary>
        public void setUserPreference(string key, string value)
        {
            var proxy = new ProxyToQB();
            proxy.SetUserPreferences_String(key, value);
        }

        public string getUserPreference(string key)
        {
            var proxy = new ProxyToQB();
            return proxy.GetUserPreferences_String(key);
        }

        public int getProductVersion()
        {
            var proxy = new ProxyToQB();
            return proxy.GetProductVersion();
        }

        public string getCurrentFlavor()
        {
            var proxy = new ProxyToQB();
            return proxy.GetCurrentFlavor();
        }

        public string getQBVersionInfo()
        {
            var proxy = new ProxyToQB();
            return proxy.GetQBVersionInfo();
        }
    }
}
