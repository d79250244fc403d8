/*
 * Tracks the selected visit from a COM encounter object and raises VisitSelectionChanged each time
 * the encounter commits. The constructor registers with the session so that encounter callbacks
 * reach Committed, which builds a Visit from the encounter fields, or null when no location is
 * set. Provider names are resolved through the pick-list repository before falling back to the
 * encounter's own values. Dispose unregisters and releases the COM encounter.
 */
using System;
using System.Runtime.InteropServices;
using galdaTix.Interface.Events;
using galdaTix.Model;
using galdaTix.Model.Repository;
using SELNONEX;
using CSS_Encounter;

namespace galdaTix.Model
{
    public class VisitContext: IDisposable, ICSS_EncounterEvents
    {
        ICSS_Session _session;
        ICSS_Encounter _encounter;

        private readonly PickListItemRepository _plRepo;

        private event VisitSelectionChangedEventHandler VisitSelectionChangedHandler;
        public event VisitSelectionChangedEventHandler VisitSelectionChanged
        {
            add { VisitSelectionChangedHandler += value; }
            remove { VisitSelectionChangedHandler -= value; }
        }

        private Visit visit;
        public Visit Visit
        {
            get { return visit; }
            set { visit = value; }
        }

        /// <summary>
        /// Returns false when there is no encounter; otherwise it returns the result of the
        /// encounter's Prepare call with the given flags.
        /// </summary>
        public bool EnsureVisit()
        {
            if (_encounter == null) return false;
            bool result = _encounter.Prepare(TxOptionFlags.TX_ON_ANYTHING 
                | TxOptionFlags.SKIP_INPATIENT_CHECK 
                | TxOptionFlags.SKIP_VISIT_CHECK);
            return result;
        }


        /// <summary>
        /// Nulling each field after release makes a repeated Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_session != null)
            {
                _session.UnregisterObject(this);
                _session = null;
            }
            if (_encounter != null)
            {
                if (Marshal.IsComObject(_encounter)) Marshal.ReleaseComObject(_encounter);
                _encounter = null;
            }
        }

        /// <summary>
        /// The session must be non-null here, because it is used at once to register this object
        /// for callbacks.
        /// </summary>
        public VisitContext(ICSS_Session session, ICSS_Encounter encounter, PickListItemRepository plRepo)
        {
            _session = session;
            _encounter = encounter;
            _plRepo = plRepo;

            _session.RegisterObject(this);
        }

        #region ICSS_EncounterEvents members
        public void Canceled() { }

        /// <summary>
        /// Unlike the patient context, the event is raised on every commit, even if the visit is
        /// unchanged, and the old visit is captured before Visit is overwritten.
        /// </summary>
        public void Committed() 
        {
            Visit oldVisit = Visit;
            Visit newVisit = null;
            
            // A location of zero or less means no visit, so Visit becomes null and the event
            // reports a null new visit.
            if (_encounter.Location > 0)
            
            {
                // The provider is looked up by its number as text, and when the repository returns
                // null a StringId is built from the encounter's provider name and number.
                newVisit = new Visit
                {
                    Id = _encounter.Handle,
                    Location = new StringId(_encounter.LocationName, _encounter.Location),
        Provider = _plRepo.GetProvider(_encounter.Provider.ToString()) ??  new StringId(_encounter.ProviderName, _encounter.Provider),
                    IsLocked = _encounter.Locked,
                    VisitStr = _encounter.VisitStr
                };
            }
            
            Visit = newVisit;
            
            if (VisitSelectionChangedHandler != null)
            {
                var args = new VisitSelectionChangedEventArgs(oldVisit, newVisit);
                VisitSelectionChangedHandler(this, args);
            }
        }

        public string Pending(bool silent) { return null; }
        #endregion
    }
}
