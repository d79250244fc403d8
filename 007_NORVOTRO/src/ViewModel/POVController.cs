/*
 * Opens the Purpose of Visit view for problems chosen elsewhere. The session and encounter COM
 * objects are taken at construction and released in Dispose. For each problem ID a fresh
 * MainViewModel loads a ProblemViewModel, and the selection is wrapped in a POVViewModel with an
 * RPCChangeManager over the same problems. The result is either returned as a bound POVView or
 * launched through the main view model's POV command. Errors are shown in message boxes titled
 * with the failing method's name instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NORVOTRO.Interface.View;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.View;
using NORVOTRO.Util;
using FENLEVEL.VC.Common;
using SELNONEX;

using CSS_Encounter;
using CSS_Patient;
using CSS_User;


namespace NORVOTRO.ViewModel
{
    public class POVController : IDisposable
    {
        private readonly ICSS_Session _session;
        private readonly ICSS_Encounter _encounter;

        public POVController()
        {
            // In this class these references are used only by Dispose; the launch checks below
            // fetch fresh ones from VCInit.
            _session = VCInit.VCSession();
            _encounter = VCInit.VCEncounter();
        }

        public POVView CreatePOVView(ICSS_Patient patient, List<string> probIENs)
        {
            try
            {
                // The MainViewModel constructor also hands out a second object through out, which
                // POVViewModel takes alongside it.
                var mvm = new MainViewModel(out var vc);
                foreach (var probIEN in probIENs)
                {
                    // An ID that does not parse is passed on as 0 by ToIntDef.
                    var pvm = mvm.LoadProblemVM(probIEN.ToIntDef(0), true);
                    mvm.SelectedProblemViewModels.Add(pvm);
                }

                // The view gets a new ObservableCollection copy of the problems, while the change
                // manager gets the MainViewModel's own list.
                var pointVm = new POVViewModel(mvm, vc);
                var provVMs = new ObservableCollection<ProblemViewModel>();
                foreach (var provVm in mvm.SelectedProblemViewModels)
                {
                    provVMs.Add(provVm);
                }

                pointVm.ProblemViewModels = provVMs;
                pointVm.ChangeManager = new RPCChangeManager(mvm.SelectedProblemViewModels);

                var povView = new POVView
                {
                    DataContext = pointVm
                };
                return povView;
            }
            catch (Exception ex)
            {
                // On failure the error is shown and the method falls through to return null, so
                // callers must handle a null view.
                MessageBox.Show(ex.Message, "POVController " + GetCurrentMethod());
            }

            return null;
        }

        public void LaunchPov(List<string> selectedProblemIENs)
        {
            // The guards run in order (session, then visit, then problem IDs), and each shows a
            // message and returns before any view model is built.
            if (string.IsNullOrEmpty(VCInit.VCSession().SessionID.ToString()))
            {
                MessageBox.Show("No session information provided.", "POVController " + GetCurrentMethod());
                return;
            }

            if (string.IsNullOrEmpty(VCInit.VCEncounter().VisitID))
            {
                MessageBox.Show("Please select a visit before accessing the Purpose of Visit Functionality.",
                    "POVController " + GetCurrentMethod());
                return;
            }

            if (selectedProblemIENs.Count == 0)
            {
                MessageBox.Show("No Problem ID supplied.", "POVController " + GetCurrentMethod());
                return;
            }

            try
            {
                var mvm = new MainViewModel(out var vc);
                // Unlike CreatePOVView, this path loads the full problem list before loading the
                // selected problems.
                mvm.LoadProblems();
                foreach (var probIEN in selectedProblemIENs)
                {
                    var pvm = mvm.LoadProblemVM(probIEN.ToIntDef(0), true);
                    mvm.SelectedProblemViewModels.Add(pvm);
                }

                var provVMs = new ObservableCollection<ProblemViewModel>();
                foreach (var provVm in mvm.SelectedProblemViewModels)
                {
                    provVMs.Add(provVm);
                    // Each pass overwrites SelectedProblemViewModel, so the last problem in the
                    // list ends up as the current one.
                    mvm.SelectedProblemViewModel = provVm;
                }

                var pointVm = new POVViewModel(mvm, vc);
                pointVm.ProblemViewModels = provVMs;
                var changeManager = new RPCChangeManager(mvm.SelectedProblemViewModels);
                pointVm.ChangeManager = changeManager;
                // Runs the MainViewModel's POV command with a null parameter.
                mvm.POVCommand.Execute(null);
            }
            catch (Exception ex)
            {
                // This path also shows the stack trace, after a blank line.
                MessageBox.Show(ex.Message + "\r\n\r\nStack Trace: " + ex.StackTrace, "POVController " + GetCurrentMethod());
            }
        }

        /// <summary>
        /// NoInlining keeps this method in its own stack frame, so frame 1 is its caller, e.g.
        /// "LaunchPov" in the message box title.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetCurrentMethod()
        {
            var st = new StackTrace();
            var sf = st.GetFrame(1);

            return sf.GetMethod().Name;
        }

        public void Dispose()
        {
            // Releases the COM references taken in the constructor, checking each for null first.
            if (_encounter != null)
                Marshal.ReleaseComObject(_encounter);
            if (_session != null)
                Marshal.ReleaseComObject(_session);
        }
    }
}
