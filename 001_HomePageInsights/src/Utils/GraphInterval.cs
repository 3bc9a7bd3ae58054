using System;

namespace HomePageInsights.Utils
{
    /// <summary>
    /// Chooses the step of a chart axis.
    /// </summary>
    public static class GraphInterval
    {
        /// <summary>
        /// The smallest round step (1, 2 or 5 times a power of ten) with which intervalCount steps cover the range from
        /// minValue to maxValue, e.g. 0 to 50 in 4 steps gives 20. An empty range gives 0.
        /// </summary>
        public static decimal GetDecimalInterval(decimal minValue, decimal maxValue, int intervalCount)
        {
            decimal step = (maxValue - minValue) / intervalCount;
            if (step <= 0.0m)
            {
                return 0.0m;
            }
            decimal magnitude = Convert.ToDecimal(Math.Pow(10, Math.Floor(Math.Log10((double)step))));
            foreach (decimal factor in new[] { 1.0m, 2.0m, 5.0m })
            {
                if (factor * magnitude >= step)
                {
                    return factor * magnitude;
                }
            }
            return 10.0m * magnitude;
        }
    }
}
