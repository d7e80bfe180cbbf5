/*
 * Forwards callbacks that arrive through the _ISipCommEvents interface to .NET delegates, using
 * one public delegate field per event method. Each interface method checks its own field. When a
 * delegate is attached, the method invokes it with the single object argument unchanged; when none
 * is attached, the call returns with no effect. The fields and the cookie are public, so code
 * outside the class can attach or detach handlers and record the cookie, while the internal
 * constructor limits creation to this assembly. ClassInterfaceType.None stops COM from generating
 * a class interface, so COM sees the type only through the interfaces it implements, and FHidden
 * hides the type from type library browsers.
 */
using System.Runtime.InteropServices;

namespace SIPCOMMLib
{
	/// <summary>
	///The class is used to hook up connection points with the .NET event handlers
	///    We will create an instance of this class for each .NET object that handles
	///    events corresponding to a different source interface on SipComm.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)  ]
	[TypeLibType (TypeLibTypeFlags.FHidden) ]
	public sealed class _ISipCommEvents_SinkHelper: _ISipCommEvents
	{
		/// <summary>
		///Storage for the pointer to the callback delegate.
		///    The actual types are dependent on the exact signature
		///    of the event in the COM objects source interface.
		/// </summary>
		public _ISipCommEvents_OnRegisterResponseEventHandler m_OnRegisterResponseDelegate;
		/// <summary>
		/// Like the field above, each of the following holds the handler for the interface method
		/// with the same event name. A null field means that event is ignored. A multicast delegate
		/// calls every attached handler in the order it was combined.
		/// </summary>
		public _ISipCommEvents_OnCallResponseEventHandler m_OnCallResponseDelegate;
		public _ISipCommEvents_OnCallRequestEventHandler m_OnCallRequestDelegate;
		public _ISipCommEvents_OnEndCallEventHandler m_OnEndCallDelegate;
		public _ISipCommEvents_OnSipMessageEventHandler m_OnSipMessageDelegate;
		public _ISipCommEvents_OnReinviteRequestEventHandler m_OnReinviteRequestDelegate;
		public _ISipCommEvents_OnReinviteResponseEventHandler m_OnReinviteResponseDelegate;
		public _ISipCommEvents_OnVideoSizeChangeEventHandler m_OnVideoSizeChangeDelegate;
		public _ISipCommEvents_OnConnectionLostEventHandler m_OnConnectionLostDelegate;
		public _ISipCommEvents_OnLogoutCompleteEventHandler m_OnLogoutCompleteDelegate;
		public _ISipCommEvents_OnMessageWaitingIndicationEventHandler m_OnMessageWaitingIndicationDelegate;
		public _ISipCommEvents_OnOptionResponseEventHandler m_OnOptionResponseDelegate;
		public _ISipCommEvents_OnConferenceMemberListUpdateEventHandler m_OnConferenceMemberListUpdateDelegate;
		public _ISipCommEvents_OnReferEventHandler m_OnReferDelegate;
		public _ISipCommEvents_OnSubscribeResponseEventHandler m_OnSubscribeResponseDelegate;
		public _ISipCommEvents_OnFirewallStatusChangeEventHandler m_OnFirewallStatusChangeDelegate;
		public _ISipCommEvents_OnMoveToConferenceEventHandler m_OnMoveToConferenceDelegate;
		public _ISipCommEvents_OnTextMessageEventHandler m_OnTextMessageDelegate;
		public _ISipCommEvents_OnDataRequestEventHandler m_OnDataRequestDelegate;
		public _ISipCommEvents_OnDataUpdateEventHandler m_OnDataUpdateDelegate;
		public _ISipCommEvents_OnBandwidthWarningEventHandler m_OnBandwidthWarningDelegate;
		public _ISipCommEvents_OnSRTPDisabledEventHandler m_OnSRTPDisabledDelegate;
		public _ISipCommEvents_OnWinMobileErrorEventHandler m_OnWinMobileErrorDelegate;

		/// <summary>
		///This holds the cookie used in the advise/unadvise pair on the connection point in SipComm.
		///    We need to hold onto this so that we can unadvise later.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Called for a register response. The argument a is passed through without a cast, so the
		/// handler receives the same reference the caller supplied, including null.
		/// </summary>
		public void OnRegisterResponse(object a)
		{
			// This null test makes an unhandled event harmless, because invoking an unset delegate
			// field would throw NullReferenceException back to the caller.
			if (m_OnRegisterResponseDelegate != null)
				m_OnRegisterResponseDelegate(a);
			return;
		}

		/// <summary>
		/// Follows the same forwarding pattern as OnRegisterResponse. An exception thrown by the
		/// handler is not caught here and propagates to whoever raised the event.
		/// </summary>
		public void OnCallResponse(object a)
		{
			if (m_OnCallResponseDelegate != null)
				m_OnCallResponseDelegate(a);
			return;
		}

		public void OnCallRequest(object a)
		{
			if (m_OnCallRequestDelegate != null)
				m_OnCallRequestDelegate(a);
			return;
		}

		public void OnEndCall(object a)
		{
			if (m_OnEndCallDelegate != null)
				m_OnEndCallDelegate(a);
			return;
		}

		public void OnSipMessage(object a)
		{
			if (m_OnSipMessageDelegate != null)
				m_OnSipMessageDelegate(a);
			return;
		}

		public void OnReinviteRequest(object a)
		{
			if (m_OnReinviteRequestDelegate != null)
				m_OnReinviteRequestDelegate(a);
			return;
		}

		public void OnReinviteResponse(object a)
		{
			if (m_OnReinviteResponseDelegate != null)
				m_OnReinviteResponseDelegate(a);
			return;
		}

		public void OnVideoSizeChange(object a)
		{
			if (m_OnVideoSizeChangeDelegate != null)
				m_OnVideoSizeChangeDelegate(a);
			return;
		}

		public void OnConnectionLost(object a)
		{
			if (m_OnConnectionLostDelegate != null)
				m_OnConnectionLostDelegate(a);
			return;
		}

		public void OnLogoutComplete(object a)
		{
			if (m_OnLogoutCompleteDelegate != null)
				m_OnLogoutCompleteDelegate(a);
			return;
		}

		public void OnMessageWaitingIndication(object a)
		{
			if (m_OnMessageWaitingIndicationDelegate != null)
				m_OnMessageWaitingIndicationDelegate(a);
			return;
		}

		public void OnOptionResponse(object a)
		{
			if (m_OnOptionResponseDelegate != null)
				m_OnOptionResponseDelegate(a);
			return;
		}

		/// <summary>
		/// Handlers are independent. Leaving this field null while others are set silences only
		/// this event.
		/// </summary>
		public void OnConferenceMemberListUpdate(object a)
		{
			if (m_OnConferenceMemberListUpdateDelegate != null)
				m_OnConferenceMemberListUpdateDelegate(a);
			return;
		}

		public void OnRefer(object a)
		{
			if (m_OnReferDelegate != null)
				m_OnReferDelegate(a);
			return;
		}

		public void OnSubscribeResponse(object a)
		{
			if (m_OnSubscribeResponseDelegate != null)
				m_OnSubscribeResponseDelegate(a);
			return;
		}

		public void OnFirewallStatusChange(object a)
		{
			if (m_OnFirewallStatusChangeDelegate != null)
				m_OnFirewallStatusChangeDelegate(a);
			return;
		}

		public void OnMoveToConference(object a)
		{
			if (m_OnMoveToConferenceDelegate != null)
				m_OnMoveToConferenceDelegate(a);
			return;
		}

		public void OnTextMessage(object a)
		{
			if (m_OnTextMessageDelegate != null)
				m_OnTextMessageDelegate(a);
			return;
		}

		public void OnDataRequest(object a)
		{
			if (m_OnDataRequestDelegate != null)
				m_OnDataRequestDelegate(a);
			return;
		}

		public void OnDataUpdate(object a)
		{
			if (m_OnDataUpdateDelegate != null)
				m_OnDataUpdateDelegate(a);
			return;
		}

		public void OnBandwidthWarning(object a)
		{
			if (m_OnBandwidthWarningDelegate != null)
				m_OnBandwidthWarningDelegate(a);
			return;
		}

		public void OnSRTPDisabled(object a)
		{
			if (m_OnSRTPDisabledDelegate != null)
				m_OnSRTPDisabledDelegate(a);
			return;
		}

		/// <summary>
		/// This is the last of the event methods. Adding an event to _ISipCommEvents needs a
		/// matching field, a forwarding method like these, and a null assignment in the
		/// constructor, and the class will not compile until the interface method exists here.
		/// </summary>
		public void OnWinMobileError(object a)
		{
			if (m_OnWinMobileErrorDelegate != null)
				m_OnWinMobileErrorDelegate(a);
			return;
		}

		/// <summary>
		///Constructor for the sink helper.
		///    Initalize all the member variables.
		/// </summary>
		internal _ISipCommEvents_SinkHelper()
		{
			// The cookie starts at zero until code holding the helper assigns it, so zero means no
			// value has been recorded on this instance.
			m_dwCookie = 0;
			// These assignments repeat the defaults C# already gives reference fields, so every
			// event starts unhandled until a delegate is stored in its field.
			m_OnRegisterResponseDelegate = null;
			m_OnCallResponseDelegate = null;
			m_OnCallRequestDelegate = null;
			m_OnEndCallDelegate = null;
			m_OnSipMessageDelegate = null;
			m_OnReinviteRequestDelegate = null;
			m_OnReinviteResponseDelegate = null;
			m_OnVideoSizeChangeDelegate = null;
			m_OnConnectionLostDelegate = null;
			m_OnLogoutCompleteDelegate = null;
			m_OnMessageWaitingIndicationDelegate = null;
			m_OnOptionResponseDelegate = null;
			m_OnConferenceMemberListUpdateDelegate = null;
			m_OnReferDelegate = null;
			m_OnSubscribeResponseDelegate = null;
			m_OnFirewallStatusChangeDelegate = null;
			m_OnMoveToConferenceDelegate = null;
			m_OnTextMessageDelegate = null;
			m_OnDataRequestDelegate = null;
			m_OnDataUpdateDelegate = null;
			m_OnBandwidthWarningDelegate = null;
			m_OnSRTPDisabledDelegate = null;
			m_OnWinMobileErrorDelegate = null;

		}

	} //END _ISipCommEvents_SinkHelper


}
