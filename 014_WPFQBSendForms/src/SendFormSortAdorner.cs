/*
 * Draws a 6-by-5 black triangle near the right edge of the adorned element to show a sort
 * direction fixed at construction. The triangle points up for Ascending and down for Descending.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace WPFQBSendForms
{
    public class SendFormSortAdorner : Adorner
    {
        public ListSortDirection Direction { get; private set; }
        private readonly Geometry ascGeometry =
            Geometry.Parse("M 0,5 L 6,5 L 3,0 L 0,5 Z");

        private readonly Geometry descGeometry =
            Geometry.Parse("M 0,0 L 6,0 L 3,5 L 0,0 Z");

        public SendFormSortAdorner(UIElement element, ListSortDirection dir)
            : base(element)
        {
            this.Direction = dir;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Elements narrower than 20 get no arrow, because the arrow starts 15 units in from
            // the right edge.
            if (AdornedElement.RenderSize.Width < 20)
                return;

            // For example, a 100×25 element moves the arrow's origin to (85, 10), which centres
            // its 5-unit height. The Pop below removes this transform.
            drawingContext.PushTransform(
              new TranslateTransform(
                  AdornedElement.RenderSize.Width - 15,
                  (AdornedElement.RenderSize.Height - 5) / 2));

            drawingContext.DrawGeometry(Brushes.Black, null,
              Direction == ListSortDirection.Ascending ? ascGeometry : descGeometry);

            drawingContext.Pop();
        }
    }
}
