using System;

namespace NORVOTRO.Model
{
    /// <summary>
    /// Flags enum: TcBoth is TcActive | TcInactive (1 | 2 = 3), so HasFlag(TcActive) is true for
    /// TcBoth.
    /// </summary>
    [Flags]
    public enum TemplateChildren
    {
        TcNone = 0,
        TcActive = 1,
        TcInactive = 2,
        TcBoth = 3,
    };
}
