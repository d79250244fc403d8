using System;

namespace cyveLix.Component
{
  public partial class EHRComponent
  {
    /// <see cref="SELNONEX.ICSS_SessionEvents.RPCCallback"/>
    public void RPCCallback(Int32 handle, String data)
    {
    }//end of RPCCallback

    /// <see cref="SELNONEX.ICSS_SessionEvents.RPCCallbackError"/>
    public void RPCCallbackError(Int32 handle,
                                 Int32 errorCode, String errorText)
    {
    }//end of RPCCallbackError
  }
}
