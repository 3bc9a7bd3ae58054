/*
 * Keeps a menu item's header text and its checked and checkable flags. Each setter raises
 * PropertyChanged through the ControlData base only when the new value differs from the stored
 * one. The flags are stored apart, so nothing here stops IsChecked being true while IsCheckable is
 * false.
 */
using System.ComponentModel;

namespace QBFormNavBar.Model
{
    public class MenuItemData : ControlData
    {
        private string _header;
        private bool _isChecked;
        private bool _isCheckable;

        public string Header
        {
            get => _header;
            set
            {
                // String != compares the text, so assigning equal text raises nothing, while a
                // change from null to an empty string does raise.
                if (_header != value)
                {
                    _header = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Header)));
                }
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
                }
            }
        }

        public bool IsCheckable
        {
            get => _isCheckable;
            set
            {
                if (_isCheckable != value)
                {
                    _isCheckable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsCheckable)));
                }
            }
        }
    }
}
