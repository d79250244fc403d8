/*
 * Field kinds numbered from DftUnknown = 0, which is also the default value. DfSizeOf, 11, equals
 * the count of the members before it. ComVisible(false) keeps the enum hidden from COM.
 */
using System.Runtime.InteropServices;

namespace NORVOTRO.Model
{
    [ComVisible(false)]
    public enum TemplateFieldType
    {
        DftUnknown = 0,
        DftEditBox = 1,
        DftComboBox = 2,
        DftButton = 3,
        DftCheckBoxes = 4,
        DftRadioButtons = 5,
        DftDate = 6,
        DftNumber = 7,
        DftHyperlink = 8,
        DftWP = 9,
        DftText = 10,
        DfSizeOf = 11
    }
}
