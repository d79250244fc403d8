/*
 * Paging contracts: a retriever returns up to maxRows StringId items from a text position in a
 * given direction, and the delegate types handlers that supply such a list.
 */
using System.Collections.Generic;
using NORVOTRO.Model;

namespace PagedDataHandler
{
    public interface IDataPageRetriever
    {
        IList<StringId> SupplyPageOfData(string fromText, PagedDataConstants.Direction direction, int maxRows);
    }

    public delegate List<StringId> NeedDataHandler(object sender, NeedDataEventArgs eventArgs);
}
