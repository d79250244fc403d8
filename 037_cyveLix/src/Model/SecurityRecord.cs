using FENLEVEL.VC.Common;
using NORVOTRO.Util;

namespace cyveLix.Model
{
    /// <summary>
    /// The user's rights, read once at start (BGOUTL CHKSEC) and shared by every view model.
    /// </summary>
    public class SecurityRecord
    {
        public class SecurityKeys
        {
            public bool Provider { get; set; }
            public bool CAC { get; set; }
            public bool ViewOnly { get; set; }
            public bool FunctionKey { get; set; }
        }

        public static SecurityKeys Keys { get; private set; } = new SecurityKeys();

        /// <summary>Why the user may not change the visit; empty when the user may.</summary>
        public static string CACWarning { get; private set; } = "";

        public static bool HasCAC
        {
            get { return Keys.CAC; }
        }

        /// <summary>
        /// Reads the keys PROVIDER, BGOZ CAC, BGOZ VIEW ONLY and the function key, and whether the
        /// disabling parameter is set for the user ("1") or for a user class (its name).
        /// </summary>
        public void InitSecurity(string disableParam, string functionKey)
        {
            var reply = VCInit.CallRPCStr("BGOUTL CHKSEC", "PROVIDER|BGOZ CAC|BGOZ VIEW ONLY|" + functionKey + "^" + disableParam);
            var keys = reply.Piece("^", 1);
            var disabled = reply.Piece("^", 2);
            Keys = new SecurityKeys
            {
                Provider = keys.Piece("|", 1) == "1",
                CAC = keys.Piece("|", 2) == "1",
                ViewOnly = keys.Piece("|", 3) == "1",
                FunctionKey = keys.Piece("|", 4) == "1"
            };
            var userClass = disabled.Piece("~", 2);
            var warning = "";
            if (Keys.ViewOnly)
                warning = "You have the 'BGOZ VIEW ONLY' security key";
            else if (!Keys.Provider && !Keys.FunctionKey)
                warning = "You do not have either the 'PROVIDER' or the '" + functionKey + "' security keys";
            else if (disabled.Piece("~", 1) == "1")
                warning = "You have been assigned the '" + disableParam + "' parameter";
            else if (userClass != "")
                warning = "You are a member of the user class '" + userClass + "' which has been assigned the '" + disableParam + "' parameter";
            CACWarning = warning == "" ? "" : warning + ", thus you cannot make modifications.";
        }

        /// <summary>True when the user may change the visit; otherwise says why unless silent.</summary>
        public static bool CheckSecurity(bool silent)
        {
            if (CACWarning == "") return true;
            if (!silent) Utility.ShowWarning(CACWarning, "Security Check");
            return false;
        }
    }
}
