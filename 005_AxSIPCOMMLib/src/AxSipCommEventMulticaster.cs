/*
 * Receives events from the SIPCOMMLib COM component and raises them again on an AxSipComm wrapper.
 * COM calls one of the _ISipCommEvents methods with a single untyped payload. Each method wraps
 * that payload in its own event-argument object and passes it to the matching RaiseOn method of
 * the parent, with the parent as sender. The only state is the parent reference set at
 * construction, so an instance must be built with its AxSipComm before it is attached as an event
 * sink. The payload is never inspected or converted here; its meaning is left to the argument
 * types and the handlers.
 */
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace AxSIPCOMMLib
{
	/// <summary>
	/// With ClassInterfaceType.None, COM gets no generated class interface, so calls reach this
	/// object only through _ISipCommEvents, the interface it implements.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxSipCommEventMulticaster :  SIPCOMMLib._ISipCommEvents		
	{ 
		/// <summary>
		/// Every callback forwards to this object, and nothing here reassigns it after
		/// construction. A null parent would make the first event throw NullReferenceException.
		/// </summary>
		AxSipComm parent;

		public AxSipCommEventMulticaster(AxSipComm parent) 
		{
			this.parent = parent;
		}

		/// <summary>
		/// The payload v passes through unchanged. The sender is the parent, not this sink, so
		/// handlers see the control rather than the multicaster.
		/// </summary>
		public virtual void OnRegisterResponse(
			object v)
		{
		_ISipCommEvents_OnRegisterResponseEvent e = new _ISipCommEvents_OnRegisterResponseEvent(v);
		parent.RaiseOnOnRegisterResponse(parent, e);
		}

		public virtual void OnCallResponse(
			object v)
		{
		_ISipCommEvents_OnCallResponseEvent e = new _ISipCommEvents_OnCallResponseEvent(v);
		parent.RaiseOnOnCallResponse(parent, e);
		}

		public virtual void OnCallRequest(
			object v)
		{
		_ISipCommEvents_OnCallRequestEvent e = new _ISipCommEvents_OnCallRequestEvent(v);
		parent.RaiseOnOnCallRequest(parent, e);
		}

		public virtual void OnEndCall(
			object v)
		{
		_ISipCommEvents_OnEndCallEvent e = new _ISipCommEvents_OnEndCallEvent(v);
		parent.RaiseOnOnEndCall(parent, e);
		}

		public virtual void OnSipMessage(
			object v)
		{
		_ISipCommEvents_OnSipMessageEvent e = new _ISipCommEvents_OnSipMessageEvent(v);
		parent.RaiseOnOnSipMessage(parent, e);
		}

		/// <summary>
		/// Callbacks are virtual, so a subclass can act on an event before or instead of forwarding
		/// it. An override that skips the RaiseOn call hides that event from the parent's
		/// subscribers.
		/// </summary>
		public virtual void OnReinviteRequest(
			object v)
		{
		_ISipCommEvents_OnReinviteRequestEvent e = new _ISipCommEvents_OnReinviteRequestEvent(v);
		parent.RaiseOnOnReinviteRequest(parent, e);
		}

		public virtual void OnReinviteResponse(
			object v)
		{
		_ISipCommEvents_OnReinviteResponseEvent e = new _ISipCommEvents_OnReinviteResponseEvent(v);
		parent.RaiseOnOnReinviteResponse(parent, e);
		}

		public virtual void OnVideoSizeChange(
			object v)
		{
		_ISipCommEvents_OnVideoSizeChangeEvent e = new _ISipCommEvents_OnVideoSizeChangeEvent(v);
		parent.RaiseOnOnVideoSizeChange(parent, e);
		}

		public virtual void OnConnectionLost(
			object v)
		{
		_ISipCommEvents_OnConnectionLostEvent e = new _ISipCommEvents_OnConnectionLostEvent(v);
		parent.RaiseOnOnConnectionLost(parent, e);
		}

		public virtual void OnLogoutComplete(
			object v)
		{
		_ISipCommEvents_OnLogoutCompleteEvent e = new _ISipCommEvents_OnLogoutCompleteEvent(v);
		parent.RaiseOnOnLogoutComplete(parent, e);
		}

		public virtual void OnMessageWaitingIndication(
			object v)
		{
		// Each call creates a new event-argument object, so two notifications never share an
		// instance, even when they are the same kind of event.
		_ISipCommEvents_OnMessageWaitingIndicationEvent e = new _ISipCommEvents_OnMessageWaitingIndicationEvent(v);
		parent.RaiseOnOnMessageWaitingIndication(parent, e);
		}

		public virtual void OnOptionResponse(
			object v)
		{
		_ISipCommEvents_OnOptionResponseEvent e = new _ISipCommEvents_OnOptionResponseEvent(v);
		parent.RaiseOnOnOptionResponse(parent, e);
		}

		public virtual void OnConferenceMemberListUpdate(
			object v)
		{
		_ISipCommEvents_OnConferenceMemberListUpdateEvent e = new _ISipCommEvents_OnConferenceMemberListUpdateEvent(v);
		parent.RaiseOnOnConferenceMemberListUpdate(parent, e);
		}

		public virtual void OnRefer(
			object v)
		{
		_ISipCommEvents_OnReferEvent e = new _ISipCommEvents_OnReferEvent(v);
		parent.RaiseOnOnRefer(parent, e);
		}

		public virtual void OnSubscribeResponse(
			object v)
		{
		_ISipCommEvents_OnSubscribeResponseEvent e = new _ISipCommEvents_OnSubscribeResponseEvent(v);
		parent.RaiseOnOnSubscribeResponse(parent, e);
		}

		public virtual void OnFirewallStatusChange(
			object v)
		{
		_ISipCommEvents_OnFirewallStatusChangeEvent e = new _ISipCommEvents_OnFirewallStatusChangeEvent(v);
		parent.RaiseOnOnFirewallStatusChange(parent, e);
		}

		public virtual void OnMoveToConference(
			object v)
		{
		_ISipCommEvents_OnMoveToConferenceEvent e = new _ISipCommEvents_OnMoveToConferenceEvent(v);
		parent.RaiseOnOnMoveToConference(parent, e);
		}

		public virtual void OnTextMessage(
			object v)
		{
		_ISipCommEvents_OnTextMessageEvent e = new _ISipCommEvents_OnTextMessageEvent(v);
		parent.RaiseOnOnTextMessage(parent, e);
		}

		public virtual void OnDataRequest(
			object v)
		{
		_ISipCommEvents_OnDataRequestEvent e = new _ISipCommEvents_OnDataRequestEvent(v);
		parent.RaiseOnOnDataRequest(parent, e);
		}

		public virtual void OnDataUpdate(
			object v)
		{
		_ISipCommEvents_OnDataUpdateEvent e = new _ISipCommEvents_OnDataUpdateEvent(v);
		parent.RaiseOnOnDataUpdate(parent, e);
		}

		public virtual void OnBandwidthWarning(
			object v)
		{
		_ISipCommEvents_OnBandwidthWarningEvent e = new _ISipCommEvents_OnBandwidthWarningEvent(v);
		parent.RaiseOnOnBandwidthWarning(parent, e);
		}

		public virtual void OnSRTPDisabled(
			object v)
		{
		_ISipCommEvents_OnSRTPDisabledEvent e = new _ISipCommEvents_OnSRTPDisabledEvent(v);
		parent.RaiseOnOnSRTPDisabled(parent, e);
		}

		/// <summary>
		/// Like the other callbacks, this one runs on whatever thread COM delivers it on. This
		/// method itself does no thread switching before calling the parent.
		/// </summary>
		public virtual void OnWinMobileError(
			object v)
		{
		_ISipCommEvents_OnWinMobileErrorEvent e = new _ISipCommEvents_OnWinMobileErrorEvent(v);
		parent.RaiseOnOnWinMobileError(parent, e);
		}
	}
}
