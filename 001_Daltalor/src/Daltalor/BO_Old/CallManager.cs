/*
 * Routes calls and registration for two SIP accounts through one shared control, and keeps its own
 * record of which lines are busy and a history of calls. For an outgoing call, the dialed text
 * picks the account: a string that parses as a whole number goes to the PSTN host, and anything
 * else goes to the Daltalor host. Callbacks from the control go to private handlers, which update
 * the history and then raise this class's events, with the data packed into an object array passed
 * as the sender. The control keeps one selected line and one selected account, so methods set
 * these before each line-specific call. Init must run before any handler that indexes Lines, and
 * the registration flags set by the register callback gate every dial in Call.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Daltalor.BO;
using Microsoft.Win32;


namespace Daltalor.BO_Old
{
    /// <summary>
    /// Wraps the shared SIP control in Daltalor.BO.Communication.Sip for both accounts (PSTN and
    /// Daltalor). It keeps a per-line busy table and a call history, and turns the control's
    /// callbacks into the events below. Most control properties and methods act on whatever
    /// SelectedLine and SelectedSipAccount currently hold, so many methods here set those first.
    /// </summary>
    public class CallManager
    {
        #region Constants
        /// <summary>
        /// Codec list assigned to AudioCodecs before every outgoing call that reaches the control
        /// and whenever an incoming call is accepted, so a change here affects both directions.
        /// </summary>
        const string audioCodecs = "SIREN24 G729 PCMU";
        /// <summary>
        /// Video codec set on a line only for Daltalor calls that ask for video when a camera is
        /// present, and for accepted incoming video calls; an empty string is set otherwise.
        /// SetVideoCodec writes the same text as a literal, so the two must be kept in step.
        /// </summary>
        const string videoCodecs = "Eyestream"; 
        #endregion
        #region Fields
        /// <summary>
        /// Per-call records shared by Call, RespondCall, EndCall and the control callbacks. Entries
        /// are found by line with GetIndexOfCall, which gives -1 when there is none. A record is
        /// closed by stamping EndTime and setting its Line to -1.
        /// </summary>
        public CallHistoryCollection HistoryCollection = new CallHistoryCollection();
        /// <summary>
        /// Busy table indexed by line number and sized in Init from MaximumLine. A slot holds -1
        /// while free and 0 once the control has sent a call response for that line. EndCall with
        /// bAllCall set closes history only for slots above -1. Handlers that index this table
        /// throw until Init has run.
        /// </summary>
        public int[] Lines;

        private bool alreadySet = false; // assure the setting of the VideoSupport is made only one time during login process
        /// <summary>
        /// Holds the last value sent to XmppSetVideoSupport, which is false whenever DontSeeVideo
        /// is set, even if a camera exists.
        /// </summary>
        private bool prevHasWebCam = false; // assure the setting of the VideoSupport is made only one time during login process
        #endregion
        #region Properties

        /// <summary>
        /// Each property in this region reads and writes straight through to the shared control
        /// with no local copy. A read therefore returns the control's current value, including
        /// changes made through Communication.Sip directly.
        /// </summary>
        public int AudioCaptureDevice
        {
            get { return Daltalor.BO.Communication.Sip.AudioCaptureDevice; }
            set { Daltalor.BO.Communication.Sip.AudioCaptureDevice = value; }
        }

        public string AudioCodecs
        {
            get { return Daltalor.BO.Communication.Sip.AudioCodecs; }
            set { Daltalor.BO.Communication.Sip.AudioCodecs = value; }
        }

        public int AudioPlaybackDevice
        {
            get { return Daltalor.BO.Communication.Sip.AudioPlaybackDevice; }
            set { Daltalor.BO.Communication.Sip.AudioPlaybackDevice = value; }
        }

        public bool ConferenceLine
        {
            get { return Daltalor.BO.Communication.Sip.ConferenceLine; }
            set { Daltalor.BO.Communication.Sip.ConferenceLine = value; }
        }

        public bool DialupDetected
        {
            get { return Daltalor.BO.Communication.Sip.DialupDetected; }
        }

        public int DTMFMode
        {
            get { return Daltalor.BO.Communication.Sip.DTMFMode; }
            set { Daltalor.BO.Communication.Sip.DTMFMode = value; }
        }

        public bool EnableAGC
        {
            get { return Daltalor.BO.Communication.Sip.EnableAGC; }
            set { Daltalor.BO.Communication.Sip.EnableAGC = value; }
        }

        public bool EnableDenoise
        {
            get { return Daltalor.BO.Communication.Sip.EnableDenoise; }
            set { Daltalor.BO.Communication.Sip.EnableDenoise = value; }
        }

        public bool EnableEchoCancellation
        {
            get { return Daltalor.BO.Communication.Sip.EnableEchoCancellation; }
            set { Daltalor.BO.Communication.Sip.EnableEchoCancellation = value; }
        }
        public bool EnableIceSupport
        {
            get { return Daltalor.BO.Communication.Sip.EnableIceSupport; }
            set { Daltalor.BO.Communication.Sip.EnableIceSupport = value; }
        }

        public bool EnableKeepAliveFailover
        {
            get { return Daltalor.BO.Communication.Sip.EnableKeepAliveFailover; }
            set { Daltalor.BO.Communication.Sip.EnableKeepAliveFailover = value; }
        }

        public bool EnablePreview
        {
            get { return Daltalor.BO.Communication.Sip.EnablePreview; }
            set { Daltalor.BO.Communication.Sip.EnablePreview = value; }
        }

        public bool EnableSrtp
        {
            get { return Daltalor.BO.Communication.Sip.EnableSrtp; }
            set { Daltalor.BO.Communication.Sip.EnableSrtp = value; }
        }

        public bool EnableStunSupport
        {
            get { return Daltalor.BO.Communication.Sip.EnableStunSupport; }
            set { Daltalor.BO.Communication.Sip.EnableStunSupport = value; }
        }

        public int Framerate
        {
            get { return Daltalor.BO.Communication.Sip.Framerate; }
            set { Daltalor.BO.Communication.Sip.Framerate = value; }
        }

        /// <summary>
        /// Applies to the line currently selected in the control, so select the line before
        /// toggling hold.
        /// </summary>
        public bool HoldLine
        {
            get { return Daltalor.BO.Communication.Sip.HoldLine; }
            set { Daltalor.BO.Communication.Sip.HoldLine = value; }
        }

        public int ImageSize
        {
            get { return Daltalor.BO.Communication.Sip.ImageSize; }
            set { Daltalor.BO.Communication.Sip.ImageSize = value; }
        }

        /// <summary>
        /// Answers for the control's selected line, which is why Call and EndCall set SelectedLine
        /// just before reading it.
        /// </summary>
        public bool IsLineIdle
        {
            get { return Daltalor.BO.Communication.Sip.IsLineIdle; }
        }

        public int KeepAlivePeriod
        {
            get { return Daltalor.BO.Communication.Sip.KeepAlivePeriod; }
            set { Daltalor.BO.Communication.Sip.KeepAlivePeriod = value; }
        }

        public string KeepAliveMethod
        {
            get { return Daltalor.BO.Communication.Sip.KeepAliveMethod; }
            set { Daltalor.BO.Communication.Sip.KeepAliveMethod = value; }
        }

        public bool LineStatusChanging
        {
            get { return Daltalor.BO.Communication.Sip.LineStatusChanging; }
        }

        public int LineVolume
        {
            get { return Daltalor.BO.Communication.Sip.LineVolume; }
            set { Daltalor.BO.Communication.Sip.LineVolume = value; }
        }

        /// <summary>
        /// Init reads this once to size Lines. Changing it afterwards does not resize that table,
        /// so a line number at or above the old size makes the callbacks that index Lines throw.
        /// </summary>
        public int MaximumLine
        {
            get { return Daltalor.BO.Communication.Sip.MaximumLine; }
            set { Daltalor.BO.Communication.Sip.MaximumLine = value; }
        }

        public string MediaTransportMode
        {
            get { return "";}
            set { }
        }

        public int MicrophoneVolume
        {
            get { return Daltalor.BO.Communication.Sip.MicrophoneVolume; }
            set { Daltalor.BO.Communication.Sip.MicrophoneVolume = value; }
        }

        public bool MuteReceiver
        {
            get { return Daltalor.BO.Communication.Sip.MuteReceiver; }
            set { Daltalor.BO.Communication.Sip.MuteReceiver = value; }
        }

        public bool MuteSender
        {
            get { return Daltalor.BO.Communication.Sip.MuteSender; }
            set { Daltalor.BO.Communication.Sip.MuteSender = value; }
        }

        public bool NoSdpInvite
        {
            get { return Daltalor.BO.Communication.Sip.NoSdpInvite; }
            set { Daltalor.BO.Communication.Sip.NoSdpInvite = value; }
        }

        public bool PauseReceiver
        {
            get { return Daltalor.BO.Communication.Sip.PauseReceiver; }
            set { Daltalor.BO.Communication.Sip.PauseReceiver = value; }
        }

        public bool PauseSender
        {
            get { return Daltalor.BO.Communication.Sip.PauseSender;}
            set { Daltalor.BO.Communication.Sip.PauseSender = value; }
        }

        public bool PlayCapturedAudio
        {
            get { return Daltalor.BO.Communication.Sip.PlayCapturedAudio; }
            set { Daltalor.BO.Communication.Sip.PlayCapturedAudio = value; }
        }

        public int QualityProfile
        {
            get { return Daltalor.BO.Communication.Sip.QualityProfile; }
            set { Daltalor.BO.Communication.Sip.QualityProfile = value; }
        }

        public int RegistrationExpire
        {
            get { return Daltalor.BO.Communication.Sip.RegistrationExpire; }
            set { Daltalor.BO.Communication.Sip.RegistrationExpire = value; }
        }

        public int RegistrationPeriod
        {
            get { return Daltalor.BO.Communication.Sip.RegistrationPeriod; }
            set { Daltalor.BO.Communication.Sip.RegistrationPeriod = value; }
        }

        /// <summary>
        /// Shared selection in the control. Almost every line-specific call in this class sets it
        /// first, and any other write between that set and the following control call changes which
        /// line is acted on.
        /// </summary>
        public int SelectedLine
        {
            get { return Daltalor.BO.Communication.Sip.SelectedLine; }
            set { Daltalor.BO.Communication.Sip.SelectedLine = value; }
        }

        /// <summary>
        /// Account used by the next account-scoped control call. GetSipURI, Call, EndCall,
        /// RespondCall and Logout all overwrite it, so callers cannot rely on it keeping a value
        /// across those methods.
        /// </summary>
        public int SelectedSipAccount
        {
            get { return Daltalor.BO.Communication.Sip.SelectedSipAccount; }
            set { Daltalor.BO.Communication.Sip.SelectedSipAccount = value; }
        }

        public string TransportMode
        {
            get { return Daltalor.BO.Communication.Sip.TransportMode; }
            set { Daltalor.BO.Communication.Sip.TransportMode = value; }
        }

        public int VideoCaptureDevice
        {
            get { return Daltalor.BO.Communication.Sip.VideoCaptureDevice; }
            set { Daltalor.BO.Communication.Sip.VideoCaptureDevice = value; }
        }

        public int VideoCaptureInput
        {
            get { return Daltalor.BO.Communication.Sip.VideoCaptureInput; }
            set { Daltalor.BO.Communication.Sip.VideoCaptureInput = value; }
        }

        
        /// <summary>
        /// Setting a codec the control refuses does not throw. The exception is caught, and the
        /// value the control still holds is written to the console instead of the refused one. Call
        /// and RespondCall therefore go on to dial or answer even when the codec is rejected.
        /// </summary>
        public string VideoCodecs
        {
            set 
            { 
                try
                {
                    Daltalor.BO.Communication.Sip.VideoCodecs = value;
                }
                catch (Exception ex)
                {
                    // The getter is read again inside the catch, so if the control's getter also
                    // throws, that exception leaves the setter.
                    if (VideoCodecs != null)
                    {
                        Console.WriteLine("Eroare : VideoCodecs = " + VideoCodecs.ToString());
                    }
                    else
                    {
                        Console.WriteLine("Eroare : VideoCodecs = null");
                    }
                }
            }
            get { return Daltalor.BO.Communication.Sip.VideoCodecs; }
        }

        public int WaveVolume
        {
            get { return Daltalor.BO.Communication.Sip.WaveVolume; }
            set { Daltalor.BO.Communication.Sip.WaveVolume = value; }
        }

        /// <summary>
        /// Set true only by a 200 response with "ok" text for the Daltalor account in
        /// sipComm_OnRegisterResponse, and cleared by Clear and Logout. The connection-lost paths
        /// leave it as it is. Call refuses non-numeric targets while it is false.
        /// </summary>
        private bool _isRegisteredDaltalor = false;
        public bool IsRegisteredDaltalor
        {
            get
            {
                return _isRegisteredDaltalor;
            }
            set
            {
                _isRegisteredDaltalor = value;
            }
        }


        /// <summary>
        /// Same lifecycle for the PSTN account: set by a successful PSTN registration, cleared by
        /// Clear and Logout, and checked by Call before dialing any all-digit number.
        /// </summary>
        private bool _isRegisteredPSTN = false;
        public bool IsRegisteredPSTN
        {
            get
            {
                return _isRegisteredPSTN;
            }
            set
            {
                _isRegisteredPSTN = value;
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// The events below pass their data in the sender argument, and the EventArgs passed by
        /// this class is always null. VideoCall's sender is either the raw object array from the
        /// control's call response or the seven-slot array built in RespondCall, so handlers must
        /// check its length before indexing.
        /// </summary>
        public event EventHandler VideoCall;
        private void OnVideoCall(object sender, EventArgs e)
        {
            if (this.VideoCall != null)
                this.VideoCall(sender, e);
        }

        public event EventHandler CallRequest;
        private void OnCallRequest(object sender, EventArgs e)
        {
            if (this.CallRequest != null)
                this.CallRequest(sender, e);
        }

        /// <summary>
        /// Raised only after a PSTN registration succeeds, with a boxed true as the sender.
        /// </summary>
        public event EventHandler PSTNKLoginResponse;
        private void OnPSTNKLoginResponse(object sender, EventArgs e)
        {
            if (this.PSTNKLoginResponse != null)
                this.PSTNKLoginResponse(sender, e);
        }

        /// <summary>
        /// The sender is always a five-slot array with the line in slot 0 and a status in slot 4.
        /// The status is NotAcceptable when Call cannot dial, the SIP code (401 or higher) when a
        /// call response fails, and CallEnded when the control reports that a call ended. Call and
        /// the failed call response put the account in slot 3.
        /// </summary>
        public event EventHandler CallEnded;
        private void OnCallEnded(object sender, EventArgs e)
        {
            if (this.CallEnded != null)
                this.CallEnded(sender, e);
        }

        /// <summary>
        /// The sender is the control's unchanged response array: line in slot 0, status code in
        /// slot 2, identifiers in slots 4 and 5, and account in slot 7. It fires for every
        /// response, before any VideoCall or CallEnded raised for the same response.
        /// </summary>
        public event EventHandler CallResponse;
        private void OnCallResponse(object sender, EventArgs e)
        {
            if (this.CallResponse != null)
                this.CallResponse(sender, e);
        }

        /// <summary>
        /// Public, so other code can raise it too. This class raises it with a null sender in these
        /// cases: a lost control connection, a non-200 registration code, a connected or
        /// disconnected registration state, and a 200 "ok" for an account that is neither PSTN nor
        /// Daltalor.
        /// </summary>
        public event EventHandler DaltalorConnectionLost;
        public void OnDaltalorConnectionLost(object sender, EventArgs e)
        {
            if (this.DaltalorConnectionLost != null)
                this.DaltalorConnectionLost(sender, e);
        }
        /// <summary>
        /// Raised once for each successful Daltalor registration, with a boxed true as the sender.
        /// </summary>
        public event EventHandler DaltalorSipLoginResponse;
        public void OnDaltalorSipLoginResponse(object sender, EventArgs e)
        {
            if (this.DaltalorSipLoginResponse != null)
                this.DaltalorSipLoginResponse(sender, e);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Does nothing. Init must be called before use so that the control handlers are attached
        /// and Lines exists.
        /// </summary>
        public CallManager()
        {
        }

        /// <summary>
        /// Order matters here. Handlers are attached before anything can register, and Lines is
        /// sized from the control's MaximumLine, so the control must already be set up. Calling
        /// Init again does not double the handlers, but it replaces Lines with a fresh table in
        /// which every line is free.
        /// </summary>
        public void Init()
        {
            ConfigureSipAccount(0);
            ConfigureSipAccount(1);

            initializeEvents();

            SetViewMyWebCam();

            Lines = new int[MaximumLine];
            for (int i = 0; i < MaximumLine; i++)
                Lines[i] = -1;
            SelectedLine = 0;
        }

        /// <summary>
        /// Tells the messenger whether local video is offered: true only when DontSeeVideo is off
        /// and a camera is found. The XMPP call is made on the first run and afterwards only when
        /// that result changes. For example, results true, true, false send true and then false,
        /// and the middle run sends nothing.
        /// </summary>
        public void SetViewMyWebCam()
        {
            bool setLocalWebCam = true;
            // HasCamera is asked only when DontSeeVideo is false, because || stops at the first
            // true operand. If HasCamera throws, the exception is rethrown and nothing is sent.
            if (Daltalor.BO.Communication.Settings.DontSeeVideo || ! HasCamera())// if checkbox DontSeeVideo is checked
                setLocalWebCam = false;


            // assure the setting of the VideoSupport is made only one time during login process
            if (alreadySet && (prevHasWebCam == setLocalWebCam))
                return;

            // Both fields are updated before the XMPP call. If that call throws, the next run
            // compares against the new value and may skip sending it.
            alreadySet = true;
            prevHasWebCam = setLocalWebCam;
            Daltalor.BO.Communication.Messenger.XmppSetVideoSupport(setLocalWebCam);
        }

        /// <summary>
        /// Resets only the two registration flags. History, Lines and the control's own state are
        /// left untouched.
        /// </summary>
        public void Clear()
        {
            IsRegisteredDaltalor = false;
            IsRegisteredPSTN = false;
        }

        /// <summary>
        /// Each handler is removed before it is added, so a second Init does not subscribe twice.
        /// With standard delegate removal, delegates built from the same method and instance
        /// compare equal, and removing one that was never added has no effect. Only these seven
        /// callbacks are wired; the other sipComm handlers in this class are not attached here.
        /// </summary>
        private void initializeEvents()
        {
            Daltalor.BO.Communication.Sip.OnRegisterResponse -= new AxSIPCOMMLib._ISipCommEvents_OnRegisterResponseEventHandler(sipComm_OnRegisterResponse);
            Daltalor.BO.Communication.Sip.OnCallRequest -= new AxSIPCOMMLib._ISipCommEvents_OnCallRequestEventHandler(sipComm_OnCallRequest);
            Daltalor.BO.Communication.Sip.OnCallResponse -= new AxSIPCOMMLib._ISipCommEvents_OnCallResponseEventHandler(sipComm_OnCallResponse);
            Daltalor.BO.Communication.Sip.OnConnectionLost -= new AxSIPCOMMLib._ISipCommEvents_OnConnectionLostEventHandler(sipComm_OnConnectionLost);
            Daltalor.BO.Communication.Sip.OnEndCall -= new AxSIPCOMMLib._ISipCommEvents_OnEndCallEventHandler(sipComm_OnEndCall);
            Daltalor.BO.Communication.Sip.OnLogoutComplete -= new AxSIPCOMMLib._ISipCommEvents_OnLogoutCompleteEventHandler(sipComm_OnLogoutComplete);
            Daltalor.BO.Communication.Sip.OnVideoSizeChange -= new AxSIPCOMMLib._ISipCommEvents_OnVideoSizeChangeEventHandler(sipComm_OnVideoSizeChange);

            Daltalor.BO.Communication.Sip.OnRegisterResponse += new AxSIPCOMMLib._ISipCommEvents_OnRegisterResponseEventHandler(sipComm_OnRegisterResponse);
            Daltalor.BO.Communication.Sip.OnCallRequest += new AxSIPCOMMLib._ISipCommEvents_OnCallRequestEventHandler(sipComm_OnCallRequest);
            Daltalor.BO.Communication.Sip.OnCallResponse += new AxSIPCOMMLib._ISipCommEvents_OnCallResponseEventHandler(sipComm_OnCallResponse);
            Daltalor.BO.Communication.Sip.OnConnectionLost += new AxSIPCOMMLib._ISipCommEvents_OnConnectionLostEventHandler(sipComm_OnConnectionLost);
            Daltalor.BO.Communication.Sip.OnEndCall += new AxSIPCOMMLib._ISipCommEvents_OnEndCallEventHandler(sipComm_OnEndCall);
            Daltalor.BO.Communication.Sip.OnLogoutComplete += new AxSIPCOMMLib._ISipCommEvents_OnLogoutCompleteEventHandler(sipComm_OnLogoutComplete);
            Daltalor.BO.Communication.Sip.OnVideoSizeChange += new AxSIPCOMMLib._ISipCommEvents_OnVideoSizeChangeEventHandler(sipComm_OnVideoSizeChange);
        }

        /// <summary>
        /// hWnd is a window handle passed as an int, and the control draws the video for iLine
        /// there. Errors are traced at Verbose level and rethrown to the caller, the pattern used
        /// by most wrappers below.
        /// </summary>
        public void AttachVideoWindow(int iLine, int hWnd)
        {
            try
            {
                Daltalor.BO.Communication.Sip.AttachVideoWindow(iLine, hWnd);
            }
            catch (Exception er)
            {
                // Trace.WriteLineIf checks the level itself, but its message, including the
                // formatted stack trace, is built before the call in every case.
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Same as AttachVideoWindow, but passes the extra iIndex through to the control's extended
        /// form.
        /// </summary>
        public void AttachVideoWindowEx(int iLine, int iIndex, int hWnd)
        {
            try
            {
                Daltalor.BO.Communication.Sip.AttachVideoWindowEx(iLine, iIndex, hWnd);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetSipURI(string sipAccount)
        {
            try
            {
                // This uses int, not the Int64 that Call uses. A digit string above 2147483647,
                // such as 07211234567, fails here and is sent to SipIP, while Call would dial it
                // over PSTN. TryParse also accepts surrounding spaces and a leading sign, so " 123
                // " counts as a number and is then trimmed.
                int i;
                // Any string that parses as an int goes to the PSTN host, and anything else to the
                // Daltalor host. The number is kept as typed, so "0721" becomes "0721@" plus
                // PSTNIP. The call also switches SelectedSipAccount as a side effect.
                if (int.TryParse(sipAccount, out i))
                {
                    Daltalor.BO.Communication.Sip.SelectedSipAccount = (int)boEnums.SipAccount.Pstn;

                    return sipAccount.Trim() + "@" + Daltalor.BO.Communication.Settings.PSTNIP;
                }
                else
                {
                    Daltalor.BO.Communication.Sip.SelectedSipAccount = (int)boEnums.SipAccount.Daltalor;

                    // Unlike the PSTN branch, this branch does not trim, so any spaces stay in the
                    // URI.
                    return sipAccount + "@" + Daltalor.BO.Communication.Settings.SipIP;
                }

            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Dials callerID on pLine. The account depends on whether callerID parses as an Int64. The
        /// call is sent only when the line is idle and that account is registered; otherwise no
        /// history entry is added and CallEnded is raised with NotAcceptable. A successful dial
        /// adds a Dialed record whose StartTime stays DateTime.MaxValue until the call is answered,
        /// fails or ends.
        /// </summary>
        public void Call(string callerID, bool pAnonoumous, bool pPhone, bool pConf, int pLine, bool pVideo)
        {
            try
            {
                // The record is built up front but added to HistoryCollection only on the two
                // dialing paths.
                Call currentCall = new Call(pLine);
                // Selected before IsLineIdle is read, because that property answers for the
                // control's selected line.
                this.SelectedLine = pLine;
                Int64 TelephoneNr;

                if ((this.IsLineIdle))
                {                   
                    // The number is dialed as typed, so leading zeros are kept: "0040721" is
                    // dialed as "0040721@" plus PSTNIP. Only a string that
                    // parses as a whole number goes over PSTN.
                    if (Int64.TryParse(callerID, out TelephoneNr))
                    {
                        // The account is selected before the registration check. Even when PSTN is
                        // not registered, the failure details below therefore report the PSTN
                        // account in slot 3.
                        Daltalor.BO.Communication.Sip.SelectedSipAccount = (int)boEnums.SipAccount.Pstn;
                        currentCall.Account = (int)boEnums.SipAccount.Pstn;

                        if (IsRegisteredPSTN)
                        {
                            // Codecs go to the control before Call so the invite uses them. A PSTN
                            // call always clears the video codec on the line, whatever pVideo
                            // says.
                            AudioCodecs = audioCodecs;
                            SetVideoCodecValue(pLine, "");

                            Daltalor.BO.Communication.Sip.Call(callerID.Trim() + "@" + Daltalor.BO.Communication.Settings.PSTNIP, pAnonoumous, pPhone, pConf);
                            // MaxValue marks a call not yet answered. OnCallResponse replaces it
                            // with the current time on a 200 or on a status of 401 or higher, and
                            // EndCall copies EndTime into it if the call ends first, which gives a
                            // zero duration.
                            currentCall.StartTime = DateTime.MaxValue;
                            currentCall.EndTime = currentCall.StartTime;
                            currentCall.CallType = CallType.Dialed;
                            currentCall.IsVideoCall = false;
                            currentCall.ContactID = callerID;
                            HistoryCollection.Add(currentCall);
                            HistoryCollection.IndexOf(currentCall);
                            return;
                        }
                    }
                    else
                    {
                        // Any input that is not a whole Int64 takes this branch, such as a user
                        // name or digits broken by a space like "0721 123".
                        Daltalor.BO.Communication.Sip.SelectedSipAccount = (int)boEnums.SipAccount.Daltalor;
                        currentCall.Account = (int)boEnums.SipAccount.Daltalor;

                        if (IsRegisteredDaltalor)
                        {
                            AudioCodecs = audioCodecs;

                            // Video is offered only when the caller asked for it and HasCamera
                            // reports a camera. The same test is repeated below for IsVideoCall,
                            // so the two agree unless the camera state changes between the calls.
                            if (pVideo && HasCamera())
                            {
                                SetVideoCodecValue(pLine, videoCodecs);
                            }
                            else
                            {
                                SetVideoCodecValue(pLine, "");
                            }
                            // Unlike the PSTN path, callerID is not trimmed here.
                            Daltalor.BO.Communication.Sip.Call(callerID + "@" + Daltalor.BO.Communication.Settings.SipIP, pAnonoumous, pPhone, pConf);

                            currentCall.IsVideoCall = pVideo && HasCamera();
                            currentCall.StartTime = DateTime.MaxValue;
                            currentCall.EndTime = DateTime.MaxValue;
                            currentCall.CallType = CallType.Dialed;
                            currentCall.ContactID = callerID;
                            HistoryCollection.Add(currentCall);
                            HistoryCollection.IndexOf(currentCall);
                            return;
                        }
                    }
                }

                // Reached when the selected line is busy, when the number is numeric but PSTN is
                // not registered, or when it is not numeric and Daltalor is not registered. The
                // interface gets a CallEnded with NotAcceptable, using the same five-slot layout
                // as a failed call response: line, two contact ids, account, status.
                object[] callDetails = new object[5];
               
                // The dialed callerID fills both identifier slots, because no response from the
                // remote side exists yet.
                callDetails[0] = pLine;
                callDetails[1] = callerID;
                callDetails[2] = callerID;
                // Reports whichever account the control has selected: the one chosen above, or,
                // when the line was busy, the one left from an earlier call.
                callDetails[3] = Daltalor.BO.Communication.Sip.SelectedSipAccount;
                callDetails[4] = SipStatusCodes.NotAcceptable;
                
                // Any record still tied to pLine is stamped with the current time and detached
                // from the line before the interface is told the call ended.
                int idx = this.HistoryCollection.GetIndexOfCall(pLine);
                if (idx != -1)
                {
                    this.HistoryCollection[idx].EndTime = DateTime.Now;
                    this.HistoryCollection[idx].Line = -1;
                }
                // CallEnded gets a null EventArgs; subscribers read everything from the sender
                // array.
                this.OnCallEnded(callDetails, null);
            }
            catch (Exception er)
            {
                // The trace is written and the exception is thrown again, so a caller of Call sees
                // failures from the control.
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Asks the control whether the call on pLine is video and sets the codec list to match.
        /// SelectedLine is set first because IsVideoCall answers for the selected line and the
        /// codec is applied to it.
        /// </summary>
        public void SetVideoCodec(int pLine)
        {
            SelectedLine = pLine;
            if (IsVideoCall())
            {
                VideoCodecs = "Eyestream";
            }
            else
            {
                VideoCodecs = "";
            }
        }

        /// <summary>
        /// Selects pLine and then sets its codec list. Call and RespondCall pass an empty string
        /// here for audio-only calls.
        /// </summary>
        public void SetVideoCodecValue(int pLine, string codec)
        {
            SelectedLine = pLine;
            VideoCodecs = codec;            
        }

        /// <summary>
        /// Applies the codec to whatever line is already selected in the control.
        /// </summary>
        public void SetVideoCodecValue(string codec)
        {
            VideoCodecs = codec;
        }

        public string GetVideoCodecValue()
        {
            return VideoCodecs;
        }

        /// <summary>
        /// With bAllCall true, every line is ended in one control call, and the history records of
        /// all lines marked busy in Lines are closed. Otherwise only pLine is ended, and only if
        /// the control reports it as not idle. The account comes from that line's record, or is
        /// PSTN when no record is found, because the control ends the call on its selected account
        /// and line.
        /// </summary>
        public void EndCall(bool bAllCall, int pLine)
        {
            try
            {
                if (bAllCall)
                {
                    // The control is asked to end everything first; the loop after it only updates
                    // local history.
                    Daltalor.BO.Communication.Sip.EndCall(bAllCall);
                    for (int i = 0; i < Lines.Length; i++)
                    {
                        // Slots still at -1 never had a call response, so no history is looked up
                        // for them. A slot set to 0 by OnCallResponse is treated as having had a
                        // call.
                        if (Lines[i] > -1)
                        {
                            int idx = this.HistoryCollection.GetIndexOfCall(i);
                            if (idx != -1)
                            {
                                this.HistoryCollection[idx].EndTime = System.DateTime.Now;
                                this.HistoryCollection[idx].Line = -1;
                            }

                        }
                    }
                }
                else
                {
                    // Line and account are both set before IsLineIdle and EndCall, because the
                    // control applies both to its current selection.
                    SelectedLine = pLine;
                    int idx = this.HistoryCollection.GetIndexOfCall(pLine);
                    if (idx != -1)
                    {
                        SelectedSipAccount = this.HistoryCollection[idx].Account;
                    }
                    else
                      SelectedSipAccount = (int)boEnums.SipAccount.Pstn;

                    // When the line is already idle, nothing is sent and the history record is
                    // left open.
                    if (!IsLineIdle)
                    {
                        Daltalor.BO.Communication.Sip.EndCall(bAllCall);
                        if (idx != -1)
                        {
                            this.HistoryCollection[idx].EndTime = System.DateTime.Now;
                            this.HistoryCollection[idx].Line = -1;
                            // A dialed call that was never answered still has MaxValue here, and
                            // copying EndTime gives it a zero-length duration. For example, a call
                            // ended at 10:05 without an answer gets StartTime and EndTime both
                            // 10:05.
                            if (this.HistoryCollection[idx].StartTime == DateTime.MaxValue)
                                this.HistoryCollection[idx].StartTime = this.HistoryCollection[idx].EndTime;
                        }
                    }


                }
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// The device list comes back as an object array. If the control returns some other
        /// non-null type, the cast throws, and the error is traced and rethrown, as in the other
        /// array getters below.
        /// </summary>
        public object GetAudioCaptureDeviceName()
        {
            try
            {
                return (object[])Daltalor.BO.Communication.Sip.GetAudioCaptureDeviceName();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public object GetAudioPlaybackDeviceName()
        {
            try
            {
                return (object[])Daltalor.BO.Communication.Sip.GetAudioPlaybackDeviceName();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public object GetAudioReceiverStat()
        {
            try
            {
                return (object[])Daltalor.BO.Communication.Sip.GetAudioReceiverStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public object GetAudioSenderStat()
        {
            try
            {
                return (object[])Daltalor.BO.Communication.Sip.GetAudioSenderStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetCallURI()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetCallURI();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetHttpProxyAddr()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetHttpProxyAddr();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetHttpProxyDomain()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetHttpProxyDomain();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetHttpProxyPassword()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetHttpProxyPassword();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public int GetHttpProxyPort()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetHttpProxyPort();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetHttpProxyUserName()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetHttpProxyUserName();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetLineStatus()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetLineStatus();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public string GetStunServerAddr(int iIndex)
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetStunServerAddr(iIndex);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Casts to object[] first and then to Array. A null result is returned as null, and any
        /// other type throws at the first cast, before the as conversion.
        /// </summary>
        public Array GetVideoCaptureDeviceName()
        {
            try
            {
                object obj = (object[])Daltalor.BO.Communication.Sip.GetVideoCaptureDeviceName();
                Array ar = obj as Array;

                return ar;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public object GetVideoCaptureInputName()
        {
            try
            {
                return (object[])Daltalor.BO.Communication.Sip.GetVideoCaptureInputName();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public object GetVideoReceiverStat()
        {
            try
            {
                return (object[])Daltalor.BO.Communication.Sip.GetVideoReceiverStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public object GetVideoSenderStat()
        {
            try
            {
                return (object[])Daltalor.BO.Communication.Sip.GetVideoSenderStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Takes the line as an argument and leaves the control's selection as it is.
        /// </summary>
        public int GetVideoWindowCount(int iLine)
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GetVideoWindowCount(iLine);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Returns the control's result unchanged.
        /// </summary>
        public int GrabLine(int iLineToGrab)
        {
            try
            {
                return Daltalor.BO.Communication.Sip.GrabLine(iLineToGrab);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Also used by Call and SetViewMyWebCam, so an exception from the control here propagates
        /// out of those methods as well.
        /// </summary>
        public bool HasCamera()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.HasCamera();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public bool HasMicrophone()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.HasMicrophone();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Takes no line and answers for the control's current selection.
        /// </summary>
        public bool IsAudioCall()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.IsAudioCall();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Selects pLine first, and the control stays on that line afterwards.
        /// </summary>
        public bool IsIncomingCall(int pLine)
        {
            try
            {
                SelectedLine = pLine;
                return Daltalor.BO.Communication.Sip.IsIncomingCall();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Answers for the line currently selected in the control, not for a line passed in.
        /// SetVideoCodec and sipComm_OnCallResponse both depend on that selection.
        /// </summary>
        public bool IsVideoCall()
        {
            try
            {
                return Daltalor.BO.Communication.Sip.IsVideoCall();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Logs out PSTN first, then Daltalor, switching the control's account before each Logout.
        /// Each flag is cleared as soon as its Logout returns, without waiting for
        /// OnLogoutComplete. If the PSTN logout throws, the Daltalor account is not logged out and
        /// both flags keep their values.
        /// </summary>
        public void Logout()
        {
            try
            {
                // deconectare de pe linia PSTN
                Daltalor.BO.Communication.Sip.SelectedSipAccount = (int)boEnums.SipAccount.Pstn;
                Daltalor.BO.Communication.Sip.Logout();
                this.IsRegisteredPSTN = false;

                // deconectare de pe linia Daltalor
                Daltalor.BO.Communication.Sip.SelectedSipAccount = (int)boEnums.SipAccount.Daltalor;
                Daltalor.BO.Communication.Sip.Logout();      
                this.IsRegisteredDaltalor = false;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Selects pLine and asks the control to release it. Lines and the history are not changed.
        /// </summary>
        public void ReleaseLine(int pLine)
        {
            try
            {
                SelectedLine = pLine;
                Daltalor.BO.Communication.Sip.ReleaseLine();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void ResetAudioReceiverStat()
        {
            try
            {
                Daltalor.BO.Communication.Sip.ResetAudioReceiverStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void ResetAudioSenderStat()
        {
            try
            {
                Daltalor.BO.Communication.Sip.ResetAudioSenderStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void ResetVideoReceiverStat()
        {
            try
            {
                Daltalor.BO.Communication.Sip.ResetVideoReceiverStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void ResetVideoSenderStat()
        {
            try
            {
                Daltalor.BO.Communication.Sip.ResetVideoSenderStat();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Answers or declines the incoming call on iLine for the given account. Accepting stamps
        /// the line's record as received and starting now, sets the video codec from pVideo, raises
        /// VideoCall for a video answer and sets the audio codecs. Declining marks the record
        /// Missed and detaches it from the line. Only then is the control told to respond, so the
        /// codecs are in place for the answer.
        /// </summary>
        public void RespondCall(int iLine, bool bAccept, bool bConf, bool pVideo, int sipAccount)
        {
            object[] callDetails;
            try
            {
                // Account and line are selected before the history lookup and codec changes,
                // because the codec setters act on the control's selection.
                this.SelectedSipAccount = sipAccount; 
                this.SelectedLine = iLine;

                // If the line has no record, accepting still sets the audio codecs and answers,
                // but sets no video codec and raises no VideoCall.
                int idx = this.HistoryCollection.GetIndexOfCall(iLine);
                if (bAccept)
                {
                    if (idx != -1)
                    {
                        this.HistoryCollection[idx].StartTime = System.DateTime.Now;
                        this.HistoryCollection[idx].EndTime = this.HistoryCollection[idx].StartTime;
                        this.HistoryCollection[idx].CallType = CallType.Recived;

                        // Seven-slot payload for VideoCall: line, two fixed codes of 101, an empty
                        // string, the contact id, the contact's full URI and the account.
                        callDetails = new object[7];
                        callDetails[0] = iLine;
                        callDetails[1] = 101;
                        callDetails[2] = 101;
                        callDetails[3] = "";
                        callDetails[4] = this.HistoryCollection[idx].ContactID;
                        // The host follows the stored account: PSTN records get PSTNIP and every
                        // other account gets SipIP. A contact 0721 on PSTN becomes 0721@ followed
                        // by PSTNIP.
                        callDetails[5] = this.HistoryCollection[idx].ContactID + '@' + (this.HistoryCollection[idx].Account == (int)boEnums.SipAccount.Pstn ? Daltalor.BO.Communication.Settings.PSTNIP : Daltalor.BO.Communication.Settings.SipIP);
                        callDetails[6] = this.HistoryCollection[idx].Account;
                        if (pVideo)
                        {
                            this.SetVideoCodecValue(iLine, videoCodecs);
                            this.HistoryCollection[idx].IsVideoCall = true;
                        }
                        else
                        {
                            this.HistoryCollection[idx].IsVideoCall = false;
                            this.SetVideoCodecValue(iLine, "");
                        }
                        // IsVideoCall was just set from pVideo, so VideoCall fires exactly when
                        // video was requested, without checking for a camera.
                        if (this.HistoryCollection[idx].IsVideoCall)
                        {
                            this.OnVideoCall(callDetails, null);
                        }
                    }

                    // Audio codecs are set on every accept, even when no record was found.
                    this.AudioCodecs = audioCodecs;
                }
                else
                {
                    if (idx != -1)
                    {
                        // A declined call is recorded as Missed, with a zero-length duration at
                        // the current time.
                        this.HistoryCollection[idx].CallType = CallType.Missed;
                        this.HistoryCollection[idx].StartTime = System.DateTime.Now;
                        this.HistoryCollection[idx].EndTime = this.HistoryCollection[idx].StartTime;
                        this.HistoryCollection[idx].Line = -1;
                    }
                }
                // Runs for both accept and decline, after the history and codec updates above. If
                // one of those updates throws, the control is never told to respond.
                Daltalor.BO.Communication.Sip.RespondCall(iLine, bAccept, bConf);
            }
            catch (Exception er)
            {
                // The exception is not rethrown here, so callers cannot tell whether the answer
                // reached the control.
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
            }
        }

        /// <summary>
        /// Declines through the control directly, without touching history or the selected line and
        /// account. Unlike RespondCall, the record is not marked Missed.
        /// </summary>
        public void RejectCall(int pLine)
        {
            try
            {
                Daltalor.BO.Communication.Sip.RespondCall(pLine, false, false);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw;
            }
        }

        public void RespondReinvite(int iLine)
        {
            try
            {
                Daltalor.BO.Communication.Sip.RespondReinvite(iLine);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// No line is selected here, so the key text goes to whatever line the control currently
        /// has selected.
        /// </summary>
        public void SendDTMF(String bstrKey)
        {
            try
            {
                Daltalor.BO.Communication.Sip.SendDTMF(bstrKey);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// iIndex picks the account slot the control fills. RegisterSipAccount and
        /// RegisterPSTNAccount use the account enum values as that index.
        /// </summary>
        public void SetAccount(int iIndex, string bstrSipUri, string bstrAuthenticationID, string bstrPassword)
        {
            try
            {
                Daltalor.BO.Communication.Sip.SetAccount(iIndex, bstrSipUri, bstrAuthenticationID, bstrPassword);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void SetAFServer(string bstrServerName, int iPort, string bstrUser, string bstrPassword)
        {
          
        }

        public void SetDisplayName(int iIndex, string bstrDisplayName)
        {
            try
            {
                Daltalor.BO.Communication.Sip.SetDisplayName(iIndex, bstrDisplayName);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void SetDomain(int iIndex, string bstrDomain)
        {
            try
            {
                Daltalor.BO.Communication.Sip.SetDomain(iIndex, bstrDomain);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void SetHttpProxy(string bstrAddr, int uPort)
        {
        }

        public void SetHttpProxyAuthentication(string bstrUserName, string bstrPassword, string bstrDomain)
        {
            try
            {
                Daltalor.BO.Communication.Sip.SetHttpProxyAuthentication(bstrUserName, bstrPassword, bstrDomain);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void SetOutboundProxy(string bstrProxyServer, int iProxyPort)
        {
            try
            {
                Daltalor.BO.Communication.Sip.SetOutboundProxy(bstrProxyServer, iProxyPort);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        /// <summary>
        /// Forwards to the control's SetProxyServer, so the server given here is the proxy for
        /// account slot iIndex.
        /// </summary>
        public void SetSipServer(int iIndex, string bstrProxyServer, int iProxyPort)
        {
            try
            {
                Daltalor.BO.Communication.Sip.SetProxyServer(iIndex, bstrProxyServer, iProxyPort);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void SetStunServer(string bstrName, int iPort)
        {
        }

        public void SetVideoSource()
        {
            try
            {
                Daltalor.BO.Communication.Sip.SetVideoSource();                
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void TakeIncomingVideoSnapshot(string bstrFileName, int index)
        {
            try
            {
                Daltalor.BO.Communication.Sip.TakeIncomingVideoSnapshot(bstrFileName, index);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void TakeSnapshot(string bstrFileName)
        {
            try
            {
                Daltalor.BO.Communication.Sip.TakeSnapshot(bstrFileName);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        public void TransferCall(String bstrTransferURI)
        {
            try
            {
                Daltalor.BO.Communication.Sip.TransferCall(bstrTransferURI);
            }
            catch (Exception er)
            {                
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        #endregion
        #region Event handlers

        /// <summary>
        /// Handles registration callbacks. The array carries the registration case in slot 0, a SIP
        /// code in slot 1, a text in slot 2 and the account in slot 4. The text test is made on a
        /// lower-cased copy, so "200 OK" and "ok" both match. Errors go to
        /// Communication.OnErrorMessage and are not rethrown into the control.
        /// </summary>
        private void sipComm_OnRegisterResponse(object sender, AxSIPCOMMLib._ISipCommEvents_OnRegisterResponseEvent e)
        {
            object[] arr;
            try
            {
                short i;
                arr = (object[])e.v;
                
                // Convert.ToInt16 accepts any boxed number or numeric string. A value outside the
                // short range throws OverflowException, which the catch below reports.
                i = System.Convert.ToInt16(arr[0]);
                
                switch (i)
                {
                    // The start case is ignored: no flag or event changes.
                    case (int)boEnums.RegistrationCase.sipStart:
                        {                            
                            break;
                        }
                    case (int)boEnums.RegistrationCase.sipConnecting:
                        {
                            short j = System.Convert.ToInt16(arr[1]);
                            // Example: {sipConnecting, 200, "200 OK", …, Pstn} sets the PSTN
                            // SignIn and IsRegisteredPSTN and raises PSTNKLoginResponse. The same
                            // array with code 403 raises DaltalorConnectionLost instead.
                            if (j == 200)
                            {
                                if (arr[2].ToString().ToLower().Contains("ok"))
                                {
                                    // Only the PSTN success marks the stored credentials as signed
                                    // in. A Daltalor success sets just the IsRegisteredDaltalor
                                    // flag.
                                    if ((int)Convert.ToInt16(arr[4]) == (int)boEnums.SipAccount.Pstn)
                                    {                                        
                                        Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Pstn].SignIn = true;
                                        IsRegisteredPSTN = true;
                                        // notificare Suna de PSTN login response                                      
                                        this.OnPSTNKLoginResponse((bool)true, null);
                                    }
                                    else if ((int)Convert.ToInt16(arr[4]) == (int)boEnums.SipAccount.Daltalor)
                                    {
                                        IsRegisteredDaltalor = true;
                                        // notificare login response                                           
                                        this.OnDaltalorSipLoginResponse((bool)true, null);
                                    }
                                    else
                                    {
                                        // notificare de pierdere conexiune                                
                                        this.OnDaltalorConnectionLost(null, null);
                                    }
                                }
                                else
                                {
                                    // A 200 whose text contains neither "ok" nor "auth failed"
                                    // also ends up here and raises nothing. The auth-failed break
                                    // has the same effect as falling through.
                                    if (arr[2].ToString().ToLower().Contains("auth failed"))
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // notificare de pierdere conexiune                                
                                this.OnDaltalorConnectionLost(null, null);
                                break;
                            }
                            break;
                        }
                    // A connected case and a disconnected case both raise DaltalorConnectionLost,
                    // the same as a non-200 code during connecting. Only a 200 with "ok" text
                    // counts as a login.
                    case (int)boEnums.RegistrationCase.sipConnected:
                        {
                            // notificare de pierdere conexiune                                
                            this.OnDaltalorConnectionLost(null, null);
                            break;
                        }
                    case (int)boEnums.RegistrationCase.sipDisconnected:
                        {
                            // notificare de pierdere conexiune                                
                            this.OnDaltalorConnectionLost(null, null);
                            break;
                        }
                    default :
                        {
                            break;
                        }
                }

                
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                // Control callbacks report failures to the application through OnErrorMessage
                // instead of throwing back into the control.
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        /// <summary>
        /// This and the other internal handlers only unpack the array; a cast failure is traced and
        /// reported through OnErrorMessage. Init does not attach them, so they run only if other
        /// code subscribes them.
        /// </summary>
        internal void sipComm_OnBandwidthWarning(object sender, AxSIPCOMMLib._ISipCommEvents_OnBandwidthWarningEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        /// <summary>
        /// Processes the control's answer to an outgoing call. The line is marked busy and its
        /// history record is timed. CallResponse is then raised with the raw array, followed by
        /// VideoCall on a 200 or CallEnded for a status of 401 or higher.
        /// </summary>
        public void sipComm_OnCallResponse(object sender, AxSIPCOMMLib._ISipCommEvents_OnCallResponseEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;

                // These are unboxing casts, so they need boxed ints. A short or a string here
                // throws InvalidCastException, which is only traced, not reported, and no event is
                // raised.
                int lineNumber = (int)arr[0];
                int statusCode = (int)arr[2];

                // Only a free slot is changed, so a slot already at 0 keeps its value.
                if (Lines[lineNumber] == -1)
                    Lines[lineNumber] = 0;

                int idx = this.HistoryCollection.GetIndexOfCall(lineNumber);
                DateTime now = System.DateTime.Now;
                if (idx != -1)
                {
                    // Status 200 records the answer time. Codes from 100 to 400 leave the record
                    // unchanged apart from the busy mark above.
                    if (statusCode == 200)
                    {
                        this.HistoryCollection[idx].StartTime = now;
                        this.HistoryCollection[idx].EndTime = this.HistoryCollection[idx].StartTime;
                    }
                    else if (statusCode >= 401)
                    {
                        this.HistoryCollection[idx].StartTime = now;
                        this.HistoryCollection[idx].EndTime = now;
                    }
                }

                // Read before CallResponse is raised, so an array shorter than eight slots throws
                // before any event fires.
                int account = (int)arr[7];

                OnCallResponse(arr, null);

                // VideoCall is raised only for Daltalor-account calls that the control reports as
                // video. PSTN calls never raise it.
                if (statusCode == 200)
                {
                    // apelul a fost acceptat
                    if (IsVideoCall() && account == (int)boEnums.SipAccount.Daltalor)
                        OnVideoCall(arr, null);
                }
                else if (statusCode >= 401)
                {
                    // Same five-slot layout as Call's failure payload: line, the two identifiers
                    // from slots 4 and 5, account and status code.
                    object[] callDetails = new object[5];
                    callDetails[0] = lineNumber;
                    callDetails[1] = arr[4];
                    callDetails[2] = arr[5];
                    callDetails[3] = arr[7];
                    callDetails[4] = statusCode;

                    if (idx != -1)
                    {
                        this.HistoryCollection[idx].EndTime = now;
                        this.HistoryCollection[idx].Line = -1;
                    }

                    OnCallEnded(callDetails, null);
                }
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
            }
        }

        /// <summary>
        /// Reads the line and the caller's id, trimmed by Contact.TrimMessengerId for the Daltalor
        /// account type. It also reads a video flag that is true only when the text of slot 3 is
        /// exactly "1".
        /// </summary>
        public void sipComm_OnCallRequest(object sender, AxSIPCOMMLib._ISipCommEvents_OnCallRequestEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
                string sCallingUri;
                bool bCallVideo;

                int iLineNumber = (int)arr[0];
                sCallingUri = Contact.TrimMessengerId(arr[2].ToString(), AccountType.Daltalor);
                bCallVideo = arr[3].ToString() == "1";
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnMoveToConference(object sender, AxSIPCOMMLib._ISipCommEvents_OnMoveToConferenceEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));                
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnMwi(object sender, AxSIPCOMMLib._ISipCommEvents_OnMessageWaitingIndicationEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        /// <summary>
        /// If the messenger is logged in, it is logged out first, and only then is
        /// DaltalorConnectionLost raised with a null sender. Reading slot 0 as a boxed int must
        /// succeed before either step runs.
        /// </summary>
        public void sipComm_OnConnectionLost(object sender, AxSIPCOMMLib._ISipCommEvents_OnConnectionLostEvent e)
        {            
            object[] arr;

            try
            {
                arr = (object[])e.v;
            
                int TypeOfDisconnection = (int)arr[0];

                if (Daltalor.BO.Communication.Messenger.XmppIsLoggedIn())
                {
                        Daltalor.BO.Communication.Messenger.XmppLogout();
                }

                // notificare de pierdere conexiune                                
                this.OnDaltalorConnectionLost(null, null);

            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnConferenceMemberListUpdate(object sender, AxSIPCOMMLib._ISipCommEvents_OnConferenceMemberListUpdateEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));                
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        /// <summary>
        /// There is no try block here, so a missing or mistyped slot 0 throws out of the handler to
        /// whatever raised the event.
        /// </summary>
        internal void sipComm_OnDataRequest(object sender, AxSIPCOMMLib._ISipCommEvents_OnDataRequestEvent e)
        {

            object[] arr;
            arr = (object[])e.v;
            string bstrData = arr[0].ToString();
        }

        /// <summary>
        /// Same shape as sipComm_OnDataRequest, also without a try block.
        /// </summary>
        internal void sipComm_OnDataUpdate(object sender, AxSIPCOMMLib._ISipCommEvents_OnDataUpdateEvent e)
        {
            object[] arr;
            arr = (object[])e.v;
            string bstrData = arr[0].ToString();
        }

        /// <summary>
        /// The array and line are read before the try, so a bad array throws out to the control and
        /// does not reach OnErrorMessage. The first four slots are passed on unchanged with
        /// CallEnded as the status, and the line's record is closed.
        /// </summary>
        public void sipComm_OnEndCall(object sender, AxSIPCOMMLib._ISipCommEvents_OnEndCallEvent e)
        {
            object[] arr = (object[])e.v;
            int lineNumber = (int)arr[0];
            try
            {
                object[] callDetails = new object[5];
                callDetails[0] = arr[0];
                callDetails[1] = arr[1];
                callDetails[2] = arr[2];
                callDetails[3] = arr[3];
                callDetails[4] = SipStatusCodes.CallEnded;

                int idx = this.HistoryCollection.GetIndexOfCall(lineNumber);
                if (idx != -1)
                {
                    this.HistoryCollection[idx].EndTime = System.DateTime.Now;
                    this.HistoryCollection[idx].Line = -1;
                }

                OnCallEnded(callDetails, null);
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnOptionResponse(object sender, AxSIPCOMMLib._ISipCommEvents_OnOptionResponseEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnRefer(object sender, AxSIPCOMMLib._ISipCommEvents_OnReferEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }

        }

        internal void sipComm_OnReinviteRequest(object sender, AxSIPCOMMLib._ISipCommEvents_OnReinviteRequestEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnReinviteResponse(object sender, AxSIPCOMMLib._ISipCommEvents_OnReinviteResponseEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));                
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnSipMessage(object sender, AxSIPCOMMLib._ISipCommEvents_OnSipMessageEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnSubscribeResponse(object sender, AxSIPCOMMLib._ISipCommEvents_OnSubscribeResponseEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        internal void sipComm_OnTextMessage(object sender, AxSIPCOMMLib._ISipCommEvents_OnTextMessageEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        public void sipComm_OnVideoSizeChange(object sender, AxSIPCOMMLib._ISipCommEvents_OnVideoSizeChangeEvent e)
        {
            object[] arr;
            try
            {
                arr = (object[])e.v;
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        /// <summary>
        /// The messenger logout runs before the array is read, so it happens even when the array is
        /// malformed. Only a PSTN logout clears the stored SignIn. The account is compared as text,
        /// so it matches whether the control boxes it as a number or a string. IsRegisteredPSTN is
        /// not changed here; Logout clears it.
        /// </summary>
        public void sipComm_OnLogoutComplete(object sender, AxSIPCOMMLib._ISipCommEvents_OnLogoutCompleteEvent e)
        {
            object[] arr;
            try
            {
                if (Daltalor.BO.Communication.Messenger.XmppIsLoggedIn())
                {
                        Daltalor.BO.Communication.Messenger.XmppLogout();
                }

                arr = (object[])e.v;

                if (arr[0].ToString() == ((int)boEnums.SipAccount.Pstn).ToString())
                {
                    Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Pstn].SignIn = false;
                }
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                Daltalor.BO.Communication.OnErrorMessage(er, null);
            }
        }

        private void ConfigureSipAccount(int accountNr)
        {
        }

        /// <summary>
        /// Register sip Daltalor account 
        /// </summary>
        public void RegisterSipAccount()
        {
            try
            {
                ConfigureSipAccount((int)boEnums.SipAccount.Daltalor); // configureaza
                // The Daltalor credentials go to the control first, then the same user and
                // password are set for STUN with AfwdDomain as the realm. Register is called last,
                // after both are in place.
                Daltalor.BO.Communication.Sip.SetAccount((int)boEnums.SipAccount.Daltalor, Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Daltalor].UserId, "", Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Daltalor].Password); //seteaza cont user
                Daltalor.BO.Communication.Sip.SetStunUsernamePasswordRealm(Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Daltalor].UserId, Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Daltalor].Password, Daltalor.BO.Communication.Settings.AfwdDomain);
                Daltalor.BO.Communication.Sip.Register();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw;
            }
        }
        /// <summary>
        /// Register sip PSTN account 
        /// </summary>
        public void RegisterPSTNAccount(string pUserId)
        {
            try
            {
                // The user id is stored before SetAccount, which reads it back from Credentials.
                Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Pstn].UserId = pUserId;
                // The PSTN account reuses the Daltalor password. STUN credentials always come from
                // the Daltalor account together with AfwdDomain.
                Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Pstn].Password = Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Daltalor].Password;
                ConfigureSipAccount((int)boEnums.SipAccount.Pstn); // configureaza
                Daltalor.BO.Communication.Sip.SetAccount((int)boEnums.SipAccount.Pstn, Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Pstn].UserId, "", Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Pstn].Password); //seteaza cont user
                Daltalor.BO.Communication.Sip.SetStunUsernamePasswordRealm(Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Daltalor].UserId, Daltalor.BO.Communication.Settings.Credentials[(int)boEnums.SipAccount.Daltalor].Password, Daltalor.BO.Communication.Settings.AfwdDomain);//AfwdDomain는 AFWD pstn IP 주소
                // Register runs only after the account and STUN data are set. Any failure is
                // traced and rethrown to the caller.
                Daltalor.BO.Communication.Sip.Register();
            }
            catch (Exception er)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(true), "error - " + er.Message));
                throw er;
            }
        }

        #endregion
    }
}
