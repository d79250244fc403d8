/*
 * An ICommand built from two delegates, so a view model can expose a method to WPF bindings
 * without writing a command class. Execute forwards the parameter to the action, and CanExecute
 * asks the predicate.
 */
using System;
using System.Windows.Input;

namespace TorneRex.Interface.ViewModel
{
    public class CommandRelay : ICommand
    {
        private readonly Action<object> _executeMethod;
        private readonly Predicate<object> _canExecuteMethod;

        public CommandRelay(Action<object> executeMethod, Predicate<object> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A null predicate means the command can always run.
            return _canExecuteMethod == null || _canExecuteMethod(parameter);
        }

        /// <summary>
        /// The command never raises this event itself. Handlers subscribe to WPF's
        /// CommandManager.RequerySuggested, so CanExecute is re-checked whenever WPF suggests a
        /// requery, such as after focus or input changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _executeMethod(parameter);
        }
    }
}
