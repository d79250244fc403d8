/*
 * The TemplateLinkTypes values 3 to 5 equal the positions of TtTitles, TtConsults and TtProcedures
 * in TemplateType.
 */
namespace NORVOTRO.Model
{
    public enum TemplateLinkType { LtNone = 0, LtTitle = 1, LtConsult = 2, LtProcedure = 3 };
    public enum TemplateLinkTypes { TtTitles = 3, TtConsults = 4, TtProcedures = 5 };
}
