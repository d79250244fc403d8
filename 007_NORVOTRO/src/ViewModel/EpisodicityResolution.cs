/*
 * Holds copies of a set of episodicity qualifiers so the user can pick one. The resolve command
 * looks up the chosen term among the copies and stores the match in ResolvedEpisodicity. A change
 * to IsSelected on any copy re-announces that property.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using NORVOTRO.Base;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel
{
    public class EpisodicityResolution : BaseViewModel
    {
        private QualifierRecord _resolvedEpisodicity;
        public QualifierRecord ResolvedEpisodicity
        {
            get
            {
                return _resolvedEpisodicity;
            } 

            set
            {
                _resolvedEpisodicity = value;
                NotifyPropertyChanged("ResolvedEpisodicity");
            }
        } 

        public ObservableCollection<QualifierRecord> EREpisodicities { get; set; }

        public EpisodicityResolution(ObservableCollection<QualifierRecord> epiList)
        {
            // The collection holds the results of DeepCopy rather than the caller's instances, and
            // the handlers below attach to those copies.
            EREpisodicities = new ObservableCollection<QualifierRecord>();

            foreach( var item in epiList)
            {
                QualifierRecord v = item.DeepCopy();
                EREpisodicities.Add(v);
            }

            // Handlers go only on the items present now; an item added to EREpisodicities later
            // gets no handler.
            foreach (var item in EREpisodicities)
                item.PropertyChanged += qvm_PropertyChanged;
        }

        private void qvm_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                // Re-raises ResolvedEpisodicity without changing it, so bindings re-read it
                // whenever a copy's selection flips.
                NotifyPropertyChanged("ResolvedEpisodicity");
            }
        }

        public System.Windows.Input.ICommand ResolveEpisodicityCommand
        {
            get
            {
                return GetCommand("ResolveEpisodicityCommand",
                    param =>
                    {
                        // A non-string parameter becomes null, and then no term matches.
                        var term = param as string;
                        ResolveChangedEpisodicity(term);
                    },
                    _ => true);
            }
        }

        private void ResolveChangedEpisodicity(string term)
        {
            // Takes the first copy whose Term matches; no match sets null. The setter already
            // notifies, so ResolvedEpisodicity is announced twice.
            ResolvedEpisodicity = EREpisodicities.FirstOrDefault(e => e.Term == term);
            NotifyPropertyChanged("EREpisodicities");
            NotifyPropertyChanged("ResolvedEpisodicity");
        }
    }
}
