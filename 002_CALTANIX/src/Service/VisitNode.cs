/*
 * A bindable tree node: each instance starts with empty Children and Parent collections, and only
 * IsChecked raises PropertyChanged, so a bound view follows check changes but not later edits to
 * Text, Highlight or the visit and referral fields.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CALTANIX.Service
{
    /// <summary>
    /// One row of the visit and referral trees of PickVisits: a date, a visit or a referral.
    /// IsChecked marks the rows the user picked.
    /// </summary>
    public class VisitNode : INotifyPropertyChanged
    {
        private bool _isChecked;

        public VisitNode()
        {
            Children = new ObservableCollection<VisitNode>();
            // Parent is a collection rather than a single reference, and it starts empty.
            Parent = new ObservableCollection<VisitNode>();
        }

        public ObservableCollection<VisitNode> Children { get; set; }
        public ObservableCollection<VisitNode> Parent { get; set; }
        public string Text { get; set; }
        public bool Highlight { get; set; }
        public string VisitString { get; set; }
        public string VisitDescriptor { get; set; }
        public int VisitId { get; set; }
        public string ReferralIen { get; set; }
        public string ReferenceNumber { get; set; }
        public bool RefHasEmail { get; set; }
        public bool RefHasFaxNumber { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                // Raised on every set, even when the value is unchanged.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
