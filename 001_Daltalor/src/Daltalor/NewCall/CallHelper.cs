/*
 * Wraps a SIP ActiveX component so the application gets one object for login, outgoing and
 * incoming calls, holding, conferences, DTMF, audio levels and video windows. Public methods drive
 * the component, and the Sip_ handlers turn its positional event parameters into the typed
 * callbacks declared here. The constructor gives each callback a default trace or no-op handler so
 * it can be invoked without null checks. Per-line state lives in three lists indexed by line
 * number and grown to the component's line count before use. Outgoing calls go one at a time:
 * while a dialed id awaits its first progress event, new requests are queued, and the next one is
 * placed when that id progresses, ends or fails.
 */
#define TRACE

using System;
using System.Diagnostics;
using Daltalor.BO;
using AxSIPCOMMLib;
using System.Collections;

namespace Daltalor.NewCall
{
	public class CallHelper
	{
		// types
		public enum ErrorType
		{
			/// <summary>
			/// Values start at 1, so the default 0 matches no member.
			/// </summary>
			AllLinesBusy = 1,
			PhoneLineAlreadyInUse,
			/// <summary>
			/// OnException reports COM and web exceptions under this kind, with the exception
			/// message as the extra info.
			/// </summary>
			EyeballException,
			UnknownException,
			FailedCredentials,
			LoginTimeout
		}
		public delegate void VoidFunc();
		public delegate void OnCallFunc(int line, String id, bool isVideo);
		public delegate void OnErrorFunc(ErrorType err, int line, String extraInfo);
		/// <summary>
		/// rejectCode is the raw SIP status number from the component, cast to SipStatusCode.
		/// </summary>
		public delegate void OnCallRejectedFunc(int line, String id, SipStatusCode rejectCode);
		public delegate void OnCallRequestFunc(int line, String id, bool isVideo, int account);

		// events
		public OnErrorFunc  OnError;
		/// <summary>
		/// These callbacks are public delegate fields rather than events, so a subscriber can
		/// replace a whole chain with '='. The constructor seeds each one so the class can call it
		/// without a null check.
		/// </summary>
		public VoidFunc OnConnectionLost;
		public VoidFunc OnLogout;
		public VoidFunc OnChangeRelay;
		public VoidFunc OnSipLogin;
		public VoidFunc OnPhoneLogin;
		public OnCallFunc OnCallAnswered;
		public OnCallFunc OnCallEnded;
		public OnCallFunc OnRing;
		public OnCallFunc OnTrying;
		public OnCallFunc OnCallProgress;
		public OnCallFunc OnCallStarted;
		public OnCallRejectedFunc OnCallRejected;
		public OnCallRequestFunc OnCallRequest;
		public VoidFunc OnConferenceUpdate;

		// constants
		public const int MaxCalls = 2;
		public const int MaxConferenceUsers = 8; // ATTENTION keep this in sync with max conference participant setting in the server
		/// <summary>
		/// Account indices given to SelectedSipAccount. AccountNotInit marks a partner record with
		/// no account yet, and GetCallLine treats every value other than SipAccountIndex as
		/// non-SIP, this one included.
		/// </summary>
		public const int SipAccountIndex = 0;
		public const int PhoneAccountIndex = 1;
		public const int AccountNotInit = -1;
		/// <summary>
		/// The volume setters clamp stored levels to 0..volumeMax and map them onto
		/// volumeMin..volumeMax for the component.
		/// </summary>
		const int volumeMin = 1;
		const int volumeMax = 100;
		/// <summary>
		/// -1 means no line. GrabLine returns it on failure, OnError receives it for errors not
		/// tied to a line, and it selects the local preview window.
		/// </summary>
		private const int ErrorNoLine = -1;

		// data
		private AxSipComm m_Sip;
		private bool m_ProxySet;
		private string m_ProxyAddress = "";
		/// <summary>
		/// When this is zero or less, CallLogin leaves NAT traversal slot 1 unset.
		/// SetUseNoHttpProxy stores -1 here.
		/// </summary>
		private int m_ProxyPort;
		private String m_ProxyUser = "";
		private String m_ProxyPassw = "";

		private String m_Username = "";
		private String m_Passw = "";
		private String m_PhoneNo = "";
		/// <summary>
		/// These flags become true only through successful register responses: type 0 sets the SIP
		/// flag and any other type sets the phone flag. Login attempts and Logout clear them.
		/// </summary>
		private bool m_FullyLoggedInSip = false;
		private bool m_FullyLoggedInPhone = false;

		/// <summary>
		/// While this is true, a completed logout does not raise OnLogout. It is set after a failed
		/// registration or a lost connection and cleared by the next login.
		/// </summary>
		private bool m_DoSilentLogout = false;

		// temporary variable to stop making a call while there is an on going call
		private ArrayList m_StillToMake = new ArrayList(0);

		/// <summary>
		/// Per-line record of the remote id and the account the call uses. An empty callerID marks
		/// a line whose end has already been handled.
		/// </summary>
		public class OnCallParteners 
		{
			public OnCallParteners(String _callerID, int _account) 
			{
				callerID = _callerID;
				account = _account;
			}
			public OnCallParteners() 
			{
				callerID = "";
				account = AccountNotInit;
			}
			public String callerID = "";
			public int account = AccountNotInit;
		}
		/// <summary>
		/// Parameters of an outgoing call kept in m_StillToMake until the pending handshake clears.
		/// pstn is set after construction because the constructor does not take it.
		/// </summary>
		private class MakeCallInfo
		{
			public MakeCallInfo(String id_, bool anon_, bool video_, bool conf)
			{
				id = id_;
				video = video_;
				conference = conf;
				anonymous = anon_;
			}
			public String id = "";
			public bool video = false;
			public bool conference = false;
			public bool anonymous = false;
			public bool pstn = false;
		}
		/// <summary>
		/// One OnCallParteners per line, indexed by line number.
		/// </summary>
		private ArrayList m_callPartners = new ArrayList(0);
		/// <summary>
		/// Per line: -1 means no outgoing call is pending, 0 a plain outgoing call and 1 an
		/// outgoing conference call. OnInternalCallAnswered reads the value and resets it.
		/// </summary>
		private ArrayList m_reservedLines = new ArrayList(0);
		/// <summary>
		/// Per-line id from NextUniqueID, -1 until assigned. A new id is stored for each incoming
		/// request and each outgoing call, so a reused line gets a fresh id.
		/// </summary>
		private ArrayList m_usedIds = new ArrayList(0);
		/// <summary>
		/// Id of the outgoing call that awaits its first progress event. While it is non-empty,
		/// MakeCall and MakeConferenceCall queue their requests.
		/// </summary>
		String m_waitingForHandshakeID = "";

		/// <summary>
		/// Current conference, or null. Its Host is the local username when this client started it,
		/// or the caller when this client joined.
		/// </summary>
		private CallConference m_conference = null;

		/// <summary>
		/// Stored levels in 0..100. The setters push them onto started lines only while logged in.
		/// </summary>
		private int m_SpeakerVolume = 100;
		private int m_MikeVolume = 100;

		/// <summary>
		/// Exception carrying an ErrorType. Its message is the enum name, and OnException maps it
		/// back to that type.
		/// </summary>
		private class Error : Exception
		{
			public Error(ErrorType type_) : base(type_.ToString())
			{
				type = type_;
			}
			public ErrorType type;
		}

		// init and en d stuff
		public CallHelper(AxSipComm Sip_)
		{
			m_Sip = Sip_;

			// Sizes the per-line lists to the component's current line count before any handler
			// can index them.
			CareAboutMaximumLine();

			// assign some default handles
			// so the events wont be null
			OnError += new OnErrorFunc(TraceError);
			// Errors, logout and connection loss are traced by default, and the other callbacks do
			// nothing.
			OnLogout += new VoidFunc(TraceLogout);
			OnConnectionLost = new VoidFunc(TraceConnectionLost);
			OnSipLogin += new VoidFunc(Nothing);
			OnChangeRelay += new VoidFunc(Nothing);
			OnPhoneLogin += new VoidFunc(Nothing);
			OnConferenceUpdate += new VoidFunc(Nothing);
			OnCallAnswered += new OnCallFunc(NothingC2);
			OnRing += new OnCallFunc(NothingC2);
			OnTrying += new OnCallFunc(NothingC2);
			OnCallStarted += new OnCallFunc(NothingC2);
			OnCallProgress += new OnCallFunc(NothingC2);
			OnCallRequest += new OnCallRequestFunc(NothingCR3);
			OnCallEnded += new OnCallFunc(NothingC2);
			OnCallRejected += new OnCallRejectedFunc(NothingCR2);

			// bind events
			m_Sip.OnRegisterResponse += new AxSIPCOMMLib._ISipCommEvents_OnRegisterResponseEventHandler(this.Sip_OnRegisterResponse);
			// Each component event is routed to a Sip_ handler below, which translates it into the
			// public callbacks.
			m_Sip.OnLogoutComplete += new AxSIPCOMMLib._ISipCommEvents_OnLogoutCompleteEventHandler(this.Sip_OnLogoutComplete);
			m_Sip.OnCallRequest += new AxSIPCOMMLib._ISipCommEvents_OnCallRequestEventHandler(this.Sip_OnCallRequest);
			m_Sip.OnSipMessage += new AxSIPCOMMLib._ISipCommEvents_OnSipMessageEventHandler(this.Sip_OnSipMessage);
			m_Sip.OnCallResponse += new AxSIPCOMMLib._ISipCommEvents_OnCallResponseEventHandler(this.Sip_OnCallResponse);
			m_Sip.OnConferenceMemberListUpdate += new AxSIPCOMMLib._ISipCommEvents_OnConferenceMemberListUpdateEventHandler(this.Sip_OnConferenceMemberListUpdate);
			m_Sip.OnEndCall += new AxSIPCOMMLib._ISipCommEvents_OnEndCallEventHandler(this.Sip_OnEndCall);
			m_Sip.OnConnectionLost += new AxSIPCOMMLib._ISipCommEvents_OnConnectionLostEventHandler(this.Sip_OnConnectionLost);

		}

		// empty function callback
		private void Nothing() {}
		private void NothingC(int line, String id) {}
		private void NothingC2(int line, String id, bool isVideo) {}
		private void NothingCR(int line, String id, bool isVideo) {}
		private void NothingCR2(int line, String id, SipStatusCode rejectCode) {}
		private void NothingCR3(int line, String id, bool isVideo, int account) {}

		// trace functions used to display what happens
		private void TraceError(ErrorType err, int line, String extra)
		{
			// Written only when the shared trace switch is at Info or more verbose, like every
			// trace in this class.
			Trace.WriteLineIf(BO.boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] error: " + err.ToString() + " on line " + line + " " + extra);
		}
		private void TraceLogout()
		{
			Trace.WriteLineIf(BO.boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] Logout ");
		}
		private void TraceConnectionLost()
		{
			Trace.WriteLineIf(BO.boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] Connection lost ");
		}

		// conversion string <-> status
		private CallLine.StatusType StrToStatus(String s)
		{
			// Maps the component's status text to a StatusType. Any other text, including a
			// different casing, is traced and yields invalid.
			switch(s)
			{
				case "idle":                return CallLine.StatusType.idle;
				case "calling":             return CallLine.StatusType.calling;
				case "ringing":             return CallLine.StatusType.ringing;
				case "proceeding":          return CallLine.StatusType.proceeding;
				case "established":         return CallLine.StatusType.established;
				case "on hold":             return CallLine.StatusType.onHold;
				case "on hold by remote":   return CallLine.StatusType.onHoldByRemote;
				case "on hold by both":     return CallLine.StatusType.onHoldByBoth;
			}
			Trace.WriteLineIf(BO.boUtils.traceSwitch.Level >= TraceLevel.Info, " unknown status: " + s);
			return CallLine.StatusType.invalid;
		}

		/// <summary>
		/// Pads the three lists up to MaximumLine with an empty partner, a -1 reservation and a -1
		/// id. It never shrinks them. It runs before indexing because CallLogin raises MaximumLine
		/// to 10 after construction.
		/// </summary>
		private void CareAboutMaximumLine()
		{
			while (m_callPartners.Count < m_Sip.MaximumLine)
			{
				OnCallParteners partner = new OnCallParteners();
				m_callPartners.Add(partner);
			}

			while (m_reservedLines.Count < m_Sip.MaximumLine)
			{
				m_reservedLines.Add(-1);
			}

			while (m_usedIds.Count < m_Sip.MaximumLine)
			{
				m_usedIds.Add(-1);
			}
		}


		// functions to retrieve the status of a line
		public int CallCount()
		{
			bool isThereAConference = false;
			int count = 0;
			for (int i = 0; i < m_Sip.MaximumLine; ++i)
			{
				if (GetCallLine(i).Status != CallLine.StatusType.idle )
				{
					if (GetCallLine(i).IsPartOfConference)
						isThereAConference = true;
					else
						++count;
				}
			}
			if (isThereAConference)
				++count;

			return count;
		}

		public int LinesCount 
		{
			get { return m_Sip.MaximumLine; }
		}

		public int ConferenceUserCount()
		{
			// Non-zero only when the local user hosts the conference. A joined conference reports
			// 0.
			if (m_conference != null && m_conference.Host == m_Username)
				return m_conference.Participants.Count;
			else
				return 0;
		}


		/// <summary>
		/// Defaults to offering video.
		/// </summary>
		private void SetCodecs(int line)
		{
			SetCodecs(line, true);
		}
		/// <summary>
		/// Also selects the line on the component, so later per-line calls such as RespondCall act
		/// on it. Audio codecs are always set, and video codecs are cleared when video is false.
		/// </summary>
		private void SetCodecs(int line, bool video)
		{
			m_Sip.SelectedLine = line;
			m_Sip.AudioCodecs = "SIREN24 G729 PCMU";
			if (video)
				m_Sip.VideoCodecs = "Eyestream";
			else
				m_Sip.VideoCodecs = "";
		}

		// returns a global id unique for this line
		private int lineUniqueID(int i)
		{
			// Assigns an id the first time a line is inspected and keeps it until a new call
			// stores another.
			if ((int)m_usedIds[i] ==-1)
				m_usedIds[i] = NextUniqueID;
			return (int)m_usedIds[i];
		}

		// returns the status of a line
		public CallLine GetCallLine(int i)
		{
			// Grows the lists first, because callers pass any index below MaximumLine.
			CareAboutMaximumLine();

			// The component answers status queries for its selected line, so the selection is
			// switched to i here and restored before returning.
			int currentLine = m_Sip.SelectedLine;
			m_Sip.SelectedLine = i;
			String partner = ((OnCallParteners)m_callPartners[i]).callerID;
			
			CallLine.StatusType status = StrToStatus(m_Sip.GetLineStatus());
			// An idle line reports no partner, even if an old id is still stored.
			if (status == CallLine.StatusType.idle)
			{
				partner = "";
			}
			
			// Membership is decided by matching the partner id against the conference participant
			// names.
			bool isPartOfConference = false;
			bool isIncoming = m_Sip.IsIncomingCall();
			if (null != m_conference)
			{
				foreach (String e in m_conference.Participants)
				{
					if (e == partner)
					{
						isPartOfConference = true;
					}
				}
			}
			// The flag after the partner is true for any account other than the SIP account,
			// including AccountNotInit.
			CallLine ox = new CallLine(i, lineUniqueID(i), partner, 
				((OnCallParteners)m_callPartners[i]).account!=SipAccountIndex, 
				m_Sip.IsAudioCall(),m_Sip.IsVideoCall(), status, isPartOfConference, isIncoming);

            m_Sip.SelectedLine = currentLine;
			return ox;
		}


		/// <summary>
		/// Stores the id trimmed, so later comparisons by CallAlreadyExists, LineFromName and
		/// handshake matching use the trimmed form.
		/// </summary>
		private void SetCallPartner(int i, String id, int account)
		{
			CareAboutMaximumLine();
			((OnCallParteners)m_callPartners[i]).callerID = id.Trim();
			((OnCallParteners)m_callPartners[i]).account = account;
		}

		// login
		private void CallLogin(String id, String username, String passw, int account)
		{
			// Configures the account chosen by 'account' and registers it: SipLogin passes 0 and
			// PhoneLogin passes 1. Clearing the silent flag here means a later logout is reported
			// again.
			m_DoSilentLogout = false;
			try
			{
				m_Sip.SelectedSipAccount = account;
				
				// connection mode
				m_Sip.EnableIceSupport = true;

                // The STUN credentials are the SIP username and password, even when the phone
                // account is being registered.
                m_Sip.SetStunUsernamePasswordRealm(username, passw, "stun.voice-service.example");

				m_Sip.SetNATTraversalServer(2, "203.0.113.2", 3478, false);
				m_Sip.SetNATTraversalServer(3, "203.0.113.2", 3478, false);
				m_Sip.SetNATTraversalServer(4, "203.0.113.2", 3478, false);
				m_Sip.SetNATTraversalServer(5, "203.0.113.2", 443, false);
				// Slot 1 is filled only for a positive port, so both SetUseNoHttpProxy (-1) and a
				// port never set (0) skip it.
				if (m_ProxyPort>0)
				{
					m_Sip.SetNATTraversalServer(1, m_ProxyAddress, m_ProxyPort, false);
					m_Sip.SetHttpProxyAuthentication(m_ProxyUser, m_ProxyPassw, "");
				}

				// this one must be the last
				m_Sip.SetNATTraversalServer(6, "203.0.113.3", 443, true);
				m_Sip.TransportMode = "UDP";
				
				// specify proxy server
				m_Sip.SetProxyServer(0, Communication.Settings.SipIP, Communication.Settings.SipPort);
				m_Sip.SetDomain(0, Communication.Settings.SipIP);

				// call parameters
				m_Sip.MaximumLine = 10;
				m_Sip.AudioCodecs = "SIREN24 G729 PCMU";
				m_Sip.VideoCodecs = "Eyestream";
				m_Sip.QualityProfile = 0;
				m_Sip.EnableIceSupport = true;
				m_Sip.DTMFMode = 2;				

				// register parameters
				m_Sip.RegistrationExpire = 7200;
				m_Sip.RegistrationPeriod = 7190;

				// SIP "PING" parameters
				m_Sip.KeepAliveMethod = "SIP";
				m_Sip.KeepAlivePeriod = 30;

				// this one will keep the connection alive even if the server goes down
				m_Sip.EnableKeepAliveFailover = false;

				//media settings
				m_Sip.NoSdpInvite = false;
				
				m_Sip.SetAccount(0, id, id, passw);
				m_Sip.SetGatewayPreferences(false, true, false);

                // Logging out first drops any earlier registration of this account before the new
                // one is sent.
                m_Sip.Logout();
				m_Sip.Register();
			}
			catch (Exception ex)
			{
				// A failure during setup is reported with no line and ends with a full Logout of
				// both accounts.
				OnException(ex, -1);
				Logout();
			}

		}

		/// <summary>
		/// Marks the proxy as configured but leaves the port negative, so CallLogin adds no proxy
		/// slot.
		/// </summary>
		public void SetUseNoHttpProxy()
		{
			m_ProxySet = true;
			m_ProxyAddress = "";
			m_ProxyPort = -1;
		}
		public void SetHttpProxy(String address, int port, String usr, String pass)
		{
			// A null user or password is stored as an empty string.
			if (usr == null)
				usr = "";
			if (pass == null)
				pass = "";

			m_ProxySet = true;
			m_ProxyAddress = address;
			m_ProxyPort = port;
			m_ProxyUser = usr;
			m_ProxyPassw = pass;
		}

		/// <summary>
		/// A SIP login forgets any phone number and both logged-in flags. The flags return only
		/// through later register responses.
		/// </summary>
		public void SipLogin(String username_, String passw_)
		{
			m_Username = username_;
			m_Passw = passw_;
			m_PhoneNo = "";
			m_FullyLoggedInSip = false;
			m_FullyLoggedInPhone = false;
			CallLogin(m_Username, m_Username, m_Passw, 0);
		}

		/// <summary>
		/// Relies on the credentials stored by SipLogin. It registers the phone number on account 1
		/// and leaves the SIP flag unchanged.
		/// </summary>
		public void PhoneLogin(String phoneNo_)
		{
			m_PhoneNo = phoneNo_;
			m_FullyLoggedInPhone = false;
			CallLogin(m_PhoneNo, m_Username, m_Passw, 1);
		}

		// logout
		public void Logout()
		{
			// Clears the stored credentials and proxy flag, then logs out the phone account and
			// then the SIP account. Each logout's exception is swallowed so that the second one
			// still runs.
			m_FullyLoggedInSip = false;
			m_FullyLoggedInPhone = false;
			m_Username = "";
			m_Passw = "";
			m_PhoneNo= "";
			m_ProxySet = false;
			try
			{
				m_Sip.SelectedSipAccount = PhoneAccountIndex;
				m_Sip.Logout();
			}
			catch (Exception)
			{
			}
			try
			{
				m_Sip.SelectedSipAccount = SipAccountIndex;
				m_Sip.Logout();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		
		}


		// events
		private void Sip_OnRegisterResponse(object sender, AxSIPCOMMLib._ISipCommEvents_OnRegisterResponseEvent e)
		{
			// Parameters are positional. Index 0 is the result (0 unregister, 1 success, anything
			// else failure) and index 4 the registration type (0 for the SIP account, otherwise
			// the phone account).
			Object [] pParam = (Object[])e.v;
			int regType = (int) pParam[4];
			int resVal = (int) pParam[0];
			if (resVal == 0) // unregister
				return;
			bool ok = resVal == 1;

			// A failed registration logs out both accounts, then raises OnChangeRelay, and marks
			// later logout events as silent.
			if (!ok)
			{
				Logout();
				OnChangeRelay();
				m_DoSilentLogout = true;
			}
			else
			{
                if (0 == regType)
				{
					m_FullyLoggedInSip = ok;
					if (ok)
						OnSipLogin();
					else if (resVal == 2)
						OnError(ErrorType.FailedCredentials, ErrorNoLine, "");
					else
						OnError(ErrorType.LoginTimeout, ErrorNoLine, "");
				}
				else
				{
					m_FullyLoggedInPhone = ok;
					if (ok)
						OnPhoneLogin();
					else if (resVal == 2)
						OnError(ErrorType.FailedCredentials, ErrorNoLine, "");
					else
						OnError(ErrorType.LoginTimeout, ErrorNoLine, "");
				}
			}
		}

		private void Sip_OnLogoutComplete(object sender, AxSIPCOMMLib._ISipCommEvents_OnLogoutCompleteEvent e)
		{
			// OnLogout is raised only for result 0, and only when the logout was not marked
			// silent.
			Object [] pParam = (Object[])e.v;
			int ok = (int) pParam[0];
			if (ok==0 && !m_DoSilentLogout)
				OnLogout();
		}

		private void Sip_OnConnectionLost(object sender, AxSIPCOMMLib._ISipCommEvents_OnConnectionLostEvent e)
		{
			// The flag is set before logging out so that the resulting logout-complete event does
			// not also raise OnLogout.
			m_DoSilentLogout = true;
			Logout();
			OnConnectionLost();
		}


		private void Sip_OnSipMessage(object sender, AxSIPCOMMLib._ISipCommEvents_OnSipMessageEvent e)
		{
			Object [] pParam = (Object[])e.v;
			// Only the text at parameter index 2 is traced.
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "Mesaj SIP<<< " + pParam[2].ToString());
		}

		private void Sip_OnCallRequest(object sender, AxSIPCOMMLib._ISipCommEvents_OnCallRequestEvent e)
		{
			Object [] pParam = (Object[])e.v;
			int line = (int) pParam[0];
			// The part before '@' becomes the caller id, and it is replaced when there is no '@'
			// or it is empty. For example, "bob@host" gives "bob", while "bob" gives "Unknown
			// identity".
			String [] identity = pParam[2].ToString().Split('@');
			if (identity.Length == 1 || identity[0] == "")
				identity[0] = "Unknown identity";
			bool isVideo = (int) pParam[3] != 0;

			m_Sip.SelectedLine = line;

			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] call request from " + identity[0] + " on " + line);

			// The call is rejected without a callback when more than MaxCalls calls are counted,
			// or when the same id is already on another line.
			if (CallCount() > MaxCalls || CallAlreadyExists(line, identity[0]))
			{
				RejectCall(line, false); // reject call due to busy lines, or same line
				return;
			}	

			int account = (int) pParam[5];
			// A fresh unique id marks this as a new call on a possibly reused line.
			m_usedIds[line] = NextUniqueID;
			SetCallPartner(line, identity[0], account);
			OnCallRequest(line, identity[0], isVideo, account);				
		}

		private void Sip_OnCallResponse(object sender, AxSIPCOMMLib._ISipCommEvents_OnCallResponseEvent e)
		{
			// Parameter layout: 0 line, 1 response kind, 2 SIP status code, 3 status text, 5
			// identity, 6 video flag, 7 account index.
			Object [] pParam = (Object[])e.v;
			int line = (int) pParam[0];
			int responseCode = (int) pParam[1];
			int rejectCode = (int) pParam[2];
			String status = (String) pParam[3];
			String identity = pParam[5].ToString().Split('@')[0];
			bool isVideo = (int) pParam[6] != 0;

			m_Sip.SelectedLine = line;

			// Partner and progress are updated on every response. That progress step is where a
			// queued outgoing call can be released.
			SetCallPartner(line, identity, (int) pParam[7]);
			OnInternalCallProgress(line, isVideo, identity, (int) pParam[7]);
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] call response from " + identity + " on " + line 
				+ " response " + responseCode + ", reject " + rejectCode + " ,status" + status);

			// 100 and 180 are the SIP provisional codes for trying and ringing.
			if (rejectCode == 100)
				OnInternalTry(line, identity, isVideo);
			else if (rejectCode == 180)
				OnInternalRing(line, identity, isVideo);

			// Kind 0 is progress only. Kind 2 is a rejection carrying the status code. Any other
			// kind counts as answered, where 1 means success and also starts the call.
			if (responseCode != 0)
			{
				if (responseCode == 2)
					OnCallRejected(line, identity, (SipStatusCode) rejectCode);
				else
				{
					OnInternalCallAnswered(line, identity, isVideo, responseCode == 1, (int) pParam[7]);
					if (responseCode == 1)
						OnInternalCallStarted(line, identity, isVideo);
				}
			}

		}

		private void Sip_OnConferenceMemberListUpdate(object sender, AxSIPCOMMLib._ISipCommEvents_OnConferenceMemberListUpdateEvent e)
		{
			UpdateConferenceParticipants();
			OnConferenceUpdate();
		}
		private void Sip_OnEndCall(object sender, AxSIPCOMMLib._ISipCommEvents_OnEndCallEvent e)
		{
			Object [] pParam = (Object[])e.v;
			int line = (int) pParam[0];
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] call ended on line " + line);

			// Participants are refreshed before the end is handled, so OnInternalEndCall works on
			// the current list.
			UpdateConferenceParticipants();
			OnInternalEndCall(line);
		}

		// conference stuff
		public CallConference Conference()
		{
			return m_conference;
		}
		private void CreateConference(String host)
		{
			m_conference = new CallConference(host);
		}
		private void UpdateConferenceParticipants()
		{
			// A joined conference is cleared and rebuilt from the component's list each time. When
			// the local user hosts, names are added to the existing set.
			if (m_conference == null)
				return;

			if (m_conference.Host != m_Username)
				m_conference.Clear();

			// Each entry of the component's member list is reduced to the part before '@'.
			System.Array o = (System.Array)(System.Object[])m_Sip.ConferenceMemberList(false);
			int lo = o.GetLowerBound(0);
			int hi = o.GetUpperBound(0);
			for (int i = lo; i <= hi; ++i)
				m_conference.AddParticipant(o.GetValue(i).ToString().Split('@')[0]);
		}

		// internal callbacks
		private void OnInternalCallStarted(int line, String id, bool isVideo)
		{
			// Re-assigning the stored volumes runs the setters, which push the levels onto every
			// started line, this one included.
			SpeakerVolume = SpeakerVolume;
			MikeVolume = MikeVolume;
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] call with " + id + " started on line " + line);
			OnCallStarted(line, id, isVideo);
		}

		private void OnInternalCallProgress(int line, bool isVideo, String id, int account)
		{
			OnCallProgress(line, id, isVideo);
			// Progress on the awaited outgoing id ends the handshake, so the first queued call, if
			// any, is placed now.
			if (m_waitingForHandshakeID == id)
			{
				m_waitingForHandshakeID = "";
				m_Sip.SelectedLine = line;
				if (m_StillToMake != null && m_StillToMake.Count > 0)
				{
					MakeCallInfo oMakeCallInfo = (MakeCallInfo)m_StillToMake[0];
					m_StillToMake.RemoveAt(0);
					// The queued call uses the account chosen when it was asked for.
					MakeNewCall(oMakeCallInfo.id, oMakeCallInfo.anonymous, oMakeCallInfo.video, oMakeCallInfo.conference, oMakeCallInfo.pstn);
				}
			}
		}
		
		private void OnInternalTry(int line, String id, bool isVideo)
		{
			OnTrying(line, id, isVideo);
		}
		private void OnInternalRing(int line, String id, bool isVideo)
		{
			OnRing(line, id, isVideo);
		}
		
		private void OnInternalCallAnswered(int line, String id, bool isVideo, bool ok, int account)
		{
			// A reservation of 1 set by MakeNewCall marks an outgoing conference call. The
			// reservation is cleared whatever the outcome.
			CareAboutMaximumLine();
			SetCallPartner(line, id, account);
			bool isAConferenceCall_ = false;
			if (m_conference!=null && (int)m_reservedLines[line] == 1)
			{
				isAConferenceCall_ = true;
			}

			m_reservedLines[line] = -1;

			if (isAConferenceCall_ && ok)
				m_conference.AddParticipant(id);

			// Conference calls report only through OnConferenceUpdate. Plain calls raise answered
			// or ended according to ok.
			if (isAConferenceCall_)
				OnConferenceUpdate();
			else if (ok)
				OnCallAnswered(line, id, isVideo);
			else
				OnCallEnded(line, id, isVideo);
		}
		private void OnInternalEndCall(int line)
		{
			// An empty partner means this end was already handled, for example when EndCall has
			// already run this method for the line.
			String participant = ((OnCallParteners)m_callPartners[line]).callerID;
			
			if (participant == "")
				return;

			// Places the next queued call if this line held the awaited id, then clears the
			// partner.
			StopWaitingForLine(line);
			((OnCallParteners)m_callPartners[line]).callerID = "";
			// In a conference, a departing participant is removed and the conference is dropped
			// once at most one name remains, while the host leaving drops it at once. Ordinary
			// calls raise OnCallEnded with the video flag set.
			if (m_conference!=null)
			{
				if (participant != m_conference.Host)
				{
					m_conference.RemoveParticipant(participant);
					if (m_conference.Participants.Count <= 1)
						m_conference = null;
				}
				else 
					m_conference = null;
				OnConferenceUpdate();
			}
			else
			{
				OnCallEnded(line, participant, true);
			}
		}

		/// <summary>
		/// Runs when a call ends and on errors. If the line's partner is the awaited id, the wait
		/// is over and the first queued call is placed.
		/// </summary>
		private void StopWaitingForLine(int line)
		{
			if (line<0)
				return;
			if (((OnCallParteners)m_callPartners[line]).callerID == m_waitingForHandshakeID)
			{
				m_waitingForHandshakeID = "";
				if (m_StillToMake != null && m_StillToMake.Count > 0)
				{
					MakeCallInfo oMakeCallInfo = (MakeCallInfo)m_StillToMake[0];
					m_StillToMake.RemoveAt(0);
					MakeNewCall(oMakeCallInfo.id, oMakeCallInfo.anonymous, oMakeCallInfo.video, oMakeCallInfo.conference, oMakeCallInfo.pstn);
				}
			}
		}

		/// <summary>
		/// The type checks are exact, so subclasses of the listed exceptions are reported as
		/// UnknownException.
		/// </summary>
		private void OnException(Exception ex, int line)
		{
			StopWaitingForLine(line);
			if (ex.GetType() == typeof(Error))
			{
				Error ce = (Error) ex;
				OnError(ce.type, line, "");
			}
			else if (ex.GetType() == typeof(System.Runtime.InteropServices.COMException)
				|| ex.GetType() == typeof(System.Net.WebException))
				OnError(ErrorType.EyeballException, line, ex.Message);	
			else
			{
				OnError(ErrorType.UnknownException, line, ex.Message);
			}

			// force release line on exception.. 
			if (line > ErrorNoLine)
			{
				// For a real line, the application is told the call ended and the line is
				// released. Errors during this cleanup are swallowed.
				try
				{
					OnCallEnded(line, (string) ((OnCallParteners)m_callPartners[line]).callerID, false);
					m_Sip.SelectedLine = line;
					m_Sip.ReleaseLine();
				}
				catch (Exception ex2)
				{
					ex2.ToString();
				}
			}
		}

		// check if call already exists
		public bool CallAlreadyExists(int pLine, String id)
		{
			// Compares only stored partner ids, skipping pLine, without looking at line status.
			bool ret = false;
			for (int i = 0; i < m_Sip.MaximumLine; i++)
			{
				if (((OnCallParteners)m_callPartners[i]).callerID == id && pLine != i)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		//  make a call
		private void MakeNewCall(String id, bool anonymous, bool video, bool conferenceCall, bool isPSTN)
		{
			// The id is marked as awaited before any check. If the count is already at MaxCalls,
			// the mark is cleared and the request is dropped without a callback.
			m_waitingForHandshakeID = id;
			CareAboutMaximumLine();
			if (CallCount() >= MaxCalls)
			{
				m_waitingForHandshakeID = "";
				return;
			}
			
			// The first conference call creates a conference hosted by the local username.
			if (conferenceCall && null == Conference())
				CreateConference(m_Username);

			int line = ErrorNoLine;

			try
			{
				// PSTN calls use the phone account and all others the SIP account.
				m_Sip.SelectedSipAccount = isPSTN ? PhoneAccountIndex : SipAccountIndex;
				
				// grab a line
				line = m_Sip.GrabLine(-1);

				// verify for failure
				if (line == ErrorNoLine)
					throw new Error(ErrorType.AllLinesBusy);

				// if call already exists for this line throw exception
				if (CallAlreadyExists(line, id))
				{
					// release line
					m_Sip.SelectedLine = line;
					m_Sip.ReleaseLine();
					return;
				}

				// pun on hold whatever call is there
				// victim are all the established calls and calls on hold by remote
				HoldAllCalls(line, conferenceCall);

				// Stores a fresh id for the reused line and the reservation that
				// OnInternalCallAnswered reads to tell conference calls from plain ones.
				m_usedIds[line] = NextUniqueID;
				m_reservedLines[line] = conferenceCall ? 1 : 0;

				// The partner is stored before dialing so that responses and end events can find
				// this line by id. PSTN calls never offer video.
				SetCallPartner(line, id, isPSTN ? PhoneAccountIndex : SipAccountIndex);
				// set codecs
				SetCodecs(line, isPSTN ? false : video);
				

				if (conferenceCall)
					MarkLineForConference(line);
				else 
					MarkLineForCall(line);

				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] making call to " + id + ", conf " + conferenceCall);
				// A fixed host is appended after '@'; the response handlers strip that part again.
				m_Sip.Call(id + "@203.0.113.10", anonymous, isPSTN, conferenceCall);

			}
			catch (Exception ex)
			{
				// With no line grabbed no call was placed, so the awaited id is cleared, and
				// OnException only reports the error and releases nothing.
				if (line == ErrorNoLine)
					m_waitingForHandshakeID = "";
				OnException(ex, line);
			}

		}
		/// <summary>
		/// Sets the conference flag on line i, then restores the previous selection.
		/// MarkLineForCall does the same with false.
		/// </summary>
		private void MarkLineForConference(int i)
		{
			int currentLine = m_Sip.SelectedLine;
			m_Sip.SelectedLine = i;
			m_Sip.ConferenceLine = true;
			m_Sip.SelectedLine = currentLine;
		}
		private void MarkLineForCall(int i)
		{
			int currentLine = m_Sip.SelectedLine;
			m_Sip.SelectedLine = i;
			m_Sip.ConferenceLine = false;
			m_Sip.SelectedLine = currentLine;
		}
		/// <summary>
		/// An id accepted by boUtils.IsPhoneValid is normalized. For example, "0049 30 1234"
		/// becomes "49301234".
		/// </summary>
		public void MakeCall(String id, bool anonymous, bool video, bool isPSTN)
		{
			id = id.Trim();
			if (IsPhoneNumber(id))
			{
				id = NormalizePhoneNumber(id);
			}
			// check if there is already an ongoing call for this id
			if (m_waitingForHandshakeID != "")
			{
				// While another outgoing call awaits its handshake, the request is queued in
				// arrival order instead of placed.
				MakeCallInfo oMakeCallInfo = new MakeCallInfo(id, anonymous, video, false);
				oMakeCallInfo.pstn = isPSTN;
				m_StillToMake.Add(oMakeCallInfo);
				return;
			}
			MakeNewCall(id, anonymous, video, false, isPSTN);
		}
		/// <summary>
		/// Unlike MakeCall, this does not normalize the id as a phone number, and the call always
		/// uses the SIP account.
		/// </summary>
		public void MakeConferenceCall(String id, bool anonymous, bool video)
		{
			id = id.Trim();
			// check if there is already an ongoing call for this id
			if (m_waitingForHandshakeID != "")
			{
				m_StillToMake.Add(new MakeCallInfo(id, anonymous, video, true));
				return;
			}
			MakeNewCall(id, anonymous, video, true, false);

		}
		// end make a call

		// respond to a call
		public void RespondToCall(int line, String id, bool video, bool isPSTN)
		{
			// Holds the other active calls, held conference included, then sets codecs, partner
			// and account and accepts the call. OnCallStarted is raised here directly rather than
			// from a response event.
			CareAboutMaximumLine();
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] respond to call from " + id + " on line " + line);

			try
			{
				// pun on hold all calls, and this conference ?
				HoldAllCalls(line, false);

				// set codecs
				SetCodecs(line, video);

				if (isPSTN)
					SetCallPartner(line, id, PhoneAccountIndex);
				else
					SetCallPartner(line, id, SipAccountIndex);
				
				if (isPSTN)
				{
					m_Sip.SelectedSipAccount = PhoneAccountIndex;
				}
				else
					m_Sip.SelectedSipAccount = SipAccountIndex;

				m_Sip.SelectedLine = line;
				m_Sip.RespondCall(line, true, false); 

				OnInternalCallStarted(line, id, video);
			}
			catch (Exception ex)
			{
				OnException(ex, line);
			}
		}

		// respond to a conference call
		public void RespondToConferenceCall(int line, String callerId, bool video)
		{
			// Joining makes the caller the conference host and loads the member list from the
			// component, replacing any current conference object. Conference lines are left
			// unheld.
			CareAboutMaximumLine();
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] respond to conference call from " + callerId + " on line " + line);
			try
			{
				HoldAllCalls(line, true);
				SetCodecs(line, video);
				SetCallPartner(line, callerId, SipAccountIndex);
				CreateConference(callerId);
				UpdateConferenceParticipants();
				m_Sip.SelectedSipAccount = SipAccountIndex;
				m_Sip.SelectedLine = line;
				m_Sip.RespondCall(line, true, true); 

				OnInternalCallStarted(line, callerId, video);
			}
			catch (Exception ex)
			{
				OnException(ex, line);
			}
		}

		// reject call
		public void RejectCall(int line, bool callEvent)
		{
			// SetCodecs also selects the line. The BusyHere callback is raised only when callEvent
			// is true, so the busy rejections from Sip_OnCallRequest stay silent.
			CareAboutMaximumLine();
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] reject call on line " + line);
			try
			{
				SetCodecs(line);
				m_Sip.RespondCall(line, false);
				if (callEvent)
					OnCallRejected(line, (String) ((OnCallParteners)m_callPartners[line]).callerID, SipStatusCode.BusyHere);
			}
			catch (Exception ex)
			{
				OnException(ex, line);
			}
		}
		// end a call 
		public void EndCall(int line)
		{
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] force END call on line " + line);
			// Ignores -1 and idle lines, which lets EndConference pass LineFromName's result
			// unchecked and EndAllCalls walk every line.
			if (line == ErrorNoLine)
				return;
	
			if (GetCallLine(line).Status == CallLine.StatusType.idle )
				return;
		
			// When the local user hosts, the participant is removed here, and the conference is
			// dropped when exactly one name remains.
			if (m_conference!=null)
			{
				if (m_conference.Host == m_Username)
				{
					m_conference.RemoveParticipant(((OnCallParteners)m_callPartners[line]).callerID);
					if (m_conference.Participants.Count == 1)
						m_conference = null;
				}
			}			

			try
			{
				m_Sip.SelectedLine = line;
				// Runs the end handling at once after ending the call, clearing the partner so
				// that later end handling for this line returns early.
				m_Sip.EndCall(false);
				OnInternalEndCall(line);
			}
			catch (Exception ex)
			{
				OnException(ex, line);
			}
		}

		public void EndAllCalls()
		{
			// Calls EndCall on every line, and EndCall skips lines that are already idle.
			for (int i = 0; i < m_Sip.MaximumLine; i++)
				EndCall(i);
		}

		// end conference
		public void EndConference()
		{
			// Expects a current conference. Detaching it before the loop makes EndCall and
			// OnInternalEndCall treat each participant as an ordinary call, so the list being
			// iterated is not edited.
			CallConference conf = m_conference;
			m_conference = null;
			foreach (String e in conf.Participants)
			{
				// Names without an active line map to -1, which EndCall ignores.
				if (e!=m_Username)
					EndCall(LineFromName(e));
			}
		}


		// holding calls functions
		private void HoldAllCalls(int ignoreLine, bool ignoreConference)
		{
			// Holds every established or remotely held line except ignoreLine. Conference lines
			// are held together through one HoldConference, which ignoreConference skips. A
			// failing line is reported and released by OnException, and the loop continues.
			bool isThereAConference = false;
			for (int i = 0; i < m_Sip.MaximumLine; i++)
			{
				if (i == ignoreLine)
					continue;
				try
				{
					bool hold = false;
					switch (GetCallLine(i).Status)
					{
						case CallLine.StatusType.established :
						case CallLine.StatusType.onHoldByRemote: hold = true; break;
					}
					if (hold)
					{
						if (GetCallLine(i).IsPartOfConference)
							isThereAConference = true;
						else
						{
							Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] hold call on line " + i);
							m_Sip.SelectedLine = i;
							m_Sip.HoldLine = true;
						}
					}
				}
				catch (Exception ex)
				{
					OnException(ex, i);
				}
			}

			if (isThereAConference && !ignoreConference)
			{
				try
				{
					Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] hold conference ");
					m_Sip.HoldConference = true;
				}
				catch (Exception ex)
				{
					OnException(ex, ErrorNoLine);
				}
			}
		}
		/// <summary>
		/// Ignores no line, so every established or remotely held line is put on hold.
		/// </summary>
		private void HoldAllCalls()
		{
			HoldAllCalls(ErrorNoLine, false);
		}
		/// <summary>
		/// Before a line is resumed, every other active call is held so that only that line stays
		/// active. The line is then set to the requested state.
		/// </summary>
		public void HoldCall(int line, bool hold)
		{
			if (!hold) 
				HoldAllCalls();
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] " + (hold ? "hold" : "UN_hold") + " call on line " + line);
			try
			{
				m_Sip.SelectedLine = line;
				m_Sip.HoldLine = hold;
			}
			catch (Exception ex)
			{
				OnException(ex, line);
			}
		}
		/// <summary>
		/// Resuming the conference likewise holds every other active call first.
		/// </summary>
		public void HoldConference(bool hold)
		{
			if (!hold) 
				HoldAllCalls();
			Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "[CALL] " + (hold ? "hold" : "UN_hold") + " conference ");
			try
			{
				m_Sip.HoldConference = hold;
			}
			catch (Exception ex)
			{
				OnException(ex, ErrorNoLine);
			}
		}

		/// <summary>
		/// Returns the first line whose partner is id and whose status is not idle, or -1, and
		/// restores the selected line.
		/// </summary>
		public int LineFromName(String id)
		{
			int currentLine = m_Sip.SelectedLine;
			int target = ErrorNoLine;
			for (int i = 0; i < m_callPartners.Count; i++)
			{
				if (((OnCallParteners)m_callPartners[i]).callerID == id)
				{
					m_Sip.SelectedLine = i;
					if (StrToStatus(m_Sip.GetLineStatus())!=CallLine.StatusType.idle)
					{
						target = i;
						break;
					}
				}
			}
			m_Sip.SelectedLine = currentLine;
			return target;
		}


		// this function checks if something is actually a phone number
		public bool IsPhoneNumber(String txt)
		{
			return boUtils.IsPhoneValid(txt);
		}
		/// <summary>
		/// Keeps digits only. If more than two remain and the first is 0, a leading 00 is dropped
		/// ("0040..." gives "40...") and a single leading 0 gets a 4 in front ("0721..." gives
		/// "40721..."). Shorter results are returned as they are.
		/// </summary>
		public String NormalizePhoneNumber(String txt)
		{
			// only digits
			String ret = "";
			foreach (char c in txt)
			{
				if (Char.IsDigit(c))
					ret = ret + c;
			}

			// beautify the number
			if (ret.Length>2 && ret[0] == '0')
			{
				if (ret[1] == '0')
					ret = ret.Substring(2);
				else
					ret = "4" + ret;
			}
			return ret;
		}

		// calls register state
		public bool IsLogged
		{
			// With a phone number set, both registrations must have succeeded; otherwise the SIP
			// registration alone counts.
			get 
			{
				if (m_PhoneNo != "")
					return m_FullyLoggedInSip && m_FullyLoggedInPhone;
				else
					return m_FullyLoggedInSip;
			}
		}
		public bool IsLoggedSip
		{
			get { return m_FullyLoggedInSip; }
		}
		public bool IsLoggedPhone
		{
			get { return m_FullyLoggedInPhone; }
		}
		public String LoggedUser
		{
			get 
			{ 
				// Empty until the SIP registration has succeeded.
				if (!m_FullyLoggedInSip)
					return ""; 
				else
					return m_Username;
			}
		}
		
		// calls settings
		public void EnableRelay(bool enable)
		{
			// STUN and relay support are switched on or off together.
			m_Sip.EnableStunSupport = enable;
			m_Sip.EnableRelaySupport = enable;
		}

		// helper for unique ids
		public int LineCount { get { return m_Sip.MaximumLine; } }
		private int m_nextUniqueID = 0;
		/// <summary>
		/// Each read increments and returns the counter, so the first id is 1 and every read uses
		/// up an id.
		/// </summary>
		public int NextUniqueID
		{
			get { return m_nextUniqueID = m_nextUniqueID + 1; }
		}

		// DTMF support
		public void SendDTMF(int line, String dtmf)
		{
			// The component sends DTMF on its selected line, so the line is selected first. On
			// error, OnException reports it and releases the line.
			try
			{
				m_Sip.SelectedLine = line;
				m_Sip.SendDTMF(dtmf);
			}
			catch (Exception ex)
			{
				OnException(ex, line);
			}
		}

		// sound settings
		public int SpeakerVolume
		{

			get { return m_SpeakerVolume; }
			set 
			{ 
				// The change is traced only when the value differs, and the value is clamped to
				// 0..100 before anything else.
				if (m_SpeakerVolume != value)
					Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "speaker volume set to " + value);				
				m_SpeakerVolume = value; 
				if (m_SpeakerVolume < 0)
					m_SpeakerVolume = 0;
				if (m_SpeakerVolume > volumeMax)
					m_SpeakerVolume = volumeMax;
				// When not logged in, the level is only stored, and OnInternalCallStarted applies
				// it later.
				if (!IsLogged)
					return;
				try
				{
					double vol;
					// Maps 0..100 onto 1..100. For example, 50 gives 1 + 0.5*99 = 50.5, which is
					// cast to 50. 0 gives 1 and 100 gives 100.
					if (m_SpeakerVolume == volumeMin) vol = 1.0;
					else 
						vol = (double) volumeMin + ((double)m_SpeakerVolume/(double)volumeMax)*((double)(volumeMax - volumeMin));

					// Only lines whose CallLine reports started receive the level, and only when
					// it differs from the component's current value.
					for (int i = 0; i < m_Sip.MaximumLine; ++i)
					{
						if (GetCallLine(i).IsStarted())
						{
							m_Sip.SelectedLine = i;
							if (m_Sip.WaveVolume!= (int)vol)
								m_Sip.WaveVolume = (int)vol;
						}
					}					
				}
				catch (Exception ex)
				{
					OnException(ex, ErrorNoLine);
				}
			}
		}
		public int MikeVolume
		{
			get { return m_MikeVolume; }
			// Follows the speaker setter: it clamps, traces a change, maps 0..100 onto 1..100 and
			// applies MicrophoneVolume to started lines only while logged in.
			set 
			{ 
				if (m_MikeVolume != value)
					Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "mike volume set to " + value);
				m_MikeVolume = value; 
				if (m_MikeVolume < 0)
					m_MikeVolume = 0;
				if (m_MikeVolume > volumeMax)
					m_MikeVolume = volumeMax;
				if (!IsLogged)
					return;

				try
				{
					double vol;
					if (m_MikeVolume == volumeMin) vol = 1.0;
					else 
						vol = (double) volumeMin + ((double)m_MikeVolume/(double)volumeMax)*((double)(volumeMax - volumeMin));

					for (int i = 0; i < m_Sip.MaximumLine; ++i)
					{
						if (GetCallLine(i).IsStarted())
						{
							m_Sip.SelectedLine = i;
							if (m_Sip.MicrophoneVolume != (int)vol)
								m_Sip.MicrophoneVolume = (int)vol;
						}
					}
				}
				catch (Exception ex)
				{
					OnException(ex, ErrorNoLine);
				}
			}
		}

		public int AudioPlaybackDevice
		{
			get { return m_Sip.AudioPlaybackDevice; }
			set { m_Sip.AudioPlaybackDevice = value; }
		}
		public int AudioCaptureDevice
		{
			get { return m_Sip.AudioCaptureDevice; }
			set { m_Sip.AudioCaptureDevice = value; }
		}
		public bool MuteSender
		{
			get { return m_Sip.MuteSender; }
			set { m_Sip.MuteSender = value; }
		}

		// video stuff
		public bool HasCamera()
		{
			return m_Sip.HasCamera();
		}
		public int VideoCaptureDevice
		{
			get { return m_Sip.VideoCaptureDevice; }
			set { m_Sip.VideoCaptureDevice = value; }
		}
		public System.Array GetVideoCaptureDeviceNames()
		{
			// The 'as' cast gives null when the component returns something other than an array.
			return m_Sip.GetVideoCaptureDeviceName() as System.Array;
		}
		public int QualityProfile
		{
			get { return m_Sip.QualityProfile; }
			set { m_Sip.QualityProfile = value; }
		}

		// video constrols binding
		public void AttachVideoWindow(int line, int hWnd)
		{
			try
			{
				// Binds the window to the line's video at index 0 and turns on the local preview.
				m_Sip.AttachVideoWindowEx(line, 0, hWnd);
				m_Sip.EnablePreview = true;
			}
			catch (Exception ex)
			{
				OnException(ex, line);
			}
		}

		public void AttachVideoWindowForSelf(int hWnd)
		{
			try
			{
				// Line -1 binds the window to the local camera image.
				m_Sip.AttachVideoWindow(ErrorNoLine, hWnd);
				m_Sip.EnablePreview = true;
			}
			catch (Exception ex)
			{
				OnException(ex, ErrorNoLine);
			}
		}

		public int ImageSize
		{
			get { return m_Sip.ImageSize; }
			set { m_Sip.ImageSize = value; }
		}

		// this doesnt work on the gateway, it was used for debugging
		public String DumpLineStatuses()
		{
			// Builds one row per line: "L<i> : <status> (<partner>), ", then "CONF " for
			// conference lines, then the audio flag, each row ending in CR LF.
			String ret = "";

			for (int i = 0; i < m_Sip.MaximumLine; i++)
			{
				CallLine oCallLine = GetCallLine(i);
				ret = ret +
					"L" + i + " : " + oCallLine.Status +
					" (" + oCallLine.Partner + "), " +
					(oCallLine.IsPartOfConference ? "CONF " : "") +
					"audio: " + (oCallLine.IsAudio) + "\r\n";
			}
			return ret;
		}
		
		/// <summary>
		/// True when any outgoing non-idle line has a partner that IsNumber accepts.
		/// </summary>
		public bool ExistsPSTNCallActive()
		{
			int currentLine = m_Sip.SelectedLine;
			for (int i = 0; i < m_Sip.MaximumLine; i++)
			{
				CallLine oCallLine = GetCallLine(i);
				if (oCallLine.Status != CallLine.StatusType.idle && !oCallLine.IsIncoming)
				{
					if (IsNumber(oCallLine.Partner))
					{
						m_Sip.SelectedLine = currentLine;
						return true;
					}
				}
			}
			m_Sip.SelectedLine = currentLine;
			return false;
		}
		
		/// <summary>
		/// True when any line other than myLine is calling, ringing or proceeding.
		/// </summary>
		public bool ExistsCallInRinging(int myLine)
		{
			int currentLine = m_Sip.SelectedLine;
			for (int i = 0; i < m_Sip.MaximumLine; i++)
			{
				CallLine oCallLine = GetCallLine(i);
				if (myLine != i)
				{
					if (oCallLine.Status == CallLine.StatusType.calling || oCallLine.Status == CallLine.StatusType.ringing || oCallLine.Status == CallLine.StatusType.proceeding)
					{
						m_Sip.SelectedLine = currentLine;
						return true;
					}
				}
			}
			m_Sip.SelectedLine = currentLine;
			return false;
		}
		/// <summary>
		/// Accepts only digits, '.' and ' '. For example, "0721 555" passes, "+40" fails, and the
		/// empty string passes.
		/// </summary>
		internal bool IsNumber(String inputText)
		{
			bool isCorrect = true;
			foreach (char a in inputText.ToCharArray())
			{
				if (!System.Char.IsDigit(a))
				{
					if (a != '.' && a != ' ')
					{
						isCorrect = false;
						break;
					}
				}
			}
			return isCorrect;
		}
	}
}
