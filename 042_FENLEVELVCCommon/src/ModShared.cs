using System;
using System.Collections;

namespace FENLEVEL.VC.Common
{
    /// <summary>Checks shared by the components: RPC error replies and the user's security keys.</summary>
    public class ModShared
    {
        /// <summary>
        /// A reply whose first piece is a negative number ("-code^text") is an error: its text is
        /// shown under caption and true is returned. Any other reply gives false.
        /// </summary>
        public static bool ErrorCheck(string result, string caption)
        {
            string code = MFunctions.Piece(result, MFunctions.U);
            if (!code.StartsWith("-") || Utility.StrToIntDef(code, 0) >= 0)
                return false;
            string text = MFunctions.Piece(result, MFunctions.U, 2, int.MaxValue);
            Utility.ShowError(text.Length > 0 ? text : "Error " + code, caption);
            return true;
        }

        /// <summary>
        /// True when the user may add and edit data: a provider, or (allowCAC) a holder of the CAC
        /// key, and not view-only (BGOUTL CHKSEC answers "provider|CAC|view only").
        /// </summary>
        public static bool CheckSecurity(bool allowCAC)
        {
            string keys = MFunctions.Piece(VCInit.CallRPCStr("BGOUTL CHKSEC", "PROVIDER|BGOZ CAC|BGOZ VIEW ONLY|^"), MFunctions.U);
            bool isProvider = MFunctions.Piece(keys, "|", 1) == "1";
            bool isCAC = MFunctions.Piece(keys, "|", 2) == "1";
            bool isViewOnly = MFunctions.Piece(keys, "|", 3) == "1";
            return (isProvider || (allowCAC && isCAC)) && !isViewOnly;
        }

        /// <summary>The RPC's lines as text, each line ended by CRLF.</summary>
        public static string CallRPCList(string rpcName, params object[] args)
        {
            ArrayList list = new ArrayList();
            VCInit.CallRPCList(rpcName, list, args);
            string text = "";
            foreach (string line in list)
                text += line + Utility.CRLF;
            return text;
        }
    }
}
