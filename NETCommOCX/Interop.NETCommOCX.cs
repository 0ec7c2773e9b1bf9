/*
 * Declares the COM interop surface of an ActiveX control, so that managed code can call it and
 * receive its notifications. NETCommClass maps its extern methods, the About call and the Settings
 * and ParityReplace string properties, onto the COM object by DispId. The control's outgoing
 * IDispatch interface __NETComm has one callback, OnComm. __NETComm_Event exposes that callback as
 * a .NET event, and its ComEventInterface attribute names the provider type that wires up
 * handlers. __NETComm_SinkHelper receives the COM callback and invokes the stored delegate. The
 * enums give the numeric codes used for handshaking, input mode and events or errors.
 */
namespace NETCommOCX {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    // Delegate declaration 
    [ComVisible(false)]
    public delegate void __NETComm_OnCommEventHandler();
    
    // Coclass NETCommOCX.NETComm
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(__NETComm))]
    [Guid("53867031-6B4D-4F7D-B089-5DFEC731F5FA")]
    [TypeLibType(TypeLibTypeFlags.FControl)]
    public class NETCommClass : _NETComm, NETComm, __NETComm_Event {
        
        // void About ()
        [DispId(-552)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void About();

        // Property get BSTR ParityReplace ()
        [DispId(1745027083)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_ParityReplace();
        
        // Property put BSTR ParityReplace (BSTR)
        [DispId(1745027083)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_ParityReplace([MarshalAs(UnmanagedType.BStr)] [In] [Out()] ref string p0);
        
        // Property get BSTR Settings ()
        [DispId(1745027080)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Settings();
        
        // Property put BSTR Settings (BSTR)
        [DispId(1745027080)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_Settings([MarshalAs(UnmanagedType.BStr)] [In] [Out()] ref string p0);
        
        // [Event] OnComm ()
        public virtual extern event __NETComm_OnCommEventHandler OnComm;
    }
    
    // Interface NETCommOCX.NETComm
    [ComImport()]
    [Guid("75DC9C13-9279-4302-B4CF-9AECABB17300")]
    [CoClass(typeof(NETCommClass))]
    public interface NETComm : _NETComm, __NETComm_Event {
    }
    
    // Interface NETCommOCX._NETComm
    [ComImport()]
    [ComConversionLoss()]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("75DC9C13-9279-4302-B4CF-9AECABB17300")]
    public interface _NETComm {
        
        // Property get BSTR ParityReplace ()
        [DispId(1745027083)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ParityReplace();
        
        // Property put BSTR ParityReplace (BSTR)
        [DispId(1745027083)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_ParityReplace([MarshalAs(UnmanagedType.BStr)] [In] [Out()] ref string p0);
        
        // Property put BSTR Settings (BSTR)
        [DispId(1745027080)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_Settings([MarshalAs(UnmanagedType.BStr)] [In] [Out()] ref string p0);
        
        // Property get BSTR Settings ()
        [DispId(1745027080)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Settings();
        
        // void About ()
        [DispId(-552)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void About();
    }
    
    // Interface NETCommOCX.__NETComm
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("E6501BD4-DD07-47BA-9894-E4840AED68F2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __NETComm {
        
        // [Event] OnComm ()
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnComm();
    }
    
    // Event interface NETCommOCX.__NETComm_Event
    [ComVisible(false)]
    [ComEventInterface(typeof(__NETComm), typeof(__NETComm_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface __NETComm_Event {
        
        // [Event] OnComm ()
        event __NETComm_OnCommEventHandler OnComm;
    }
    
    // Event interface Helper NETCommOCX.__NETComm_SinkHelper
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __NETComm_SinkHelper : __NETComm {
        
        // OnComm
        public __NETComm_OnCommEventHandler m_OnCommDelegate;
        
        /// <summary>
        /// This public integer sits beside the delegate; the constructor sets it to zero, and
        /// nothing else in this class changes it.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Because the constructor is internal, only code in the same assembly can create a sink. A
        /// new sink has no handler, so OnComm does nothing until a delegate is assigned to
        /// m_OnCommDelegate.
        /// </summary>
        internal __NETComm_SinkHelper() {
            m_dwCookie = 0;
            m_OnCommDelegate = null;
        }
        
        // OnComm
        public void OnComm() {
            // Invoking a null delegate would throw NullReferenceException back to the COM caller.
            // With this check, a callback that arrives before any handler is attached is simply
            // ignored.
            if ((m_OnCommDelegate != null)) {
                // If handlers were combined into one multicast delegate, each runs in order on the
                // calling thread. An exception from any handler stops the rest and propagates to
                // the caller of OnComm.
                m_OnCommDelegate();
            }
        }
    }
    
    // Enumeration NETCommOCX.HandshakeConstants
    [Guid("83986CA3-EF64-429D-85A4-FD163F5B1482")]
    public enum HandshakeConstants {
        /// <summary>
        /// The values work as bit flags in practice: comXonXoffRTS (3) equals comXOnXoff (1) |
        /// comRTS (2), so masking with 1 or 2 tests each kind of handshaking separately.
        /// </summary>
        comNone = 0,
        comXOnXoff = 1,
        comRTS = 2,
        comXonXoffRTS = 3,
    }
    
    // Enumeration NETCommOCX.InputModeConstants
    [Guid("79D38D4C-6C00-4D5D-AB60-FC9E785E09D5")]
    public enum InputModeConstants {
        /// <summary>
        /// Only two modes are named, so any value other than 0 or 1 cast to this enum matches no
        /// member.
        /// </summary>
        comInputModeText = 0,
        comInputModeBinary = 1,
    }
    
    // Enumeration NETCommOCX.NETCommConstants
    [Guid("877C7523-1F2F-403A-A39A-0604BBA1AB63")]
    public enum NETCommConstants {
        /// <summary>
        /// Event codes run from 1 to 7 and error codes start at 1001, so a single comparison such
        /// as value &gt; 1000 separates errors from ordinary events.
        /// </summary>
        NETComm_EV_SEND = 1,
        NETComm_EV_RECEIVE = 2,
        NETComm_EV_CTS = 3,
        NETComm_EV_DSR = 4,
        NETComm_EV_CD = 5,
        NETComm_EV_RING = 6,
        NETComm_EV_EOF = 7,
        NETComm_ER_BREAK = 1001,
        NETComm_ER_CTSTO = 1002,
        NETComm_ER_DSRTO = 1003,
        NETComm_ER_FRAME = 1004,
        /// <summary>
        /// The error codes skip 1005. Casting 1005 to this enum still compiles and runs, but
        /// Enum.IsDefined returns false and ToString yields "1005" rather than a name.
        /// </summary>
        NETComm_ER_OVERRUN = 1006,
        NETComm_ER_CDTO = 1007,
        NETComm_ER_RXOVER = 1008,
        NETComm_ER_RXPARITY = 1009,
        NETComm_ER_TXFULL = 1010,
    }
}
