/*
 * Abstract base for view models. Title, Parent and ShowProgressAnimation raise PropertyChanged
 * only when the value actually changes. Static helpers show modal message and confirm dialogs and
 * wait for the user's answer. GetCommand caches one command per name, so repeated binding lookups
 * get the same instance.
 */
using NORVOTRO.Interface.ViewModel;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using NORVOTRO.Interface.Util;
using System.Windows;
using NORVOTRO.View;
using NORVOTRO.ViewModel;

namespace NORVOTRO.Base
{
    public abstract class BaseViewModel
        : IBaseViewModel
    {
        private string _title;
        private bool _showProgressAnimation;
        private object _parent;

        #region Uncategorized
        public bool ShowProgressAnimation
        {
            get { return _showProgressAnimation; }
            set
            {
                // The equality check keeps bindings from being notified when the same value is
                // assigned again.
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
                    NotifyPropertyChanged("Title");
                }
            }
        }

        public object Parent
        {
            get { return _parent; }
            set
            {
                // On object this is reference equality, so assigning a new boxed copy of the same
                // value still raises the event.
                if (_parent != value)
                {
                    _parent = value;
                    this.NotifyPropertyChanged("Parent");
                }
            }
        }

        /// <summary>
        /// Empty and compiled only in DEBUG builds.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The same for a property named by a lambda, e.g. NotifyPropertyChanged(() => Status).
        /// </summary>
        protected void NotifyPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            // The lambda body must be a member access such as () => Status; any other body, for
            // example a method call, makes this cast throw InvalidCastException.
            NotifyPropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);
        }
        #endregion

        protected static void ShowMessage(string text, string title)
        {
            // ShowDialog blocks until the message dialog closes.
            MessageViewModel vm = new MessageViewModel() { Message = text, Title = title };
            MessageView dlg = new MessageView() { Context = vm };
            dlg.ShowDialog();
        }

        #region Confirm Message | Yes | No
        /// <summary>
        /// Confirm the message.
        /// </summary>
        protected static bool ConfirmMessage(string title, string desc, string message, out string retComment, bool getComment)
        {
            var vm = new ConfirmDialogViewModel() { Title = title, ItemDesc = message, GetComment = getComment, Message = desc };
            var dlg = new ConfirmDialogView() { Context = vm };
            bool result = false;
            string comment = "";
            // The view model calls this with true or false; the dialog closes in both cases, so
            // ShowDialog returns. Only true captures the comment and sets the result, so a dialog
            // closed without a true answer yields false and an empty comment.
            vm.CloseCallback = cd =>
            {
                dlg.Close();
                if (cd)
                {
                    comment = vm.Comment;
                    result = true;
                }
            };
            dlg.ShowDialog();
            retComment = comment;
            return result;
        }
        #endregion

        /// <summary>
        /// Per-instance cache keyed by command name.
        /// </summary>
        readonly Dictionary<string, ICommand> _commands = new Dictionary<string, ICommand>();
        
        protected ICommand GetCommand(string name, Action<object> execute, Predicate<object> canExecute)
        {
            ICommand r;
            // When the name is already cached, the execute and canExecute passed now are ignored.
            // For example, GetCommand("Save", a, p) followed by GetCommand("Save", b, q) returns
            // the command that runs a.
            if (_commands.ContainsKey(name))
            {
                r = _commands[name];
            }
            else
            {
                r = new CommandRelay(execute, canExecute);
                _commands.Add(name, r);
            }
            return r;
        }
    }
}
