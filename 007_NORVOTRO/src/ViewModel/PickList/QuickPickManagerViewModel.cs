/*
 * Backs a WPF window that manages SNOMED pick lists. It loads the current provider's pick lists,
 * shows the items of the selected list, and exposes commands that add, delete, regroup, restate,
 * zero the frequency of, merge, query, import and export items through PickListRepos and modal
 * child dialogs. Choosing a list through SelectedPickList clears the item selection and reloads
 * Items. Most item commands end by reloading Items so the grid shows what the repository returns.
 * Child dialogs report back through their own CloseCallback, which closes the dialog and applies
 * the result, while the window's CloseCallback receives null from CloseCommand or the selected
 * list from SaveCommand.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.View.PickList;
using NORVOTRO.Util;
using Microsoft.Win32;
using FENLEVEL.VC.Common;
using BEHSNMDSvc;


namespace NORVOTRO.ViewModel.PickList
{
    /// <summary>
    /// The constructor stores the last constructed instance in a static field, so other code can
    /// reach it through Get.
    /// </summary>
    public class QuickPickManagerViewModel : BaseViewModel, ICloseCommandProvider
    {

        #region Data Members
        /// <summary>
        /// Column separator of the import/export file format. ExportToTabbedFile writes with it and
        /// ImportFromTabbedFile splits on it, so both must keep using the same value.
        /// </summary>
        private const string TAB = "\t";
        /// <summary>
        /// Holds the most recently constructed instance. Each constructor call overwrites it, and
        /// it stays null until the first one runs.
        /// </summary>
        private static QuickPickManagerViewModel _instance;

        #endregion

        #region Properties
        /// <summary>
        /// Read from VCInit on every access, with nothing cached. Handle is the owner argument when
        /// loading lists, and Name labels the owner of an imported list.
        /// </summary>
        private CSS_User.ICSS_User Provider
        {
            get { return FENLEVEL.VC.Common.VCInit.VCUser(); }
        }
        /// <summary>
        /// Also read on every access. AddCommand uses it to find the SNOMED lookup service by its
        /// ProgID.
        /// </summary>
        private SELNONEX.ICSS_Session Session
        {
            get { return FENLEVEL.VC.Common.VCInit.VCSession(); }
        }


        /// <summary>
        /// Called with null by CloseCommand and with SelectedPickList by SaveCommand. If it was
        /// never assigned, both commands skip the call.
        /// </summary>
        public Action<PickListRecord> CloseCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt by GetGroups each time the group dialog opens, so it reflects the current Items.
        /// </summary>
        private List<string> Groups { get; set; }



        private string _headerGroup = "Group";

        /// <summary>
        /// Column header text. The five header properties form the first row written by
        /// ExportToTabbedFile, in the same order as each item's fields, so changing one renames
        /// that export column.
        /// </summary>
        public string HeaderGroup
        {
            get
            {
                return _headerGroup;
            }
            set
            {
                _headerGroup = value;
                NotifyPropertyChanged("HeaderGroup");
            }
        }
        private string _headerSNOMEDDesc = "SNOMED Desc";

        public string HeaderSNOMEDDesc
        {
            get
            {
                return _headerSNOMEDDesc;
            }
            set
            {
                _headerSNOMEDDesc = value;
                NotifyPropertyChanged("HeaderSNOMEDDesc");
            }
        }
        private string _headerStatus = "Status";

        public string HeaderStatus
        {
            get
            {
                return _headerStatus;
            }
            set
            {
                _headerStatus = value;
                NotifyPropertyChanged("HeaderStatus");
            }
        }
        private string _headerSNOMEDConceptID = "SNOMED Concept ID";

        public string HeaderSNOMEDConceptID
        {
            get
            {
                return _headerSNOMEDConceptID;
            }
            set
            {
                _headerSNOMEDConceptID = value;
                NotifyPropertyChanged("HeaderSNOMEDConceptID");
            }
        }
        private string _headerSNOMEDDescID = "SNOMED Desc ID";

        public string HeaderSNOMEDDescID
        {
            get
            {
                return _headerSNOMEDDescID;
            }
            set
            {
                _headerSNOMEDDescID = value;
                NotifyPropertyChanged("HeaderSNOMEDDescID");
            }
        }


        /// <summary>
        /// Replaced as a whole by LoadAllPickLists and EditPickListsCommand rather than edited in
        /// place. The same collection is handed to the edit, merge and query dialogs.
        /// </summary>
        private ObservableCollection<PickListRecord> _pickLists = new ObservableCollection<PickListRecord>();

        public ObservableCollection<PickListRecord> PickLists
        {
            get { return _pickLists; }
            set
            {
                _pickLists = value;
                NotifyPropertyChanged("PickLists");
            }
        }

        private PickListRecord _selectedPickList;

        /// <summary>
        /// Null assignments are ignored, so a lookup by FirstOrDefault that finds nothing leaves
        /// the previous list selected. A non-null value always reloads the items, even when it is
        /// the list already selected.
        /// </summary>
        public PickListRecord SelectedPickList
        {
            get { return _selectedPickList; }
            set
            {
                if (value != null)
                {
                    _selectedPickList = value;
                    // Clearing SelectedItem first makes LoadPickListItems take its else branch.
                    // After switching lists, the first item of the new list is selected instead of
                    // an item matched by IEN.
                    SelectedItem = null;
                    if (SelectedItems != null)
                        SelectedItems.Clear();
                    // The old items are cleared and the change is announced. DoEvents then lets
                    // the grid draw the empty list before the blocking load runs.
                    Items.Clear();
                    NotifyPropertyChanged("Items");
                    DoEvents();
                    Items = LoadPickListItems();
                    NotifyPropertyChanged("SelectedPickList");
                }
            }
        }

        /// <summary>
        /// Runs the WPF dispatcher in a nested frame until a Background-priority callback ends it.
        /// Background is below the render, input and data binding priorities, so pending work of
        /// those kinds is processed before the method returns.
        /// </summary>
        private static void DoEvents()
        {
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();

            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                new System.Threading.SendOrPostCallback(
                delegate(object arg)
                {
                    System.Windows.Threading.DispatcherFrame f = arg as System.Windows.Threading.DispatcherFrame;
                    if (f != null)
                        f.Continue = false;
                }
                    ), frame);

            // Blocks here and keeps pumping messages until the queued callback sets Continue to
            // false.
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        private ObservableCollection<ItemRecord> _items = new ObservableCollection<ItemRecord>();
        /// <summary>
        /// Null is ignored, so the grid is never bound to a null collection. Reloads swap in a new
        /// collection instead of editing the existing one.
        /// </summary>
        public ObservableCollection<ItemRecord> Items
        {
            get { return _items; }
            set
            {
                if (value != null)
                {
                    _items = value;
                    NotifyPropertyChanged("Items");
                }
            }
        }

        private ObservableCollection<ItemRecord> _selectedItems;
        /// <summary>
        /// Only a non-empty collection is accepted, and null or empty assignments are dropped. Once
        /// set, the property keeps its collection, which SelectedPickList empties with Clear.
        /// Commands iterate it as the batch of items to act on.
        /// </summary>
        public ObservableCollection<ItemRecord> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                if (value != null && value.Count > 0)
                {
                    _selectedItems = value;
                    NotifyPropertyChanged("SelectedItems");
                }
            }
        }

        private ItemRecord _selectedItem;
        /// <summary>
        /// The single current item. The Delete, Group, Status and ZeroFreq commands are enabled by
        /// it, even though they act on SelectedItems.
        /// </summary>
        public ItemRecord SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Requires SelectedPickList to be set. Fetches the selected list's items by its SIEN and
        /// then restores a selection. With a current item, the item with the same IEN in the new
        /// collection becomes SelectedItem, so the selection survives a reload; if no IEN matches,
        /// SelectedItem keeps the old object. With no current item, the first item is chosen.
        /// Example: the current item has IEN 42 and the reload returns IENs 40, 42 and 45, so the
        /// new IEN 42 object becomes SelectedItem with IsSelected true.
        /// </summary>
        private ObservableCollection<ItemRecord> LoadPickListItems()
        {
            // The wait cursor lasts for the load. It is restored when the using block ends, also
            // on an exception.
            using (new BusyCursor(Cursors.Wait))
            {
                ObservableCollection<ItemRecord> items = PickListRepos.LoadPickListItems(SelectedPickList.Record.SIEN);

                if (SelectedItem != null)
                {
                    ItemRecord pItem = items.FirstOrDefault(item => item.IEN == SelectedItem.IEN);
                    if (pItem != null)
                    {
                        SelectedItem = pItem;
                        SelectedItem.IsSelected = true;
                    }
                }
                else if (items != null && items.Count > 0)
                {
                    SelectedItem = items[0];
                    SelectedItem.IsSelected = true;
                }
                return items;
            }
        }

        /// <summary>
        /// Set to true only by CloseCommand, before CloseCallback runs. SaveCommand leaves it
        /// false.
        /// </summary>
        public bool IsClosing
        {
            get;
            private set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Registers this instance for Get. Creating another view model replaces the one that Get
        /// returns.
        /// </summary>
        public QuickPickManagerViewModel()
        {
            _instance = this;
        }

        public static QuickPickManagerViewModel Get()
        {
            return _instance;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Counts the selected items with a positive frequency, which enables ZeroFreqCommand.
        /// Example: selected frequencies 0, 3 and 7 give 2. A null SelectedItems gives 0.
        /// </summary>
        private int GetCount()
        {
            int count = 0;
            if (SelectedItems != null)
                count += SelectedItems.Count(item => item.Freq > 0);
            return count;
        }


        /// <summary>
        /// Reloads the lists for the current provider's handle and then selects the first one.
        /// Through the SelectedPickList setter, that also reloads Items. An empty result leaves
        /// SelectedPickList unchanged.
        /// </summary>
        private void LoadAllPickLists()
        {
            using (new BusyCursor(Cursors.Wait))
            {
                PickLists = PickListRepos.LoadPickLists(0, 0, Provider.Handle, PickListRepos.HasCACKey, 0, false);
            }
            if (PickLists.Count > 0)
                SelectedPickList = PickLists.FirstOrDefault();
        }

        /// <summary>
        /// Builds the choices for the group dialog. An empty string comes first, followed by each
        /// distinct non-null group from Items in order of first appearance. Example: groups A,
        /// null, B, A give "", A, B. Matching is exact, so "a" and "A" both stay in the list.
        /// </summary>
        private void GetGroups()
        {
            Groups = new List<string>();
            Groups.Add("");
            foreach (var item in Items)
            {
                if (item.Group != null && !Groups.Contains(item.Group))
                    Groups.Add(item.Group);
            }
        }

        /// <summary>
        /// Writes all of Items, not only the selected ones, to sFile as tab-separated text. The
        /// first row is the header built from the Header properties; each following row holds one
        /// item's group, description, status, concept ID and description ID. A null field becomes
        /// an empty column, because string concatenation treats null as empty. Exceptions are shown
        /// in a message box and are not rethrown.
        /// </summary>
        private void ExportToTabbedFile(string sFile)
        {
            using (new BusyCursor(Cursors.Wait))
            {
                try
                {
                    // This StreamWriter constructor overwrites any existing file at the path.
                    System.IO.StreamWriter file = new System.IO.StreamWriter(sFile);

                    String row = HeaderGroup + TAB + HeaderSNOMEDDesc + TAB + HeaderStatus + TAB + HeaderSNOMEDConceptID + TAB + HeaderSNOMEDDescID;
                    file.WriteLine(row);
                    foreach (var item in Items)
                    {
                        row = item.Group + TAB + item.SNOMEDDesc + TAB + item.Status + TAB + item.SNOMEDConceptID + TAB + item.SNOMEDDescID;
                        file.WriteLine(row);
                    }

                    file.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads sFile into new ItemRecords, one per non-empty line. The five tab-separated fields
        /// are taken in the same order that ExportToTabbedFile writes them, and each record is
        /// marked as selected. On an exception the message is shown, and the records read before
        /// the failure are still returned.
        /// </summary>
        private ObservableCollection<ItemRecord> ImportFromTabbedFile(string sFile)
        {
            ObservableCollection<ItemRecord> pList = new ObservableCollection<ItemRecord>();
            using (new BusyCursor(Cursors.Wait))
            {
                try
                {
                    System.IO.StreamReader file = new System.IO.StreamReader(sFile);

                    // Peek returns -1 at the end of the stream, which ends the loop.
                    while (file.Peek() >= 0)
                    {
                        //String for each row.
                        String rowData = file.ReadLine();
                        if (rowData != null && !rowData.IsEmpty())
                        {
                            // Only the five file fields and IsSelected are set; IEN, frequency and
                            // the other fields keep their defaults.
                            ItemRecord item = new ItemRecord
                            {
                                Group = rowData.Piece(TAB, 1),
                                SNOMEDDesc = rowData.Piece(TAB, 2),
                                Status = rowData.Piece(TAB, 3),
                                SNOMEDConceptID = rowData.Piece(TAB, 4),
                                SNOMEDDescID = rowData.Piece(TAB, 5),
                                IsSelected = true
                            };
                            pList.Add(item);
                        }
                    }
                    file.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            return pList;
        }
        #endregion

        #region Commands

        /// <summary>
        /// Opens the pick list editor on the shared PickLists collection. When it closes with a
        /// list, the lists are reloaded: with 0 as the owner argument when a CAC key is present,
        /// otherwise by the provider's handle. The reload yields new objects, so the edited list is
        /// found again by Record.Str. If no name matches, the result is null, and the setter
        /// ignores it and keeps the old selection.
        /// </summary>
        public ICommand EditPickListsCommand
        {
            get
            {
                return GetCommand("EditPickListsCommand",
                                  _ =>
                                  {
                                      PickListManagerViewModel context = new PickListManagerViewModel
                                      {
                                          Title = "Edit PickList",
                                          PickLists = PickLists,
                                          SelectedPickList = SelectedPickList
                                      };
                                      PickListManagerView dlg = new PickListManagerView
                                      {
                                          Context = context
                                      };
                                      // Assigned before ShowDialog because ShowDialog blocks until
                                      // the dialog closes, and this callback is what closes it and
                                      // applies the result.
                                      context.CloseCallback = pl => 
                                      {
                                          dlg.Close();
                                          if (pl != null)
                                          {
                                              if (PickListRepos.HasCACKey)
                                              {
                                                  PickLists = PickListRepos.LoadPickLists(0, 0, 0, PickListRepos.HasCACKey, 0, false);
                                              }
                                              else
                                              {
                                                  PickLists = PickListRepos.LoadPickLists(Provider.Handle);
                                              }
                                              SelectedPickList = (PickLists == null ? null
                                                                          : PickLists.FirstOrDefault(p => p.Record.Str == pl.Record.Str));
                                          }
                                      };
                                      dlg.ShowDialog();
                                   },
                                  _ => true);

            }
        }

        /// <summary>
        /// Asks the SNOMED lookup service for a term and adds it to the selected list. Execute
        /// returns a caret-delimited string whose pieces are read as description ID, concept ID,
        /// description, mapped ICD code and status code; the description also serves as the user
        /// narrative. The new record has IEN 0 and an empty group, rank and qualifiers. A term
        /// whose concept ID and description ID pair is already in Items is rejected with a message.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return GetCommand("AddCommand",
                                  _ =>
                                  {
                                      try
                                      {
                                          // Any failure in the lookup, the cast or Execute is
                                          // caught below and shown as a message.
                                          SNMDSVC snmdsvc = (SNMDSVC)Session.FindServiceByProgID("BEHSNMDSVC.SNMDSVC");
                                          String strVal = snmdsvc.Execute();
                                          // Both ID pieces must be non-empty, or nothing is added
                                          // and no message appears. Example: "111^222^Asthma"
                                          // passes this check, while "^222^Asthma" is dropped.
                                          if (strVal.Piece("^", 1) != "" && strVal.Piece("^", 2) != "")
                                          {
                                              ItemRecord pickListItem = new ItemRecord
                                              {
                                                  SNOMEDDescID = strVal.Piece("^", 1),
                                                  SNOMEDConceptID = strVal.Piece("^", 2),
                                                  SNOMEDDesc = strVal.Piece("^", 3),
                                                  MappedICD = strVal.Piece("^", 4),
                                                  IEN = 0,
                                                  Group = "",
                                                  InUse = false,
                                                  IsSelected = true,
                                                  Qualifiers = "",
                                                  Rank = "",
                                                  Status = ProblemStatus.FromCode(strVal.Piece("^", 5)).Name,
                                                  UserNarrative = strVal.Piece("^", 3)
                                              };
                                              // Duplicates are found by concept ID and description
                                              // ID together. The same concept with another
                                              // description ID is allowed.
                                              ItemRecord i = Items.FirstOrDefault(item => item.SNOMEDConceptID == pickListItem.SNOMEDConceptID && item.SNOMEDDescID == pickListItem.SNOMEDDescID);
                                              if (i == null)
                                              {           
                                                  // Save PickList Item
                                                  OperationResult result = PickListRepos.SavePickListItem(SelectedPickList.Record.SIEN, pickListItem);
                                                  // A null StatusOk counts as success, so only an
                                                  // explicit false reports an error. The other
                                                  // commands use the same test.
                                                  if (result.StatusOk != null && !(bool) result.StatusOk)
                                                  {
                                                      ShowMessage("Error Adding PickList Item, " + result.Message, "Add PickList Item");
                                                  }
                                                  else
                                                      Items = LoadPickListItems();
                                              }
                                              else
                                              {
                                                  ShowMessage("PickList item (" + i.SNOMEDDesc + ") already is in PickList: " + SelectedPickList.Record.Str + ".", "SNOMED Item cannot be added.");
                                              }
                                          }
                                      }
                                      catch (Exception ex)
                                      {
                                          ShowMessage(ex.Message, "Add PickList Item Error");
                                      }
                                  },
                                  _ => true);

            }
        }

        /// <summary>
        /// After confirmation, each item in SelectedItems is deleted using the list's Record.IEN
        /// and the item's IEN. A success removes the item from Items, and a failure shows a message
        /// and goes on to the next item. An exception ends the loop. Items is reloaded in every
        /// confirmed case.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return GetCommand("DeleteCommand",
                                  _ =>
                                  {
                                      string response;
                                      const bool confirmByDefault = false;
                                      // Pluralizes the count: 1 gives "1 PickList item selected"
                                      // and 3 gives "3 PickList items selected". Declining leaves
                                      // everything unchanged.
                                      bool response1 = ConfirmMessage("Delete Items", SelectedItems.Count.ToString() + " PickList item" + (SelectedItems.Count == 1 ? "" : "s") + " selected", "Are you sure that you want to delete the selected PickList items?",
                                                                      out response, confirmByDefault);
                                      if (response1)
                                      {
                                          using (new BusyCursor(Cursors.Wait))
                                              try
                                              {
                                                  foreach (var item in SelectedItems)
                                                  {
                                                      OperationResult result = PickListRepos.DeletePickListItem(SelectedPickList.Record.IEN, item.IEN);
                                                      if (result.StatusOk != null && (bool)result.StatusOk)
                                                      {
                                                          Items.Remove(item);
                                                      }
                                                      else
                                                      {
                                                          ShowMessage(result.Message, "Delete PickList Items Error");        
                                                      }
                                                  }
                                              }
                                              catch (Exception ex)
                                              {
                                                  ShowMessage(ex.Message, "Delete PickList Items Error");
                                              }
                                          Items = LoadPickListItems();
                                      }  
                                  },
                                  cp => SelectedItem != null);

            }
        }

        /// <summary>
        /// Collects the existing groups, then opens the group dialog. A non-null group is set on
        /// each selected item, and each item is saved in turn. The group changes on the local item
        /// before its save, so after a failed save that item shows the new group until the reload
        /// replaces Items.
        /// </summary>
        public ICommand GroupCommand
        {
            get
            {
                return GetCommand("GroupCommand",
                                  _ =>
                                  {
                                      // Must run before the dialog is built, because the dialog
                                      // receives the Groups list that this call creates.
                                      GetGroups();
                                      GroupEditViewModel context = new GroupEditViewModel 
                                      { 
                                          Groups = Groups, Title = "Change the Group for " + SelectedItems.Count.ToString() + " PickList item(s)"
                                      };
                                      GroupEditView dlg = new GroupEditView
                                      {
                                          Context = context
                                      };
                                      context.CloseCallback = group =>
                                      {
                                          dlg.Close();
                                          if (group != null)
                                          {
                                              using (new BusyCursor(Cursors.Wait))
                                              {
                                                  foreach (var item in SelectedItems)
                                                  {
                                                      item.Group = group;
                                                      OperationResult result = PickListRepos.SavePickListItem(SelectedPickList.Record.SIEN, item);
                                                      if (result.StatusOk != null && !(bool)result.StatusOk)
                                                      {
                                                          ShowMessage(result.Message, "SavePickListItem error");
                                                      }
                                                  }
                                              }
                                              Items = LoadPickListItems();
                                          }
                                      };
                                      dlg.ShowDialog();
                                  },
                                  cp => SelectedItem != null);
            }
        }

        /// <summary>
        /// Opens the status dialog and, for a non-null status, sets it on each selected item and
        /// saves that item. Failed saves are reported one at a time and the loop goes on. The final
        /// reload replaces any local values that did not save.
        /// </summary>
        public ICommand StatusCommand
        {
            get
            {
                return GetCommand("StatusCommand",
                                  _ =>
                                  {
                                      StatusEditViewModel context = new StatusEditViewModel { Title = "Change the Status for " + SelectedItems.Count.ToString() + " PickList item(s)" };
                                      StatusEditView dlg = new StatusEditView
                                      {
                                          Context = context
                                      };
                                      context.CloseCallback = status =>
                                      {
                                          dlg.Close();
                                          if (status != null)
                                          {
                                              using (new BusyCursor(Cursors.Wait))
                                              {
                                                  foreach (var item in SelectedItems)
                                                  {
                                                      item.Status = status;
                                                      OperationResult result = PickListRepos.SavePickListItem(SelectedPickList.Record.SIEN, item);
                                                      if (result.StatusOk != null && !(bool)result.StatusOk)
                                                      {
                                                          ShowMessage(result.Message, "SavePickListItem error");
                                                      }
                                                  }
                                              }
                                              Items = LoadPickListItems();
                                          }
                                      };
                                      dlg.ShowDialog();
                                  },
                                  cp => SelectedItem != null);
            }
        }

        /// <summary>
        /// Offers the same PickLists collection as both source and target, with the selected list
        /// as the default target. After a successful merge, LoadAllPickLists replaces PickLists and
        /// selects its first list, and the target is then selected again by SIEN. When the merge
        /// reports an error, the lists are not reloaded and the target is looked up in the current
        /// collection.
        /// </summary>
        public ICommand MergeCommand
        {
            get
            {
                return GetCommand("MergeCommand",
                    _ =>
                    {
                        PickListMergeViewModel context = new PickListMergeViewModel
                        {
                            Title = "Merge PickList",
                            FromPickLists = PickLists,
                            ToPickLists = PickLists,
                            ToPickList = SelectedPickList
                        };
                        PickListMergeView dlg = new PickListMergeView
                        {
                            Context = context
                        };
                        context.CloseCallback = (fromPickList, toPickList) =>
                        {
                            dlg.Close();
                            if (fromPickList != null && toPickList != null)
                            {
                                using (new BusyCursor(Cursors.Wait))
                                {
                                    // Both lists are passed as records. Which one receives the
                                    // items is up to MergePickLists, and the callback's argument
                                    // order is from, then to.
                                    OperationResult result = PickListRepos.MergePickLists(fromPickList, toPickList);
                                    if (result.StatusOk != null && !(bool)result.StatusOk)
                                    {
                                        ShowMessage(result.Message, "MergePickLists error");
                                    }
                                    else
                                    {
                                        LoadAllPickLists();
                                    }
                                }
                                // Reselects the target by its SIEN in the reloaded PickLists
                                // collection, which holds new records.
                                SelectedPickList = PickLists.FirstOrDefault(p => p.Record.SIEN == toPickList.Record.SIEN);
                                BaseViewModel.ShowMessage("Merged PickList: " + fromPickList.Record.Str + " items into PickList: " + toPickList.Record.Str, "Merged PickList");
                            }
                        };
                        dlg.ShowDialog();
                    },
                    param => SelectedPickList != null);
            }
        }

        /// <summary>
        /// Sends the query record built in the dialog to QueryPickLists, and shows the result's
        /// Code as the number of records returned. Afterwards the list named in the query record is
        /// selected by SIEN and its items are reloaded, whether or not the query reported an error.
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                return GetCommand("QueryCommand",
                    _ =>
                    {
                        PickListQueryViewModel context = new PickListQueryViewModel
                        {
                            Title = "Query for PickList Items",
                            PickLists = PickLists,
                            SelectedPickList = SelectedPickList
                        };
                        PickListQueryView dlg = new PickListQueryView
                        {
                            Context = context
                        };
                        context.CloseCallback = queryRecord =>
                        {
                            dlg.Close();
                            if (queryRecord != null)
                            {
                                // Declared outside the using block so the completion message after
                                // it can read Code.
                                OperationResult result;
                                using (new BusyCursor(Cursors.Wait))
                                {
                                    result = PickListRepos.QueryPickLists(queryRecord);
                                    if (result.StatusOk != null && !(bool)result.StatusOk)
                                    {
                                        ShowMessage("QueryCommand error: " + result.Message, "QueryPickLists error");
                                    }
                                }
                                // The list is selected by its SIEN in PickLists.
                                SelectedPickList = PickLists.FirstOrDefault(p => p.Record.SIEN == queryRecord.PickList.Record.SIEN);
                                Items = LoadPickListItems();
                                ShowMessage("Query Complete: Returned " + result.Code + " records.", "QueryPickLists Finished");
                            }
                        };
                        dlg.ShowDialog();
                    },
                    param => SelectedPickList != null);
            }
        }

        /// <summary>
        /// Runs three nested modal steps. First a file is chosen. Next the name of a new list is
        /// confirmed or changed; it is prefilled from the file name and owned by the current
        /// provider. Last, the user picks which parsed rows to import. The file is parsed only
        /// after a name is accepted. When the import dialog returns a list, all lists are reloaded
        /// and newPickList is selected, which loads its items by its SIEN.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return GetCommand("ImportCommand",
                    _ =>
                    {
                        // Configure open file dialog box
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.DefaultExt = "zgp";
                        dlg.FilterIndex = 1;
                        dlg.Title = "Import SNOMED PickLists";
                        dlg.CheckFileExists = true;
                        dlg.Filter = "SNOMED Pick Lists (*." + dlg.DefaultExt + ")|*." + dlg.DefaultExt;

                        // Show open file dialog box
                        dlg.ShowDialog();

                        // A cancelled dialog leaves FileName empty, so this check catches a
                        // cancel.
                        string sFile = dlg.FileName;
                        if (sFile != "")
                        {
                            // Create new PickList to hold items
                            PickListRecord newPickList = new PickListRecord
                            {
                                Owner = new StringId(Provider.Name, Provider.Handle),
                                Record = { Str = System.IO.Path.GetFileNameWithoutExtension(dlg.SafeFileName) } // whatever the name of the file was
                            };

                            // Fire up a  dialog to set PickList name
                            PickListAddViewModel context = new PickListAddViewModel
                            {
                                Title = "Import PickList - Set name of PickList",
                                NewPickList = newPickList
                            };
                            PickListAddView dlg2 = new PickListAddView
                            {
                                Context = context
                            };
                            context.CloseCallback = npl =>
                            {
                                 dlg2.Close();
                                 if (npl != null)
                                 {
                                     // Import items from tabbed file
                                     ObservableCollection<ItemRecord> items = ImportFromTabbedFile(sFile);

                                     // Fire up a dialog to match imported items to SNOMED concepts, frequency & status settings
                                     PickListImportViewModel context2 = new PickListImportViewModel
                                     {
                                         Title = "Imported PickList Items from file: " + sFile,
                                         PickList = newPickList,
                                         PickListItems = items,
                                         ImportText = "Select which entries you wish to import to PickList: " + newPickList.Record.Str + ", then click Import"
                                     };
                                     PickListImportView dlg3 = new PickListImportView
                                     {
                                         Context = context2
                                     };

                                     context2.CloseCallback = nipl =>
                                     {
                                         dlg3.Close();
                                         if (nipl != null)
                                         {
                                             // Update list of PickLists
                                             LoadAllPickLists();
                                             // Selects the object built in this command, not a
                                             // record from the reloaded collection.
                                             SelectedPickList = newPickList;
                                         }
                                     };
                                     dlg3.ShowDialog();
                                 }
                            };
                            dlg2.ShowDialog();
                        }
                    },
                    param => true);
            }
        }

        /// <summary>
        /// Writes the selected list's Items to a .zgp file chosen in a save dialog. ShowDialog
        /// returns a nullable bool, so only an explicit true goes on; false or null cancels.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                return GetCommand("ExportCommand",
                    _ =>
                    {
                        // Configure save file dialog box
                        SaveFileDialog dlg = new SaveFileDialog();
                        dlg.DefaultExt = "zgp"; 
                        dlg.FilterIndex = 1;
                        dlg.Filter = "SNOMED Pick Lists (*." + dlg.DefaultExt + ")|*." + dlg.DefaultExt;

                        // Show save file dialog box
                        Nullable<bool> result = dlg.ShowDialog();

                        // Save document
                        if (result == true)
                        {
                            ExportToTabbedFile(dlg.FileName);
                            FENLEVEL.VC.Common.Utility.ShowInfo("SNOMED PickList was saved to the file named: \r\n\r\n" + dlg.FileName, "SNOMED PickList Exported");
                        }
                    },
                    param => SelectedPickList != null);
            }
        }

        /// <summary>
        /// After confirmation, asks ProblemRepos to reset the statuses of the selected list's items
        /// by its Record.IEN. The return value is shown in the message as the number of statuses
        /// reset, and Items is reloaded to show the new statuses.
        /// </summary>
        public ICommand DefaultStatusesCommand
        {
            get
            {
                return GetCommand("DefaultStatusesCommand",
                                  _ =>
                                  {
                                      string response;
                                      const bool confirmByDefault = false;
                                      bool response1 = ConfirmMessage("Default the status of all items", 
                                                                      "This will reset the Status of all the items for PickList " + SelectedPickList.Record.Str, 
                                                                      "Do you want to reset all the Statuses for the items?",
                                                                      out response, confirmByDefault);
                                      if (response1)
                                      {
                                          using (new BusyCursor(Cursors.Wait))
                                          {
                                              ShowMessage(ProblemRepos.ResetItemStatuses(SelectedPickList.Record.IEN) + " Picklist item Statuses were reset.", "Item Statuses Reset");
                                              Items = LoadPickListItems();
                                          }
                                      }
                                  },
                                  _ => SelectedPickList != null);
            }
        }

        /// <summary>
        /// Enabled only when an item is current and at least one selected item has a positive
        /// frequency, as counted by GetCount. After confirmation, each selected item's Freq is set
        /// to 0, first locally and then through SetFreq with the list's Record.IEN. Failures are
        /// shown one item at a time and the loop continues, and Items is reloaded at the end.
        /// </summary>
        public ICommand ZeroFreqCommand
        {
            get
            {
                return GetCommand("ZeroFreqCommand",
                    _ =>
                    {
                        string response;
                        const bool confirmByDefault = false;
                        bool response1 = ConfirmMessage(
                            "Zero Frequency",
                            SelectedItems.Count.ToString() + " PickList item" + (SelectedItems.Count == 1 ? "" : "s") + " selected", 
                            "Are you sure that you want to zero the frequency count of all selected PickList items?",
                            out response, confirmByDefault);
                        if (response1)
                        {
                            foreach (var item in SelectedItems)
                            {
                                item.Freq = 0;
                                OperationResult result = PickListRepos.SetFreq(SelectedPickList.Record.IEN, item, 0);
                                if (result.StatusOk != null && !(bool)result.StatusOk)
                                {
                                    ShowMessage("Error setting Frequency to 0, " + result.Message, "Setting Frequency to Zero");
                                }
                            }
                            Items = LoadPickListItems();
                        }
                    },
                    _ => SelectedItem != null && GetCount() > 0);
            }
        }

        /// <summary>
        /// Marks the view model as closing, then calls CloseCallback with null. SaveCommand passes
        /// a list instead.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        IsClosing = true;
                        if (CloseCallback != null)
                            CloseCallback(null);
                    },
                    _ => true);
            }
        }

        /// <summary>
        /// Hands the selected list, which may be null, to CloseCallback without setting IsClosing.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        if (CloseCallback != null)
                            CloseCallback(SelectedPickList);
                    },
                    _ => true);
            }
        }

        #endregion
    }
}
