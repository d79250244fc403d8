/*
 * Runs a dialog for choosing a patient education topic. Education type records are loaded lazily
 * from SuperBillRepository, their names are reformatted, and they are shown through a filtered
 * collection view that matches SearchValue regardless of case. Four mode flags (category list,
 * name lookup, disease topic entry, procedure topic entry) decide when Save is enabled and which
 * repository call Save makes. The CPT and SNOMED lookup commands fill CPT or Illness and write
 * into SelectedEdTopic. Save hands SelectedEdTopic to CloseCallback, and Close hands it null. The
 * last instance constructed is kept in a static field and returned by Get().
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using System.Linq;
using cyveLix.Util;
using BEHSNMDSvc;
using FENLEVEL.VC.Common;
using cyveLix.View;
using NORVOTRO.Util;

namespace cyveLix.ViewModel
{
    public class LookupEdViewModel : BaseViewModel, ICloseCommandProvider
    {
        /// <summary>
        /// Holds the most recently constructed instance; each constructor call overwrites it.
        /// </summary>
        private static LookupEdViewModel _instance;
        private ICollectionView _dataGridCollection;
        /// <summary>
        /// Setting SearchValue here calls FilterCollection, which does nothing because the view
        /// does not exist yet. Reading EdTopics to build the view triggers its lazy repository
        /// load, and the filter is attached only after that.
        /// </summary>
        public LookupEdViewModel(string searchValue)
        {
            SearchValue = searchValue;
            IsCategoryList = true;
            _instance = this;
            DataGridCollection = CollectionViewSource.GetDefaultView(EdTopics);
            DataGridCollection.Filter = Filter;
        }

        public static LookupEdViewModel Get()
        {
            return _instance;
        }

        private SuperBillRecord _superBill;
        private ItemRecord _item;
        private List<EducationTypeRecord> _edItems;
        private ObservableCollection<ProblemRecord> _problems;
        private bool _isDiseaseTopicEntry;
        private bool _isProcedureTopicEntry;
        private bool _isCategoryList;
        /// <summary>
        /// Starts as an empty record rather than null, so the lookup callbacks and the
        /// SelectedTopic setter can write TopicName and IENs before a row is picked.
        /// </summary>
        private EducationTypeRecord _selectedEdTopic = new EducationTypeRecord();
        private bool _isNameLookup;
        private bool _showStandardBtn;
        private List<EducationTypeRecord> _edTopics;
        private ObservableCollection<IENTextRecord> _topics;
        private IENTextRecord _selectedTopic = new IENTextRecord();
        private string _selectedProblem;
        /// <summary>
        /// Shared by both selection setters: SelectedTopic and SelectedEdTopic each overwrite it
        /// with their IEN, and ShowStandardCommand reads whichever was set last.
        /// </summary>
        private long _selectedValue;


        public ICommand ShowStandardCommand
        {
            get
            {
                return GetCommand(
                    "ShowStandardCommand",
                    pr =>
                        {
                            string text;
                            // The wait cursor covers only the repository call; the using block
                            // ends before the message box opens, so the cursor is normal while the
                            // text is shown.
                            using (new BusyCursor(Cursors.Wait))
                            {
                                text = SuperBillRepository.GetOutcomeStandard(SelectedValue);
                            }
                            BaseViewModel.ShowMessage(text, "Standard");
                        },
                    param => true
                    );
            }
        }

        public ICommand LookupCPTCommand
        {
            get
            {
                return GetCommand(
                    "LookupCPTCommand",
                    pr =>
                    {
                        // Opens the procedure lookup as a modal dialog, seeded with the current
                        // CPT text; the callback closes the dialog before acting on the result.
                        LookupProcedureViewModel vm = new LookupProcedureViewModel(CPT);
                        LookupProcedureView dlg = new LookupProcedureView {Context = vm};
                        vm.CloseCallback = ir =>
                            {
                                dlg.Close();
                                // A null result means the procedure dialog was cancelled, and the
                                // current topic is left unchanged.
                                if (ir != null)
                                {
                                    // Setting CPT also replaces SnomedTerm. SelectedEdTopic keeps
                                    // the lookup's IEN in CPTIEN, which SaveCommand later passes
                                    // to SetProcedureTopic, while IEN takes the CPT code text
                                    // converted with ToLongDef.
                                    CPT = ir.CPTCode;
                                    SelectedEdTopic.CPTIEN = ir.IEN;
                                    SelectedEdTopic.IEN = ir.CPTCode.ToLongDef();
                                    SelectedEdTopic.TopicName = ir.Description;
                                }
                            };
                        dlg.ShowDialog();
                    },
                    param => true
                    );
            }
        }
        public ICommand LookupSNOMEDCommand
        {
            get
            {
                return GetCommand(
                    "LookupSNOMEDCommand",
                    pr =>
                        {
                            SNMDSVC snmdSVC;
                            snmdSVC = (SNMDSVC)VCInit.VCSession().FindServiceByProgID("BEHSNMDSVC.SNMDSVC");
                            string res = snmdSVC.Execute(SnomedTerm);
                            // The service reply is '^'-delimited. Piece index 1 is read as the
                            // concept ID and index 2 as the term, so a reply of "A^123^Term" sets
                            // SNOMEDConceptID 123, TopicName "<topic item> - Term" and Illness
                            // "Term".
                            string[] arrRes = res.Split('^');
                            if (arrRes[0] != "" && arrRes[1] != "")
                            {
                                SelectedEdTopic.SNOMEDConceptID = arrRes[1].ToLongDef();
                                SelectedEdTopic.TopicName = SelectedTopic.Item + " - " + arrRes[2];
                                // Assigning Illness also rewrites SnomedTerm to the returned term.
                                Illness = arrRes[2];
                            }
                        },
                    param => true
                    );
            }
        }

        /// <summary>
        /// Search text for the SNOMED lookup; the Illness and CPT setters both overwrite it, so the
        /// last one set decides what is searched.
        /// </summary>
        public string SnomedTerm { get; set; }

        public bool NotEditMode
        {
            get { return !MainViewModel.EditMode; }
        }
        private string _illness;
        public string Illness
        {
            get { return _illness; }
            set
            {
                _illness = value; 
                SnomedTerm = _illness;
                NotifyPropertyChanged("Illness");
            }
        }
        private string _cpt;
        public string CPT
        {
            get { return _cpt; }
            set
            {
                _cpt = value;
                SnomedTerm = _cpt;
                NotifyPropertyChanged("CPT");
            }
        }
        public bool ShowStandardBtn
        {
            get
            {
                // Only category-list and name-lookup modes show the button; the two topic-entry
                // modes have no effect on it.
                return _isCategoryList || _isNameLookup;
            }

        }
        public bool IsDiseaseTopicEntry
        {
            get { return _isDiseaseTopicEntry; }
            set
            {
                _isDiseaseTopicEntry = value;
                // Notifies ShowStandardBtn rather than this property's own name, so bindings to
                // the button's visibility re-evaluate whenever any of the four mode flags changes.
                NotifyPropertyChanged("ShowStandardBtn");
            }
        }

        public bool IsProcedureTopicEntry
        {
            get { return _isProcedureTopicEntry; }
            set
            {
                _isProcedureTopicEntry = value;
                NotifyPropertyChanged("ShowStandardBtn");
            }
        }

        public bool IsCategoryList
        {
            get { return _isCategoryList; }
            set
            {
                _isCategoryList = value;
                NotifyPropertyChanged("ShowStandardBtn");
            }
        }

        public bool IsNameLookup
        {
            get { return _isNameLookup; }
            set
            {
                _isNameLookup = value;
                NotifyPropertyChanged("ShowStandardBtn");
            }
        }

        public ObservableCollection<IENTextRecord> Topics
        {
            get
            {
                // Loaded once on first read; assigning the setter replaces the cached list without
                // calling the repository again.
                if (_topics == null)
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        _topics = SuperBillRepository.GetTopics();
                    }
                }
                return _topics;
            }
            set
            {
                _topics = value;
                NotifyPropertyChanged("Topics");
            }
        }

        public IENTextRecord SelectedTopic
        {
            get { return _selectedTopic; }
            set
            {
                _selectedTopic = value;
                // Prepends the chosen item to whatever name the topic already has: with Item
                // "Diabetes" and TopicName "Diet" the result is "Diabetes - Diet". The " - " this
                // adds is what SaveCommand's topic-entry checks look for.
                SelectedEdTopic.TopicName = _selectedTopic.Item + " - " + SelectedEdTopic.TopicName; 
                SelectedValue = _selectedTopic.IEN;
                NotifyPropertyChanged("SelectedTopic");
            }
        }
        
        public Action<EducationTypeRecord> CloseCallback { get; set; }

        public List<EducationTypeRecord> EdItems
        {
            get
            {
                if (_edItems == null)
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        List<EducationTypeRecord> recs = SuperBillRepository.GetEducationTypes(true);
                        foreach (EducationTypeRecord rec in recs)
                        {
                            // For dashed names, the first "-" piece plus "-" is used as the
                            // delimiter and piece 2 of that split is kept, then mixed-cased.
                            if (rec.TopicName.Contains("-"))
                            {
                                rec.TopicName = Utility.MixedCase(rec.TopicName.Piece(rec.TopicName.Piece("-", 1) + "-", 2));
                            }
                            else
                            {
                                rec.TopicName = Utility.MixedCase(rec.TopicName); 
                            }
                        }
                        // The reformatted records are grouped by category; GetGroups also renames
                        // empty categories to "OTHER" in these same records.
                        _edItems = GetItems(recs);
                    }
                }
                return _edItems;
            }
            set
            {
                _edItems = value;
                NotifyPropertyChanged("EdItems");
            }
        }

        public ObservableCollection<ProblemRecord> Problems
        {
            get
            {
                if (_problems == null)
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        // Problems are fetched for the current patient handle at first read and
                        // cached for the life of this view model.
                        _problems = SuperBillRepository.GetProblems(VCInit.VCPatient().Handle);
                    }
                }
                return _problems;
            }
            set
            {
                _problems = value;
                NotifyPropertyChanged("Problems");
            }
        }

        public string SelectedProblem
        {
            get { return _selectedProblem; }
            set
            {
                _selectedProblem = value;
                NotifyPropertyChanged("SelectedProblem");
            }
        }
        
        public List<EducationTypeRecord> EdTopics
        {
            get
            {
                if (_edTopics == null)
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        // The loop below reads EdTopics, which now returns this just-assigned list
                        // instead of loading again, because the field is no longer null.
                        _edTopics = SuperBillRepository.GetEducationTypes(true);
                        foreach (EducationTypeRecord rec in EdTopics)
                        {
                            // Records with neither name nor category, and category-type records
                            // ("C"), keep their raw names; all others become "Category-Topic" in
                            // mixed case.
                            if (rec.TopicName.IsEmpty() && rec.Category.IsEmpty()) continue;
                            if (rec.Type == "C") continue;
                            if (rec.TopicName.Contains("-"))
                            {
                                rec.TopicName = Utility.MixedCase(rec.Category) + "-" +
                                                Utility.MixedCase(rec.TopicName.Piece(rec.TopicName.Piece("-", 1) + "-",
                                                                                      2));
                            }
                            else
                            {
                                rec.TopicName = Utility.MixedCase(rec.Category) + "-" + Utility.MixedCase(rec.TopicName);
                            }
                        }
                    }
                }
                return _edTopics;
            }
            set
            {
                _edTopics = value;
                NotifyPropertyChanged("EdTopics");
            }
        }

        public EducationTypeRecord SelectedEdTopic
        {
            get { return _selectedEdTopic; }
            set
            {
                _selectedEdTopic = value;
                // Copies the topic's IEN into SelectedValue, which ShowStandardCommand uses to
                // fetch the outcome standard.
                SelectedValue = _selectedEdTopic.IEN;
                NotifyPropertyChanged("SelectedEdTopic");
            }
        }

        public SuperBillRecord SuperBill
        {
            get { return _superBill; }
            set
            {
                // Null assignments are ignored, so once set the super bill can be replaced but
                // never cleared.
                if (value != null)
                {
                    _superBill = value;
                    NotifyPropertyChanged("SuperBill");
                }
            }
        }

        public ItemRecord Item
        {
            get { return _item; }
            set
            {
                _item = value;
                NotifyPropertyChanged("Item");
            }
        }

        private string _searchValue;
        public string SearchValue
        {
            get { return _searchValue; }
            set
            {
                _searchValue = value;
                NotifyPropertyChanged("SearchValue");
                // Re-runs Filter over the grid view on each change of search text.
                FilterCollection();
            }
        }

        public ICollectionView DataGridCollection
        {
            get { return _dataGridCollection; }
            set
            {
                _dataGridCollection = value;
                NotifyPropertyChanged("DataGridCollection");
            }
        }

        private void FilterCollection()
        {
            if (_dataGridCollection != null)
            {
                _dataGridCollection.Refresh();
            }
        }

        /// <summary>
        /// Only EducationTypeRecord items pass. An empty or null search shows every record;
        /// otherwise it does an uppercase substring match on TopicName, so "diab" matches
        /// "Endocrine-Diabetes Diet".
        /// </summary>
        public bool Filter(object obj)
        {
            var record = obj as EducationTypeRecord;
            if (record != null && 
                (String.IsNullOrEmpty(_searchValue) || 
                       record.TopicName.ToUpper().Contains(_searchValue.ToUpper()))) 
                return true;
            return false;
        }

        public long SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                _selectedValue = value;
                NotifyPropertyChanged("SelectedValue");
            }
        }
        /// <summary>
        /// Builds one GroupEd per distinct category, in the order each category first appears, each
        /// holding that category's non-"C" records. GroupEd is added to a list of
        /// EducationTypeRecord, so it must be usable as that type.
        /// </summary>
        public List<EducationTypeRecord> GetItems(List<EducationTypeRecord> edRecs)
        {
            List<EducationTypeRecord> items = new List<EducationTypeRecord>();

            // GetGroups runs once, before the loop starts, so empty categories are already "OTHER"
            // when GetItemsOfGroup matches on them.
            foreach (EducationTypeRecord rec in GetGroups(edRecs))
            {
                GroupEd item = new GroupEd
                {
                    Category = rec.Category,
                    Items = GetItemsOfGroup(edRecs, rec.Category)
                };
                items.Add(item);
            }
            return items;
        }

        private List<EducationTypeRecord> GetItemsOfGroup(List<EducationTypeRecord> edlist, string group)
        {
            // Returns null rather than an empty list when there are no records at all.
            if (edlist == null || edlist.Count == 0) return null;
            List<EducationTypeRecord> items = edlist.FindAll(tr => tr.Category == group && tr.Type != "C");
            return items;
        }

        private List<EducationTypeRecord> GetGroups(List<EducationTypeRecord> edRecs)
        {
            List<EducationTypeRecord> groups = new List<EducationTypeRecord>();
            foreach (EducationTypeRecord rec in edRecs)
            {
                // Changes the caller's record in place. Only the empty string is replaced; a null
                // category is left as it is and forms its own group.
                if (rec.Category == "")
                {
                    rec.Category = "OTHER";
                }
                EducationTypeRecord rec1 = rec;
                // The first record seen for each category stands in as that group's
                // representative; later duplicates are skipped.
                EducationTypeRecord group = groups.Find(tr => tr.Category == rec1.Category);
                if (group == null)
                {
                    groups.Add(rec);
                }
            }
            return groups;
        }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand(
                    "CloseCommand",
                    _ =>
                    {
                        // IsClosing is set before the callback runs, and the callback gets null to
                        // signal cancellation.
                        IsClosing = true;
                        if (CloseCallback != null) CloseCallback(null);
                    },
                    _ => true
                    );
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand(
                    "SaveCommand",
                    _ =>
                    {
                        if (CloseCallback != null)
                        {
                            // Procedure entries are always registered through SetProcedureTopic.
                            // Otherwise a nonzero SNOMED concept ID leads to SetSNOMEDTopic, and
                            // in both cases piece 1 of the '^' reply becomes the topic's IEN.
                            // Category and name lookups pass the record on unchanged.
                            if (IsProcedureTopicEntry)
                            {
                                SelectedEdTopic.IEN = SuperBillRepository.SetProcedureTopic(SelectedEdTopic.CPTIEN, SelectedTopic.IEN).Piece("^", 1).ToLongDef();
                            }
                            else if (SelectedEdTopic.SNOMEDConceptID != 0)
                            {
                                SelectedEdTopic.IEN = SuperBillRepository.SetSNOMEDTopic(SelectedEdTopic.SNOMEDConceptID, SelectedTopic.IEN).Piece("^", 1).ToLongDef();
                            }
                            CloseCallback.Invoke(SelectedEdTopic);
                        }
                    },
                    _ =>
                    {
                        if (SelectedEdTopic != null)
                        {
                            // List modes need a real topic: not a category row ("C") and a nonzero
                            // IEN.
                            if ((IsCategoryList || IsNameLookup) && (SelectedEdTopic.Type != "C" && SelectedEdTopic.IEN != 0))
                                return true;
                            // Topic-entry modes need " - " at index 2 or later (for "Diabetes -
                            // Diet" it is 8, while " - Diet" gives 0 and fails) plus an Illness or
                            // CPT value from the lookup.
                            if (IsDiseaseTopicEntry && SelectedEdTopic.TopicName != null && SelectedEdTopic.TopicName.IndexOf(" - ", StringComparison.Ordinal) > 1 && Illness != null)
                                return true;
                            if (IsProcedureTopicEntry && SelectedEdTopic.TopicName != null && SelectedEdTopic.TopicName.IndexOf(" - ", StringComparison.Ordinal) > 1 && CPT != null)
                                return true;
                        }
                        return false;
                    }
                    );
            }
        }
    }
}
