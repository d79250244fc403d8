/*
 * Backs the form for editing an existing pick list record, which is held in SelectedPickList and
 * edited in place. Every field property reads and writes straight through to that record and
 * raises a change notification. Managers are changed on the repository side. Add and delete go
 * through PickListRepos, and after each successful change the whole Managers list is reloaded
 * rather than patched locally. Records whose Record.SIEN is "0" get no manager list and cannot
 * have managers added. Close passes null to CloseCallback and Save passes the edited record, so
 * persisting the other fields is left to the receiver.
 */
namespace NORVOTRO.ViewModel.PickList
{
  using System;
  using System.Collections.ObjectModel;
  using System.Windows.Input;

  using NORVOTRO.Base;
  using NORVOTRO.Model;
  using NORVOTRO.Interface.ViewModel;
  using NORVOTRO.Model.Repository;

  internal class PickListEditViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
  {
    /// <summary>
    /// Backing field for SelectedPickList. It can hold null, which the Save check guards against.
    /// </summary>
    private PickListRecord _selectedPickList;
    /// <summary>
    /// Backing field for Managers. It stays null when the constructor skips loading for a SIEN of
    /// "0".
    /// </summary>
    private ObservableCollection<StringId> _managers;

    /* Constructors */
    public PickListEditViewModel(PickListRecord picklist)
    {
      // Assigned first because the SIEN check below reads through SelectedPickList.
      this.SelectedPickList = picklist;
      // A SIEN of "0" skips the repository call, so Managers stays null. This matches
      // AddManagerCommand, whose CanExecute also refuses that SIEN.
      if (SelectedPickList.Record.SIEN != "0")
      {
        this.Managers = PickListRepos.GetPickListManagers(picklist);
      }
    }

    /* Properties */
    public Action<PickListRecord> CloseCallback { get; set; }
    /// <summary>
    /// Set from the view's selection. DeleteManagerCommand acts on this entry and is enabled only
    /// while its Str is non-empty.
    /// </summary>
    public StringId SelectedManager { get; set; }
    public ICommand AddManagerCommand
    {
      get
      {
        return GetCommand("AddManagerCommand",
        param =>
        {
          // Starts from an empty StringId instead of an existing manager, so the dialog always
          // supplies a new entry to add.
          StringId temp = new StringId();  
          if (GetInputViewEventHandlers.ExecuteCommand(null, "Manager", GetInputViewEventHandlers.ManagersDataHandler, 44, ref temp))
          {
            OperationResult opRes = PickListRepos.AddManager(this.SelectedPickList, temp);
            // A null StatusOk counts as success. Only an explicit false shows the error and
            // returns before the reload.
            if (opRes.StatusOk != null && !opRes.StatusOk.Value)
            {
              ShowMessage("AddManagers error: " + opRes.Message + "  Name: " + temp.Str + " IEN: " + temp.SIEN, "AddManager Error");
              return;
            }
            // Reloading replaces the whole collection and raises the Managers notification, so the
            // view shows the repository's current list.
            this.Managers = PickListRepos.GetPickListManagers(this.SelectedPickList);
          }
        },
        param => { return this.SelectedPickList != null && this.SelectedPickList.Record.SIEN != "0"; });
      }
    }
    public ICommand DeleteManagerCommand
    {
      get
      {
        return GetCommand("DeleteManagerCommand",
        param =>
        {
          string strDetail;
          // Nothing is deleted unless the user confirms in this dialog.
          if (ConfirmMessage("Delete Manager", "Manager: " + SelectedManager.Str, "Are you sure that you want to delete the selected Manager?", out strDetail, false))
          {
            try
            {
              OperationResult opRes = PickListRepos.DeleteManager(this.SelectedPickList, this.SelectedManager);
              // Same rule as adding: only an explicit false StatusOk is treated as a failure.
              if (opRes.StatusOk != null && !opRes.StatusOk.Value)
              {
                ShowMessage("DeleteManager error: " + opRes.Message + "  Name: " + SelectedManager.Str + " IEN: " + SelectedManager.SIEN, "DeleteManager Error");
                return;
              }
              // Reloaded from the repository so the deleted entry disappears from the view.
              this.Managers = PickListRepos.GetPickListManagers(this.SelectedPickList);
            }
            catch (Exception ex)
            {
              // Exceptions from the delete or the reload are shown to the user and do not
              // propagate out of the command.
              ShowMessage("DeleteManagerCommand Error: " + ex.Message, "DeleteManager Error");
            }                          
          }
        },
        param => { return this.SelectedManager != null && !String.IsNullOrEmpty(this.SelectedManager.Str); });
      }
    }
    public ICommand GetHospitalLocationCommand
    {
      get
      {
        return GetCommand("GetHospitalLocationCommand",
        param =>
        {
          // The dialog edits a copy, and HospitalLocation is written back only when ExecuteCommand
          // returns true.
          StringId tempHospitalLoc = this.HospitalLocation;
          if (GetInputViewEventHandlers.ExecuteCommand(null, "Location", GetInputViewEventHandlers.HospitalLocationsDataHandler, 44, ref tempHospitalLoc))
          {
            this.HospitalLocation = tempHospitalLoc;
          }
        },
        param => true);
      }
    }
    public ICommand GetClinicStopCommand
    {
      get
      {
        return GetCommand("GetClinicStopCommand",
        param =>
        {
          StringId tempClinicStop = this.ClinicStop;
          // Same copy-then-commit pattern, here for ClinicStop.
          if (GetInputViewEventHandlers.ExecuteCommand(null, "Clinic", GetInputViewEventHandlers.ClinicalStopsDataHandler, 44, ref tempClinicStop))
          {
            this.ClinicStop = tempClinicStop;
          }
        },
        param => true);
      }
    }
    public ICommand GetProviderCommand
    {
      get
      {
        return GetCommand("GetProviderCommand",
        param =>
        {
          StringId tempProvider = this.Provider;
          // Same copy-then-commit pattern, here for Provider.
          if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider", GetInputViewEventHandlers.ProvidersDataHandler, 44, ref tempProvider))
          {
            this.Provider = tempProvider;
          }
        },
        param => true);
      }
    }
    public String Items { get; set; }
    public ICommand GetProviderClassCommand
    {
      get
      {
        return GetCommand("GetProviderClassCommand",
        param =>
        {
          StringId tempProviderClass = this.ProviderClass;
          // Same copy-then-commit pattern, here for ProviderClass.
          if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider Class", GetInputViewEventHandlers.ProviderClassesDataHandler, 44, ref tempProviderClass))
          {
            this.ProviderClass = tempProviderClass;
          }
        },
        param => true);
      }
    }
    public Boolean CanUseAsPOV
    {
      get
      {
        // Like every field property here, this reads through SelectedPickList, so a record must be
        // assigned before the view binds.
        return this.SelectedPickList.CanUseAsPOV;
      }
      set
      {
        this.SelectedPickList.CanUseAsPOV = value;
        NotifyPropertyChanged("CanUseAsPOV");
      }
    }
    public PickListRecord SelectedPickList
    {
      get
      {
        return _selectedPickList;
      }
      set
      {
        // Only a non-null assignment raises the change notification. Assigning null clears the
        // field without notifying.
        if (value != null)
        {
          _selectedPickList = value;
          NotifyPropertyChanged("SelectedPickList");
        }
        else
        {
          _selectedPickList = null;
        }
      }
    }
    public StringId PickList
    {
      get
      {
        return this.SelectedPickList.Record;
      }
      set
      {
        // Writes SelectedPickList.Record directly and raises no change notification.
        this.SelectedPickList.Record = value;
      }
    }
    public ObservableCollection<StringId> Managers
    {
      get
      {
        return _managers;
      }
      set
      {
        // The repository reload assigns a new collection here, so this notification is what
        // refreshes the manager list in the view.
        _managers = value;
        NotifyPropertyChanged("Managers");
      }
    }
    public StringId HospitalLocation
    {
      get
      {
        return this.SelectedPickList.HospitalLocation;
      }
      set
      {
        this.SelectedPickList.HospitalLocation = value;
        NotifyPropertyChanged("HospitalLocation");
      }
    }
    public StringId ClinicStop
    {
      get
      {
        return this.SelectedPickList.ClinicStop;
      }
      set
      {
        this.SelectedPickList.ClinicStop = value;
        NotifyPropertyChanged("ClinicStop");
      }
    }
    public StringId Provider
    {
      get
      {
        return this.SelectedPickList.Provider;
      }
      set
      {
        this.SelectedPickList.Provider = value;
        NotifyPropertyChanged("Provider");
      }
    }
    public StringId Owner
    {
      get
      {
        return this.SelectedPickList.Owner;
      }
      set
      {
        this.SelectedPickList.Owner = value;
        NotifyPropertyChanged("Owner");
      }
    }
    public StringId ProviderClass
    {
      get
      {
        return this.SelectedPickList.ProviderClass;
      }
      set
      {
        this.SelectedPickList.ProviderClass = value;
        NotifyPropertyChanged("ProviderClass");
      }
    }
    public string SNOMEDSubfile
    {
      get
      {
        return this.SelectedPickList.SNOMEDSubfile;
      }
      set
      {
        this.SelectedPickList.SNOMEDSubfile = value;
        NotifyPropertyChanged("SNOMEDSubfile");
      }
    }
    public bool PIP
    {
      get
      {
        return this.SelectedPickList.PIP;
      }
      set
      {
        this.SelectedPickList.PIP = value;
        NotifyPropertyChanged("PIP");
      }
    }
    public bool Hide
    {
      get
      {
        return this.SelectedPickList.Hide;
      }
      set
      {
        this.SelectedPickList.Hide = value;
        NotifyPropertyChanged("Hide");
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
            // IsClosing is set before the callback runs. Passing null tells the receiver that
            // nothing was saved.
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

    #endregion

    #region ISaveCommandProvider Members

    public ICommand SaveCommand
    {
      get
      {
        return GetCommand("SaveCommand",
          _ =>
          {
            // Passes the record that has been edited in place. Saving its fields is the receiver's
            // job; only manager changes are sent to the repository inside this class.
            if (CloseCallback != null)
              CloseCallback(this.SelectedPickList);
          },
          _ =>
          {
            // Save requires a selected record whose Record.Str is non-empty.
            return this.SelectedPickList != null && !String.IsNullOrEmpty(SelectedPickList.Record.Str);
          }
        );
      }
    }

    #endregion

  }
}
