/*
 * List item wrapper that adds a bindable checked state to a model object and shows the model's
 * text.
 */
namespace TorneRex.ViewModel
{
    public class PickListItemViewModel<T> : BaseViewModel<T>
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            // The notification is raised on every set, even when the value is unchanged.
            set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        public override string ToString()
        {
            if (Model != null)
            {
                // Delegates to the model, so a Reason item displays its term.
                return Model.ToString();
            }
            return base.ToString();
        }
    }
}
