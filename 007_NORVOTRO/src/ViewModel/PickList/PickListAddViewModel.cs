/*
 * Backs the form for creating a new pick list. Every field property reads and writes straight
 * through to the NewPickList record and raises a change notification, so NewPickList must be
 * assigned before the view binds. The four lookup commands open an input dialog through
 * GetInputViewEventHandlers on a copy of the current value, and write it back only when the dialog
 * reports success. Close and Save both end the form through CloseCallback. Close passes null and
 * Save passes the filled record, so the receiver can tell the two outcomes apart and decide
 * whether to persist anything.
 */
namespace NORVOTRO.ViewModel.PickList
{
  using System;
  using System.Windows.Input;

  using NORVOTRO.Base;
  using NORVOTRO.Model;
  using NORVOTRO.Interface.ViewModel;

  internal class PickListAddViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
  {
    /* Properties */
    public Action<PickListRecord> CloseCallback { get; set; }
    /// <summary>
    /// Record that every bound field property reads and writes. None of the accessors check it for
    /// null, so it must be set before any of them is used.
    /// </summary>
    public PickListRecord NewPickList { get; set; }
    public ICommand GetHospitalLocationCommand
    {
      get
      {
        return GetCommand("GetHospitalLocationCommand",
        param =>
        {
          // The dialog edits a local copy passed by ref. The setter, and so its change
          // notification, runs only when ExecuteCommand returns true, which leaves
          // HospitalLocation untouched if the dialog is cancelled.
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
          // Same copy-then-commit pattern as the location lookup, here fed by the clinical stops
          // data handler.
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
          // Same copy-then-commit pattern, so Provider changes only when the dialog returns true.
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
    public StringId PickList
    {
      get
      {
        return this.NewPickList.Record;
      }
      set
      {
        // Writes NewPickList.Record directly and raises no change notification, unlike the other
        // field setters.
        this.NewPickList.Record = value;
      }
    }
    public StringId HospitalLocation
    {
      get
      {
        return this.NewPickList.HospitalLocation;
      }
      set
      {
        this.NewPickList.HospitalLocation = value;
        NotifyPropertyChanged("HospitalLocation");
      }
    }
    public StringId ClinicStop
    {
      get
      {
        return this.NewPickList.ClinicStop;
      }
      set
      {
        this.NewPickList.ClinicStop = value;
        NotifyPropertyChanged("ClinicStop");
      }
    }
    public StringId Provider
    {
      get
      {
        return this.NewPickList.Provider;
      }
      set
      {
        this.NewPickList.Provider = value;
        NotifyPropertyChanged("Provider");
      }
    }
    public StringId Owner
    {
      get
      {
        return this.NewPickList.Owner;
      }
      set
      {
        this.NewPickList.Owner = value;
        NotifyPropertyChanged("Owner");
      }
    }
    public StringId ProviderClass
    {
      get
      {
        return this.NewPickList.ProviderClass;
      }
      set
      {
        this.NewPickList.ProviderClass = value;
        NotifyPropertyChanged("ProviderClass");
      }
    }
    public string SNOMEDSubfile
    {
      get
      {
        return this.NewPickList.SNOMEDSubfile;
      }
      set
      {
        this.NewPickList.SNOMEDSubfile = value;
        NotifyPropertyChanged("SNOMEDSubfile");
      }
    }
    public bool PIP
    {
      get
      {
        return this.NewPickList.PIP;
      }
      set
      {
        this.NewPickList.PIP = value;
        NotifyPropertyChanged("PIP");
      }
    }
    public bool Hide
    {
      get
      {
        return this.NewPickList.Hide;
      }
      set
      {
        this.NewPickList.Hide = value;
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
            // IsClosing is set before the callback runs. Passing null tells the receiver that no
            // pick list was produced.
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
            // Hands the filled record to the receiver. No repository call happens here, so saving
            // the new pick list is up to whoever set CloseCallback.
            if (CloseCallback != null)
              CloseCallback(NewPickList);
          },
          _ =>
          {
            // Save stays disabled until NewPickList.Record.Str is non-empty. NewPickList and its
            // Record must both be non-null for this check to run.
            return !String.IsNullOrEmpty(NewPickList.Record.Str);
          }
        );
      }
    }

    #endregion

  }
}
