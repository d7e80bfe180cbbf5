/*
 * Wraps the ActiveX XMPP component held in Communication.Xmpp for MessagesManager. It configures
 * the component from Communication.Settings, forwards outgoing calls to it, and turns the
 * component's events into this class's own EventHandler events. Init must run first: it seeds the
 * lastLogin timestamp, pushes configuration and subscribes the component events once, and
 * XmppLogin pushes the configuration again before each login. Incoming chat, multicast and typing
 * events are repacked into object arrays passed as the sender argument. Successful login responses
 * refresh lastLogin, which IsCloseToLoginTime and IsFederatedOfflineMessage measure against. Most
 * outgoing wrappers trace and rethrow failures, while the event handlers trace them and report
 * them through Communication.OnErrorMessage.
 */
using System;
using System.Diagnostics;
using AxXMPPCOMMLib;
using ZenvaBex;

namespace Daltalor.BO
{
    public partial class MessagesManager
    {  
        /// <summary>
        /// Guards initializeXmppEvents so the component events are subscribed only once per
        /// instance. It is set on the first call and never reset, so calling Init again adds no
        /// second copy of any handler, and each component event still reaches one handler.
        /// </summary>
        private bool alreadyInited = false;

        /// <summary>
        /// Seeds the login timestamp before anything else, so IsCloseToLoginTime and
        /// IsFederatedOfflineMessage find an entry for AccountType.Daltalor even before the first
        /// login response. Without it, lastLogin[type] would throw KeyNotFoundException.
        /// </summary>
        public void   Init()
        {
            lastLogin[AccountType.Daltalor] = DateTime.Now;

            try
            {
                // Configuration runs before events are wired and before IgnoreResource is set.
                // setXmppConfiguration itself sets IgnoreResource to true, and the true assigned
                // afterwards is the value left in effect after Init.
                setXmppConfiguration();
                initializeXmppEvents();
                initializeFedIMEvents();
                XmppIgnoreResource = true;

            }
            catch (Exception ex)
            {
                // The message is traced only when the trace switch is at Verbose level. The bare
                // throw then rethrows the original exception, so the caller of Init sees the
                // failure from whichever step failed.
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Pushes transport, server, STUN credentials, NAT traversal servers, optional HTTP proxy
        /// and domain from Communication.Settings into the component. This runs in Init and again
        /// on every XmppLogin, so settings changed between logins take effect. It also sets
        /// IgnoreResource to true each time.
        /// </summary>
        private void setXmppConfiguration()
        {      
            // Server name and port come from XmppDomain and XmppPort, while the component's Domain
            // property is set further down from the separate XmppComm_Domain setting, so the two
            // values can differ.
            Communication.Xmpp.TransportMode(Communication.Settings.XmppTransportMode);
            Communication.Xmpp.SetServer(Communication.Settings.XmppDomain, Communication.Settings.XmppPort);

            // The STUN username and password are those of the Daltalor account, the same entry
            // used as the local user id across this class.
            Communication.Xmpp.SetStunUsernamePasswordRealm(Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId, Communication.Settings.Credentials[(int)AccountType.Daltalor].Password, Communication.Settings.XmppComm_RealmStunPassServer);

            // Each kConnectionType value is cast back to int, which equals the matching
            // EServerType constant, to select the slot being filled. Of the slots set here and in
            // the proxy block below, only the relay TCP slot gets true as the final argument.
            Communication.Xmpp.SetNATTraversalServer((int)kConnectionType.pass, Communication.Settings.XmppComm_ServerStunPassAddr, Communication.Settings.XmppComm_ServerStunPassPort, false);
            Communication.Xmpp.SetNATTraversalServer((int)kConnectionType.udp, Communication.Settings.XmppComm_ServerStunUdpAddr, Communication.Settings.XmppComm_ServerStunUdpPort, false);
            Communication.Xmpp.SetNATTraversalServer((int)kConnectionType.relayUdp, Communication.Settings.XmppComm_ServerStunRelayUdpAddr, Communication.Settings.XmppComm_ServerStunRelayUdpPort, false);
            Communication.Xmpp.SetNATTraversalServer((int)kConnectionType.relayTcp, Communication.Settings.XmppComm_ServerStunRelayTcpAddr, Communication.Settings.XmppComm_ServerStunRelayTcpPort, true);

            // The HTTP proxy slot is filled only when the proxy is enabled, its address is
            // non-null and its port is nonzero, because Convert.ToBoolean on an int is false for 0
            // and true otherwise. For example, UseHttpProxy true with HttpProxy set and HttpPort 0
            // skips both proxy calls.
            if (Communication.Settings.UseHttpProxy && Communication.Settings.HttpProxy != null && Convert.ToBoolean(Communication.Settings.HttpPort))
            {
                Communication.Xmpp.SetNATTraversalServer((int)kConnectionType.http, Communication.Settings.HttpProxy, Communication.Settings.HttpPort, false);
                // The proxy domain is always passed as an empty string here, whereas
                // XmppSetHttpProxyAuthentication forwards a domain chosen by its caller.
                Communication.Xmpp.SetHttpProxyAuthentication(Communication.Settings.HttpUser, Communication.Settings.HttpPassword, "");
            }         

            Communication.Xmpp.Domain = Communication.Settings.XmppComm_Domain;

            Communication.Xmpp.IgnoreResource = true;
        }
    
        // Initialize all events from the Xmpp Component
        private void initializeXmppEvents()
        {
            if (alreadyInited) return;
            alreadyInited = true;

            // OnConnectionLost, OnUpdateMyResource and OnUpdateBlockList use the plain
            // EventHandler signature; the other subscriptions use the component's typed delegates,
            // whose event args carry the payload the handlers below unpack.
            Communication.Xmpp.OnConnectionLost += new EventHandler(XmppComm_OnConnectionLost);
            Communication.Xmpp.OnUpdateMyResource += new EventHandler(XmppComm_OnUpdateMyResource);
            Communication.Xmpp.OnChatMessage += new AxXMPPCOMMLib._IXmppCommEvents_OnChatMessageEventHandler(Xmpp_OnChatMessageEvent);
            Communication.Xmpp.OnMulticastMessage += new AxXMPPCOMMLib._IXmppCommEvents_OnMulticastMessageEventHandler(Xmpp_OnMulticastMessageEvent);
            Communication.Xmpp.OnFileTransferRequest += new AxXMPPCOMMLib._IXmppCommEvents_OnFileTransferRequestEventHandler(Xmpp_OnFileTransferRequestEvent);
            Communication.Xmpp.OnFileTransferUpdate += new AxXMPPCOMMLib._IXmppCommEvents_OnFileTransferUpdateEventHandler(Xmpp_OnFileTransferUpdateEvent);
            Communication.Xmpp.OnHeadlineMessage += new AxXMPPCOMMLib._IXmppCommEvents_OnHeadlineMessageEventHandler(Xmpp_OnHeadlineMessageEvent);
            Communication.Xmpp.OnLoginResponse += new AxXMPPCOMMLib._IXmppCommEvents_OnLoginResponseEventHandler(Xmpp_OnLoginResponseEvent);
            Communication.Xmpp.OnOfflineMessage += new AxXMPPCOMMLib._IXmppCommEvents_OnOfflineMessageEventHandler(Xmpp_OnOfflineMessageEvent);
            Communication.Xmpp.OnOfflineMessageHeadline += new AxXMPPCOMMLib._IXmppCommEvents_OnOfflineMessageHeadlineEventHandler(Xmpp_OnOfflineMessageHeadlineEvent);
            Communication.Xmpp.OnPrivateDataRetrieved += new AxXMPPCOMMLib._IXmppCommEvents_OnPrivateDataRetrievedEventHandler(Xmpp_OnPrivateDataRetrievedEvent);
            Communication.Xmpp.OnTypingEvent += new AxXMPPCOMMLib._IXmppCommEvents_OnTypingEventEventHandler(Xmpp_OnTypingEventEvent);
            Communication.Xmpp.OnUpdateBlockList += new EventHandler(XmppComm_OnUpdateBlockList);
            Communication.Xmpp.OnUpdateMyNickname += new _IXmppCommEvents_OnUpdateMyNicknameEventHandler(Xmpp_OnUpdateMyNickname);
        }      
        
        // Methods

        // Xmpp call methods definition
        public void XmppAcceptFileRequest(int nFileId, string sFileName, bool bAccept) 
        {
            // Like the pass-through wrappers that follow, this forwards its arguments unchanged to
            // the component; on failure it traces the message at Verbose level and rethrows to the
            // caller.
            try
            {
                Communication.Xmpp.AcceptFileRequest(nFileId, sFileName, bAccept);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppAcceptFileTransfer(int nFileId, string sFileName, bool bAccept) 
        {
            try
            {
                Communication.Xmpp.AcceptFileTransfer(nFileId, sFileName, bAccept);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppCancelFileTransfer(int nFileId) 
        {
            try
            {
                Communication.Xmpp.CancelFileTransfer(nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// Returns the chat id the component allocates; that int is the kind of value the iChatID
        /// parameters of the send, typing, exit and participant calls below take.
        /// </summary>
        public int XmppCreateChatSession() 
        {
            try
            {
                return Communication.Xmpp.CreateChatSession();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppFileTransferMode(string sFileTransferMode) 
        { 
        }

        /// <summary>
        /// The component result is cast to object[] before being returned as object, so a result of
        /// any other type throws InvalidCastException, which is traced and rethrown like any other
        /// failure.
        /// </summary>
        public object XmppGetChatSessionParticipants(int iChatID) 
        {
            try
            {
                return (object[])Communication.Xmpp.GetChatSessionParticipants(iChatID);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// The HTTP proxy getters read from the component, not from Communication.Settings, so they
        /// return whatever the component itself holds.
        /// </summary>
        public string XmppGetHttpProxyAddr() 
        {
            try
            {
                return Communication.Xmpp.GetHttpProxyAddr();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public string XmppGetHttpProxyDomain() 
        {
            try
            {
                return Communication.Xmpp.GetHttpProxyDomain();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public string XmppGetHttpProxyPassword() 
        {
            try
            {
                return Communication.Xmpp.GetHttpProxyPassword();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public int XmppGetHttpProxyPort() 
        {
            try
            {
                return Communication.Xmpp.GetHttpProxyPort();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public string XmppGetHttpProxyUserName() 
        {
            try
            {
                return Communication.Xmpp.GetHttpProxyUserName();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// The transfer getters query the component afresh for the given file id on every call;
        /// nothing about a transfer is cached in this class.
        /// </summary>
        public string XmppGetTransferFile(int nFileId) 
        {
            try
            {
                return Communication.Xmpp.GetTransferFile(nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public string XmppGetTransferPartner(int nFileId) 
        {
            try
            {
                return Communication.Xmpp.GetTransferPartner(nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public int XmppGetTransferProgress(int nFileId) 
        {
            try
            {
                return Communication.Xmpp.GetTransferProgress(nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public int XmppGetTransferSize(int nFileId) 
        {
            try
            {
                return Communication.Xmpp.GetTransferSize(nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// The state strings returned here are the same values Xmpp_OnFileTransferUpdateEvent
        /// compares against to decide that a transfer has finished.
        /// </summary>
        public string XmppGetTransferState(int nFileId) 
        {
            try
            {
                return Communication.Xmpp.GetTransferState(nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public bool XmppIsInbound(int nFileId) 
        {
            try
            {
                return Communication.Xmpp.IsInbound(nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public bool XmppIsLoggedIn() 
        {
            try
            {
                // The same component check decides success in Xmpp_OnLoginResponseEvent.
                return Communication.Xmpp.IsLoggedIn();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppLogin(string sUserName, string sPassword, string sResource) 
        {
            try
            {
                // If setXmppConfiguration throws, Login is never called and the exception is
                // traced and rethrown the same way as a failed Login. Login itself returns
                // nothing; the outcome is handled in Xmpp_OnLoginResponseEvent.
                setXmppConfiguration();   
                Communication.Xmpp.Login(sUserName, sPassword, sResource);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppLogout() 
        {
            try
            {
                // SignIn is cleared before Logout, so it is already false if Logout throws;
                // IgnoredContacts is cleared only when Logout returns without an exception.
                Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn = false;
                Communication.Xmpp.Logout();
                ContactsManager.IgnoredContacts.Clear();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppRemoveOfflineMessage(string sJid, string sMsgID) 
        {
            try
            {
                Communication.Xmpp.RemoveOfflineMessage(sJid, sMsgID);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public int XmppRequestFile(string sJid, string sFileName) 
        {
            try
            {
                // Returns the component's int id for the requested transfer; failures are rethrown
                // here, unlike in XmppSendFile.
                return Communication.Xmpp.RequestFile(sJid, sFileName);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppRetrieveOfflineMessage(string sUserId) 
        {
            try
            {
                Communication.Xmpp.RetrieveOfflineMessage(sUserId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppRetrievePrivateData(string sName, string sNameSpace) 
        {
            try
            {
                // Nothing is returned by this call; retrieved data is handled in
                // Xmpp_OnPrivateDataRetrievedEvent, which acts only on the names Avatar and
                // Details.
                Communication.Xmpp.RetrievePrivateData(sName, sNameSpace);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSendChatMessage(int iChatID, string sJid, string sMsg) 
        {
            try
            {
                Communication.Xmpp.SendChatMessage(iChatID, sJid, sMsg);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSendChatMessageHTML(int iChatID, string sJid, string sMsg, string sHtml) 
        {
            try
            {
                // Both a plain body and an HTML body are forwarded, so the component receives both
                // forms of the same message.
                Communication.Xmpp.SendChatMessageHTML(iChatID, sJid, sMsg, sHtml);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSendEmotiphon(int iChatID, string sJid, string sEmotiphon) 
        {
            try
            {
                Communication.Xmpp.SendEmotiphon(iChatID, sJid, sEmotiphon);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSendExitChat(int iChatID, object vJID) 
        {
            try
            {
                // The JID is typed object here and in the multicast sends and is passed through
                // without conversion.
                Communication.Xmpp.SendExitChat(iChatID, vJID);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public int XmppSendFile(string sJid, string sFileName) 
        {
            try
            {
                return Communication.Xmpp.SendFile(sJid, sFileName);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                // Unlike the other wrappers, a failure here is traced and swallowed and 0 is
                // returned, so callers get 0 instead of an exception.
                return 0;
            }
        }

        public void XmppSendMulticastMessage(int iChatID, object vJID, string sMsg) 
        {
            try
            {
                Communication.Xmpp.SendMulticastMessage(iChatID, vJID, sMsg);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSendMulticastMessageHTML(int iChatID, object vJID, string sMsg, string sHtml) 
        {
            try
            {
                Communication.Xmpp.SendMulticastMessageHTML(iChatID, vJID, sMsg, sHtml);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSendTypingEvent(int iChatID, string sJid, bool bStart) 
        {
            try
            {
                // When Settings.SendTyping is false the component is not called at all, so neither
                // start nor stop notifications go out, while no error is raised either.
                if (Communication.Settings.SendTyping)
                    Communication.Xmpp.SendTypingEvent(iChatID, sJid, bStart);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSetHttpProxy(string sAddr, int uPort) 
        { 
        }

        public void XmppSetHttpProxyAuthentication(string sUserName, string sPassword, string sDomain) 
        {
            try
            {
                // Forwards a caller-chosen domain, whereas setXmppConfiguration passes an empty
                // one; the next XmppLogin again applies the proxy credentials from Settings
                // whenever the proxy condition there holds.
                Communication.Xmpp.SetHttpProxyAuthentication(sUserName, sPassword, sDomain);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSetServer(string sServerName, int iServerPort) 
        {
            try
            {
                // The server set here lasts only until the next XmppLogin, because
                // setXmppConfiguration calls SetServer again with the values from Settings.
                Communication.Xmpp.SetServer(sServerName, iServerPort);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSetStunServer(string sStunAddr, int iStunPort) 
        { 
        }

        public void XmppSetTlsTurnServer(string sName, int iPort) 
        { 
        }

        public void XmppStorePrivateData(string sName, string sNameSpace, string sData) 
        {
            try
            {
                // An empty string is replaced by a single space, so the component always receives
                // at least one character. A null sData throws at Length, and that exception is
                // traced and rethrown.
                if (sData.Length == 0)
                    sData = " ";

                Communication.Xmpp.StorePrivateData(sName, sNameSpace, sData);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppSetVideoSupport(bool pSupport) 
        {
            try
            {
                Communication.Xmpp.SetVideoSupport(pSupport);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppAddContact(string contactId, string contactFirstName, string contactLastName, string contactDisplayName, string grupName)
        {
            try
            {
                Communication.Xmpp.AddContact(contactId, contactFirstName, contactLastName, contactDisplayName, grupName);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void XmppTransportMode(string sTransportMode) 
        {
            try
            {
                // The mode set here lasts only until the next XmppLogin, which applies
                // Settings.XmppTransportMode again.
                Communication.Xmpp.TransportMode(sTransportMode);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        // Xmpp events
        // These are fired when the AxXmpp component fires their event
        private void Xmpp_OnUpdateMyNickname(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnUpdateMyNicknameEvent e)
        {
            // The component's event args are discarded; subscribers learn only that the nickname
            // changed and can read the new value through XmppDisplayName.
            if (OnMyNicknameUpdated != null){
                OnMyNicknameUpdated.Invoke();
            }
        }

        public void Xmpp_OnChatMessageEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnChatMessageEvent e)
        {
            try
            {
                // e.v is cast to an object array and indexed up to josn[3], so it needs at least
                // four items; a shorter array or a value of another type throws and is reported
                // through the catch below.
                object[] josn = (object[])e.v; 
                
                object[] data = new object[6];
                // The component fields are reordered: data[0] is the constant 1, data[1] is
                // josn[1], data[2] the local Daltalor user id, data[3] is josn[2], data[4] is
                // josn[0] and data[5] is josn[3], the field checked for the protocol marker.
                data[0] = 1;
                data[1] = josn[1];
                data[2] = Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
                data[3] = josn[2];
                data[4] = josn[0];
                data[5] = josn[3];

                // Messages whose josn[3] contains the marker go to DaltalorProtocolReceived
                // instead of ChatMessageReceived. A null josn[3] is treated as an ordinary chat
                // message. The data array is passed as the sender argument, with null EventArgs.
                if (josn[3]!=null && josn[3].ToString().Contains("[DaltalorCommProtocol]"))
                    OnDaltalorProtocolReceived(data, null);
                else OnChatMessageReceived(data, null);
                
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                // The exception is reported and not rethrown, so it does not travel back to the
                // component that raised the event.
                Communication.OnErrorMessage(ex, null);
            }
        }

        public void Xmpp_OnMulticastMessageEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnMulticastMessageEvent e)
        {
            try
            {
                object[] josn = (object[])e.v; 

                // Same layout as a chat message plus one slot: data[6] is josn[4], so e.v must
                // hold at least five items here. Multicast messages carrying the marker also go to
                // DaltalorProtocolReceived.
                object[] data = new object[7];
                data[0] = 1;
                data[1] = josn[1];
                data[2] = Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
                data[3] = josn[2];
                data[4] = josn[0];
                data[5] = josn[3];
                data[6] = josn[4];

                if (josn[3] != null && josn[3].ToString().Contains("[DaltalorCommProtocol]"))
                    OnDaltalorProtocolReceived(data, null);
                else OnChatMessageReceived(data, null);
                
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        private void XmppComm_OnConnectionLost(object sender, EventArgs e)
        {
            try
            {
                // Both arguments are null, so DaltalorConnectionLost subscribers receive no detail
                // about the cause.
                OnDaltalorConnectionLost(null, null);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        private void XmppComm_OnUpdateBlockList(object sender, EventArgs e)
        {
            try
            {
                // Any change to the block list triggers a full reload of the Daltalor ignore list
                // through NetworkManager.
                NetworkManager.LoadDaltalorIgnoreList();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        internal void Xmpp_OnEmotiphonEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnEmotiphonEventEvent e)
        {
        }

        internal void Xmpp_OnExitChatEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnExitChatEvent e)
        {
        }

        internal void Xmpp_OnFileRequestEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnFileRequestEvent e)
        {
            try
            {
                string msg = "Do you want to transfer the request file" + Communication.Xmpp.GetTransferFile(e.nFileId) + " from " + Communication.Xmpp.GetTransferPartner(e.nFileId);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        public void Xmpp_OnFileTransferRequestEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnFileTransferRequestEvent e)
        {
            try
            {
                string sName = Communication.Xmpp.GetTransferFile(e.nFileId);
                string sFrom = Communication.Xmpp.GetTransferPartner(e.nFileId);
                int nSize = Communication.Xmpp.GetTransferProgress(e.nFileId);
                string sState = Communication.Xmpp.GetTransferState(e.nFileId);
                int port = Communication.Xmpp.FileTransferPort;

                System.Diagnostics.Debug.WriteLine("File Transfer Request: " + e.nFileId); 

                // The file id itself is the sender of FileTransferRequest, boxed as an int, with
                // null EventArgs; subscribers use that id with the transfer wrappers above.
                OnFileTransferRequest(e.nFileId, null);
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        public void Xmpp_OnFileTransferUpdateEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnFileTransferUpdateEvent e)
        {
            try
            {
                // Only these six exact, case-sensitive state strings count as a finished transfer;
                // for any other state this handler raises no event. The strings must match the
                // component's output character for character.
                string state = Communication.Xmpp.GetTransferState(e.nFileId);
                if (state == "error" || state == "request rejected" || state == "aborded" || state == "receive complete" || state == "send complete" || state == "disconnected")
                {
                    // Subscribers of FileTransferEnded receive a two-item array of file id and
                    // final state, for example [5, "send complete"].
                    object[] data = new object[2];
                    data[0] = e.nFileId;
                    data[1] = state;
                    OnFileTransferEnded(data, null);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        public void Xmpp_OnHeadlineMessageEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnHeadlineMessageEvent e)
        {
            try
            {
                // Live headline messages are raised through XmppOfflineHeadlineMessage, with
                // data[0] holding the HTML text and data[1] the plain text.
                object[] data = new object[2];
                data[0] = e.bstrHtmlMessage;
                data[1] = e.bstrMessage;
                OnXmppOfflineHeadlineMessage(data, null);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        /// <summary>
        /// Static, so subscriptions are shared by every MessagesManager instance; it is raised with
        /// the resized avatar image from Xmpp_OnPrivateDataRetrievedEvent.
        /// </summary>
        public static event UpdateAvatarHandler UpdateFromOldAvatar;

        /// <summary>
        /// Logs in with the stored Daltalor user id and password under the fixed resource name
        /// office, going through XmppLogin so configuration is pushed first.
        /// </summary>
        public void Register()
        {
            XmppLogin(Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId, Communication.Settings.Credentials[(int)AccountType.Daltalor].Password, "office");
        }

        public delegate void OnMyNicknameUpdatedFunc();
        /// <summary>
        /// A public delegate field rather than an event, so it stays null until assigned and any
        /// holder of the object can overwrite or invoke it; Xmpp_OnUpdateMyNickname calls it with
        /// no arguments.
        /// </summary>
        public OnMyNicknameUpdatedFunc OnMyNicknameUpdated;

        /// <summary>
        /// Returns true when the last Daltalor login, or the Init time, is at most 7 seconds ago.
        /// Any other account type always returns true.
        /// </summary>
        public bool IsCloseToLoginTime(AccountType type)
        { 
            DateTime lastLoginTime;
            switch (type) { 
                case AccountType.Daltalor:
                    lastLoginTime = lastLogin[type];
                    break;
                default:
                    return true;
            }

           // The comparison is inclusive: with the last login at 10:00:00, a check at 10:00:07
           // returns true and one at 10:00:07.5 returns false.
           return ((DateTime.Now - lastLoginTime).TotalSeconds <= 7);
        }
        /// <summary>
        /// Same lookup as IsCloseToLoginTime but with a 4-second window, and any non-Daltalor type
        /// returns false instead of true. Example: last login at 10:00:00 and a check at 10:00:05
        /// give 5 seconds, so IsCloseToLoginTime returns true while this returns false.
        /// </summary>
        public bool IsFederatedOfflineMessage(AccountType type)
        {
            DateTime lastLoginTime;
            switch (type)
            {
                case AccountType.Daltalor:
                    lastLoginTime = lastLogin[type];
                    break;
                default:
                    return false;
            }

            return ((DateTime.Now - lastLoginTime).TotalSeconds <= 4);
        }

        /// <summary>
        /// Holds one timestamp per account type. Init and successful login responses write the
        /// Daltalor entry; reading it before Init throws.
        /// </summary>
        System.Collections.Generic.SortedList<AccountType, DateTime> lastLogin = new System.Collections.Generic.SortedList<AccountType, DateTime>();

        public void Xmpp_OnLoginResponseEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnLoginResponseEvent e)
        {
            try
            {
                // Success is judged by asking the component IsLoggedIn rather than by reading the
                // event args. Only a successful response refreshes lastLogin, so the 7- and
                // 4-second windows restart at each successful login and not after a failed one.
                if (Communication.Xmpp.IsLoggedIn())
                {
                    lastLogin[AccountType.Daltalor] = DateTime.Now;

                    // The login result is passed as the sender, boxed as a bool, with null
                    // EventArgs.
                    OnDaltalorXmppLoginResponse(true, null);
                }
                else OnDaltalorXmppLoginResponse(false, null);
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        public void Xmpp_OnOfflineMessageEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnOfflineMessageEvent e)
        {
            try
            {
                object[] josn = (object[])e.v; 

                // josn[3] is read without a null check here, so a null fourth item throws and is
                // reported through OnErrorMessage instead of reaching XmppOfflineMessage.
                if (josn[3].ToString().Contains("incearca folosirea unor functii"))
                {
                    // message was received from the guest
                    return;
                }

                // Unlike live chat messages, offline messages are passed on as the raw component
                // array, with no repacking and no protocol-marker check.
                OnXmppOfflineMessage(josn, null);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        public void Xmpp_OnOfflineMessageHeadlineEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnOfflineMessageHeadlineEvent e)
        {
            object[] data = (object[])e.v;
        }

        public void Xmpp_OnPrivateDataRetrievedEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnPrivateDataRetrievedEvent e)
        {
            object[] data = (object[])e.v;
            try
            {
                // Dispatches on the item name in data[0]; the stored content is in data[2]. Names
                // other than Avatar and Details are ignored without error.
                switch (data[0].ToString())
                {
                    case "Avatar":
                        {                            
                            System.Drawing.Image img = NetworkManager.StringToImage(data[2].ToString());
                            // A null image from StringToImage skips the resize, the upload and the
                            // UpdateFromOldAvatar event.
                            if (img != null)
                            {
                                // The image is scaled to 72 by 72 pixels before upload, and that
                                // resized image is the one UpdateFromOldAvatar subscribers
                                // receive.
                                img = NetworkManager.ResizeBitmap((System.Drawing.Bitmap)img, 72, 72);
                                NetworkManager.UploadAvatar(Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId, img);
                                UpdateFromOldAvatar(img);
                            }
                            break;
                        }
                    case "Details":
                        {
                            // The Details content is handed to NetworkManager.SaveOldDetails as a
                            // string, without any parsing here.
                            NetworkManager.SaveOldDetails(data[2].ToString());
                            break;
                        }
                }
                
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        public void Xmpp_OnTypingEventEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnTypingEventEvent e)
        {
            try
            {
                object[] josn = (object[])e.v; 

                // Five slots are allocated but only four are filled: data[0] is 1, data[1] is
                // josn[1], data[2] the local user id and data[3] is josn[2]; data[4] stays null.
                object[] data = new object[5];
                data[0] = 1;
                data[1] = josn[1];
                data[2] = Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
                data[3] = josn[2];

                OnTypingEvent(data, null);
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        private void XmppComm_OnUpdateMyResource(object sender, EventArgs e)
        {
            try
            {
                // When the component reports a change to this client's own resource, the contacts
                // side reads it again through XmppGetMyResource.
                Communication.Contacts.XmppGetMyResource();
            }

            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
                Communication.OnErrorMessage(ex, null);
            }
        }

        internal void Xmpp_OnXMLEvent(object sender, AxXMPPCOMMLib._IXmppCommEvents_OnXMLEvent e)
        {
        }

        // End Xmpp events

        // Xmpp internal properties definition
        public string XmppAvatar
        {
            get { return Communication.Xmpp.Avatar; }
            set 
            { 
                // Null or empty values are ignored without error, so the avatar cannot be cleared
                // through this property. A non-empty value is set on the component and then stored
                // as private data named Avatar, with the local user id as namespace, which is the
                // name Xmpp_OnPrivateDataRetrievedEvent matches on.
                if (value != null && value.Length > 0) 
                {
                    Communication.Xmpp.Avatar = value;
                    XmppStorePrivateData("Avatar", Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId, value);
                }
            }
        }

        public string XmppDisplayName 
        {
            // The display name maps onto the component's Nickname property.
            get { return Communication.Xmpp.Nickname; }
            set { Communication.Xmpp.Nickname = value; }
        }   

        public string XmppDomain
        {
            get { return Communication.Xmpp.Domain; }
            set { Communication.Xmpp.Domain = value; }
        }

        public int XmppFileTransferPort
        {
            get { return Communication.Xmpp.FileTransferPort; }
            set { Communication.Xmpp.FileTransferPort = value; }
        }
          
        public string XmppHashedPassword
        {
            get { return Communication.Xmpp.HashedPassword; }
            set { Communication.Xmpp.HashedPassword = value; }
        }   

        public bool XmppIgnoreResource
        {
            // setXmppConfiguration sets this to true on every XmppLogin, so a false value set here
            // lasts only until the next login.
            get { return Communication.Xmpp.IgnoreResource; }
            set { Communication.Xmpp.IgnoreResource = value; }
        }

        public int XmppKeepAlivePeriod
        {
            get { return Communication.Xmpp.KeepAlivePeriod; }
            set { Communication.Xmpp.KeepAlivePeriod = value; }
        }

        public int XmppSignalPort
        {
            get { return Communication.Xmpp.SignalPort; }
            set { Communication.Xmpp.SignalPort = value; }
        }

        public string XmppUserName
        {
            // Read-only; nothing in this class assigns the user name.
            get { return Communication.Xmpp.UserName; }
        }

        public string XmppVersion
        {
            get { return Communication.Xmpp.Version; }
            set { Communication.Xmpp.Version = value; }
        }

        // Events
        public event EventHandler EmailEvent;
        public void OnEmailEvent(Object sender, EventArgs e)
        {
            // Each On method below raises its event only when it has subscribers, and does nothing
            // otherwise. The methods are public, so code outside this class can raise these events
            // too.
            if (EmailEvent != null)
                EmailEvent(sender, e);
        }

        public event EventHandler InternalContactsUpdated;
        public void OnInternalContactsUpdated(Object sender, EventArgs e)
        {
            if (InternalContactsUpdated != null)
                InternalContactsUpdated(sender, e);
        }

        public event EventHandler DaltalorConnectionLost;
        public void OnDaltalorConnectionLost(Object sender, EventArgs e)
        {
            // Raised from XmppComm_OnConnectionLost with a null sender and null EventArgs.
            if (DaltalorConnectionLost != null)
                DaltalorConnectionLost(sender, e);
        }  
        
        public event EventHandler DaltalorXmppLoginResponse;
        public void OnDaltalorXmppLoginResponse(Object sender, EventArgs e)
        {
            // Its sender is a boxed bool: true after a successful login response and false
            // otherwise.
            if (DaltalorXmppLoginResponse != null)
                DaltalorXmppLoginResponse(sender, e);
        }

        public event EventHandler ResponseLoginFinished;
        public void OnResponseLoginFinished(Object sender, EventArgs e)
        {
            if (ResponseLoginFinished != null)
                ResponseLoginFinished(sender, e);
        }

        public event EventHandler ImLogginResponse;
        public void OnImLogginResponse(Object sender, EventArgs e)
        {
            if (ImLogginResponse != null)
                ImLogginResponse(sender, e);
        }

        public event EventHandler ChatMessageReceived;
        public void OnChatMessageReceived(Object sender, EventArgs e)
        {
            // Receives live chat and multicast messages without the protocol marker; the sender is
            // the object array built by the message handlers above.
            if (ChatMessageReceived != null)
                ChatMessageReceived(sender, e);
        }

        public event EventHandler DaltalorProtocolReceived;
        public void OnDaltalorProtocolReceived(Object sender, EventArgs e)
        {
            // Receives the messages that carry the protocol marker, with the same object array
            // layout as ChatMessageReceived.
            if (DaltalorProtocolReceived != null)
                DaltalorProtocolReceived(sender, e);
        }

        public event EventHandler TypingEvent;
        public void OnTypingEvent(Object sender, EventArgs e)
        {
            // Its sender is the five-slot array from Xmpp_OnTypingEventEvent, whose last slot is
            // null.
            if (TypingEvent != null)
                TypingEvent(sender, e);
        }

        public event EventHandler XmppOfflineHeadlineMessage;
        public void OnXmppOfflineHeadlineMessage(Object sender, EventArgs e)
        {
            // Its sender is a two-item array of HTML text and plain text from
            // Xmpp_OnHeadlineMessageEvent.
            if (XmppOfflineHeadlineMessage != null)
                XmppOfflineHeadlineMessage(sender, e);
        }

        public event EventHandler XmppOfflineMessage;
        public void OnXmppOfflineMessage(Object sender, EventArgs e)
        {
            // Its sender is the component's raw offline message array, apart from the messages
            // that Xmpp_OnOfflineMessageEvent drops.
            if (XmppOfflineMessage != null)
                XmppOfflineMessage(sender, e);
        }

        public event EventHandler FileTransferUpdate;
        public void OnFileTransferUpdate(Object sender, EventArgs e)
        {
            if (FileTransferUpdate != null)
                FileTransferUpdate(sender, e);
        }

        public event EventHandler FileTransferRequest;
        public void OnFileTransferRequest(Object sender, EventArgs e)
        {
            // Its sender is the boxed int file id from Xmpp_OnFileTransferRequestEvent.
            if (FileTransferRequest != null)
                FileTransferRequest(sender, e);
        }

        public event EventHandler FileTransferEnded;
        public void OnFileTransferEnded(Object sender, EventArgs e)
        {
            // Its sender is the two-item array of file id and final state string.
            if (FileTransferEnded != null)
                FileTransferEnded(sender, e);
        }

        // End Events
    }
}
