/*
 * Requests keyboard focus asynchronously: the element's dispatcher runs Focus later, at Input
 * priority, instead of immediately.
 */
using System.Windows;
using System.Windows.Threading;

namespace SetUp.Windows
{
    public static class FocusHelper
    {
        public static void Focus(UIElement element)
        {
            element.Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Threading.ThreadStart(delegate { element.Focus(); }));
        }
    }
}
