/*
 * Declares six empty subclasses of existing payments business objects, each tagged with an
 * AppShellJSObject attribute carrying "CEFBrowserPlugin" and a name string, so all behaviour comes
 * from the base classes.
 */
using QBBizObjects.BizInterOps.Payments;


namespace FenriVex.AppShell.Plugins.CEFBrowserPlugin
{
    [AppShellJSObject("CEFBrowserPlugin", "AuthenticateFromQBDT")]
    class CEFBrowserPluginAuthenticateFromQBDT : AuthenticateFromQBDT
    {
    }

    [AppShellJSObject("CEFBrowserPlugin", "PaymentsCompanyInfo")]
    class CEFBrowserPluginCompanyInfo : PaymentsCompanyInfo
    {
    }

    /// <summary>
    /// The base type is fully qualified because this class reuses its simple name, and it is tagged
    /// "ActiveXCCTransaction" rather than its class name.
    /// </summary>
    [AppShellJSObject("CEFBrowserPlugin", "ActiveXCCTransaction")]
    class CurrentTransaction : QBBizObjects.BizInterOps.Payments.CurrentTransaction
    {
    }

    [AppShellJSObject("CEFBrowserPlugin", "ActiveXAppParametersBizObject")]
    class ActiveXAppParametersBizObject : QBPreference
    {
    }

    [AppShellJSObject("CEFBrowserPlugin", "QBCustomer")]
    class QBCustomerObject : FenriVex.AppShell.Plugins.Payments.QBCustomer
    {
    }

    [AppShellJSObject("CEFBrowserPlugin", "QBLineItem")]
    class QBLineItemObject : FenriVex.AppShell.Plugins.Payments.QBLineItem
    {
    }
}
