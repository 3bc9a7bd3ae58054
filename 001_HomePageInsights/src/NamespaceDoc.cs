namespace HomePageInsights.ViewModel
{
    /// <summary>
    /// Holds the namespace HomePageInsights.ViewModel, which InsightsDbInterface imports; none of the files names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace GarmevoInc.Finance.Utils
{
    /// <summary>
    /// Holds the namespace GarmevoInc.Finance.Utils, which BaseModel imports; none of the files names a type in it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
