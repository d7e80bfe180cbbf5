/*
 * Defines one event-argument class for each kind of notification and a matching void delegate for
 * each. Each class holds a single untyped payload in its public field v. The classes and delegates
 * pair one to one, 23 of each. Code that raises a notification wraps its value with the class's
 * constructor and invokes the delegate whose name adds EventHandler. No class holds state beyond
 * v, and none depends on another class or on any order of calls.
 */
using System.Collections;using System.Windows.Forms;using System.Drawing;
namespace AxSIPCOMMLib {
/// <summary>
/// Like every wrapper below, this class does not derive from EventArgs. Its only content is the
/// payload, so its meaning comes wholly from which class carries it.
/// </summary>
public class _ISipCommEvents_OnRegisterResponseEvent {
	/// <summary>
	/// The field is typed object, so a handler must cast or test the payload before using it. A
	/// wrong cast throws InvalidCastException in the handler, not here. Because it is a public
	/// field, any handler can reassign it.
	/// </summary>
	public object v;
	/// <summary>
	/// Stores the argument exactly as given, with no null check or conversion. A null payload
	/// reaches handlers as null, and a value type such as an int is boxed when it is passed in.
	/// </summary>
	public _ISipCommEvents_OnRegisterResponseEvent(object v) {
		this.v = v;
	}
}
/// <summary>
/// Has the same shape as the class above, and only the type differs. That difference lets the
/// matching delegate accept this wrapper and reject every other one at compile time.
/// </summary>
public class _ISipCommEvents_OnCallResponseEvent {
	public object v;
	public _ISipCommEvents_OnCallResponseEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnCallRequestEvent {
	public object v;
	public _ISipCommEvents_OnCallRequestEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnEndCallEvent {
	public object v;
	public _ISipCommEvents_OnEndCallEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnSipMessageEvent {
	public object v;
	public _ISipCommEvents_OnSipMessageEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnReinviteRequestEvent {
	public object v;
	public _ISipCommEvents_OnReinviteRequestEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnReinviteResponseEvent {
	public object v;
	public _ISipCommEvents_OnReinviteResponseEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnVideoSizeChangeEvent {
	public object v;
	public _ISipCommEvents_OnVideoSizeChangeEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnConnectionLostEvent {
	public object v;
	public _ISipCommEvents_OnConnectionLostEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnLogoutCompleteEvent {
	public object v;
	public _ISipCommEvents_OnLogoutCompleteEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnMessageWaitingIndicationEvent {
	public object v;
	public _ISipCommEvents_OnMessageWaitingIndicationEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnOptionResponseEvent {
	public object v;
	public _ISipCommEvents_OnOptionResponseEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnConferenceMemberListUpdateEvent {
	public object v;
	public _ISipCommEvents_OnConferenceMemberListUpdateEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnReferEvent {
	public object v;
	public _ISipCommEvents_OnReferEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnSubscribeResponseEvent {
	public object v;
	public _ISipCommEvents_OnSubscribeResponseEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnFirewallStatusChangeEvent {
	public object v;
	public _ISipCommEvents_OnFirewallStatusChangeEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnMoveToConferenceEvent {
	public object v;
	public _ISipCommEvents_OnMoveToConferenceEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnTextMessageEvent {
	public object v;
	public _ISipCommEvents_OnTextMessageEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnDataRequestEvent {
	public object v;
	public _ISipCommEvents_OnDataRequestEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnDataUpdateEvent {
	public object v;
	public _ISipCommEvents_OnDataUpdateEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnBandwidthWarningEvent {
	public object v;
	public _ISipCommEvents_OnBandwidthWarningEvent(object v) {
		this.v = v;
	}
}
public class _ISipCommEvents_OnSRTPDisabledEvent {
	public object v;
	public _ISipCommEvents_OnSRTPDisabledEvent(object v) {
		this.v = v;
	}
}
/// <summary>
/// Like the rest, this is a plain mutable class. If the raiser reuses one instance across
/// notifications, a handler's change to v carries over to the next notification.
/// </summary>
public class _ISipCommEvents_OnWinMobileErrorEvent {
	public object v;
	public _ISipCommEvents_OnWinMobileErrorEvent(object v) {
		this.v = v;
	}
}
/// <summary>
/// Each delegate returns void, so when handlers are combined, the raiser gets no result back from
/// them. A handler can pass data back only by reassigning e.v, and later handlers in the invocation
/// list see that change.
/// </summary>
public delegate void _ISipCommEvents_OnBandwidthWarningEventHandler(object sender, _ISipCommEvents_OnBandwidthWarningEvent e);
public delegate void _ISipCommEvents_OnCallRequestEventHandler(object sender, _ISipCommEvents_OnCallRequestEvent e);
public delegate void _ISipCommEvents_OnCallResponseEventHandler(object sender, _ISipCommEvents_OnCallResponseEvent e);
public delegate void _ISipCommEvents_OnConferenceMemberListUpdateEventHandler(object sender, _ISipCommEvents_OnConferenceMemberListUpdateEvent e);
public delegate void _ISipCommEvents_OnConnectionLostEventHandler(object sender, _ISipCommEvents_OnConnectionLostEvent e);
public delegate void _ISipCommEvents_OnDataRequestEventHandler(object sender, _ISipCommEvents_OnDataRequestEvent e);
public delegate void _ISipCommEvents_OnDataUpdateEventHandler(object sender, _ISipCommEvents_OnDataUpdateEvent e);
public delegate void _ISipCommEvents_OnEndCallEventHandler(object sender, _ISipCommEvents_OnEndCallEvent e);
public delegate void _ISipCommEvents_OnFirewallStatusChangeEventHandler(object sender, _ISipCommEvents_OnFirewallStatusChangeEvent e);
public delegate void _ISipCommEvents_OnLogoutCompleteEventHandler(object sender, _ISipCommEvents_OnLogoutCompleteEvent e);
public delegate void _ISipCommEvents_OnMessageWaitingIndicationEventHandler(object sender, _ISipCommEvents_OnMessageWaitingIndicationEvent e);
public delegate void _ISipCommEvents_OnMoveToConferenceEventHandler(object sender, _ISipCommEvents_OnMoveToConferenceEvent e);
public delegate void _ISipCommEvents_OnOptionResponseEventHandler(object sender, _ISipCommEvents_OnOptionResponseEvent e);
public delegate void _ISipCommEvents_OnReferEventHandler(object sender, _ISipCommEvents_OnReferEvent e);
public delegate void _ISipCommEvents_OnRegisterResponseEventHandler(object sender, _ISipCommEvents_OnRegisterResponseEvent e);
public delegate void _ISipCommEvents_OnReinviteRequestEventHandler(object sender, _ISipCommEvents_OnReinviteRequestEvent e);
public delegate void _ISipCommEvents_OnReinviteResponseEventHandler(object sender, _ISipCommEvents_OnReinviteResponseEvent e);
public delegate void _ISipCommEvents_OnSRTPDisabledEventHandler(object sender, _ISipCommEvents_OnSRTPDisabledEvent e);
public delegate void _ISipCommEvents_OnSipMessageEventHandler(object sender, _ISipCommEvents_OnSipMessageEvent e);
public delegate void _ISipCommEvents_OnSubscribeResponseEventHandler(object sender, _ISipCommEvents_OnSubscribeResponseEvent e);
public delegate void _ISipCommEvents_OnTextMessageEventHandler(object sender, _ISipCommEvents_OnTextMessageEvent e);
public delegate void _ISipCommEvents_OnVideoSizeChangeEventHandler(object sender, _ISipCommEvents_OnVideoSizeChangeEvent e);
/// <summary>
/// These delegates are declared in alphabetical order, not in the order of the classes above. The
/// order has no effect, because each delegate is tied to its class only by the type of its second
/// parameter.
/// </summary>
public delegate void _ISipCommEvents_OnWinMobileErrorEventHandler(object sender, _ISipCommEvents_OnWinMobileErrorEvent e);
}
