using System;
using ManagedCommon.Commands;

namespace Intuit.Applications.ProSeries.Utils.MVVM.Abstract_Classes
{
    /// <summary>
    /// A command that runs its delegate with the command parameter (the program's DelegateCommand).
    /// </summary>
    public class RelayCommand : DelegateCommand<object>
    {
        public RelayCommand(Action<object> execute) : base(execute)
        {
        }
    }
}
