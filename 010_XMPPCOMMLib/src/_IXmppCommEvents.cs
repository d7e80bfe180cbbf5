/*
 * Defines the callbacks raised by the XmppComm control. _IXmppCommEvents is the dispatch-only
 * source interface, and each delegate mirrors one of its methods' parameter lists. The event
 * marker links both to _IXmppCommEvents_EventProvider. The provider's Finalize tears down the
 * connection point under the provider's own lock: it unadvises each registered sink by its cookie,
 * releases the connection point when it is a COM object, and clears both fields so that a repeat
 * call does nothing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace XMPPCOMMLib
{
    /// <summary>
    /// Outgoing dispatch interface of the XmppComm control. DispIds follow the order of the event multicaster (not known from a type library).
    /// </summary>
    [ComImport, Guid("30E4474B-FBD9-42E9-AE6E-F4B5D443A425"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _IXmppCommEvents
    {
        /// <summary>
        /// The interface is IDispatch-only, so the control reaches these methods through Invoke and
        /// matches them by DispId alone. Changing a number breaks delivery of that event, while
        /// reordering the declarations does not. PreserveSig keeps each signature as declared, with
        /// no HRESULT translation.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLoginResponse(int iResponse);
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateContactList();
        /// <summary>
        /// Both arguments arrive as BSTRs converted to managed strings, in the order declared here.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAddContactRequest(string bstrJid, string bstrNickname);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateMyResource();
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateContactState(string bstrJid, string bstrState);
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnConnectionLost();
        /// <summary>
        /// The object v parameter carries a VARIANT whose contents arrive through standard VARIANT
        /// marshaling, so a handler must test and cast them; the same holds for every other event
        /// below that takes v.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnChatMessage(object v);
        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateBlockList();
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMulticastMessage(object v);
        [DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnOfflineMessage(object v);
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnOfflineMessageHeadline(object v);
        [DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnContactProfile(object v);
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnTypingEvent(object v);
        [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEmotiphonEvent(object v);
        /// <summary>
        /// This is one of the few events with two string parameters, so a handler receives plain
        /// text and HTML as separate arguments.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnHeadlineMessage(string bstrMessage, string bstrHtmlMessage);
        [DispId(16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAutoUpdate(object v);
        [DispId(17), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnExitChat(object v);
        [DispId(18), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPrivateDataRetrieved(object v);
        [DispId(19), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnGuestAddContactRequest(string bstrGuestEmail);
        /// <summary>
        /// The file id arrives as a 32-bit int; this event and the two that follow carry only that
        /// id.
        /// </summary>
        [DispId(20), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFileTransferRequest(int nFileId);
        [DispId(21), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFileTransferUpdate(int nFileId);
        [DispId(22), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFileRequest(int nFileId);
        [DispId(23), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCreateAccountResponse(int iResponse);
        /// <summary>
        /// A single BSTR carries the message, converted to a managed string before the handler sees
        /// it.
        /// </summary>
        [DispId(24), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnXML(string bstrMessage);
        [DispId(25), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateMyNickname(string bstrNickname);
        [DispId(26), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateContactNickname(string bstrJid, string bstrNickname);
    }

    /// <summary>
    /// Marker only: the event provider exposes add_/remove_ methods rather than events.
    /// </summary>
    [ComEventInterface(typeof(_IXmppCommEvents), typeof(_IXmppCommEvents_EventProvider)), ComVisible(false)]
    public interface _IXmppCommEvents_Event
    {
    }

    /// <summary>
    /// Each delegate has exactly the parameters of the event method of the same name, so a handler
    /// built on it matches that callback. ComVisible(false) keeps the delegates out of COM exports.
    /// </summary>
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnLoginResponseEventHandler(int iResponse);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnUpdateContactListEventHandler();
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnAddContactRequestEventHandler(string bstrJid, string bstrNickname);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnUpdateMyResourceEventHandler();
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnUpdateContactStateEventHandler(string bstrJid, string bstrState);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnConnectionLostEventHandler();
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnChatMessageEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnUpdateBlockListEventHandler();
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnMulticastMessageEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnOfflineMessageEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnOfflineMessageHeadlineEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnContactProfileEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnTypingEventEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnEmotiphonEventEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnHeadlineMessageEventHandler(string bstrMessage, string bstrHtmlMessage);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnAutoUpdateEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnExitChatEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnPrivateDataRetrievedEventHandler(object v);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnGuestAddContactRequestEventHandler(string bstrGuestEmail);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnFileTransferRequestEventHandler(int nFileId);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnFileTransferUpdateEventHandler(int nFileId);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnFileRequestEventHandler(int nFileId);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnCreateAccountResponseEventHandler(int iResponse);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnXMLEventHandler(string bstrMessage);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnUpdateMyNicknameEventHandler(string bstrNickname);
    [ComVisible(false)] public delegate void _IXmppCommEvents_OnUpdateContactNicknameEventHandler(string bstrJid, string bstrNickname);

    internal sealed partial class _IXmppCommEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected; the connection point is released only when it is a COM object.
        /// </summary>
        private void Finalize()
        {
            // Locks on the provider instance itself, so this teardown cannot interleave with other
            // code that holds the same monitor.
            Monitor.Enter(this);
            try
            {
                // A null connection point means teardown already ran or the point was never set,
                // so this check makes a second call do nothing.
                if (m_ConnectionPoint != null)
                {
                    // Each helper holds the cookie returned when its sink was advised, and
                    // Unadvise needs that cookie. An exception from any Unadvise ends the loop and
                    // goes to the empty catch, so the lines below do not run in that case.
                    foreach (_IXmppCommEvents_SinkHelper helper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    // ReleaseComObject throws ArgumentException for objects that are not COM
                    // objects, and this check avoids that call for them.
                    if (Marshal.IsComObject(m_ConnectionPoint))
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    // Clearing both fields is what lets the null check above skip a later call.
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Runs on every path, including after a swallowed exception, so the monitor
                // entered above is always released.
                Monitor.Exit(this);
            }
        }
    }
}
