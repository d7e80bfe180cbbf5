/*
 * Event-argument classes and handler delegates for the sixteen events that AxFedIMControl exposes,
 * with one class and one delegate per event. Each class wraps a single untyped value v, set by its
 * constructor and then read by handlers. The delegate of the same name takes the sending control
 * and that class, so a handler of OnSessionMessageReceive, for instance, gets a
 * _IFedIMControlEvents_OnSessionMessageReceiveEvent. Nothing here checks or converts v; its
 * meaning and type come from whatever code builds the argument.
 */
namespace AxFEDIMLib {
/// <summary>
/// Argument of OnSessionConnectSuccess; like every class below it, it does nothing beyond holding
/// v.
/// </summary>
public class _IFedIMControlEvents_OnSessionConnectSuccessEvent {
	/// <summary>
	/// Public and writable, so a handler can replace the value that later handlers of the same
	/// event see, since they all receive the same argument object.
	/// </summary>
	public object v;
	/// <summary>
	/// Keeps the reference as given, null included.
	/// </summary>
	public _IFedIMControlEvents_OnSessionConnectSuccessEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionConnectFailureEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionConnectFailureEvent(object v) {
		this.v = v;
	}
}
/// <summary>
/// Argument of OnSessionMessageReceive; a handler must cast v to the type the sender put there, and
/// a wrong cast throws InvalidCastException inside the handler.
/// </summary>
public class _IFedIMControlEvents_OnSessionMessageReceiveEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionMessageReceiveEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionDisconnectedEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionDisconnectedEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionBuddylistReceiveEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionBuddylistReceiveEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionBuddyAddedEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionBuddyAddedEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionBuddyAddFailedEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionBuddyAddFailedEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionBuddyRemovedEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionBuddyRemovedEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionBuddyRemoveFailedEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionBuddyRemoveFailedEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnMailNotificationEvent {
	public object v;
	public _IFedIMControlEvents_OnMailNotificationEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnSessionIgnorelistReceiveEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionIgnorelistReceiveEvent(object v) {
		this.v = v;
	}
}
/// <summary>
/// Argument of OnSessionBuddyStatusChanged; it has the same single-field shape as the rest, so how
/// v is read is left to the handler.
/// </summary>
public class _IFedIMControlEvents_OnSessionBuddyStatusChangedEvent {
	public object v;
	public _IFedIMControlEvents_OnSessionBuddyStatusChangedEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnRemoteUserTypingEvent {
	public object v;
	public _IFedIMControlEvents_OnRemoteUserTypingEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnAddUserRejectedEvent {
	public object v;
	public _IFedIMControlEvents_OnAddUserRejectedEvent(object v) {
		this.v = v;
	}
}
public class _IFedIMControlEvents_OnAddUserRequestEvent {
	public object v;
	public _IFedIMControlEvents_OnAddUserRequestEvent(object v) {
		this.v = v;
	}
}
/// <summary>
/// Last of the sixteen argument classes; each one has a matching delegate below.
/// </summary>
public class _IFedIMControlEvents_OnStealthListEvent {
	public object v;
	public _IFedIMControlEvents_OnStealthListEvent(object v) {
		this.v = v;
	}
}
/// <summary>
/// Each delegate follows the Windows Forms pattern of a sender plus an argument, but takes one of
/// the classes above, so those classes need not derive from EventArgs.
/// </summary>
public delegate void _IFedIMControlEvents_OnSessionConnectSuccessEventHandler(object sender, _IFedIMControlEvents_OnSessionConnectSuccessEvent e);
public delegate void _IFedIMControlEvents_OnSessionConnectFailureEventHandler(object sender, _IFedIMControlEvents_OnSessionConnectFailureEvent e);
public delegate void _IFedIMControlEvents_OnSessionMessageReceiveEventHandler(object sender, _IFedIMControlEvents_OnSessionMessageReceiveEvent e);
public delegate void _IFedIMControlEvents_OnSessionDisconnectedEventHandler(object sender, _IFedIMControlEvents_OnSessionDisconnectedEvent e);
public delegate void _IFedIMControlEvents_OnSessionBuddylistReceiveEventHandler(object sender, _IFedIMControlEvents_OnSessionBuddylistReceiveEvent e);
public delegate void _IFedIMControlEvents_OnSessionBuddyAddedEventHandler(object sender, _IFedIMControlEvents_OnSessionBuddyAddedEvent e);
public delegate void _IFedIMControlEvents_OnSessionBuddyAddFailedEventHandler(object sender, _IFedIMControlEvents_OnSessionBuddyAddFailedEvent e);
public delegate void _IFedIMControlEvents_OnSessionBuddyRemovedEventHandler(object sender, _IFedIMControlEvents_OnSessionBuddyRemovedEvent e);
public delegate void _IFedIMControlEvents_OnSessionBuddyRemoveFailedEventHandler(object sender, _IFedIMControlEvents_OnSessionBuddyRemoveFailedEvent e);
public delegate void _IFedIMControlEvents_OnMailNotificationEventHandler(object sender, _IFedIMControlEvents_OnMailNotificationEvent e);
public delegate void _IFedIMControlEvents_OnSessionIgnorelistReceiveEventHandler(object sender, _IFedIMControlEvents_OnSessionIgnorelistReceiveEvent e);
public delegate void _IFedIMControlEvents_OnSessionBuddyStatusChangedEventHandler(object sender, _IFedIMControlEvents_OnSessionBuddyStatusChangedEvent e);
public delegate void _IFedIMControlEvents_OnRemoteUserTypingEventHandler(object sender, _IFedIMControlEvents_OnRemoteUserTypingEvent e);
public delegate void _IFedIMControlEvents_OnAddUserRejectedEventHandler(object sender, _IFedIMControlEvents_OnAddUserRejectedEvent e);
public delegate void _IFedIMControlEvents_OnAddUserRequestEventHandler(object sender, _IFedIMControlEvents_OnAddUserRequestEvent e);
/// <summary>
/// The delegates match the argument classes one to one, and AxFedIMControl declares one event of
/// each of these types.
/// </summary>
public delegate void _IFedIMControlEvents_OnStealthListEventHandler(object sender, _IFedIMControlEvents_OnStealthListEvent e);
}
