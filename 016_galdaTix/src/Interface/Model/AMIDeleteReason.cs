using System.ComponentModel;

namespace galdaTix.Interface.Model
{
    /// <summary>
    /// The reason sent with BGOVAMI DEL, as its number.
    /// </summary>
    public enum AMIDeleteReason
    {
        Duplicate = 1,
        [Description("Entered in Error")]
        EnteredInError = 2,
        Other = 3,
    }
}
