/*
 * Holds a bindable list of reason strings, which the constructor creates empty for the caller to
 * fill.
 */
using TorneRex.Interface.ViewModel;
using galdaTix.Model;
using System.Collections.ObjectModel;

namespace galdaTix.ViewModel
{
    class ReasonNotInitatedViewModel : BaseViewModel
    {
        public ObservableCollection<string> NotInitializedReasons
        {
            get;
            set;
        }

        public ReasonNotInitatedViewModel()
        {
            NotInitializedReasons = new ObservableCollection<string>();
        }
    }
}
