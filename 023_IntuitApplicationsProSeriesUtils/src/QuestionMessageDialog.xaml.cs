/*
 * Asks a yes / no question in a modal window: the caller constructs it, calls
 * DisplayQuestionMessageDialog, which blocks until the window closes, then reads the answer with
 * GetQuestionResponseStatus.
 */
using System.Windows;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// A yes / no question; any way of closing it other than Yes answers No.
    /// </summary>
    public partial class QuestionMessageDialog : MainWindowFrame
    {
        /// <summary>
        /// Starts at eResponseNo, the enum's first member, and YesButton_Click is its only writer.
        /// </summary>
        private QuestionResponseStatus _responseStatus;

        public QuestionMessageDialog(string questionMessageHeading, string questionMessageContent)
        {
            InitializeComponent();
            HeadingTextBlock.Text = questionMessageHeading;
            ContentTextBlock.Text = questionMessageContent;
        }

        public void DisplayQuestionMessageDialog()
        {
            ShowDialog();
        }

        /// <summary>
        /// Read it after DisplayQuestionMessageDialog returns; before that it still gives No.
        /// </summary>
        public QuestionResponseStatus GetQuestionResponseStatus()
        {
            return _responseStatus;
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = QuestionResponseStatus.eResponseYes;
            Close();
        }
    }
}
