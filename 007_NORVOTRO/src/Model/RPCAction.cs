using System.Runtime.InteropServices;

namespace NORVOTRO.Model
{
    /// <summary>
    /// These RPC action codes correspond to the codes defined in FENLEVEL_RPC.h
    /// </summary>
    [ComVisible(false)]
    public enum RPCAction
    {
        Delete          = 1,   // delete the specified entry
        Update          = 2,   // edits the specified fields of the specified entry, creates new entry of necessary
        Add             = 3,   //add the specified entry(ies)
        Replace         = 4,   //replace all current entries with new set that is passed in
        Inactivate      = 5,    //inactivate the specified entries (field that is changed must be a known field as defined on the server)
        Retrieval       = 6,
        LogicalDelete   = 7,
        /// <summary>
        /// Takes the next implicit value, 8. Adding a member before it changes that value.
        /// </summary>
        None
    }
}
