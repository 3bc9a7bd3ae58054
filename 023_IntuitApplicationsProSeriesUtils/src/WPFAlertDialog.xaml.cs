using System;
using System.Collections;
using System.Collections.Specialized;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// The WPF form of the host's alert box: one button for each entry of the button list (key: the value the button
    /// answers, value: its text), an optional check box and a Help button for a help ID. Closed otherwise, it answers 0.
    /// </summary>
    public partial class WPFAlertDialog : MainWindowFrame
    {
        /// <summary>The alert box style flag that keeps the dialog above all other windows.</summary>
        private const uint MB_TOPMOST = 0x00040000;

        private readonly string _HelpID;
        private readonly bool _OkToBeep;
        private readonly bool? _CheckBox;
        private uint _ButtonResponse;

        public event Action<string> LaunchHelpCenter;

        public WPFAlertDialog(OrderedDictionary buttonPairList, string strText, string strTitle, IntPtr icon, Justify justify,
            JustifyTo justifyTo, string helpID, uint style, bool okToBeep, IntPtr parent, string strCheckBoxText, bool? checkBox)
        {
            InitializeComponent();
            ParentHwnd = parent;
            Title = strTitle;
            MessageTextBlock.Text = strText;
            Topmost = (style & MB_TOPMOST) != 0;
            _HelpID = helpID;
            _OkToBeep = okToBeep;
            _CheckBox = checkBox;

            if (icon != IntPtr.Zero)
            {
                IconImage.Source = Imaging.CreateBitmapSourceFromHIcon(icon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            if (string.IsNullOrEmpty(strCheckBoxText))
            {
                AlertCheckBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                AlertCheckBox.Content = strCheckBoxText;
                AlertCheckBox.IsChecked = checkBox;
            }
            if (string.IsNullOrEmpty(helpID))
            {
                HelpButton.Visibility = Visibility.Collapsed;
            }

            foreach (DictionaryEntry buttonPair in buttonPairList)
            {
                Button button = new Button { Content = buttonPair.Value, Tag = Convert.ToUInt32(buttonPair.Key), MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
                button.Click += AlertButton_Click;
                ButtonPanel.Children.Add(button);
            }
            ButtonPanel.HorizontalAlignment = justify == Justify.Left ? HorizontalAlignment.Left
                                            : justify == Justify.Center ? HorizontalAlignment.Center : HorizontalAlignment.Right;
            if (justifyTo == JustifyTo.Text)
            {
                Grid.SetColumn(ButtonPanel, 1);
            }
            else
            {
                Grid.SetColumnSpan(ButtonPanel, 2);
            }
        }

        public void DisplayWPFAlertDialog()
        {
            if (_OkToBeep)
            {
                SystemSounds.Beep.Play();
            }
            ShowDialog();
        }

        /// <summary>
        /// The value of the button chosen; checkBox is the check box's state, or the one given when there is none.
        /// </summary>
        public uint GetButtonResponse(out bool? checkBox)
        {
            checkBox = AlertCheckBox.Visibility == Visibility.Visible ? AlertCheckBox.IsChecked : _CheckBox;
            return _ButtonResponse;
        }

        private void AlertButton_Click(object sender, RoutedEventArgs e)
        {
            _ButtonResponse = (uint)((Button)sender).Tag;
            Close();
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            LaunchHelpCenter?.Invoke(_HelpID);
        }
    }
}
