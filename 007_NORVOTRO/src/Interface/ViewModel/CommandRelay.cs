/*
 * ICommand that forwards Execute and CanExecute to delegates given at construction; a null
 * canExecute means the command is always enabled. CanExecuteChanged subscribes to
 * CommandManager.RequerySuggested, so WPF re-queries the command after its own input events and
 * the command never raises the event itself.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace NORVOTRO.Interface.ViewModel
{
    public class CommandRelay : ICommand
    {
        readonly Action<object> _executeMethod;
        readonly Predicate<object> _canExecuteMethod;

        public CommandRelay(Action<object> executeMethod, Predicate<object> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecuteMethod == null || _canExecuteMethod(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The execute delegate must be non-null; it is called here without a check.
            _executeMethod(parameter);
        }
    }
}
