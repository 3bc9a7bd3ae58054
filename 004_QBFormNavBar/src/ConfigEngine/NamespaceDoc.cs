namespace ConfigEngine
{
    /// <summary>
    /// Holds the namespace ConfigEngine, which ButtonData imports; none of the part's files names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
