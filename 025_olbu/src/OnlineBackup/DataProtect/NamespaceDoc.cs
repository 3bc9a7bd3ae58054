namespace OnlineBackup.DataProtect
{
    /// <summary>
    /// Holds the namespace OnlineBackup.DataProtect, which QuickBaseDBPref imports; none of the files names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace OnlineBackup.DataProtect.Properties
{
    /// <summary>
    /// Holds the namespace OnlineBackup.DataProtect.Properties, which QuickBaseDBPref imports; none of the files names a
    /// type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
