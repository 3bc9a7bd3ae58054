namespace Intuit.FenriVex.FactsEngine.Helpers
{
    // Use the following line to reference the following extension methods
    // using Intuit.FenriVex.FactsEngine.Helpers;
    public static class StringExtensionMethods
    {
        /// <summary>
        /// Extension form allows calling on a null reference; returns true for null, empty, or
        /// blank-only text.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string Str)
        {
            // Short-circuit guards Trim against null; Trim drops Unicode white space, so "\t\n"
            // counts as blank.
            return string.IsNullOrEmpty(Str) || (Str.Trim() == string.Empty);
        }
    }
}
