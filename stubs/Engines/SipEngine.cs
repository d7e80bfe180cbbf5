// Stand-in for the native SIP softphone engine (SIPCOMMLib SipComm, hosted by AxSIPCOMMLib.AxSipComm): registers the
// accounts, places, answers, rejects and ends calls and keeps the conference member list through the stand-in server
// (stubs/Server, SipPart.cs) at the proxy address SetProxyServer gives. Lines 0..MaximumLine-1; the line calls act on
// SelectedLine, the account calls on SelectedSipAccount. Audio/video are not carried: those members keep the values set;
// HasCamera tells whether the machine has a video device (/dev/video*). SendDTMF passes the keys to the server.
// Event payloads are object[] of boxed Int32 and strings, as CallHelper reads them:
//   OnRegisterResponse {1|3, 200|408, "OK"|"Timeout", "", account}; OnLogoutComplete {0, account};
//   OnCallRequest {line, 0, "caller@host", video, "", account};
//   OnCallResponse {line, 0|1|2|3, 100|180|200|486|404|0, status, "", "callee@host", video, account};
//   OnEndCall {line}; OnConnectionLost {0}; OnConferenceMemberListUpdate {} (then ConferenceMemberList).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SIPCOMMLib;

namespace Daltalor.StandIns
{
    [Guid("968E1865-05A8-41DD-95B5-7D45B9701A56"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SipEngine : StandInBase, ISipComm
    {
        class LineState
        {
            public string Cid, Status = "idle", Peer = "";
            public bool Incoming, Video, Conf, HoldLocal, HoldRemote;
            public int Account;
        }

        readonly Dictionary<int, LineState> lines = new Dictionary<int, LineState>();
        readonly Dictionary<int, string[]> accounts = new Dictionary<int, string[]>();
        readonly Dictionary<int, string[]> proxies = new Dictionary<int, string[]>();
        readonly HashSet<int> registered = new HashSet<int>();
        object[] conference = new object[0];
        Link link;

        public SipEngine() { MaximumLine = 10; }

        LineState L(int line)
        {
            LineState l;
            if (!lines.TryGetValue(line, out l)) lines[line] = l = new LineState();
            return l;
        }

        LineState Sel { get { return L(SelectedLine); } }

        // A server line's events are raised as it is handled, so each reports the line state of its moment.
        bool now;
        void Fire(Action<_ISipCommEvents> a) { if (now) FireNow(a); else Fire<_ISipCommEvents>(a); }

        string Host { get { string[] p; return proxies.TryGetValue(SelectedSipAccount, out p) || proxies.TryGetValue(0, out p) ? p[0] : "127.0.0.1"; } }

        public void SetProxyServer(int iIndex, string bstrProxyServer, int iProxyPort) { proxies[iIndex] = new[] { bstrProxyServer, iProxyPort.ToString() }; }
        public void SetAccount(int iIndex, string bstrSipUri, string bstrAuthenticationID, string bstrPassword) { accounts[SelectedSipAccount] = new[] { bstrSipUri, bstrPassword }; }

        public void Register()
        {
            lock (Sync)
            {
                int acct = SelectedSipAccount;
                string[] a;
                if (!accounts.TryGetValue(acct, out a)) return;
                if (link == null)
                    try
                    {
                        string[] p = proxies.ContainsKey(acct) ? proxies[acct] : proxies[0];
                        link = new Link(p[0], int.Parse(p[1]), f => Post(() => { now = true; try { OnServer(f); } finally { now = false; } }), () => Post(Lost));
                    }
                    catch (Exception) { link = null; Fire(s => s.OnRegisterResponse(new object[] { 3, 408, "Timeout", "", acct })); return; }
                link.Send("REG", acct, a[0], a[1], "");
            }
        }

        public void Logout()
        {
            lock (Sync)
                if (registered.Remove(SelectedSipAccount) && link != null) link.Send("UNREG", SelectedSipAccount);
        }

        public bool IsRegistered() { return registered.Contains(SelectedSipAccount); }

        void Lost()
        {
            link = null;
            registered.Clear();
            foreach (var kv in lines.Where(x => x.Value.Cid != null).ToList()) { lines.Remove(kv.Key); Fire(s => s.OnEndCall(new object[] { kv.Key })); }
            Fire(s => s.OnConnectionLost(new object[] { 0 }));
        }

        void OnServer(string[] f)
        {
            Func<int, string> a = i => i < f.Length ? f[i] : "";
            var kv = lines.FirstOrDefault(x => x.Value.Cid != null && x.Value.Cid == a(1));
            LineState l = kv.Value;
            int line = kv.Key, acct;
            int.TryParse(a(1), out acct);
            switch (f[0])
            {
                case "REG":
                    registered.Add(acct);
                    Fire(s => s.OnRegisterResponse(new object[] { 1, 200, "OK", "", acct }));
                    break;
                case "UNREG": Fire(s => s.OnLogoutComplete(new object[] { 0, acct })); break;
                case "INVITE":
                    int free = Enumerable.Range(0, MaximumLine).Where(i => L(i).Status == "idle").DefaultIfEmpty(-1).First();
                    if (free < 0) { link.Send("ANSWER", a(1), "0"); break; }
                    int.TryParse(a(4), out acct);
                    l = L(free);
                    l.Cid = a(1); l.Peer = a(2) + "@" + Host; l.Incoming = true; l.Video = a(3) == "1"; l.Account = acct; l.Status = "ringing";
                    Fire(s => s.OnCallRequest(new object[] { free, 0, l.Peer, l.Video ? 1 : 0, "", acct }));
                    break;
                case "PROG":
                    if (l == null) break;
                    l.Status = a(2) == "180" ? "ringing" : "calling";
                    Response(line, l, 0, int.Parse(a(2)));
                    break;
                case "ANSWERED":
                    if (l == null) break;
                    l.Status = "established";
                    Response(line, l, 1, 200);
                    break;
                case "END":
                    if (l == null) break;
                    lines.Remove(line);
                    if (l.Incoming || l.Status == "established" || l.Status.StartsWith("on hold")) Fire(s => s.OnEndCall(new object[] { line }));
                    else Response(line, l, a(2) == "0" ? 3 : 2, int.Parse(a(2)));
                    break;
                case "HOLD":
                    if (l == null) break;
                    l.HoldRemote = a(2) == "1";
                    Hold(l);
                    break;
                case "CONFLIST":
                    conference = a(1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => (object)(u + "@" + Host)).ToArray();
                    Fire(s => s.OnConferenceMemberListUpdate(new object[0]));
                    break;
            }
        }

        void Response(int line, LineState l, int kind, int code)
        {
            string status = kind == 2 ? "rejected" : kind == 3 ? "idle" : l.Status;
            Fire(s => s.OnCallResponse(new object[] { line, kind, code, status, "", l.Peer, l.Video ? 1 : 0, l.Account }));
        }

        static void Hold(LineState l)
        {
            l.Status = l.HoldLocal && l.HoldRemote ? "on hold by both" : l.HoldLocal ? "on hold" : l.HoldRemote ? "on hold by remote" : "established";
        }

        public int GrabLine(int iLineToGrab)
        {
            lock (Sync)
            {
                int line = iLineToGrab >= 0 ? iLineToGrab : Enumerable.Range(0, MaximumLine).Where(i => L(i).Status == "idle").DefaultIfEmpty(-1).First();
                if (line < 0 || L(line).Status != "idle") return -1;
                L(line).Status = "calling";
                SelectedLine = line;
                return line;
            }
        }

        public void ReleaseLine()
        {
            lock (Sync)
            {
                LineState l = Sel;
                if (l.Cid != null && link != null) link.Send("HANGUP", l.Cid);
                lines.Remove(SelectedLine);
            }
        }

        public void Call(string bstrCallURI, bool bAnonoumous, bool bPhone, bool bConf)
        {
            lock (Sync)
            {
                LineState l = Sel;
                l.Cid = Guid.NewGuid().ToString("N");
                l.Peer = bstrCallURI; l.Status = "calling"; l.Incoming = false; l.Account = SelectedSipAccount; l.Conf = bConf;
                l.Video = !string.IsNullOrEmpty(VideoCodecs); // the app sets the video codecs of the line for a video call
                if (link == null) { int line = SelectedLine; lines.Remove(line); Response(line, l, 2, 503); return; }
                link.Send("CALL", l.Cid, l.Account, bstrCallURI, l.Video ? "1" : "0", bAnonoumous ? "1" : "0");
                if (bConf) link.Send("CONF", l.Cid, "1");
            }
        }

        public void RespondCall(int iLine, bool bAccept, bool bConf)
        {
            lock (Sync)
            {
                LineState l = L(iLine);
                if (l.Cid == null || link == null) return;
                link.Send("ANSWER", l.Cid, bAccept ? "1" : "0");
                if (!bAccept) { lines.Remove(iLine); return; }
                l.Status = "established";
                l.Conf = bConf;
                if (bConf) link.Send("CONF", l.Cid, "1");
            }
        }

        public void EndCall(bool bAllCall)
        {
            lock (Sync)
                foreach (int line in bAllCall ? lines.Keys.ToList() : new List<int> { SelectedLine })
                {
                    if (lines.ContainsKey(line) && lines[line].Cid != null && link != null) link.Send("HANGUP", lines[line].Cid);
                    lines.Remove(line);
                }
        }

        // The machine's cameras (video4linux devices); the video itself is not carried.
        static object[] Cameras() { return System.IO.Directory.Exists("/dev") ? System.IO.Directory.GetFiles("/dev", "video*") : new object[0]; }

        public void SendDTMF(string bstrKey) { lock (Sync) { LineState l = Sel; if (l.Cid != null && link != null) link.Send("DTMF", l.Cid, bstrKey); } }

        public string GetLineStatus() { return Sel.Status; }
        public bool IsIncomingCall() { return Sel.Incoming; }
        public bool IsAudioCall() { return Sel.Cid != null; }
        public bool IsVideoCall() { return Sel.Cid != null && Sel.Video; }
        public bool IsLineIdle { get { return Sel.Status == "idle"; } }
        public string GetCallURI() { return Sel.Peer; }
        public object[] ConferenceMemberList(bool bVideoOnly) { return bVideoOnly ? new object[0] : conference; }

        public bool HoldLine
        {
            get { return Sel.HoldLocal; }
            set { LineState l = Sel; l.HoldLocal = value; if (l.Cid != null && link != null) { link.Send("HOLD", l.Cid, value ? "1" : "0"); Hold(l); } }
        }

        public bool ConferenceLine
        {
            get { return Sel.Conf; }
            set { LineState l = Sel; l.Conf = value; if (l.Cid != null && link != null) link.Send("CONF", l.Cid, value ? "1" : "0"); }
        }

        public int MaximumLine { get { return P<int>(); } set { P(value); } }
        public int SelectedLine { get { return P<int>(); } set { P(value); } }
        public int SelectedSipAccount { get { return P<int>(); } set { P(value); } }
        public void SetDisplayName(int iIndex, string bstrDisplayName) { P(bstrDisplayName, "DisplayName"); }
        public string GetDisplayName() { return P<string>("DisplayName") ?? ""; }

        // Media, devices, statistics, NAT/proxy settings and SIP features the app does not use: kept as set, or empty.
        public void AttachVideoWindow(int iLine, int hWnd) { } public void AttachVideoWindowEx(int iLine, int iIndex, int hWnd) { }
        public void EnableRegistration(int iIndex, bool bEnable) { } public void EndData(string bstrURI) { }
        public void ForwardCall(int iLine, string bstrURI, string bstrReason) { } public int get_CallHistorySize(bool bDialed) { return 0; }
        public object[] GetAudioCaptureDeviceName() { return new object[0]; } public object[] GetAudioPlaybackDeviceName() { return new object[0]; }
        public object[] GetAudioReceiverStat() { return new object[0]; } public object[] GetAudioSenderStat() { return new object[0]; }
        public object[] GetCallDetail(int iLine) { return new object[0]; } public object[] GetCallHistory(bool bDialed) { return new object[0]; }
        public string GetFirewallStatus(int iLine) { return ""; } public string GetHttpProxyAddr() { return ""; }
        public string GetHttpProxyDomain() { return ""; } public string GetHttpProxyPassword() { return ""; } public int GetHttpProxyPort() { return 0; }
        public string GetHttpProxyUserName() { return ""; } public string GetStunServerAddr(int iIndex) { return ""; }
        public int GetStunServerPort(int iIndex) { return 0; } public object[] GetVideoCaptureDeviceName() { return Cameras(); }
        public object[] GetVideoCaptureInputName() { return new object[0]; } public object[] GetVideoReceiverStat() { return new object[0]; }
        public object[] GetVideoSenderStat() { return new object[0]; } public int GetVideoWindowCount(int iLine) { return 0; }
        public bool HasCamera() { return Cameras().Length > 0; } public bool HasMicrophone() { return false; } public void LoadCallHistory() { }
        public void MWISubscribe(string bstrResourceURI) { } public void MWIUnSubscribe() { } public void Notify(string bstrCallURI) { }
        public void Option(string bstrCallURI) { } public string RecvData(string bstrURI) { return ""; }
        public void Refer(string bstrCallURI, string bstrReferURI, string bstrMethod) { }
        public void ReferredCall(string bstrCallURI, string bstrRefferedLine, bool bAccept) { } public void RemoveCallHistory(bool bDialed, int iIndex) { }
        public void RemoveSipAccount(int iAccnt) { } public void ReplaceCall(string bstrCallURI, string bstrDialogInfo) { }
        public void ResetAudioReceiverStat() { } public void ResetAudioSenderStat() { } public void ResetVideoReceiverStat() { }
        public void ResetVideoSenderStat() { } public void RespondData(string bstrURI, bool bAccept) { } public void RespondReinvite(int iLine) { }
        public void SaveCallHistory() { } public void SendData(string bstrURI, string bstrData) { } 
        public void SendTextMessage(string bstrURI, string bstrText) { } public void set_CallHistorySize(bool bDialed, int pVal) { }
        public void SetAnonymous(bool pVal) { } public void SetDomain(int iIndex, string bstrDomain) { }
        public void SetGatewayPreferences(bool bLocalMCLine, bool bEnableICE, bool bEnableNoSDPINVITE, bool bSupportSymmetricRTP) { }
        public void SetHttpProxyAuthentication(string bstrUsername, string bstrPassword, string bstrDomain) { }
        public void SetNATTraversalServer(int iServerType, string bstrAddr, int iPort, bool bDone) { }
        public void SetOutboundProxy(string bstrProxyServer, int iProxyPort) { }
        public void SetStunUsernamePasswordRealm(string bstrUsername, string bstrPassword, string bstrRealm) { } public void SetVideoSource() { }
        public void Subscribe(string bstrCallURI) { } public void SubscribeConferenceMemberList() { }
        public void TakeIncomingVideoSnapshot(string bstrFileName, int index) { } public void TakeSnapshot(string bstrFileName) { }
        public void TransferCall(string bstrTransferURI) { } public void WriteFirewallInfo() { }
        public int AudioCaptureDevice { get { return P<int>(); } set { P(value); } }
        public string AudioCodecs { get { return P<string>(); } set { P(value); } }
        public int AudioPlaybackDevice { get { return P<int>(); } set { P(value); } } public bool DialupDetected { get { return P<bool>(); } }
        public int DTMFMode { get { return P<int>(); } set { P(value); } } public bool EnableAGC { get { return P<bool>(); } set { P(value); } }
        public bool EnableDenoise { get { return P<bool>(); } set { P(value); } }
        public bool EnableEchoCancellation { get { return P<bool>(); } set { P(value); } }
        public bool EnableIceSupport { get { return P<bool>(); } set { P(value); } }
        public bool EnableKeepAliveFailover { get { return P<bool>(); } set { P(value); } }
        public bool EnablePreview { get { return P<bool>(); } set { P(value); } }
        public bool EnableRelaySupport { get { return P<bool>(); } set { P(value); } } public bool EnableSrtp { get { return P<bool>(); } set { P(value); } }
        public bool EnableStunSupport { get { return P<bool>(); } set { P(value); } } public int Framerate { get { return P<int>(); } set { P(value); } }
        public bool HoldConference { get { return P<bool>(); } set { P(value); } } public int ImageSize { get { return P<int>(); } set { P(value); } }
        public string KeepAliveMethod { get { return P<string>(); } set { P(value); } }
        public int KeepAlivePeriod { get { return P<int>(); } set { P(value); } } public bool LineStatusChanging { get { return P<bool>(); } }
        public int LineVolume { get { return P<int>(); } set { P(value); } } public int MicrophoneVolume { get { return P<int>(); } set { P(value); } }
        public bool MuteReceiver { get { return P<bool>(); } set { P(value); } } public bool MuteSender { get { return P<bool>(); } set { P(value); } }
        public bool NoSdpInvite { get { return P<bool>(); } set { P(value); } } public bool PauseReceiver { get { return P<bool>(); } set { P(value); } }
        public bool PauseSender { get { return P<bool>(); } set { P(value); } } public bool PlayCapturedAudio { get { return P<bool>(); } set { P(value); } }
        public int QualityProfile { get { return P<int>(); } set { P(value); } } public int RegistrationExpire { get { return P<int>(); } set { P(value); } }
        public int RegistrationPeriod { get { return P<int>(); } set { P(value); } }
        public string TransportMode { get { return P<string>(); } set { P(value); } }
        public int VideoCaptureDevice { get { return P<int>(); } set { P(value); } }
        public int VideoCaptureInput { get { return P<int>(); } set { P(value); } }
        public string VideoCodecs { get { return P<string>(); } set { P(value); } } public int WaveVolume { get { return P<int>(); } set { P(value); } }
    }
}
