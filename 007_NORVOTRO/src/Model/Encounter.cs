using System;
using CSS_Encounter;
using FENLEVEL.VC.Common;
using NORVOTRO.Util;

namespace NORVOTRO.Model
{
    /// <summary>
    /// The host's current encounter, read fresh on every access. IEN is the visit IEN (VisitID),
    /// 0 when no visit exists yet.
    /// </summary>
    public class NewEncounter
    {
        public NewEncounter()
        {
            Enc = VCInit.VCEncounter();
        }

        public ICSS_Encounter Enc { get; private set; }

        public int IEN { get { return VisitID.ToIntDef(0); } }
        public string VisitID { get { return Enc.VisitID; } }
        public string VisitStr { get { return Enc.VisitStr; } }
        public bool IsLocked { get { return Enc.Locked; } }
        public bool IsInpatient { get { return Enc.IsInpatient; } }
        public int LocationIEN { get { return Enc.Location; } }
        public string LocationName { get { return Enc.LocationName; } }
        public int ProviderIEN { get { return Enc.ProviderIEN; } }
        public string ProviderName { get { return Enc.ProviderName; } }
        public DateTime ResolvedVisitDate { get { return Enc.DateTime; } }

        /// <summary>Asks the host for a usable visit (it may ask the user to choose one).</summary>
        public bool HaveVisit()
        {
            return Enc.Prepare(TxOptionFlags.TX_ON_ANYTHING);
        }
    }

    /// <summary>A visit as the problem list keeps it.</summary>
    public class Visit
    {
        public Visit()
        {
            Provider = new StringId();
            Location = new StringId();
        }

        public long IEN { get; set; }
        public string VisitStr { get; set; }
        public bool IsLocked { get; set; }
        public DateTime ResolvedVisitDate { get; set; }
        public StringId Provider { get; set; }
        public StringId Location { get; set; }
    }

    /// <summary>Holds the visit of the host's encounter; EnsureVisit prepares one and reads it again.</summary>
    public class VisitContext : IDisposable
    {
        public VisitContext()
        {
            Visit = FromEncounter(new NewEncounter());
        }

        public Visit Visit { get; set; }

        public bool EnsureVisit()
        {
            var encounter = new NewEncounter();
            if (!encounter.Enc.Prepare(TxOptionFlags.TX_ON_ANYTHING | TxOptionFlags.SKIP_INPATIENT_CHECK | TxOptionFlags.SKIP_VISIT_CHECK))
                return false;
            Visit = FromEncounter(encounter);
            return true;
        }

        private static Visit FromEncounter(NewEncounter encounter)
        {
            return new Visit
            {
                IEN = encounter.IEN,
                VisitStr = encounter.VisitStr,
                IsLocked = encounter.IsLocked,
                ResolvedVisitDate = encounter.ResolvedVisitDate,
                Provider = new StringId(encounter.ProviderName, encounter.ProviderIEN),
                Location = new StringId(encounter.LocationName, encounter.LocationIEN)
            };
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Keeps one session event subscription for its owner, replacing it on each Subscribe.</summary>
    public class EventTracker : IDisposable
    {
        private readonly object _owner;
        private string _eventType;

        public EventTracker(object owner)
        {
            _owner = owner;
        }

        public void Subscribe(string eventType)
        {
            Dispose();
            _eventType = eventType;
            VCInit.VCSession().EventSubscribe(eventType, _owner);
        }

        public void Dispose()
        {
            if (_eventType != null) VCInit.VCSession().EventUnsubscribe(_eventType, _owner);
            _eventType = null;
        }
    }
}
