/*
 * Bridges COM connection-point events from a CryptoLight source object to .NET delegates. The
 * source calls _ICryptoLightEvents through dispatch IDs. _ICryptoLightEvents_Event exposes the
 * same four notifications as .NET events, and its ComEventInterface attribute ties it to
 * _ICryptoLightEvents_EventProvider. The provider wraps the source object and finds the connection
 * point when the first handler is added. It then advises one new _ICryptoLightEvents_SinkHelper
 * per handler and keeps each helper and its cookie in a list. When the last subscribed handler is
 * removed, it unadvises, releases the connection point and drops the list, so a later add starts
 * over.
 */
using System;
using System.Runtime.InteropServices;

namespace CryptoLightLib
{
    // Interface CryptoLightLib._ICryptoLightEvents
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("0E1D7858-F8AE-4E1A-AC94-5E93FF470C85")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ICryptoLightEvents {
        
        // [Event] Error (long, BSTR)
        [DispId(1)]
        void Error(int Number, [MarshalAs(UnmanagedType.BStr)] string Description);
        
        // [Event] ProcessingStarted ()
        [DispId(2)]
        void ProcessingStarted();
        
        // [Event] ProcessingEnded ()
        [DispId(3)]
        void ProcessingEnded();
        
        // [Event] ProcessingStatus (long)
        [DispId(4)]
        void ProcessingStatus(int Percent);
    }
    
    // Delegate declarations
    [ComVisible(false)]
    public delegate void _ICryptoLightEvents_ErrorEventHandler(int Number, string Description);
    
    /// <summary>
    /// These delegate types carry the same parameters as the dispatch methods above, so a sink
    /// helper can pass each call straight through.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICryptoLightEvents_ProcessingStartedEventHandler();
    
    [ComVisible(false)]
    public delegate void _ICryptoLightEvents_ProcessingEndedEventHandler();
    
    [ComVisible(false)]
    public delegate void _ICryptoLightEvents_ProcessingStatusEventHandler(int Percent);
    
    // Event interface CryptoLightLib._ICryptoLightEvents_Event
    [ComVisible(false)]
    [ComEventInterface(typeof(_ICryptoLightEvents), typeof(_ICryptoLightEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ICryptoLightEvents_Event {
        /// <summary>
        /// Subscribing with += or -= on these events goes through the provider's add and remove
        /// methods rather than a plain delegate field.
        /// </summary>
        event _ICryptoLightEvents_ErrorEventHandler Error;
        event _ICryptoLightEvents_ProcessingStartedEventHandler ProcessingStarted;
        event _ICryptoLightEvents_ProcessingEndedEventHandler ProcessingEnded;
        event _ICryptoLightEvents_ProcessingStatusEventHandler ProcessingStatus;
    }
    
    // Event interface Helper CryptoLightLib._ICryptoLightEvents_SinkHelper
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ICryptoLightEvents_SinkHelper : _ICryptoLightEvents {
        
        /// <summary>
        /// The provider's add methods assign only one of these four delegates on each helper and
        /// leave the rest null, so a helper passes on only one kind of event and ignores the other
        /// three.
        /// </summary>
        public _ICryptoLightEvents_ErrorEventHandler m_ErrorDelegate;
        
        public _ICryptoLightEvents_ProcessingStartedEventHandler m_ProcessingStartedDelegate;
        
        public _ICryptoLightEvents_ProcessingEndedEventHandler m_ProcessingEndedDelegate;
        
        public _ICryptoLightEvents_ProcessingStatusEventHandler m_ProcessingStatusDelegate;
        
        /// <summary>
        /// The cookie that IConnectionPoint.Advise returned for this helper; the remove methods
        /// pass it to Unadvise to end that one registration.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Being internal, helpers are only created inside this assembly, in practice by the
        /// provider; each starts unregistered, with no delegate set.
        /// </summary>
        internal _ICryptoLightEvents_SinkHelper() {
            m_dwCookie = 0;
            m_ErrorDelegate = null;
            m_ProcessingStartedDelegate = null;
            m_ProcessingEndedDelegate = null;
            m_ProcessingStatusDelegate = null;
        }
        
        /// <summary>
        /// The COM source invokes this through dispatch ID 1. If this helper was registered for
        /// another event, its error delegate is null and the call does nothing.
        /// </summary>
        public void Error(int Number, string Description) {
            if ((m_ErrorDelegate != null)) {
                m_ErrorDelegate(Number, Description);
            }
        }
        
        public void ProcessingStarted() {
            if ((m_ProcessingStartedDelegate != null)) {
                m_ProcessingStartedDelegate();
            }
        }
        
        public void ProcessingEnded() {
            if ((m_ProcessingEndedDelegate != null)) {
                m_ProcessingEndedDelegate();
            }
        }
        
        /// <summary>
        /// Percent is forwarded unchanged; no range is checked here.
        /// </summary>
        public void ProcessingStatus(int Percent) {
            if ((m_ProcessingStatusDelegate != null)) {
                m_ProcessingStatusDelegate(Percent);
            }
        }
    }

    internal sealed partial class _ICryptoLightEvents_EventProvider : _ICryptoLightEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and kept so the connection point can be looked up lazily on
        /// the first add.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Helpers currently advised on the connection point. It is null before the first add and
        /// again after the last helper is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no live connection; each add method tests this to decide whether Init must
        /// run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only under the lock and only when m_ConnectionPoint is null; it finds the
        /// connection point and starts a fresh, empty helper list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // The interface ID the connection point is looked up by, built from its 16 raw bytes
            // and passed by ref as FindConnectionPoint requires.
            Guid eventsIid = new Guid(new byte[]
            {
            0x58,
            0x78,
            0x1d,
            0xe,
            0xae,
            0xf8,
            0x1a,
            0x4e,
            0xac,
            0x94,
            0x5e,
            0x93,
            0xff,
            0x47,
            0xc,
            0x85
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;

            // Replacing the list is consistent because the remove methods null the list and the
            // connection point together.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        // Adds the event handler to the event.
        public void add_Error(_ICryptoLightEvents_ErrorEventHandler handler)
        {
            // Locking serializes every add and remove on this provider, so Init, Advise and list
            // updates cannot interleave between threads.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    this.Init();
                _ICryptoLightEvents_SinkHelper tempSinkHelper = new _ICryptoLightEvents_SinkHelper();
                int tempCookie = 0;
                // Advise registers the helper as a sink on the source and returns a cookie. If it
                // throws, the helper is never added to the list.
                m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                tempSinkHelper.m_dwCookie = tempCookie;
                tempSinkHelper.m_ErrorDelegate = handler;

                // Adding the same handler twice creates two helpers and two registrations, so it
                // fires twice until it has been removed twice.
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        // Removes the event handler from the event.
        public void remove_Error(_ICryptoLightEvents_ErrorEventHandler handler)
        {
            lock (this)
            {
                // Removing a handler before any add, or after the connection was torn down, does
                // nothing.
                if (m_aEventSinkHelpers == null)
                    return;

                // helperCnt is the count before any removal; it bounds the loop and also detects
                // the removal of the last helper.
                int helperCnt = m_aEventSinkHelpers.Count;
                int i = 0;
                if (i < helperCnt)
                {
                    do
                    {
                        _ICryptoLightEvents_SinkHelper tempSinkHelper = (_ICryptoLightEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Delegate.Equals matches on target and method. Only the first matching
                        // helper is removed; if none matches, nothing changes.
                        if (tempSinkHelper.m_ErrorDelegate != null && tempSinkHelper.m_ErrorDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                            // With two helpers, removing one sees helperCnt 2 and keeps the
                            // connection. Removing the other then sees 1, releases the connection
                            // point and nulls both fields, so the next add calls Init again.
                            if (helperCnt <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;

                            }
                            // Stopping here matters: after RemoveAt the later indices shift down
                            // and helperCnt no longer matches the list.
                            break;
                        }

                        i += 1;
                    } while (i < helperCnt);

                }

            }
        }

        // Adds the event handler to the event.
        public void add_ProcessingStarted(_ICryptoLightEvents_ProcessingStartedEventHandler handler)
        {
            // Same steps as add_Error, but the new helper carries only the ProcessingStarted
            // delegate.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    this.Init();
                _ICryptoLightEvents_SinkHelper tempSinkHelper = new _ICryptoLightEvents_SinkHelper();
                int tempCookie = 0;
                m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                tempSinkHelper.m_dwCookie = tempCookie;
                tempSinkHelper.m_ProcessingStartedDelegate = handler;

                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        // Removes the event handler from the event.
        public void remove_ProcessingStarted(_ICryptoLightEvents_ProcessingStartedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int helperCnt = m_aEventSinkHelpers.Count;
                int i = 0;
                if (i < helperCnt)
                {
                    do
                    {
                        _ICryptoLightEvents_SinkHelper tempSinkHelper = (_ICryptoLightEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Only helpers holding a ProcessingStarted delegate can match, so handlers
                        // for other events are never removed by this call.
                        if (tempSinkHelper.m_ProcessingStartedDelegate != null && tempSinkHelper.m_ProcessingStartedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                            // As in remove_Error, a pre-removal count of 1 means the list is now
                            // empty and the connection is released.
                            if (helperCnt <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;

                            }
                            break;
                        }

                        i += 1;
                    } while (i < helperCnt);

                }

            }
        }

        // Adds the event handler to the event.
        public void add_ProcessingEnded(_ICryptoLightEvents_ProcessingEndedEventHandler handler)
        {
            // Same steps as add_Error, but the new helper carries only the ProcessingEnded
            // delegate.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    this.Init();
                _ICryptoLightEvents_SinkHelper tempSinkHelper = new _ICryptoLightEvents_SinkHelper();
                int tempCookie = 0;
                m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                tempSinkHelper.m_dwCookie = tempCookie;
                tempSinkHelper.m_ProcessingEndedDelegate = handler;

                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        // Removes the event handler from the event.
        public void remove_ProcessingEnded(_ICryptoLightEvents_ProcessingEndedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int helperCnt = m_aEventSinkHelpers.Count;
                int i = 0;
                if (i < helperCnt)
                {
                    do
                    {
                        _ICryptoLightEvents_SinkHelper tempSinkHelper = (_ICryptoLightEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Matching checks only the ProcessingEnded delegate of each helper; the
                        // first equal one is removed.
                        if (tempSinkHelper.m_ProcessingEndedDelegate != null && tempSinkHelper.m_ProcessingEndedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                            // As in remove_Error, a pre-removal count of 1 means the list is now
                            // empty and the connection is released.
                            if (helperCnt <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;

                            }
                            break;
                        }

                        i += 1;
                    } while (i < helperCnt);

                }

            }
        }

        // Adds the event handler to the event.
        public void add_ProcessingStatus(_ICryptoLightEvents_ProcessingStatusEventHandler handler)
        {
            // Same steps as add_Error, but the new helper carries only the ProcessingStatus
            // delegate.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    this.Init();
                _ICryptoLightEvents_SinkHelper tempSinkHelper = new _ICryptoLightEvents_SinkHelper();
                int tempCookie = 0;
                m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                tempSinkHelper.m_dwCookie = tempCookie;
                tempSinkHelper.m_ProcessingStatusDelegate = handler;

                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        // Removes the event handler from the event.
        public void remove_ProcessingStatus(_ICryptoLightEvents_ProcessingStatusEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int helperCnt = m_aEventSinkHelpers.Count;
                int i = 0;
                if (i < helperCnt)
                {
                    do
                    {
                        _ICryptoLightEvents_SinkHelper tempSinkHelper = (_ICryptoLightEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Matching checks only the ProcessingStatus delegate of each helper; the
                        // first equal one is removed.
                        if (tempSinkHelper.m_ProcessingStatusDelegate != null && tempSinkHelper.m_ProcessingStatusDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                            // As in remove_Error, a pre-removal count of 1 means the list is now
                            // empty and the connection is released.
                            if (helperCnt <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;

                            }
                            break;
                        }

                        i += 1;
                    } while (i < helperCnt);

                }

            }
        }

        /// <summary>
        /// These explicit interface events route subscribe and unsubscribe through the public add
        /// and remove methods, which hold the lock.
        /// </summary>
        event _ICryptoLightEvents_ErrorEventHandler _ICryptoLightEvents_Event.Error
        {
            add { add_Error(value); }
            remove { remove_Error(value); }
        }

        event _ICryptoLightEvents_ProcessingStartedEventHandler _ICryptoLightEvents_Event.ProcessingStarted
        {
            add { add_ProcessingStarted(value); }
            remove { remove_ProcessingStarted(value); }
        }

        event _ICryptoLightEvents_ProcessingEndedEventHandler _ICryptoLightEvents_Event.ProcessingEnded
        {
            add { add_ProcessingEnded(value); }
            remove { remove_ProcessingEnded(value); }
        }

        event _ICryptoLightEvents_ProcessingStatusEventHandler _ICryptoLightEvents_Event.ProcessingStatus
        {
            add { add_ProcessingStatus(value); }
            remove { remove_ProcessingStatus(value); }
        }

        /// <summary>
        /// Casting to IConnectionPointContainer throws if the source does not support it. No
        /// connection is made until the first handler is added.
        /// </summary>
        public _ICryptoLightEvents_EventProvider(Object objSource)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)objSource;

        }

        // Dispose.
        #region IDisposable Members
        public void Dispose()
        {
            // Object.Finalize is protected, so it is found with the Instance and NonPublic binding
            // flags and invoked by reflection. SuppressFinalize then stops the GC from finalizing
            // this instance later.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
