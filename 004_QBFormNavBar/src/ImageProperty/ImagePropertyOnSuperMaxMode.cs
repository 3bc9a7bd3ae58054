/*
 * Setting the attached MouseLeftButtonDown flag to true on an Image hooks its left-click, and
 * setting it to false unhooks it. The click handler reads one static multi-monitor flag that is
 * shared by every image. When the flag is off, the click asks the view model in the image's
 * DataContext to enter super-max mode. When it is on, the click shows an informational box
 * instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using QBFormNavBar.ViewModel;
using ManagedCommon.Model;

namespace QBFormNavBar.ImageProperty
{
    // Attached Property to onMouseDown Middle-Image Logo & call SuperMaxMode	
    public static class ImagePropertyOnSuperMaxMode
    {
        public static readonly DependencyProperty MouseLeftButtonDownProperty = DependencyProperty.RegisterAttached
        (
            "MouseLeftButtonDown", typeof(bool), typeof(ImagePropertyOnSuperMaxMode),
            new FrameworkPropertyMetadata(false, OnMouseLeftButtonDownChanged)
        );
        /// <summary>
        /// Static, so one value governs every image that uses this property. It is changed only
        /// through IsMultiMonitorModeEnabled.
        /// </summary>
        private static bool _isMultiMonitorModeEnabled;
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
            Image img = d as Image;
            if (img == null) return;

            if (!(e.NewValue is bool)) return;

            // The handler is added only when the value changes to true, so an image never gets it
            // twice.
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
                QBFormNavBarVMBase QBFormNavBarVMBase = img.DataContext as QBFormNavBarVMBase;
                // The flag is read on each click, so a change takes effect from the next click.
                if(!IsMultiMonitorModeEnabled)
                    QBFormNavBarVMBase.SuperMaxMode();
                else
                {
                    string message = "This operation is not supported in Multi-monitor Mode. \n" +
                                    "Switch to Single-monitor Mode in order to maximize your work area.";
                    string caption = "Information";
                    // Only an OK button is offered and its result is ignored, so nothing else
                    // happens after the box closes.
                    CustomMessageBox.Show(message, caption, MessageBoxButton.OK);
                }

            }
        }

        /// <summary>
        /// The setter raises no change notification; other code sees a new value only when it reads
        /// the property again.
        /// </summary>
        public static bool IsMultiMonitorModeEnabled
        {
            get { return _isMultiMonitorModeEnabled; }
            set
            {
                if (_isMultiMonitorModeEnabled != value)
                {
                    _isMultiMonitorModeEnabled = value;
                }
            }
        }
    }
}
