/*
 * Control data for a toggle with a checked state that starts false. Changing IsChecked raises
 * PropertyChanged for IsChecked, while setting the same value raises nothing.
 */
using ManagedCommon.Enum;
using System.ComponentModel;

namespace QBFormNavBar.Model
{
    public class ToggleButtonData :  ControlData
    {
        private bool _isChecked = false;

        public ToggleButtonData() : base()
        {
        }

        public bool IsChecked
        {
            get { return this._isChecked; }
            set
            {
                if (this._isChecked != value)
                {
                    this._isChecked = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }
    }
}
