/*
 * Base class for non-generic view models. It supplies property-change notification, the shared
 * Title, Parent and ShowProgressAnimation properties, and a per-instance cache of named commands.
 * Setters raise PropertyChanged only when the value actually changes. In debug builds every name
 * passed to NotifyPropertyChanged is checked against the object's properties. Derived classes
 * build commands in property getters through GetCommand, which returns the same CommandRelay for a
 * given name on every later call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using galdaTix.Interface.ViewModel;
using TorneRex.Interface.ViewModel;
using CommandRelay = galdaTix.Interface.ViewModel.CommandRelay;
using TorneRex.Interface.Util;
using System.Windows.Input;
using System.Windows;

namespace galdaTix.ViewModel
{
    public abstract class BaseViewModel : IBaseViewModel, INotifyPropertyChanged, IProgressAnimationNotifier
    {
        /// <summary>
        /// Keyed by command name, holding one instance per name, so bindings that read a command
        /// property repeatedly get the same object.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, ICommand> _commands = new System.Collections.Generic.Dictionary<string, ICommand>();

        private string _title;
        public bool IsClosing { get; protected set; }
        private bool _showProgressAnimation;
        public bool ShowProgressAnimation
        {
            get
            {
                return _showProgressAnimation;
            }
            set
            {
                if (_showProgressAnimation != value)
                {
                    _showProgressAnimation = value;
                    this.NotifyPropertyChanged("ShowProgressAnimation");
                }
            }
        }
        
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    this.NotifyPropertyChanged("Title");
                }
            }
        }

        private object _parent;
        public object Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                if (_parent != value)
                {
                    _parent = value;
                    this.NotifyPropertyChanged("Parent");
                }
            }
        }

        /// <summary>
        /// Calls to this method are removed outside DEBUG builds. In debug, a name that matches no
        /// property of the runtime type triggers an assertion.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {

            Debug.Assert(TypeDescriptor.GetProperties(this)[propertyName] != null, string.Format("Invalid property name: {0}", propertyName));
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged Members

        /// <summary>
        /// The first call with a name fixes its delegates. Later calls ignore the execute and
        /// canExecute arguments, so a name must always stand for the same command.
        /// </summary>
        protected ICommand GetCommand(string name, Action<object> execute, Predicate<object> canExecute)
        {
            ICommand command;
            if (_commands.ContainsKey(name))
            {
                command = _commands[name];
            }
            else
            {
                command = new CommandRelay(execute, canExecute);
                _commands.Add(name, command);
            }
            return command;
        }
    }
}
