using System.Runtime.InteropServices;

namespace PelsaLin
{
    /// <summary>
    /// An XML payload passed to and from the host's command channel; the host replaces m_strData with its reply.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct stXML
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string m_strData;
        public System.UInt32 m_nSize;
    }

    /// <summary>
    /// Entry points of the host's online-banking core (QBONLI32) that the bank-feeds window calls.
    /// </summary>
    internal static class QBONLI32
    {
        private const string DllName = "QBONLI32";

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int QBPelsaLin_ExecuteCmd(string strCmd, ref stXML xmlData);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int QBPelsaLin_GetAutoCreatePref();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int QBPelsaLin_GetAskBeforeCreatingPref();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int QBOLB_RunAddMultipleUI();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int QBOLB_RunAliasMgmtUI();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void QBOLBCenter_TrackEvents(short nEventCode);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void QBOLBCenter_TrackStringEvent(string strEventAndData);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool updateBulkIdxTransaction();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool isIdxTxn();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetCompanyFileGuid(ref string strCompanyFileGuid);
    }
}
namespace PelsaLin.WebClient
{
    /// <summary>Feature codes the window reports to the host's usage tracking.</summary>
    internal class clsWebClient
    {
        public enum enumTrackingFeatureID : short
        {
            clickSETTINGS_OLBMode,
        }
    }
}
