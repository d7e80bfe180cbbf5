/*
 * Hosts the FedIM ActiveX control in a Windows Forms AxHost, forwards seven calls to it and
 * surfaces sixteen of its events. AttachInterfaces fills ocx from the hosted control or, when
 * GetOcx gives none, from ComStandIn.Create. Every public call then goes through Ocx, which throws
 * while ocx is null. CreateSink builds the event multicaster and subscribes it either through a
 * ConnectionPointCookie, for a real COM object, or through ComStandIn.Advise, whose returned
 * action DetachSink later runs. The RaiseOn methods fire the public events, and AttachInterfaces
 * must run before CreateSink because the sink is attached to ocx.
 */
namespace AxFEDIMLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [AxHost.Clsid("{a8858dff-ef5e-4da0-9a72-f1e55bd376ca}")]
    [System.ComponentModel.DefaultEvent("OnSessionConnectSuccess")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxFedIMControl : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds; while it is null, every public call fails in Ocx.
        /// </summary>
        private FEDIMLib.IFedIMControl ocx;
        private AxFedIMControlEventMulticaster eventMulticaster;
        /// <summary>
        /// Set only on the COM path in CreateSink; DetachSink disconnects through it when unadvise
        /// is null.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Set only on the non-COM path; DetachSink checks whether it is null to choose between the
        /// two ways of unsubscribing.
        /// </summary>
        private Action unadvise;

        /// <summary>
        /// The base receives the same CLSID as the Clsid attribute, without braces.
        /// </summary>
        public AxFedIMControl() : base("a8858dff-ef5e-4da0-9a72-f1e55bd376ca")
        {
            // Where COM is absent (Mono) the handle is never created, so the interfaces and the sink are attached here.
            if (!ComStandIn.ComAvailable)
            {
                // Order matters: CreateSink reads ocx, so if it ran first there would be nothing
                // to subscribe to.
                this.AttachInterfaces();
                this.CreateSink();
            }
        }

        /// <summary>
        /// Each call passes its arguments through unchanged; the method name and MethodInvoke given
        /// to Ocx only label the exception thrown when no control is attached.
        /// </summary>
        public virtual void Login(int nType, string bstrUserName, string bstrPassword) { this.Ocx("Login", AxHost.ActiveXInvokeKind.MethodInvoke).Login(nType, bstrUserName, bstrPassword); }
        public virtual void Logout(int nType) { this.Ocx("Logout", AxHost.ActiveXInvokeKind.MethodInvoke).Logout(nType); }
        public virtual void SendMessage(int nType, string bstrTo, string bstrMessage) { this.Ocx("SendMessage", AxHost.ActiveXInvokeKind.MethodInvoke).SendMessage(nType, bstrTo, bstrMessage); }
        public virtual void AddBuddy(int nType, string bstrBuddy, string bstrGroup) { this.Ocx("AddBuddy", AxHost.ActiveXInvokeKind.MethodInvoke).AddBuddy(nType, bstrBuddy, bstrGroup); }
        public virtual void RemoveBuddy(int nType, string bstrBuddy) { this.Ocx("RemoveBuddy", AxHost.ActiveXInvokeKind.MethodInvoke).RemoveBuddy(nType, bstrBuddy); }
        public virtual void AcceptAddUser(int nType, string bstrUser, bool bAccept) { this.Ocx("AcceptAddUser", AxHost.ActiveXInvokeKind.MethodInvoke).AcceptAddUser(nType, bstrUser, bAccept); }
        public virtual void SetStatus(int nType, string bstrStatus, string bstrStatusText) { this.Ocx("SetStatus", AxHost.ActiveXInvokeKind.MethodInvoke).SetStatus(nType, bstrStatus, bstrStatusText); }

        /// <summary>
        /// These events are raised only through the RaiseOn methods below; a subscriber added here
        /// sees nothing unless the sink was connected in CreateSink.
        /// </summary>
        public event _IFedIMControlEvents_OnSessionConnectSuccessEventHandler OnSessionConnectSuccess;
        public event _IFedIMControlEvents_OnSessionConnectFailureEventHandler OnSessionConnectFailure;
        public event _IFedIMControlEvents_OnSessionMessageReceiveEventHandler OnSessionMessageReceive;
        public event _IFedIMControlEvents_OnSessionDisconnectedEventHandler OnSessionDisconnected;
        public event _IFedIMControlEvents_OnSessionBuddylistReceiveEventHandler OnSessionBuddylistReceive;
        public event _IFedIMControlEvents_OnSessionBuddyAddedEventHandler OnSessionBuddyAdded;
        public event _IFedIMControlEvents_OnSessionBuddyAddFailedEventHandler OnSessionBuddyAddFailed;
        public event _IFedIMControlEvents_OnSessionBuddyRemovedEventHandler OnSessionBuddyRemoved;
        public event _IFedIMControlEvents_OnSessionBuddyRemoveFailedEventHandler OnSessionBuddyRemoveFailed;
        public event _IFedIMControlEvents_OnMailNotificationEventHandler OnMailNotification;
        public event _IFedIMControlEvents_OnSessionIgnorelistReceiveEventHandler OnSessionIgnorelistReceive;
        public event _IFedIMControlEvents_OnSessionBuddyStatusChangedEventHandler OnSessionBuddyStatusChanged;
        public event _IFedIMControlEvents_OnRemoteUserTypingEventHandler OnRemoteUserTyping;
        public event _IFedIMControlEvents_OnAddUserRejectedEventHandler OnAddUserRejected;
        public event _IFedIMControlEvents_OnAddUserRequestEventHandler OnAddUserRequest;
        public event _IFedIMControlEvents_OnStealthListEventHandler OnStealthList;

        private FEDIMLib.IFedIMControl Ocx(string name, AxHost.ActiveXInvokeKind kind)
        {
            // Example: Logout(0) on a control whose attach failed reaches this branch and throws
            // InvalidActiveXStateException carrying "Logout" and MethodInvoke.
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException(name, kind);
            }
            return this.ocx;
        }

        /// <summary>
        /// Mono's AxHost cannot host an ActiveX control, so the base is called only where COM is available.
        /// </summary>
        protected override void CreateHandle()
        {
            if (ComStandIn.ComAvailable)
            {
                base.CreateHandle();
            }
        }

        protected override void CreateSink()
        {
            // Any exception during setup is caught and dropped, so a control whose sink cannot be
            // connected still accepts calls but raises none of its events.
            try
            {
                this.eventMulticaster = new AxFedIMControlEventMulticaster(this);
                // Tells a runtime-callable wrapper for a real COM object apart from a managed
                // object, such as the one ComStandIn.Create returns.
                if (Marshal.IsComObject(this.ocx))
                {
                    // The cookie ties the multicaster to the control's connection point for
                    // _IFedIMControlEvents until Disconnect is called.
                    this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(FEDIMLib._IFedIMControlEvents));
                }
                else
                {
                    // Advise returns an Action that undoes the subscription; keeping it is the
                    // only way DetachSink can unsubscribe on this path.
                    this.unadvise = ComStandIn.Advise(this.ocx, this.eventMulticaster, typeof(FEDIMLib._IFedIMControlEvents));
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // A non-null action means the sink came from Advise; it is cleared after it runs
                // so the same action is not invoked twice.
                if (this.unadvise != null)
                {
                    this.unadvise();
                    this.unadvise = null;
                }
                else
                {
                    // Reached on the COM path; as in CreateSink, any exception here is swallowed,
                    // so detaching never throws.
                    this.cookie.Disconnect();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Takes the hosted control, or where there is none the managed stand-in whose [Guid] is this CLSID.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx gives null when no ActiveX instance was created, and then
                // ComStandIn.Create is asked for an object for this control type. If creation or
                // the cast to IFedIMControl fails, the exception is dropped and ocx keeps its
                // previous value, which is null on the first attach.
                this.ocx = ((FEDIMLib.IFedIMControl)(this.GetOcx() ?? ComStandIn.Create(this.GetType())));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Each RaiseOn method fires its event only when it has subscribers, so an event nobody
        /// handles is a no-op; the sender and argument pass through untouched.
        /// </summary>
        internal void RaiseOnOnSessionConnectSuccess(object sender, _IFedIMControlEvents_OnSessionConnectSuccessEvent e) { if (this.OnSessionConnectSuccess != null) this.OnSessionConnectSuccess(sender, e); }
        internal void RaiseOnOnSessionConnectFailure(object sender, _IFedIMControlEvents_OnSessionConnectFailureEvent e) { if (this.OnSessionConnectFailure != null) this.OnSessionConnectFailure(sender, e); }
        internal void RaiseOnOnSessionMessageReceive(object sender, _IFedIMControlEvents_OnSessionMessageReceiveEvent e) { if (this.OnSessionMessageReceive != null) this.OnSessionMessageReceive(sender, e); }
        internal void RaiseOnOnSessionDisconnected(object sender, _IFedIMControlEvents_OnSessionDisconnectedEvent e) { if (this.OnSessionDisconnected != null) this.OnSessionDisconnected(sender, e); }
        internal void RaiseOnOnSessionBuddylistReceive(object sender, _IFedIMControlEvents_OnSessionBuddylistReceiveEvent e) { if (this.OnSessionBuddylistReceive != null) this.OnSessionBuddylistReceive(sender, e); }
        internal void RaiseOnOnSessionBuddyAdded(object sender, _IFedIMControlEvents_OnSessionBuddyAddedEvent e) { if (this.OnSessionBuddyAdded != null) this.OnSessionBuddyAdded(sender, e); }
        internal void RaiseOnOnSessionBuddyAddFailed(object sender, _IFedIMControlEvents_OnSessionBuddyAddFailedEvent e) { if (this.OnSessionBuddyAddFailed != null) this.OnSessionBuddyAddFailed(sender, e); }
        internal void RaiseOnOnSessionBuddyRemoved(object sender, _IFedIMControlEvents_OnSessionBuddyRemovedEvent e) { if (this.OnSessionBuddyRemoved != null) this.OnSessionBuddyRemoved(sender, e); }
        internal void RaiseOnOnSessionBuddyRemoveFailed(object sender, _IFedIMControlEvents_OnSessionBuddyRemoveFailedEvent e) { if (this.OnSessionBuddyRemoveFailed != null) this.OnSessionBuddyRemoveFailed(sender, e); }
        internal void RaiseOnOnMailNotification(object sender, _IFedIMControlEvents_OnMailNotificationEvent e) { if (this.OnMailNotification != null) this.OnMailNotification(sender, e); }
        internal void RaiseOnOnSessionIgnorelistReceive(object sender, _IFedIMControlEvents_OnSessionIgnorelistReceiveEvent e) { if (this.OnSessionIgnorelistReceive != null) this.OnSessionIgnorelistReceive(sender, e); }
        internal void RaiseOnOnSessionBuddyStatusChanged(object sender, _IFedIMControlEvents_OnSessionBuddyStatusChangedEvent e) { if (this.OnSessionBuddyStatusChanged != null) this.OnSessionBuddyStatusChanged(sender, e); }
        internal void RaiseOnOnRemoteUserTyping(object sender, _IFedIMControlEvents_OnRemoteUserTypingEvent e) { if (this.OnRemoteUserTyping != null) this.OnRemoteUserTyping(sender, e); }
        internal void RaiseOnOnAddUserRejected(object sender, _IFedIMControlEvents_OnAddUserRejectedEvent e) { if (this.OnAddUserRejected != null) this.OnAddUserRejected(sender, e); }
        internal void RaiseOnOnAddUserRequest(object sender, _IFedIMControlEvents_OnAddUserRequestEvent e) { if (this.OnAddUserRequest != null) this.OnAddUserRequest(sender, e); }
        /// <summary>
        /// These methods are internal, so only code in this assembly can fire the events from
        /// outside the class.
        /// </summary>
        internal void RaiseOnOnStealthList(object sender, _IFedIMControlEvents_OnStealthListEvent e) { if (this.OnStealthList != null) this.OnStealthList(sender, e); }
    }
}
