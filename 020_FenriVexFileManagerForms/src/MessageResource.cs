/*
 * Each getter builds and returns a fixed English string; nothing is read from localized resource
 * files.
 */
namespace FenriVexFileManager
{
    /// <summary>
    /// The edit-passwords dialog's error messages.
    /// </summary>
    internal static class MessageResource
    {
        internal static string LoginName => "Enter a login name.";

        internal static string PasswordsDoNotMatch => "The passwords do not match.";

        internal static string PasswordRequired => "Enter a password.";
    }
}
