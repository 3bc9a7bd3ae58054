namespace ManagedCommon.Messenger
{
    /// <summary>
    /// Holds the namespace ManagedCommon.Messenger, which the form ribbon part (004) imports; none of the files
    /// names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
