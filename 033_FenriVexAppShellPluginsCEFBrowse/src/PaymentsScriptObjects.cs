using System.Runtime.InteropServices;

namespace FenriVex.AppShell.Plugins.Payments
{
    /// <summary>
    /// Script object "QBCustomer" of the payments pages. No page script member of it is called in this code, so it
    /// carries none.
    /// </summary>
    [ComVisible(true)]
    public class QBCustomer
    {
    }

    /// <summary>
    /// Script object "QBLineItem" of the payments pages; like QBCustomer, no member of it is called in this code.
    /// </summary>
    [ComVisible(true)]
    public class QBLineItem
    {
    }
}
