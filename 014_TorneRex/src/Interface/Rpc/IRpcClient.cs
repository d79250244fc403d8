/*
 * Two contracts for server calls: IRpcClient runs a named remote procedure and returns one string
 * or a list of strings, and IXParRepository reads named parameters.
 */
using System;
using System.Collections.Generic;

namespace TorneRex.Interface.Rpc
{
    public interface IRpcClient : IDisposable
    {
        string CallString(string rpc, params object[] args);
        IList<string> CallList(string rpc, params object[] args);
    }

    public interface IXParRepository
    {
        /// <summary>
        /// When no level is given, the parameter level defaults to "ALL".
        /// </summary>
        string GetString(string par_name, string par_level = "ALL");
        IList<string> GetList(string par_name, string par_level = "ALL");

    }
}
