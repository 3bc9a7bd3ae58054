/*
 * Collects every type in the plugin assembly that carries AppShellJSObjectAttribute, keyed by its
 * script object name and mapped to its base class. It then checks that there are six of them and
 * that four sit over the expected bases.
 */
using System.Linq;
using System.Reflection;
using FenriVex.AppShell.Plugins.CEFBrowserPlugin;
using Xunit;

namespace Tests
{
    public class CEFBrowserPluginTests
    {
        [Fact]
        public void PluginRegistersEachScriptObjectOverItsBizObject()
        {
            // ToDictionary throws on a repeated ObjectName, so two types registering the same name
            // fail the test.
            var registered = typeof(AppShellJSObjectAttribute).Assembly.GetTypes()
                .Select(t => new { Type = t, Attribute = t.GetCustomAttribute<AppShellJSObjectAttribute>() })
                .Where(r => r.Attribute != null)
                .ToDictionary(r => r.Attribute.ObjectName, r => r.Type.BaseType.FullName);
            Assert.Equal(6, registered.Count);
            Assert.Equal("QBBizObjects.BizInterOps.Payments.CurrentTransaction", registered["ActiveXCCTransaction"]);
            Assert.Equal("QBBizObjects.BizInterOps.Payments.QBPreference", registered["ActiveXAppParametersBizObject"]);
            Assert.Equal("QBBizObjects.BizInterOps.Payments.AuthenticateFromQBDT", registered["AuthenticateFromQBDT"]);
            Assert.Equal("FenriVex.AppShell.Plugins.Payments.QBLineItem", registered["QBLineItem"]);
        }
    }
}
