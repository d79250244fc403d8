/*
 * Backs a dialog for entering one EKG finding record. It loads the pick list of findings when
 * constructed and lets the user choose the interpreting provider through an input dialog. The
 * result goes back to the opener through CloseCallback. Save passes the edited record and is
 * enabled only once a provider name and a finding are both set. Close passes null, so the opener
 * can tell a cancel from a save by the argument.
 */
using System;
using TorneRex.Interface.ViewModel;
using galdaTix.Model;
using System.Collections.ObjectModel;
using System.Windows.Input;
using galdaTix.Model.Repository;

namespace galdaTix.ViewModel
{
    public class EKGFindingViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private ObservableCollection<StringId> _items;

        #region Public Properties
        /// <summary>
        /// Set by the opener. While it is null, Save and Close do nothing.
        /// </summary>
        public Action<EKGFindingRecord> CloseCallback { get; set; }

        public ObservableCollection<EKGFinding> EKGFindingsList { get; private set; }

        public ObservableCollection<StringId> Providers { get; private set; }

        public EKGFindingRecord EKGFindings { get; set; }

        public ObservableCollection<StringId> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                this.NotifyPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Reads and writes through EKGFindings.InterpretedBy, so both the record and its
        /// InterpretedBy must be non-null when the property is read or written.
        /// </summary>
        public string InterpretedBy
        {
            get
            {
                return EKGFindings.InterpretedBy.Str;
            }
            set
            {
                EKGFindings.InterpretedBy.Str = value;
                this.NotifyPropertyChanged("InterpretedBy");
            }
        }
        #endregion
        public EKGFindingViewModel()
        {
            try
            {
                Items = new ObservableCollection<StringId>();
                //ekg findings names collection
                this.EKGFindingsList = new ObservableCollection<EKGFinding>();
                //add ekg finding names
                foreach (var ekgf in PickListItemRepository.GetEKGFindings())
                    this.EKGFindingsList.Add(ekgf);

                this.Providers = new ObservableCollection<StringId>();
                // A fresh record is created here. The public setter lets it be replaced before the
                // dialog is shown.
                EKGFindings = new EKGFindingRecord();
            }
            finally
            {
            }
        }

        #region Command Properties
        public ICommand GetProvidersCommand
        {
            get
            {
                return GetCommand(
                    "GetProvidersCommand", param =>
                    {
                        // Assigning the current name back raises the InterpretedBy notification
                        // before the lookup runs.
                        if (EKGFindings.InterpretedBy != null)
                            InterpretedBy = EKGFindings.InterpretedBy.Str;
 
                        StringId returnedStringId;
                        // Opens the provider lookup with the provider data handler and the command
                        // parameter, cast to string, as the search text. The chosen provider
                        // replaces the current one only when the lookup returns true.
                        if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider", GetInputViewEventHandlers.ProvidersDataHandler, 44, (string)param, out returnedStringId))
                        {
                            EKGFindings.InterpretedBy = returnedStringId;
                            InterpretedBy = EKGFindings.InterpretedBy.Str;
                        }
                    },
                    param => true);
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand(
                    "CloseCommand", param =>
                    {
                        if (CloseCallback != null)
                        {
                            // Null tells the opener the dialog closed without saving.
                            CloseCallback(null);
                        }
                    },
                    param => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand(
                    "SaveCommand", param =>
                    {
                        if (CloseCallback != null)
                        {
                            CloseCallback(EKGFindings);
                        }
                    },
                    param => (!string.IsNullOrEmpty(InterpretedBy) && EKGFindings.EKGFinding != null));
            }
        }
#endregion Command Properties
    }
}
