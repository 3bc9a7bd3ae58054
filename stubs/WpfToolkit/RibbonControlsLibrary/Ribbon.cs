// Stand-in for the WPF Toolkit's Microsoft.Windows.Controls.Ribbon controls: the names the parts use, each the
// framework's own System.Windows.Controls.Ribbon control of the same name.
namespace Microsoft.Windows.Controls.Ribbon
{
    public class Ribbon : System.Windows.Controls.Ribbon.Ribbon
    {
    }

    public class RibbonTab : System.Windows.Controls.Ribbon.RibbonTab
    {
    }

    public class RibbonGroup : System.Windows.Controls.Ribbon.RibbonGroup
    {
    }
}
