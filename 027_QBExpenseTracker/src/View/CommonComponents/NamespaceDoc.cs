namespace QBExpenseTracker.View.CommonComponents
{
    /// <summary>
    /// Holds the namespace QBExpenseTracker.View.CommonComponents, which the tracker's views import; none of the
    /// files names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
