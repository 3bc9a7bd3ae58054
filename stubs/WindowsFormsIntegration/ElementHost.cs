// Stand-in for WindowsFormsIntegration's ElementHost under Mono (a renderer, not rebuilt): a Windows Forms control
// that holds its WPF element and draws nothing of it.
namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public UIElement Child { get; set; }
    }
}
