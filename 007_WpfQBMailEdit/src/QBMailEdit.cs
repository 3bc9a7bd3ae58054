using System.Windows.Controls;

namespace WpfQBMailEdit
{
    /// <summary>
    /// The mail editor control. The message state (attachment size) is shared by every editor through the static
    /// msg, which the batch e-mail window resets when it opens and closes.
    /// </summary>
    public class QBMailEdit : UserControl
    {
        public static EmailMessage msg = new EmailMessage();

        /// <summary>Set by the batch e-mail window while it hosts this editor.</summary>
        public bool bFromBatchEmail;
    }
}
