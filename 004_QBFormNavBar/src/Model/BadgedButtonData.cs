/*
 * Button data carrying a number shown on a badge, which starts at 0.
 */
using ManagedCommon.Enum;
using System.ComponentModel;

namespace QBFormNavBar.Model
{
    public class BadgedButtonData : ButtonData
    {
        private int _numberOnBadge = 0;

        public BadgedButtonData() : base()
        {
        }

        public int NumberOnBadge
        {
            get { return this._numberOnBadge; }
            set
            {
                // Setting the same number again raises no PropertyChanged, so bound badges refresh
                // only on real changes.
                if (this._numberOnBadge != value)
                {
                    this._numberOnBadge = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NumberOnBadge"));
                }
            }
        }
    }
}
