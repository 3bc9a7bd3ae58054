/*
 * Lets the user pick the time of the next scheduled backup with a Windows Forms time picker hosted
 * inside this WPF control. When the control becomes visible, it creates the picker if needed and
 * fills it with the next backup time. That time comes from the scheduler first, then from
 * persisted settings, and otherwise defaults to two hours from now. When the control is hidden,
 * the picked value is sent to the scheduler and saved to the persisted settings on disk.
 */
#region namespaces
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using OnlineBackup;
using System.Diagnostics;
using System.Windows.Forms.Integration;
using System.Globalization;
#endregion

namespace olbu.WizardControls
{
    public partial class BackUpDateTimeSetUp : UserControl
    {
        /// <summary>
        /// Static, so the picker is built the first time any instance becomes visible, and every
        /// later showing reuses it.
        /// </summary>
        static System.Windows.Forms.DateTimePicker timePicker;

        public BackUpDateTimeSetUp()
        {
            InitializeComponent();
        }


        private void InitTimePicker()
        {
            System.Windows.Forms.Integration.WindowsFormsHost host = new System.Windows.Forms.Integration.WindowsFormsHost();

            timePicker = new System.Windows.Forms.DateTimePicker();
            timePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            // The custom format uses the current culture's short time pattern, so only the time is
            // shown; ShowUpDown swaps the calendar drop-down for spin buttons.
            timePicker.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            timePicker.ShowUpDown = true;
            timePicker.Width = 70;
            timePicker.Height = 40;

            // A Windows Forms control cannot sit in a WPF panel directly, so it is wrapped in a
            // WindowsFormsHost before being added to grid1.
            host.Child = timePicker;

            grid1.Children.Add(host);
    
        }

        private void GetHelp_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnlineBackup.Utilities.OmnitureTracking.track(OnlineBackup.Utilities.OmnitureTracking.AccessPoint.HelpSelectOtherFolders);

            OnlineBackup.OLBUMainWindow.showGetHelpPopUp();
        }

        /// <summary>
        /// Visibility drives both directions of the data flow: showing reads the schedule into the
        /// picker, and hiding writes the picker back out.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {

            if (this.Visibility == Visibility.Visible)
            {
                if (timePicker == null)
                {
                    InitTimePicker();
                }

                FinishText2TextBlock.Text = String.Format(OlbuMainWindow.GetInstance().GetStringResource("FinishText2"), OnlineBackup.OLBUMainWindow.ApplicationDisplayName);
                
                DateTime backupTime = DateTime.MinValue;
                // If the scheduler reports no next backup, the persisted time is used. If that is
                // still MinValue, the default applies: opened at 21:30, the picker shows 23:30.
                if(!OnlineBackup.Biz_Logic.IDPSchedulerConfiguration.Instance.GetNextScheduledBackup(out backupTime))
                {
                    backupTime = OLBUPersistedSettings.GetInstance().NextBackupTime;
                }
                if (backupTime == DateTime.MinValue)
                {
                    //default to 2 hours from now
                    backupTime = DateTime.Now + TimeSpan.FromHours(2);
                }
                timePicker.Value = backupTime;
            }
            else
            {
                // Runs on every hide, even when the user changed nothing. The scheduler and the
                // persisted settings both receive the same picker value, and WriteDataToDisk makes
                // the saved copy last beyond this session.
                OnlineBackup.Biz_Logic.IDPSchedulerConfiguration.Instance.ScheduleNextBackup(timePicker.Value);
                
                OnlineBackup.OLBUPersistedSettings persistedSettings = OnlineBackup.OLBUPersistedSettings.GetInstance();
                persistedSettings.NextBackupTime = timePicker.Value;
                persistedSettings.WriteDataToDisk();
            }
        }

        private void GoToBackuphelpLink_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://support.example/support/articles/SLN54405");
        }

        
    }
}
