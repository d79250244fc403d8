using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FENLEVEL.VC.ActiveForms;
using NORVOTRO.View;
using NORVOTRO.ViewModel;

namespace NORVOTRO.Component
{
    /// <summary>
    /// The host's component for the Integrated Problem List: shows MainView with a MainViewModel.
    /// The view model registers itself with the session (RegisterObject), which is how it receives
    /// the host's patient and encounter events.
    /// </summary>
    [ProgId("NORVOTRO.IPLControl")]
    [ComVisible(true)]
    [Guid("9649E46E-931C-4E3F-900C-3C10ED06DA53")]
    public class IPLControl : TvcBaseForm
    {
        private readonly ElementHost elementHost = new ElementHost { Dock = DockStyle.Fill, Name = "elementHost" };
        private MainViewModel _mainViewModel;

        public IPLControl()
        {
            Controls.Add(elementHost);
            HelpFile = "NORVOTRO.chm";
            Load += IPLControl_Load;
        }

        private void IPLControl_Load(object sender, EventArgs e)
        {
            try
            {
                var view = new MainView();
                _mainViewModel = new MainViewModel();
                view.DataContext = _mainViewModel;
                elementHost.Child = view;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Problem List form constructor exception: " + ex.Message, "Unexpected Exception",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_mainViewModel != null)
            {
                _mainViewModel.Dispose();
                _mainViewModel = null;
            }
            base.Dispose(disposing);
        }
    }
}
