/*
 * Wraps an execute delegate and an optional can-execute predicate as a WPF command, so a view
 * model can bind controls to lambdas; BaseViewModel.GetCommand creates and caches these.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace galdaTix.Interface.ViewModel
{
    /// <summary>
    /// Implements the ICommand to allow for a command to be created in the ViewModel
    /// </summary>
    public class CommandRelay : ICommand
    {
        private readonly Action<object> _executeMethod;
        private readonly Predicate<object> _canExecuteMethod;

        public CommandRelay(Action<object> executeMethod, Predicate<object> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A null predicate means the command can always run.
            if (_canExecuteMethod != null)
                return _canExecuteMethod(parameter);

            return true;
        }

        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested, so WPF re-queries CanExecute
        /// on its own input and focus changes and the relay never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The delegate is called without a null check, so a non-null execute method is
            // required at construction.
            _executeMethod(parameter);
        }
    }
}
