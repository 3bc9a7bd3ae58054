using System.Runtime.InteropServices;

namespace QBBizObjects.BizInterOps.Payments
{
    /// <summary>
    /// Script object "PaymentsCompanyInfo" of the CEF browser plugin (033 registers it). No page script member of it
    /// is called in this code, so it carries none.
    /// </summary>
    [ComVisible(true)]
    public class PaymentsCompanyInfo
    {
    }
}
