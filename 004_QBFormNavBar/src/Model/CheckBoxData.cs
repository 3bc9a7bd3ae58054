/*
 * Keeps a check box's checked state and, through the ControlData base, raises a PropertyChanged
 * notification for IsChecked only when the assigned value differs.
 */
using System.ComponentModel;

namespace QBFormNavBar.Model
{
    public class CheckBoxData : ControlData
    {
        private bool _isChecked;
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
    }
}
