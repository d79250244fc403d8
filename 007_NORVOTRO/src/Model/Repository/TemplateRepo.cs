using NORVOTRO.Interface.Rpc;
using NORVOTRO.Templates;
using NORVOTRO.Util;
using NORVOTRO.Model.Repository;
using NORVOTRO.VueCentric.Rpc;
using CSS_Patient;
using CSS_User;
using FENLEVEL.VC.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CSS_Encounter;

namespace NORVOTRO.Model.Repository
{
    /// <summary>
    /// Static gateway to the template and template-field server calls. Every member is static and
    /// they all share one RPC client, so the instance from Get() holds no state of its own.
    /// </summary>
    public class TemplateRepo
    {
        static readonly TemplateRepo Instance;
        /// <summary>
        /// Patient and Provider are read again on every access, and Encounter builds a new
        /// NewEncounter each time. Each call therefore sees the current context, not a cached one.
        /// </summary>
        static ICSS_Patient Patient { get { return VCInit.VCPatient(); } }
        static NewEncounter Encounter { get { return new NewEncounter(); } }
        static ICSS_User Provider { get { return VCInit.VCUser(); } }
        static readonly IRpcClient RPCClient;
        /// <summary>
        /// Runs once, before any member is first used, so the instance and the RPC client exist
        /// before any call goes out.
        /// </summary>
        static TemplateRepo()
        {
            Instance = new TemplateRepo();
            RPCClient = new RpcClient();
        }
        private TemplateRepo()
        {
        }
        public static TemplateRepo Get()
        {
            return Instance;
        }
        public static string ExternalName(long ien, double fileNumber)
        {
            return RPCClient.CallString("ORWU EXTNAME", ien, fileNumber);
        }

        /// <summary>
        /// Get the boilerplate text for a given template ID.
        /// </summary>
        public static List<string> GetTemplateBoilerplate(string id)
        {
            return RPCClient.CallList("TIU TEMPLATE GETBOIL", id).ToList();
        }

        /// <summary>
        /// Get template boilerplate text for a linked template.
        /// </summary>
        public static string GetLinkedTemplateData(string aLink)
        {
            return RPCClient.CallString("TIU TEMPLATE GETLINK", aLink);
        }

        /// <summary>
        /// Get the user's access to this template.
        /// </summary>
        public static TemplateAccess GetTemplateAccess(string id)
        {
            // A provider handle of 0 returns full access without calling the server.
            if (Provider.Handle == 0)
                return TemplateAccess.TaAll;
            return (TemplateAccess)RPCClient.CallString("TIU TEMPLATE ACCESS LEVEL", id, Provider.Handle, Patient.Handle, Encounter.LocationIEN).ToIntDef(0);
        }

        /// <summary>
        /// Get the items for a template object.
        /// </summary>
        public static List<string> GetTemplateChildren(string id)
        {
            return RPCClient.CallList("TIU TEMPLATE GETITEMS", id).ToList();
        }

        /// <summary>
        /// Get the list of template roots for the given user.
        /// </summary>
        public static List<string> GetTemplateRoots(int userIEN)
        {
            return RPCClient.CallList("TIU TEMPLATE GETROOTS", userIEN).ToList();
        }

        public static List<string> GetTemplateText(IEnumerable<string> boilerplate)
        {
            WPList lines = new WPList();
            // The boilerplate is copied into a WPList so that it can be sent as a parameter list.
            foreach (string temp in boilerplate) lines.Add(temp);
            try
            {
                IList<string> docList = RPCClient.CallList("TIU TEMPLATE GETTEXT",
                                                          Patient.Handle.ToString(),
                                                          (Encounter.VisitStr + ";" + Encounter.VisitID),
                                                          lines.GetAsParamList());
                List<string> retList = new List<string>();
                // Starts at 1, so the first line of the server reply is always dropped. An empty
                // or one-line reply gives an empty list.
                for (int i = 1; i < docList.Count; i++)
                {
                    retList.Add(docList[i]);
                }
                return retList;
            }
            catch (Exception ex)
            {
                // On any failure the message is shown and null is returned, so callers must handle
                // null.
                FENLEVEL.VC.Common.Utility.ShowError(ex.Message, "GetTemplateText");
            }
            return null;
        }

        /// <summary>
        /// Get the IEN for a given template.
        /// </summary>
        public static string TemplateIDInfo(string id)
        {
            // Makes one server call for the roots and then one more for each root's children. It
            // returns the first child line whose first piece equals id. It returns an empty string
            // when nothing matches.
            List<string> rootList = TemplateRepo.GetTemplateRoots(Provider.Handle);

            foreach (string item in rootList)     // Iterate through root entries and search to match IEN
            {
                List<string> children = TemplateRepo.GetTemplateChildren(item.Piece("^", 1));
                foreach (string child in children)
                {
                    string chID = child.Piece("^", 1);
                    if (chID == id)       // If we find it, return it immediately
                        return child;
                }
            }
            return "";
        }

        /// <summary>
        /// Determines whether the user is an editor of the template.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="userID">The user identifier.</param>
        public static bool IsUserTemplateEditor(string id, int userID)
        {
            // The && short-circuits, so an id that does not parse to a positive number returns
            // false without a server call.
            return id.ToIntDef(0) > 0 && (RPCClient.CallString("TIU TEMPLATE ISEDITOR", id, userID).Piece("^",1) == "1");
        }

        public static string UpdateTemplate(string id, TMultList fields)
        {
           return RPCClient.CallString("TIU TEMPLATE CREATE/MODIFY", id, fields);
        }

        public static IList<string> UpdateChildren(string id, List<string> children)
        {
            return RPCClient.CallList("TIU TEMPLATE SET ITEMS", id, children);
        }

        public static void DeleteTemplates(List<string> deleted)
        {
            // An empty list skips the server call.
            if (deleted.Count > 0)
                RPCClient.CallString("TIU TEMPLATE DELETE", deleted);
        }

        public static string CallRPCStr(string rpcName, int templateIEN)
        {
            return RPCClient.CallString(rpcName, templateIEN);
        }
        public static string LoadTemplateDescription(string templateIEN)
        {
            return RPCClient.CallString("TIU TEMPLATE GET DESCRIPTION", templateIEN);
        }

        public static bool LockTemplateField(string id)
        {
            // The lock counts as taken only when the server replies exactly "1".
            return RPCClient.CallString("TIU FIELD LOCK", id) == "1";
        }

        public static List<string> LoadTemplateField(string dlgField)
        {
            return RPCClient.CallList("TIU FIELD LOAD", dlgField).ToList();
        }

        public static List<string> LoadTemplateFieldByIEN(string dlgField)
        {
            return (RPCClient.CallList("TIU FIELD LOAD BY IEN", dlgField)).ToList();

        }

        /// <summary>
        /// Check to see TIU FIELD is already created with same name.
        /// </summary>
        /// <param name="fldName">The name of the field</param>
        public static bool IsTemplateFieldNameUnique(string fldName, string ien)
        {
            // The name is unique only when the server replies exactly "1".
            return RPCClient.CallString("TIU FIELD NAME IS UNIQUE", fldName, ien) == "1";
        }

        public static void UnlockTemplateField(string id)
        {
            RPCClient.CallString("TIU FIELD UNLOCK", id);
        }

        public static string UpdateTemplateField(string aid, TMultList fields)
        {
            return RPCClient.CallString("TIU FIELD SAVE", aid, fields);
        }

        public static List<string> GetObjectList()
        {
            return RPCClient.CallList("TIU GET LIST OF OBJECTS").ToList();
        }

        /// <summary>
        ///  Get internal entry number of Display Group from name.
        /// </summary>
        public static int DisplayGroupByName(string consults)
        {
            return RPCClient.CallString("ORWDX DGNM", consults).ToIntDef(0);
        }


        /// <summary>
        /// Returns objects of file 8925.1 not marked DISABLED that meet 2 conditions:
        /// 1. OBJECT OF FILE must be marked X for PERSONAL OBJECT OF FILE.
        /// 2a. OBJECT OF FILE must be a PERSONALIZED OBJECT BY, where $P(X,U,1)=DUZ.  The PERSONALIZED OBJECT BY has the same format as the ALLOWABLE CONSULTS/PROCEDURES field in file 200.

        ///     OBJECT OF FILE                  PERSONALIZED OBJECT BY
        ///     LABORATORY TEST                 3;LAB(60,
        ///     RADIOLOGY PROCEDURE             3;RAMIS(71,
        ///     CONSULTATIONS                   3;GMR(123.5,
        ///     DIETARY ASSESSMENT              3;FHAM(113,
        ///     DOCUMENTS OF A CLASS            3;TIU(8925.1,8947.3,
        ///     NON-VA MEDICATIONS              3;PSNV(550.1,
        /// 2b. OBJECT OF FILE can be a MASTER USER marked X for PERSONAL OBJECT OF FILE
        /// 2c. OBJECT OF FILE can be a USER CLASS via PERSONAL OBJECT OF FILE to USER CLASS to PRIVILEGED USERS to USER marked X for PERSONAL OBJECT OF FILE       
        /// </summary>
        /// <returns>OBJECT UID</returns>
        public static List<string> GetAllowedPersonalObjects()
        {
            return RPCClient.CallList("TIU TEMPLATE PERSONAL OBJECTS").ToList();
        }

        public static int IsRemDlgAllowed(string reminderDialogIEN)
        {
            return RPCClient.CallString("TIU REM DLG OK AS TEMPLATE", reminderDialogIEN).ToIntDef(-1); 
        }

        /// <summary>
        /// Ret Name;ClassPointer;ClassName;AllowPersonal;InclAll;GroupByClass
        /// </summary>
        public static string GetCOMObjectDetails(int ien)
        {
            return RPCClient.CallString("ORWCOM DETAILS", ien);
        }

        /// <summary>
        /// Validate the boilerplate for WP fields.  For example:
        ///        if param = ^i 1{WP}^m^^ then return ^not a valid field name^
        /// </summary>
        public static List<string> TestBoilerplate(List<string> boilerPlate)
        {
            TMultList temp1 = new TMultList();
            try
            {
                // Each line goes under the subscripts "2", line number, "0", with line numbers
                // starting at one. For example, the third line goes under 2,3,0.
                for (int i = 0; i < boilerPlate.Count; i++)
                {
                    temp1.Add(
              new[] { "2", (i+1).ToString(), "0"},
                    boilerPlate[i]);
                }
                return RPCClient.CallList("TIU TEMPLATE CHECK BOILERPLATE", temp1).ToList();
            }
            catch (Exception ex)
            {
                // On failure the message and stack trace are shown and null is returned.
                MessageBox.Show("Template Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace,
                                                  "TestBoilerplate()", MessageBoxButtons.OK, 
                                                  MessageBoxIcon.Warning);
            }
            return null;
        }
    }
}
