/*
 * Adds an extension that turns a System.Drawing.Icon into a WPF ImageSource by way of a GDI bitmap
 * handle; a null icon gives null.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace WpfQBMailEdit
{
    static class IconUtilities
    {
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public static ImageSource ToImageSource(this System.Drawing.Icon icon)
        {
            if (icon == null)
            {
                return null;
            }

            IntPtr ptr = icon.ToBitmap().GetHbitmap();

            ImageSource imageSource = Imaging.CreateBitmapSourceFromHBitmap(
                ptr,
                IntPtr.Zero,
                Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // The HBITMAP from GetHbitmap is a GDI handle that must be freed with DeleteObject; if
            // that fails, the Win32Exception picks up the last error, which SetLastError = true
            // keeps.
            if (!DeleteObject(ptr))
            {
                throw new System.ComponentModel.Win32Exception();
            }

            return imageSource;
        }
    }
}
