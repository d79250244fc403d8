using System.Collections.Generic;
using TorneRex.Interface.Rpc;

namespace TorneRex.VueCentric.Rpc
{
    /// <summary>
    /// Reads XPAR parameters through the server's parameter calls: CIAVMRPC GETPAR for one value,
    /// CIAVMRPC GETPARLI for a list ("instance^value" rows).
    /// </summary>
    public class XParRepository : IXParRepository
    {
        private readonly IRpcClient _rpcClient;

        public XParRepository(IRpcClient rpcClient)
        {
            _rpcClient = rpcClient;
        }

        public string GetString(string par_name, string par_level = "ALL")
        {
            return _rpcClient.CallString("CIAVMRPC GETPAR", par_name, par_level);
        }

        public IList<string> GetList(string par_name, string par_level = "ALL")
        {
            return _rpcClient.CallList("CIAVMRPC GETPARLI", par_name, par_level);
        }
    }
}
