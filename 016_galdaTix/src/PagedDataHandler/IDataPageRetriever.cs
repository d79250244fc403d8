using System.Collections.Generic;
using galdaTix.Model;

namespace PagedDataHandler
{
    /// <summary>
    /// A page source of this part's StringId rows (007's IDataPageRetriever and NeedDataHandler
    /// carry 007's StringId).
    /// </summary>
    public interface IDataPageRetriever
    {
        IList<StringId> SupplyPageOfData(string fromText, PagedDataConstants.Direction direction, int maxRows);
    }

    public delegate IList<StringId> NeedDataHandler(object sender, NeedDataEventArgs eventArgs);
}
