namespace NORVOTRO.Model
{
    /// <summary>
    /// Template is like a folder
    /// Document is a template ie the specific note
    /// </summary>
    public enum TemplateType
    {
        /// <summary>
        /// Implicit values from 0 (TtNone) to 11 (TtEnd). Inserting a member shifts every value
        /// after it.
        /// </summary>
        TtNone,
        TtMyRoot,
        TtRoot,
        TtTitles,
        TtConsults,
        TtProcedures,
        TtClass,
        TtDoc,
        TtGroup,
        TtDocEx,
        TtGroupEx,
        TtEnd
    }
}
