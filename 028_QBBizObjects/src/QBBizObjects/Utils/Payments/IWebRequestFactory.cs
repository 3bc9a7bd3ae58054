/*
 * Declares interfaces for reading an integer from an INI file, building a web request from a task
 * model and turning a request into response text. Also declares two structs whose string fields
 * marshal as LPStr. Code that depends on these interfaces can take other implementations in place
 * of real file or network access.
 */
using System.Net;
using QBBizObjects.Managers;

namespace QBBizObjects.Utils.Payments
{
    public interface IIniFileReader
    {
        /// <summary>
        /// nDefault is an int but the result is a uint. lpFileName defaults to null, so callers may
        /// omit it.
        /// </summary>
        uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName = null);
    }
    public interface IWebRequestFactory
    {
        WebRequest MakeWebRequest(ISPATaskModel model);
    }
    public interface IWebResponseGenerator
    {
        string GetWebResponse(WebRequest webrequest);
    }
    /// <summary>
    /// Each field marshals as a null-terminated ANSI string when the struct crosses to native code.
    /// C# structs use sequential layout by default, so field order sets the native layout.
    /// </summary>
    public struct SPAEligibilityStatus {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string status;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string ipnlogin;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string qbms;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string ipn;
    }
    public struct SPAMigrationStatus {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string realmId;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string emailAddress;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string status;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string orderId;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string merchantAccountNumber;
    }
}
