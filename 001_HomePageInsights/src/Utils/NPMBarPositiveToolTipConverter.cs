/*
 * Builds tooltip text for the net-profit-margin bars. When the bound value equals the model's
 * current or previous period label, it returns that period's total income and net income joined by
 * a dollar sign; otherwise, or after a logged exception, it returns "N/A".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(object), typeof(string))]
    public class NPMBarPositiveToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // A non-string value fails the cast and a null label fails Equals; both are
                    // caught and logged.
                    if (InsightsRepository.Instance.NetProfitMarginModelInstance.CurrentPeriodText.Equals((string)value))
                    {
                        // The period label is not part of this result, so a total of 5,000.00 and
                        // a net of 750.00 give "5,000.00$750.00"; the text before the '$' is what
                        // IncomeBarToolTip1Converter extracts.
                        return (string.Format("{0}${1}", InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayThisPeriodTotalIncome, InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayThisPeriodNetIncome));                        
                    }
                    else if (InsightsRepository.Instance.NetProfitMarginModelInstance.PrevPeriodText.Equals((string)value))
                    {
                        return (string.Format("{0}${1}", InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayLastPeriodTotalIncome, InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayLastPeriodNetIncome));                        
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ToolTipConverter::NPMBarPositiveToolTipConverter - Exception in ToolTip Converter: " + e);
            }
            return "N/A";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
