/*
 * View model for a dialog that edits plain template text. Save passes TemplateText to
 * CloseCallback and Close passes null, so a null result means the dialog was cancelled. A saved
 * text can still be empty or null if nothing was entered.
 */
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel
{
    public class SimpleTemplateViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public Action<string> CloseCallback { get; set; }

        private string _templateText;

        public string TemplateText
        {
            get { return _templateText; }
            set
            {
                _templateText = value;
                // Raises the change notification so bound controls pick up text assigned from
                // code.
                NotifyPropertyChanged("TemplateText");
            }
        }

        /// <summary>
        /// Set only by CloseCommand; Save leaves it false.
        /// </summary>
        public bool IsClosing { get; private set; }
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                                 o =>
                                 {
                                     IsClosing = true;
                                     if (CloseCallback != null)
                                         CloseCallback(null);
                                 },
                                 o => true);
            }
        }

        #region ISaveCommandProvider Members

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                                 o =>
                                 {
                                     if (CloseCallback != null)
                                         CloseCallback(TemplateText);
                                 },
                                 o => true);
            }
        }

        #endregion
    }

}
