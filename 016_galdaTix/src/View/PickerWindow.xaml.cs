using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using galdaTix.ViewModel;

namespace galdaTix.View
{
    /// <summary>
    /// Takes Items of type KeyValuePair<string,string> and displays a drop down box / combo box with these values. The Value shown in the drop down boxs is pair.Value. The value getting returned from this is pair.Key.
    /// </summary>
    public partial class PickerWindow : Window
    {
        public ObservableCollection<KeyValuePair<string, string>> ItemSource { get; set; }

        public object SelectedValue { get; set; }

        /// <summary>
        /// The items are copied into ItemSource before InitializeComponent, so the XAML bindings
        /// find the collection already set. Later changes to the passed list do not show.
        /// </summary>
        public PickerWindow(List<KeyValuePair<string, string>> items)
        {
            ItemSource = new ObservableCollection<KeyValuePair<string, string>>(items);

            InitializeComponent();
        }
    }
}
