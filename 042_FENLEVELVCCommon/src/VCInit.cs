using System;
using System.Collections;
using SELNONEX;
using CSS_Patient;
using CSS_Encounter;
using CSS_User;
using CSS_Site;

namespace FENLEVEL.VC.Common
{
    /// <summary>
    /// The component's way to the host: the session that new CSS_ServerClass().Session returns,
    /// the context objects the session serves, and RPC calls through that session.
    /// </summary>
    public class VCInit
    {
        private static ICSS_Session FSession;
        private static ICSS_Patient FPatient;
        private static ICSS_Encounter FEncounter;
        private static ICSS_User FUser;
        private static ICSS_Site FSite;

        public static ICSS_Session VCSession()
        {
            if (FSession == null)
                FSession = new CSS_ServerClass().Session;
            return FSession;
        }

        public static ICSS_Patient VCPatient()
        {
            if (FPatient == null)
                FPatient = VCSession().FindServiceByProgID("CSS_Patient.Patient") as ICSS_Patient;
            return FPatient;
        }

        public static ICSS_Encounter VCEncounter()
        {
            if (FEncounter == null)
                FEncounter = VCSession().FindServiceByProgID("CSS_Encounter.Encounter") as ICSS_Encounter;
            return FEncounter;
        }

        public static ICSS_User VCUser()
        {
            if (FUser == null)
                FUser = VCSession().FindServiceByProgID("CSS_User.User") as ICSS_User;
            return FUser;
        }

        public static ICSS_Site VCSite()
        {
            if (FSite == null)
                FSite = VCSession().FindServiceByProgID("CSS_Site.Site") as ICSS_Site;
            return FSite;
        }

        /// <summary>Drops the references to the host objects; the next call fetches them again.</summary>
        public static void ReleaseAll()
        {
            FSession = null;
            FPatient = null;
            FEncounter = null;
            FUser = null;
            FSite = null;
        }

        public static string CallRPCStr(string rpcName, params object[] args)
        {
            return Helper.CallRPCStr(VCSession(), rpcName, args);
        }

        /// <summary>Fills list with the lines the RPC returns.</summary>
        public static void CallRPCList(string rpcName, ArrayList list, params object[] args)
        {
            Helper.CallRPCList(VCSession(), rpcName, list, args);
        }

        public static bool CallRPCBool(string rpcName, params object[] args)
        {
            return Helper.CallRPCBool(VCSession(), rpcName, args);
        }

        /// <summary>Shows text in the container's status bar (the STATUS event).</summary>
        public static void StatusText(string text)
        {
            VCSession().EventFireLocal("STATUS", text);
        }

        /// <summary>The host's current date and time as a FileMan date.</summary>
        public static double FMNow()
        {
            return DateFunctions.DateToFMDate(VCSession().HostDateTime);
        }
    }
}
