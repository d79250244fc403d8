/*
 * View model for a dialog that takes a line of provider text and reports the result through
 * CloseCallback. SaveCommand passes the text, while CloseCommand passes null and sets IsClosing.
 */
using System;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel
{
    public class AddProviderTextViewModel : BaseViewModel, ICloseCommandProvider,
        ISaveCommandProvider
    {
        public double Left { get; set; }
        public double Top { get; set; }

        public string ProviderText
        {
            get { return _providerText; }
            set
            {
                // Trimming on set means "  abc  " is stored as "abc", and input made only of
                // whitespace becomes empty.
                _providerText = value.Trim();
                NotifyPropertyChanged("ProviderText");
            }
        }

        private string _providerText = "";

        public Action<string> CloseCallback { get; set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        IsClosing = true;
                        if (CloseCallback != null)
                            // ReSharper disable once RedundantCast
                            CloseCallback((string) null);
                    },
                    // ReSharper disable once ConvertClosureToMethodGroup
                    _ => true);
            }
        }

        public bool IsClosing { get; private set; }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                    parameter =>
                    {
                        if (CloseCallback != null)
                            CloseCallback(ProviderText);
                    },
                    // ReSharper disable once ConvertClosureToMethodGroup
                    parameter => ProviderText.Length > 0);
            }
        }
    }
}
