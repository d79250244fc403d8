/*
 * Hosts a WPF view inside a COM-visible Windows Forms control and supplies dependent assemblies
 * from the component's own embedded .dll resources. The static constructor preloads those
 * resources into a dictionary and hooks AssemblyResolve before any instance exists. Each instance
 * builds the designer layout, creates the view and its view model by reflection from the preloaded
 * "FenlaDexI" assembly, and subscribes to the session event. If the view model was not created, a
 * later VisibleChanged tries again. Dispose releases the session and encounter COM objects and
 * disposes the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using SELNONEX;
using CSS_Encounter;

using FENLEVEL.VC.ActiveForms;
using FENLEVEL.VC.Common;

namespace cyveLix.Component
{
  /// <remarks>
  /// Wrapper class for a WPF component.
  /// </remarks>  
  [System.Runtime.InteropServices.ProgId("FenlaDex.cyveLix")]
  [System.Runtime.InteropServices.Guid("FCDD0A6B-4DD9-4CF7-BAC5-BD1B5BFBAC00")]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
  [System.Runtime.InteropServices.ComVisible(true)]
  public partial class EHRComponent : TvcBaseForm, SELNONEX.ICSS_SessionEvents
  {
    /// <summary>
    /// Keyed by each assembly's full display name, the same form that AssemblyResolve passes in
    /// args.Name, so the lookup needs no parsing.
    /// </summary>
    private static readonly Dictionary<string, Assembly> EmbeddedAssemblies;

    // EHR Interaction properties
    private SELNONEX.ICSS_Session Session { get { return VCInit.VCSession(); } }
    /// <summary>
    /// Like Session above, this calls VCInit on every access instead of caching, so Dispose fetches
    /// each object twice: once for the check and once for the release.
    /// </summary>
    private CSS_Encounter.ICSS_Encounter Encounter { get { return VCInit.VCEncounter(); } }
    /// <summary>
    /// Set by InitAssemblies and used by CreateMainView to create the view types by name.
    /// </summary>
    private static Assembly _interimAssembly;
    /// <summary>
    /// Stays null until CreateMainView creates the view model. elementHost_VisibleChanged reads it
    /// as the sign that the view still needs building.
    /// </summary>
    private object _mainViewModel;

    static EHRComponent()
    {
      // The dictionary must exist before InitAssemblies adds to it.
      EmbeddedAssemblies = new Dictionary<string, Assembly>();
      InitAssemblies();
      // The handler is registered after the preload, so requests resolved through it find a filled
      // dictionary first.
      AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
    }

    public EHRComponent()
    {
      // This call is required by the Windows Form Designer.
      string lsMethod = "";

      try
      {
        InitializeComponent();
        // CreateMainView handles its own exceptions, so the subscription below still runs when
        // view creation fails.
        CreateMainView();
        // NOTIFY.VPOV reaches EventCallback through this subscription.
        Session.EventSubscribe("NOTIFY.VPOV", this);
      }
      catch (System.ArgumentNullException argnullExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception ArgumentNullException: " + argnullExcept.Message
          + "\r\n\r\nStack Trace\r\n" + argnullExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.ArgumentException argExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception ArgumentException: " + argExcept.Message
          + "\r\n\r\nStack Trace\r\n" + argExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.MissingMethodException missmethodExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception MissingMethodException: " + missmethodExcept.Message
          + "\r\n\r\nStack Trace\r\n" + missmethodExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.IO.FileNotFoundException fnfExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception FileNotFoundException: " + fnfExcept.Message
          + "\r\n\r\nStack Trace\r\n" + fnfExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.IO.FileLoadException flExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception FileLoadException: " + flExcept.Message
          + "\r\n\r\nStack Trace\r\n" + flExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.Exception e)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception InnerException " + e.InnerException + ": " + e.Message
          + "\r\n\r\nStack Trace\r\n" + e.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }// end of constructor

    /// <summary>
    /// COM references are released before the base dispose. The IsComObject checks skip objects
    /// that are not runtime-callable wrappers.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
      if (System.Runtime.InteropServices.Marshal.IsComObject(this.Session)) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.Session);
      if (System.Runtime.InteropServices.Marshal.IsComObject(this.Encounter)) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.Encounter);

      if (_mainViewModel != null) ((IDisposable)_mainViewModel).Dispose();

      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
      // Forces a collection so that released wrappers and the WPF tree are reclaimed promptly.
      GC.Collect();
    }//end of Dispose

    #region Embedded Assembly Loading

    private static void InitAssemblies()
    {
      var asm = Assembly.GetExecutingAssembly();
      Assembly embeddedAssembly = null;
      //loop through all dlls that are embedded
      foreach (var resourceName in asm.GetManifestResourceNames())
      {
        // Only resources whose names end in .dll, compared case-insensitively, are treated as
        // assemblies.
        if (resourceName.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase))
        {
          using (var inputStream = asm.GetManifestResourceStream(resourceName))
          {
            if (inputStream != null)
            {
              // The buffer is sized to the whole stream, and the assembly is loaded from bytes
              // rather than from a file path.
              byte[] assemblyData = new byte[inputStream.Length];
              inputStream.Read(assemblyData, 0, assemblyData.Length);
              embeddedAssembly = Assembly.Load(assemblyData);
            }
          }
          // If the assembly loaded successfully add it to the collection
          if (embeddedAssembly != null)
          {
            // Despite the variable's name, this is the full name, for example "FenlaDexI,
            // Version=..., Culture=neutral, ...". The trailing comma in the check below matches
            // the simple name "FenlaDexI" exactly and not a longer name that starts with it.
            var shortName = embeddedAssembly.FullName;
            // Save the reference to the Interim Assembly, because this assembly is impacted
            // in a special way by the NGEN loader and for some 
            // reason does not load correctly, so we will use this reference to
            // create instances from the library.
            if (shortName.StartsWith("FenlaDexI,"))
            {
              _interimAssembly = embeddedAssembly;
            }
            EmbeddedAssemblies.Add(shortName, embeddedAssembly);
          }
        }
      }
    }

    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
      Assembly ret = null;
      // A match must be exact on the full display name, including version, culture and key token.
      if (EmbeddedAssemblies.ContainsKey(args.Name))
      {
        ret = EmbeddedAssemblies[args.Name];
      }
      else
      {
        //If the embedded resource was NOT preloaded in the InitAssemblies method above 
        // it will be loaded here.
        Assembly thisAssembly = Assembly.GetExecutingAssembly();
        var filename = thisAssembly.GetName().Name + "." + new AssemblyName(args.Name).Name + ".dll";
        using (var inputStream = thisAssembly.GetManifestResourceStream(filename))
        {
          if (inputStream != null)
          {
            byte[] assemblyData = new byte[inputStream.Length];
            inputStream.Read(assemblyData, 0, assemblyData.Length);
            ret = Assembly.Load(assemblyData);
          }
        }
      }
      // Null when neither source has the assembly, which leaves the runtime to report its normal
      // load failure.
      return ret;
    }
    #endregion

    private void EHRComponent_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Opens the .chm file that the designer assigned to HelpFile.
      Help.ShowHelp(this, HelpFile);
    }//endof EHRComponent_HelpRequested

    private void elementHost_VisibleChanged(object sender, EventArgs e)
    {
      // Creation is retried only while no view model exists, so repeated visibility changes do not
      // rebuild a working view.
      if (_mainViewModel == null)
      {
        CreateMainView();
      }
    }

    private void CreateMainView()
    {
      string lsMethod = "";
      try
      {
        // lsMethod records the current step so that any exception message below names where
        // creation stopped.
        lsMethod = "CreateInstance of MainView";
        // The View and the ViewModel are instantiated through Reflection,
        // using the reference to the Interim Assembly.
        object mainView = _interimAssembly.CreateInstance("cyveLix.View.MainView");
        // CreateInstance returns null when the type is not found. In that case no view model is
        // made, and the host's Child is set to null.
        if (mainView != null)
        {
          lsMethod = "GetType";
          Type viewType = mainView.GetType();
          lsMethod = "CreateInstance of MainViewModel";

          _mainViewModel = _interimAssembly.CreateInstance("cyveLix.ViewModel.MainViewModel");
          lsMethod = "GetProperty";
          // DataContext is set through reflection because the view's type is known only at run
          // time from the loaded assembly.
          System.Reflection.PropertyInfo pi = viewType.GetProperty("DataContext");
          pi.SetValue(mainView, _mainViewModel, null);
        }

        lsMethod = "Set elementHost.Child";
        // The cast requires the created view to be a WPF UIElement. Any other type throws, and the
        // general catch below reports it.
        elementHost.Child = (System.Windows.UIElement)mainView;
  
      }
      catch (System.ArgumentNullException argnullExcept)
      {
        // No handler rethrows, so a failure leaves _mainViewModel null, and the next
        // VisibleChanged attempts creation again.
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception ArgumentNullException: " + argnullExcept.Message
          + "\n\nStack Trace: " + argnullExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.ArgumentException argExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception ArgumentException: " + argExcept.Message
          + "\r\n\r\nStack Trace: " + argExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.MissingMethodException missmethodExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception MissingMethodException: " + missmethodExcept.Message
          + "\r\n\r\nStack Trace: " + missmethodExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.IO.FileNotFoundException fnfExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception FileNotFoundException: " + fnfExcept.Message
          + "\r\n\r\nStack Trace: " + fnfExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.IO.FileLoadException flExcept)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception FileLoadException: " + flExcept.Message
          + "\r\n\r\nStack Trace: " + flExcept.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      catch (System.Exception e)
      {
        MessageBox.Show("cyveLix form constructor Section: " + lsMethod
          + " exception InnerException " + e.InnerException + ": " + e.Message
          + "\n\nStack Trace: " + e.StackTrace,
          "Unexpected Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }
  }
}
