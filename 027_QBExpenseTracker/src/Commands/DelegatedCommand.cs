using System;
using System.Windows.Input;

namespace QBExpenseTracker.Commands
{
    /// <summary>
    /// A command that runs an action, when its can-execute check (if any) allows it.
    /// </summary>
    public class DelegatedCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegatedCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegatedCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        /// <summary>Runs the action only when CanExecute allows it.</summary>
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }
    }
}
