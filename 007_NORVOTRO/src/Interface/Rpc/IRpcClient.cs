/*
 * Contract for calling a named remote procedure with positional arguments, returning either one
 * string or a list of strings. Each result shape comes in three forms: blocking, callback-based,
 * and a Begin/End pair. Implementations are disposable.
 */
using System;
using System.Collections.Generic;

namespace NORVOTRO.Interface.Rpc
{
    public interface IRpcClient
        : IDisposable
    {
        #region string
        string CallString(string rpc, params object[] args);
        void CallStringAsync(Action<string> callback, string rpc, params object[] args);
        /// <summary>
        /// The IAsyncResult returned by Begin must be passed to the matching End call to obtain the
        /// result.
        /// </summary>
        IAsyncResult BeginCallString(string rpc, object[] args, AsyncCallback callback,
                                     object asyncState);
        string EndCallString(IAsyncResult result);
        #endregion

        #region StringList
        IList<string> CallList(string rpc, params object[] args);
        void CallListAsync(Action<IList<string>> callback, string rpc, params object[] args);
        IAsyncResult BeginCallList(string rpc, object[] args, AsyncCallback callback,
                                     object asyncState);
        IList<string> EndCallList(IAsyncResult result);
        #endregion
    }
}
