using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CSS_Encounter;
using SELNONEX;

namespace CALTANIX.Context
{
    /// <summary>
    /// This wraps a session and encounter pair, registers itself for encounter events, and forwards
    /// Committed as VisitChanged. Dispose must be called to unregister the object and release the
    /// COM references.
    /// </summary>
    internal class VisitContext : IDisposable, ICSS_EncounterEvents
    {

        private EventHandler _visitChanged;
        private ICSS_Encounter _encounter;
        private CSS_Session _session;

        /// <summary>
        /// This uses the same lock-free compare-and-swap subscription as the control's event, so
        /// concurrent add and remove never drop handlers.
        /// </summary>
        public event EventHandler VisitChanged
        {
            add
            {
                EventHandler eventHandler = _visitChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    var eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref _visitChanged, eventHandler3, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = _visitChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    var eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref _visitChanged, eventHandler3, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public VisitContext(CSS_Session session, ICSS_Encounter encounter)
        {
            _session = session;
            _encounter = encounter;

            // Registering here is matched by UnregisterObject in Dispose. Without that call, the
            // session keeps calling back into this object.
            _session.RegisterObject(this);
        }

        public bool VisitSelected()
        {
            if (_encounter == null)
            {
                return false;
            }
            // This prepares the encounter with the TxApp1 flag added to EncounterBlocks, which
            // EnsureVisit uses on its own. It returns false when there is no encounter.
            bool c = _encounter.Prepare(TxOptionFlags.TxApp1 | TxOptionFlags.EncounterBlocks);
            return c;
        }

        public bool EnsureCreated()
        {
            // This has no null check, unlike the other methods. The caller must make sure an
            // encounter was supplied.
            return _encounter.EnsureHandle() > 0;
        }

        public bool EnsureVisit()
        {
            if (_encounter == null)
            {
                return false;
            }
            bool c = _encounter.Prepare(TxOptionFlags.EncounterBlocks);
            return c;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_session != null)
            {
                // The object is unregistered before the session is released, because the call
                // needs a live session.
                _session.UnregisterObject(this);
                Marshal.ReleaseComObject(_session);
                _session = null;
            }

            if (_encounter != null)
            {
                Marshal.ReleaseComObject(_encounter);
                _encounter = null;
            }
        }
        #endregion
        #region ICSS_EncounterEvents Members

        // Pending is called when this visit's form is active and another visit has
        // been selected.  Ask user and return an error string if form should not close.
        public string Pending(bool silent)
        {
            return null;
        }

        // Committed is called when another form, perhaps of the same type has been
        // loaded.  Dispose and release any encounter resources.
        public void Committed()
        {
            var handler = _visitChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        // Canceled is called if this form is reactivated after another visit form is
        // moved to the foreground.  Nothing to do since this form did not change.
        public void Canceled()
        {
        }
        #endregion
    }
}
