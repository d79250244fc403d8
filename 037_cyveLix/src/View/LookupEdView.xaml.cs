using System.Windows;
using cyveLix.Model;
using cyveLix.ViewModel;

namespace cyveLix.View
{
    /// <summary>
    /// Education topic lookup (LookupEdViewModel): by category, by name, or a new topic for a
    /// disease (SNOMED) or a procedure (CPT).
    /// </summary>
    public partial class LookupEdView
    {
        public LookupEdView()
        {
            InitializeComponent();
        }

        private void EdTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var topic = e.NewValue as EducationTypeRecord;
            if (topic != null) ((LookupEdViewModel)DataContext).SelectedEdTopic = topic;
        }
    }
}
