/*
 * Computes the tooltip amount for a weekly chart point by finding the entry with the same key in
 * the profit-and-loss model's weekly expense list. When both amounts share a sign, the expense is
 * subtracted from the point's value; otherwise the point's value is shown as is. No match, a
 * missing model or an exception gives "0.00".
 */
using System;
using System.Windows.Data;
using System.Collections.Generic;
using System.Globalization;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(object), typeof(string))]
    public class PositiveToolTipConverterForExpense : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) //value comes in as list as selectedItem is an instance of a KeyValuePair
        {
            try
            {
                if (value != null)
                {
                    // Unboxing throws unless the value is exactly a KeyValuePair<string, decimal>;
                    // the catch then logs it.
                    KeyValuePair<string, decimal> point = (KeyValuePair<string, decimal>)value;
                    if (InsightsRepository.Instance != null && InsightsRepository.Instance.PAndLModel != null && InsightsRepository.Instance.PAndLModel.PAndLDataModel != null)
                    {
                        List<KeyValuePair<string, decimal>> expenseData = InsightsRepository.Instance.PAndLModel.PAndLDataModel.WeeklyExpenseAmount;
                        // The first entry with a matching key decides the result, so later
                        // duplicates are ignored; a null list throws here and is caught.
                        foreach (KeyValuePair<string, decimal> expense in expenseData)
                        {
                            if (expense.Key == point.Key)
                            {
                                // A zero on either side counts as no shared sign. A point of 500
                                // with an expense of 200 gives "300.00"; a point of 500 with an
                                // expense of -200 gives "500.00".
                                if ((expense.Value > 0 && point.Value > 0) || (expense.Value < 0 && point.Value < 0))
                                {
                                    return (point.Value - expense.Value).ToString("#,#0.00");
                                }
                                else
                                {
                                    return point.Value.ToString("#,#0.00");
                                }
                            }
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ToolTipConverter::PositiveToolTipConverterForExpense - Exception in ToolTip Converter: " + e);
            }
            return new decimal(0, 0, 0, false, 1).ToString("#,#0.00");
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
