/*
 * Connects .NET handlers for the HtmlRender event to a COM object's connection point. The first
 * add looks up the connection point and creates the sink list; each add then advises a new sink
 * helper holding the handler and its cookie. Removing a handler unadvises its sink, and removing
 * the last sink releases the connection point so that a later add starts over. Add and remove both
 * lock on the provider instance.
 */
namespace ABCpdf5
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed class _IDocEvents_EventProvider : _IDocEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point by a fixed interface identifier and starts a new sink
        /// list. Add calls it only while no connection point is held.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;
            Guid riid = new Guid(new byte[] {
                0x8a, 0x5c, 0xeb, 2, 0xc6, 0x72, 0x7d, 0x4b, 0xb2, 0xcf, 0xc7, 0xf8, 1, 0x68, 0xa8, 0x1c
             });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out pCP);
            this.m_ConnectionPoint = pCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void add_HtmlRender(_IDocEvents_HtmlRenderEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IDocEvents_SinkHelper sink = new _IDocEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the sink and returns a cookie, which Unadvise needs later, so
                // the cookie is stored on the sink.
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_HtmlRenderDelegate = handler;
                this.m_aEventSinkHelpers.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_HtmlRender(_IDocEvents_HtmlRenderEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IDocEvents_SinkHelper helper = (_IDocEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Only the first sink whose delegate equals the handler is removed,
                        // because the loop breaks after one match.
                        if ((helper.m_HtmlRenderDelegate != null) && helper.m_HtmlRenderDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The count was read before RemoveAt, so a count of 1 means the list
                            // is now empty.
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public _IDocEvents_EventProvider(object RCW)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)RCW;
        }

        public void Dispose()
        {
            // Calls Object.Finalize through reflection, then tells the runtime not to finalize
            // this instance.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
