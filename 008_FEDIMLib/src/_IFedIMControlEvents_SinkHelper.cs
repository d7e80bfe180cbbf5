/*
 * Receives sixteen instant-messaging control callbacks through the _IFedIMControlEvents interface
 * and forwards each one to its own delegate field. Each callback method checks only its own field,
 * so handlers are attached or detached per event by assigning that field, and a null field turns
 * that callback into a no-op. The constructor clears every field, so a new instance forwards
 * nothing until a delegate is filled in. The single object argument is handed on unchanged.
 */
namespace FEDIMLib
{
using System.Runtime.InteropServices;

/// <summary>
/// With ClassInterfaceType.None, COM clients reach this class only through the interfaces it
/// implements, not through a class interface; FHidden marks the type as hidden in type library
/// browsers.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _IFedIMControlEvents_SinkHelper : _IFedIMControlEvents
{
    /// <summary>
    /// One delegate field per callback. Because the fields are public, any code holding the
    /// instance can replace or clear a handler, and a combined delegate here runs each of its
    /// handlers in order.
    /// </summary>
    public _IFedIMControlEvents_OnSessionConnectSuccessEventHandler m_OnSessionConnectSuccessDelegate;
    public _IFedIMControlEvents_OnSessionConnectFailureEventHandler m_OnSessionConnectFailureDelegate;
    public _IFedIMControlEvents_OnSessionMessageReceiveEventHandler m_OnSessionMessageReceiveDelegate;
    public _IFedIMControlEvents_OnSessionDisconnectedEventHandler m_OnSessionDisconnectedDelegate;
    public _IFedIMControlEvents_OnSessionBuddylistReceiveEventHandler m_OnSessionBuddylistReceiveDelegate;
    public _IFedIMControlEvents_OnSessionBuddyAddedEventHandler m_OnSessionBuddyAddedDelegate;
    public _IFedIMControlEvents_OnSessionBuddyAddFailedEventHandler m_OnSessionBuddyAddFailedDelegate;
    public _IFedIMControlEvents_OnSessionBuddyRemovedEventHandler m_OnSessionBuddyRemovedDelegate;
    public _IFedIMControlEvents_OnSessionBuddyRemoveFailedEventHandler m_OnSessionBuddyRemoveFailedDelegate;
    public _IFedIMControlEvents_OnMailNotificationEventHandler m_OnMailNotificationDelegate;
    public _IFedIMControlEvents_OnSessionIgnorelistReceiveEventHandler m_OnSessionIgnorelistReceiveDelegate;
    public _IFedIMControlEvents_OnSessionBuddyStatusChangedEventHandler m_OnSessionBuddyStatusChangedDelegate;
    public _IFedIMControlEvents_OnRemoteUserTypingEventHandler m_OnRemoteUserTypingDelegate;
    public _IFedIMControlEvents_OnAddUserRejectedEventHandler m_OnAddUserRejectedDelegate;
    public _IFedIMControlEvents_OnAddUserRequestEventHandler m_OnAddUserRequestDelegate;
    public _IFedIMControlEvents_OnStealthListEventHandler m_OnStealthListDelegate;
    /// <summary>
    /// Integer slot kept alongside the delegates; the constructor sets it to zero and none of the
    /// callbacks touch it.
    /// </summary>
    public int m_dwCookie;

    /// <summary>
    /// Forwards the connect-success callback; the argument reaches the delegate as is, and with no
    /// delegate set the call returns without effect.
    /// </summary>
    public void OnSessionConnectSuccess(object a)
    {
        if (this.m_OnSessionConnectSuccessDelegate != null)
        {
            // If a handler throws, the exception leaves this method, and any later handlers
            // combined into the same delegate do not run.
            this.m_OnSessionConnectSuccessDelegate(a);
            // This return changes nothing, since no code follows the if block.
            return;
        }
    }

    public void OnSessionConnectFailure(object a)
    {
        if (this.m_OnSessionConnectFailureDelegate != null)
        {
            this.m_OnSessionConnectFailureDelegate(a);
            return;
        }
    }

    public void OnSessionMessageReceive(object a)
    {
        if (this.m_OnSessionMessageReceiveDelegate != null)
        {
            this.m_OnSessionMessageReceiveDelegate(a);
            return;
        }
    }

    public void OnSessionDisconnected(object a)
    {
        if (this.m_OnSessionDisconnectedDelegate != null)
        {
            this.m_OnSessionDisconnectedDelegate(a);
            return;
        }
    }

    /// <summary>
    /// The buddy-list, add, remove and failure callbacks below follow the same pattern: a null
    /// check, then the argument is passed straight through.
    /// </summary>
    public void OnSessionBuddylistReceive(object a)
    {
        if (this.m_OnSessionBuddylistReceiveDelegate != null)
        {
            this.m_OnSessionBuddylistReceiveDelegate(a);
            return;
        }
    }

    public void OnSessionBuddyAdded(object a)
    {
        if (this.m_OnSessionBuddyAddedDelegate != null)
        {
            this.m_OnSessionBuddyAddedDelegate(a);
            return;
        }
    }

    public void OnSessionBuddyAddFailed(object a)
    {
        if (this.m_OnSessionBuddyAddFailedDelegate != null)
        {
            this.m_OnSessionBuddyAddFailedDelegate(a);
            return;
        }
    }

    public void OnSessionBuddyRemoved(object a)
    {
        if (this.m_OnSessionBuddyRemovedDelegate != null)
        {
            this.m_OnSessionBuddyRemovedDelegate(a);
            return;
        }
    }

    public void OnSessionBuddyRemoveFailed(object a)
    {
        if (this.m_OnSessionBuddyRemoveFailedDelegate != null)
        {
            this.m_OnSessionBuddyRemoveFailedDelegate(a);
            return;
        }
    }

    /// <summary>
    /// Mail notifications have their own field, so setting the session handlers does not route mail
    /// events, and the reverse also holds.
    /// </summary>
    public void OnMailNotification(object a)
    {
        if (this.m_OnMailNotificationDelegate != null)
        {
            this.m_OnMailNotificationDelegate(a);
            return;
        }
    }

    public void OnSessionIgnorelistReceive(object a)
    {
        if (this.m_OnSessionIgnorelistReceiveDelegate != null)
        {
            this.m_OnSessionIgnorelistReceiveDelegate(a);
            return;
        }
    }

    public void OnSessionBuddyStatusChanged(object a)
    {
        if (this.m_OnSessionBuddyStatusChangedDelegate != null)
        {
            this.m_OnSessionBuddyStatusChangedDelegate(a);
            return;
        }
    }

    public void OnRemoteUserTyping(object a)
    {
        if (this.m_OnRemoteUserTypingDelegate != null)
        {
            this.m_OnRemoteUserTypingDelegate(a);
            return;
        }
    }

    public void OnAddUserRejected(object a)
    {
        if (this.m_OnAddUserRejectedDelegate != null)
        {
            this.m_OnAddUserRejectedDelegate(a);
            return;
        }
    }

    public void OnAddUserRequest(object a)
    {
        if (this.m_OnAddUserRequestDelegate != null)
        {
            this.m_OnAddUserRequestDelegate(a);
            return;
        }
    }

    /// <summary>
    /// Last of the sixteen callbacks; like the others it returns void, so handlers cannot pass a
    /// result back to the caller through it.
    /// </summary>
    public void OnStealthList(object a)
    {
        if (this.m_OnStealthListDelegate != null)
        {
            this.m_OnStealthListDelegate(a);
            return;
        }
    }

    /// <summary>
    /// Internal, so only code in this assembly can create a sink.
    /// </summary>
    internal _IFedIMControlEvents_SinkHelper()
    {
        this.m_dwCookie = 0;
        // These null assignments repeat the default the runtime already gives reference fields, so
        // removing them would not change behavior.
        this.m_OnSessionConnectSuccessDelegate = null;
        this.m_OnSessionConnectFailureDelegate = null;
        this.m_OnSessionMessageReceiveDelegate = null;
        this.m_OnSessionDisconnectedDelegate = null;
        this.m_OnSessionBuddylistReceiveDelegate = null;
        this.m_OnSessionBuddyAddedDelegate = null;
        this.m_OnSessionBuddyAddFailedDelegate = null;
        this.m_OnSessionBuddyRemovedDelegate = null;
        this.m_OnSessionBuddyRemoveFailedDelegate = null;
        this.m_OnMailNotificationDelegate = null;
        this.m_OnSessionIgnorelistReceiveDelegate = null;
        this.m_OnSessionBuddyStatusChangedDelegate = null;
        this.m_OnRemoteUserTypingDelegate = null;
        this.m_OnAddUserRejectedDelegate = null;
        this.m_OnAddUserRequestDelegate = null;
        this.m_OnStealthListDelegate = null;
    }
}
}
