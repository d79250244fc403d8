/*
 * Carries one request for a page of data: the key to start from, the paging direction, an optional
 * check date and the row limit, all set by the constructor.
 */
using System;

namespace PagedDataHandler
{
    public class NeedDataEventArgs : EventArgs
    {
        public DateTime? CheckDate { get; set; }
        public PagedDataConstants.Direction Direction { get; set; }
        public int MaxRows { get; set; }
        public string StartFrom { get; set; }

        public NeedDataEventArgs(string startFrom, PagedDataConstants.Direction direction, DateTime? checkDate, int maxRows)
        {
            CheckDate = checkDate;
            Direction = direction;
            MaxRows = maxRows;
            StartFrom = startFrom;
        }
    }
}
