/*
 * Builds the tooltip text for the two business-growth bars. It matches the bound label against the
 * business-growth model's current and previous period labels, then joins that period's income to
 * the label with a dollar sign. Any other label, a null value or a thrown exception gives "N/A".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(object), typeof(string))]
    public class BgBarPositiveToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // The cast throws for a non-string value, and Equals throws if the model's
                    // label is null; both end in the catch.
                    if (InsightsRepository.Instance.BusinessGrowthModelInstance.CurrentPeriodText.Equals((string)value))
                    {
                        // Line breaks in the label become spaces, so an income of 1,200.00 with
                        // the label "This" + newline + "Month" yields "1,200.00$This Month".
                        string thisPeriodLabel = InsightsRepository.Instance.BusinessGrowthModelInstance.CurrentPeriodText.Replace(Environment.NewLine, " ");
                        return (string.Format("{0}${1}", InsightsRepository.Instance.BusinessGrowthModelInstance.DisplayThisPeriodTotalIncome, thisPeriodLabel));
                    }
                    else if (InsightsRepository.Instance.BusinessGrowthModelInstance.PrevPeriodText.Equals((string)value))
                    {
                        string lastPeriodLabel = InsightsRepository.Instance.BusinessGrowthModelInstance.PrevPeriodText.Replace(Environment.NewLine, " ");
                        return (string.Format("{0}${1}", InsightsRepository.Instance.BusinessGrowthModelInstance.DisplayLastPeriodTotalIncome, lastPeriodLabel));
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ToolTipConverter::BgBarPositiveToolTipConverter - Exception in ToolTip Converter: " + e);
            }
            return "N/A";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
