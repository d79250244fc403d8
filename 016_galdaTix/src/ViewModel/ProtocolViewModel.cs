/*
 * Drives the dialog for choosing a protocol, with Protocols holding the names the view can show.
 * Closing passes null to CloseCallback and saving passes the current Protocol, so a null result
 * tells the caller the dialog was dismissed.
 */
using System;
using System.Windows.Input;
using TorneRex.Interface.ViewModel;
using System.Collections.ObjectModel;
using galdaTix.Model;

namespace galdaTix.ViewModel
{
    public class ProtocolViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
	{
        public Action<ProtocolRecord> CloseCallback { get; set; }
        public ProtocolRecord Protocol { get; set; }
        public ObservableCollection<string> Protocols { get; private set; }

        public ProtocolViewModel()
        {
            Protocols = new ObservableCollection<string>();
        }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", 
                    _ =>
                        {
                            if (CloseCallback != null) CloseCallback(null);
                        },
                    _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Save is enabled only when a protocol is set and its ProtocolStandingOrders text
                // is non-empty.
                return GetCommand("SaveCommand",
                    _ =>
                        {
                            if (CloseCallback != null) CloseCallback(Protocol);
                        },
                    _ => Protocol != null && 
                        !string.IsNullOrEmpty(Protocol.ProtocolStandingOrders));
            }
        }
	}
}
