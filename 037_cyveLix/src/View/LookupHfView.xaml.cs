/*
 * Code-behind that builds the health factor tree and passes its selection to the view model.
 */
using System.Windows;
using cyveLix.Model;
using cyveLix.ViewModel;

namespace cyveLix.View
{
    /// <summary>Health factor lookup (LookupHfViewModel): categories with their factors.</summary>
    public partial class LookupHfView
    {
        public LookupHfView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A selected node that is not a HealthFactorTypeRecord sets SelectedRecord to null;
        /// DataContext must be a LookupHfViewModel or the cast throws.
        /// </summary>
        private void HfTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ((LookupHfViewModel)DataContext).SelectedRecord = e.NewValue as HealthFactorTypeRecord;
        }
    }
}
