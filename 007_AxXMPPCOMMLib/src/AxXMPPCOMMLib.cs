/*
 * Defines the argument objects and handler delegates for a set of named notifications. Each
 * argument class holds one or two public fields filled by its constructor, and each delegate takes
 * a sender object plus exactly one of those argument classes. A notification reaches handlers by
 * constructing the matching argument object and invoking a delegate of the matching type, so
 * handlers read the fields straight off the argument. None of these types hold shared state or
 * check their input: whatever the constructor receives, including null strings or null objects,
 * reaches handlers unchanged. Because the fields are public and writable, a handler on a multicast
 * delegate can change values that later handlers in the same invocation then see.
 */
namespace AxXMPPCOMMLib
{
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Carries one integer response code; no range is enforced, so zero, negative or any other int
    /// arrives exactly as passed and its meaning is left to the handler.
    /// </summary>
    public class _IXmppCommEvents_OnLoginResponseEvent
    {
        public int iResponse;
        
        public _IXmppCommEvents_OnLoginResponseEvent(int iResponse)
        {
            this.iResponse = iResponse;
        }
    }
    
    /// <summary>
    /// Pairs a bstrJid string with a bstrNickname string; both are stored as given, so either may
    /// be null or empty and handlers should check before using them.
    /// </summary>
    public class _IXmppCommEvents_OnAddContactRequestEvent
    {
        public string bstrJid;
        
        public string bstrNickname;
        
        public _IXmppCommEvents_OnAddContactRequestEvent(string bstrJid, string bstrNickname)
        {
            this.bstrJid = bstrJid;
            this.bstrNickname = bstrNickname;
        }
    }
    
    /// <summary>
    /// bstrState is free text, not an enum, so nothing here limits which states can arrive;
    /// handlers comparing it must handle unknown values themselves.
    /// </summary>
    public class _IXmppCommEvents_OnUpdateContactStateEvent
    {
        public string bstrJid;
        
        public string bstrState;
        
        public _IXmppCommEvents_OnUpdateContactStateEvent(string bstrJid, string bstrState)
        {
            this.bstrJid = bstrJid;
            this.bstrState = bstrState;
        }
    }
    
    /// <summary>
    /// Wraps a single untyped payload in v with no constraint on its runtime type, so a handler
    /// must test or cast it before use, and a wrong cast throws InvalidCastException inside that
    /// handler.
    /// </summary>
    public class _IXmppCommEvents_OnChatMessageEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnChatMessageEvent(object v)
        {
            this.v = v;
        }
    }
    
    /// <summary>
    /// Same single untyped payload shape as the chat message argument; the type of v is not fixed
    /// by this class.
    /// </summary>
    public class _IXmppCommEvents_OnMulticastMessageEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnMulticastMessageEvent(object v)
        {
            this.v = v;
        }
    }
    
    /// <summary>
    /// Untyped payload again; nothing distinguishes it structurally from the other object-carrying
    /// arguments, so only the delegate type tells handlers which notification they got.
    /// </summary>
    public class _IXmppCommEvents_OnOfflineMessageEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnOfflineMessageEvent(object v)
        {
            this.v = v;
        }
    }
    
    public class _IXmppCommEvents_OnOfflineMessageHeadlineEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnOfflineMessageHeadlineEvent(object v)
        {
            this.v = v;
        }
    }
    
    /// <summary>
    /// The profile data arrives as a bare object in v; any fields it has must be read after casting
    /// to a concrete type.
    /// </summary>
    public class _IXmppCommEvents_OnContactProfileEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnContactProfileEvent(object v)
        {
            this.v = v;
        }
    }
    
    public class _IXmppCommEvents_OnTypingEventEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnTypingEventEvent(object v)
        {
            this.v = v;
        }
    }
    
    public class _IXmppCommEvents_OnEmotiphonEventEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnEmotiphonEventEvent(object v)
        {
            this.v = v;
        }
    }
    
    /// <summary>
    /// Holds a plain and an HTML form of a message as two independent strings; nothing checks that
    /// they match or that either is non-null.
    /// </summary>
    public class _IXmppCommEvents_OnHeadlineMessageEvent
    {
        public string bstrMessage;
        
        public string bstrHtmlMessage;
        
        public _IXmppCommEvents_OnHeadlineMessageEvent(string bstrMessage, string bstrHtmlMessage)
        {
            this.bstrMessage = bstrMessage;
            this.bstrHtmlMessage = bstrHtmlMessage;
        }
    }
    
    /// <summary>
    /// Like the other object-carrying arguments, v may be null and is passed through untouched.
    /// </summary>
    public class _IXmppCommEvents_OnAutoUpdateEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnAutoUpdateEvent(object v)
        {
            this.v = v;
        }
    }
    
    public class _IXmppCommEvents_OnExitChatEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnExitChatEvent(object v)
        {
            this.v = v;
        }
    }
    
    /// <summary>
    /// v is handed over unchanged; the class neither copies nor inspects it, so handlers share the
    /// same payload reference.
    /// </summary>
    public class _IXmppCommEvents_OnPrivateDataRetrievedEvent
    {
        public object v;
        
        public _IXmppCommEvents_OnPrivateDataRetrievedEvent(object v)
        {
            this.v = v;
        }
    }
    
    /// <summary>
    /// Stores a single bstrGuestEmail string with no format check, so any string, including null,
    /// reaches the handler.
    /// </summary>
    public class _IXmppCommEvents_OnGuestAddContactRequestEvent
    {
        public string bstrGuestEmail;
        
        public _IXmppCommEvents_OnGuestAddContactRequestEvent(string bstrGuestEmail)
        {
            this.bstrGuestEmail = bstrGuestEmail;
        }
    }
    
    /// <summary>
    /// Holds only an integer file id; no lookup happens here, so the handler must resolve nFileId
    /// against whatever file records it keeps.
    /// </summary>
    public class _IXmppCommEvents_OnFileTransferRequestEvent
    {
        public int nFileId;
        
        public _IXmppCommEvents_OnFileTransferRequestEvent(int nFileId)
        {
            this.nFileId = nFileId;
        }
    }
    
    /// <summary>
    /// Shares the nFileId shape of the transfer request argument; nothing here ties the two
    /// together, so any correlation by id is up to the handlers.
    /// </summary>
    public class _IXmppCommEvents_OnFileTransferUpdateEvent
    {
        public int nFileId;
        
        public _IXmppCommEvents_OnFileTransferUpdateEvent(int nFileId)
        {
            this.nFileId = nFileId;
        }
    }
    
    public class _IXmppCommEvents_OnFileRequestEvent
    {
        public int nFileId;
        
        public _IXmppCommEvents_OnFileRequestEvent(int nFileId)
        {
            this.nFileId = nFileId;
        }
    }
    
    /// <summary>
    /// Another bare integer response code, with the same lack of range checking as the login
    /// response argument.
    /// </summary>
    public class _IXmppCommEvents_OnCreateAccountResponseEvent
    {
        public int iResponse;
        
        public _IXmppCommEvents_OnCreateAccountResponseEvent(int iResponse)
        {
            this.iResponse = iResponse;
        }
    }
    
    /// <summary>
    /// Carries raw message text in bstrMessage; no parsing or well-formedness check is done before
    /// handlers receive it.
    /// </summary>
    public class _IXmppCommEvents_OnXMLEvent
    {
        public string bstrMessage;
        
        public _IXmppCommEvents_OnXMLEvent(string bstrMessage)
        {
            this.bstrMessage = bstrMessage;
        }
    }
    
    /// <summary>
    /// Only the new nickname is carried, with no contact identifier, unlike the contact nickname
    /// argument below.
    /// </summary>
    public class _IXmppCommEvents_OnUpdateMyNicknameEvent
    {
        public string bstrNickname;
        
        public _IXmppCommEvents_OnUpdateMyNicknameEvent(string bstrNickname)
        {
            this.bstrNickname = bstrNickname;
        }
    }
    
    /// <summary>
    /// Pairs bstrJid with bstrNickname so the handler knows which contact the nickname belongs to;
    /// neither value is checked.
    /// </summary>
    public class _IXmppCommEvents_OnUpdateContactNicknameEvent
    {
        public string bstrJid;
        
        public string bstrNickname;
        
        public _IXmppCommEvents_OnUpdateContactNicknameEvent(string bstrJid, string bstrNickname)
        {
            this.bstrJid = bstrJid;
            this.bstrNickname = bstrNickname;
        }
    }
    
    /// <summary>
    /// Each delegate below takes the sender plus its same-named argument class; because the
    /// argument parameter types differ, a handler written for one notification cannot be attached
    /// to another's delegate.
    /// </summary>
    public delegate void _IXmppCommEvents_OnAddContactRequestEventHandler(object sender, _IXmppCommEvents_OnAddContactRequestEvent e);
    
    public delegate void _IXmppCommEvents_OnAutoUpdateEventHandler(object sender, _IXmppCommEvents_OnAutoUpdateEvent e);
    
    public delegate void _IXmppCommEvents_OnChatMessageEventHandler(object sender, _IXmppCommEvents_OnChatMessageEvent e);
    
    public delegate void _IXmppCommEvents_OnContactProfileEventHandler(object sender, _IXmppCommEvents_OnContactProfileEvent e);
    
    public delegate void _IXmppCommEvents_OnCreateAccountResponseEventHandler(object sender, _IXmppCommEvents_OnCreateAccountResponseEvent e);
    
    public delegate void _IXmppCommEvents_OnEmotiphonEventEventHandler(object sender, _IXmppCommEvents_OnEmotiphonEventEvent e);
    
    public delegate void _IXmppCommEvents_OnExitChatEventHandler(object sender, _IXmppCommEvents_OnExitChatEvent e);
    
    public delegate void _IXmppCommEvents_OnFileRequestEventHandler(object sender, _IXmppCommEvents_OnFileRequestEvent e);
    
    public delegate void _IXmppCommEvents_OnFileTransferRequestEventHandler(object sender, _IXmppCommEvents_OnFileTransferRequestEvent e);
    
    public delegate void _IXmppCommEvents_OnFileTransferUpdateEventHandler(object sender, _IXmppCommEvents_OnFileTransferUpdateEvent e);
    
    public delegate void _IXmppCommEvents_OnGuestAddContactRequestEventHandler(object sender, _IXmppCommEvents_OnGuestAddContactRequestEvent e);
    
    public delegate void _IXmppCommEvents_OnHeadlineMessageEventHandler(object sender, _IXmppCommEvents_OnHeadlineMessageEvent e);
    
    public delegate void _IXmppCommEvents_OnLoginResponseEventHandler(object sender, _IXmppCommEvents_OnLoginResponseEvent e);
    
    public delegate void _IXmppCommEvents_OnMulticastMessageEventHandler(object sender, _IXmppCommEvents_OnMulticastMessageEvent e);
    
    public delegate void _IXmppCommEvents_OnOfflineMessageEventHandler(object sender, _IXmppCommEvents_OnOfflineMessageEvent e);
    
    public delegate void _IXmppCommEvents_OnOfflineMessageHeadlineEventHandler(object sender, _IXmppCommEvents_OnOfflineMessageHeadlineEvent e);
    
    public delegate void _IXmppCommEvents_OnPrivateDataRetrievedEventHandler(object sender, _IXmppCommEvents_OnPrivateDataRetrievedEvent e);
    
    public delegate void _IXmppCommEvents_OnTypingEventEventHandler(object sender, _IXmppCommEvents_OnTypingEventEvent e);
    
    public delegate void _IXmppCommEvents_OnUpdateContactNicknameEventHandler(object sender, _IXmppCommEvents_OnUpdateContactNicknameEvent e);
    
    public delegate void _IXmppCommEvents_OnUpdateContactStateEventHandler(object sender, _IXmppCommEvents_OnUpdateContactStateEvent e);
    
    public delegate void _IXmppCommEvents_OnUpdateMyNicknameEventHandler(object sender, _IXmppCommEvents_OnUpdateMyNicknameEvent e);
    
    public delegate void _IXmppCommEvents_OnXMLEventHandler(object sender, _IXmppCommEvents_OnXMLEvent e);
}
