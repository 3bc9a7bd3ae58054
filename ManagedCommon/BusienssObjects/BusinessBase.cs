using System.ComponentModel;

namespace ManagedCommon.BusienssObjects
{
    /// <summary>
    /// Base of the models and view models: raises PropertyChanged for the properties a setter names.
    /// </summary>
    public class BusinessBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(params string[] propertyNames)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
                return;
            foreach (string name in propertyNames)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
