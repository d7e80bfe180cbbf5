/*
 * Describes how the control's notifications reach managed code. A dispatch-only outgoing interface
 * carries sixteen events, and each passes a single object argument. A marker interface ties that
 * outgoing interface to its event provider class, and one delegate type per event repeats the
 * one-object signature. The provider keeps sink helpers together with their advise cookies, and
 * its teardown unadvises them and drops the connection point while holding a lock on the provider
 * itself.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace FEDIMLib
{
    /// <summary>
    /// Outgoing dispatch interface of the control. DispIds follow the order of the event multicaster (not known from a type library).
    /// </summary>
    [ComImport, Guid("2D9D09A4-55F5-4179-8B28-C2D3D846D368"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _IFedIMControlEvents
    {
        /// <summary>
        /// PreserveSig makes the interop layer pass the call through without turning a failing
        /// HRESULT into an exception. Handlers get the payload as an untyped object and must cast
        /// it themselves.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionConnectSuccess(object v);
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionConnectFailure(object v);
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionMessageReceive(object v);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionDisconnected(object v);
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionBuddylistReceive(object v);
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionBuddyAdded(object v);
        [DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionBuddyAddFailed(object v);
        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionBuddyRemoved(object v);
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionBuddyRemoveFailed(object v);
        [DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMailNotification(object v);
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionIgnorelistReceive(object v);
        [DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSessionBuddyStatusChanged(object v);
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnRemoteUserTyping(object v);
        [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAddUserRejected(object v);
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAddUserRequest(object v);
        [DispId(16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStealthList(object v);
    }

    /// <summary>
    /// Marker only: the event provider exposes add_/remove_ methods rather than events.
    /// </summary>
    [ComEventInterface(typeof(_IFedIMControlEvents), typeof(_IFedIMControlEvents_EventProvider)), ComVisible(false)]
    public interface _IFedIMControlEvents_Event
    {
    }

    /// <summary>
    /// Each delegate mirrors one method of the outgoing interface by name and signature, and
    /// ComVisible(false) keeps these types hidden from COM.
    /// </summary>
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionConnectSuccessEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionConnectFailureEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionMessageReceiveEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionDisconnectedEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionBuddylistReceiveEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionBuddyAddedEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionBuddyAddFailedEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionBuddyRemovedEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionBuddyRemoveFailedEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnMailNotificationEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionIgnorelistReceiveEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnSessionBuddyStatusChangedEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnRemoteUserTypingEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnAddUserRejectedEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnAddUserRequestEventHandler(object v);
    [ComVisible(false)] public delegate void _IFedIMControlEvents_OnStealthListEventHandler(object v);

    internal sealed partial class _IFedIMControlEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected; the connection point is released only when it is a COM object.
        /// </summary>
        private void Finalize()
        {
            // Locks on the provider instance, so other code that locks on it cannot change the
            // sink list or the connection point while they are being torn down.
            Monitor.Enter(this);
            try
            {
                // The null check makes teardown run at most once, because a completed pass leaves
                // the connection point null.
                if (m_ConnectionPoint != null)
                {
                    // Each helper holds the cookie that its Advise returned, and Unadvise needs
                    // that exact cookie to detach the matching sink. If one Unadvise throws,
                    // control goes to the catch, and the remaining helpers, the release and the
                    // field clearing are all skipped.
                    foreach (_IFedIMControlEvents_SinkHelper helper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    // Marshal.ReleaseComObject throws ArgumentException for an object that is not
                    // a runtime callable wrapper. A managed connection point is therefore only
                    // dropped, not released.
                    if (Marshal.IsComObject(m_ConnectionPoint))
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    // Clearing both fields lets the helpers and the connection point be collected,
                    // and it marks the provider as torn down.
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Exit sits in finally, so the lock is freed even when teardown fails. Because
                // every exception is discarded, this method never throws.
                Monitor.Exit(this);
            }
        }
    }
}
