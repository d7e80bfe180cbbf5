/*
 * Exposes an ActiveX calling control to Windows Forms as an AxHost, so a form can set up accounts
 * and proxies, place and answer calls, attach video windows and read media statistics through
 * typed members. Every method and property forwards to one ISipComm reference in ocx, and Ocx
 * guards each access by throwing InvalidActiveXStateException while that reference is unset.
 * AttachInterfaces fills the reference: with the real hosted control once AxHost creates it along
 * with the window handle, or with a ComStandIn object when COM is unavailable, in which case the
 * constructor does the attaching. CreateSink then connects an event multicaster to the
 * _ISipCommEvents source, through a connection point cookie for a COM object or through
 * ComStandIn.Advise otherwise, and DetachSink undoes whichever of the two was used. Incoming
 * events reach subscribers through the internal RaiseOnOn methods.
 */
namespace AxSIPCOMMLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Clsid names the COM class that AxHost instantiates, and the constructor passes the same GUID
    /// to the base, so keep the two in step when either changes. DefaultEvent makes
    /// OnRegisterResponse the event the designer wires first, and DesignTimeVisible lets the
    /// control appear on design surfaces.
    /// </summary>
    [AxHost.Clsid("{968e1865-05a8-41dd-95b5-7d45b9701a56}")]
    [System.ComponentModel.DefaultEvent("OnRegisterResponse")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxSipComm : AxHost
    {
        /// <summary>
        /// Each wrapper member calls this reference and nothing else. It is null until
        /// AttachInterfaces succeeds, and it stays null if that method fails, because the failure
        /// is caught there.
        /// </summary>
        private SIPCOMMLib.ISipComm ocx;
        /// <summary>
        /// This is the sink object handed to the event source. It is built around this control and
        /// replaced on every CreateSink call.
        /// </summary>
        private AxSipCommEventMulticaster eventMulticaster;
        private AxHost.ConnectionPointCookie cookie;
        private Action unadvise;

        /// <summary>
        /// The GUID string passed to the base identifies the control to create. On the COM path the
        /// constructor does nothing further, and attaching happens later, driven by AxHost when the
        /// handle is created.
        /// </summary>
        public AxSipComm() : base("968e1865-05a8-41dd-95b5-7d45b9701a56")
        {
            // Where COM is absent (Mono) the handle is never created, so the interfaces and the sink are attached here.
            if (!ComStandIn.ComAvailable)
            {
                // AttachInterfaces has to come first because CreateSink reads ocx. If the order
                // were reversed, Marshal.IsComObject(null) would throw ArgumentNullException
                // inside CreateSink's catch, leaving no sink and therefore no events.
                this.AttachInterfaces();
                this.CreateSink();
            }
        }

        /// <summary>
        /// Each method from here on has the same shape. Ocx confirms that the control is attached,
        /// the arguments go to the ISipComm member of the same name, and any result is returned
        /// without conversion. The name and invoke kind passed to Ocx only feed the exception
        /// raised when ocx is null, so they should match the member when one is added or renamed.
        /// </summary>
        public virtual void SetNATTraversalServer(int iServerType, string bstrAddr, int iPort, bool bDone) { this.Ocx("SetNATTraversalServer", AxHost.ActiveXInvokeKind.MethodInvoke).SetNATTraversalServer(iServerType, bstrAddr, iPort, bDone); }
        public virtual void SetProxyServer(int iIndex, string bstrProxyServer, int iProxyPort) { this.Ocx("SetProxyServer", AxHost.ActiveXInvokeKind.MethodInvoke).SetProxyServer(iIndex, bstrProxyServer, iProxyPort); }
        public virtual void SetAccount(int iIndex, string bstrSipUri, string bstrAuthenticationID, string bstrPassword) { this.Ocx("SetAccount", AxHost.ActiveXInvokeKind.MethodInvoke).SetAccount(iIndex, bstrSipUri, bstrAuthenticationID, bstrPassword); }
        public virtual void SetDisplayName(int iIndex, string bstrDisplayName) { this.Ocx("SetDisplayName", AxHost.ActiveXInvokeKind.MethodInvoke).SetDisplayName(iIndex, bstrDisplayName); }
        public virtual void SetDomain(int iIndex, string bstrDomain) { this.Ocx("SetDomain", AxHost.ActiveXInvokeKind.MethodInvoke).SetDomain(iIndex, bstrDomain); }
        public virtual void Register() { this.Ocx("Register", AxHost.ActiveXInvokeKind.MethodInvoke).Register(); }
        public virtual void Logout() { this.Ocx("Logout", AxHost.ActiveXInvokeKind.MethodInvoke).Logout(); }
        public virtual void SetOutboundProxy(string bstrProxyServer, int iProxyPort) { this.Ocx("SetOutboundProxy", AxHost.ActiveXInvokeKind.MethodInvoke).SetOutboundProxy(bstrProxyServer, iProxyPort); }
        /// <summary>
        /// bConf is optional, and C# compiles its default of false into each call site. A changed
        /// default therefore reaches only callers that are rebuilt.
        /// </summary>
        public virtual void Call(string bstrCallURI, bool bAnonoumous, bool bPhone, bool bConf = false) { this.Ocx("Call", AxHost.ActiveXInvokeKind.MethodInvoke).Call(bstrCallURI, bAnonoumous, bPhone, bConf); }
        public virtual void EndCall(bool bAllCall) { this.Ocx("EndCall", AxHost.ActiveXInvokeKind.MethodInvoke).EndCall(bAllCall); }
        /// <summary>
        /// bConf defaults to false here as well, and the same call-site rule applies to it.
        /// </summary>
        public virtual void RespondCall(int iLine, bool bAccept, bool bConf = false) { this.Ocx("RespondCall", AxHost.ActiveXInvokeKind.MethodInvoke).RespondCall(iLine, bAccept, bConf); }
        public virtual void SendDTMF(string bstrKey) { this.Ocx("SendDTMF", AxHost.ActiveXInvokeKind.MethodInvoke).SendDTMF(bstrKey); }
        public virtual string GetLineStatus() { return this.Ocx("GetLineStatus", AxHost.ActiveXInvokeKind.MethodInvoke).GetLineStatus(); }
        public virtual string GetCallURI() { return this.Ocx("GetCallURI", AxHost.ActiveXInvokeKind.MethodInvoke).GetCallURI(); }
        public virtual int GrabLine(int iLineToGrab) { return this.Ocx("GrabLine", AxHost.ActiveXInvokeKind.MethodInvoke).GrabLine(iLineToGrab); }
        public virtual void ReleaseLine() { this.Ocx("ReleaseLine", AxHost.ActiveXInvokeKind.MethodInvoke).ReleaseLine(); }
        /// <summary>
        /// The window handle travels as a 32-bit int, so callers narrow it themselves and this
        /// wrapper passes the value without checking it.
        /// </summary>
        public virtual void AttachVideoWindow(int iLine, int hWnd) { this.Ocx("AttachVideoWindow", AxHost.ActiveXInvokeKind.MethodInvoke).AttachVideoWindow(iLine, hWnd); }
        public virtual bool IsVideoCall() { return this.Ocx("IsVideoCall", AxHost.ActiveXInvokeKind.MethodInvoke).IsVideoCall(); }
        public virtual bool IsAudioCall() { return this.Ocx("IsAudioCall", AxHost.ActiveXInvokeKind.MethodInvoke).IsAudioCall(); }
        public virtual void RespondReinvite(int iLine) { this.Ocx("RespondReinvite", AxHost.ActiveXInvokeKind.MethodInvoke).RespondReinvite(iLine); }
        public virtual void TransferCall(string bstrTransferURI) { this.Ocx("TransferCall", AxHost.ActiveXInvokeKind.MethodInvoke).TransferCall(bstrTransferURI); }
        public virtual bool IsIncomingCall() { return this.Ocx("IsIncomingCall", AxHost.ActiveXInvokeKind.MethodInvoke).IsIncomingCall(); }
        /// <summary>
        /// bSupportSymmetricRTP defaults to true, unlike the false defaults on Call and
        /// RespondCall. That default is fixed into callers when they are compiled.
        /// </summary>
        public virtual void SetGatewayPreferences(bool bLocalMCLine, bool bEnableICE, bool bEnableNoSDPINVITE, bool bSupportSymmetricRTP = true) { this.Ocx("SetGatewayPreferences", AxHost.ActiveXInvokeKind.MethodInvoke).SetGatewayPreferences(bLocalMCLine, bEnableICE, bEnableNoSDPINVITE, bSupportSymmetricRTP); }
        public virtual void AttachVideoWindowEx(int iLine, int iIndex, int hWnd) { this.Ocx("AttachVideoWindowEx", AxHost.ActiveXInvokeKind.MethodInvoke).AttachVideoWindowEx(iLine, iIndex, hWnd); }
        /// <summary>
        /// Arrays come back exactly as the control returns them, with elements typed as object, so
        /// callers cast each element to the type they expect.
        /// </summary>
        public virtual object[] ConferenceMemberList(bool bVideoOnly) { return this.Ocx("ConferenceMemberList", AxHost.ActiveXInvokeKind.MethodInvoke).ConferenceMemberList(bVideoOnly); }
        public virtual int GetVideoWindowCount(int iLine) { return this.Ocx("GetVideoWindowCount", AxHost.ActiveXInvokeKind.MethodInvoke).GetVideoWindowCount(iLine); }
        public virtual void SetStunUsernamePasswordRealm(string bstrUsername, string bstrPassword, string bstrRealm) { this.Ocx("SetStunUsernamePasswordRealm", AxHost.ActiveXInvokeKind.MethodInvoke).SetStunUsernamePasswordRealm(bstrUsername, bstrPassword, bstrRealm); }
        public virtual object[] GetVideoCaptureDeviceName() { return this.Ocx("GetVideoCaptureDeviceName", AxHost.ActiveXInvokeKind.MethodInvoke).GetVideoCaptureDeviceName(); }
        public virtual object[] GetVideoCaptureInputName() { return this.Ocx("GetVideoCaptureInputName", AxHost.ActiveXInvokeKind.MethodInvoke).GetVideoCaptureInputName(); }
        public virtual object[] GetAudioCaptureDeviceName() { return this.Ocx("GetAudioCaptureDeviceName", AxHost.ActiveXInvokeKind.MethodInvoke).GetAudioCaptureDeviceName(); }
        public virtual object[] GetAudioPlaybackDeviceName() { return this.Ocx("GetAudioPlaybackDeviceName", AxHost.ActiveXInvokeKind.MethodInvoke).GetAudioPlaybackDeviceName(); }
        public virtual bool HasCamera() { return this.Ocx("HasCamera", AxHost.ActiveXInvokeKind.MethodInvoke).HasCamera(); }
        public virtual bool HasMicrophone() { return this.Ocx("HasMicrophone", AxHost.ActiveXInvokeKind.MethodInvoke).HasMicrophone(); }
        /// <summary>
        /// The four Get...Stat readers pair with the Reset...Stat methods below them. The wrapper
        /// keeps no statistics of its own between these calls.
        /// </summary>
        public virtual object[] GetVideoSenderStat() { return this.Ocx("GetVideoSenderStat", AxHost.ActiveXInvokeKind.MethodInvoke).GetVideoSenderStat(); }
        public virtual object[] GetAudioSenderStat() { return this.Ocx("GetAudioSenderStat", AxHost.ActiveXInvokeKind.MethodInvoke).GetAudioSenderStat(); }
        public virtual object[] GetVideoReceiverStat() { return this.Ocx("GetVideoReceiverStat", AxHost.ActiveXInvokeKind.MethodInvoke).GetVideoReceiverStat(); }
        public virtual object[] GetAudioReceiverStat() { return this.Ocx("GetAudioReceiverStat", AxHost.ActiveXInvokeKind.MethodInvoke).GetAudioReceiverStat(); }
        public virtual void ResetVideoSenderStat() { this.Ocx("ResetVideoSenderStat", AxHost.ActiveXInvokeKind.MethodInvoke).ResetVideoSenderStat(); }
        public virtual void ResetAudioSenderStat() { this.Ocx("ResetAudioSenderStat", AxHost.ActiveXInvokeKind.MethodInvoke).ResetAudioSenderStat(); }
        public virtual void ResetVideoReceiverStat() { this.Ocx("ResetVideoReceiverStat", AxHost.ActiveXInvokeKind.MethodInvoke).ResetVideoReceiverStat(); }
        public virtual void ResetAudioReceiverStat() { this.Ocx("ResetAudioReceiverStat", AxHost.ActiveXInvokeKind.MethodInvoke).ResetAudioReceiverStat(); }
        public virtual void TakeSnapshot(string bstrFileName) { this.Ocx("TakeSnapshot", AxHost.ActiveXInvokeKind.MethodInvoke).TakeSnapshot(bstrFileName); }
        public virtual void SetVideoSource() { this.Ocx("SetVideoSource", AxHost.ActiveXInvokeKind.MethodInvoke).SetVideoSource(); }
        public virtual void TakeIncomingVideoSnapshot(string bstrFileName, int index) { this.Ocx("TakeIncomingVideoSnapshot", AxHost.ActiveXInvokeKind.MethodInvoke).TakeIncomingVideoSnapshot(bstrFileName, index); }
        public virtual string GetStunServerAddr(int iIndex) { return this.Ocx("GetStunServerAddr", AxHost.ActiveXInvokeKind.MethodInvoke).GetStunServerAddr(iIndex); }
        public virtual string GetHttpProxyAddr() { return this.Ocx("GetHttpProxyAddr", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyAddr(); }
        public virtual int GetHttpProxyPort() { return this.Ocx("GetHttpProxyPort", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyPort(); }
        public virtual void SetHttpProxyAuthentication(string bstrUsername, string bstrPassword, string bstrDomain) { this.Ocx("SetHttpProxyAuthentication", AxHost.ActiveXInvokeKind.MethodInvoke).SetHttpProxyAuthentication(bstrUsername, bstrPassword, bstrDomain); }
        public virtual string GetHttpProxyUserName() { return this.Ocx("GetHttpProxyUserName", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyUserName(); }
        public virtual string GetHttpProxyPassword() { return this.Ocx("GetHttpProxyPassword", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyPassword(); }
        public virtual string GetHttpProxyDomain() { return this.Ocx("GetHttpProxyDomain", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyDomain(); }
        /// <summary>
        /// Properties forward in the same way as the methods. The getter passes PropertyGet and the
        /// setter passes PropertySet, so an exception identifies which accessor failed. Nothing is
        /// cached, so every read goes to the control.
        /// </summary>
        public virtual int MaximumLine { get { return this.Ocx("MaximumLine", AxHost.ActiveXInvokeKind.PropertyGet).MaximumLine; } set { this.Ocx("MaximumLine", AxHost.ActiveXInvokeKind.PropertySet).MaximumLine = value; } }
        public virtual int SelectedLine { get { return this.Ocx("SelectedLine", AxHost.ActiveXInvokeKind.PropertyGet).SelectedLine; } set { this.Ocx("SelectedLine", AxHost.ActiveXInvokeKind.PropertySet).SelectedLine = value; } }
        public virtual int SelectedSipAccount { get { return this.Ocx("SelectedSipAccount", AxHost.ActiveXInvokeKind.PropertyGet).SelectedSipAccount; } set { this.Ocx("SelectedSipAccount", AxHost.ActiveXInvokeKind.PropertySet).SelectedSipAccount = value; } }
        public virtual int QualityProfile { get { return this.Ocx("QualityProfile", AxHost.ActiveXInvokeKind.PropertyGet).QualityProfile; } set { this.Ocx("QualityProfile", AxHost.ActiveXInvokeKind.PropertySet).QualityProfile = value; } }
        public virtual int DTMFMode { get { return this.Ocx("DTMFMode", AxHost.ActiveXInvokeKind.PropertyGet).DTMFMode; } set { this.Ocx("DTMFMode", AxHost.ActiveXInvokeKind.PropertySet).DTMFMode = value; } }
        public virtual int RegistrationExpire { get { return this.Ocx("RegistrationExpire", AxHost.ActiveXInvokeKind.PropertyGet).RegistrationExpire; } set { this.Ocx("RegistrationExpire", AxHost.ActiveXInvokeKind.PropertySet).RegistrationExpire = value; } }
        public virtual int RegistrationPeriod { get { return this.Ocx("RegistrationPeriod", AxHost.ActiveXInvokeKind.PropertyGet).RegistrationPeriod; } set { this.Ocx("RegistrationPeriod", AxHost.ActiveXInvokeKind.PropertySet).RegistrationPeriod = value; } }
        public virtual int KeepAlivePeriod { get { return this.Ocx("KeepAlivePeriod", AxHost.ActiveXInvokeKind.PropertyGet).KeepAlivePeriod; } set { this.Ocx("KeepAlivePeriod", AxHost.ActiveXInvokeKind.PropertySet).KeepAlivePeriod = value; } }
        public virtual int WaveVolume { get { return this.Ocx("WaveVolume", AxHost.ActiveXInvokeKind.PropertyGet).WaveVolume; } set { this.Ocx("WaveVolume", AxHost.ActiveXInvokeKind.PropertySet).WaveVolume = value; } }
        public virtual int MicrophoneVolume { get { return this.Ocx("MicrophoneVolume", AxHost.ActiveXInvokeKind.PropertyGet).MicrophoneVolume; } set { this.Ocx("MicrophoneVolume", AxHost.ActiveXInvokeKind.PropertySet).MicrophoneVolume = value; } }
        public virtual int AudioCaptureDevice { get { return this.Ocx("AudioCaptureDevice", AxHost.ActiveXInvokeKind.PropertyGet).AudioCaptureDevice; } set { this.Ocx("AudioCaptureDevice", AxHost.ActiveXInvokeKind.PropertySet).AudioCaptureDevice = value; } }
        public virtual int AudioPlaybackDevice { get { return this.Ocx("AudioPlaybackDevice", AxHost.ActiveXInvokeKind.PropertyGet).AudioPlaybackDevice; } set { this.Ocx("AudioPlaybackDevice", AxHost.ActiveXInvokeKind.PropertySet).AudioPlaybackDevice = value; } }
        public virtual int VideoCaptureDevice { get { return this.Ocx("VideoCaptureDevice", AxHost.ActiveXInvokeKind.PropertyGet).VideoCaptureDevice; } set { this.Ocx("VideoCaptureDevice", AxHost.ActiveXInvokeKind.PropertySet).VideoCaptureDevice = value; } }
        public virtual int ImageSize { get { return this.Ocx("ImageSize", AxHost.ActiveXInvokeKind.PropertyGet).ImageSize; } set { this.Ocx("ImageSize", AxHost.ActiveXInvokeKind.PropertySet).ImageSize = value; } }
        public virtual int Framerate { get { return this.Ocx("Framerate", AxHost.ActiveXInvokeKind.PropertyGet).Framerate; } set { this.Ocx("Framerate", AxHost.ActiveXInvokeKind.PropertySet).Framerate = value; } }
        public virtual int LineVolume { get { return this.Ocx("LineVolume", AxHost.ActiveXInvokeKind.PropertyGet).LineVolume; } set { this.Ocx("LineVolume", AxHost.ActiveXInvokeKind.PropertySet).LineVolume = value; } }
        public virtual int VideoCaptureInput { get { return this.Ocx("VideoCaptureInput", AxHost.ActiveXInvokeKind.PropertyGet).VideoCaptureInput; } set { this.Ocx("VideoCaptureInput", AxHost.ActiveXInvokeKind.PropertySet).VideoCaptureInput = value; } }
        public virtual string AudioCodecs { get { return this.Ocx("AudioCodecs", AxHost.ActiveXInvokeKind.PropertyGet).AudioCodecs; } set { this.Ocx("AudioCodecs", AxHost.ActiveXInvokeKind.PropertySet).AudioCodecs = value; } }
        public virtual string VideoCodecs { get { return this.Ocx("VideoCodecs", AxHost.ActiveXInvokeKind.PropertyGet).VideoCodecs; } set { this.Ocx("VideoCodecs", AxHost.ActiveXInvokeKind.PropertySet).VideoCodecs = value; } }
        public virtual string TransportMode { get { return this.Ocx("TransportMode", AxHost.ActiveXInvokeKind.PropertyGet).TransportMode; } set { this.Ocx("TransportMode", AxHost.ActiveXInvokeKind.PropertySet).TransportMode = value; } }
        public virtual string KeepAliveMethod { get { return this.Ocx("KeepAliveMethod", AxHost.ActiveXInvokeKind.PropertyGet).KeepAliveMethod; } set { this.Ocx("KeepAliveMethod", AxHost.ActiveXInvokeKind.PropertySet).KeepAliveMethod = value; } }
        public virtual bool EnableIceSupport { get { return this.Ocx("EnableIceSupport", AxHost.ActiveXInvokeKind.PropertyGet).EnableIceSupport; } set { this.Ocx("EnableIceSupport", AxHost.ActiveXInvokeKind.PropertySet).EnableIceSupport = value; } }
        public virtual bool EnableKeepAliveFailover { get { return this.Ocx("EnableKeepAliveFailover", AxHost.ActiveXInvokeKind.PropertyGet).EnableKeepAliveFailover; } set { this.Ocx("EnableKeepAliveFailover", AxHost.ActiveXInvokeKind.PropertySet).EnableKeepAliveFailover = value; } }
        public virtual bool NoSdpInvite { get { return this.Ocx("NoSdpInvite", AxHost.ActiveXInvokeKind.PropertyGet).NoSdpInvite; } set { this.Ocx("NoSdpInvite", AxHost.ActiveXInvokeKind.PropertySet).NoSdpInvite = value; } }
        public virtual bool ConferenceLine { get { return this.Ocx("ConferenceLine", AxHost.ActiveXInvokeKind.PropertyGet).ConferenceLine; } set { this.Ocx("ConferenceLine", AxHost.ActiveXInvokeKind.PropertySet).ConferenceLine = value; } }
        public virtual bool HoldLine { get { return this.Ocx("HoldLine", AxHost.ActiveXInvokeKind.PropertyGet).HoldLine; } set { this.Ocx("HoldLine", AxHost.ActiveXInvokeKind.PropertySet).HoldLine = value; } }
        public virtual bool HoldConference { get { return this.Ocx("HoldConference", AxHost.ActiveXInvokeKind.PropertyGet).HoldConference; } set { this.Ocx("HoldConference", AxHost.ActiveXInvokeKind.PropertySet).HoldConference = value; } }
        public virtual bool EnablePreview { get { return this.Ocx("EnablePreview", AxHost.ActiveXInvokeKind.PropertyGet).EnablePreview; } set { this.Ocx("EnablePreview", AxHost.ActiveXInvokeKind.PropertySet).EnablePreview = value; } }
        public virtual bool MuteSender { get { return this.Ocx("MuteSender", AxHost.ActiveXInvokeKind.PropertyGet).MuteSender; } set { this.Ocx("MuteSender", AxHost.ActiveXInvokeKind.PropertySet).MuteSender = value; } }
        public virtual bool EnableStunSupport { get { return this.Ocx("EnableStunSupport", AxHost.ActiveXInvokeKind.PropertyGet).EnableStunSupport; } set { this.Ocx("EnableStunSupport", AxHost.ActiveXInvokeKind.PropertySet).EnableStunSupport = value; } }
        public virtual bool EnableRelaySupport { get { return this.Ocx("EnableRelaySupport", AxHost.ActiveXInvokeKind.PropertyGet).EnableRelaySupport; } set { this.Ocx("EnableRelaySupport", AxHost.ActiveXInvokeKind.PropertySet).EnableRelaySupport = value; } }
        public virtual bool EnableAGC { get { return this.Ocx("EnableAGC", AxHost.ActiveXInvokeKind.PropertyGet).EnableAGC; } set { this.Ocx("EnableAGC", AxHost.ActiveXInvokeKind.PropertySet).EnableAGC = value; } }
        public virtual bool EnableDenoise { get { return this.Ocx("EnableDenoise", AxHost.ActiveXInvokeKind.PropertyGet).EnableDenoise; } set { this.Ocx("EnableDenoise", AxHost.ActiveXInvokeKind.PropertySet).EnableDenoise = value; } }
        public virtual bool EnableEchoCancellation { get { return this.Ocx("EnableEchoCancellation", AxHost.ActiveXInvokeKind.PropertyGet).EnableEchoCancellation; } set { this.Ocx("EnableEchoCancellation", AxHost.ActiveXInvokeKind.PropertySet).EnableEchoCancellation = value; } }
        public virtual bool EnableSrtp { get { return this.Ocx("EnableSrtp", AxHost.ActiveXInvokeKind.PropertyGet).EnableSrtp; } set { this.Ocx("EnableSrtp", AxHost.ActiveXInvokeKind.PropertySet).EnableSrtp = value; } }
        public virtual bool MuteReceiver { get { return this.Ocx("MuteReceiver", AxHost.ActiveXInvokeKind.PropertyGet).MuteReceiver; } set { this.Ocx("MuteReceiver", AxHost.ActiveXInvokeKind.PropertySet).MuteReceiver = value; } }
        public virtual bool PauseReceiver { get { return this.Ocx("PauseReceiver", AxHost.ActiveXInvokeKind.PropertyGet).PauseReceiver; } set { this.Ocx("PauseReceiver", AxHost.ActiveXInvokeKind.PropertySet).PauseReceiver = value; } }
        public virtual bool PauseSender { get { return this.Ocx("PauseSender", AxHost.ActiveXInvokeKind.PropertyGet).PauseSender; } set { this.Ocx("PauseSender", AxHost.ActiveXInvokeKind.PropertySet).PauseSender = value; } }
        public virtual bool PlayCapturedAudio { get { return this.Ocx("PlayCapturedAudio", AxHost.ActiveXInvokeKind.PropertyGet).PlayCapturedAudio; } set { this.Ocx("PlayCapturedAudio", AxHost.ActiveXInvokeKind.PropertySet).PlayCapturedAudio = value; } }
        /// <summary>
        /// These last three members have getters only, so code that tries to assign them does not
        /// compile.
        /// </summary>
        public virtual bool DialupDetected { get { return this.Ocx("DialupDetected", AxHost.ActiveXInvokeKind.PropertyGet).DialupDetected; } }
        public virtual bool IsLineIdle { get { return this.Ocx("IsLineIdle", AxHost.ActiveXInvokeKind.PropertyGet).IsLineIdle; } }
        public virtual bool LineStatusChanging { get { return this.Ocx("LineStatusChanging", AxHost.ActiveXInvokeKind.PropertyGet).LineStatusChanging; } }

        /// <summary>
        /// The event delegates live in this wrapper and not in the control, so handlers can be
        /// added before the control exists. They fire only after CreateSink has connected the
        /// multicaster to the event source.
        /// </summary>
        public event _ISipCommEvents_OnRegisterResponseEventHandler OnRegisterResponse;
        public event _ISipCommEvents_OnCallResponseEventHandler OnCallResponse;
        public event _ISipCommEvents_OnCallRequestEventHandler OnCallRequest;
        public event _ISipCommEvents_OnEndCallEventHandler OnEndCall;
        public event _ISipCommEvents_OnSipMessageEventHandler OnSipMessage;
        public event _ISipCommEvents_OnReinviteRequestEventHandler OnReinviteRequest;
        public event _ISipCommEvents_OnReinviteResponseEventHandler OnReinviteResponse;
        public event _ISipCommEvents_OnVideoSizeChangeEventHandler OnVideoSizeChange;
        public event _ISipCommEvents_OnConnectionLostEventHandler OnConnectionLost;
        public event _ISipCommEvents_OnLogoutCompleteEventHandler OnLogoutComplete;
        public event _ISipCommEvents_OnMessageWaitingIndicationEventHandler OnMessageWaitingIndication;
        public event _ISipCommEvents_OnOptionResponseEventHandler OnOptionResponse;
        public event _ISipCommEvents_OnConferenceMemberListUpdateEventHandler OnConferenceMemberListUpdate;
        public event _ISipCommEvents_OnReferEventHandler OnRefer;
        public event _ISipCommEvents_OnSubscribeResponseEventHandler OnSubscribeResponse;
        public event _ISipCommEvents_OnFirewallStatusChangeEventHandler OnFirewallStatusChange;
        public event _ISipCommEvents_OnMoveToConferenceEventHandler OnMoveToConference;
        public event _ISipCommEvents_OnTextMessageEventHandler OnTextMessage;
        public event _ISipCommEvents_OnDataRequestEventHandler OnDataRequest;
        public event _ISipCommEvents_OnDataUpdateEventHandler OnDataUpdate;
        public event _ISipCommEvents_OnBandwidthWarningEventHandler OnBandwidthWarning;
        public event _ISipCommEvents_OnSRTPDisabledEventHandler OnSRTPDisabled;
        public event _ISipCommEvents_OnWinMobileErrorEventHandler OnWinMobileError;

        /// <summary>
        /// This is the single gate in front of ocx for every wrapper member. For example, calling
        /// Register before anything is attached throws InvalidActiveXStateException built from
        /// "Register" and MethodInvoke. Once ocx is set, every call receives that same reference.
        /// </summary>
        private SIPCOMMLib.ISipComm Ocx(string name, AxHost.ActiveXInvokeKind kind)
        {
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
            // On the COM path the base creates the hosted control, and AxHost runs
            // AttachInterfaces and CreateSink as part of that. Skipping the base leaves no handle,
            // which is why the constructor does that work itself when COM is absent.
            if (ComStandIn.ComAvailable)
            {
                base.CreateHandle();
            }
        }

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxSipCommEventMulticaster(this);
                if (Marshal.IsComObject(this.ocx))
                {
                    this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(SIPCOMMLib._ISipCommEvents));
                }
                else
                {
                    this.unadvise = ComStandIn.Advise(this.ocx, this.eventMulticaster, typeof(SIPCOMMLib._ISipCommEvents));
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            // The branch is chosen by unadvise, matching the path CreateSink took. Clearing
            // unadvise after the call means a later DetachSink does not call it a second time. If
            // CreateSink had failed on the COM path, cookie is null here, and the resulting
            // NullReferenceException is absorbed by the catch.
            try
            {
                if (this.unadvise != null)
                {
                    this.unadvise();
                    this.unadvise = null;
                }
                else
                {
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
                this.ocx = ((SIPCOMMLib.ISipComm)(this.GetOcx() ?? ComStandIn.Create(this.GetType())));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// These internal methods are the only way the events are raised, and each passes sender
        /// and e on as received. The null check covers events with no subscribers, where invoking
        /// the delegate would throw NullReferenceException.
        /// </summary>
        internal void RaiseOnOnRegisterResponse(object sender, _ISipCommEvents_OnRegisterResponseEvent e) { if (this.OnRegisterResponse != null) this.OnRegisterResponse(sender, e); }
        internal void RaiseOnOnCallResponse(object sender, _ISipCommEvents_OnCallResponseEvent e) { if (this.OnCallResponse != null) this.OnCallResponse(sender, e); }
        internal void RaiseOnOnCallRequest(object sender, _ISipCommEvents_OnCallRequestEvent e) { if (this.OnCallRequest != null) this.OnCallRequest(sender, e); }
        internal void RaiseOnOnEndCall(object sender, _ISipCommEvents_OnEndCallEvent e) { if (this.OnEndCall != null) this.OnEndCall(sender, e); }
        internal void RaiseOnOnSipMessage(object sender, _ISipCommEvents_OnSipMessageEvent e) { if (this.OnSipMessage != null) this.OnSipMessage(sender, e); }
        internal void RaiseOnOnReinviteRequest(object sender, _ISipCommEvents_OnReinviteRequestEvent e) { if (this.OnReinviteRequest != null) this.OnReinviteRequest(sender, e); }
        internal void RaiseOnOnReinviteResponse(object sender, _ISipCommEvents_OnReinviteResponseEvent e) { if (this.OnReinviteResponse != null) this.OnReinviteResponse(sender, e); }
        internal void RaiseOnOnVideoSizeChange(object sender, _ISipCommEvents_OnVideoSizeChangeEvent e) { if (this.OnVideoSizeChange != null) this.OnVideoSizeChange(sender, e); }
        internal void RaiseOnOnConnectionLost(object sender, _ISipCommEvents_OnConnectionLostEvent e) { if (this.OnConnectionLost != null) this.OnConnectionLost(sender, e); }
        internal void RaiseOnOnLogoutComplete(object sender, _ISipCommEvents_OnLogoutCompleteEvent e) { if (this.OnLogoutComplete != null) this.OnLogoutComplete(sender, e); }
        internal void RaiseOnOnMessageWaitingIndication(object sender, _ISipCommEvents_OnMessageWaitingIndicationEvent e) { if (this.OnMessageWaitingIndication != null) this.OnMessageWaitingIndication(sender, e); }
        internal void RaiseOnOnOptionResponse(object sender, _ISipCommEvents_OnOptionResponseEvent e) { if (this.OnOptionResponse != null) this.OnOptionResponse(sender, e); }
        internal void RaiseOnOnConferenceMemberListUpdate(object sender, _ISipCommEvents_OnConferenceMemberListUpdateEvent e) { if (this.OnConferenceMemberListUpdate != null) this.OnConferenceMemberListUpdate(sender, e); }
        internal void RaiseOnOnRefer(object sender, _ISipCommEvents_OnReferEvent e) { if (this.OnRefer != null) this.OnRefer(sender, e); }
        internal void RaiseOnOnSubscribeResponse(object sender, _ISipCommEvents_OnSubscribeResponseEvent e) { if (this.OnSubscribeResponse != null) this.OnSubscribeResponse(sender, e); }
        internal void RaiseOnOnFirewallStatusChange(object sender, _ISipCommEvents_OnFirewallStatusChangeEvent e) { if (this.OnFirewallStatusChange != null) this.OnFirewallStatusChange(sender, e); }
        internal void RaiseOnOnMoveToConference(object sender, _ISipCommEvents_OnMoveToConferenceEvent e) { if (this.OnMoveToConference != null) this.OnMoveToConference(sender, e); }
        internal void RaiseOnOnTextMessage(object sender, _ISipCommEvents_OnTextMessageEvent e) { if (this.OnTextMessage != null) this.OnTextMessage(sender, e); }
        internal void RaiseOnOnDataRequest(object sender, _ISipCommEvents_OnDataRequestEvent e) { if (this.OnDataRequest != null) this.OnDataRequest(sender, e); }
        internal void RaiseOnOnDataUpdate(object sender, _ISipCommEvents_OnDataUpdateEvent e) { if (this.OnDataUpdate != null) this.OnDataUpdate(sender, e); }
        internal void RaiseOnOnBandwidthWarning(object sender, _ISipCommEvents_OnBandwidthWarningEvent e) { if (this.OnBandwidthWarning != null) this.OnBandwidthWarning(sender, e); }
        internal void RaiseOnOnSRTPDisabled(object sender, _ISipCommEvents_OnSRTPDisabledEvent e) { if (this.OnSRTPDisabled != null) this.OnSRTPDisabled(sender, e); }
        internal void RaiseOnOnWinMobileError(object sender, _ISipCommEvents_OnWinMobileErrorEvent e) { if (this.OnWinMobileError != null) this.OnWinMobileError(sender, e); }
    }
}
