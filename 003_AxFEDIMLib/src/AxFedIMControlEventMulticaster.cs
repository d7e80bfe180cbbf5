#pragma warning disable 1591

using FEDIMLib;

namespace AxFEDIMLib
{
    
    /// <summary>
    /// ClassInterfaceType.None keeps COM interop from generating a class interface, so COM sees
    /// this object only through the interfaces it implements, here the event interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxFedIMControlEventMulticaster : _IFedIMControlEvents
    {
        /// <summary>
        /// This wrapper receives every relayed event and is passed as both target and sender, so
        /// listeners see the wrapper rather than this multicaster.
        /// </summary>
        private AxFedIMControl parent;
    
        /// <summary>
        /// The parent is stored without a null check, so a null parent would make the first
        /// incoming event throw NullReferenceException.
        /// </summary>
        public AxFedIMControlEventMulticaster(AxFedIMControl parent)
        {
            this.parent = parent;
        }

        
        public virtual void OnSessionConnectSuccess(object v)
        {
            // The argument v is passed through unchanged, whatever COM type it holds, and
            // interpreting it is left to the event handlers.
            _IFedIMControlEvents_OnSessionConnectSuccessEvent e = new _IFedIMControlEvents_OnSessionConnectSuccessEvent(v);
            // The arguments are built before raising, and any exception a handler throws
            // propagates out of this callback.
            parent.RaiseOnOnSessionConnectSuccess(parent, e);
        }
        
        public virtual void OnSessionConnectFailure(object v)
        {
            _IFedIMControlEvents_OnSessionConnectFailureEvent e = new _IFedIMControlEvents_OnSessionConnectFailureEvent(v);
            parent.RaiseOnOnSessionConnectFailure(parent, e);
        }
        
        public virtual void OnSessionMessageReceive(object v)
        {
            _IFedIMControlEvents_OnSessionMessageReceiveEvent e = new _IFedIMControlEvents_OnSessionMessageReceiveEvent(v);
            parent.RaiseOnOnSessionMessageReceive(parent, e);
        }
        
        public virtual void OnSessionDisconnected(object v)
        {
            _IFedIMControlEvents_OnSessionDisconnectedEvent e = new _IFedIMControlEvents_OnSessionDisconnectedEvent(v);
            parent.RaiseOnOnSessionDisconnected(parent, e);
        }
        
        /// <summary>
        /// The buddy-list, ignore-list and stealth-list events follow the same pattern, and the
        /// list contents arrive only inside v, not as separate arguments.
        /// </summary>
        public virtual void OnSessionBuddylistReceive(object v)
        {
            _IFedIMControlEvents_OnSessionBuddylistReceiveEvent e = new _IFedIMControlEvents_OnSessionBuddylistReceiveEvent(v);
            parent.RaiseOnOnSessionBuddylistReceive(parent, e);
        }
        
        public virtual void OnSessionBuddyAdded(object v)
        {
            _IFedIMControlEvents_OnSessionBuddyAddedEvent e = new _IFedIMControlEvents_OnSessionBuddyAddedEvent(v);
            parent.RaiseOnOnSessionBuddyAdded(parent, e);
        }
        
        public virtual void OnSessionBuddyAddFailed(object v)
        {
            _IFedIMControlEvents_OnSessionBuddyAddFailedEvent e = new _IFedIMControlEvents_OnSessionBuddyAddFailedEvent(v);
            parent.RaiseOnOnSessionBuddyAddFailed(parent, e);
        }
        
        public virtual void OnSessionBuddyRemoved(object v)
        {
            _IFedIMControlEvents_OnSessionBuddyRemovedEvent e = new _IFedIMControlEvents_OnSessionBuddyRemovedEvent(v);
            parent.RaiseOnOnSessionBuddyRemoved(parent, e);
        }
        
        public virtual void OnSessionBuddyRemoveFailed(object v)
        {
            _IFedIMControlEvents_OnSessionBuddyRemoveFailedEvent e = new _IFedIMControlEvents_OnSessionBuddyRemoveFailedEvent(v);
            parent.RaiseOnOnSessionBuddyRemoveFailed(parent, e);
        }
        
        public virtual void OnMailNotification(object v)
        {
            _IFedIMControlEvents_OnMailNotificationEvent e = new _IFedIMControlEvents_OnMailNotificationEvent(v);
            parent.RaiseOnOnMailNotification(parent, e);
        }
        
        public virtual void OnSessionIgnorelistReceive(object v)
        {
            _IFedIMControlEvents_OnSessionIgnorelistReceiveEvent e = new _IFedIMControlEvents_OnSessionIgnorelistReceiveEvent(v);
            parent.RaiseOnOnSessionIgnorelistReceive(parent, e);
        }
        
        public virtual void OnSessionBuddyStatusChanged(object v)
        {
            _IFedIMControlEvents_OnSessionBuddyStatusChangedEvent e = new _IFedIMControlEvents_OnSessionBuddyStatusChangedEvent(v);
            parent.RaiseOnOnSessionBuddyStatusChanged(parent, e);
        }
        
        public virtual void OnRemoteUserTyping(object v)
        {
            _IFedIMControlEvents_OnRemoteUserTypingEvent e = new _IFedIMControlEvents_OnRemoteUserTypingEvent(v);
            parent.RaiseOnOnRemoteUserTyping(parent, e);
        }
        
        public virtual void OnAddUserRejected(object v)
        {
            _IFedIMControlEvents_OnAddUserRejectedEvent e = new _IFedIMControlEvents_OnAddUserRejectedEvent(v);
            parent.RaiseOnOnAddUserRejected(parent, e);
        }
        
        public virtual void OnAddUserRequest(object v)
        {
            _IFedIMControlEvents_OnAddUserRequestEvent e = new _IFedIMControlEvents_OnAddUserRequestEvent(v);
            parent.RaiseOnOnAddUserRequest(parent, e);
        }
        
        /// <summary>
        /// Like every other callback here, this method is virtual, so a subclass can override the
        /// relay for a single event while inheriting the rest.
        /// </summary>
        public virtual void OnStealthList(object v)
        {
            _IFedIMControlEvents_OnStealthListEvent e = new _IFedIMControlEvents_OnStealthListEvent(v);
            parent.RaiseOnOnStealthList(parent, e);
        }
    }
}
