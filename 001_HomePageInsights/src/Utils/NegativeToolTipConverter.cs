/*
 * Turns a boxed decimal into the display text of its negation, rounded to two places with group
 * separators; null or any failure yields "0.00".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(object), typeof(string))]
    public class NegativeToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // The unboxing cast needs an actual decimal, so a boxed double or int throws
                    // and is caught. For example, -1234.567 becomes "1,234.57", and midpoints
                    // round to even, so -2.345 gives "2.34".
                    return Math.Round(0 - (decimal)value, 2).ToString("#,#0.00");
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ToolTipConverter::NegativeToolTipConverter - Exception in ToolTip Converter: " + e);
            }
            return new decimal(0, 0, 0, false, 1).ToString("#,#0.00");
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
