/*
 * Supplies pages of StringId items to a paged list by forwarding each request to a NeedData
 * handler, adding the host date when the retriever was created with date checking. The returned
 * page is cleaned and put into ascending order: a leading entry with no id and no text is dropped,
 * and a list that runs backwards is reversed.
 */
using System.Collections.Generic;
using System;
using galdaTix.Model;
using FENLEVEL.VC.Common;
using TorneRex.Interface.Util;

namespace PagedDataHandler
{
    public class StringIdDataRetriever : IDataPageRetriever
    {
        private NeedDataHandler OnNeedDataHandler;
        private readonly bool _useDateCheck;

        public event NeedDataHandler OnNeedData
        {
            add { OnNeedDataHandler += value; }
            remove { OnNeedDataHandler -= value; }
        }

        public StringIdDataRetriever(NeedDataHandler onNeedData, bool useDateCheck = false)
        {
            OnNeedDataHandler = onNeedData;
            _useDateCheck = useDateCheck;
        }

        /// <summary>
        /// Each read asks the session for the current host date and time when date checking is on;
        /// otherwise it returns null.
        /// </summary>
        private DateTime? DateCheck
        {
            get
            {
                DateTime? _= null;
                
                if (_useDateCheck) _ = VCInit.VCSession().HostDateTime;
                
                return _;
            }
        }

        /// <summary>
        /// Returns an empty list when no handler is attached or the handler returns no items.
        /// </summary>
        public IList<StringId> SupplyPageOfData(string fromText, PagedDataConstants.Direction direction, int maxRows)
        {
            IList<StringId> data = new List<StringId>();
            if (OnNeedDataHandler != null)
            {
                IList<StringId> items = OnNeedDataHandler(this, new NeedDataEventArgs(fromText, direction, DateCheck, maxRows));

                if (items.Count > 0)
                {
                    // A first item with both an empty IEN and empty text is treated as a blank
                    // placeholder and removed.
                    if (string.IsNullOrEmpty(items[0].IEN) && string.IsNullOrEmpty(items[0].Str))
                        items.RemoveAt(0);
                    
                    // A case-insensitive Compare result of 1 means the first text sorts after the
                    // last, so the list is reversed by inserting each item at the front:
                    // "C","B","A" becomes "A","B","C". Otherwise the handler's own list is
                    // returned as it is.
                    if (items.Count > 0 && String.Compare(items[0].Str, items[items.Count - 1].Str, true) == 1)
                    {
                        foreach (var item in items)
                            data.Insert(0, item);
                    }
                    else
                    {
                        data = items;
                    }
                }
            }
            return data;
        }
    }
}
