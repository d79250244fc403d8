namespace NORVOTRO.Model
{
    /// <summary>
    /// Note:  These action codes must match the action codes defined in FENLEVEL_RPC.h
    /// </summary>
    public enum RPCPrepareAction
    {
        /// <summary>
        /// Starts at 1, so default(RPCPrepareAction) is 0 and matches no member.
        /// </summary>
        Add         = 1,     // add/update/whatever the data
        JustShow    = 2,     // this is a read only IPL, don't save anything
        Noaction    = 3,
        Delete      = 4
    }
}
