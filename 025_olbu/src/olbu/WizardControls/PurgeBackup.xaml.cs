/*
 * Lists the file sets in the view model's purge collection and lets the user delete the default
 * custom list, add custom folders, or open a custom-folder dialog. Each time the control becomes
 * visible, every set is reset to zero size and a calculating state. One thread-pool work item per
 * set then asks the backup manager for its file count and size and writes them back onto the set.
 * The instance most recently constructed is reachable through a static Instance property.
 */
#region namespaces
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using OnlineBackup;
using OnlineBackup.Data_Protect;
using OnlineBackup.Utilities;
#endregion

namespace olbu.WizardControls
{
    public partial class PurgeBackup : UserControl
    {

        #region Singleton Instance
        /// <summary>
        /// Assigned in the constructor, so it holds the last-built control and stays null until one
        /// exists; the lock guards only the read.
        /// </summary>
        private static PurgeBackup _instance;
        public static PurgeBackup Instance
        {
            get
            {
                lock (typeof(PurgeBackup))
                {
                    return _instance;
                }
            }
        }
        #endregion Singleton Instance

        

        public PurgeBackup()
        {
            InitializeComponent();
            _instance = this;
        }
        
        private void btnAdd_OnClick(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Deletes the list named by the default custom data's Name, not a list the user selected.
        /// </summary>
        private void btnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // call a function to delete the fileset named as defaultMyCustomData.Name
            OLBUViewModel.Instance.DeleteFileList(OLBUViewModel.defaultMyCustomData.Name);
        }

        private void CreateACustomList(object sender, MouseButtonEventArgs e)
        {
            OLBUViewModel.Instance.AddCustomFolders();
        }

        private void GetHelp_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnlineBackup.Utilities.OmnitureTracking.track(OnlineBackup.Utilities.OmnitureTracking.AccessPoint.HelpSelectOtherFolders);

            OnlineBackup.OLBUMainWindow.showGetHelpPopUp();
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            LoadCustomFolder();

        }

        /// <summary>
        /// Dims this control to half opacity while the modal dialog is open; ShowDialog blocks
        /// until it closes, then full opacity returns.
        /// </summary>
        public void LoadCustomFolder()
        {

            CustomFolder ccd = new CustomFolder();
            this.Opacity = 0.5;
            // Centers the dialog on this control's size, offset from the main window's corner. For
            // example, a 600-wide control and a 400-wide dialog give Left = window Left + 100.
            ccd.Top = OlbuMainWindow.GetInstance().Top + ((this.Height - ccd.Height) / 2);
            ccd.Left = OlbuMainWindow.GetInstance().Left + ((this.Width - ccd.Width) / 2);
            ccd.ShowDialog();
            this.Opacity = 1;

        }

        private void UserControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {

            if (this.Visibility == Visibility.Visible)
            {
               
                // The reset finishes for all sets before any work is queued, so every set shows as
                // calculating before the first result can arrive.
                foreach (FileSetDefinition fileSet in OLBUViewModel.Instance.PurgeFileSetDefinitionCollection)
                {
                        fileSet.FileSetMB = "0";
                        fileSet.Calculating = true;
                   
                }
                foreach (FileSetDefinition fileSet in OLBUViewModel.Instance.PurgeFileSetDefinitionCollection)
                {
                        // Each work item runs on a pool thread and sets the file set's properties
                        // from there.
                        OlbuMainWindow.ThreadPoolHelper.QueueUserWorkItem<FileSetDefinition>(fileSet, (data) =>
                        {
                            int count = 0;
                            ulong size = 0;

                            FileSetDefinition fileSet2 = data;
                            try
                            {
                                OnlineBackupManager manager = null;
                                manager = OnlineBackupManager.GetInstance();
                                manager.GetBackupFileSetStats(fileSet2.FileSetName, out count, out size, true);

                                // Calculating is cleared only after the stats call returns. If the
                                // call throws, the error is logged and the set keeps Calculating
                                // true with FileSetMB at "0".
                                fileSet2.Calculating = false;

                                fileSet2.FileSetQtyString = count.ToString();
                                fileSet2.FileSetQty = count;
                                // The manager reports size as ulong; it is cast to long to fit
                                // FileSetSize.
                                fileSet2.FileSetSize = (long)size;
                            }
                            catch (Exception exc)
                            {
                                Logger.WriteToLog("Error calculating size for selection change: {0}", fileSet.FileSetName, exc);
                            }

                        });
                }
            }
        }
    }
}
