/*
 * Declares server RPC calls in two result shapes, a string or a list of strings, each as a
 * blocking call, a callback form and a Begin/End pair.
 */
using System;
using System.Collections.Generic;

namespace cyveLix.Interface.Rpc
{
    /// <summary>
    /// Used for calling server side RPC and retrieving data.
    /// </summary>
    public interface IRpcClient : IDisposable
    {
        #region String result

        string CallString(string rpc, params object[] args);

        void CallStringAsync(Action<string> callback, string rpc, params object[] args);

        /// <summary>
        /// Takes string[] args, unlike the object[] args of the other string and list calls.
        /// </summary>
        IAsyncResult BeginCallString(string rpc, string[] args, AsyncCallback callback, object asyncState);

        string EndCallString(IAsyncResult result);

        #endregion

        #region List result

        IList<string> CallList(string rpc, params object[] args);

        void CallListAsync(Action<IList<string>> callback, string rpc, params object[] args);

        IAsyncResult BeginCallList(string rpc, object[] args, AsyncCallback callback, object asyncState);

        IList<string> EndCallList(IAsyncResult result);

        #endregion
    }
}
