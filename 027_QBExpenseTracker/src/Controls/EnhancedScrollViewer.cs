/*
 * Adds four read-only boolean properties to a ScrollViewer that tell whether content lies beyond
 * the viewport in each direction, so a template can show or hide scroll cues. OnScrollChanged
 * recomputes all four flags from the event's offsets, extents and viewport sizes every time
 * scrolling or sizing changes. The static constructor registers the properties with a default of
 * false and points the default style key at this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace QBExpenseTracker.Controls
{
    public class EnhancedScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Set only through SetValue inside OnScrollChanged; the public CLR wrappers below expose
        /// getters only.
        /// </summary>
        public static readonly DependencyProperty CanContentScrollUpProperty;
        public static readonly DependencyProperty CanContentScrollDownProperty;
        public static readonly DependencyProperty CanContentScrollLeftProperty;
        public static readonly DependencyProperty CanContentScrollRightProperty;

        static EnhancedScrollViewer()
        {
            CanContentScrollUpProperty = DependencyProperty.Register("CanContentScrollUp",
                typeof(bool),
                typeof(EnhancedScrollViewer),
                new UIPropertyMetadata(false)
            );

            CanContentScrollDownProperty = DependencyProperty.Register("CanContentScrollDown",
                typeof(bool),
                typeof(EnhancedScrollViewer),
                new UIPropertyMetadata(false)
            );

            CanContentScrollLeftProperty = DependencyProperty.Register("CanContentScrollLeft",
                typeof(bool),
                typeof(EnhancedScrollViewer),
                new UIPropertyMetadata(false)
            );

            CanContentScrollRightProperty = DependencyProperty.Register("CanContentScrollRight",
                typeof(bool),
                typeof(EnhancedScrollViewer),
                new UIPropertyMetadata(false)
            );
            // Makes the theme look up a style keyed by EnhancedScrollViewer rather than the one
            // for the base ScrollViewer.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EnhancedScrollViewer), new FrameworkPropertyMetadata(typeof(EnhancedScrollViewer)));

        }

        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            // The base handler runs first, before the flags are set.
            base.OnScrollChanged(e);

            if (e.VerticalOffset > 0)
                this.SetValue(CanContentScrollUpProperty, true);
            else
                this.SetValue(CanContentScrollUpProperty, false);

            // Down is true only while unseen content remains below the viewport. Example: extent
            // 1000, offset 600, viewport 400 gives 1000 - 600 = 400, which is not greater than
            // 400, so the flag is false at the bottom.
            if (e.ExtentHeight - e.VerticalOffset > e.ViewportHeight)
                this.SetValue(CanContentScrollDownProperty, true);
            else
                this.SetValue(CanContentScrollDownProperty, false);

            if (e.HorizontalOffset > 0)
                this.SetValue(CanContentScrollLeftProperty, true);
            else
                this.SetValue(CanContentScrollLeftProperty, false);

            // Uses the same test as the down flag, applied to the horizontal axis.
            if (e.ExtentWidth - e.HorizontalOffset > e.ViewportWidth)
                this.SetValue(CanContentScrollRightProperty, true);
            else
                this.SetValue(CanContentScrollRightProperty, false);
        }

        /// <summary>
        /// Only calls the base implementation; these overrides add no behaviour.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
        }

        public bool CanContentScrollUp
        {
            get { return (bool)this.GetValue(CanContentScrollUpProperty); }
        }

        public bool CanContentScrollDown
        {
            get { return (bool)this.GetValue(CanContentScrollDownProperty); }
        }

        public bool CanContentScrollLeft
        {
            get { return (bool)this.GetValue(CanContentScrollLeftProperty); }
        }

        public bool CanContentScrollRight
        {
            get { return (bool)this.GetValue(CanContentScrollRightProperty); }
        }
    }
}
