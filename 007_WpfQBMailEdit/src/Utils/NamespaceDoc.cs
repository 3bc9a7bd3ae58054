namespace WpfQBMailEdit.Utils
{
    /// <summary>
    /// Holds the namespace WpfQBMailEdit.Utils, which the batch e-mail window (027) imports; none of the files
    /// names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
