/*
 * Lets the user pick items from a selected pick list and returns the chosen items to the caller
 * through CloseCallback. Init runs a security check, stores the encounter's problem list and loads
 * the pick lists. Choosing a pick list loads its items into a grouped view and flags items already
 * on the problem list. Each item selection is then checked against single-select mode, synonyms
 * and existing problems. Save and SaveAsPOV hand the selected items to CloseCallback, Close passes
 * null, and the quick pick manager dialog reloads the lists and restores a selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View.PickList;
using FENLEVEL.VC.Common;

namespace NORVOTRO.ViewModel.PickList
{
    public class PickListViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Single shared instance returned by Get; the public constructor still allows separate
        /// instances.
        /// </summary>
        private static readonly PickListViewModel Instance = new PickListViewModel();
        public static bool CanManagePickList { get; set; }
        /// <summary>
        /// Builds a new NewEncounter on every read, so each use of LocationIEN reads it afresh.
        /// </summary>
        private NewEncounter Encounter
        {
            get { return new NewEncounter(); }
        }
        /// <summary>
        /// Starts empty rather than null, so CanEnableSave and the commands can run before any pick
        /// list is chosen.
        /// </summary>
        private ObservableCollection<ItemRecord> _pickListItems = new ObservableCollection<ItemRecord>();
        private CSS_User.ICSS_User Provider
        {
            get { return VCInit.VCUser(); }
        }

        public PickListViewModel() { }

        private ObservableCollection<PickListRecord> _pickLists;
        private int _itemsCount;
        private bool _showAll;
        private PickListRecord _selectedPickList;
        private ICollectionView _pickListSortedView;
        private ItemRecord _selectedItem;
        private string _warning;

        public static PickListViewModel Get()
        {
            return Instance;
        }

        public Action<List<ItemRecord>> CloseCallback { get; set; }
        /// <summary>
        /// Problems must be assigned before PickLists and SelectedPickList, because selecting a
        /// pick list runs FlagInUseProblems on Problems.
        /// </summary>
        public void Init(string title, bool singlePLItem, ObservableCollection<ProblemRecord> listproblems)
        {
            // check security
            string secmsg = InitSecurity("FENBEBEX DISABLE POV EDITING", "BGOZ VPOV EDIT"); if (secmsg != "") ShowMessage(secmsg, "Security Check");

            Warning = "";
            Title = title;
            SinglePLItem = singlePLItem;
            Problems = listproblems;
            using (new BusyCursor(Cursors.Wait))
            {
                PickLists = PickListRepos.LoadPickLists(Encounter.LocationIEN, Provider.Handle, 0, ShowAll);
            }
            try
            {
                if (PickLists != null)
                {
                    // Assigning the first list goes through the SelectedPickList setter, which
                    // loads and flags that list's items; an empty result gives null, which the
                    // setter ignores.
                    SelectedPickList = PickLists.FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            // Set to true on every Init, whatever the security check returned.
            PickListViewModel.CanManagePickList = true;
        }

        public bool SinglePLItem { get; set; }

        public bool NotSinglePLItem
        {
            get { return !SinglePLItem; }
        }

        public ObservableCollection<ProblemRecord> Problems { get; set; }

        #region -- Public Properties --
        /// <summary>
        /// Gets or sets the PickList.
        /// </summary>
        public ObservableCollection<PickListRecord> PickLists
        {
            get
            {
                return _pickLists;
            }
            set
            {
                _pickLists = value;
                NotifyPropertyChanged("PickLists");               
            }
        }

        public int ItemsCount
        {
            get { return _itemsCount; }
            set
            {
                _itemsCount = value;
                NotifyPropertyChanged("ItemsCount");
            }
        }

        /// <summary>
        /// Gets or sets the ShowAll.
        /// </summary>
        public bool ShowAll
        {
            get
            {
                return _showAll;
            }
            // Each assignment reloads the lists from the repository with the new flag; no change
            // notification is raised for ShowAll itself.
            set
            {
                _showAll = value;
                PickLists = PickListRepos.LoadPickLists(Encounter.LocationIEN, Provider.Handle, 0, _showAll);
               
            }
        }
        /// <summary>
        /// Gets or sets the PickListItems.
        /// </summary>
        public ObservableCollection<ItemRecord> PickListItems
        {
            get
            {
                return _pickListItems;
            }
            // The value must not be null, since its Count is read to update ItemsCount before the
            // change is announced.
            set
            {
                _pickListItems = value;
                ItemsCount = _pickListItems.Count;
                NotifyPropertyChanged("PickListItems");
            }
        }
        /// <summary>
        /// Gets or sets the SelectedPickList.
        /// </summary>
        public PickListRecord SelectedPickList
        {
            get
            {
                return _selectedPickList;
            }
            set
            {
                // Null is ignored, so once a list is chosen the selection can't be cleared through
                // this setter.
                if (value != null)
                {
                    _selectedPickList = value;
                    using (new BusyCursor(Cursors.Wait))
                    {
                        PickListItems = PickListRepos.LoadPickListItems(_selectedPickList.Record.SIEN);
                        // The items are shown through their default collection view, grouped by
                        // each item's Group property.
                        PickListSortedView = CollectionViewSource.GetDefaultView(PickListItems);
                        PickListSortedView.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
                        // Runs after the new items are loaded, so every item of the new list
                        // starts unselected and has InUse set from the problem list.
                        FlagInUseProblems(Problems);
                        NotifyPropertyChanged("SelectedPickList");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the PickListSortedView.
        /// </summary>
        public ICollectionView PickListSortedView
        {
            get
            {
                return _pickListSortedView;
            }
            set
            {
                _pickListSortedView = value;
                NotifyPropertyChanged("PickListSortedView");
            }
        }
        /// <summary>
        /// Gets or sets the SelectedItem.
        /// </summary>
        public ItemRecord SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // This setter holds all the selection rules; the item's own IsSelected has already
                // been changed before it runs.
                if (value != null)
                {                    
                    _selectedItem = value;
                    if (SinglePLItem)
                    {
                        // The count is taken before the other items are cleared, so the warning
                        // reflects the moment this item was picked, e.g. a second checked item
                        // gives a count of 2 and sets the warning.
                        var cnt = PickListItems.Count(p => p.IsSelected);
                        if (cnt > 1)
                            Warning = "WARNING: Only one PickList Item may be selected.";
                        else
                            Warning = "";

                        // Clears every other selected item whose concept ID differs from this one,
                        // leaving one concept selected.
                        var otheransrs = PickListItems.Where(p => p.IsSelected && p.SNOMEDConceptID != _selectedItem.SNOMEDConceptID);
                        var itemRecords = otheransrs as ItemRecord[] ?? otheransrs.ToArray();
                        if (itemRecords.Any())
                        {
                            foreach (var pl in itemRecords)
                            {
                                pl.IsSelected = false;
                            }
                        }
                    }
                    else
                    {
                        // Items with the same SNOMED concept ID count as synonyms; if two are
                        // selected, the message names the first and the last match and this item
                        // is unselected.
                        var ItemsMatched = PickListItems.Where(p => p.IsSelected && p.SNOMEDConceptID == _selectedItem.SNOMEDConceptID).ToList();
                        if (ItemsMatched.Count > 1)
                        {
                            var insertedItem = ItemsMatched.FirstOrDefault();
                            var newitem = ItemsMatched.Last();
                            if (insertedItem != null)
                                ShowMessage("The selected items (" + insertedItem.SNOMEDDesc + " and " + newitem.SNOMEDDesc + ") are Synonyms and only one may be selected.", "Concept ID match for selected items");
                            _selectedItem.IsSelected = false;
                        }
                    }
                    // A problem with the same concept but a different description ID means the
                    // item would replace that problem's text. Accepting marks the item InUse,
                    // declining unselects it.
                    var problem = Problems.FirstOrDefault(p => p.SNOMEDConceptID == _selectedItem.SNOMEDConceptID && p.SNOMEDDescID != _selectedItem.SNOMEDDescID);                
                    if (problem != null)
                    {
                        string whynot;
                        // The existing description shown is the provider text, or the SNOMED
                        // description when the provider text is empty.
                        if (ConfirmMessage("Concept ID match found in Problem List", problem.SNOMEDDesc + " - already exists in the Problem List with description - " + ((problem.ProviderText == "") ? problem.SNOMEDDesc : problem.ProviderText), "Do you want to change the problem description to - " + _selectedItem.SNOMEDDesc + " ?", out whynot, false))
                        {
                            _selectedItem.InUse = true;
                        }
                        else
                        {
                            _selectedItem.IsSelected = false;
                        }

                    }
                }
            } 
        }

        public string Warning
        {
            get { return _warning; }
            set
            {
                _warning = value;
                NotifyPropertyChanged("Warning");
            }
        }

        /// <summary>
        /// Go through the current Pick List Items and flag items that are already part of Problem List
        /// as in use.
        /// </summary>
        /// <param name="problems"></param>
        private void FlagInUseProblems(ObservableCollection<ProblemRecord> problems)
        {
            // An item is flagged only when both its concept ID and its description ID match a
            // problem; a concept match alone leaves InUse false.
            foreach(var pl in PickListItems)
            {
                pl.IsSelected = false;
                var safepl = pl;
                pl.InUse = problems.Any(p => p.SNOMEDConceptID == safepl.SNOMEDConceptID && p.SNOMEDDescID == safepl.SNOMEDDescID);
            }
        }

        #endregion

        /// <summary>
        /// Sends the key names and the disable parameter in one call and splits the reply. Before
        /// '^' are four '|' flags: provider key, CAC key, view-only key and function key. After '^'
        /// are the disable flag and the user class, split by '~'. Returns an empty string when
        /// editing is allowed, otherwise the reason.
        /// </summary>
        public string InitSecurity(string sDisableParam = "", string sFunctionKey = "")
        {
            var sPrParam = "PROVIDER|BGOZ CAC|BGOZ VIEW ONLY|" + sFunctionKey + "^" + sDisableParam;
            sPrParam = VCInit.CallRPCStr("BGOUTL CHKSEC", sPrParam);
            var sRetVal = sPrParam.Piece("^", 1);
            var sDisParam = sPrParam.Piece("^", 2);
            var bPR = sRetVal.Piece("|", 1) == "1";
            // Stores the CAC result on PickListRepos, where ManageQuickPickCommand reads it to
            // decide which lists to load.
            PickListRepos.HasCACKey = sRetVal.Piece("|", 2) == "1";
            var bVO = sRetVal.Piece("|", 3) == "1";
            // With no function key given, this check passes, so only the provider key and the
            // later checks count.
            var bOK = sRetVal.Piece("|", 4) == "1" || sFunctionKey == "";
            var bDis = sDisParam.Piece("~", 1) == "1";
            var sClass = sDisParam.Piece("~", 2);
            var sReturn = "";
            // Checks run in order of precedence: the view-only key wins, then a missing key, then
            // the disable parameter, then a user class. E.g. flags "1|0|0|1" with disable flag "1"
            // give the parameter message.
            if (bVO)
                sReturn = "You have the 'BGOZ VIEW ONLY' security key";
            else if (!bPR && !bOK)
                sReturn = sFunctionKey == "" ? "You do not have the 'PROVIDER' key" : "You do not have either the 'PROVIDER' or the '" + sFunctionKey + "' security keys";
            else if (bDis)
                sReturn = "You have been assigned the '" + sDisableParam + "' parameter";
            else if (sClass != "")
                sReturn = "You are a member of the user class '" + sClass + "' which has been assigned the '" + sDisableParam + "' parameter";
            else
                return "";
            return sReturn + ", thus you cannot make modifications.";
        }

        #region -- Manage Quick Pick Command --
        public ICommand ManageQuickPickCommand
        {
            get
            {
                return GetCommand("ManageQuickPickCommand",
                                  _ =>
                                  {
                                      // With the CAC key all pick lists are loaded; without it
                                      // only the provider's lists are. The result goes to the
                                      // field directly, so no change notification is raised here.
                                      _pickLists = PickListRepos.HasCACKey ? PickListRepos.LoadPickLists(0, 0, 0, PickListRepos.HasCACKey) : PickListRepos.LoadPickLists(Provider.Handle);
                                      if (_pickLists != null)
                                      {
                                          // The current pick list stays selected if a list with
                                          // the same Record.Str is in the new set; otherwise the
                                          // first list is used.
                                          var bFound = _selectedPickList != null && _pickLists.Any(pl => pl.Record.Str == _selectedPickList.Record.Str);
                                          if (!bFound && _pickLists.Count > 0) _selectedPickList = _pickLists[0];
                                      }
                                      var QuickPickMgrVM = new QuickPickManagerViewModel { PickLists = _pickLists, SelectedPickList = _selectedPickList };
                                      var dlg = new QuickPickManagerView { Context = QuickPickMgrVM };

                                      // Set before ShowDialog so it is in place while the modal
                                      // dialog runs. A null result only closes the dialog.
                                      QuickPickMgrVM.CloseCallback = pr =>
                                      {
                                          dlg.Close();
                                          var bFound = false;
                                          if (pr != null)
                                          {
                                              using (new BusyCursor(Cursors.Wait))
                                              {
                                                  // Reloads with the current ShowAll flag, then
                                                  // reselects the returned list by SIEN; going through
                                                  // SelectedPickList reloads and flags its items.
                                                  PickLists = PickListRepos.LoadPickLists(Encounter.LocationIEN, Provider.Handle, 0, ShowAll, 0, true);
                                              }
                                              foreach (var pl in PickLists)
                                              {
                                                  if (pl.Record.SIEN == pr.Record.SIEN)
                                                  {
                                                      SelectedPickList = pl;
                                                      bFound = true;
                                                      break;
                                                  }
                                              }
                                              // If the returned list is absent from the reload,
                                              // the first list is selected instead.
                                              if (!bFound && PickLists.Count > 0)
                                              {
                                                  SelectedPickList = PickLists[0];
                                              }
                                          }
                                      };
                                      dlg.ShowDialog();
                                  },
                                  _ => true);
            }
        }
        #endregion

        #region -- Close Command --
        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                   _ =>
                   {
                       // IsClosing is set before the callback runs, so code reacting to the close
                       // can tell it is a cancel.
                       IsClosing = true;
                       if (CloseCallback != null)
                       {
                           // Null tells the caller that nothing was chosen, unlike Save, which
                           // always passes a list.
                           CloseCallback(null);
                       }
                   },
                   _ => true);
            }
        }
        #endregion

        #region -- Save Command --
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                   cp =>
                   {
                       if (CloseCallback != null)
                       {
                           // Only items with IsSelected are returned, after the rules in the
                           // SelectedItem setter have been applied.
                           var SelectedItems = PickListItems.Where(p => p.IsSelected).ToList();
                           CloseCallback(SelectedItems);
                       }
                   },
                   _ => CanEnableSave);
            }
        }

        public ICommand SaveAsPOVCommand
        {
            get
            {
                return GetCommand("SaveAsPOVCommand",
                   cp =>
                   {
                       if (CloseCallback != null)
                       {
                           var SelectedItems = PickListItems.Where(p => p.IsSelected).ToList();
                           foreach (var itm in SelectedItems)
                           {
                               // Sets SetToPOV on each selected item before the callback, so the
                               // caller gets the choice through the items themselves.
                               itm.SetToPOV = true;
                           }
                           CloseCallback(SelectedItems);
                       }
                   },
                   _ => (SelectedPickList != null && SelectedPickList.CanUseAsPOV && CanEnableSave));
            }
        }

        /// <summary>
        /// True only when at least one item is selected and every selected item either needs no
        /// laterality or has a laterality concept ID. E.g. two selected items, one needing
        /// laterality with an empty ID, give false.
        /// </summary>
        private bool CanEnableSave
        {
            get
            {
                if (PickListItems == null) return false;

                var itemsSelected = PickListItems.Where(pl => pl.IsSelected);
                var recordsItemsSelected = itemsSelected as ItemRecord[] ?? itemsSelected.ToArray();
                if (recordsItemsSelected.Any())
                {                    
                    return recordsItemsSelected.All(
                    item => (!item.RequireLaterality) || (item.LateralityInfo.SNOMEDConceptID.Length != 0));
                }
                return false;
            }
        }
        #endregion
    }
}
