/*
 * Forwards each callback of the COM event interface _IXmppCommEvents to the AxXmppComm control it
 * was built for. Every callback follows one pattern: it packs its arguments into an event-argument
 * object and calls the matching Raise method on that parent, passing the parent as the sender.
 * Callbacks that carry data get a typed wrapper object. The four that carry none (contact list,
 * own resource, connection lost, block list) get a plain System.EventArgs. The only state is the
 * parent reference, fixed at construction, so an instance must be created with its control before
 * any callback can be delivered.
 */
namespace AxXMPPCOMMLib
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using XMPPCOMMLib;

	using AxHost = System.Windows.Forms.AxHost;

    /// <summary>
    /// This class implements support for connection point sources.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxXmppCommEventMulticaster : XMPPCOMMLib._IXmppCommEvents
    {
        /// <summary>
        /// The control whose Raise methods receive every event. It is also passed as the sender, so
        /// handlers see the control rather than this forwarding object. It is assigned only in the
        /// constructor.
        /// </summary>
        private AxXmppComm parent;

        /// <summary>
        /// The parent is stored without a null check. A null parent makes the first incoming
        /// callback throw a NullReferenceException instead of failing here.
        /// </summary>
        public AxXmppCommEventMulticaster(AxXmppComm parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The integer response code is wrapped without being checked or mapped, so handlers get
        /// exactly the value the COM source sent. The method is virtual, so a subclass can override
        /// any callback to filter or change it before it reaches the control.
        /// </summary>
        public virtual void OnLoginResponse(int iResponse)
        {
            _IXmppCommEvents_OnLoginResponseEvent e = new _IXmppCommEvents_OnLoginResponseEvent(iResponse);
            // The call is synchronous and has no try/catch. Any exception thrown by a handler of
            // the control's event propagates back out of this method to whatever invoked the
            // callback.
            parent.RaiseOnOnLoginResponse(parent, e);
        }
        
        /// <summary>
        /// No payload exists for this notification, so a fresh System.EventArgs stands in for a
        /// typed wrapper. The same applies to OnUpdateMyResource, OnConnectionLost and
        /// OnUpdateBlockList.
        /// </summary>
        public virtual void OnUpdateContactList()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnUpdateContactList(parent, e);
        }
        
        public virtual void OnAddContactRequest(string bstrJid, string bstrNickname)
        {
            _IXmppCommEvents_OnAddContactRequestEvent e = new _IXmppCommEvents_OnAddContactRequestEvent(bstrJid, bstrNickname);
            parent.RaiseOnOnAddContactRequest(parent, e);
        }
        
        public virtual void OnUpdateMyResource()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnUpdateMyResource(parent, e);
        }
        
        public virtual void OnUpdateContactState(string bstrJid, string bstrState)
        {
            _IXmppCommEvents_OnUpdateContactStateEvent e = new _IXmppCommEvents_OnUpdateContactStateEvent(bstrJid, bstrState);
            parent.RaiseOnOnUpdateContactState(parent, e);
        }
        
        public virtual void OnConnectionLost()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnConnectionLost(parent, e);
        }
        
        /// <summary>
        /// The payload is an untyped object that is neither inspected nor cast here. Handlers must
        /// know its actual runtime type, and a null v is forwarded like any other value.
        /// </summary>
        public virtual void OnChatMessage(object v)
        {
            _IXmppCommEvents_OnChatMessageEvent e = new _IXmppCommEvents_OnChatMessageEvent(v);
            parent.RaiseOnOnChatMessage(parent, e);
        }
        
        public virtual void OnUpdateBlockList()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnUpdateBlockList(parent, e);
        }
        
        public virtual void OnMulticastMessage(object v)
        {
            _IXmppCommEvents_OnMulticastMessageEvent e = new _IXmppCommEvents_OnMulticastMessageEvent(v);
            parent.RaiseOnOnMulticastMessage(parent, e);
        }
        
        public virtual void OnOfflineMessage(object v)
        {
            _IXmppCommEvents_OnOfflineMessageEvent e = new _IXmppCommEvents_OnOfflineMessageEvent(v);
            parent.RaiseOnOnOfflineMessage(parent, e);
        }
        
        public virtual void OnOfflineMessageHeadline(object v)
        {
            _IXmppCommEvents_OnOfflineMessageHeadlineEvent e = new _IXmppCommEvents_OnOfflineMessageHeadlineEvent(v);
            parent.RaiseOnOnOfflineMessageHeadline(parent, e);
        }
        
        public virtual void OnContactProfile(object v)
        {
            _IXmppCommEvents_OnContactProfileEvent e = new _IXmppCommEvents_OnContactProfileEvent(v);
            parent.RaiseOnOnContactProfile(parent, e);
        }
        
        public virtual void OnTypingEvent(object v)
        {
            _IXmppCommEvents_OnTypingEventEvent e = new _IXmppCommEvents_OnTypingEventEvent(v);
            parent.RaiseOnOnTypingEvent(parent, e);
        }
        
        public virtual void OnEmotiphonEvent(object v)
        {
            _IXmppCommEvents_OnEmotiphonEventEvent e = new _IXmppCommEvents_OnEmotiphonEventEvent(v);
            parent.RaiseOnOnEmotiphonEvent(parent, e);
        }
        
        /// <summary>
        /// Both the plain and the HTML form of the message are forwarded together in one event,
        /// without being compared or checked.
        /// </summary>
        public virtual void OnHeadlineMessage(string bstrMessage, string bstrHtmlMessage)
        {
            _IXmppCommEvents_OnHeadlineMessageEvent e = new _IXmppCommEvents_OnHeadlineMessageEvent(bstrMessage, bstrHtmlMessage);
            parent.RaiseOnOnHeadlineMessage(parent, e);
        }
        
        public virtual void OnAutoUpdate(object v)
        {
            _IXmppCommEvents_OnAutoUpdateEvent e = new _IXmppCommEvents_OnAutoUpdateEvent(v);
            parent.RaiseOnOnAutoUpdate(parent, e);
        }
        
        public virtual void OnExitChat(object v)
        {
            _IXmppCommEvents_OnExitChatEvent e = new _IXmppCommEvents_OnExitChatEvent(v);
            parent.RaiseOnOnExitChat(parent, e);
        }
        
        public virtual void OnPrivateDataRetrieved(object v)
        {
            _IXmppCommEvents_OnPrivateDataRetrievedEvent e = new _IXmppCommEvents_OnPrivateDataRetrievedEvent(v);
            parent.RaiseOnOnPrivateDataRetrieved(parent, e);
        }
        
        public virtual void OnGuestAddContactRequest(string bstrGuestEmail)
        {
            _IXmppCommEvents_OnGuestAddContactRequestEvent e = new _IXmppCommEvents_OnGuestAddContactRequestEvent(bstrGuestEmail);
            parent.RaiseOnOnGuestAddContactRequest(parent, e);
        }
        
        /// <summary>
        /// Only the numeric file id travels with the event. OnFileTransferUpdate and OnFileRequest
        /// work the same way, so handlers must resolve the id to a transfer themselves.
        /// </summary>
        public virtual void OnFileTransferRequest(int nFileId)
        {
            _IXmppCommEvents_OnFileTransferRequestEvent e = new _IXmppCommEvents_OnFileTransferRequestEvent(nFileId);
            parent.RaiseOnOnFileTransferRequest(parent, e);
        }
        
        public virtual void OnFileTransferUpdate(int nFileId)
        {
            _IXmppCommEvents_OnFileTransferUpdateEvent e = new _IXmppCommEvents_OnFileTransferUpdateEvent(nFileId);
            parent.RaiseOnOnFileTransferUpdate(parent, e);
        }
        
        public virtual void OnFileRequest(int nFileId)
        {
            _IXmppCommEvents_OnFileRequestEvent e = new _IXmppCommEvents_OnFileRequestEvent(nFileId);
            parent.RaiseOnOnFileRequest(parent, e);
        }
        
        public virtual void OnCreateAccountResponse(int iResponse)
        {
            _IXmppCommEvents_OnCreateAccountResponseEvent e = new _IXmppCommEvents_OnCreateAccountResponseEvent(iResponse);
            parent.RaiseOnOnCreateAccountResponse(parent, e);
        }
        
        /// <summary>
        /// The message string is forwarded unparsed, with no XML validation at this layer.
        /// </summary>
        public virtual void OnXML(string bstrMessage)
        {
            _IXmppCommEvents_OnXMLEvent e = new _IXmppCommEvents_OnXMLEvent(bstrMessage);
            parent.RaiseOnOnXML(parent, e);
        }
        
        public virtual void OnUpdateMyNickname(string bstrNickname)
        {
            _IXmppCommEvents_OnUpdateMyNicknameEvent e = new _IXmppCommEvents_OnUpdateMyNicknameEvent(bstrNickname);
            parent.RaiseOnOnUpdateMyNickname(parent, e);
        }
        
        /// <summary>
        /// Both the jid and the new nickname go into one wrapper object, so a handler receives the
        /// pair together.
        /// </summary>
        public virtual void OnUpdateContactNickname(string bstrJid, string bstrNickname)
        {
            _IXmppCommEvents_OnUpdateContactNicknameEvent e = new _IXmppCommEvents_OnUpdateContactNicknameEvent(bstrJid, bstrNickname);
            parent.RaiseOnOnUpdateContactNickname(parent, e);
        }
    }
}
