/*
 * Shows a modal error window holding a plain message, a subject line plus a message, or a sequence
 * of text runs in which some runs are clickable links. Each constructor runs the shared setup,
 * fills the text blocks and then blocks in ShowDialog until the OK button closes the window, so
 * creating an instance is the whole display call.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Documents;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// Interaction logic for ErrorMessageDialog.xaml
    /// </summary>
    public partial class ErrorMessageDialog : System.Windows.Window
    { 
        /// <summary>
        /// Loads the XAML before any named element is touched; a zero handle, which is the default
        /// for every constructor's parent parameter, leaves the window without an owner.
        /// </summary>
        private void InitializeErrorMessageDialog(IntPtr parent)
        {
            InitializeComponent();

            if (parent != IntPtr.Zero)
            {
                //Display modal
                WindowInteropHelper objWindowInteropHelper = new WindowInteropHelper(this);
                objWindowInteropHelper.Owner = parent;
            }
        }

        public ErrorMessageDialog(string errorMessage, IntPtr parent = new IntPtr())
        {
            InitializeErrorMessageDialog(parent);
            GenerateErrorMessage(errorMessage);
            this.ShowDialog();
        }

        public ErrorMessageDialog(string errorTitleMessage, string errorMessage, IntPtr parent = new IntPtr())
        {
            InitializeErrorMessageDialog(parent);
            GenerateTitleErrorMessage(errorTitleMessage);
            GenerateErrorMessage(errorMessage);
            this.ShowDialog();
        }

        public ErrorMessageDialog(List<HyperlinkedText> errorMessageParts, IntPtr parent = new IntPtr())
        {
            InitializeErrorMessageDialog(parent);
            GenerateErrorMessageWithHyperlinks(errorMessageParts);
            this.ShowDialog();
        }

        /// <summary>
        /// Appends each part in list order to the one text block, so the plain runs and the links
        /// read as a single message; a part with a null Link becomes plain text, and otherwise Link
        /// must be an absolute URI string or the Uri constructor throws.
        /// </summary>
        private void GenerateErrorMessageWithHyperlinks(List<HyperlinkedText> errorMessageParts)
        {
            foreach (var errorMessagePart in errorMessageParts)
            {
                if (errorMessagePart.Link != null)
                {
                    var hyperlink = new Hyperlink
                    {
                        NavigateUri = new Uri(errorMessagePart.Link),
                    };
                    hyperlink.Inlines.Add(errorMessagePart.Text);
                    hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                    ErrorMessageTextBlock.Inlines.Add(hyperlink);
                }
                else
                {
                    ErrorMessageTextBlock.Inlines.Add(errorMessagePart.Text);
                }

            }
        }

        /// <summary>
        /// Hands the link's address to Process.Start so it opens outside the dialog; a missing or
        /// blank address is ignored.
        /// </summary>
        private static void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e != null && e.Uri != null && !string.IsNullOrWhiteSpace(e.Uri.ToString()))
                Process.Start(e.Uri.ToString());
        }

        private void GenerateTitleErrorMessage(string errorTitleMessage)
        {
            this.ErrorMessageSubjectTB.Text = errorTitleMessage;
        }

        private void GenerateErrorMessage(string errorMessage)
        {
            this.ErrorMessageTextBlock.Text = errorMessage;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
