/*
 * View model for importing chosen items of an exported category into an already stored SuperBill.
 * Import walks the selected items and saves each one, then its frequency and extra associations,
 * counting successes and failures into ImportText. Save runs Import under a wait cursor, shows the
 * summary and hands SuperBill to CloseCallback whatever the errors. Close hands null.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Util;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.Util;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// Imports the chosen items of an exported category into SuperBill (stored already): each item
    /// (BGOCPTPR SETITEM), its frequency (SETFREQ) and its associations (SETASSOC). Save imports and
    /// hands SuperBill to CloseCallback; Close hands null.
    /// </summary>
    public class ImportViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private string _importText = "";

        public ImportViewModel()
        {
            Title = "Import Category";
        }

        public Action<SuperBillRecord> CloseCallback { get; set; }

        public SuperBillRecord SuperBill { get; set; }

        /// <summary>
        /// Must be set before Save; while it is null or has nothing selected, Save stays disabled.
        /// </summary>
        public ObservableCollection<ItemRecord> SuperBillItems { get; set; }

        public string ImportText
        {
            get { return _importText; }
            set
            {
                _importText = value;
                NotifyPropertyChanged("ImportText");
            }
        }

        private void Import()
        {
            int imported = 0, errors = 0;
            foreach (ItemRecord item in SuperBillItems.Where(i => i.IsSelected))
            {
                // An item with no CPT IEN gets it from its CPT code.
                if (item.IEN == 0)
                    item.IEN = SuperBillRepository.GetCPTIEN(item.CPTCode);
                // The file's item IEN belongs to the exported category; here the item is new.
                item.ItemIEN = 0;
                OperationResult results = SuperBillRepository.SaveItem(SuperBill, item);
                // A failed item counts one error and skips its frequency, its associations and the
                // imported count.
                if (results.StatusOk == false)
                {
                    errors++;
                    continue;
                }
                item.ItemIEN = results.Code.ToLongDef();
                // Frequency is stored only when positive.
                if (item.Freq > 0)
                    SuperBillRepository.SetFreq(SuperBill.Record.IEN, item.IEN, "", item.Freq.ToString());
                // The first association row is the item's own CPT, which SETITEM has added.
                foreach (string row in (item.Assocs ?? "").Trim('"').Split('\n').Where(r => r.Trim() != "").Skip(1))
                {
                    // Assocs "\"A\nB\n\"" yields row B only: the quotes are trimmed, blank rows
                    // dropped and the first row skipped. IEN 0 stores each row as a new
                    // association. A failure counts an error, but the item still counts as
                    // imported.
                    var assoc = new AssociationRecord(row) { IEN = 0 };
                    if (SuperBillRepository.SaveAssociation(SuperBill, item, assoc).StatusOk == false)
                        errors++;
                }
                imported++;
            }
            // Errors count failed items and failed associations, for example "Imported 3 items.
            // Errors: 2".
            ImportText = "Imported " + imported + " items." + (errors > 0 ? "  Errors: " + errors : "");
        }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    IsClosing = true;
                    if (CloseCallback != null) CloseCallback(null);
                }, _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        Import();
                    }
                    ShowMessage(ImportText, "Import Category");
                    // SuperBill goes back even when some items failed.
                    if (CloseCallback != null) CloseCallback(SuperBill);
                }, _ => SuperBillItems != null && SuperBillItems.Any(i => i.IsSelected));
            }
        }
    }
}
