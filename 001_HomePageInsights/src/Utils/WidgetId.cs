using HomePageInsights.Model;

namespace HomePageInsights.Utils
{
    /// <summary>
    /// Widget numbers as the repository's MarkWidgetDirty takes them.
    /// </summary>
    public static class WidgetId
    {
        public const int ExpenseTrackerWidget = (int)InsightsWidgetId.ExpenseTracker;
    }
}
