/*
 * Formats a boxed decimal rounded to two places with group separators, for example 1234.567 as
 * "1,234.57"; null or any failure falls back to "0.00".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(object), typeof(string))]
    public class PositiveToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // Only a boxed decimal unboxes here; other numeric types throw
                    // InvalidCastException, which the catch logs. Math.Round rounds midpoints to
                    // even, so 2.345 shows as "2.34".
                    return Math.Round((decimal)value, 2).ToString("#,#0.00");
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ToolTipConverter::PositiveToolTipConverter - Exception in ToolTip Converter: " + e);
            }
            return new decimal(0, 0, 0, false, 1).ToString("#,#0.00");
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
