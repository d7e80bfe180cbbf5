/*
 * A COM event sink that implements the _IXmppCommEvents source interface, so the COM side can call
 * its methods as events. Each callback method forwards its arguments unchanged to the public
 * delegate field of the same event name, but only when that field is non-null. The internal
 * constructor leaves every field null, so any callback whose delegate was never assigned is
 * silently dropped. The state shared between the wiring code and the callbacks is just these
 * public fields, with no locking or copying.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace XMPPCOMMLib
{
    // 이벤트 핸들러 정의

    [TypeLibType(TypeLibTypeFlags.FHidden)]                // If code analysis warns that IXmppCommEvents shouldn't 
                                                                // be exposed outside the assembly, you may suppress the warning because 
                                                                // it is hidden from type libraries and is only used as a COM 
                                                                // source interface.                                                                
    [ClassInterface(ClassInterfaceType.None)]                       // no API needed on sink.  It is only used for callbacks.
    public sealed class _IXmppCommEvents_SinkHelper : _IXmppCommEvents
    {

	    /// <summary>
	    /// The sink never reads this int itself. The constructor sets it to 0, and any other value
	    /// must be stored by outside code that holds the sink.
	    /// </summary>
	    public int m_dwCookie;		// supporting data here

        /// <summary>
        /// There is one delegate field per callback of _IXmppCommEvents. Each is read only by the
        /// sink method with the matching name. Because these are plain public fields rather than
        /// events, any holder of the sink can replace or clear them. Assigning with += builds a
        /// multicast delegate whose handlers all run, in the order they were added.
        /// </summary>
        public _IXmppCommEvents_OnLoginResponseEventHandler m_OnLoginResponseDelegate;
        public _IXmppCommEvents_OnUpdateContactListEventHandler m_OnUpdateContactListDelegate;
        public _IXmppCommEvents_OnUpdateMyNicknameEventHandler m_OnUpdateMyNicknameDelegate;
        public _IXmppCommEvents_OnUpdateContactNicknameEventHandler m_OnUpdateContactNicknameDelegate;
        public _IXmppCommEvents_OnAddContactRequestEventHandler m_OnAddContactRequestDelegate;
        public _IXmppCommEvents_OnUpdateMyResourceEventHandler m_OnUpdateMyResourceDelegate;
        public _IXmppCommEvents_OnUpdateContactStateEventHandler m_OnUpdateContactStateDelegate;
        public _IXmppCommEvents_OnConnectionLostEventHandler m_OnConnectionLostDelegate;
        public _IXmppCommEvents_OnChatMessageEventHandler m_OnChatMessageDelegate;
        public _IXmppCommEvents_OnUpdateBlockListEventHandler m_OnUpdateBlockListDelegate;
        public _IXmppCommEvents_OnMulticastMessageEventHandler m_OnMulticastMessageDelegate;
        public _IXmppCommEvents_OnOfflineMessageEventHandler m_OnOfflineMessageDelegate;
        public _IXmppCommEvents_OnOfflineMessageHeadlineEventHandler m_OnOfflineMessageHeadlineDelegate;
        public _IXmppCommEvents_OnContactProfileEventHandler m_OnContactProfileDelegate;
        public _IXmppCommEvents_OnTypingEventEventHandler m_OnTypingEventDelegate;
        public _IXmppCommEvents_OnEmotiphonEventEventHandler m_OnEmotiphonEventDelegate;
        public _IXmppCommEvents_OnHeadlineMessageEventHandler m_OnHeadlineMessageDelegate;
        public _IXmppCommEvents_OnAutoUpdateEventHandler m_OnAutoUpdateDelegate;
        public _IXmppCommEvents_OnExitChatEventHandler m_OnExitChatDelegate;
        public _IXmppCommEvents_OnPrivateDataRetrievedEventHandler m_OnPrivateDataRetrievedDelegate;
        public _IXmppCommEvents_OnGuestAddContactRequestEventHandler m_OnGuestAddContactRequestDelegate;
        public _IXmppCommEvents_OnFileTransferRequestEventHandler m_OnFileTransferRequestDelegate;
        public _IXmppCommEvents_OnFileTransferUpdateEventHandler m_OnFileTransferUpdateDelegate;
        public _IXmppCommEvents_OnFileRequestEventHandler m_OnFileRequestDelegate;

        /// <summary>
        /// This field is read by OnCreateAccountResponse, which passes a single int, just as
        /// OnLoginResponse does.
        /// </summary>
        public _IXmppCommEvents_OnCreateAccountResponseEventHandler m_OnCreateAccountResponseDelegate;

        /// <summary>
        /// This field is read by OnXML, which passes one string through unchanged.
        /// </summary>
        public _IXmppCommEvents_OnXMLEventHandler m_OnXMLDelegate;

        /// <summary>
        /// Only code in this assembly can create a sink. Every assignment here repeats the default
        /// the field already has (0 or null), so the constructor changes nothing but makes the
        /// starting state explicit: cookie 0 and no handlers.
        /// </summary>
        internal _IXmppCommEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnLoginResponseDelegate = null;
            m_OnUpdateContactListDelegate = null;
            m_OnUpdateMyNicknameDelegate = null;
            m_OnUpdateContactNicknameDelegate = null;
            m_OnAddContactRequestDelegate = null;
            m_OnUpdateMyResourceDelegate = null;
            m_OnUpdateContactStateDelegate = null;
            m_OnConnectionLostDelegate = null;
            m_OnChatMessageDelegate = null;
            m_OnUpdateBlockListDelegate = null;
            m_OnMulticastMessageDelegate = null;
            m_OnOfflineMessageDelegate = null;
            m_OnOfflineMessageHeadlineDelegate = null;
            m_OnContactProfileDelegate = null;
            m_OnTypingEventDelegate = null;
            m_OnEmotiphonEventDelegate = null;
            m_OnHeadlineMessageDelegate = null;
            m_OnAutoUpdateDelegate = null;
            m_OnExitChatDelegate = null;
            m_OnPrivateDataRetrievedDelegate = null;
            m_OnGuestAddContactRequestDelegate = null;
            m_OnFileTransferRequestDelegate = null;
            m_OnFileTransferUpdateDelegate = null;
            m_OnFileRequestDelegate = null;
            m_OnCreateAccountResponseDelegate = null;
            m_OnXMLDelegate = null;
        }

        /// <summary>
        /// Each callback below follows the same pattern: test the field, then invoke it with the
        /// arguments as received. An exception thrown by a handler is not caught here, so it leaves
        /// this method and returns to whoever raised the callback.
        /// </summary>
        public void OnLoginResponse(int a)
        {
            if (null != m_OnLoginResponseDelegate)
            {
                    m_OnLoginResponseDelegate(a);
            }
        }

        /// <summary>
        /// The method order in this class does not matter. The interface binds each callback by
        /// member, not by its position here.
        /// </summary>
        public void OnCreateAccountResponse(int a)
        {
            if (null != m_OnCreateAccountResponseDelegate)
            {
                m_OnCreateAccountResponseDelegate(a);
            }
        }

        /// <summary>
        /// The handler receives no arguments, so the call itself is the only information the event
        /// carries.
        /// </summary>
        public void OnUpdateContactList()
        {
            if (null != m_OnUpdateContactListDelegate)
            {
                    m_OnUpdateContactListDelegate();
            }
        }

        public void OnUpdateMyNickname(string a)
        {
            if (null != m_OnUpdateMyNicknameDelegate)
            {
                m_OnUpdateMyNicknameDelegate(a);
            }
        }

        /// <summary>
        /// The two strings reach the handler in the same order, a then b. Swapping them here would
        /// swap them for every subscriber.
        /// </summary>
        public void OnUpdateContactNickname(string a, string b)
        {
            if (null != m_OnUpdateContactNicknameDelegate)
            {
                m_OnUpdateContactNicknameDelegate(a,b);
            }
        }

        public void OnAddContactRequest(string a, string b)
        {
            if (null != m_OnAddContactRequestDelegate)
            {
                    m_OnAddContactRequestDelegate(a,b);
            }
        }

        /// <summary>
        /// Like OnUpdateContactList, this is a no-argument notification.
        /// </summary>
        public void OnUpdateMyResource()
        {
            if (null != m_OnUpdateMyResourceDelegate)
            {
                    m_OnUpdateMyResourceDelegate();
            }
        }

        /// <summary>
        /// This is forwarded as two strings in a, b order, with no checking or parsing of either
        /// value.
        /// </summary>
        public void OnUpdateContactState(string a, string b)
        {
            if (null != m_OnUpdateContactStateDelegate)
            {
                    m_OnUpdateContactStateDelegate(a,b);
            }
        }

        public void OnConnectionLost()
        {
            if (null != m_OnConnectionLostDelegate)
            {
                    m_OnConnectionLostDelegate();
            }
        }

        /// <summary>
        /// The payload arrives typed as object, so the handler must cast it itself. This method
        /// neither inspects nor checks the type, and a null argument is passed on as null.
        /// </summary>
        public void OnChatMessage(object a)
        {
            if(null != m_OnChatMessageDelegate)
            {
                    m_OnChatMessageDelegate(a);
            }
        }

        public void OnUpdateBlockList()
        {
            if(null != m_OnUpdateBlockListDelegate)
            {
                    m_OnUpdateBlockListDelegate();
            }
        }

        /// <summary>
        /// This uses the same object pass-through as OnChatMessage. Whatever the caller supplies
        /// reaches the handler untouched.
        /// </summary>
        public void OnMulticastMessage(object a)
        {
            if(null != m_OnMulticastMessageDelegate)
            {
                    m_OnMulticastMessageDelegate(a);
            }
        }

        public void OnOfflineMessage(object a)
        {
            if(null != m_OnOfflineMessageDelegate)
            {
                    m_OnOfflineMessageDelegate(a);
            }
        }

        /// <summary>
        /// This is separate from OnOfflineMessage. Each has its own delegate field, so a subscriber
        /// to one does not receive the other.
        /// </summary>
        public void OnOfflineMessageHeadline(object a)
        {
            if (null != m_OnOfflineMessageHeadlineDelegate)
            {
                    m_OnOfflineMessageHeadlineDelegate(a);
            }
        }

        public void OnContactProfile(object a)
        {
            if(null != m_OnContactProfileDelegate)
            {
                    m_OnContactProfileDelegate(a);
            }
        }

        public void OnTypingEvent(object a)
        {
            if(null != m_OnTypingEventDelegate)
            {
                    m_OnTypingEventDelegate(a);
            }
        }

        public void OnEmotiphonEvent(object a)
        {
            if(null != m_OnEmotiphonEventDelegate)
            {
                    m_OnEmotiphonEventDelegate(a);
            }
        }

        /// <summary>
        /// Unlike the other message callbacks, this one takes two strings rather than an object.
        /// </summary>
        public void OnHeadlineMessage(string a, string b)
        {
            if(null != m_OnHeadlineMessageDelegate)
            {
                    m_OnHeadlineMessageDelegate(a,b);
            }
        }

        /// <summary>
        /// A null or empty string is forwarded as is; nothing here validates it as XML.
        /// </summary>
        public void OnXML(string a)
        {
            if (null != m_OnXMLDelegate)
            {
                m_OnXMLDelegate(a);
            }
        }

        public void OnAutoUpdate(object a)
        {
            if(null != m_OnAutoUpdateDelegate)
            {
                    m_OnAutoUpdateDelegate(a);
            }
        }

        /// <summary>
        /// The brace placement differs from the methods above, but the logic is the same null test
        /// and call.
        /// </summary>
        public void OnExitChat(object a)
        {
            if(null != m_OnExitChatDelegate) {
                    m_OnExitChatDelegate(a);
            }
        }

        public void OnPrivateDataRetrieved(object a)
        {
            if(null != m_OnPrivateDataRetrievedDelegate) {
                    m_OnPrivateDataRetrievedDelegate(a);
            }
        }

        /// <summary>
        /// This takes one string, whereas OnAddContactRequest passes two.
        /// </summary>
        public void OnGuestAddContactRequest(string a)
        {
            if (null != m_OnGuestAddContactRequestDelegate)
            {
                m_OnGuestAddContactRequestDelegate(a);
            }
        }

        /// <summary>
        /// This and the two file callbacks after it each forward a single int. Each has its own
        /// delegate field, so setting one leaves the others null.
        /// </summary>
        public void OnFileTransferRequest(int a)
        {
            if(null != m_OnFileTransferRequestDelegate)
            {
                m_OnFileTransferRequestDelegate(a);
            }
        }

        public void OnFileTransferUpdate(int a)
        {
            if(null != m_OnFileTransferUpdateDelegate)
            {
                m_OnFileTransferUpdateDelegate(a);
            }
        }

        /// <summary>
        /// This is the last callback. Like every method above, it does nothing when its delegate is
        /// null.
        /// </summary>
        public void OnFileRequest(int a)
        {
            if(null != m_OnFileRequestDelegate)
            {
                m_OnFileRequestDelegate(a);
            }
        }
    }
}
