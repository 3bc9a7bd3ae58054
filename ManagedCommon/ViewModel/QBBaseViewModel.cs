using ManagedCommon.BusienssObjects;

namespace ManagedCommon.ViewModel
{
    /// <summary>
    /// Base of the view models of the program's WPF windows: change notification for their bound properties.
    /// </summary>
    public class QBBaseViewModel : BusinessBase
    {
    }
}
