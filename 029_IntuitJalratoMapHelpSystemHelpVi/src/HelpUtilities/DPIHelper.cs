using System;
using System.Runtime.InteropServices;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities
{
    /// <summary>
    /// The process's DPI awareness (shcore). A failure to set it is kept, for the viewer to report.
    /// </summary>
    public static class DPIHelper
    {
        public enum PROCESS_DPI_AWARENESS
        {
            PROCESS_DPI_UNAWARE = 0,
            PROCESS_SYSTEM_DPI_AWARE = 1,
            PROCESS_PER_MONITOR_DPI_AWARE = 2
        }

        private static bool sDPIException = false;

        [DllImport("shcore.dll")]
        private static extern int SetProcessDpiAwareness(PROCESS_DPI_AWARENESS value);

        public static void SetPerMonitorDpiAwareness(PROCESS_DPI_AWARENESS awareness)
        {
            try
            {
                // A failing HRESULT (e.g. the awareness was already set) becomes its exception.
                Marshal.ThrowExceptionForHR(SetProcessDpiAwareness(awareness));
                sDPIException = false;
            }
            catch (Exception)
            {
                sDPIException = true;
            }
        }

        /// <summary>True when the last SetPerMonitorDpiAwareness failed.</summary>
        public static bool IsDPIException()
        {
            return sDPIException;
        }
    }
}
