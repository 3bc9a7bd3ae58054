namespace QfmCommon.Utilities
{
    /// <summary>
    /// Helpers for the text the file manager shows.
    /// </summary>
    public static class QfmMessages
    {
        /// <summary>
        /// Doubles each '&amp;' so that a label shows it instead of taking it as a mnemonic prefix.
        /// </summary>
        public static string EscapeAmpersand(string text)
        {
            return text?.Replace("&", "&&");
        }
    }
}
