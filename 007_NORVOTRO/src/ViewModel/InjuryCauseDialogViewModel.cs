/*
 * Drives a dialog that looks up injury causes for a problem, searching on a hint text as either an
 * ICD or a Lexicon search. Picking a row writes its mapped ICD code and SNOMED description into
 * the owning ProblemViewModel at once. Save reports the picked row and Close reports null, both to
 * InjuryCauseDialogCallback. The retrieve command wraps the repository call and shows any
 * exception's message instead of letting it propagate.
 */
using System;
using System.Collections.Generic;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;

namespace NORVOTRO.ViewModel
{
    public class InjuryCauseDialogViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private readonly ProblemViewModel _pvm;
        /// <summary>
        /// Returns a new NewEncounter on each read; this class uses it only for ResolvedVisitDate
        /// in the search.
        /// </summary>
        private NewEncounter  Encounter
        {
            get
            {
                return new NewEncounter();
            }
        }

        private ItemRecord _selectedIDAndDescription;
        public ItemRecord SelectedIDAndDescription
        {
            get { return _selectedIDAndDescription; }
            set
            {
                // Null is ignored, so the last chosen row, and the values already written to the
                // ProblemViewModel, stay in place.
                if (value != null)
                {
                    _selectedIDAndDescription = value;
                    // The owning problem is updated as soon as a row is chosen, before Save;
                    // closing the dialog afterwards does not undo this.
                    _pvm.ResolvedInjuryID = value.MappedICD;
                    _pvm.ResolvedInjuryDescription = value.SNOMEDDesc;
                    NotifyPropertyChanged("SelectedIDAndDescription");
                }
            }
        }

        public string DialogInjuryHint { get; set; }

        private bool _isLexicon = false;

        /// <summary>
        /// IsLexicon and IsICD are kept opposite: writing either one sets the other to its
        /// negation. They start in ICD mode, and neither raises a change notification.
        /// </summary>
        public bool IsLexicon
        {
            get { return _isLexicon; }
            set { 
                _isICD = !value;
                _isLexicon = value; }
        }

        private bool _isICD = true;

        public bool IsICD
        {
            get { return _isICD; }
            set { _isLexicon = !value;
            _isICD = value; }
        }

        public Action<ItemRecord> InjuryCauseDialogCallback { get; set; }

        private List<ItemRecord> _injuryCauseList = new List<ItemRecord>();

        public List<ItemRecord> InjuryCauseList
        {
            get { return _injuryCauseList; }
            set
            {
                _injuryCauseList = value;
                NotifyPropertyChanged("InjuryCauseList");
            }
        }
 
        /// <summary>
        /// The hint is stored as DialogInjuryHint, which is the first argument of every retrieval.
        /// </summary>
        public InjuryCauseDialogViewModel(ProblemViewModel pvm, string injuryCauseHint)
        {
            _pvm = pvm;
            DialogInjuryHint = injuryCauseHint;
         }

        public System.Windows.Input.ICommand RetrieveInjuryCausesCommand
        {
            get
            {
                return GetCommand("RetrieveInjuryCausesCommand",
                    _ =>
                    {
                        try
                        {
                            RetrieveInjuryCauses();
                        }
                        catch (Exception ex)
                        {
                            ShowMessage(ex.Message, "Injury causes retrieval Error"); 
                        }
                    },
                    _ => true);
            }
        }

        public void RetrieveInjuryCauses()
        {
            // hint is 1 for a Lexicon search and 0 for an ICD search; 2 and 0 are passed as they stand.
            var hint = IsLexicon ? 1 : 0;
            // Gender comes from IsFemale, so any problem that is not female is sent as M.
            var gender = _pvm.IsFemale ? "F" : "M";

            // The result replaces InjuryCauseList whole and raises one notification. An exception
            // thrown here reaches the command, which shows its message.
            InjuryCauseList = ProblemRepos.RetrieveInjuryCauses(DialogInjuryHint, hint, Encounter.ResolvedVisitDate, gender, 2, 0);
        }
 
        #region ICloseCommandProvider

        public bool IsClosing { get; private set; }
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        IsClosing = true;
                        if (InjuryCauseDialogCallback != null)
                            InjuryCauseDialogCallback(null);
                    },
                    _ => true);
            }
        }

        #endregion ICloseCommandProvider

        #region ISaveCommandProvider

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        if (InjuryCauseDialogCallback != null)
                        {
                            // Save is always enabled, so the callback receives null when no row
                            // was picked.
                            InjuryCauseDialogCallback(SelectedIDAndDescription);
                        }
                    },
                    _ => true);
            }
        }

        #endregion ISaveCommandProvider
    }
}
