/*
 * Keeps ribbon tabs free of empty groups: setting the attached CollapseEmptyGrp flag to true on a
 * RibbonTab subscribes to that tab's Loaded event, and false unsubscribes. On each load the
 * handler walks the tab's items and collapses every RibbonGroup with nothing to show. Nothing here
 * ever sets a group back to visible.
 */
using System.Windows;
using System.Windows.Controls;
using ManagedCommon.Messenger;
using ManagedCommon.Enum;
using QBFormNavBar.ViewModel;
using System.Windows.Threading;
using Microsoft.Windows.Controls.Ribbon;
using Button = System.Windows.Controls.Button;

namespace QBFormNavBar.ImageProperty
{
    public static class EmptyGrpCollapseBehavior
    {
        public static readonly DependencyProperty CollapseEmptyGrpProperty = DependencyProperty.RegisterAttached
        (
            "CollapseEmptyGrp", typeof(bool), typeof(EmptyGrpCollapseBehavior),
            new FrameworkPropertyMetadata(false, OnCollapseEmptyGrpChanged)
        );
        public static bool GetCollapseEmptyGrp(DependencyObject d)
        {
            return (bool)d.GetValue(CollapseEmptyGrpProperty);
        }
        public static void SetCollapseEmptyGrp(DependencyObject d, bool value)
        {
            d.SetValue(CollapseEmptyGrpProperty, value);
        }
        private static void OnCollapseEmptyGrpChanged
        (
            DependencyObject d, DependencyPropertyChangedEventArgs e
        )
        {
            // On any target that is not a RibbonTab the flag is stored but has no effect.
            RibbonTab ribbonTab = d as RibbonTab;
            if (ribbonTab == null) return;

            if (!(e.NewValue is bool)) return;

            // The change callback runs only when the value really changes, so setting true twice
            // does not add the handler twice.
            if ((bool)e.NewValue)
                ribbonTab.Loaded += OnRibbonTabLoaded;
            else
                ribbonTab.Loaded -= OnRibbonTabLoaded;
        }
        private static void OnRibbonTabLoaded(object sender, RoutedEventArgs e)
        {
            RibbonTab ribbonTab = e.Source as RibbonTab;
            bool collapseRibbonTab = true;
            if (ribbonTab != null)
            {
                foreach (object tabChild in ribbonTab.Items)
                {
                    // The flag is reset for every tab item, so one group's result cannot carry
                    // over to the next.
                    collapseRibbonTab = true;
                    RibbonGroup ribbonGrp = tabChild as RibbonGroup;
                    if (ribbonGrp != null)
                    {
                        foreach (object ribbonGrpChild in ribbonGrp.Items)
                        {
                            Control controlItem = ribbonGrpChild as Control;
                            // A Grid keeps its group visible whatever its own visibility is. A
                            // Control keeps it only when Visible, so Hidden or Collapsed ones
                            // count as empty. Items that are neither do not keep it.
                            if (ribbonGrpChild is Grid ||
                                (controlItem != null && controlItem.Visibility == Visibility.Visible))
                            {
                                collapseRibbonTab = false;
                                break;
                            }
                        }

                        // A group with no items, or with two collapsed buttons, leaves the flag
                        // true and is collapsed.
                        if (collapseRibbonTab)
                            ribbonGrp.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }
    }
}
