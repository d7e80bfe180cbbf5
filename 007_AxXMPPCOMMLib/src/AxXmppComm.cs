/*
 * Exposes an ActiveX messaging control to Windows Forms as an AxHost, covering login, presence,
 * chat sessions, contacts and block lists, file transfer and private data storage through typed
 * members. Every member forwards to one IXmppComm reference in ocx, reached through Ocx, which
 * throws InvalidActiveXStateException while the reference is unset. AttachInterfaces takes the
 * hosted control when AxHost has created it, or a ComStandIn object when COM is unavailable, and
 * the constructor runs that step itself in the second case. CreateSink links an event multicaster
 * to the _IXmppCommEvents source by connection point cookie or by ComStandIn.Advise, and
 * DetachSink releases whichever link exists. Events come back to subscribers through the internal
 * RaiseOnOn methods.
 */
namespace AxXMPPCOMMLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// The Clsid GUID has to equal the string given to the base constructor, because both name the
    /// control that is created. OnLoginResponse is the event the designer offers first.
    /// </summary>
    [AxHost.Clsid("{dce1b615-5f18-4d7b-9d11-2fb74d8bcbc5}")]
    [System.ComponentModel.DefaultEvent("OnLoginResponse")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxXmppComm : AxHost
    {
        /// <summary>
        /// This is the sole target of all forwarding. It is null until AttachInterfaces succeeds,
        /// and it remains null when that method's catch swallows a failure.
        /// </summary>
        private XMPPCOMMLib.IXmppComm ocx;
        /// <summary>
        /// Recreated on every CreateSink call, this is the object passed to the event source as the
        /// sink for _IXmppCommEvents.
        /// </summary>
        private AxXmppCommEventMulticaster eventMulticaster;
        /// <summary>
        /// Used only when ocx is a real COM object, where it holds the connection that DetachSink
        /// later closes.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        private Action unadvise;

        /// <summary>
        /// Without COM, no handle is created, so the two setup steps run here in a fixed order.
        /// CreateSink reads ocx, and with ocx still null it would hit ArgumentNullException from
        /// Marshal.IsComObject and end with no sink connected.
        /// </summary>
        public AxXmppComm() : base("dce1b615-5f18-4d7b-9d11-2fb74d8bcbc5")
        {
            // Where COM is absent (Mono) the handle is never created, so the interfaces and the sink are attached here.
            if (!ComStandIn.ComAvailable)
            {
                this.AttachInterfaces();
                this.CreateSink();
            }
        }

        /// <summary>
        /// Here TransportMode is a method taking the mode string, unlike the read-write property of
        /// the same name on the SIP wrapper.
        /// </summary>
        public virtual void TransportMode(string bstrMode) { this.Ocx("TransportMode", AxHost.ActiveXInvokeKind.MethodInvoke).TransportMode(bstrMode); }
        /// <summary>
        /// From here on, every wrapper calls Ocx with its own name and invoke kind, then hands its
        /// arguments to the matching IXmppComm member and returns that member's result unconverted.
        /// The name and kind appear only in the exception thrown when ocx is null.
        /// </summary>
        public virtual void SetServer(string bstrServer, int nPort) { this.Ocx("SetServer", AxHost.ActiveXInvokeKind.MethodInvoke).SetServer(bstrServer, nPort); }
        public virtual void SetStunUsernamePasswordRealm(string bstrUserName, string bstrPassword, string bstrRealm) { this.Ocx("SetStunUsernamePasswordRealm", AxHost.ActiveXInvokeKind.MethodInvoke).SetStunUsernamePasswordRealm(bstrUserName, bstrPassword, bstrRealm); }
        public virtual void SetNATTraversalServer(int nType, string bstrAddr, int nPort, bool bEnable) { this.Ocx("SetNATTraversalServer", AxHost.ActiveXInvokeKind.MethodInvoke).SetNATTraversalServer(nType, bstrAddr, nPort, bEnable); }
        public virtual void SetHttpProxyAuthentication(string bstrUserName, string bstrPassword, string bstrDomain) { this.Ocx("SetHttpProxyAuthentication", AxHost.ActiveXInvokeKind.MethodInvoke).SetHttpProxyAuthentication(bstrUserName, bstrPassword, bstrDomain); }
        public virtual void Login(string bstrUserName, string bstrPassword, string bstrResource) { this.Ocx("Login", AxHost.ActiveXInvokeKind.MethodInvoke).Login(bstrUserName, bstrPassword, bstrResource); }
        public virtual void Logout() { this.Ocx("Logout", AxHost.ActiveXInvokeKind.MethodInvoke).Logout(); }
        public virtual bool IsLoggedIn() { return this.Ocx("IsLoggedIn", AxHost.ActiveXInvokeKind.MethodInvoke).IsLoggedIn(); }
        /// <summary>
        /// The returned session id is not stored in this wrapper. Callers keep it and pass it back
        /// as nChatId to the chat methods below.
        /// </summary>
        public virtual int CreateChatSession() { return this.Ocx("CreateChatSession", AxHost.ActiveXInvokeKind.MethodInvoke).CreateChatSession(); }
        public virtual object GetChatSessionParticipants(int nChatId) { return this.Ocx("GetChatSessionParticipants", AxHost.ActiveXInvokeKind.MethodInvoke).GetChatSessionParticipants(nChatId); }
        public virtual void SendChatMessage(int nChatId, string bstrJid, string bstrMessage) { this.Ocx("SendChatMessage", AxHost.ActiveXInvokeKind.MethodInvoke).SendChatMessage(nChatId, bstrJid, bstrMessage); }
        public virtual void SendChatMessageHTML(int nChatId, string bstrJid, string bstrMessage, string bstrHtml) { this.Ocx("SendChatMessageHTML", AxHost.ActiveXInvokeKind.MethodInvoke).SendChatMessageHTML(nChatId, bstrJid, bstrMessage, bstrHtml); }
        public virtual void SendEmotiphon(int nChatId, string bstrJid, string bstrEmotiphon) { this.Ocx("SendEmotiphon", AxHost.ActiveXInvokeKind.MethodInvoke).SendEmotiphon(nChatId, bstrJid, bstrEmotiphon); }
        /// <summary>
        /// vJid is typed object and is passed to the control as given. Its accepted shapes are
        /// decided by the control, not by this wrapper.
        /// </summary>
        public virtual void SendExitChat(int nChatId, object vJid) { this.Ocx("SendExitChat", AxHost.ActiveXInvokeKind.MethodInvoke).SendExitChat(nChatId, vJid); }
        public virtual void SendMulticastMessage(int nChatId, object vJid, string bstrMessage) { this.Ocx("SendMulticastMessage", AxHost.ActiveXInvokeKind.MethodInvoke).SendMulticastMessage(nChatId, vJid, bstrMessage); }
        public virtual void SendMulticastMessageHTML(int nChatId, object vJid, string bstrMessage, string bstrHtml) { this.Ocx("SendMulticastMessageHTML", AxHost.ActiveXInvokeKind.MethodInvoke).SendMulticastMessageHTML(nChatId, vJid, bstrMessage, bstrHtml); }
        public virtual void SendTypingEvent(int nChatId, string bstrJid, bool bStart) { this.Ocx("SendTypingEvent", AxHost.ActiveXInvokeKind.MethodInvoke).SendTypingEvent(nChatId, bstrJid, bStart); }
        public virtual void RetrieveOfflineMessage(string bstrJid) { this.Ocx("RetrieveOfflineMessage", AxHost.ActiveXInvokeKind.MethodInvoke).RetrieveOfflineMessage(bstrJid); }
        public virtual void RemoveOfflineMessage(string bstrJid, string bstrMsgId) { this.Ocx("RemoveOfflineMessage", AxHost.ActiveXInvokeKind.MethodInvoke).RemoveOfflineMessage(bstrJid, bstrMsgId); }
        public virtual void RetrievePrivateData(string bstrName, string bstrNamespace) { this.Ocx("RetrievePrivateData", AxHost.ActiveXInvokeKind.MethodInvoke).RetrievePrivateData(bstrName, bstrNamespace); }
        public virtual void StorePrivateData(string bstrName, string bstrNamespace, string bstrData) { this.Ocx("StorePrivateData", AxHost.ActiveXInvokeKind.MethodInvoke).StorePrivateData(bstrName, bstrNamespace, bstrData); }
        /// <summary>
        /// The int ids returned by SendFile and RequestFile are not recorded here. Callers supply
        /// them as nFileId to the transfer accept, cancel and query methods.
        /// </summary>
        public virtual int SendFile(string bstrJid, string bstrFileName) { return this.Ocx("SendFile", AxHost.ActiveXInvokeKind.MethodInvoke).SendFile(bstrJid, bstrFileName); }
        public virtual int RequestFile(string bstrJid, string bstrFileName) { return this.Ocx("RequestFile", AxHost.ActiveXInvokeKind.MethodInvoke).RequestFile(bstrJid, bstrFileName); }
        public virtual void AcceptFileRequest(int nFileId, string bstrFileName, bool bAccept) { this.Ocx("AcceptFileRequest", AxHost.ActiveXInvokeKind.MethodInvoke).AcceptFileRequest(nFileId, bstrFileName, bAccept); }
        public virtual void AcceptFileTransfer(int nFileId, string bstrFileName, bool bAccept) { this.Ocx("AcceptFileTransfer", AxHost.ActiveXInvokeKind.MethodInvoke).AcceptFileTransfer(nFileId, bstrFileName, bAccept); }
        public virtual void CancelFileTransfer(int nFileId) { this.Ocx("CancelFileTransfer", AxHost.ActiveXInvokeKind.MethodInvoke).CancelFileTransfer(nFileId); }
        public virtual string GetTransferFile(int nFileId) { return this.Ocx("GetTransferFile", AxHost.ActiveXInvokeKind.MethodInvoke).GetTransferFile(nFileId); }
        public virtual string GetTransferPartner(int nFileId) { return this.Ocx("GetTransferPartner", AxHost.ActiveXInvokeKind.MethodInvoke).GetTransferPartner(nFileId); }
        public virtual int GetTransferProgress(int nFileId) { return this.Ocx("GetTransferProgress", AxHost.ActiveXInvokeKind.MethodInvoke).GetTransferProgress(nFileId); }
        public virtual int GetTransferSize(int nFileId) { return this.Ocx("GetTransferSize", AxHost.ActiveXInvokeKind.MethodInvoke).GetTransferSize(nFileId); }
        public virtual string GetTransferState(int nFileId) { return this.Ocx("GetTransferState", AxHost.ActiveXInvokeKind.MethodInvoke).GetTransferState(nFileId); }
        public virtual bool IsInbound(int nFileId) { return this.Ocx("IsInbound", AxHost.ActiveXInvokeKind.MethodInvoke).IsInbound(nFileId); }
        public virtual bool DetectHttpProxy() { return this.Ocx("DetectHttpProxy", AxHost.ActiveXInvokeKind.MethodInvoke).DetectHttpProxy(); }
        public virtual string GetHttpProxyAddr() { return this.Ocx("GetHttpProxyAddr", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyAddr(); }
        public virtual int GetHttpProxyPort() { return this.Ocx("GetHttpProxyPort", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyPort(); }
        public virtual string GetHttpProxyUserName() { return this.Ocx("GetHttpProxyUserName", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyUserName(); }
        public virtual string GetHttpProxyPassword() { return this.Ocx("GetHttpProxyPassword", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyPassword(); }
        public virtual string GetHttpProxyDomain() { return this.Ocx("GetHttpProxyDomain", AxHost.ActiveXInvokeKind.MethodInvoke).GetHttpProxyDomain(); }
        public virtual void AddBlock(string bstrJid) { this.Ocx("AddBlock", AxHost.ActiveXInvokeKind.MethodInvoke).AddBlock(bstrJid); }
        public virtual void RemoveBlock(string bstrJid) { this.Ocx("RemoveBlock", AxHost.ActiveXInvokeKind.MethodInvoke).RemoveBlock(bstrJid); }
        public virtual void AddContact(string bstrJid, string bstrFirstName, string bstrLastName, string bstrDisplayName, string bstrGroup) { this.Ocx("AddContact", AxHost.ActiveXInvokeKind.MethodInvoke).AddContact(bstrJid, bstrFirstName, bstrLastName, bstrDisplayName, bstrGroup); }
        public virtual void AddContactGroup(string bstrJid, string bstrGroup) { this.Ocx("AddContactGroup", AxHost.ActiveXInvokeKind.MethodInvoke).AddContactGroup(bstrJid, bstrGroup); }
        public virtual void RemoveContactGroup(string bstrJid, string bstrGroup) { this.Ocx("RemoveContactGroup", AxHost.ActiveXInvokeKind.MethodInvoke).RemoveContactGroup(bstrJid, bstrGroup); }
        public virtual void AddContactResponse(string bstrJid, bool bAccept) { this.Ocx("AddContactResponse", AxHost.ActiveXInvokeKind.MethodInvoke).AddContactResponse(bstrJid, bAccept); }
        public virtual void GuestAddContactResponse(string bstrGuestEmail, bool bAccept) { this.Ocx("GuestAddContactResponse", AxHost.ActiveXInvokeKind.MethodInvoke).GuestAddContactResponse(bstrGuestEmail, bAccept); }
        public virtual void RemoveContact(string bstrJid) { this.Ocx("RemoveContact", AxHost.ActiveXInvokeKind.MethodInvoke).RemoveContact(bstrJid); }
        public virtual bool IsInContactList(string bstrJid) { return this.Ocx("IsInContactList", AxHost.ActiveXInvokeKind.MethodInvoke).IsInContactList(bstrJid); }
        /// <summary>
        /// The list getters return a bare object straight from the control, so callers must know
        /// its runtime shape before casting.
        /// </summary>
        public virtual object GetAllowList() { return this.Ocx("GetAllowList", AxHost.ActiveXInvokeKind.MethodInvoke).GetAllowList(); }
        public virtual object GetBlockList() { return this.Ocx("GetBlockList", AxHost.ActiveXInvokeKind.MethodInvoke).GetBlockList(); }
        public virtual object GetContactGroupList(string bstrJid) { return this.Ocx("GetContactGroupList", AxHost.ActiveXInvokeKind.MethodInvoke).GetContactGroupList(bstrJid); }
        public virtual object GetContactList() { return this.Ocx("GetContactList", AxHost.ActiveXInvokeKind.MethodInvoke).GetContactList(); }
        public virtual object GetContactListInGroup(string bstrGroup) { return this.Ocx("GetContactListInGroup", AxHost.ActiveXInvokeKind.MethodInvoke).GetContactListInGroup(bstrGroup); }
        public virtual object GetContactResource(string bstrJid) { return this.Ocx("GetContactResource", AxHost.ActiveXInvokeKind.MethodInvoke).GetContactResource(bstrJid); }
        public virtual string GetPresenceState() { return this.Ocx("GetPresenceState", AxHost.ActiveXInvokeKind.MethodInvoke).GetPresenceState(); }
        public virtual string GetPresenceStatus() { return this.Ocx("GetPresenceStatus", AxHost.ActiveXInvokeKind.MethodInvoke).GetPresenceStatus(); }
        public virtual void SetPresence(string bstrState, string bstrStatus) { this.Ocx("SetPresence", AxHost.ActiveXInvokeKind.MethodInvoke).SetPresence(bstrState, bstrStatus); }
        public virtual void SendPresence(string bstrJid) { this.Ocx("SendPresence", AxHost.ActiveXInvokeKind.MethodInvoke).SendPresence(bstrJid); }
        public virtual void SendPresence2(string bstrJid, string bstrState, string bstrStatus) { this.Ocx("SendPresence2", AxHost.ActiveXInvokeKind.MethodInvoke).SendPresence2(bstrJid, bstrState, bstrStatus); }
        public virtual void SetAudioSupport(bool bSupport) { this.Ocx("SetAudioSupport", AxHost.ActiveXInvokeKind.MethodInvoke).SetAudioSupport(bSupport); }
        public virtual void SetVideoSupport(bool bSupport) { this.Ocx("SetVideoSupport", AxHost.ActiveXInvokeKind.MethodInvoke).SetVideoSupport(bSupport); }
        /// <summary>
        /// These get_ and set_ pairs take a jid argument, so they are written as ordinary methods
        /// rather than C# properties. They still pass MethodInvoke to Ocx, which means an exception
        /// reports them as method calls.
        /// </summary>
        public virtual string get_ContactDisplayName(string bstrJid) { return this.Ocx("get_ContactDisplayName", AxHost.ActiveXInvokeKind.MethodInvoke).get_ContactDisplayName(bstrJid); }
        public virtual void set_ContactDisplayName(string bstrJid, string pVal) { this.Ocx("set_ContactDisplayName", AxHost.ActiveXInvokeKind.MethodInvoke).set_ContactDisplayName(bstrJid, pVal); }
        public virtual bool get_IsSubscriptionPending(string bstrJid) { return this.Ocx("get_IsSubscriptionPending", AxHost.ActiveXInvokeKind.MethodInvoke).get_IsSubscriptionPending(bstrJid); }
        public virtual bool get_SeeContactState(string bstrJid) { return this.Ocx("get_SeeContactState", AxHost.ActiveXInvokeKind.MethodInvoke).get_SeeContactState(bstrJid); }
        public virtual void set_SeeContactState(string bstrJid, bool pVal) { this.Ocx("set_SeeContactState", AxHost.ActiveXInvokeKind.MethodInvoke).set_SeeContactState(bstrJid, pVal); }
        public virtual bool get_AllowViewMyState(string bstrJid) { return this.Ocx("get_AllowViewMyState", AxHost.ActiveXInvokeKind.MethodInvoke).get_AllowViewMyState(bstrJid); }
        public virtual void set_AllowViewMyState(string bstrJid, bool pVal) { this.Ocx("set_AllowViewMyState", AxHost.ActiveXInvokeKind.MethodInvoke).set_AllowViewMyState(bstrJid, pVal); }
        public virtual bool get_BlockContactMessage(string bstrJid) { return this.Ocx("get_BlockContactMessage", AxHost.ActiveXInvokeKind.MethodInvoke).get_BlockContactMessage(bstrJid); }
        public virtual void set_BlockContactMessage(string bstrJid, bool pVal) { this.Ocx("set_BlockContactMessage", AxHost.ActiveXInvokeKind.MethodInvoke).set_BlockContactMessage(bstrJid, pVal); }
        /// <summary>
        /// Properties pass PropertyGet from the getter and PropertySet from the setter, and they
        /// cache nothing, so every read asks the control again.
        /// </summary>
        public virtual string Domain { get { return this.Ocx("Domain", AxHost.ActiveXInvokeKind.PropertyGet).Domain; } set { this.Ocx("Domain", AxHost.ActiveXInvokeKind.PropertySet).Domain = value; } }
        public virtual bool IgnoreResource { get { return this.Ocx("IgnoreResource", AxHost.ActiveXInvokeKind.PropertyGet).IgnoreResource; } set { this.Ocx("IgnoreResource", AxHost.ActiveXInvokeKind.PropertySet).IgnoreResource = value; } }
        public virtual int FileTransferPort { get { return this.Ocx("FileTransferPort", AxHost.ActiveXInvokeKind.PropertyGet).FileTransferPort; } set { this.Ocx("FileTransferPort", AxHost.ActiveXInvokeKind.PropertySet).FileTransferPort = value; } }
        public virtual string Avatar { get { return this.Ocx("Avatar", AxHost.ActiveXInvokeKind.PropertyGet).Avatar; } set { this.Ocx("Avatar", AxHost.ActiveXInvokeKind.PropertySet).Avatar = value; } }
        public virtual string Nickname { get { return this.Ocx("Nickname", AxHost.ActiveXInvokeKind.PropertyGet).Nickname; } set { this.Ocx("Nickname", AxHost.ActiveXInvokeKind.PropertySet).Nickname = value; } }
        public virtual string HashedPassword { get { return this.Ocx("HashedPassword", AxHost.ActiveXInvokeKind.PropertyGet).HashedPassword; } set { this.Ocx("HashedPassword", AxHost.ActiveXInvokeKind.PropertySet).HashedPassword = value; } }
        public virtual int KeepAlivePeriod { get { return this.Ocx("KeepAlivePeriod", AxHost.ActiveXInvokeKind.PropertyGet).KeepAlivePeriod; } set { this.Ocx("KeepAlivePeriod", AxHost.ActiveXInvokeKind.PropertySet).KeepAlivePeriod = value; } }
        public virtual int SignalPort { get { return this.Ocx("SignalPort", AxHost.ActiveXInvokeKind.PropertyGet).SignalPort; } set { this.Ocx("SignalPort", AxHost.ActiveXInvokeKind.PropertySet).SignalPort = value; } }
        public virtual string Version { get { return this.Ocx("Version", AxHost.ActiveXInvokeKind.PropertyGet).Version; } set { this.Ocx("Version", AxHost.ActiveXInvokeKind.PropertySet).Version = value; } }
        /// <summary>
        /// UserName has no setter, so assigning it is a compile error.
        /// </summary>
        public virtual string UserName { get { return this.Ocx("UserName", AxHost.ActiveXInvokeKind.PropertyGet).UserName; } }

        /// <summary>
        /// Handlers are stored in this wrapper and can be added at any time. They fire only once
        /// CreateSink has connected the multicaster to the event source.
        /// </summary>
        public event _IXmppCommEvents_OnLoginResponseEventHandler OnLoginResponse;
        /// <summary>
        /// OnUpdateContactList, OnUpdateMyResource, OnConnectionLost and OnUpdateBlockList use
        /// plain EventHandler with EventArgs, so they carry no data beyond the fact that they
        /// fired.
        /// </summary>
        public event System.EventHandler OnUpdateContactList;
        public event _IXmppCommEvents_OnAddContactRequestEventHandler OnAddContactRequest;
        public event System.EventHandler OnUpdateMyResource;
        public event _IXmppCommEvents_OnUpdateContactStateEventHandler OnUpdateContactState;
        public event System.EventHandler OnConnectionLost;
        public event _IXmppCommEvents_OnChatMessageEventHandler OnChatMessage;
        public event System.EventHandler OnUpdateBlockList;
        public event _IXmppCommEvents_OnMulticastMessageEventHandler OnMulticastMessage;
        public event _IXmppCommEvents_OnOfflineMessageEventHandler OnOfflineMessage;
        public event _IXmppCommEvents_OnOfflineMessageHeadlineEventHandler OnOfflineMessageHeadline;
        public event _IXmppCommEvents_OnContactProfileEventHandler OnContactProfile;
        public event _IXmppCommEvents_OnTypingEventEventHandler OnTypingEvent;
        public event _IXmppCommEvents_OnEmotiphonEventEventHandler OnEmotiphonEvent;
        public event _IXmppCommEvents_OnHeadlineMessageEventHandler OnHeadlineMessage;
        public event _IXmppCommEvents_OnAutoUpdateEventHandler OnAutoUpdate;
        public event _IXmppCommEvents_OnExitChatEventHandler OnExitChat;
        public event _IXmppCommEvents_OnPrivateDataRetrievedEventHandler OnPrivateDataRetrieved;
        public event _IXmppCommEvents_OnGuestAddContactRequestEventHandler OnGuestAddContactRequest;
        public event _IXmppCommEvents_OnFileTransferRequestEventHandler OnFileTransferRequest;
        public event _IXmppCommEvents_OnFileTransferUpdateEventHandler OnFileTransferUpdate;
        public event _IXmppCommEvents_OnFileRequestEventHandler OnFileRequest;
        public event _IXmppCommEvents_OnCreateAccountResponseEventHandler OnCreateAccountResponse;
        public event _IXmppCommEvents_OnXMLEventHandler OnXML;
        public event _IXmppCommEvents_OnUpdateMyNicknameEventHandler OnUpdateMyNickname;
        public event _IXmppCommEvents_OnUpdateContactNicknameEventHandler OnUpdateContactNickname;

        /// <summary>
        /// This guard precedes every access to ocx. For example, calling Login before attaching
        /// throws InvalidActiveXStateException carrying "Login" and MethodInvoke. After attaching,
        /// it returns the same reference on each call.
        /// </summary>
        private XMPPCOMMLib.IXmppComm Ocx(string name, AxHost.ActiveXInvokeKind kind)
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
            // On the COM path the base creates the hosted control, and AxHost then performs the
            // attaching itself. Skipping the base leaves no handle, and the constructor covers
            // that case.
            if (ComStandIn.ComAvailable)
            {
                base.CreateHandle();
            }
        }

        protected override void CreateSink()
        {
            // Marshal.IsComObject decides the linking route: a COM object gets a
            // ConnectionPointCookie on _IXmppCommEvents, and anything else goes through
            // ComStandIn.Advise, whose returned delegate is kept. A null ocx makes IsComObject
            // throw, and the catch discards that failure, so no events arrive.
            try
            {
                this.eventMulticaster = new AxXmppCommEventMulticaster(this);
                if (Marshal.IsComObject(this.ocx))
                {
                    this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(XMPPCOMMLib._IXmppCommEvents));
                }
                else
                {
                    this.unadvise = ComStandIn.Advise(this.ocx, this.eventMulticaster, typeof(XMPPCOMMLib._IXmppCommEvents));
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            // The route is chosen by whether unadvise was set, matching the route CreateSink took.
            // It is nulled after use so that a repeat call does not run it twice. Failures are
            // discarded, including the NullReferenceException that occurs when CreateSink never
            // produced a cookie.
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
                this.ocx = ((XMPPCOMMLib.IXmppComm)(this.GetOcx() ?? ComStandIn.Create(this.GetType())));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// These internal methods pass sender and e through as received. The null check prevents a
        /// NullReferenceException when nobody has subscribed.
        /// </summary>
        internal void RaiseOnOnLoginResponse(object sender, _IXmppCommEvents_OnLoginResponseEvent e) { if (this.OnLoginResponse != null) this.OnLoginResponse(sender, e); }
        internal void RaiseOnOnUpdateContactList(object sender, System.EventArgs e) { if (this.OnUpdateContactList != null) this.OnUpdateContactList(sender, e); }
        internal void RaiseOnOnAddContactRequest(object sender, _IXmppCommEvents_OnAddContactRequestEvent e) { if (this.OnAddContactRequest != null) this.OnAddContactRequest(sender, e); }
        internal void RaiseOnOnUpdateMyResource(object sender, System.EventArgs e) { if (this.OnUpdateMyResource != null) this.OnUpdateMyResource(sender, e); }
        internal void RaiseOnOnUpdateContactState(object sender, _IXmppCommEvents_OnUpdateContactStateEvent e) { if (this.OnUpdateContactState != null) this.OnUpdateContactState(sender, e); }
        internal void RaiseOnOnConnectionLost(object sender, System.EventArgs e) { if (this.OnConnectionLost != null) this.OnConnectionLost(sender, e); }
        internal void RaiseOnOnChatMessage(object sender, _IXmppCommEvents_OnChatMessageEvent e) { if (this.OnChatMessage != null) this.OnChatMessage(sender, e); }
        internal void RaiseOnOnUpdateBlockList(object sender, System.EventArgs e) { if (this.OnUpdateBlockList != null) this.OnUpdateBlockList(sender, e); }
        internal void RaiseOnOnMulticastMessage(object sender, _IXmppCommEvents_OnMulticastMessageEvent e) { if (this.OnMulticastMessage != null) this.OnMulticastMessage(sender, e); }
        internal void RaiseOnOnOfflineMessage(object sender, _IXmppCommEvents_OnOfflineMessageEvent e) { if (this.OnOfflineMessage != null) this.OnOfflineMessage(sender, e); }
        internal void RaiseOnOnOfflineMessageHeadline(object sender, _IXmppCommEvents_OnOfflineMessageHeadlineEvent e) { if (this.OnOfflineMessageHeadline != null) this.OnOfflineMessageHeadline(sender, e); }
        internal void RaiseOnOnContactProfile(object sender, _IXmppCommEvents_OnContactProfileEvent e) { if (this.OnContactProfile != null) this.OnContactProfile(sender, e); }
        internal void RaiseOnOnTypingEvent(object sender, _IXmppCommEvents_OnTypingEventEvent e) { if (this.OnTypingEvent != null) this.OnTypingEvent(sender, e); }
        internal void RaiseOnOnEmotiphonEvent(object sender, _IXmppCommEvents_OnEmotiphonEventEvent e) { if (this.OnEmotiphonEvent != null) this.OnEmotiphonEvent(sender, e); }
        internal void RaiseOnOnHeadlineMessage(object sender, _IXmppCommEvents_OnHeadlineMessageEvent e) { if (this.OnHeadlineMessage != null) this.OnHeadlineMessage(sender, e); }
        internal void RaiseOnOnAutoUpdate(object sender, _IXmppCommEvents_OnAutoUpdateEvent e) { if (this.OnAutoUpdate != null) this.OnAutoUpdate(sender, e); }
        internal void RaiseOnOnExitChat(object sender, _IXmppCommEvents_OnExitChatEvent e) { if (this.OnExitChat != null) this.OnExitChat(sender, e); }
        internal void RaiseOnOnPrivateDataRetrieved(object sender, _IXmppCommEvents_OnPrivateDataRetrievedEvent e) { if (this.OnPrivateDataRetrieved != null) this.OnPrivateDataRetrieved(sender, e); }
        internal void RaiseOnOnGuestAddContactRequest(object sender, _IXmppCommEvents_OnGuestAddContactRequestEvent e) { if (this.OnGuestAddContactRequest != null) this.OnGuestAddContactRequest(sender, e); }
        internal void RaiseOnOnFileTransferRequest(object sender, _IXmppCommEvents_OnFileTransferRequestEvent e) { if (this.OnFileTransferRequest != null) this.OnFileTransferRequest(sender, e); }
        internal void RaiseOnOnFileTransferUpdate(object sender, _IXmppCommEvents_OnFileTransferUpdateEvent e) { if (this.OnFileTransferUpdate != null) this.OnFileTransferUpdate(sender, e); }
        internal void RaiseOnOnFileRequest(object sender, _IXmppCommEvents_OnFileRequestEvent e) { if (this.OnFileRequest != null) this.OnFileRequest(sender, e); }
        internal void RaiseOnOnCreateAccountResponse(object sender, _IXmppCommEvents_OnCreateAccountResponseEvent e) { if (this.OnCreateAccountResponse != null) this.OnCreateAccountResponse(sender, e); }
        internal void RaiseOnOnXML(object sender, _IXmppCommEvents_OnXMLEvent e) { if (this.OnXML != null) this.OnXML(sender, e); }
        internal void RaiseOnOnUpdateMyNickname(object sender, _IXmppCommEvents_OnUpdateMyNicknameEvent e) { if (this.OnUpdateMyNickname != null) this.OnUpdateMyNickname(sender, e); }
        internal void RaiseOnOnUpdateContactNickname(object sender, _IXmppCommEvents_OnUpdateContactNicknameEvent e) { if (this.OnUpdateContactNickname != null) this.OnUpdateContactNickname(sender, e); }
    }
}
