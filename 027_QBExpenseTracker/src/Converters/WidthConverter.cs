/*
 * Computes a column width from the ListView passed in as the bound value. An integer parameter, or
 * no parameter at all, sizes the view's last column to fill the space that all the other columns
 * leave. That integer sets the minimum width, and the minimum is 0 when no parameter is given. Any
 * other parameter has its final character removed, and the number that remains multiplies the
 * ListView's ActualWidth.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace QBExpenseTracker.Converters
{
    /// <summary>
    /// This converter is used to set the width of the grid view column.
    /// </summary>
    public class WidthConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            ListView ListView = value as ListView;
            GridView GridView = ListView.View as GridView;

            int value_widthMIN = 0;
            // TryParse both tests the parameter and, on success, stores the minimum width; on
            // failure it leaves the minimum at 0.
            bool parameter_isPercent = (parameter != null && !Int32.TryParse(parameter.ToString(), out value_widthMIN)) ? true : false;

            if (parameter_isPercent)
            {
                string parameterSTR = parameter.ToString();
                // Drops the last character before parsing, e.g. "0.5%" parses as 0.5 and gives
                // half of ActualWidth. A remainder that is not a number makes double.Parse throw.
                double parameter_percent = double.Parse(parameterSTR.Substring(0, parameterSTR.Length - 1));

                return ListView.ActualWidth * parameter_percent;
            }
            else
            {
                double column_setValue = 0;
                // The loop stops before the last column, so only the other columns' widths are
                // subtracted.
                for (int i = 0; i < GridView.Columns.Count - 1; i++)
                {
                    column_setValue += GridView.Columns[i].ActualWidth;
                }

                double column_ActualWidth = ListView.ActualWidth - column_setValue;
                // Example: a 500-wide list with other columns of 120 and 180 leaves 200; with a
                // parameter of "250" the result is 250.
                if (column_ActualWidth > value_widthMIN)
                {
                    return column_ActualWidth;
                }
                else
                {
                    return value_widthMIN;
                }

            }

        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
