using System.Linq;
using System.Windows;
using OnlineBackup;

namespace olbu
{
    /// <summary>The dialog in which the user picks the folders of the custom file set (opened by the purge page).</summary>
    public partial class CustomFolder : Window
    {
        public CustomFolder()
        {
            InitializeComponent();
            // The list starts with the set's folders so far; OK makes the list the set's folders.
            foreach (string path in OLBUViewModel.defaultMyCustomData.Paths ?? new string[0])
            {
                FolderListBox.Items.Add(path);
            }
        }

        private void btnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FolderListBox.Items.Add(dialog.SelectedPath);
                }
            }
        }

        private void btnOK_OnClick(object sender, RoutedEventArgs e)
        {
            OLBUViewModel.defaultMyCustomData.Paths = FolderListBox.Items.Cast<string>().ToArray();
            DialogResult = true;
        }
    }
}
