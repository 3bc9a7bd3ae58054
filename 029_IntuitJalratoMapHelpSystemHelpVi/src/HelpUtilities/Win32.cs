/*
 * Exposes user32's PostMessage and SetWindowPos for direct calls on native window handles. Both
 * return false on failure.
 */
using System;
using System.Runtime.InteropServices;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Constants
{
    /// <summary>
    /// The user32 calls of the help viewer.
    /// </summary>
    public static class Win32
    {
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
