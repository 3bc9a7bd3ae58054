using System.Drawing;

namespace WpfQBMailEdit
{
    /// <summary>
    /// The icon that the shell associates with a file, shown beside an attachment row (FSItemVM).
    /// </summary>
    public static class IconExtractor
    {
        /// <summary>
        /// Throws FileNotFoundException for a file that isn't there; FSItemVM shows that error.
        /// </summary>
        public static Icon GetFileIcon(string fullPath)
        {
            return Icon.ExtractAssociatedIcon(fullPath);
        }
    }
}
