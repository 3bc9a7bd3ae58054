/*
 * Passes a null, empty or whitespace-only check straight to string.IsNullOrWhiteSpace.
 */
namespace QBPayments
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
