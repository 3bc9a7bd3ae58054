// Stand-in for PresentationFramework's controls under Mono (see PresentationFramework.csproj): a user control, a web
// browser and a dock panel that keeps its children in order; nothing is laid out or drawn.
using System.Collections.Generic;

namespace System.Windows
{
    public enum ResizeMode
    {
        NoResize,
        CanMinimize,
        CanResize,
        CanResizeWithGrip
    }
}

namespace System.Windows.Controls
{
    public class UserControl : UIElement
    {
    }

    public class Panel : UIElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();
    }

    public class DockPanel : Panel
    {
    }

    public class WebBrowser : UIElement
    {
    }

    public class UIElementCollection
    {
        private readonly List<UIElement> m_elements = new List<UIElement>();

        public int Count => m_elements.Count;

        public UIElement this[int index] => m_elements[index];

        public int Add(UIElement element)
        {
            m_elements.Add(element);
            return m_elements.Count - 1;
        }
    }
}
