/*
 * Bridges a COM connection point to a .NET event. Subscribing to OnComm creates a sink helper,
 * registers it with the COM object's connection point through Advise, and stores the returned
 * cookie alongside the handler. The connection point is looked up lazily on the first
 * subscription, and every subscribe and unsubscribe runs under a lock on the provider instance.
 * Unsubscribing finds the first helper holding an equal handler and detaches it with Unadvise.
 * When that helper was the last one, the connection point is released, so the next subscription
 * looks it up again.
 */
#pragma warning disable 1591
namespace NETCommOCX {
    internal sealed partial class __NETComm_EventProvider : __NETComm_Event, System.IDisposable {
        
        /// <summary>
        /// Set from the constructor argument; the cast there throws InvalidCastException if the
        /// object does not implement IConnectionPointContainer.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// One sink helper per subscription; null before Init runs and again after the last handler
        /// is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Asks the container for the connection point of the event interface named by the GUID,
        /// and starts an empty helper list. It is called only while the lock is held and the
        /// connection point is null.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pPoint = null;
            System.Guid eventsIid = new System.Guid(new byte[] { 212, 27, 80, 230, 7, 221, 186, 71, 152, 148, 228, 132, 10, 237, 104, 242 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out pPoint);
            this.m_ConnectionPoint = pPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_OnComm(__NETComm_OnCommEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                __NETComm_SinkHelper helper = new __NETComm_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                // Unadvise needs this cookie later to detach this particular helper.
                helper.m_dwCookie = cookie;
                helper.m_OnCommDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_OnComm(__NETComm_OnCommEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do {
                            __NETComm_SinkHelper helper = ((__NETComm_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Only the first matching helper is removed, so a handler that was
                            // added twice needs two removals.
                            if (((helper.m_OnCommDelegate != null) 
                                        && helper.m_OnCommDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was read before RemoveAt, so a count of 1 means the list
                                // is now empty. The connection point is then released and both
                                // fields are reset, which lets the next add call Init again.
                                if ((count > 1)) {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        event __NETComm_OnCommEventHandler __NETComm_Event.OnComm {
            add { this.add_OnComm(value); }
            remove { this.remove_OnComm(value); }
        }
        public __NETComm_EventProvider(object pObject) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pObject));
        }
        public void Dispose() {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore 1591
