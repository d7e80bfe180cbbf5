/*
 * Declares the COM interop types for a video window control. IVideoWindow's members are bound by
 * dispatch IDs, and VideoWindowCtlClass implements them as extern members that forward to the COM
 * object. _IVideoWindowEvents is the event source interface the class names. Incoming events
 * arrive as calls on _IVideoWindowEvents_SinkHelper, which passes each one to the delegate stored
 * for it. The two delegate types at the end give those handlers the same parameters as the event
 * methods.
 */
namespace VideoWindowLib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IVideoWindowEvents_SinkHelper : _IVideoWindowEvents {
        
        /// <summary>
        /// Public so code that hooks up the sink can assign handlers directly. When a field is
        /// null, the matching event is dropped.
        /// </summary>
        public _IVideoWindowEvents_OnStatusChangeEventHandler m_OnStatusChangeDelegate;
        
        public _IVideoWindowEvents_OnMouseClickEventHandler m_OnMouseClickDelegate;
        
        /// <summary>
        /// Starts at 0 and is not read anywhere else in this class.
        /// </summary>
        public int m_dwCookie;
        
        public void OnStatusChange(string sPlayStatus) {
            // Without this check, an event raised before a handler is set would throw
            // NullReferenceException back into the COM caller.
            if ((this.m_OnStatusChangeDelegate != null)) {
                this.m_OnStatusChangeDelegate(sPlayStatus);
            }
        }
        
        public void OnMouseClick() {
            if ((this.m_OnMouseClickDelegate != null)) {
                this.m_OnMouseClickDelegate();
            }
        }
        
        /// <summary>
        /// Internal, so only this assembly can create sinks. Each one starts with no handlers and a
        /// cookie of zero.
        /// </summary>
        internal _IVideoWindowEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnStatusChangeDelegate = null;
            this.m_OnMouseClickDelegate = null;
        }
    }
    
    [ComImport()]
    [TypeLibType(((short)(4160)))]
    [Guid("AC3164DD-0290-4174-A421-075D1288F564")]
    public interface IVideoWindow {
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetVideoWindow();
        
        [DispId(501)]
        string BgColor { get; set; }
        
        [DispId(502)]
        bool IsWinless { get; set; }
        
        [DispId(503)]
        bool Paused { get; set; }
        
        [DispId(504)]
        bool IsMenuShown { get; set; }
    }
    
    [ClassInterface(((short)(0)))]
    [ComSourceInterfaces("VideoWindowLib._IVideoWindowEvents\0\0")]
    [TypeLibType(((short)(2)))]
    [Guid("0504639F-FBD4-4272-B232-AB9B21305617")]
    [ComImport()]
    public class VideoWindowCtlClass : IVideoWindow, VideoWindowCtl, _IVideoWindowEvents_Event {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern int GetVideoWindow();
        
        [DispId(501)]
        public virtual extern string BgColor { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        
        [DispId(502)]
        public virtual extern bool IsWinless { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        
        [DispId(503)]
        public virtual extern bool Paused { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        
        [DispId(504)]
        public virtual extern bool IsMenuShown { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
    
    [ComImport()]
    [TypeLibType(((short)(4096)))]
    [Guid("D405DBFF-BC4A-4CB7-8CA3-35881F6CDAB4")]
    [InterfaceType(((short)(2)))]
    public interface _IVideoWindowEvents {
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnStatusChange([In()] [MarshalAs(UnmanagedType.BStr)] string sPlayStatus);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnMouseClick();
    }
    
    /// <summary>
    /// Hidden from COM. The delegate takes the same arguments as its event method, so the sink
    /// passes them through unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IVideoWindowEvents_OnMouseClickEventHandler();
    
    [ComVisible(false)]
    public delegate void _IVideoWindowEvents_OnStatusChangeEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string sPlayStatus);
}
