// Stand-in for PresentationCore's System.Windows.UIElement under Mono (see PresentationCore.csproj): the base of the
// elements that the help viewer (029) hosts. It lays out and draws nothing; it is a DependencyObject of Mono's
// WindowsBase, so an element has its thread's Dispatcher, as in WPF.
namespace System.Windows
{
    public class UIElement : DependencyObject
    {
    }
}
