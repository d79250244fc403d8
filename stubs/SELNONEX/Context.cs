// STAND-IN: the host's context type libraries CSS_Patient, CSS_Encounter, CSS_User, CSS_Site
// and CIA_VIM. Each context object reads its values from its section of the run's data file
// ([patient], [encounter], [user], [site]); the host stand-in delivers their events.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using HostStandIn;

namespace HostStandIn
{
    /// <summary>Values of one context section of the data file.</summary>
    public abstract class ContextValues
    {
        protected abstract string SectionName { get; }
        /// <summary>The text after the name in the section's header: none for [patient].</summary>
        protected virtual string SectionKey { get { return ""; } }

        protected string Get(string name, string deflt = "")
        {
            DataSection s = RpcServer.Section(SectionName, SectionKey);
            string v = s == null ? null : s.Value(name);
            return v ?? deflt;
        }

        protected int GetInt(string name)
        {
            int v;
            return int.TryParse(Get(name), out v) ? v : 0;
        }

        protected bool GetBool(string name)
        {
            string v = Get(name);
            return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        protected DateTime GetDate(string name)
        {
            DateTime v;
            return DateTime.TryParse(Get(name), CultureInfo.InvariantCulture, DateTimeStyles.None, out v) ? v : DateTime.MinValue;
        }
    }
}

namespace CSS_Patient
{
    public interface ICSS_PatientEvents
    {
        void Canceled();
        void Committed();
        string Pending(bool Silent);
    }

    public interface ICSS_Patient
    {
        int Handle { get; set; }
        string Name { get; }
        string HRN { get; }
        string Sex { get; }
        DateTime DOB { get; }
        int Age { get; }
        string SSN { get; }
        void Select();
    }

    [ComImport, Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A11"), CoClass(typeof(PatientClass))]
    public interface Patient : ICSS_Patient { }

    [ProgId("CSS_Patient.Patient")]
    public class PatientClass : ContextValues, Patient
    {
        protected override string SectionName { get { return "patient"; } }
        /// <summary>The patient the program set answers from [patient N] (N its Handle) when the file has it.</summary>
        protected override string SectionKey { get { return handle != null && RpcServer.Section("patient", handle.ToString()) != null ? handle.ToString() : ""; } }
        private int? handle;
        /// <summary>[patient] Handle, or the patient the program set (0: none).</summary>
        public int Handle { get { return handle ?? GetInt("Handle"); } set { handle = value; } }
        public string Name { get { return Get("Name"); } }
        public string HRN { get { return Get("HRN"); } }
        public string Sex { get { return Get("Sex"); } }
        public DateTime DOB { get { return GetDate("DOB"); } }
        public int Age { get { return GetInt("Age"); } }
        public string SSN { get { return Get("SSN"); } }

        /// <summary>The container's patient selection: the stand-in selects the data file's [patient].</summary>
        public void Select() { handle = null; }
    }
}

namespace CSS_Encounter
{
    public interface ICSS_EncounterEvents
    {
        void Canceled();
        void Committed();
        string Pending(bool Silent);
    }

    /// <summary>Options for Prepare: every member name the program uses.</summary>
    [Flags]
    public enum TxOptionFlags
    {
        None = 0,
        Add = 0x1,
        aoForget = 0x2,
        aoIgnorePreselect = 0x10,
        aoNoCreate = 0x40,
        aoRead = 0x80,
        aoSelect = 0x100,
        egOptAuthenticate = 0x200,
        egOptLock = 0x400,
        egOptValidate = 0x800,
        EncounterBlocks = 0x1000,
        PatientCategory = 0x2000,
        PlayDefaults = 0x4000,
        RequestCommitOnRelease = 0x8000,
        Save = 0x10000,
        SelCreate = 0x20000,
        SelMRU = 0x40000,
        SKIP_INPATIENT_CHECK = 0x80000,
        SKIP_VISIT_CHECK = 0x100000,
        TX_ON_ANYTHING = 0x200000,
        TxApp1 = 0x400000,
        txoAllowImpliedUse = 0x20,
        txoEditForm = 0x800000,
        txoUseSelected = 0x8,
        txoVRPCWriteBack = 0x4,
        VerifyInServletDynamicFlows = 0x1000000,
        VisitCategory = 0x2000000,
        Write = 0x4000000,
    }

    public interface ICSS_Encounter
    {
        int Handle { get; }
        bool Prepared { get; }
        bool Locked { get; }
        string VisitStr { get; }
        string VisitID { get; }
        string VisitCategory { get; }
        int ProviderIEN { get; }
        int Provider { get; }
        string ProviderName { get; }
        int Location { get; }
        string LocationName { get; }
        DateTime DateTime { get; }
        bool IsInpatient { get; }
        bool Prepare(TxOptionFlags Flags);
        int EnsureHandle();
    }

    [ComImport, Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A21"), CoClass(typeof(EncounterClass))]
    public interface Encounter : ICSS_Encounter { }

    [ProgId("CSS_Encounter.Encounter")]
    public class EncounterClass : ContextValues, Encounter
    {
        protected override string SectionName { get { return "encounter"; } }
        public int Handle { get { return GetInt("Handle"); } }
        public bool Prepared { get { return GetBool("Prepared"); } }
        public bool Locked { get { return GetBool("Locked"); } }
        public string VisitStr { get { return Get("VisitStr"); } }
        /// <summary>The visit IEN: [encounter] VisitID, else piece 4 of VisitStr.</summary>
        public string VisitID { get { return Get("VisitID", VisitStr.Split(';').Length > 3 ? VisitStr.Split(';')[3] : ""); } }
        public string VisitCategory { get { return Get("VisitCategory"); } }
        public int ProviderIEN { get { return GetInt("ProviderIEN"); } }
        public int Provider { get { return GetInt("ProviderIEN"); } }
        public string ProviderName { get { return Get("ProviderName"); } }
        public int Location { get { return GetInt("Location"); } }
        public string LocationName { get { return Get("LocationName"); } }
        public DateTime DateTime { get { return GetDate("DateTime"); } }
        public bool IsInpatient { get { return GetBool("IsInpatient"); } }

        /// <summary>The container's answer to a request for a usable encounter: Prepared from the data file.</summary>
        public bool Prepare(TxOptionFlags Flags)
        {
            return Prepared;
        }

        /// <summary>The visit's handle, once the container has the visit: Handle when Prepared, else 0.</summary>
        public int EnsureHandle()
        {
            return Prepared ? Handle : 0;
        }
    }
}

namespace CSS_User
{
    public interface ICSS_User
    {
        int Handle { get; }
        string Name { get; }
        string ESig { get; }
        bool HasKey(string Key);
    }

    [ComImport, Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A31"), CoClass(typeof(UserClass))]
    public interface User : ICSS_User { }

    [ProgId("CSS_User.User"), Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A32")]
    public class UserClass : ContextValues, User
    {
        protected override string SectionName { get { return "user"; } }
        public int Handle { get { return GetInt("Handle"); } }
        public string Name { get { return Get("Name"); } }
        public string ESig { get { return Get("ESig"); } }

        /// <summary>Security keys held: the comma-separated Keys value of [user].</summary>
        public bool HasKey(string Key)
        {
            return Get("Keys").Split(',').Select(k => k.Trim()).Contains(Key, StringComparer.OrdinalIgnoreCase);
        }
    }
}

namespace CSS_Site
{
    public interface ICSS_Site
    {
        int Handle { get; }
        string LongName { get; }
        string FacilityID { get; }
    }

    [ComImport, Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A41"), CoClass(typeof(SiteClass))]
    public interface Site : ICSS_Site { }

    [ProgId("CSS_Site.Site")]
    public class SiteClass : ContextValues, Site
    {
        protected override string SectionName { get { return "site"; } }
        public int Handle { get { return GetInt("Handle"); } }
        public string LongName { get { return Get("LongName"); } }
        public string FacilityID { get { return Get("FacilityID"); } }
    }
}

namespace CIA_VIM
{
    /// <summary>The container's visit (VIM) window.</summary>
    public interface IVIM
    {
        void BringToFront(object Requestor);
    }

    [ComImport, Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A51"), CoClass(typeof(VIMClass))]
    public interface VIM : IVIM { }

    [ProgId("CIA_VIM.VIM")]
    public class VIMClass : VIM
    {
        /// <summary>How many times the VIM window was brought to the front (read by runs and tests).</summary>
        public static int BroughtToFront;

        public void BringToFront(object Requestor)
        {
            BroughtToFront++;
            if (RpcServer.Log != null) RpcServer.Log.WriteLine("VIM BringToFront");
        }
    }
}
