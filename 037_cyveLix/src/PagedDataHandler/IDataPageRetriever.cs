/*
 * Supplies a page of StringId entries from a text position, direction and row limit.
 */
using System.Collections.Generic;
using cyveLix.Model;

namespace PagedDataHandler
{
    public interface IDataPageRetriever
    {
        IList<StringId> SupplyPageOfData(string fromText, PagedDataConstants.Direction direction,
            int maxRows);

    }

}
