using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using FENLEVEL.VC.ActiveForms;
using WF = System.Windows.Forms;


namespace galdaTix.Component
{
    [Guid("DA10DC1D-3DDE-4EB1-8F3E-7FB709760AB5")]
    [ProgId("galdaTix.AMIControl")]
    [ComVisible(true)]
    public partial class AMIControl : TvcBaseForm
    {
        /// <summary>
        /// Held as object and reached only by reflection and casts, so this file needs no
        /// compile-time reference to the WPF assembly.
        /// </summary>
        private object _mainView;
        /// <summary>
        /// Keyed by the full assembly name, which is the same form the resolve event passes in
        /// args.Name, so a lookup is a direct key match.
        /// </summary>
        private static readonly Dictionary<string, Assembly> EmbeddedAssemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Stays null when no embedded resource has a name containing "galdaTix.WPF", and then the
        /// Load handler fails on first use.
        /// </summary>
        private static Assembly _wpfAssembly;
        private object _mainViewModel;


        //Static Constructor (loads embedded assemblies and attaches a handler for loading the WPF application assemblies)
        static AMIControl()
        {
            // InitAssemblies
            InitAssemblies();
            // The handler is attached after InitAssemblies runs, so any lookup it serves finds the
            // embedded table already filled; it stays attached for the life of the AppDomain.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }
        // --------------------------------------------------------------------


        //Constructor  
        public AMIControl()
        {
            InitializeComponent();
            // --------------------------------------------------------------------

            //  Set Help File
            HelpFile = "GALDATIX.chm";
        }
        // --------------------------------------------------------------------


        //Override the Dispose() method  
        protected override void Dispose(bool disposing)
        {
            //  Dispose WPF objects
            if (_mainView != null)
            {
                ((IDisposable)_mainView).Dispose();
                // Cleared so a second Dispose call does not dispose the view again.
                _mainView = null;
            }

            // The view model is disposed separately from the view, because the view only holds it
            // as its DataContext.
            if (_mainViewModel != null)
            {
                ((IDisposable)_mainViewModel).Dispose();
                _mainViewModel = null;
            }


            //  Dispose designer components
            if (disposing && components != null)
            {
                components.Dispose();
            }


            // Call the VCF Form dispose method.  You must do this.
            base.Dispose(disposing);


            // Clean up
            GC.Collect();
        }
        // --------------------------------------------------------------------


        //Load embedded assemblies into memory:
        private static void InitAssemblies()
        {
            // Get the Assembly object for the currently executing assembly
            // from which the code is being run.
            var currentAssembly = Assembly.GetExecutingAssembly();

            //  Get the list of embedded resource assembled into the executing assembly
            var manifestResourceNames = currentAssembly.GetManifestResourceNames();

            // Loop through all the resources in the executing assembly.
            foreach (var resourceName in manifestResourceNames)
            {
                // if this is a dll resource (filter from .resource) add it
                if (!resourceName.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase))
                    continue;

                // Create an Assembly object that is loaded in the
                // manifest via a stream object.

                var assemblyData = new Byte[0];
                // using  -  Visual Basic:  Using
                using (var stream = currentAssembly.GetManifestResourceStream(resourceName))
                {
                    // At runtime, load the contents in the manifest resource
                    // and deserialize it into an Assembly object.

                    // Create an appropriately sized array of bytes to hold the
                    // incoming dll bytes from the resource stream.

                    assemblyData = new Byte[stream.Length];

                    // Read the bytes from the stream into the array.
                    // The contents of these bytes is the dll itself.
                    stream.Read(assemblyData, 0, assemblyData.Length);
                }

                // Turn this assembly into an object that can be
                // accessed from our code by passing it the array 
                // of bytes containing the dll.
                var assembly = Assembly.Load(assemblyData);

                // Record the assembly name and the added assembly in a
                // hashmap, for later lookup by the Resolve event handler.
                var fullName = assembly.FullName;

                // Dictionary.Add throws if two embedded dlls share a full name, and that exception
                // surfaces from the static constructor.
                EmbeddedAssemblies.Add(fullName, assembly);

                // Save a reference to our WPF application assembly
                // for subsequent use because references to the WPF application
                // assembly will not bind until the EmbeddedAssemblies variable
                // is initialized.
                if (fullName.Contains("galdaTix.WPF"))
                {
                    // If several names contain "galdaTix.WPF", the last one loaded is kept.
                    _wpfAssembly = assembly;
                }
            }
        }
        // --------------------------------------------------------------------


        // Handles the Resolve Assembly Event and loads any needed assembly
        // from the embedded collection:
        private static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Assembly assembly = null;
            // Check to see if the load failed because it is one of our embedded
            // assemblies and return it. If not, return null and let the CLR
            // log the assembly load failure.
            if (EmbeddedAssemblies.ContainsKey(args.Name))
            {
                assembly = EmbeddedAssemblies[args.Name];
            }
            else
            {
                //  Could be WPF application assembly loaded dynamically
                var executingAssembly = Assembly.GetExecutingAssembly();

                // if not found then look in embedded resources.
                var resourceName = executingAssembly.GetName().Name + "." + new AssemblyName(args.Name).Name + ".dll";

                using (var stream = executingAssembly.GetManifestResourceStream(resourceName))
                {
                    // A null stream means no such resource, so null is returned and the runtime
                    // goes on with its normal load failure.
                    if (stream != null)
                    {
                        var assemblyData = new Byte[stream.Length];
                        stream.Read(assemblyData, 0, assemblyData.Length);
                        // This assembly is not added to EmbeddedAssemblies, so a later request for
                        // the same name reads and loads it again.
                        assembly = Assembly.Load(assemblyData);
                    }
                }
            }

            return assembly;
        }
        // --------------------------------------------------------------------


        //  Form load
        private void AMIControl_Load(object sender, EventArgs e)
        {
            try
            {
                //  Get the UI
                _mainView = _wpfAssembly.CreateInstance("galdaTix.View.MainView");
                // CreateInstance returns null when the type name is not found, and the cast below
                // then throws into the catch.
                _mainViewModel = _wpfAssembly.CreateInstance("galdaTix.ViewModel.MainViewModel");

                //  Bind the UI
                ((System.Windows.FrameworkElement)_mainView).DataContext = _mainViewModel;
                // The WPF view is shown only once it is set as the ElementHost child, after its
                // DataContext is already assigned.
                elementHost.Child = (System.Windows.UIElement)_mainView;
            }
            catch (Exception ex)
            {
                // Load errors are shown to the user instead of being thrown, so the control stays
                // open with an empty host.
                System.Windows.Forms.MessageBox.Show(
                        "AMI form constructor exception: " + ex.Message,
                        "Unexpected Exception",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }


        private void AMIControl_HelpRequested(object sender, HelpEventArgs hlpEvent)
        {
            // Opens the help file named in the constructor, using its path as it stands.
            WF.Help.ShowHelp(this, HelpFile);
        }
    }
}
