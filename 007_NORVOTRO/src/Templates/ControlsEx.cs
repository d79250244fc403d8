using System.Windows.Forms;

namespace NORVOTRO.Templates
{
    /// <summary>
    /// Markers, signatures and limits shared by the template text handling.
    /// </summary>
    public class TConst
    {
        public const string OBJ_MARKER = "^@@^";            // Current object marker (e.g., ^@@^X is a problem, ^@@^T is a followup problem, ^@@^C* is a pick title, ^@@^CIT* is a pick item, ^@@^C? ia a picklist in a template, etc).
        public const string DLG_PROP_MARKER = "^@=";        // Dialog property marker, e.g., ^@=<Caption>
        public const string NO_TEXT_MARKER = "<@>";
        public const string NEW_TEMPLATE_FIELD = "NEW TEMPLATE FIELD";
        public const string CRLF = "\r\n";
        public const int MAX_ENTRY_WIDTH = 80;
        public const string FIELD_ID_DELIM = "`";
        public const char EOL_MARKER = '¶';          // [char](182) = "¶"
        public const string NEW_LINE = "NL";

        public const string TEMPLATE_FIELD_BEGIN_SIG = "{FLD:";
        public const string TEMPLATE_FIELD_END_SIG = "}";
        public const string NEW_TEMPLATE_NAME = "New Template";

        /// <summary>
        /// The placeholder is %s, so fill it by replacing that text. String.Format would leave it
        /// unchanged.
        /// </summary>
        public const string TEMPLATE_LOCKED_TEXT = "Template %s is currently being edited by another user.";

        public const int FIELD_ID_LEN = 6;
    }


    /// <summary>
    /// Label with an Exclude flag that starts as false.
    /// </summary>
    public class FieldLabel : Label
    {
        public bool Exclude { get; set; }


        //============================================================
        ///<summary> Constructor FieldLabel.
        ///
        /// set default values to controls 
        ///</summary> 
        //============================================================
        public FieldLabel()
        {
            Exclude = false;
        }
    }

    public class FieldPanel : Panel
    {
        /// <summary>
        /// Public field that stays null until the caller assigns it.
        /// </summary>
        public TemplateDialogEntry FEntry;
    }

}
