/*
 * Shortens a bound value into a note preview for display. Null or empty input becomes "[No
 * Notes]". Longer text is cut at the length limit and at the second line break, and "..." is
 * appended wherever the text was cut.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace QBExpenseTracker.Converters
{
    public class StringPreviewConverter : IValueConverter
    {
        private const Int32 _MaxPreviewLength = 60;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is converted to a string first, so non-string bound values are previewed
            // by their string form.
            String originalString = (String)System.Convert.ChangeType(value, typeof(String));

            if (String.IsNullOrEmpty(originalString))
            {
                return "[No Notes]";
            }

            String notesText = originalString;
            // Text of 60 or more characters keeps its first 60 characters plus "...", e.g. 75
            // characters become 63.
            if (originalString.Length >= _MaxPreviewLength)
            {
                notesText = originalString.Substring(0, _MaxPreviewLength) + "...";
            }

            // Truncate the text after the second line
            Int32 secondLineIndex = notesText.IndexOf(Environment.NewLine);
            // A result of 0 (text starting with a newline) or -1 (no newline) skips the
            // second-line search.
            if (secondLineIndex > 0)
            {
                secondLineIndex = notesText.IndexOf(Environment.NewLine, secondLineIndex + 1);
                if (secondLineIndex > 0)
                {
                    notesText = notesText.Substring(0, secondLineIndex - 1) + "...";
                }
            }

            return notesText;
        }

        /// <summary>
        /// One-way only; any attempt to write back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
