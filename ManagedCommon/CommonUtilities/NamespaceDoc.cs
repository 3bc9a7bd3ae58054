namespace ManagedCommon.CommonUtilities
{
    /// <summary>
    /// Holds the namespace ManagedCommon.CommonUtilities, which the send-forms part (014) imports; none of the files
    /// names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
