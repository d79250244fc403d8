/*
 * Opens modal SNOMED CT lookup dialogs for COM callers and returns the user's pick as one
 * '^'-delimited string. The constructor gets a session from a COM server, builds an EHR framework
 * on that session with an event shim, and attaches the framework to this object. Each Execute
 * method then gives the framework's remote session to a dialog, sets the session's AppContext and
 * the search inputs, shows the dialog, and joins the dialog's result properties. Dispose
 * unregisters the shim from the session and releases the COM session.
 */
using System;
using SELNONEX;
using System.Collections;
using FENLEVEL.VC.Common;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace BEHSNMDSvc
{
    /// <summary>
    /// AutoDual exposes the public members as a dual COM class interface under this ProgId and
    /// Guid, so changing public signatures or their order changes what COM clients bind to.
    /// </summary>
    [ProgId("BEHSNMDSVC.SNMDSVC")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("78BA9201-1BAE-4341-B8F5-54762E12825F")]
    [ComVisible(true)]
    public class SNMDSVC : IDisposable
    {
        private const string U = "^"; // Delimiter character.
        private CSS_Session _session = null; // Stores the object reference.
        /// <summary>
        /// This is created as a field initializer, before the constructor runs, so it already
        /// exists when SetupFramework passes it as both event arguments; Dispose unregisters this
        /// same instance.
        /// </summary>
        private EventClassShim _events = new EventClassShim();

        public string Execute()
        {
            // Passes an empty search value, so callers get the same five-field result as the
            // one-argument overload.
            return Execute("");
        }

        public string Execute(string ValueToSearch)
        {
            GalvoZa.SNOMEDCTSearch.DSNOMEDCTLookup mForm = new GalvoZa.SNOMEDCTSearch.DSNOMEDCTLookup();
            // RemoteSession reads Framework, so this works only after the constructor has run
            // SetupFramework.
            mForm.SNOMEDCTRemoteSession = RemoteSession;
            mForm.SNOMEDCTRemoteSession.AppContext = "BSTSRPC";
            mForm.SearchValue = ValueToSearch;
            mForm.StartPosition = FormStartPosition.CenterParent;
            mForm.ShowDialog();

            // Callers split this result on '^'. The field order is DescriptionID, ConceptID,
            // Description, ICD, DefaultStatus. ICD goes through MFunctions.Xlate with '^' and '|',
            // so its content can be kept inside its field.
            return mForm.DescriptionID + U + mForm.ConceptID + U + mForm.Description + U + MFunctions.Xlate(mForm.ICD, U, "|") + U + mForm.DefaultStatus;
        }

        public string ExecuteSubList(string Defaults, string Selected)
        {
            return ExecuteSubList(Defaults, Selected, "");
        }

        public string ExecuteSubList(string Defaults, string Selected, string ValueToSearch)
        {
            GalvoZa.SNOMEDCTSearch.DSNOMEDCTLookup mForm = new GalvoZa.SNOMEDCTSearch.DSNOMEDCTLookup();
            mForm.SNOMEDCTRemoteSession = RemoteSession;
            mForm.SNOMEDCTRemoteSession.AppContext = "BSTSRPC";
            mForm.SearchValue = ValueToSearch;

            ArrayList defArr = new ArrayList();
            ArrayList subArr = new ArrayList();

            // The pattern has no special characters, so this splits on each CRLF: "A\r\nB" gives
            // ["A","B"], while an empty string gives one empty entry, so the list is never empty.
            defArr.AddRange(Regex.Split(Defaults, "\r\n"));
            subArr.AddRange(Regex.Split(Selected, "\r\n"));
            mForm.DefaultSubset = defArr;
            mForm.SelectedSubset = subArr;

            mForm.StartPosition = FormStartPosition.CenterParent;
            mForm.ShowDialog();

            // Returns four fields, with no DefaultStatus field, unlike Execute.
            return mForm.DescriptionID + U + mForm.ConceptID + U + mForm.Description + U + MFunctions.Xlate(mForm.ICD, U, "|");
        }

        public string ExecuteICD9toSNMD(string ValueToSearch, string Defaults, string Selected)
        {
            GalvoZa.SNOMEDCTSearch.ICD9ToSNOMEDCTLookup mForm = new GalvoZa.SNOMEDCTSearch.ICD9ToSNOMEDCTLookup();
            mForm.SNOMEDCTRemoteSession = RemoteSession;
            mForm.SNOMEDCTRemoteSession.AppContext = "BSTSRPC";

            ArrayList defArr = new ArrayList();
            ArrayList subArr = new ArrayList();

            defArr.AddRange(Regex.Split(Defaults, "\r\n"));
            subArr.AddRange(Regex.Split(Selected, "\r\n"));
            mForm.DefaultSubset = defArr;
            mForm.SelectedSubset = subArr;

            mForm.SearchValue = ValueToSearch;
            mForm.StartPosition = FormStartPosition.CenterParent;
            mForm.ShowDialog();

            // The fourth field is SearchValue, read back from the dialog after it closes, in place
            // of an ICD field.
            return mForm.DescriptionID + U + mForm.ConceptID + U + mForm.Description + U + mForm.SearchValue;
        }

        public string ExecuteLaterality(string ValueToSearch, bool EnableLaterality = false)
        {
            GalvoZa.SNOMEDCTSearch.DSNOMEDCTLookup mForm = new GalvoZa.SNOMEDCTSearch.DSNOMEDCTLookup();
            mForm.SNOMEDCTRemoteSession = RemoteSession;
            mForm.SNOMEDCTRemoteSession.AppContext = "BSTSRPC";

            mForm.SearchValue = ValueToSearch;
            mForm.EnableLaterality = EnableLaterality;
            mForm.StartPosition = FormStartPosition.CenterParent;
            mForm.ShowDialog();

            // Eight fields:
            // DescriptionID^ConceptID^Description^ICD^Internal~External^DisplayLaterality^DefaultStatus^RequireEpisodicity,
            // where both laterality values share one field, joined by '~'.
            return (mForm.DescriptionID + U + mForm.ConceptID + U + mForm.Description + U + MFunctions.Xlate(mForm.ICD, U, "|") + U + mForm.InternalLateralityValues + "~" + mForm.ExternalLateralityValues + U + mForm.DisplayLaterality + U + mForm.DefaultStatus + U + mForm.RequireEpisodicity);
        }

        /// <summary>
        /// Every callback body is empty, so session events and RPC callbacks that reach this object
        /// are accepted and ignored.
        /// </summary>
        private class EventClassShim : GalvoZa.BMXNet.EHR.IEhrEvents, ICSS_SessionEvents
        {
            public event EventHandler<GalvoZa.BMXNet.Model.ContextChangedArgs> ContextChanged;
            public event EventHandler<GalvoZa.BMXNet.Model.ContextChangingArgs> ContextChanging;

            public void EventCallback(string EventType, string EventStub) { }

            public void RPCCallback(int Handle, string Data) { }

            public void RPCCallbackError(int Handle, int ErrorCode, string ErrorText) { }
        }

        public SNMDSVC()
        {
            // Load must come first because SetupFramework reads _session.
            Load();
            AttachToEhr(this);
        }

        public void Dispose()
        {
            // Clearing _session after release means a second Dispose call skips this block.
            if (_session != null)
            {
                _session.UnregisterObject(_events);
                Marshal.ReleaseComObject(_session);
                _session = null;
            }
        }

        private GalvoZa.BMXNet.LocalSession LocalSession
        {
            get { return Framework.LocalSession; }
        }

        private GalvoZa.BMXNet.Model.Context Context
        {
            get { return LocalSession.Context; }
        }

        private GalvoZa.BMXNet.EHR.EhrFramework Framework { get; set; }
        private GalvoZa.BMXNet.RemoteSession RemoteSession
        {
            get
            {
                return Framework.RemoteSession;
            }
        }

        private void AttachToEhr(object aConsumer)
        {
            SetupFramework();
            Framework.AttachTo(aConsumer);
        }

        private void SetupFramework()
        {
            Framework = GalvoZa.BMXNet.EHR.EhrFramework.On(_session, _events, _events);
        }

        private void TeardownFramework()
        {
            if (Framework != null)
            {
                Framework.Close();
                Framework = null;
            }
        }

        private void Load()
        {
            CSS_Server server = new CSS_ServerClass();
            _session = server.Session;
            // Only the server wrapper is released here; the session taken from it is kept in
            // _session until Dispose.
            if (Marshal.IsComObject(server)) Marshal.ReleaseComObject(server);
        }
    }
}
