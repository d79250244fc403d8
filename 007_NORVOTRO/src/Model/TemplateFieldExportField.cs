/*
 * Zero-based positions 0 to 10. TfSizeOf, 11, equals the number of members before it and can serve
 * as an array length.
 */
namespace NORVOTRO.Model
{
    public enum TemplateFieldExportField
    {
        TfName = 0,
        TfType = 1,
        TfLength = 2,
        TfDefault = 3,
        TfDefIdx = 4,
        TfDesc = 5,
        TfItems = 6,
        TfDateType = 7,
        TfTextLen = 8,
        TfMinVal = 9,
        TfMaxVal = 10,
        TfSizeOf = 11
    }
}
