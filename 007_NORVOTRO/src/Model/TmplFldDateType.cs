/*
 * Date field kinds; DtUnknown = 0 is the default value, and the enum is hidden from COM.
 */
using System.Runtime.InteropServices;

namespace NORVOTRO.Model
{
    [ComVisible(false)]
    public enum TmplFldDateType
    {
        DtUnknown = 0,
        DtDate = 1,
        DtDateTime = 2,
        DtDateReqTime = 3,
        DtCombo = 4,
        DtYear = 5,
        DtYearMonth = 6
    }
}
