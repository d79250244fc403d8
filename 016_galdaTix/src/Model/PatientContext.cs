/*
 * Tracks the currently selected patient from a COM patient object and raises
 * PatientSelectionChanged when the selection moves. The constructor registers with the session and
 * reads any patient already selected, without raising the event. The patient object later calls
 * Committed, which compares the selected handle with the stored one and raises the event with the
 * old and new patient. Dispose unregisters from the session and releases the COM reference, so no
 * events arrive afterwards.
 */
using System;
using System.Runtime.InteropServices;
using galdaTix.Interface.Events;
using TorneRex.Interface.Util;
using SELNONEX;
using CSS_Patient;
using PagedDataHandler;

namespace galdaTix.Model
{
    public class PatientContext : ICSS_PatientEvents, ICSS_SessionEvents, IDisposable
    {
        private event PatientSelectionChangedEventHandler PatientSelectionChangedHandler;
        public event PatientSelectionChangedEventHandler PatientSelectionChanged
        {
            add { PatientSelectionChangedHandler += value; }
            remove { PatientSelectionChangedHandler -= value; }
        }

        private ICSS_Patient _cssPatient;
        private ICSS_Session _session;
        private readonly ILogger _logger;

        private StringId _patient;
        public StringId Patient { get { return _patient; } }

        public PatientContext(ICSS_Session session, ICSS_Patient cssPatient, ILogger logger)
        {
            _session = session;
            _cssPatient = cssPatient;
            _logger = logger;

            // Registration lets the session deliver callbacks to this object; the REFRESH
            // subscription arrives through EventCallback, which ignores it.
            _session.RegisterObject(this);
            _session.EventSubscribe("REFRESH", this);

            // A missing patient object or a handle of zero or less means no patient is selected.
            if (_cssPatient != null && _cssPatient.Handle > 0)
            {
                var handle = _cssPatient.Handle.ToString();
                // _patient is always null during construction, so any positive handle yields a
                // StringId built from the patient name and the handle as text.
                if (_patient == null || _patient.IEN != handle)
                {
                    var patient = new StringId(_cssPatient.Name, handle);
                    _patient = patient;
                }
            } 
            else
            {
                _patient = null;
            }
        }

        /// <summary>
        /// Both fields are nulled after release, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_session != null)
            {
                _session.UnregisterObject(this);
                _session = null;
            }
            if (_cssPatient != null)
            {
                if (Marshal.IsComObject(_cssPatient)) Marshal.ReleaseComObject(_cssPatient);
                _cssPatient = null;
            }
        }

        /// <summary>
        /// A selected patient raises the event only when its handle differs from the stored one, so
        /// committing handle 42 twice raises it once. With no patient, the event is raised on every
        /// call, even when _patient was already null.
        /// </summary>
        private void FirePatientChanged()
        {
            if (_cssPatient != null && _cssPatient.Handle > 0)
            {
                var handle = _cssPatient.Handle.ToString();
                if (_patient == null || _patient.IEN != handle)
                {
                    var patient = new StringId(_cssPatient.Name, handle);
                    // The arguments are built before _patient is replaced so that they carry both
                    // the previous and the new patient.
                    var e = new PatientSelectionChangedEventArgs(_patient, patient);
                    _patient = patient;
                    if (PatientSelectionChangedHandler != null)
                        PatientSelectionChangedHandler(this, e);
                }
            }
            else
            {
                var e = new PatientSelectionChangedEventArgs(_patient, null);
                _patient = null;
                if (PatientSelectionChangedHandler != null)
                    PatientSelectionChangedHandler(this, e);
            }
        }

        #region ICSS_PatientEvents members
        void ICSS_PatientEvents.Canceled() { }

        /// <summary>
        /// Only a committed selection updates the context; Canceled is ignored and Pending raises
        /// no objection by returning null.
        /// </summary>
        void ICSS_PatientEvents.Committed() { FirePatientChanged(); }

        string ICSS_PatientEvents.Pending(bool silent) { return null; }
        #endregion

        #region ICSS_SessionEvents members
        void ICSS_SessionEvents.EventCallback(string eventType, string eventStub) { }

        void ICSS_SessionEvents.RPCCallback(int handle, string data) { }

        void ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText) { }
        #endregion
    }
}
