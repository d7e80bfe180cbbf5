/*
 * Connects .NET handlers to the outgoing events of a COM object. _ISipCommEvents is the IDispatch
 * event interface whose methods the object invokes by dispatch ids 6 through 28, each with one
 * object argument. _ISipCommEvents_Event restates those methods as .NET events typed by the
 * one-argument delegates declared below. _ISipCommEvents_EventProvider implements them over the
 * object's connection point container. The first subscription looks up the connection point, and
 * each subscription advises a new sink helper that holds the handler and its cookie. Removing the
 * last helper releases the connection point, so a later subscription starts over; each add and
 * remove accessor runs under a lock on the provider.
 */
namespace SIPCOMMLib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security.Permissions;
    
    /// <summary>SIPCOMM OCX Events Listener Interface.</summary>
    [ComVisible(false)]
    [GuidAttribute("62EBAF26-1F4E-4301-89A1-ED1564CFB704")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ISipCommEvents
    {
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(6)]
        void OnRegisterResponse(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(7)]
        void OnCallResponse(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(8)]
        void OnCallRequest(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(9)]
        void OnEndCall(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(10)]
        void OnSipMessage(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(11)]
        void OnReinviteRequest(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(12)]
        void OnReinviteResponse(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(13)]
        void OnVideoSizeChange(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(14)]
        void OnConnectionLost(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(15)]
        void OnLogoutComplete(object v);

        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(16)]
        void OnMessageWaitingIndication(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(17)]
        void OnOptionResponse(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(18)]
        void OnConferenceMemberListUpdate(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(19)]
        void OnRefer(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(20)]
        void OnSubscribeResponse(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(21)]
        void OnFirewallStatusChange(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(22)]
        void OnMoveToConference(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(23)]
        void OnTextMessage(object v);
        
        /// <summary>
        /// Dispatch id 24. The source invokes these methods through IDispatch by number, not by
        /// name, so this id, not the method name or its position, decides which call reaches
        /// OnDataRequest.
        /// </summary>
        [DispIdAttribute(24)]
        void OnDataRequest(object v);
        
        /// <summary>
        /// Dispatch id 25, directly after 24. As with the other methods, the single object
        /// parameter is whatever VARIANT the source passes, converted to an object by COM interop.
        /// </summary>
        [DispIdAttribute(25)]
        void OnDataUpdate(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(26)]
        void OnBandwidthWarning(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(27)]
        void OnSRTPDisabled(object v);
        
        /// <summary>
        ///World Class Event.</summary>
        [DispIdAttribute(28)]
        void OnWinMobileError(object v);
    }
}

namespace SIPCOMMLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>_ISipCommEvents_Event</summary>
    [ComVisible(false)]
    public interface _ISipCommEvents_Event
    {
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnRegisterResponseEventHandler OnRegisterResponse;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnCallResponseEventHandler OnCallResponse;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnCallRequestEventHandler OnCallRequest;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnEndCallEventHandler OnEndCall;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnSipMessageEventHandler OnSipMessage;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnReinviteRequestEventHandler OnReinviteRequest;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnReinviteResponseEventHandler OnReinviteResponse;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnVideoSizeChangeEventHandler OnVideoSizeChange;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnConnectionLostEventHandler OnConnectionLost;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnLogoutCompleteEventHandler OnLogoutComplete;

        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnMessageWaitingIndicationEventHandler OnMessageWaitingIndication;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnOptionResponseEventHandler OnOptionResponse;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnConferenceMemberListUpdateEventHandler OnConferenceMemberListUpdate;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnReferEventHandler OnRefer;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnSubscribeResponseEventHandler OnSubscribeResponse;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnFirewallStatusChangeEventHandler OnFirewallStatusChange;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnMoveToConferenceEventHandler OnMoveToConference;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnTextMessageEventHandler OnTextMessage;
        
        /// <summary>
        /// Subscribing here runs the provider's add accessor for OnDataRequest, which advises a
        /// separate sink helper for this one handler.
        /// </summary>
        event _ISipCommEvents_OnDataRequestEventHandler OnDataRequest;
        
        /// <summary>
        /// Removing a handler here runs the provider's remove accessor for OnDataUpdate, which
        /// unadvises only the first helper whose OnDataUpdate delegate equals it.
        /// </summary>
        event _ISipCommEvents_OnDataUpdateEventHandler OnDataUpdate;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnBandwidthWarningEventHandler OnBandwidthWarning;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnSRTPDisabledEventHandler OnSRTPDisabled;
        
        /// <summary>
        ///World Class Event.</summary>
        event _ISipCommEvents_OnWinMobileErrorEventHandler OnWinMobileError;
    }

    /// <summary>
    ///_ISipCommEvents_OnRegisterResponseEventHandler</summary>
    public delegate void _ISipCommEvents_OnRegisterResponseEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnCallResponseEventHandler</summary>
    public delegate void _ISipCommEvents_OnCallResponseEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnCallRequestEventHandler</summary>
    public delegate void _ISipCommEvents_OnCallRequestEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnEndCallEventHandler</summary>
    public delegate void _ISipCommEvents_OnEndCallEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnSipMessageEventHandler</summary>
    public delegate void _ISipCommEvents_OnSipMessageEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnReinviteRequestEventHandler</summary>
    public delegate void _ISipCommEvents_OnReinviteRequestEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnReinviteResponseEventHandler</summary>
    public delegate void _ISipCommEvents_OnReinviteResponseEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnVideoSizeChangeEventHandler</summary>
    public delegate void _ISipCommEvents_OnVideoSizeChangeEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnConnectionLostEventHandler</summary>
    public delegate void _ISipCommEvents_OnConnectionLostEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnLogoutCompleteEventHandler</summary>
    public delegate void _ISipCommEvents_OnLogoutCompleteEventHandler(object v);

    /// <summary>
    ///_ISipCommEvents_OnMessageWaitingIndicationEventHandler</summary>
    public delegate void _ISipCommEvents_OnMessageWaitingIndicationEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnOptionResponseEventHandler</summary>
    public delegate void _ISipCommEvents_OnOptionResponseEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnConferenceMemberListUpdateEventHandler</summary>
    public delegate void _ISipCommEvents_OnConferenceMemberListUpdateEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnReferEventHandler</summary>
    public delegate void _ISipCommEvents_OnReferEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnSubscribeResponseEventHandler</summary>
    public delegate void _ISipCommEvents_OnSubscribeResponseEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnFirewallStatusChangeEventHandler</summary>
    public delegate void _ISipCommEvents_OnFirewallStatusChangeEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnMoveToConferenceEventHandler</summary>
    public delegate void _ISipCommEvents_OnMoveToConferenceEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnTextMessageEventHandler</summary>
    public delegate void _ISipCommEvents_OnTextMessageEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnDataRequestEventHandler</summary>
    public delegate void _ISipCommEvents_OnDataRequestEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnDataUpdateEventHandler</summary>
    public delegate void _ISipCommEvents_OnDataUpdateEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnBandwidthWarningEventHandler</summary>
    public delegate void _ISipCommEvents_OnBandwidthWarningEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnSRTPDisabledEventHandler</summary>
    public delegate void _ISipCommEvents_OnSRTPDisabledEventHandler(object v);
    
    /// <summary>
    ///_ISipCommEvents_OnWinMobileErrorEventHandler</summary>
    public delegate void _ISipCommEvents_OnWinMobileErrorEventHandler(object v);

    /// <summary>
    ///_ISipCommEvents_EventProvider</summary>
    internal sealed partial class _ISipCommEvents_EventProvider : _ISipCommEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and kept for the provider's lifetime, so Init can look the
        /// connection point up again after the last handler is removed and the previous one
        /// released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink helpers for every event, in subscription order, one per add call. It is null until
        /// the first add runs Init and null again after the last helper is removed, and remove
        /// treats null as nothing to do.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point for the event interface. Null means not yet looked up or released after
        /// the last removal; each add tests this field, not the list, to decide whether Init must
        /// run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Runs only from add accessors, under the provider lock, when m_ConnectionPoint is null.
        /// It replaces both the connection point and the helper list, so nothing from before a
        /// release carries over.
        /// </summary>
        private void Init()
        {
            // Receives the connection point from FindConnectionPoint. If the lookup throws,
            // m_ConnectionPoint stays null and the next add tries Init again.
            IConnectionPoint tmp = null;
            // Interface id of the connection point to look up. The Guid(byte[]) constructor
            // requires exactly 16 bytes and reads its first three fields in little-endian order.
            Guid tmp2 = new Guid(new byte[] {
                            0x26, 
                            0xaf, 
                            0xeb, 
                            0x62, 
                            0x4e, 
                            0x1f, 
                            0x1, 
                            0x43, 
                            0x89, 
                            0xa1, 
                            0xed, 
                            0x15, 
                            0x64, 
                            0xcf, 
                            0xb7, 
                            4});
            // Asks the container for the connection point matching that interface id; the Guid is
            // passed by ref because the COM signature takes it by reference.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp2, out tmp);
            // Storing a non-null value here is what marks the provider as initialized for later
            // add calls.
            m_ConnectionPoint = ((IConnectionPoint)(tmp));
            // A new, empty list on each Init, so after a release and a re-init the count starts
            // again from zero.
            m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Each add opens its own COM connection instead of combining delegates. Adding the same
        /// handler twice therefore yields two helpers and two cookies, and it takes two removes to
        /// drop both.
        /// </summary>
        public event _ISipCommEvents_OnRegisterResponseEventHandler OnRegisterResponse
        {
            add
            {
                // Locks the provider object itself. Every add and remove of every event takes this
                // same lock, so lazy Init, Advise and the list update act as one step with respect
                // to other subscribers.
                Monitor.Enter(this);
                try
                {
                    // Lazy setup: the connection point is looked up on the first add, and again on
                    // the first add after the last remove released it.
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    // A new helper for this one handler. It is the object handed to Advise, and it
                    // keeps the delegate and cookie that remove uses to find and disconnect it.
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    // Registers the helper with the source and receives a cookie naming this
                    // connection. If Advise throws, the helper is never stored, and finally still
                    // releases the lock.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    // Unadvise needs this cookie later; within this class the helper is the only
                    // place it is kept.
                    helper.m_dwCookie = cookie;
                    // Only this event's field is set on the helper by this provider. Remove uses
                    // that field to tell which event a helper belongs to.
                    helper.m_OnRegisterResponseDelegate = value;
                    // Added only after Advise has returned, so each helper in the list holds a
                    // valid cookie.
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    // Runs even when Init or Advise throws, so a failed subscription never leaves
                    // the provider locked.
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // Null when nothing was ever added or after the last helper was removed; in
                    // that case removing does nothing.
                    if ((m_aEventSinkHelpers != null))
                    {
                        // Taken once, before anything is removed. It counts helpers of all events,
                        // not only this one, and it decides below whether the connection point is
                        // released.
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Matches by delegate equality, meaning the same target and method,
                            // and skips helpers whose field for this event is null, which includes
                            // helpers added for other events. A null value never matches.
                            if (((helper.m_OnRegisterResponseDelegate != null) 
                                        && helper.m_OnRegisterResponseDelegate.Equals(value)))
                            {
                                // Removed from the list first. The loop breaks right after this,
                                // so the shrunken list never shifts an index the loop would still
                                // visit.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Disconnects this helper from the source using the cookie saved
                                // at add time.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // With more than one helper before removal, others remain. For
                                // example, one OnRegisterResponse and one OnEndCall handler give
                                // cnt 2, so removing either one keeps the connection point.
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // Reached only when cnt was 1, so the list is now empty; the
                                // runtime wrapper around the connection point is released.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Clearing both fields returns the provider to its initial state:
                                // the next add runs Init again, and remove does nothing until
                                // then.
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Uses the same add and remove scheme as OnRegisterResponse, keyed on the helper's
        /// OnCallResponse field instead.
        /// </summary>
        public event _ISipCommEvents_OnCallResponseEventHandler OnCallResponse
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    // Example: with two OnRegisterResponse handlers already advised, this add
                    // creates a third helper. The list count becomes 3, and the connection point
                    // found by the first add is reused.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnCallResponseDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Only the earliest matching helper is removed per call. If the same
                            // handler was added twice, the later helper stays advised until a
                            // second remove.
                            if (((helper.m_OnCallResponseDelegate != null) 
                                        && helper.m_OnCallResponseDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Example: helpers [OnRegisterResponse, OnCallResponse] give cnt
                                // 2. Removing the OnCallResponse handler at index 1 breaks here,
                                // leaving one helper and the connection point in place.
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The add and remove pair works like the ones above, keyed on the helper's OnCallRequest
        /// field.
        /// </summary>
        public event _ISipCommEvents_OnCallRequestEventHandler OnCallRequest
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // A null value is stored as it is: the helper is still advised and still
                    // counts toward the list count. Remove for this event never selects it,
                    // because of the null check.
                    helper.m_OnCallRequestDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Helpers added for other events hold null here, so they are skipped
                            // even when the same method was subscribed to them.
                            if (((helper.m_OnCallRequestDelegate != null) 
                                        && helper.m_OnCallRequestDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern again, keyed on the helper's OnEndCall field.
        /// </summary>
        public event _ISipCommEvents_OnEndCallEventHandler OnEndCall
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnEndCallDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // This check comes before the lock-protected loop reads the list, because a
                    // prior release sets the list to null.
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        // Removing a handler that was never added walks all cnt entries, finds no
                        // match, and leaves the list, cookies and connection point unchanged.
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnEndCallDelegate != null) 
                                        && helper.m_OnEndCallDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Example: three helpers, with this event's handler at index 0.
                                // RemoveAt(0) shifts the other two down, Unadvise uses the removed
                                // helper's own cookie, and cnt 3 leads to the break.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnSipMessage field.
        /// </summary>
        public event _ISipCommEvents_OnSipMessageEventHandler OnSipMessage
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    // Each call gets a distinct cookie from the source, and a helper keeps its own
                    // cookie even after other helpers are removed from the list.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnSipMessageDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnSipMessageDelegate != null) 
                                        && helper.m_OnSipMessageDelegate.Equals(value)))
                            {
                                // Trace with a single subscription: cnt is 1 and index 0 matches.
                                // The helper is removed and unadvised, the cnt test fails, and the
                                // release path below runs.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // After this release, an add for any event goes through Init and
                                // asks the container for the connection point again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnReinviteRequest field.
        /// </summary>
        public event _ISipCommEvents_OnReinviteRequestEventHandler OnReinviteRequest
        {
            add
            {
                // A second thread adding or removing a handler for any event waits here until the
                // current accessor leaves its finally block.
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnReinviteRequestDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Equality uses Delegate.Equals, so two delegates created separately
                            // for the same instance method on the same object still match.
                            if (((helper.m_OnReinviteRequestDelegate != null) 
                                        && helper.m_OnReinviteRequestDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnReinviteResponse field.
        /// </summary>
        public event _ISipCommEvents_OnReinviteResponseEventHandler OnReinviteResponse
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    // Example: subscribe, unsubscribe and subscribe again. The first remove
                    // releases and nulls the connection point, so this test succeeds and Init
                    // builds a new list before the new helper is advised.
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnReinviteResponseDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnReinviteResponseDelegate != null) 
                                        && helper.m_OnReinviteResponseDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie comes from the removed helper, not from the list
                                // position, so the shifted indexes of the remaining helpers do not
                                // matter here.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnVideoSizeChange field.
        /// </summary>
        public event _ISipCommEvents_OnVideoSizeChangeEventHandler OnVideoSizeChange
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnVideoSizeChangeDelegate = value;
                    // The count grows by one per add, whatever the event. Two adds here plus one
                    // OnEndCall add make the count 3.
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnVideoSizeChangeDelegate != null) 
                                        && helper.m_OnVideoSizeChangeDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // If Unadvise throws, the helper is already out of the list, and
                                // the exception leaves through finally with the lock released.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnConnectionLost field.
        /// </summary>
        public event _ISipCommEvents_OnConnectionLostEventHandler OnConnectionLost
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        // Init must finish before the helper is created and advised, because
                        // Advise below calls through m_ConnectionPoint and the Add call needs the
                        // list Init creates.
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnConnectionLostDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnConnectionLostDelegate != null) 
                                        && helper.m_OnConnectionLostDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // cnt still holds the count from before RemoveAt. With cnt 2, one
                                // helper remains after removal and this break keeps the connection
                                // point.
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnLogoutComplete field.
        /// </summary>
        public event _ISipCommEvents_OnLogoutCompleteEventHandler OnLogoutComplete
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    // Advise overwrites this starting value through its out parameter before the
                    // value is stored.
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnLogoutCompleteDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnLogoutCompleteDelegate != null) 
                                        && helper.m_OnLogoutCompleteDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // Taken only after the Unadvise call above has returned, so the
                                // last helper is disconnected before its connection point is
                                // released.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnMessageWaitingIndication field.
        /// </summary>
        public event _ISipCommEvents_OnMessageWaitingIndicationEventHandler OnMessageWaitingIndication
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMessageWaitingIndicationDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        // The scan runs in subscription order, so among equal handlers the
                        // earliest-added helper is the one removed.
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnMessageWaitingIndicationDelegate != null) 
                                        && helper.m_OnMessageWaitingIndicationDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // Runs for this event only when its helper was the sole one left,
                                // whichever events were subscribed earlier.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnOptionResponse field.
        /// </summary>
        public event _ISipCommEvents_OnOptionResponseEventHandler OnOptionResponse
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The stored delegate is the one the caller passed in. Remove later compares
                    // against it, so the same target and method must be passed to unsubscribe.
                    helper.m_OnOptionResponseDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnOptionResponseDelegate != null) 
                                        && helper.m_OnOptionResponseDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    // Example: with OnOptionResponse and OnCallRequest helpers,
                                    // removing OnOptionResponse gives cnt 2 and ends here.
                                    // Removing OnCallRequest afterwards gives cnt 1 and releases
                                    // the connection point.
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnConferenceMemberListUpdate field.
        /// </summary>
        public event _ISipCommEvents_OnConferenceMemberListUpdateEventHandler OnConferenceMemberListUpdate
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // A multicast value is stored as a single delegate. Remove matches it only
                    // with a delegate of equal invocation list, not with one of its parts.
                    helper.m_OnConferenceMemberListUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnConferenceMemberListUpdateDelegate != null) 
                                        && helper.m_OnConferenceMemberListUpdateDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // With the list set to null, remove calls for any event are no-ops
                                // until a new add runs Init.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnRefer field.
        /// </summary>
        public event _ISipCommEvents_OnReferEventHandler OnRefer
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    // Each add costs one Advise on the shared connection point, so ten OnRefer
                    // subscriptions mean ten separate connections, ten helpers and ten cookies.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnReferDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnReferDelegate != null) 
                                        && helper.m_OnReferDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    // Leaving after the first match means one remove call
                                    // disconnects at most one helper.
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnSubscribeResponse field.
        /// </summary>
        public event _ISipCommEvents_OnSubscribeResponseEventHandler OnSubscribeResponse
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    // Only the connection point is tested here. After a release both fields are
                    // null together, and Init restores both before the list is used below.
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnSubscribeResponseDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // A helper whose OnSubscribeResponse field holds a different handler
                            // is passed over, and the loop moves on to the next index.
                            if (((helper.m_OnSubscribeResponseDelegate != null) 
                                        && helper.m_OnSubscribeResponseDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnFirewallStatusChange field.
        /// </summary>
        public event _ISipCommEvents_OnFirewallStatusChangeEventHandler OnFirewallStatusChange
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnFirewallStatusChangeDelegate = value;
                    // The list holds helpers of mixed events, so its count alone does not tell how
                    // many OnFirewallStatusChange handlers exist.
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnFirewallStatusChangeDelegate != null) 
                                        && helper.m_OnFirewallStatusChangeDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // Example: one OnFirewallStatusChange helper is the only entry, so
                                // cnt is 1, the break above is skipped, and this release runs.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnMoveToConference field.
        /// </summary>
        public event _ISipCommEvents_OnMoveToConferenceEventHandler OnMoveToConference
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    // The helper is handed to the source before the delegate is set on it. Both
                    // assignments that follow happen while the lock is still held.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMoveToConferenceDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnMoveToConferenceDelegate != null) 
                                        && helper.m_OnMoveToConferenceDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    // Reached for any cnt from 2 upward, because at least one
                                    // other helper is still advised on the same connection point.
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnTextMessage field.
        /// </summary>
        public event _ISipCommEvents_OnTextMessageEventHandler OnTextMessage
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // Example: handlers A and B added to OnTextMessage create two helpers, one
                    // holding A and one holding B. Removing B leaves A's helper advised.
                    helper.m_OnTextMessageDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnTextMessageDelegate != null) 
                                        && helper.m_OnTextMessageDelegate.Equals(value)))
                            {
                                // With index 1 removed from a list of 3, the former index 2 moves
                                // to 1. The break prevents the loop from reading past the new end.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnDataRequest field.
        /// </summary>
        public event _ISipCommEvents_OnDataRequestEventHandler OnDataRequest
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnDataRequestDelegate = value;
                    // Once added, this helper stays in the list until a remove for OnDataRequest
                    // with an equal delegate finds it.
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnDataRequestDelegate != null) 
                                        && helper.m_OnDataRequestDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Both fields are cleared here so that the next add's null test on
                                // the connection point also brings back a fresh list.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnDataUpdate field.
        /// </summary>
        public event _ISipCommEvents_OnDataUpdateEventHandler OnDataUpdate
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    // If Init threw above, control never reaches here, and the lock is released by
                    // finally.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnDataUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnDataUpdateDelegate != null) 
                                        && helper.m_OnDataUpdateDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    // Example: three OnDataUpdate handlers give cnt 3; removing
                                    // each in turn goes 3, 2, 1, and only the third removal
                                    // releases the connection point.
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnBandwidthWarning field.
        /// </summary>
        public event _ISipCommEvents_OnBandwidthWarningEventHandler OnBandwidthWarning
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // Example: a handler added to OnBandwidthWarning and to OnSRTPDisabled becomes
                    // two helpers, each with only its own field set.
                    helper.m_OnBandwidthWarningDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // A handler subscribed to OnSRTPDisabled does not match here, even
                            // though it is the same delegate, because that helper's
                            // OnBandwidthWarning field is null.
                            if (((helper.m_OnBandwidthWarningDelegate != null) 
                                        && helper.m_OnBandwidthWarningDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The same pattern, keyed on the helper's OnSRTPDisabled field.
        /// </summary>
        public event _ISipCommEvents_OnSRTPDisabledEventHandler OnSRTPDisabled
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnSRTPDisabledDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // A remove issued after the last helper is gone, or before any add, skips
                    // straight to finally.
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnSRTPDisabledDelegate != null) 
                                        && helper.m_OnSRTPDisabledDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // With the connection point released, the cookies of removed
                                // helpers are no longer used anywhere in this class.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The last event follows the same pattern, keyed on the helper's OnWinMobileError field.
        /// </summary>
        public event _ISipCommEvents_OnWinMobileErrorEventHandler OnWinMobileError
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        // Example: the first subscription of all is made here. Init runs once, and
                        // later adds for any event reuse the same connection point.
                        Init();
                    }
                    _ISipCommEvents_SinkHelper helper = new _ISipCommEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnWinMobileErrorDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1))
                        {
                            _ISipCommEvents_SinkHelper helper = ((_ISipCommEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnWinMobileErrorDelegate != null) 
                                        && helper.m_OnWinMobileErrorDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // Released only when this removal empties the list.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Takes the COM object whose events are wanted. The cast throws InvalidCastException if
        /// the object does not implement IConnectionPointContainer. No connection point is looked
        /// up here; that waits for the first add.
        /// </summary>
        public _ISipCommEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = ((IConnectionPointContainer)(container));
        }
        
        #region IDisposable Members
        /// <summary>
        /// Calls Finalize directly, then tells the garbage collector not to run the finalizer again
        /// for this object.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
