/*
 * Draws the button's background from four caller-supplied images. Each mouse or enabled-state
 * change picks the image for that state: entering shows the hover image, leaving shows the normal
 * one, pressing shows the clicked one, and releasing goes back to hover. Until one of these events
 * fires, BackgroundImage keeps whatever it was given elsewhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenriVexFileManager.UIComponents
{
    /// <summary>
    /// A button drawn with one image per state: normal, mouse over, pressed and disabled.
    /// </summary>
    public class ImageButton : Button
    {
        public Image NormalImage { get; set; }

        public Image HoverImage { get; set; }

        public Image ClickedImage { get; set; }

        public Image DisabledImage { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            BackgroundImage = HoverImage;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            BackgroundImage = NormalImage;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            BackgroundImage = ClickedImage;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // After a release the hover image is shown; a later mouse leave puts the normal one
            // back.
            BackgroundImage = HoverImage;
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // A disabled button shows DisabledImage at once, and re-enabling shows NormalImage
            // even if the pointer is over it.
            BackgroundImage = Enabled ? NormalImage : DisabledImage;
            base.OnEnabledChanged(e);
        }
    }
}
