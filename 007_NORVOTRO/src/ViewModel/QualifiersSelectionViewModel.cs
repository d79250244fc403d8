/*
 * View model for a window that lists qualifier records through a filterable view and hands them to
 * CloseCallback. Setting QualifierRecords builds a new view source and turns search on for lists
 * over 30 records. Setting SearchFilter attaches the text filter and refreshes that view, so
 * QualifierRecords must be set first. Save passes back the list, and close passes null.
 */
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Data;

namespace NORVOTRO.ViewModel
{
    public class QualifiersSelectionViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Closing callback that will be invoked prior to closing window
        /// </summary>
        public Action<List<QualifierRecord>> CloseCallback { get; set; }

        public CollectionViewSource FilteredQualifierRecords { get; set; }
        
        private List<QualifierRecord> _qualifierRecords;
        public List<QualifierRecord> QualifierRecords
        {
            get
            {
                return _qualifierRecords;
            }
            set
            {
                _qualifierRecords = value;
                // Any filter handler attached to an earlier source is not carried over; the next
                // non-empty SearchFilter attaches it to this one.
                FilteredQualifierRecords =  new CollectionViewSource() { Source = _qualifierRecords };
                // Reads Count, so value must not be null; 31 records enable search, 30 do not.
                EnableSearch = _qualifierRecords.Count > 30;
            }
        }
        
        private string _searchFilter;
        public string SearchFilter
        {
            get
            {
                return _searchFilter;
            }
            set
            {
                _searchFilter = value;
                // Once attached, the handler stays; an empty filter makes Contains match every
                // term, so all records show again.
                if (!string.IsNullOrEmpty(SearchFilter))
                {
                    AddFilter();
                }
                FilteredQualifierRecords.View.Refresh();
            }
        }
        
        private bool _enableSearch;
        public bool EnableSearch
        {
            get
            {
                return _enableSearch;
            }
            set
            {
                _enableSearch = value;
                NotifyPropertyChanged("EnableSearch");
            }
        }
        
        private void AddFilter()
        {
            // Removing before adding keeps at most one subscription, however often a filter is
            // typed.
            FilteredQualifierRecords.Filter -= new FilterEventHandler(Filter);
            FilteredQualifierRecords.Filter += new FilterEventHandler(Filter);
        }
        
        private void Filter(object sender, FilterEventArgs e)
        {
            QualifierRecord record = e.Item as QualifierRecord;
            if (record == null)
            {
                e.Accepted = false;
                return;
            }
            // Accepted starts true, so records with a null Term always pass; matching is a
            // case-sensitive substring test, so "ab" rejects "Abc".
            if(record.Term != null && !record.Term.Contains(SearchFilter))
                e.Accepted = false;
        }

        #region Close Command

        /// <summary>
        /// Flag to let the md window know when closing initiated
        /// </summary>
        public bool IsClosing { get; private set; }

        /// <summary>
        /// Cancel command
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", (parameter) =>
                {
                    // Set before the callback so the window can tell this close came from the
                    // command.
                    IsClosing = true;
                    if (CloseCallback != null)
                        CloseCallback(null);
                },
                (parameter) =>
                {
                    return true;
                });
            }
        }
        #endregion

        #region Save Command
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", (parameter) =>
                {
                    // Passes the full list, including records the filter hides.
                    if (CloseCallback != null)
                        CloseCallback(QualifierRecords);
                },
                (parameter) =>
                {
                    return true;
                });
            }

        }
        #endregion

    }

}
