/*
 * Backs a WPF window for maintaining categories (SuperBillRecord) and their items. Every action is
 * an ICommand from GetCommand, most of whose can-execute lambdas repeat one access test, and most
 * actions open a modal dialog whose CloseCallback makes the repository call and refreshes state.
 * Selection cascades through property setters: setting SelectedSuperBill clears the item selection
 * and loads Items, loading items picks a SelectedItem, and that setter fetches Associations. After
 * a write, the affected list is fetched again from SuperBillRepository and the earlier selection
 * is found again by SIEN or ItemIEN. Import and export move categories through tab-separated
 * files, with export going through a clipboard copy of a grid on the View.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using FENLEVEL.VC.Common;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.Util;
using cyveLix.View;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using NORVOTRO.Util;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel
{
    public class ManageItemsViewModel : BaseViewModel, ICloseCommandProvider
    {
        #region View

        /// <summary>
        /// Must be assigned before ExportCommand runs, because that command reads View.ExportGrid.
        /// </summary>
        public ManageItemsView View { get; set; }

        #endregion

        #region IProvider

        /// <summary>
        /// Fetched again through VCInit.VCUser() on every access. Its Handle is compared with owner
        /// and manager IENs in the access checks, and its Name and Handle become the owner of an
        /// imported category.
        /// </summary>
        public static CSS_User.ICSS_User Provider => VCInit.VCUser();

        #endregion

        #region Ctr

        /// <summary>
        /// Loops until the repository returns at least one editable category or the user declines
        /// to add one. Each empty round offers to add a category by executing
        /// ManageSuperBillsViewModel.AddCommand, then fetches the list again. If the user declines,
        /// the constructor returns early: no category is selected and _instance is left unchanged,
        /// so Get still returns whatever was stored before.
        /// </summary>
        public ManageItemsViewModel(SuperBillRecord selectedSuperBill)
        {
            while (true)
            {
                // The user handle argument is 0 when SecurityRecord.Keys.CAC is set, and the
                // current provider's Handle otherwise. The other arguments are fixed, and the same
                // call is repeated in EditSuperBillsCommand and LoadAllSuperBills.
                SuperBills =
                    SuperBillRepository.GetSuperBills(0, 0, SecurityRecord.Keys.CAC ? 0 : Provider.Handle,
                        SecurityRecord.Keys.CAC, 2);
                if (SuperBills.Count > 0)
                {
                    // A passed-in record is used as given, even if it is not one of the objects in
                    // SuperBills. Assigning it here already loads its items through the setter.
                    SelectedSuperBill = selectedSuperBill ?? SuperBills[0];
                    break;
                }

                string cmtReason;
                if (!ConfirmMessage("Add Category?",
                    "You do not have edit access to any categories.",
                    "Do you wish to add a new category?",
                    out cmtReason, false))
                {
                    return;
                }

                ManageSuperBillsViewModel vm = new ManageSuperBillsViewModel
                    {SuperBills = SuperBills, SelectedSuperBill = SelectedSuperBill};
                vm.AddCommand.Execute("");
            }

            // Reached only after the loop has found at least one category.
            _instance = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Receives null from CloseCommand and the current SelectedSuperBill from SaveCommand.
        /// </summary>
        public Action<SuperBillRecord> CloseCallback { get; set; }
        private ObservableCollection<SuperBillRecord> _superBills = new ObservableCollection<SuperBillRecord>();

        public string Warning
        {
            get => _warning;

            set
            {
                _warning = value;
                NotifyPropertyChanged("Warning");
            }
        }

        private string _warning;

        #endregion

        #region Singleton

        /// <summary>
        /// Returns the last instance whose constructor ran to the end, or null if no constructor
        /// has.
        /// </summary>
        public static ManageItemsViewModel Get()
        {
            return _instance;
        }

        private static ManageItemsViewModel _instance;

        #endregion

        #region Commands

        /// <summary>
        /// Opens the category manager over the same SuperBills collection. When that manager closes
        /// with a category, the list is fetched again and that category is selected by its SIEN.
        /// </summary>
        public ICommand EditSuperBillsCommand => GetCommand(
            "EditSuperBillsCommand",
            _ =>
            {
                ManageSuperBillsViewModel svm = new ManageSuperBillsViewModel {SuperBills = SuperBills, SelectedSuperBill = SelectedSuperBill};
                ManageSuperBillsView dlg = new ManageSuperBillsView {Context = svm};
                svm.CloseCallback = pl =>
                {
                    dlg.Close();
                    if (pl != null)
                    {
                        using (new BusyCursor(Cursors.Wait))
                        {
                            SuperBills =
                                SuperBillRepository.GetSuperBills(0, 0, SecurityRecord.Keys.CAC ? 0 : Provider.Handle,
                                    SecurityRecord.Keys.CAC, 2);
                        }
                        // If the SIEN is missing from the new list, FirstOrDefault gives null,
                        // which the SelectedSuperBill setter ignores, so the earlier selection
                        // object stays.
                        SelectedSuperBill = SuperBills.FirstOrDefault(sb => sb.Record.SIEN == pl.Record.SIEN);
                    }
                };
                dlg.ShowDialog();
            }, _ => true);

        /// <summary>
        /// Picks a procedure in a lookup dialog and saves it into the selected category. The
        /// can-execute test, shared by most editing commands, passes for SecurityRecord.HasCAC, for
        /// the category's owner, or for a listed manager; IsManager queries the repository each
        /// time the test is evaluated.
        /// </summary>
        public ICommand AddCommand => GetCommand(
            "AddCommand",
            _ =>
            {
                LookupProcedureViewModel vm = new LookupProcedureViewModel("");
                LookupProcedureView lookupWindow = new LookupProcedureView {Context = vm};
                vm.CloseCallback = selectedItem =>
                {
                    lookupWindow.Close();
                    if (selectedItem != null)
                    {
                        // When the lookup reports OptReturnSearchText, the typed search text
                        // replaces the picked item's narrative.
                        if (vm.OptReturnSearchText)
                        {
                            selectedItem.Narrative = vm.SearchValue;
                        }

                        // An IEN of 0 means the lookup gave no record number, so one is fetched by
                        // CPT code. If that also gives 0, nothing is saved, but Items is still
                        // reloaded.
                        if (selectedItem.IEN == 0)
                        {
                            selectedItem.IEN = SuperBillRepository.GetCPTIEN(selectedItem.CPTCode);
                        }

                        if (selectedItem.IEN != 0)
                        {
                            // Duplicates are detected by IEN among the loaded Items. Declining
                            // returns before the reload, so the list stays as it was.
                            if ((Items.FirstOrDefault(itm => itm.IEN == selectedItem.IEN) != null)
                                && !ConfirmMessage("Add Duplicate CPT Entry",
                                    $"CPT code {selectedItem.CPTCode} already exists in the Category.",
                                    "Do you wish to add it again?",
                                    out string cmtReason, false))
                            {
                                return;
                            }

                            SuperBillRepository.SaveItem(SelectedSuperBill, selectedItem);
                        }

                        Items = LoadSuperBillItems(SelectedSuperBill);
                    }
                };
                lookupWindow.ShowDialog();
            }, _ => SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN
                                          || IsManager(SelectedSuperBill));

        /// <summary>
        /// True when any manager returned for the category has an IEN equal to Provider.Handle; an
        /// empty manager list gives false.
        /// </summary>
        private bool IsManager(SuperBillRecord selectedSuperBill)
        {
            ObservableCollection<StringId> managers = SuperBillRepository.GetSuperBillManagers(selectedSuperBill);
            return managers.Any(name => name.IEN == Provider.Handle);
        }

        /// <summary>
        /// Edits the narrative of the first entry in SelectedItems through a modal dialog.
        /// </summary>
        public ICommand EditCommand => GetCommand(
            "EditCommand",
            param =>
            {
                EditItemViewModel vm = new EditItemViewModel
                    {SuperBill = SelectedSuperBill, Item = SelectedItems[0]};
                EditItemView dlg = new EditItemView {Context = vm};
                vm.CloseCallback = ci =>
                {
                    dlg.Close();
                    if (ci != null)
                    {
                        // The new narrative is copied onto the loaded item first. With an IEN of 0
                        // the change stays local: it is neither saved nor followed by a reload.
                        SelectedItems[0].Narrative = ci.Narrative;
                        if (SelectedItems[0].IEN != 0)
                        {
                            // SaveItemName returns null on success and an error text otherwise. On
                            // error the method returns without reloading, so the changed narrative
                            // remains on the in-memory item.
                            string results = SuperBillRepository.SaveItemName(SelectedSuperBill, SelectedItems[0]);
                            if (results != null)
                            {
                                ShowMessage("Error setting new name: " + results,
                                    "Modify Item Name");
                                return;
                            }

                            Items = LoadSuperBillItems(SelectedSuperBill);
                        }
                    }
                };
                dlg.ShowDialog();
            }, _ =>
                SelectedItem != null && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN
                                         || IsManager(SelectedSuperBill)));

        public ICommand DeleteCommand => GetCommand(
            "DeleteCommand",
            param =>
            {
                string cmtReason;
                // Both the title and the question show the number of selected items, for example
                // "Delete 3 Items".
                if (ConfirmMessage($"Delete {SelectedItems.Count} Items", "",
                    $"Are you sure that you want to delete the {SelectedItems.Count} selected Item(s)?",
                    out cmtReason, false))
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        try
                        {
                            // Items are deleted one call at a time. A StatusOk of null or false
                            // shows that item's message and the loop moves on, while an exception
                            // ends the loop and skips the remaining items.
                            foreach (ItemRecord itm in SelectedItems)
                            {
                                var results = SuperBillRepository.DeleteItem(SelectedSuperBill.Record.IEN, itm);
                                if (results.StatusOk != null && results.StatusOk == true)
                                {
                                    continue;
                                }

                                ShowMessage(results.Message, "Delete BelvoRix Items Error");
                            }
                        }
                        catch (Exception e)
                        {
                            ShowMessage(e.Message, "Delete BelvoRix Items Error");
                        }
                    }

                    // Selection is cleared and the list reloaded whether or not deletions failed,
                    // so the grid reflects what the repository now holds.
                    SelectedItems.Clear();
                    Items = LoadSuperBillItems(SelectedSuperBill);
                }
            }, cp => (SelectedItems != null && SelectedItems.Count > 0)
                     && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN
                         || IsManager(SelectedSuperBill)));

        public ICommand MergeCommand =>
            GetCommand("MergeCommand", param =>
                {
                    // Source and target lists are the same SuperBills collection, with the current
                    // category preset as the target.
                    MergeViewModel vm = new MergeViewModel
                        {FromSuperBills = SuperBills, ToSuperBills = SuperBills, ToSuperBill = SelectedSuperBill};
                    MergeView dlg = new MergeView {Context = vm};
                    vm.CloseCallback = (fromSuperBill, toSuperBill) =>
                    {
                        dlg.Close();
                        if (fromSuperBill != null && toSuperBill != null)
                        {
                            OperationResult results;
                            // The target's SIEN is captured before LoadAllSuperBills replaces
                            // every record object, so the target can be found again in the new
                            // list.
                            string selectedIEN = toSuperBill.Record.SIEN;
                            using (new BusyCursor(Cursors.Wait))
                            {
                                results = SuperBillRepository.MergeSuperBills(fromSuperBill, toSuperBill);
                                // Only an explicit false counts as failure. The reload and the
                                // closing "Merged Category" message still run after an error
                                // message.
                                if (results.StatusOk != null && results.StatusOk == false)
                                {
                                    ShowMessage(results.Message, "MergeSuperBills error");
                                }
                            }

                            LoadAllSuperBills();
                            SelectedSuperBill = SuperBills.FirstOrDefault(sb => sb.Record.SIEN == selectedIEN);
                                ShowMessage($"Merged Category: { fromSuperBill.Record.Str } items into Category: { toSuperBill.Record.Str }", "Merged Category");
                        }
                    };
                    dlg.ShowDialog();
                }, param => SelectedSuperBill != null && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN
                                                          || IsManager(SelectedSuperBill)));

        public ICommand QueryCommand => GetCommand(
            "QueryCommand", param =>
            {
                // The query dialog gets the current list and selection; its result names the
                // category that the query filled.
                QueryViewModel vm = new QueryViewModel {SuperBills = SuperBills, SelectedSuperBill = SelectedSuperBill};
                QueryView dlg = new QueryView {Context = vm};
                vm.CloseCallback = queryRecord =>
                {
                    dlg.Close();
                    if (queryRecord != null)
                    {
                        OperationResult results;
                        // The SIEN is captured for the same reason as in MergeCommand: reloading
                        // replaces the record objects.
                        string selectedIEN = queryRecord.SuperBill.Record.SIEN;
                        using (new BusyCursor(Cursors.Wait))
                        {
                            results = SuperBillRepository.QuerySuperBills(queryRecord);
                            if (results.StatusOk != null && results.StatusOk == false)
                            {
                                ShowMessage("QueryCommand error: " + results.Message, "CPT Query error");
                            }
                        }

                        LoadAllSuperBills();
                        SelectedSuperBill = SuperBills.FirstOrDefault(sb => sb.Record.SIEN == selectedIEN);
                        // results.Code is reported as the total frequency count. This message is
                        // shown even after an error message above.
                        ShowMessage($"Query Complete: Total frequency count of the added items is {results.Code}.", "CPT Query Finished");
                    }
                };
                dlg.ShowDialog();
            }, param => SelectedSuperBill != null && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN
                                                      || IsManager(SelectedSuperBill)));

        /// <summary>
        /// Runs a chain of three modal dialogs: choose a file, confirm a new category prefilled
        /// from it, then review the items parsed from the file. Each later step starts only inside
        /// the callback of the step before it.
        /// </summary>
        public ICommand ImportCommand => GetCommand(
            "ImportCommand",
            _ =>
            {
                OpenFileDialog dlg = new OpenFileDialog
                {
                    Title = "Import BelvoRix",
                    DefaultExt = "zgs",
                    FilterIndex = 1,
                    CheckFileExists = true
                };
                dlg.Filter = "SuperBills (*." + dlg.DefaultExt + ")|*." + dlg.DefaultExt;

                // The dialog result is not checked. FileName stays an empty string when no file
                // was chosen, and the test below stops there.
                dlg.ShowDialog();
                string sFile = dlg.FileName;

                if (sFile != "")
                {
                    // The category is named after the chosen file without its extension, and the
                    // current provider becomes its owner.
                    SuperBillRecord newSuperBill = new SuperBillRecord
                    {
                        Record = { Str = Path.GetFileNameWithoutExtension(dlg.SafeFileName) },
                        Owner = new StringId(Provider.Name, Provider.Handle)
                    };

                    AddSuperBillViewModel avm = new AddSuperBillViewModel
                        {Title = "Add Category", NewSuperBill = newSuperBill};
                    AddSuperBillView dlgAdd = new AddSuperBillView { Context = avm };
                    avm.CloseCallback = nsb =>
                    {
                        dlgAdd.Close();
                        if (nsb != null)
                        {
                            // The file is parsed only after the category dialog is confirmed.
                            // ImportView gets the prefilled newSuperBill, while the later
                            // selection uses the SIEN of the record the dialog returned.
                            ObservableCollection<ItemRecord> siList = ImportFromTabbedFile(sFile);
                            ImportViewModel ivm = new ImportViewModel
                                { SuperBill = newSuperBill, SuperBillItems = siList };
                            ImportView idlg = new ImportView { Context = ivm };
                            ivm.CloseCallback = nsbi =>
                            {
                                idlg.Close();
                                if (nsbi != null)
                                {
                                    LoadAllSuperBills();
                                    // First throws if the new category is missing from the
                                    // reloaded list.
                                    SelectedSuperBill = SuperBills.First(sb => sb.Record.SIEN == nsb.Record.SIEN);
                                }
                            };
                            idlg.ShowDialog();
                        }
                    };
                    dlgAdd.ShowDialog();
                }
            }, param => SelectedSuperBill != null && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN
                                                      || IsManager(SelectedSuperBill)));

        public ICommand ExportCommand => GetCommand(
            "ExportCommand",
            param =>
            {
                // Unlike import, the dialog does not require an existing file, and only a true
                // dialog result continues.
                SaveFileDialog dlg = new SaveFileDialog
                {
                    Title = "Export BelvoRix",
                    DefaultExt = "zgs",
                    FilterIndex = 1
                };
                dlg.Filter = "SuperBills (*." + dlg.DefaultExt + ")|*." + dlg.DefaultExt;

                bool? result = dlg.ShowDialog();

                if (result == true)
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        // Items is temporarily replaced with the rows from GetItemsForExport
                        // before ExportGrid is copied. The normal rows are loaded again right
                        // after the file is written.
                        Items = SuperBillRepository.GetItemsForExport(SelectedSuperBill, false, true, false);
                    }

                    ExportToTabbedFile(View.ExportGrid, dlg.FileName);
                    Items = LoadSuperBillItems(SelectedSuperBill);
                    Utility.ShowInfo("Category was saved to the file named: " + Environment.NewLine + Environment.NewLine + dlg.FileName, "Category Exported");
                }
            }, param => SelectedSuperBill != null && (Items.Count > 0 && SecurityRecord.HasCAC
                                                      || Provider.Handle == SelectedSuperBill.Owner.IEN
                                                      || IsManager(SelectedSuperBill)));

        /// <summary>
        /// Resets the frequency to 0 for every selected item, including items already at 0. The
        /// command is enabled only when at least one selected item has Freq above 0 (GetCount).
        /// </summary>
        public ICommand ZeroFreqCommand => GetCommand(
            "ZeroFreqCommand",
            _ =>
            {
                if (ConfirmMessage("Reset Frequency Values",
                    "NOTE: The frequency values are either populated by a query or incremented when an item is added to a visit.",
                    $"Do you want to reset the frequency values to zero for all selected ({SelectedItems.Count})  item(s) in this pick list?",
                    out string _, false))
                {
                    foreach (ItemRecord itm in SelectedItems)
                    {
                        // The in-memory value changes before the repository call, so a failed
                        // SetFreq still shows 0 until the reload below replaces the list.
                        itm.Freq = 0;
                        OperationResult results = SuperBillRepository.SetFreq(SelectedSuperBill.Record.IEN,
                            itm.IEN, "",
                            "0");
                        if (results.StatusOk != null && results.StatusOk == false)
                        {
                            ShowMessage("Error setting Frequency to 0, " + results.Message,
                                "Setting Frequency to Zero");
                        }
                    }

                    Items = LoadSuperBillItems(SelectedSuperBill);
                }
            },
            _ => SelectedItems != null && GetCount() > 0 && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN ||
                                                             IsManager(SelectedSuperBill)));

        /// <summary>
        /// Assigns a new collection to SuperBills, so records held from before are no longer
        /// members of it. Callers find their selection again by SIEN.
        /// </summary>
        private void LoadAllSuperBills()
        {
            using (new BusyCursor(Cursors.Wait))
            {
                SuperBills = SuperBillRepository.GetSuperBills(0, 0, SecurityRecord.Keys.CAC ? 0 : Provider.Handle,
                    SecurityRecord.Keys.CAC, 2);
            }
        }

        /// <summary>
        /// Counts the selected items with a positive frequency; ZeroFreqCommand's can-execute is
        /// the only caller.
        /// </summary>
        private int GetCount()
        {
            return SelectedItems.Count(item => item.Freq > 0);
        }

        /// <summary>
        /// Writes the grid's contents, headers included, by copying the whole grid to the clipboard
        /// and saving the clipboard text. The user's clipboard contents are overwritten in the
        /// process.
        /// </summary>
        private void ExportToTabbedFile(DataGrid exportItemsGrid, string sFile)
        {
            using (new BusyCursor(Cursors.Wait))
            {
                exportItemsGrid.SelectAll();
                exportItemsGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, exportItemsGrid);
                exportItemsGrid.UnselectAllCells();
                // The copy is read back as plain text, which a DataGrid produces with
                // tab-separated cells and one row per line.
                var dataFromClipboard = (string) Clipboard.GetData(DataFormats.Text);
                try
                {
                    StreamWriter writer = new StreamWriter(sFile);
                    // WriteLine adds a line break after the clipboard text. A write failure shows
                    // a message box instead of throwing to the command.
                    writer.WriteLine(dataFromClipboard);
                    writer.Close();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Exporting Tabbed File");
                }
            }
        }

        /// <summary>
        /// Parses a tab-separated file into items marked IsSelected. Each record needs at least
        /// eleven fields: columns 0 to 6 fill Freq, CPTName, CPTCode, Narrative, VCPTIEN, Fee and
        /// ItemIEN; columns 7 to 9 are ignored; column 10 becomes Assocs. Non-numeric IEN fields
        /// become 0 through ToLongDef.
        /// </summary>
        private ObservableCollection<ItemRecord> ImportFromTabbedFile(string sFile)
        {
            ObservableCollection<ItemRecord> itmList = new ObservableCollection<ItemRecord>();
            using (new BusyCursor(Cursors.Wait))
            {
                try
                {
                    StreamReader sr = new StreamReader(sFile);
                    string strOneLine = sr.ReadLine(); // toss column headers
                    while (sr.Peek() >= 0) // check for end of file
                    {
                        strOneLine = sr.ReadLine();
                        // Blank lines are skipped. A line that fails to parse, for example one
                        // with a Freq outside the Int16 range or with fewer than eleven fields, is
                        // reported with its text and skipped, and reading continues.
                        if (strOneLine.IsEmpty()) continue;
                        try
                        {
                            if (strOneLine != null)
                            {
                                string[] csLine = strOneLine.Split('\t');
                                ItemRecord record = new ItemRecord
                                {
                                    Freq = Convert.ToInt16(csLine[0]),
                                    CPTName = csLine[1],
                                    CPTCode = csLine[2],
                                    Narrative = csLine[3],
                                    VCPTIEN = csLine[4].ToLongDef(0),
                                    Fee = csLine[5],
                                    ItemIEN = csLine[6].ToLongDef(0),
                                    Assocs = csLine[10],
                                    IsSelected = true
                                };
                                // The associations field can span more than one line: while its
                                // quote is left open, characters are read one at a time until a
                                // double quote (34) and appended to Assocs. If the end of the file
                                // comes first, Read returns -1, and Convert.ToChar(-1) throws; this
                                // lands in the per-line catch.
                                bool sucess = record.Assocs.Count(c => c == '"') % 2 == 0;
                                // For example, a field reading "a" has two quotes, so nothing more
                                // is read. A field reading "a with one quote continues across the
                                // line break until the next double quote.
                                while (!sucess)
                                {
                                    int ch = sr.Read();
                                    record.Assocs += Convert.ToChar(ch);
                                    sucess = (ch == 34);
                                }

                                itmList.Add(record);
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("Adding lines - " + e.Message + "[" + strOneLine + "]",
                                "ImportFromTabbedFile");
                        }
                    }

                    sr.Close();
                }
                catch (Exception e)
                {
                    // If the file cannot be opened, a message is shown and the empty list is
                    // returned. Otherwise the list holds every line that parsed, even when some
                    // lines failed.
                    MessageBox.Show(e.Message);
                }
            }

            return itmList;
        }

        public ObservableCollection<SuperBillRecord> SuperBills
        {
            get => _superBills;
            set
            {
                _superBills = value;
                NotifyPropertyChanged("SuperBills");
            }
        }

        /// <summary>
        /// Null is ignored, so a failed lookup keeps the current category. SelectedItem is cleared
        /// before loading, which makes LoadSuperBillItems pick the new category's first item
        /// instead of matching the old one. SelectedItems may still be null before the view
        /// supplies a collection.
        /// </summary>
        public SuperBillRecord SelectedSuperBill
        {
            get => _selectedSuperBill;
            set
            {
                if (value != null)
                {
                    _selectedSuperBill = value;
                    SelectedItem = null;
                    SelectedItems?.Clear();
                    Items = LoadSuperBillItems(_selectedSuperBill);
                    NotifyPropertyChanged("SelectedSuperBill");
                }
            }
        }

        private SuperBillRecord _selectedSuperBill;
        private ObservableCollection<ItemRecord> _items = new ObservableCollection<ItemRecord>();

        /// <summary>
        /// Null assignments are ignored; every reload goes through here.
        /// </summary>
        public ObservableCollection<ItemRecord> Items
        {
            get => _items;
            set
            {
                if (value != null)
                {
                    _items = value;
                    NotifyPropertyChanged("Items");
                }
            }
        }


        /// <summary>
        /// Null or empty assignments are ignored, so the selection can only be emptied by calling
        /// Clear on the current collection.
        /// </summary>
        public ObservableCollection<ItemRecord> SelectedItems
        {
            get => _selectedItems;
            set
            {
                if ((value != null) && (value.Count > 0))
                {
                    _selectedItems = value;
                    NotifyPropertyChanged("SelectedItems");
                }
            }
        }

        /// <summary>
        /// Any value is stored, but only a non-null one fetches that item's associations and raises
        /// the change notification; setting null is silent.
        /// </summary>
        public ItemRecord SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                if (value != null)
                {
                    Associations = SuperBillRepository.GetAssociations(SelectedSuperBill, _selectedItem);
                    NotifyPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// Fetches the category's items and, as a side effect, sets SelectedItem. If an item was
        /// selected, the new record with the same ItemIEN takes its place: ItemIEN 42 selected
        /// before a reload is matched to the reloaded record 42. If nothing matches, the old object
        /// stays selected; with nothing selected, the first item is chosen.
        /// </summary>
        private ObservableCollection<ItemRecord> LoadSuperBillItems(SuperBillRecord sb)
        {
            ObservableCollection<ItemRecord> si;
            using (new BusyCursor(Cursors.Wait))
            {
                // Associations is emptied first and filled again by the SelectedItem setter when
                // an item is selected below, so a category with no items leaves it empty.
                Associations.Clear();
                si = SuperBillRepository.GetItems(sb, false, true, false);
                if (SelectedItem != null)
                {
                    ItemRecord itemRecord = si.FirstOrDefault(item => item.ItemIEN == SelectedItem.ItemIEN);
                    if (itemRecord != null)
                    {
                        SelectedItem = itemRecord;
                        SelectedItem.IsSelected = true;
                    }
                }
                else if (si.Count > 0)
                {
                    SelectedItem = si[0];
                    SelectedItem.IsSelected = true;
                }
            }

            return si;
        }

        private ItemRecord _selectedItem;

        public string Assocs
        {
            get => _assocs;

            set
            {
                _assocs = value;
                NotifyPropertyChanged("Assocs");
            }
        }

        private string _assocs;

        /// <summary>
        /// Null is ignored; LoadSuperBillItems empties the current collection in place with Clear
        /// instead.
        /// </summary>
        public ObservableCollection<AssociationRecord> Associations
        {
            get => _associations;

            set
            {
                if (value != null)
                {
                    _associations = value;
                    NotifyPropertyChanged("Associations");
                }
            }
        }

        private ObservableCollection<AssociationRecord> _associations =
            new ObservableCollection<AssociationRecord>();

        /// <summary>The kinds of association the Add button looks up.</summary>
        public ObservableCollection<string> AssocTypes { get; } = new ObservableCollection<string>
        {
            "CPT", "CPT MODIFIER", "EDUCATION TOPIC", "EXAM", "HEALTH FACTOR", "ICD PROCEDURE", "IMMUNIZATION", "SKIN TEST"
        };

        /// <summary>
        /// Chosen from AssocTypes. The same text picks the lookup in LookupAssoc and is stored as
        /// the new association's Type.
        /// </summary>
        public string AssocType
        {
            get => _assocType;
            set
            {
                _assocType = value;
                NotifyPropertyChanged("AssocType");
            }
        }

        public AssociationRecord SelectedAssociation { get; set; }

        /// <summary>Looks up an entry of the chosen kind and adds it to the item (BGOCPTPR SETASSOC).</summary>
        public ICommand AddAssocCommand => GetCommand(
            "AddAssocCommand",
            _ =>
            {
                // Nothing is saved when no entry was picked.
                AssociationRecord assoc = LookupAssoc(AssocType);
                if (assoc == null) return;
                OperationResult results = SuperBillRepository.SaveAssociation(SelectedSuperBill, SelectedItem, assoc);
                // Only an explicit false is treated as an error. The association list is fetched
                // again in every case, so the view shows the repository's state.
                if (results.StatusOk == false)
                {
                    ShowMessage(results.Message, "Add Association Error");
                }
                Associations = SuperBillRepository.GetAssociations(SelectedSuperBill, SelectedItem);
            }, _ => SelectedItem != null && AssocType != null && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN
                                                                  || IsManager(SelectedSuperBill)));

        /// <summary>Removes an association (BGOCPTPR DELASSOC); the item's own CPT, listed first, stays.</summary>
        public ICommand DeleteAssocCommand => GetCommand(
            "DeleteAssocCommand",
            _ =>
            {
                // Read-only associations are excluded by the can-execute test, so this runs only
                // for entries the user may remove.
                OperationResult results = SuperBillRepository.DeleteAssociation(SelectedSuperBill, SelectedItem, SelectedAssociation);
                if (results.StatusOk == false)
                {
                    ShowMessage(results.Message, "Remove Association Error");
                }
                Associations = SuperBillRepository.GetAssociations(SelectedSuperBill, SelectedItem);
            }, _ => SelectedItem != null && SelectedAssociation != null && !SelectedAssociation.IsReadOnly
                    && (SecurityRecord.HasCAC || Provider.Handle == SelectedSuperBill.Owner.IEN || IsManager(SelectedSuperBill)));

        /// <summary>Opens the lookup of the kind; null when the user cancels.</summary>
        private AssociationRecord LookupAssoc(string assocType)
        {
            AssociationRecord assoc = null;
            // Each case shows a modal lookup whose callback fills the local assoc. ShowDialog
            // blocks until that callback has run, so assoc is set when the switch ends. The
            // description comes from a different field of each lookup's result, and a type with no
            // case leaves assoc null.
            switch (assocType)
            {
                case "CPT":
                    var cptVm = new LookupProcedureViewModel("");
                    var cptDlg = new LookupProcedureView { Context = cptVm };
                    cptVm.CloseCallback = r => { cptDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.Narrative }; };
                    cptDlg.ShowDialog();
                    break;
                case "CPT MODIFIER":
                    var modVm = new LookupCPTModViewModel(SelectedItem, "") { Title = "Lookup CPT Modifier", AssocType = assocType };
                    var modDlg = new LookupCPTModView { Context = modVm };
                    // The modifier description joins code and item with one space: code "AB" and
                    // item "text" give "AB text".
                    modVm.CloseCallback = r => { modDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.Code + " " + r.Item }; };
                    modDlg.ShowDialog();
                    break;
                case "ICD PROCEDURE":
                    var icdVm = new LookupICDProcViewModel("") { Title = "Lookup ICD Procedure" };
                    var icdDlg = new LookupICDProcView { Context = icdVm };
                    icdVm.CloseCallback = r => { icdDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.Item }; };
                    icdDlg.ShowDialog();
                    break;
                case "SKIN TEST":
                    var skVm = new LookupSkinTestViewModel("") { Title = "Lookup Skin Test" };
                    var skDlg = new LookupSkinTestView { Context = skVm };
                    skVm.CloseCallback = r => { skDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.Item }; };
                    skDlg.ShowDialog();
                    break;
                case "IMMUNIZATION":
                    var immVm = new LookupImmViewModel("") { Title = "Lookup Vaccine" };
                    var immDlg = new LookupImmView { Context = immVm };
                    immVm.CloseCallback = r => { immDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.Name }; };
                    immDlg.ShowDialog();
                    break;
                case "HEALTH FACTOR":
                    var hfVm = new LookupHfViewModel();
                    var hfDlg = new LookupHfView { Context = hfVm };
                    hfVm.CloseCallback = r => { hfDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.Topic }; };
                    hfDlg.ShowDialog();
                    break;
                case "EDUCATION TOPIC":
                    // The education lookup is the only one given the current category and item.
                    var edVm = new LookupEdViewModel("") { SuperBill = SelectedSuperBill, Item = SelectedItem };
                    var edDlg = new LookupEdView { Context = edVm };
                    edVm.CloseCallback = r => { edDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.TopicName }; };
                    edDlg.ShowDialog();
                    break;
                case "EXAM":
                    var exVm = new LookupExamViewModel("") { Title = "Lookup Exam" };
                    var exDlg = new LookupExamView { Context = exVm };
                    exVm.CloseCallback = r => { exDlg.Close(); if (r != null) assoc = new AssociationRecord { ValueID = r.IEN, Description = r.Item }; };
                    exDlg.ShowDialog();
                    break;
            }
            // Type is set once for every case, using the same string that chose the lookup.
            if (assoc != null) assoc.Type = assocType;
            return assoc;
        }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand => GetCommand("CloseCommand",
            _ =>
            {
                // IsClosing becomes true only on this path; SaveCommand passes the selected
                // category to the callback and leaves IsClosing false.
                IsClosing = true;
                CloseCallback?.Invoke(null);
            }, _ => true);

        public ICommand SaveCommand
            => GetCommand("SaveCommand", _ => CloseCallback?.Invoke(SelectedSuperBill), _ => true);

        private string _assocType;

        private int _selectedCount;

        #endregion

        private ObservableCollection<ItemRecord> _selectedItems;
    }
}
