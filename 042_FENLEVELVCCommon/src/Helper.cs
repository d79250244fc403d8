using System;
using System.Collections;
using SELNONEX;

namespace FENLEVEL.VC.Common
{
    /// <summary>RPC calls through a given session, with the reply in the form the caller needs.</summary>
    public class Helper
    {
        public static string CallRPCStr(ICSS_Session session, string rpcName, params object[] args)
        {
            return session.CallRPCStr(rpcName, args);
        }

        public static int CallRPCInt(ICSS_Session session, string rpcName, params object[] args)
        {
            return Utility.StrToIntDef(MFunctions.Piece(session.CallRPCStr(rpcName, args), MFunctions.U), 0);
        }

        public static bool CallRPCBool(ICSS_Session session, string rpcName, params object[] args)
        {
            return Utility.StrToBoolDef(session.CallRPCStr(rpcName, args), false);
        }

        /// <summary>Fills list with the lines the RPC returns.</summary>
        public static void CallRPCList(ICSS_Session session, string rpcName, ArrayList list, params object[] args)
        {
            Utility.CommaTextToList(session.CallRPCList(rpcName, args), list);
        }
    }
}
