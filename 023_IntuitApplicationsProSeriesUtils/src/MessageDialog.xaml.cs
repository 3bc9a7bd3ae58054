/*
 * Presents a modal message window whose buttons depend on a ButtonSelector, and records which
 * button closed it. Callers construct it, call DisplayMessageDialog, which blocks until the window
 * closes, and only then read the response.
 */
using System;
using System.Windows;

using Intuit.Applications.ProSeries.Utils.MVVM.Abstract_Classes;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// Interaction logic for MessageDialog.xaml
    /// </summary>
    public partial class MessageDialog : MainWindowFrame
    {
        /// <summary>
        /// Keeps the enum's default value unless one of the button handlers ran before the window
        /// closed.
        /// </summary>
        private MessageResponseStatus _responseStatus;

        public ButtonSelector ButtonSelectorChoice { get; set; }
        public String TitleText { get; set; }
        public String Message { get; set; }

        public MessageDialog(ButtonSelector buttonSelectorChoice, string titleText, string messageContent)
        {
            InitializeComponent();

            ButtonSelectorChoice = buttonSelectorChoice;
            TitleText = titleText;
            UpdateView(messageContent);
            // Set last so the bindings on this window see ButtonSelectorChoice and TitleText
            // already filled, since these auto-properties raise no change notifications.
            DataContext = this;
        }

        public void DisplayMessageDialog()
        {
            ShowDialog();
        }

        /// <summary>
        /// Meaningful only after DisplayMessageDialog has returned; read earlier, it gives the
        /// default value.
        /// </summary>
        public MessageResponseStatus GetMessageResponseStatus()
        {
            return _responseStatus;
        }

        private void UpdateView(string messageContent)
        {
            // Message raises no change notification, so it has to be set before DataContext,
            // when the bindings read it.
            Message = messageContent;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseClose;
            Close();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseOK;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseCancel;
            Close();
        }

        private void ButtonContinue_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseContinue;
            Close();
        }
    }
}
