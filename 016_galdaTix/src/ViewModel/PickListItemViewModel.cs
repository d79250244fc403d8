/*
 * Wraps a model for display in a pick list, with an IsSelected flag that raises a notification on
 * every set.
 */
using galdaTix.Interface;
namespace galdaTix.ViewModel
{
    public class PickListItemViewModel<T> :BaseViewModel<T>
    {

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }

        #region Override Methods
        /// <summary>
        /// Lists show the model's own text. Without a model, the default type name is shown.
        /// </summary>
        public override string ToString()
        {
            if (Model != null)
                return Model.ToString();
            else
                return base.ToString();
        }
        #endregion
    }
}
