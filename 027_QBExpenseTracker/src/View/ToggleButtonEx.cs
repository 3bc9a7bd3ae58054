/*
 * A WPF ToggleButton with an added IsParentElementFocused flag, registered as a dependency
 * property that defaults to false.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace QBExpenseTracker.View
{
    public class ToggleButtonEx :ToggleButton
    {
        public static readonly DependencyProperty IsParentElementFocusedProperty = DependencyProperty.Register("IsParentElementFocused", typeof(Boolean), typeof(ToggleButtonEx), new PropertyMetadata(false));

        /// <summary>
        /// Bindings and styles go through the dependency property directly and bypass these CLR
        /// accessors.
        /// </summary>
        public bool IsParentElementFocused
        {
            get { return (bool)GetValue(IsParentElementFocusedProperty); }
            set { this.SetValue(IsParentElementFocusedProperty, value); }
        }

    }
}
