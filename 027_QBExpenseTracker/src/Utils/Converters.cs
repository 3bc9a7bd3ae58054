using System;
using System.Globalization;

namespace QBExpenseTracker.Utils
{
    // The tracker's values as text, both ways: the host's XML and the grid use the invariant culture
    // (2024-03-15, 1234.50), so text round-trips whatever the user's locale. Text that does not parse gives null.

    public static class DecimalConverterUtil
    {
        public static string Convert(decimal value)
        {
            return value.ToString("N2", CultureInfo.InvariantCulture);
        }

        public static decimal? TryParse(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
        }
    }

    public static class DateTimeConverterUtil
    {
        public static string Convert(DateTime value)
        {
            return value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static DateTime? TryParse(string text)
        {
            DateTime value;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : (DateTime?)null;
        }
    }

    public static class IntConverter
    {
        public static int? TryParse(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
        }
    }
}
