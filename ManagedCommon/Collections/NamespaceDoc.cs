namespace ManagedCommon.Collections
{
    /// <summary>
    /// Holds the namespace ManagedCommon.Collections, which the insights widgets (001) import; none of the files names a
    /// type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
