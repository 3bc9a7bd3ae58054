/*
 * Setting the attached MouseLeftButtonDown flag to true on an Image hooks that image's left-click,
 * and setting it to false unhooks it. Each click then asks the view model held in the image's
 * DataContext to expand or collapse the ribbon.
 */
using System.Windows;
using System.Windows.Controls;
using QBFormNavBar.ViewModel;

namespace QBFormNavBar.ImageProperty
{
    // Attached Property to onMouseDown Middle-Image Logo & Call ExpandCollapseRibbon
    public static class ImagePropertyOnRibbonExpandCollapse
    {
        public static readonly DependencyProperty MouseLeftButtonDownProperty = DependencyProperty.RegisterAttached
        (
            "MouseLeftButtonDown", typeof(bool), typeof(ImagePropertyOnRibbonExpandCollapse),
            new FrameworkPropertyMetadata(false, OnMouseLeftButtonDownChanged)
        );
        public static bool GetMouseLeftButtonDown(DependencyObject d)
        {
            return (bool)d.GetValue(MouseLeftButtonDownProperty);
        }

        public static void SetMouseLeftButtonDown(DependencyObject d, bool value)
        {
            d.SetValue(MouseLeftButtonDownProperty, value);
        }

        private static void OnMouseLeftButtonDownChanged
        (
            DependencyObject d, DependencyPropertyChangedEventArgs e
        )
        {
            // On anything other than an Image the flag has no effect.
            Image img = d as Image;
            if (img == null) return;

            if (!(e.NewValue is bool)) return;

            // The callback fires only on a real value change, so the handler is attached at most
            // once per image.
            if ((bool)e.NewValue)
                img.MouseLeftButtonDown += OnMouseLeftButtonDown;
            else
                img.MouseLeftButtonDown -= OnMouseLeftButtonDown;
        }

        private static void OnMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            Image img = sender as Image;
            if (img != null)
            {
                // The view model is read at click time, so it follows any change of the image's
                // DataContext.
                QBFormNavBarVMBase QBFormNavBarVMBase = img.DataContext as QBFormNavBarVMBase;
                QBFormNavBarVMBase.ExpandCollapseRibbon();
            }
        }
    }
}
