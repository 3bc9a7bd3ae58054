using System.Drawing;

namespace FenriVexFileManager.Properties
{
    /// <summary>
    /// The part's images: the dialog buttons' faces. The bitmaps are not here; each is a blank placeholder of the
    /// button's size in a plain colour of its family (blue or gray) and state.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap ButtonBlue80MedNormal => Blank(Color.FromArgb(190, 215, 240));
        internal static Bitmap ButtonBlue80MedHover => Blank(Color.FromArgb(210, 228, 246));
        internal static Bitmap ButtonBlue80MedClicked => Blank(Color.FromArgb(160, 195, 230));
        internal static Bitmap ButtonBlue80MedDisabled => Blank(Color.Gainsboro);
        internal static Bitmap ButtonGray80MedNormal => Blank(Color.FromArgb(225, 225, 225));
        internal static Bitmap ButtonGray80MedHover => Blank(Color.FromArgb(238, 238, 238));
        internal static Bitmap ButtonGray80MedClicked => Blank(Color.FromArgb(205, 205, 205));
        internal static Bitmap ButtonGray80MedDisabled => Blank(Color.Gainsboro);

        private static Bitmap Blank(Color color)
        {
            var bitmap = new Bitmap(80, 26);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }
            return bitmap;
        }
    }
}
