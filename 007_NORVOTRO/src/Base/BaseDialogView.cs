/*
 * Base WPF window that hands window closing and saving over to whatever view model is assigned
 * through Context. Setting Context sets DataContext and picks up the view model's close and save
 * command providers, if it has them. The Close and Save routed commands and the title-bar close
 * all consult those providers before they act. Close() detaches the Closing handler before closing
 * the window, so a close started by the provider's own command does not run that command a second
 * time. RemoveXCloseButton strips the system-menu style through Win32 so the title bar shows no
 * buttons.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Interop;
using NORVOTRO.Interface.View;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.View;

namespace NORVOTRO.Base
{
    public class BaseDialogView
        : Window, IDialogView
    {
        /// <summary>
        /// Set only in the Closing handler, just before the provider's close command runs; Close()
        /// then skips base.Close because the window is already closing.
        /// </summary>
        private bool _isClosing;

        #region Window style
        /// <summary>
        /// Win32 index for the window style, and the style bit that, when cleared, removes the
        /// system menu together with its title-bar close button.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        #endregion

        protected BaseDialogView()
        {
            //If a given window has views, make sure the X-button follows the close action (if there is one).
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, CloseCommandBinding_Executed, CloseCommandBinding_CanExecute));
            // Save is enabled when there is no save provider, otherwise the provider's command
            // decides; see the handlers below.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, SaveCommandBinding_Executed, SaveCommandBinding_CanExecute));
            // The title-bar X and every base.Close pass through this handler until Close()
            // detaches it.
            Closing += BaseDialogView_Closing;
        }

        private void BaseDialogView_Closing(object sender, CancelEventArgs e)
        {
            if (CloseCommandProvider != null
                && CloseCommandProvider.CloseCommand != null)
            {
                // With no provider or no command, closing goes ahead without any check; a command
                // that refuses leaves the window open.
                if (CloseCommandProvider.CloseCommand.CanExecute(null))
                {
                    _isClosing = true;
                    CloseCommandProvider.CloseCommand.Execute(null);
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        public object Context
        {
            set
            {
                DataContext = value;

                // A provider is replaced only when the new context implements it, so a context
                // without one leaves the previous provider in place.
                ICloseCommandProvider closeCommandProvider = value as ICloseCommandProvider;
                if (closeCommandProvider != null)
                {
                    CloseCommandProvider = closeCommandProvider;
                }

                ISaveCommandProvider saveCommandProvider = value as ISaveCommandProvider;
                if (saveCommandProvider != null)
                {
                    SaveCommandProvider = saveCommandProvider;
                }
            }
        }

        #region ICloseCommandProvider Members

        public ICloseCommandProvider CloseCommandProvider { get; set; }

        #endregion

        #region ISaveCommandProvider Members

        public ISaveCommandProvider SaveCommandProvider { get; set; }

        /// <summary>
        /// Defaults to false; when true, Close runs right after SaveCommand executes.
        /// </summary>
        private bool CloseOnSave { get; set; }  // TIU: Close the window after saving;

        #endregion

        #region IDialogView Members

        void IDialogView.Show()
        {
            base.Show();
        }

        /// <summary>
        /// Shows the dialog
        /// </summary>
        System.Nullable<bool> IDialogView.ShowDialog()
        {
            return base.ShowDialog();
        }

        /// <summary>
        /// Hides Window.Close, so it runs only when called through IDialogView or a variable typed
        /// as this class. Detaching first stops base.Close from re-entering the provider's close
        /// command.
        /// </summary>
        public new void Close()
        {
            Closing -= BaseDialogView_Closing;

            if (!_isClosing)
            {
                base.Close();
            }
        }

        #endregion

        private void SaveCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // SaveCommand must be non-null whenever a save provider is set; no check is made.
            e.CanExecute = SaveCommandProvider == null
                                   || SaveCommandProvider.SaveCommand.CanExecute(null);
        }

        private void SaveCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (SaveCommandProvider != null)
            {
                SaveCommandProvider.SaveCommand.Execute(null);
                if(CloseOnSave)
                    Close();
            }
        }

        private void CloseCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // As with save, CloseCommand must be non-null once a close provider is set.
            e.CanExecute = DialogCanClose();
        }

        private void CloseCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private bool DialogCanClose()
        {
            return CloseCommandProvider == null
                    || CloseCommandProvider.CloseCommand.CanExecute(null);
        }

        protected void RemoveXCloseButton()
        {
            // The handle exists only once the native window has been created, so call this after
            // that point.
            var hwnd = new WindowInteropHelper(this).Handle;
            // Reads the current style, clears the WS_SYSMENU bit and writes the style back,
            // leaving all other bits unchanged.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }
    }
}
