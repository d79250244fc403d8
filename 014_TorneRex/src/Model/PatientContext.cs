/*
 * Tracks the currently selected patient from a COM patient object and turns its commit
 * notifications into PatientSelectionChanged events. The constructor registers with the session
 * and takes over any patient already selected without raising an event. Each later Committed
 * callback compares the COM handle with the stored ien and raises the event only when the patient
 * differs or the selection is cleared. Dispose unregisters from the session and releases the COM
 * object. Session callbacks and patient cancellations are accepted but have no effect.
 */
using System;
using System.Runtime.InteropServices;
using TorneRex.Interface.Events;
using TorneRex.Interface.Util;

namespace TorneRex.Model
{
    public class PatientContext : 
        CSS_Patient.ICSS_PatientEvents, 
        SELNONEX.ICSS_SessionEvents,
        IDisposable          
    {
        public event PatientSelectionChangedEventHandler PatientSelectionChanged;

        SELNONEX.ICSS_Session _session;
        CSS_Patient.ICSS_Patient _cssPatient;

        #region Properties
        private readonly ILogger _logger;

        private StringId _patient;
        public StringId Patient
        {
            get { return _patient; }
        }
        #endregion // Properties

        #region Constructors

        public PatientContext(
            SELNONEX.ICSS_Session session,
            CSS_Patient.ICSS_Patient cssPatient,
            ILogger logger)
        {
            _session = session;
            _cssPatient = cssPatient;
            _logger = logger;

            // Paired with UnregisterObject in Dispose.
            _session.RegisterObject(this);

            // A handle above zero means a patient is selected; it is taken over silently, since no
            // handler can have subscribed while the constructor is still running.
            if (_cssPatient != null && _cssPatient.Handle > 0)
            {
                // patient has a value...this function is called at app start
                string ien = _cssPatient.Handle.ToString();
                if (_patient == null || _patient.Ien != ien)
                {
                    var newPatient = new StringId(_cssPatient.Name, ien);
                    _patient = newPatient;
                }
            }
            else
            {
                this._patient = null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fields are nulled after release, so a second Dispose call does nothing.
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

        private void FirePatientChanged()
        {
            if (_cssPatient != null && _cssPatient.Handle > 0)
            {
                // is patient selected, change?
                var ien = _cssPatient.Handle.ToString();

                // Only a different ien counts as a change, so recommitting the same patient raises
                // nothing.
                if (_patient == null || _patient.Ien != ien) 
                {
                    var newPatient = new StringId(_cssPatient.Name, ien);
                    // The event data is built before _patient is overwritten so it carries the
                    // previous selection.
                    var eventArgs = new PatientSelectionChangedEventArgs(_patient, newPatient);
                    _patient = newPatient;
                    if (this.PatientSelectionChanged != null) 
                        this.PatientSelectionChanged(this, eventArgs);
                }
            }
            else
            {
                // no patient, this only happens when the cache is cleared
                var eventArgs = new PatientSelectionChangedEventArgs(_patient, null);
                // The cleared event is raised even when no patient was selected before, giving
                // null for both selections.
                _patient = null;
                if (this.PatientSelectionChanged != null)
                    this.PatientSelectionChanged(this, eventArgs);
            }
        }
        #endregion // Methods

        #region ICSS_PatientEvents Interface
        /// <summary>
        /// A cancellation leaves the stored patient untouched.
        /// </summary>
        void CSS_Patient.ICSS_PatientEvents.Canceled()
        {
        }

        void CSS_Patient.ICSS_PatientEvents.Committed()
        {
            FirePatientChanged();
        }

        string CSS_Patient.ICSS_PatientEvents.Pending(bool Silent)
        {
            return null; // null to allow cache clear
        }
        #endregion

        #region ICSSSessionEvents interface
        /// <summary>
        /// These session callbacks are required by the interface but are ignored here.
        /// </summary>
        void SELNONEX.ICSS_SessionEvents.EventCallback(string EventType, string EventStub)
        {
        }

        void SELNONEX.ICSS_SessionEvents.RPCCallback(int Handle, string Data)
        {
        }

        void SELNONEX.ICSS_SessionEvents.RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
        {
        }
        #endregion
    }
}
