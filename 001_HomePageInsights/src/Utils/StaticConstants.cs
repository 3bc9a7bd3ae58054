using HomePageInsights.Model;

namespace HomePageInsights.Utils
{
    /// <summary>
    /// Values the insights widgets share: the business growth chart's scale, the default date filter and the numbers of
    /// the user preferences that keep each widget's filter.
    /// </summary>
    public static class StaticConstants
    {
        /// <summary>Scale of the business growth chart's amounts (1, 1,000, 1,000,000 ...), set when its totals arrive.</summary>
        public static decimal BGCarouselScaleMultiplier = 1.0m;

        public const DateFilterEnum DefaultDateFilterEnum = DateFilterEnum._02ThisMonth;

        public const uint InsightBHBusinessGrowthFilterProperty = 1;
        public const uint InsightExpenseTrackerFilterProperty = 2;
        public const uint InsightTopCustomerBySaleFilterProperty = 3;
    }
}
