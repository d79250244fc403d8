/*
 * Reasons a stroke entry may be deleted, with fixed numeric values.
 */
using System.ComponentModel;

namespace TorneRex.Interface.Model
{
    public enum StrokeDeleteReason
    {
        Duplicate = 1,
        /// <summary>
        /// The Description text gives a readable label, since the member name has no spaces.
        /// </summary>
        [Description("Entered in Error")]
        EnteredInError = 2,
        Other = 3,
    }
}
