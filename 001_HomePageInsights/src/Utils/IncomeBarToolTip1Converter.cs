/*
 * Returns the part of a tooltip string before its first dollar sign, which recovers the income
 * half of strings shaped like "1,200.00$This Month".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(object), typeof(string))]
    public class IncomeBarToolTip1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    string tooltip = (string)value;
                    int indexOfCurrencyIndicator = tooltip.IndexOf('$');
                    // Without a '$', IndexOf gives -1 and Substring throws; the catch logs it and
                    // the zero fallback "0.00" is returned.
                    return tooltip.Substring(0, indexOfCurrencyIndicator);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ToolTipConverter::IncomeBarToolTip1Converter - Exception in ToolTip Converter: " + e);
            }
            return new decimal(0, 0, 0, false, 1).ToString("#,#0.00");
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
