using ManagedCommon.BusienssObjects;

namespace QBExpenseTracker.Items
{
    /// <summary>
    /// Base of the batch e-mail window's items (the e-mail groups, their transactions and the view model):
    /// change notification for the bound properties.
    /// </summary>
    public class EmailBaseItem : BusinessBase
    {
    }
}
