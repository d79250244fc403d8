/*
 * Imports a list of SNOMED items into a pick list. When PickListItems is assigned, its first row
 * is taken as column headings and removed. The user then checks rows, and ImportCommand saves the
 * pick list to obtain its id before running the item import on a BackgroundWorker. The worker
 * skips any checked item whose concept and description id pair already exists, saves the rest one
 * at a time, marks failures on the items, reports percent progress and writes a summary to
 * ImportText. InProgress and NotInProgress are kept as opposites for the view, and CloseCallback
 * receives null on close or the pick list on save.
 */
namespace NORVOTRO.ViewModel.PickList
{
  using System;
  using System.ComponentModel;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows.Input;

  using NORVOTRO.Base;
  using NORVOTRO.Model;
  using NORVOTRO.Model.Repository;
  using NORVOTRO.Interface.ViewModel;


  public class PickListImportViewModel : BaseViewModel, ICloseCommandProvider
  {
    /// <summary>
    /// Progress bar state. DoWork fixes the range at 0..100, and Value follows the worker's
    /// percentage reports.
    /// </summary>
    private double _value;
    private int _min;
    private int _max;
    /// <summary>
    /// NotInProgress is kept as the inverse of _inProgress by the InProgress setter.
    /// </summary>
    private bool _notInProgress;
    private bool _inProgress;
    private ItemRecord _selectedPickListItem;
    private string _importText;
    private bool _importDone;
    /// <summary>
    /// Runs _worker_DoWork off the UI thread. Its three handlers are attached in the constructor.
    /// </summary>
    private readonly BackgroundWorker _worker = new BackgroundWorker();
    /// <summary>
    /// Default column headings, replaced by the first row's fields whenever PickListItems is
    /// assigned a non-empty collection.
    /// </summary>
    private string _headerGroup = "Group";
    private string _headerSNOMEDDesc = "SNOMED Desc";
    private string _headerStatus = "Status";
    private string _headerSNOMEDConceptID = "SNOMED Concept ID";
    private string _headerSNOMEDDescID = "SNOMED Desc ID";
    /// <summary>
    /// Starts as an empty collection, so the select commands and the worker have something to
    /// iterate before any assignment.
    /// </summary>
    private ObservableCollection<ItemRecord> _pickListItems = new ObservableCollection<ItemRecord>();

    public PickListImportViewModel()
    {
      // NotInProgress starts true while InProgress keeps its default false, so the pair starts out
      // as opposites.
      this.ImportDone = false;
      this.NotInProgress = true;
      _worker.DoWork += _worker_DoWork;
      _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
      _worker.ProgressChanged += _worker_ReportProgress;
      // Needed by ReportProgress in DoWork, because BackgroundWorker throws
      // InvalidOperationException from ReportProgress when this is false.
      _worker.WorkerReportsProgress = true;   
    }
    /* Properties */
    public Action<PickListRecord> CloseCallback { get; set; }
    public ICommand ImportCommand
    {
      get
      {
        return GetCommand("ImportCommand",
        _ =>
        {
          try
          {
            // The pick list is saved first because the items need its id. On success the returned
            // Code becomes Record.SIEN, which DoWork uses both for the duplicate lookup and for
            // each item save.
            OperationResult opResSave = PickListRepos.SavePickList(this.PickList);
            if (opResSave.StatusOk != null && opResSave.StatusOk.Value)
            {
              this.PickList.Record.SIEN = opResSave.Code.ToString();
              this._worker.RunWorkerAsync();
            }
            else
            {
              // On a failed save nothing is imported, and the form closes through CloseCommand,
              // which passes null to CloseCallback.
              ShowMessage(opResSave.Message, "SavePickList error");
              this.CloseCommand.Execute(null);
            }
          }
          catch (Exception ex)
          {
            // Exceptions from the save are shown to the user and do not propagate. An exception
            // thrown inside DoWork is not caught here, since that runs on the worker.
            ShowMessage(ex.Message, "Import PickList Items Error");
          }
        },
        _ => { return true; });
      }
    }
    public ICommand SelectAllCommand
    {
      get
      {
        return GetCommand("SelectAllCommand",
        param =>
        {
          // Checks every remaining row. The header row was removed when the collection was
          // assigned, so it is never included.
          foreach (var pli in this.PickListItems)
          {
            pli.IsSelected = true;
          }
        },
        _ => { return true; });
      }
    }
    public ICommand UnselectAllCommand
    {
      get
      {
        return GetCommand("UnselectAllCommand",
        param =>
        {
          foreach (var pli in this.PickListItems)
          {
            pli.IsSelected = false;
          }
        },
        _ => { return true; });
      }
    }
    public int Min
    {
      get
      {
        return _min;
      }
      set
      {
        _min = value;
        NotifyPropertyChanged("Min");
      }
    }
    public int Max
    {
      get
      {
        return _max;
      }
      set
      {
        _max = value;
        NotifyPropertyChanged("Max");
      }
    }
    public double Value
    {
      get
      {
        return _value;
      }
      set
      {
        _value = value;
        NotifyPropertyChanged("Value");
      }
    }
    public bool NotInProgress
    {
      get
      {
        return _notInProgress;
      }
      set
      {
        _notInProgress = value;
        NotifyPropertyChanged("NotInProgress");
      }
    }
    public bool InProgress
    {
      get
      {
        return _inProgress;
      }
      set
      {
        _inProgress = value;
        // Updates NotInProgress as the inverse, so setting InProgress alone refreshes both
        // bindings.
        this.NotInProgress = !_inProgress;
        NotifyPropertyChanged("InProgress");
      }
    }
    private void _worker_DoWork(object sender, DoWorkEventArgs e)
    {
      // The range is fixed at 0..100 because progress is reported as a whole percentage.
      this.Min = 0;
      this.Max = 100;
      this.Value = 0;
      this.InProgress = true;
      int errors = 0;
      double workHappened = 0;

      // Loaded once before the loop. Each checked item is compared against this snapshot.
      var allPickListItems = PickListRepos.LoadPickListItems(this.PickList.Record.SIEN);
      // Only the checked rows are imported; they are taken before the loop unchecks them.
      var checkedItems = this.PickListItems.Where(i => i.IsSelected).ToList();
      foreach (var item in checkedItems)
      {
        // Points SelectedPickListItem at the item currently being processed.
        this.SelectedPickListItem = item;

        // An item counts as a duplicate only when both SNOMEDConceptID and SNOMEDDescID match one
        // existing entry. A match on only one of them is still saved.
        if (!allPickListItems.Any(i => i.SNOMEDConceptID == item.SNOMEDConceptID && i.SNOMEDDescID == item.SNOMEDDescID))
        {
          OperationResult opResPickListItem = PickListRepos.SavePickListItem(this.PickList.Record.SIEN, item);
          // A negative Code marks a failed save. The item stores the message, is flagged InUse, is
          // unchecked and counts as one error.
          if (Convert.ToInt32(opResPickListItem.Code) < 0)
          {
            item.Error = opResPickListItem.Message;
            item.InUse = true;
            item.IsSelected = false;
            errors ++;            
          }
          // Every save attempt unchecks its item. Duplicates, handled in the else branch, stay
          // checked.
          item.IsSelected = false;
        }
        else
        {
          errors ++;
          item.Error = "Duplicate entry";
        }
        workHappened++;
        // workHappened is a double, so the division is not truncated. With 8 checked items, the
        // 3rd gives 3 / 8 * 100 = 37.5, cast to 37. With no checked items the loop never runs, so
        // there is no division.
        _worker.ReportProgress((int)(workHappened / checkedItems.Count * 100));
      }
      
      // Imported count is checked items minus errors, e.g. 10 checked items with 2 duplicates and
      // 1 failed save gives 7.
      ImportText = "Import operation competed.  Imported " + (checkedItems.Count - errors) + " items." + (errors > 0 ? "  Errors: " + errors : "");
      ImportDone = true;
      // After the loop, selection returns to the first row when there is one.
      if (this.PickListItems.Count > 0)
      {
        SelectedPickListItem = this.PickListItems.FirstOrDefault();
      }
    }
    private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Runs after DoWork returns. Clearing InProgress also sets NotInProgress back to true.
      InProgress = false;
    }
    private void _worker_ReportProgress(object sender, ProgressChangedEventArgs e)
    {
      // Receives the percentage passed to ReportProgress and moves the bar.
      Value = (e.ProgressPercentage);
    }
    public string HeaderGroup
    {
      get
      {
        return _headerGroup;
      }
      set
      {
        _headerGroup = value;
        this.NotifyPropertyChanged("HeaderGroup");
      }
    }
    public string HeaderSNOMEDDesc
    {
      get
      {
        return _headerSNOMEDDesc;
      }
      set
      {
        _headerSNOMEDDesc = value;
        this.NotifyPropertyChanged("HeaderSNOMEDDesc");
      }
    }
    public string HeaderStatus
    {
      get
      {
        return _headerStatus;
      }
      set
      {
        _headerStatus = value;
        this.NotifyPropertyChanged("HeaderStatus");
      }
    }
    public string HeaderSNOMEDConceptID
    {
      get
      {
        return _headerSNOMEDConceptID;
      }
      set
      {
        _headerSNOMEDConceptID = value;
        this.NotifyPropertyChanged("HeaderSNOMEDConceptID");
      }
    }
    public string HeaderSNOMEDDescID
    {
      get
      {
        return _headerSNOMEDDescID;
      }
      set
      {
        _headerSNOMEDDescID = value;
        this.NotifyPropertyChanged("HeaderSNOMEDDescID");
      }
    }
    public PickListRecord PickList { get; set; }
    public ObservableCollection<ItemRecord> PickListItems
    {
      get
      {
        return this._pickListItems;
      }
      set
      {
        // A null assignment is ignored and keeps the current collection.
        if (value == null)
          return;
        _pickListItems = value;
        try
        {
          // The first row carries column headings, not data. Its fields replace the header
          // strings, and RemoveAt acts on the assigned collection itself, so the caller's
          // collection loses that row too. An empty collection leaves the headings unchanged.
          var headerItem = _pickListItems.FirstOrDefault();
          if (headerItem != null)
          {
            this.HeaderGroup = headerItem.Group;
            this.HeaderSNOMEDDesc = headerItem.SNOMEDDesc;
            this.HeaderStatus = headerItem.Status;
            this.HeaderSNOMEDConceptID = headerItem.SNOMEDConceptID;
            this.HeaderSNOMEDDescID = headerItem.SNOMEDDescID;
            _pickListItems.RemoveAt(0);
          }
        }
        finally
        {
          // Raised in finally, so the view is notified even if reading the header row throws.
          NotifyPropertyChanged("PickListItems");
        }
      }
    }
    public ItemRecord SelectedPickListItem
    {
      get
      {
        return _selectedPickListItem;
      }
      set
      {
        _selectedPickListItem = value;
        NotifyPropertyChanged("SelectedPickListItem");
      }
    }
    public bool ImportDone
    {
      get
      {
        return _importDone;
      }
      set
      {
        _importDone = value;
        NotifyPropertyChanged("ImportDone");
      }
    }
    public string ImportText
    {
      get
      {
        return _importText;
      }
      set
      {
        _importText = value;
        NotifyPropertyChanged("ImportText");
      }
    }
    #region ICloseCommandProvider Members

    public bool IsClosing { get; private set; }
    public ICommand CloseCommand
    {
      get
      {
        return GetCommand("CloseCommand",
          _ =>
          {
            // IsClosing is set before the callback runs. Passing null tells the receiver that no
            // pick list is being returned.
            IsClosing = true;
            if (CloseCallback != null)
              CloseCallback(null);
          },
          _ =>
          {
            return true;
          }
        );
      }
    }
    /// <summary>
    /// Always enabled. It passes PickList, carrying any SIEN set by ImportCommand, to
    /// CloseCallback, whereas CloseCommand passes null.
    /// </summary>
    public ICommand SaveCommand
    {
      get
      {
        return GetCommand("SaveCommand",
          _ =>
          {
            if (CloseCallback != null)
              CloseCallback(this.PickList);
          },
          _ =>
          {
            return true;
          }
        );
      }
    }

    #endregion
  }
}
