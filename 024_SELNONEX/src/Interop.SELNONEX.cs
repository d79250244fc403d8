/*
 * Lets managed code subscribe to three COM session events through a connection point found on the
 * container object passed to the constructor. The connection point is looked up lazily by Init on
 * the first add call, which also creates the list of sink helpers. Each add method advises a new
 * sink helper, stores the returned cookie and one delegate on it, and keeps it in the list. Each
 * remove method finds the first helper whose matching delegate field equals the argument,
 * unadvises it by its cookie and drops it. When the removed helper was the last one, the
 * connection point is released and both it and the list are reset to null, so the next add runs
 * Init again. All add and remove calls lock on the instance.
 */
namespace SELNONEX
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Collections;
    using System.Reflection;

    internal sealed partial class ICSS_SessionEvents_EventProvider : ICSS_SessionEvents_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor's cast; Init asks it for the event interface's connection point.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per subscribed delegate, each carrying the cookie needed to
        /// unadvise it; null until Init runs and again after the last helper is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet initialized or fully unsubscribed; the add methods test it to decide
        /// whether Init must run.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Must run before any Advise call; the add methods call it under the lock whenever the
        /// connection point is null.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint pCP = null;
            // Identifier of the outgoing event interface whose connection point is requested from
            // the container.
            Guid tmp = new Guid(new byte[] {0xA9,0xCC,0x10,0x80,0xB6,0xD6,0x0D,0x4C,0x86,0x18,0x3D,0x96,0x45,0x64,0x86,0xE2});
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            this.m_ConnectionPoint = (UCOMIConnectionPoint)pCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Each subscription gets its own sink helper and Advise call, so adding the same delegate
        /// twice creates two separate connections, each undone by a separate remove call.
        /// </summary>
        public void add_EventCallback(ICSS_SessionEvents_EventCallbackEventHandler eventCallbackDelegate)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                ICSS_SessionEvents_SinkHelper sinkHelper = new ICSS_SessionEvents_SinkHelper();
                int dummy = 0;
                // Advise returns a cookie identifying this connection; it is saved on the helper
                // because Unadvise needs the same value.
                this.m_ConnectionPoint.Advise(sinkHelper, out dummy);
                sinkHelper.m_dwCookie = dummy;
                sinkHelper.m_EventCallbackDelegate = eventCallbackDelegate;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Scans the list from the start and removes only the first helper whose callback delegate
        /// equals the argument; if none matches, nothing changes.
        /// </summary>
        public void remove_EventCallback(ICSS_SessionEvents_EventCallbackEventHandler eventCallbackDelegate)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // count is taken before RemoveAt, so the later test that count equals 1 means the
                // list has just become empty.
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        ICSS_SessionEvents_SinkHelper sinkHelper = ((ICSS_SessionEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // Helpers made by the other add methods leave this field null and are
                        // skipped, so only callback subscriptions can match; delegate equality
                        // compares target and method.
                        if (((sinkHelper.m_EventCallbackDelegate != null) && sinkHelper.m_EventCallbackDelegate.Equals(eventCallbackDelegate)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Example: with one helper in the list, count is 1, so after removing
                            // it the connection point is released and both fields are set to null;
                            // the next add then calls Init again.
                            if ((count == 1))
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_EventCallback, but the delegate goes into the helper's RPC callback
        /// error field.
        /// </summary>
        public void add_RPCCallbackError(ICSS_SessionEvents_RPCCallbackErrorEventHandler rPCCallbackErrorDelegate)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                ICSS_SessionEvents_SinkHelper sinkHelper = new ICSS_SessionEvents_SinkHelper();
                int dummy = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out dummy);
                sinkHelper.m_dwCookie = dummy;
                sinkHelper.m_RPCCallbackErrorDelegate = rPCCallbackErrorDelegate;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Mirrors remove_EventCallback, matching on the RPC callback error field instead.
        /// </summary>
        public void remove_RPCCallbackError(ICSS_SessionEvents_RPCCallbackErrorEventHandler rPCCallbackErrorDelegate)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        ICSS_SessionEvents_SinkHelper sinkHelper = ((ICSS_SessionEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_RPCCallbackErrorDelegate != null) && sinkHelper.m_RPCCallbackErrorDelegate.Equals(rPCCallbackErrorDelegate)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Releasing the connection point here means any later add must look it
                            // up again through Init.
                            if ((count == 1))
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as the other add methods, storing the delegate in the helper's RPC callback
        /// field.
        /// </summary>
        public void add_RPCCallback(ICSS_SessionEvents_RPCCallbackEventHandler rPCCallbackDelegate)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                ICSS_SessionEvents_SinkHelper sinkHelper = new ICSS_SessionEvents_SinkHelper();
                int dummy = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out dummy);
                sinkHelper.m_dwCookie = dummy;
                sinkHelper.m_RPCCallbackDelegate = rPCCallbackDelegate;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Mirrors the other remove methods, matching only helpers whose RPC callback field equals
        /// the argument.
        /// </summary>
        public void remove_RPCCallback(ICSS_SessionEvents_RPCCallbackEventHandler rPCCallbackDelegate)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        ICSS_SessionEvents_SinkHelper sinkHelper = ((ICSS_SessionEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_RPCCallbackDelegate != null) && sinkHelper.m_RPCCallbackDelegate.Equals(rPCCallbackDelegate)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count == 1))
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement the connection
        /// point container interface; no connection point is looked up until the first add.
        /// </summary>
        public ICSS_SessionEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((UCOMIConnectionPointContainer)(container));
        }

        /// <summary>
        /// Invokes this type's non-public instance Finalize method through reflection, then
        /// suppresses finalization so the runtime does not run the finalizer a second time.
        /// </summary>
        public void Dispose()
        {
            this.GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
