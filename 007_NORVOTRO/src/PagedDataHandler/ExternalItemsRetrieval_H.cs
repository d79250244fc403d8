/*
 * Supplies pages of StringId rows to the cache by raising a NeedDataHandler delegate with a
 * NeedDataEventArgs holding the start text, direction, row limit and an optional host date. The
 * returned list is normalised: a leading row with empty SIEN and Str is dropped, and a list whose
 * first text sorts after its last is reversed, so callers always get ascending order.
 */
using System;
using System.Collections.Generic;
using FENLEVEL.VC.Common;
using NORVOTRO.Model;

namespace PagedDataHandler
{

    public class NeedDataEventArgs : EventArgs
    {
        public NeedDataEventArgs(string startFrom, PagedDataConstants.Direction direction, DateTime? checkDate, int maxRows)
        {
            CheckDate = checkDate;
            Direction = direction;
            MaxRows = maxRows;
            StartFrom = startFrom;
        }

        public DateTime? CheckDate { get; set; }
        public PagedDataConstants.Direction Direction { get; set; }
        public int MaxRows { get; set; }
        public string StartFrom { get; set; }
    }


    public class StringIdDataRetriever : IDataPageRetriever
    {
        public event NeedDataHandler OnNeedData;
        private readonly bool _useDateCheck;

        public StringIdDataRetriever(NeedDataHandler onNeedData, bool useDateCheck = false)
        {
            OnNeedData = onNeedData;
            _useDateCheck = useDateCheck;
           
        }

        /// <summary>
        /// Null unless date checking was enabled in the constructor, in which case it is the
        /// session's host date and time.
        /// </summary>
        private DateTime? DateCheck
        {
            get
            {
                DateTime? dateCheck = null;

                if (_useDateCheck)
                    dateCheck = VCInit.VCSession().HostDateTime;

                return dateCheck;
            }
        }

        /// <summary>
        /// Returns an empty list when no handler is attached or it returns no rows. The result may
        /// be the very list the handler returned.
        /// </summary>
        public IList<StringId> SupplyPageOfData(string fromText, PagedDataConstants.Direction direction, int maxRows)
        {
            var result = new List<StringId>();

            if (OnNeedData != null)
            {
                List<StringId> lst = OnNeedData(this, new NeedDataEventArgs(fromText, direction, DateCheck, maxRows));
                if (lst.Count > 0)
                {
                    if (string.IsNullOrEmpty(lst[0].SIEN) && string.IsNullOrEmpty(lst[0].Str))
                        lst.RemoveAt(0);

                    // The comparison ignores case. For example, rows "ZED", "MOE", "ABLE" start
                    // after they end, so inserting each at the front yields "ABLE", "MOE", "ZED".
                    if (lst.Count > 0 && string.Compare(lst[0].Str, lst[lst.Count - 1].Str, true) == 1)
                    {
                        foreach (StringId item in lst)
                            result.Insert(0, item);
                    }
                    else
                    {
                        result = lst;
                    }
                }

            }

            return result;
        }

    }

}
