/*
 * A COM-visible WinForms control, derived from TvcBaseForm, that hosts a WPF view in an
 * ElementHost, loading the view and its view model from assemblies embedded as resources. The
 * static constructor loads every embedded .dll resource once per AppDomain and then registers an
 * AssemblyResolve handler so the runtime can find those assemblies when it asks for them. On Load,
 * the view and view model are created by reflection from the assembly whose name contains
 * "TorneRex.Wpf", joined through DataContext and placed in the host. Dispose releases the view
 * model before the base disposal.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FENLEVEL.VC.ActiveForms;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Threading;

namespace TorneRex.Component
{
	[ProgId("TorneRex.StrokeControl")]
	[ComVisible(true)]
	[Guid("CAE7D9DE-2807-494B-B0A8-9961A8EE0C99")]
	public partial class StrokeControl : TvcBaseForm
	{
		private IContainer components;
		private System.Windows.Forms.Integration.ElementHost elementHost;

        /// <summary>
        /// Keyed by assembly full name and filled once by InitAssemblies; two resources with the
        /// same full name would make Add throw.
        /// </summary>
        private static Dictionary<string, Assembly> _embeddedAssemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Holds the last embedded assembly whose full name contains "TorneRex.Wpf", or stays null
        /// if there is none.
        /// </summary>
        private static Assembly _wpfAssembly = null;
        /// <summary>
        /// Created by reflection on Load; Dispose casts it to IDisposable, so the created type must
        /// implement that interface.
        /// </summary>
        private object _mainViewModel;

        static StrokeControl()
        {
            // The dictionary is filled before the handler is subscribed, so every resolve request
            // can already find the embedded assemblies.
            InitAssemblies();
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

		public StrokeControl()
		{
			InitializeComponent();
            HelpFile = "TorneRex.chm";

        }

        protected override void Dispose(bool disposing)
        {
            if (_mainViewModel != null)
            {
                ((IDisposable)_mainViewModel).Dispose();
                // Clearing the field keeps a second Dispose call from disposing the view model
                // again.
                _mainViewModel = null;
            }

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);

            // DDIF-993: Forces the garbage collector to execute, otherwise native resources may not be released
            GC.Collect();
        }

        private static void InitAssemblies()
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            var resourceNames = thisAssembly.GetManifestResourceNames();
            foreach (string resourceName in resourceNames)
            {
                if (resourceName.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase))
                {
                    Assembly assembly = null;
                    using (var stream = thisAssembly.GetManifestResourceStream(resourceName))
                    {
                        var data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                        assembly = Assembly.Load(data);
                    }

                    var assemblyName = assembly.FullName;
                    _embeddedAssemblies.Add(assemblyName, assembly);
                    if (assemblyName.Contains("TorneRex.Wpf")) _wpfAssembly = assembly;
                }
            }
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = null;

            if (_embeddedAssemblies.ContainsKey(args.Name))
            {
                assembly = _embeddedAssemblies[args.Name];
            }
            else
            {
                var thisAssembly = Assembly.GetExecutingAssembly();
                var resourceName = thisAssembly.GetName().Name + "." + new AssemblyName(args.Name).Name + ".dll"; 
                using (var stream = thisAssembly.GetManifestResourceStream(resourceName))
                {
                    if (stream != null)
                    {
                        var data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                        assembly = Assembly.Load(data);
                    }
                }
            }

            // A null result tells the runtime that this handler could not supply the assembly.
            return assembly;
        }

        private void StrokeControl_Load(object sender, EventArgs e)
        {
            // Any failure while creating or wiring the view is shown in a message box instead of
            // being thrown, and the host is left empty.
            try
            {
                var view = _wpfAssembly.CreateInstance("TorneRex.View.MainView");
                _mainViewModel = _wpfAssembly.CreateInstance("TorneRex.ViewModel.MainViewModel");

                ((System.Windows.FrameworkElement)view).DataContext = _mainViewModel;
                elementHost.Child = (System.Windows.UIElement)view;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Stroke Tool form constructor exception: " + ex.Message, "Unexpected Exception",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        private void StrokeControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Uses the help file name set in the constructor.
            Help.ShowHelp(this, HelpFile);
        }
    }
}
