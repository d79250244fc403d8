/*
 * Runs a dialog for choosing a health factor type. Records come lazily from SuperBillRepository,
 * and the text before the first dash is stripped from each topic, which is then mixed-cased. The
 * records are grouped by category into GroupHf entries. Save is enabled only when the selected
 * record's Type is "F", and it passes that record to CloseCallback, while Close passes null. The
 * last instance constructed is returned by Get().
 */
using System.Collections.Generic;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.Util;
using FENLEVEL.VC.Common;
using NORVOTRO.Util;

namespace cyveLix.ViewModel
{
    public class LookupHfViewModel : BaseViewModel, ICloseCommandProvider
    {
        private static LookupHfViewModel _instance;
        private List<HealthFactorTypeRecord> _items;

        public LookupHfViewModel()
        {
            _instance = this;
        }

        public static LookupHfViewModel Get()
        {
            return _instance;
        }

        public List<HealthFactorTypeRecord> Items
        {
            get
            {
                if (_items == null)
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        List<HealthFactorTypeRecord> recs = SuperBillRepository.GetHfTypes();
                        foreach (HealthFactorTypeRecord rec in recs)
                        {
                            // For dashed topics, the first "-" piece plus "-" is used as the
                            // delimiter and piece 2 is kept; topics without a dash are only
                            // mixed-cased.
                            if (rec.Topic.Contains("-"))
                            {
                                rec.Topic = Utility.MixedCase(rec.Topic.Piece(rec.Topic.Piece("-", 1) + "-", 2));
                            }
                            else
                            {
                                rec.Topic = Utility.MixedCase(rec.Topic);
                            }
                        }
                        // Grouping also renames empty categories to "OTHER" in these same records.
                        _items = GetItems(recs);
                    }
                }
                return _items;
            }
            set
            {
                _items = value;
                NotifyPropertyChanged("Items");
            }
        }
        /// <summary>
        /// Starts as an empty record, so the Save check reads its Type instead of failing on null.
        /// </summary>
        private HealthFactorTypeRecord _selectedRecord = new HealthFactorTypeRecord();
        public HealthFactorTypeRecord SelectedRecord
        {
            get { return _selectedRecord; }
            set
            {
                _selectedRecord = value;
                NotifyPropertyChanged("SelectedRecord");
            }
        }

        /// <summary>
        /// One GroupHf per distinct category, in first-seen order, each holding the non-"C" records
        /// of that category; each group is stored as a HealthFactorTypeRecord.
        /// </summary>
        private List<HealthFactorTypeRecord> GetItems(List<HealthFactorTypeRecord> edRecs)
        {
            List<HealthFactorTypeRecord> items = new List<HealthFactorTypeRecord>();

            foreach (HealthFactorTypeRecord rec in GetGroups(edRecs))
            {
                GroupHf item = new GroupHf
                {
                    Category = rec.Category,
                    Items = GetItemsOfGroup(edRecs, rec.Category)
                };
                items.Add(item);
            }
            return items;
        }

        private List<HealthFactorTypeRecord> GetItemsOfGroup(List<HealthFactorTypeRecord> edlist, string group)
        {
            // Returns null, not an empty list, when there are no records.
            if (edlist == null || edlist.Count == 0) return null;
            List<HealthFactorTypeRecord> items = edlist.FindAll(tr => tr.Category == group && tr.Type != "C");
            return items;
        }

        private List<HealthFactorTypeRecord> GetGroups(List<HealthFactorTypeRecord> edRecs)
        {
            List<HealthFactorTypeRecord> groups = new List<HealthFactorTypeRecord>();
            foreach (HealthFactorTypeRecord rec in edRecs)
            {
                // Renames empty categories on the caller's records, so later matching in
                // GetItemsOfGroup finds them under "OTHER"; null categories are not renamed.
                if (rec.Category == "")
                {
                    rec.Category = "OTHER";
                }
                HealthFactorTypeRecord rec1 = rec;
                HealthFactorTypeRecord group = groups.Find(tr => tr.Category == rec1.Category);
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
                        // Sets IsClosing first, then signals cancellation with a null record.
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
                            CloseCallback(SelectedRecord);
                    },
                    _ => (SelectedRecord != null && SelectedRecord.Type == "F")
                    );
            }
        }
        public System.Action<HealthFactorTypeRecord> CloseCallback { get; set; }
    }
}
