/*
 * Wraps a video window ActiveX control for Windows Forms, exposing four properties, one method and
 * two events that all forward to the interface held in ocx. AttachInterfaces fills ocx, either
 * from the hosted ActiveX object or from ComStandIn.Create. CreateSink then connects an event
 * multicaster through a COM connection point, or through ComStandIn.Advise when ocx is not a COM
 * object. DetachSink undoes whichever connection was made. Every member throws
 * InvalidActiveXStateException while ocx is null. The internal Raise methods pass incoming events
 * on to the public events.
 */
#pragma warning disable 1591

namespace AxVideoWindowLib
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The CLSID here is the same GUID passed to the base constructor, and OnStatusChange is set as
    /// the default event for designers.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{0504639f-fbd4-4272-b232-ab9b21305617}")]
[System.ComponentModel.DefaultEvent("OnStatusChange")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxVideoWindowCtl : AxHost
    {
        
        /// <summary>
        /// Null until AttachInterfaces succeeds, and each property and method checks it before use.
        /// </summary>
        private VideoWindowLib.IVideoWindow ocx;
        /// <summary>
        /// Receives the control's event calls and must exist before either connection style below
        /// is made.
        /// </summary>
        private AxVideoWindowCtlEventMulticaster eventMulticaster;
        /// <summary>
        /// Set only when ocx is a real COM object; DetachSink uses it when no unadvise action
        /// exists.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Returned by ComStandIn.Advise; when it is set, DetachSink calls it instead of
        /// disconnecting the cookie.
        /// </summary>
        private Action unadvise;
        
        public AxVideoWindowCtl() : 
                base("0504639f-fbd4-4272-b232-ab9b21305617")
        {
            // CreateHandle skips the base handle creation in this case, so the constructor
            // attaches the interfaces and the sink itself. AttachInterfaces must run first,
            // because CreateSink chooses its connection style from ocx.
            if (!ComStandIn.ComAvailable)
            {
                this.AttachInterfaces();
                this.CreateSink();
            }
        }
        
        protected override void CreateHandle()
        {
            // With COM unavailable, no native handle or ActiveX instance is created, leaving the
            // control to work through the object set up in the constructor.
            if (ComStandIn.ComAvailable)
            {
                base.CreateHandle();
            }
        }
        
        /// <summary>
        /// Each property carries its dispatch id (501 to 504) and is hidden from designer
        /// serialization, so its value is read from and written to the control at run time only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(501)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string BgColor
        {
            get
            {
                // Reports which member and which kind of access failed, so a caller can tell a get
                // from a set.
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BgColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BgColor;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BgColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BgColor = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(502)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsWinless
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsWinless", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsWinless;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsWinless", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsWinless = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(503)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Paused
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Paused", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Paused;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Paused", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Paused = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(504)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsMenuShown
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsMenuShown", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsMenuShown;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsMenuShown", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsMenuShown = value;
            }
        }
        
        public event _IVideoWindowEvents_OnStatusChangeEventHandler OnStatusChange;
        
        public event System.EventHandler OnMouseClick;
        
        /// <summary>
        /// Returns the integer the control reports for its video window, passed through unchanged.
        /// </summary>
        public virtual int GetVideoWindow()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetVideoWindow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetVideoWindow();
            return result;
        }
        
        /// <summary>
        ///  Called when the wrapper object should attach it's event hooks to the actual
        ///  object
        /// </summary>
        protected override void CreateSink()
        {
            // The multicaster is built for every connection, and Marshal.IsComObject decides
            // between a standard connection point and the ComStandIn advise path. Any failure is
            // swallowed, which leaves events unconnected.
            try
            {
                this.eventMulticaster = new AxVideoWindowCtlEventMulticaster(this);
                if (Marshal.IsComObject(this.ocx))
                    this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(VideoWindowLib._IVideoWindowEvents));
                else
                    this.unadvise = ComStandIn.Advise(this.ocx, this.eventMulticaster, typeof(VideoWindowLib._IVideoWindowEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        ///  Called when the wrapper object should detatch it's event hooks from
        ///  the actual object
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // If CreateSink failed before setting either field, cookie is null here, and the
                // exception from Disconnect is swallowed by the catch.
                if (this.unadvise != null)
                    this.unadvise();
                else
                    this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        ///  Called when the wrapper object should attach to the ocx objects exposed
        ///  interfaces.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // When GetOcx returns null, the object comes from ComStandIn.Create for this
                // wrapper's type. If the cast or the creation throws, ocx stays null and later
                // member calls throw InvalidActiveXStateException.
                this.ocx = ((VideoWindowLib.IVideoWindow)(this.GetOcx() ?? ComStandIn.Create(this.GetType())));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Forwards the status change to subscribers with the sender and arguments unchanged, and
        /// does nothing when no handler is attached.
        /// </summary>
        internal void RaiseOnOnStatusChange(object sender, _IVideoWindowEvents_OnStatusChangeEvent e)
        {
            if ((this.OnStatusChange != null))
            {
                this.OnStatusChange(sender, e);
            }
        }
        
        internal void RaiseOnOnMouseClick(object sender, System.EventArgs e)
        {
            // Same null check as the status change, so a click with no subscribers is dropped.
            if ((this.OnMouseClick != null))
            {
                this.OnMouseClick(sender, e);
            }
        }
    }
    
    /// <summary>
    ///  Event source for the OnStatusChange event.
    /// </summary>
    public class _IVideoWindowEvents_OnStatusChangeEvent
    {
        
        /// <summary>
        ///  ptypes[0] == VARENUM.VT_BSTR
        /// </summary>
        public string sPlayStatus;
        
        /// <summary>
        /// Stores the status string exactly as received, and a null value is kept as null.
        /// </summary>
        public _IVideoWindowEvents_OnStatusChangeEvent(string sPlayStatus)
        {
            this.sPlayStatus = sPlayStatus;
        }
    }
    
    /// <summary>
    ///  Event delegate for the OnStatusChange event.
    /// </summary>
    public delegate void _IVideoWindowEvents_OnStatusChangeEventHandler(object sender, _IVideoWindowEvents_OnStatusChangeEvent e);
}
#pragma warning restore 1591
