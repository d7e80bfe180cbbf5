/*
 * Connects .NET event handlers to the outgoing events of a COM object through the standard
 * connection-point mechanism. The constructor keeps the object as an IConnectionPointContainer,
 * and the first add_ call looks up a single connection point for the events interface and creates
 * the shared helper list. Every add_ method advises a new sink helper with the source, stores the
 * returned cookie and the handler in it, and appends it to the list. Every remove_ method finds
 * the first helper holding an equal handler, takes it out of the list and unadvises its cookie.
 * Removing the last helper of any kind releases the connection point and resets both fields to
 * null, so the next add starts over, and all add_ and remove_ calls lock on the instance.
 */
using XMPPCOMMLib;
using System;

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace XMPPCOMMLib
{
    internal sealed partial class _IXmppCommEvents_EventProvider : _IXmppCommEvents_Event, IDisposable
    {
        /// <summary>
        /// Only stores the runtime-callable wrapper under its container interface. No connection
        /// point is looked up here; that waits until the first add_ call runs Init, so an instance
        /// that never gets a handler never touches the source's connection points.
        /// </summary>
        public _IXmppCommEvents_EventProvider(Object RCWObject)
        {
            // The cast queries the wrapped COM object for IConnectionPointContainer, so an object
            // that doesn't support it fails here with an InvalidCastException, before any handler
            // can be added.
            m_ConnectionPointContainer = (IConnectionPointContainer)RCWObject;
        }

        /// <summary>
        /// Calls Finalize directly for the cleanup and then GC.SuppressFinalize, which keeps the
        /// runtime from queuing this object for finalization later and so stops that cleanup from
        /// running a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Lazily sets up the connection state that every add_ method depends on. It is called only
        /// from inside the lock and only while m_ConnectionPoint is null, and it sets
        /// m_ConnectionPoint and m_aEventSinkHelpers together so the two are either both set or
        /// both null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pConnectionPoint = null;
            // These bytes are the interface ID of the outgoing events interface;
            // FindConnectionPoint needs it by reference to pick the matching connection point out
            // of the container.
            Guid EventsGuid = new Guid(new byte[]{75,71,228,48,217,251,233,66,174,110,244,181,212,67,164,37});
            // If the source has no connection point for that interface, the failure surfaces as an
            // exception here. m_ConnectionPoint then stays null, the calling add_ method exits
            // with nothing advised, and a later add_ call runs Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref EventsGuid, out pConnectionPoint);
            m_ConnectionPoint = (IConnectionPoint)pConnectionPoint;
            // A new, empty list replaces whatever was there. This is safe because Init only runs
            // after the previous connection point was released, when remove_ had already set the
            // list to null.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each call advises its own new sink helper, even for a handler that is already
        /// registered. Adding the same handler twice therefore gives two helpers with two cookies,
        /// and it takes two calls to remove_OnLoginResponse to detach both.
        /// </summary>
        public void add_OnLoginResponse(_IXmppCommEvents_OnLoginResponseEventHandler eventSink)
        {
            lock (this)
            {
                // A null connection point means either no handler was ever added or the last one
                // was removed and the point released; either way Init must run before Advise can
                // be called.
                if (m_ConnectionPoint == null)
                    Init();

        
                // The helper is the object the COM source actually calls back. Only its
                // m_OnLoginResponseDelegate field is set here, which is how remove_ methods later
                // tell which event a helper in the shared list belongs to.
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                // Advise hands the helper to the source and returns the cookie that identifies
                // this one registration. If Advise throws, the helper never reaches the list, so
                // the list holds only helpers the source has accepted.
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnLoginResponseDelegate = eventSink;

             
                // The list is shared by all events, so its count is the total number of live
                // registrations across every handler type, not just login responses.
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Detaches at most one registration per call: the first helper in insertion order whose
        /// login-response delegate equals eventSink. A handler that was never added matches nothing
        /// and the call changes nothing.
        /// </summary>
        public void remove_OnLoginResponse(_IXmppCommEvents_OnLoginResponseEventHandler eventSink)
        {
            lock(this)
            {
                // The list is null both before the first add_ and after the last registration was
                // released, so a remove_ call in either state returns quietly without touching the
                // source.
                if (m_aEventSinkHelpers != null)
                {
                    // The count is taken before anything is removed. The release check below
                    // depends on this earlier value: a count of 1 here means the list will be
                    // empty once the match is removed.
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    // Only the fixed count is used as the bound, which stays valid because the
                    // loop breaks right after the single RemoveAt and never reads the list again.
                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Helpers created for other events leave this field null and are skipped.
                        // Delegate equality compares target and method, so a new delegate wrapping
                        // the same instance method on the same object still matches the one that
                        // was added.
                        if ((SinkHelper.m_OnLoginResponseDelegate != null) && (SinkHelper.m_OnLoginResponseDelegate.Equals(eventSink)))
                        {
                            // The helper is taken out of the list before Unadvise; if Unadvise
                            // throws, the helper is already gone and the exception leaves before
                            // the release check runs.
                            m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie stored at Advise time identifies exactly this helper's
                            // registration, so the source stops calling this helper while
                            // registrations made by other helpers stay in place.
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            // Example: with three helpers registered across two events, the count
                            // here is 3 and the connection point is kept for the other two; when
                            // the last one is removed, the count read was 1 and the point is
                            // released.
                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Clearing both fields restores the both-null state that the next
                                // add_ call detects through m_ConnectionPoint == null, and that
                                // makes later remove_ calls return early.
                                // m_ConnectionPointContainer is kept, so Init can look the point
                                // up again.
                                m_aEventSinkHelpers = null;
                            }

                            // Stopping after the first match means a handler added more than once
                            // keeps its other registrations until remove is called again for each
                            // one.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same add sequence as the other events, but the new helper carries only
        /// m_OnUpdateContactListDelegate. Because the helper list is shared, this registration also
        /// keeps the connection point alive for handlers of every other event.
        /// </summary>
        public void add_OnUpdateContactList(_IXmppCommEvents_OnUpdateContactListEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                // A new helper per call is what gives each registration its own cookie; sharing
                // one helper between handlers would leave no separate cookie to unadvise one of
                // them.
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnUpdateContactListDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Searches the shared list for the first helper whose contact-list delegate equals
        /// eventSink. Helpers added for any other event have this field null and are passed over,
        /// so they are never unadvised by this method.
        /// </summary>
        public void remove_OnUpdateContactList(_IXmppCommEvents_OnUpdateContactListEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnUpdateContactListDelegate != null) && (SinkHelper.m_OnUpdateContactListDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            // The connection point is released only if this removal empties the
                            // whole shared list; while helpers for other events remain, it is kept
                            // so their callbacks keep arriving.
                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The lock makes this method and every other add_ and remove_ call on this instance run
        /// one at a time, so two first-time adds cannot both see a null connection point and both
        /// run Init.
        /// </summary>
        public void add_OnAddContactRequest(_IXmppCommEvents_OnAddContactRequestEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                // The handler is stored only after Advise has returned, because the cookie and the
                // registration both come from that call.
                SinkHelper.m_OnAddContactRequestDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Passing a null eventSink matches nothing here: the null check on the stored field and
        /// the Equals call against null both fail, so the list and the connection point stay
        /// unchanged.
        /// </summary>
        public void remove_OnAddContactRequest(_IXmppCommEvents_OnAddContactRequestEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnAddContactRequestDelegate != null) && (SinkHelper.m_OnAddContactRequestDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a resource-update handler by the shared pattern: make sure the connection
        /// point exists, advise a fresh helper, record its cookie and m_OnUpdateMyResourceDelegate,
        /// then append the helper to the list.
        /// </summary>
        public void add_OnUpdateMyResource(_IXmppCommEvents_OnUpdateMyResourceEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnUpdateMyResourceDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// If the list holds two helpers with equal resource-update handlers, this call removes
        /// only the earlier one; the later one is found by the next call with the same handler.
        /// </summary>
        public void remove_OnUpdateMyResource(_IXmppCommEvents_OnUpdateMyResourceEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnUpdateMyResourceDelegate != null) && (SinkHelper.m_OnUpdateMyResourceDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each call adds exactly one entry to the shared list and one advised registration at the
        /// source; the list count and the number of live cookies therefore rise together.
        /// </summary>
        public void add_OnUpdateContactState(_IXmppCommEvents_OnUpdateContactStateEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnUpdateContactStateDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Removal is by delegate equality rather than by reference, so a caller can unsubscribe
        /// with a freshly built delegate to the same method and target instead of keeping the
        /// original.
        /// </summary>
        public void remove_OnUpdateContactState(_IXmppCommEvents_OnUpdateContactStateEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnUpdateContactStateDelegate != null) && (SinkHelper.m_OnUpdateContactStateDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            // Example: one contact-state helper and one chat-message helper are
                            // registered, so the count read here is 2; removing the contact-state
                            // helper leaves the chat-message registration and the shared
                            // connection point in place.
                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the previous remove_ call released the connection point, the null test here makes
        /// this add run Init again, which asks the container for a new connection point and starts
        /// a new, empty helper list.
        /// </summary>
        public void add_OnConnectionLost(_IXmppCommEvents_OnConnectionLostEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnConnectionLostDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Only helpers whose m_OnConnectionLostDelegate is set and equal to eventSink qualify, and
        /// the first qualifying one in the list is removed and unadvised.
        /// </summary>
        public void remove_OnConnectionLost(_IXmppCommEvents_OnConnectionLostEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnConnectionLostDelegate != null) && (SinkHelper.m_OnConnectionLostDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chat-message handlers are registered one helper per call; the helper list and the
        /// connection point it relies on are the same ones every other event in this class uses.
        /// </summary>
        public void add_OnChatMessage(_IXmppCommEvents_OnChatMessageEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                // The helper's other delegate fields stay null, so later remove_ calls for every
                // other event skip this helper.
                SinkHelper.m_OnChatMessageDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Does nothing when the list is null or no chat-message helper holds an equal delegate;
        /// the connection point is released only when this removal leaves the shared list empty.
        /// </summary>
        public void remove_OnChatMessage(_IXmppCommEvents_OnChatMessageEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnChatMessageDelegate != null) && (SinkHelper.m_OnChatMessageDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adding a block-list handler after all earlier handlers were removed costs a fresh
        /// FindConnectionPoint through Init; while any handler of any event is registered, the
        /// existing connection point is reused.
        /// </summary>
        public void add_OnUpdateBlockList(_IXmppCommEvents_OnUpdateBlockListEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnUpdateBlockListDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// The helper comes out of the list and its cookie is unadvised in that order, inside the
        /// lock, so no other add_ or remove_ call can see the list while it holds a helper already
        /// unadvised.
        /// </summary>
        public void remove_OnUpdateBlockList(_IXmppCommEvents_OnUpdateBlockListEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnUpdateBlockListDelegate != null) && (SinkHelper.m_OnUpdateBlockListDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a multicast-message handler; if Advise throws, the exception leaves the lock
        /// and the method without adding anything, and a connection point created by Init in this
        /// call stays set for the next attempt.
        /// </summary>
        public void add_OnMulticastMessage(_IXmppCommEvents_OnMulticastMessageEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnMulticastMessageDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// For a multicast delegate built by combining handlers, Equals compares the whole
        /// invocation list, so only an equal combination added as one unit matches here, not one of
        /// its parts.
        /// </summary>
        public void remove_OnMulticastMessage(_IXmppCommEvents_OnMulticastMessageEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnMulticastMessageDelegate != null) && (SinkHelper.m_OnMulticastMessageDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the handler in m_OnOfflineMessageDelegate of a newly advised helper; each
        /// registration keeps its own cookie, so detaching it later affects no other
        /// offline-message handler.
        /// </summary>
        public void add_OnOfflineMessage(_IXmppCommEvents_OnOfflineMessageEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnOfflineMessageDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// The pre-removal count decides the release: if it was 1, this was the only helper in the
        /// whole list and the connection point is released; any larger count leaves it in place.
        /// </summary>
        public void remove_OnOfflineMessage(_IXmppCommEvents_OnOfflineMessageEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnOfflineMessageDelegate != null) && (SinkHelper.m_OnOfflineMessageDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Offline headline handlers get their own helper field,
        /// m_OnOfflineMessageHeadlineDelegate, separate from the plain offline-message field, so
        /// adding one of them never makes the other's remove_ find it.
        /// </summary>
        public void add_OnOfflineMessageHeadline(_IXmppCommEvents_OnOfflineMessageHeadlineEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnOfflineMessageHeadlineDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Looks only at m_OnOfflineMessageHeadlineDelegate, so a helper registered through
        /// add_OnOfflineMessage is never matched here even if the same delegate object was used for
        /// both.
        /// </summary>
        public void remove_OnOfflineMessageHeadline(_IXmppCommEvents_OnOfflineMessageHeadlineEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnOfflineMessageHeadlineDelegate != null) && (SinkHelper.m_OnOfflineMessageHeadlineDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Profile handlers follow the shared add pattern; the lock covers the Init check, the
        /// Advise call and the list append, so the list never holds a helper without its cookie.
        /// </summary>
        public void add_OnContactProfile(_IXmppCommEvents_OnContactProfileEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnContactProfileDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Unadvises the first matching profile helper and stops. When the release branch runs, the
        /// list is set to null rather than left empty, so the next remove_ call returns at the null
        /// check.
        /// </summary>
        public void remove_OnContactProfile(_IXmppCommEvents_OnContactProfileEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnContactProfileDelegate != null) && (SinkHelper.m_OnContactProfileDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a typing-event handler with its own advised helper; a second add of the same
        /// delegate creates a second registration rather than reusing the first.
        /// </summary>
        public void add_OnTypingEvent(_IXmppCommEvents_OnTypingEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnTypingEventDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Because each add created its own registration, a typing handler added twice still
        /// receives callbacks through the remaining helper after this first remove; a second call
        /// is needed to detach it fully.
        /// </summary>
        public void remove_OnTypingEvent(_IXmppCommEvents_OnTypingEventEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnTypingEventDelegate != null) && (SinkHelper.m_OnTypingEventDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the handler in m_OnEmotiphonEventDelegate; apart from that field the steps match
        /// every other add_ method, including running Init first when the connection point is null.
        /// </summary>
        public void add_OnEmotiphonEvent(_IXmppCommEvents_OnEmotiphonEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnEmotiphonEventDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Example: an Emotiphon handler added three times gives three helpers with equal
        /// delegates; the first call here removes the earliest one and leaves two, and the third
        /// call empties that event's helpers.
        /// </summary>
        public void remove_OnEmotiphonEvent(_IXmppCommEvents_OnEmotiphonEventEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnEmotiphonEventDelegate != null) && (SinkHelper.m_OnEmotiphonEventDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Headline handlers live in the same shared list as offline headline handlers but in a
        /// separate field, m_OnHeadlineMessageDelegate, so the two kinds are added and removed
        /// independently.
        /// </summary>
        public void add_OnHeadlineMessage(_IXmppCommEvents_OnHeadlineMessageEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnHeadlineMessageDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Skips every helper whose headline field is null, so helpers for other events, including
        /// offline headlines, are never unadvised by this method.
        /// </summary>
        public void remove_OnHeadlineMessage(_IXmppCommEvents_OnHeadlineMessageEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnHeadlineMessageDelegate != null) && (SinkHelper.m_OnHeadlineMessageDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers an auto-update handler; the lock on this instance also blocks a concurrent
        /// remove_ call from releasing the connection point between the null check and Advise.
        /// </summary>
        public void add_OnAutoUpdate(_IXmppCommEvents_OnAutoUpdateEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnAutoUpdateDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// The loop bound is the count read before removal, and the break right after RemoveAt
        /// keeps the loop from indexing the shortened list with that stale bound.
        /// </summary>
        public void remove_OnAutoUpdate(_IXmppCommEvents_OnAutoUpdateEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnAutoUpdateDelegate != null) && (SinkHelper.m_OnAutoUpdateDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Advises a new helper carrying only m_OnExitChatDelegate and appends it; the shared list
        /// count goes up by one regardless of which event the handler is for.
        /// </summary>
        public void add_OnExitChat(_IXmppCommEvents_OnExitChatEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnExitChatDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Removing the last exit-chat handler releases the connection point only if no helper for
        /// any other event is still in the list.
        /// </summary>
        public void remove_OnExitChat(_IXmppCommEvents_OnExitChatEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnExitChatDelegate != null) && (SinkHelper.m_OnExitChatDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A private-data handler is registered by the shared pattern; the cookie returned by
        /// Advise is the only link kept to this registration and is what
        /// remove_OnPrivateDataRetrieved hands back to Unadvise.
        /// </summary>
        public void add_OnPrivateDataRetrieved(_IXmppCommEvents_OnPrivateDataRetrievedEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnPrivateDataRetrievedDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Matches on m_OnPrivateDataRetrievedDelegate and Equals; an eventSink for a handler that
        /// was never added leaves the loop without removing or unadvising anything.
        /// </summary>
        public void remove_OnPrivateDataRetrieved(_IXmppCommEvents_OnPrivateDataRetrievedEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnPrivateDataRetrievedDelegate != null) && (SinkHelper.m_OnPrivateDataRetrievedDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Guest add-contact handlers are kept in m_OnGuestAddContactRequestDelegate, separate from
        /// m_OnAddContactRequestDelegate, so the two add-contact events are subscribed and
        /// unsubscribed separately.
        /// </summary>
        public void add_OnGuestAddContactRequest(_IXmppCommEvents_OnGuestAddContactRequestEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnGuestAddContactRequestDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Only looks at the guest field, so a handler added through add_OnAddContactRequest is not
        /// removed here even if it is the same delegate instance.
        /// </summary>
        public void remove_OnGuestAddContactRequest(_IXmppCommEvents_OnGuestAddContactRequestEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnGuestAddContactRequestDelegate != null) && (SinkHelper.m_OnGuestAddContactRequestDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a file-transfer-request handler; every add_ method in this class adds exactly
        /// one helper, so the connection point stays alive for as long as any registration of any
        /// kind remains.
        /// </summary>
        public void add_OnFileTransferRequest(_IXmppCommEvents_OnFileTransferRequestEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnFileTransferRequestDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// The first helper whose m_OnFileTransferRequestDelegate equals eventSink is taken out of
        /// the list and unadvised; no more than one helper goes per call.
        /// </summary>
        public void remove_OnFileTransferRequest(_IXmppCommEvents_OnFileTransferRequestEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnFileTransferRequestDelegate != null) && (SinkHelper.m_OnFileTransferRequestDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// File-transfer updates get a helper field of their own, so adding a handler here has no
        /// effect on the file-transfer-request registrations found by the neighbouring remove_
        /// method.
        /// </summary>
        public void add_OnFileTransferUpdate(_IXmppCommEvents_OnFileTransferUpdateEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnFileTransferUpdateDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// When this removal empties the shared list, the connection point is released and both
        /// fields go to null; any later add_ call for any event then runs Init again.
        /// </summary>
        public void remove_OnFileTransferUpdate(_IXmppCommEvents_OnFileTransferUpdateEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnFileTransferUpdateDelegate != null) && (SinkHelper.m_OnFileTransferUpdateDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one advised helper with m_OnFileRequestDelegate set; Init runs first only if no
        /// connection point is currently held.
        /// </summary>
        public void add_OnFileRequest(_IXmppCommEvents_OnFileRequestEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnFileRequestDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// A call made after the last registration was released returns at the null check without
        /// touching the source, because the list is null at that point.
        /// </summary>
        public void remove_OnFileRequest(_IXmppCommEvents_OnFileRequestEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnFileRequestDelegate != null) && (SinkHelper.m_OnFileRequestDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers an account-creation response handler; like every add_ method it takes the lock
        /// before reading m_ConnectionPoint, so Init runs at most once per empty-to-nonempty change
        /// of the list.
        /// </summary>
        public void add_OnCreateAccountResponse(_IXmppCommEvents_OnCreateAccountResponseEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnCreateAccountResponseDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Removes the first helper with an equal account-creation response delegate, then releases
        /// the shared connection point if that helper was the last entry in the list.
        /// </summary>
        public void remove_OnCreateAccountResponse(_IXmppCommEvents_OnCreateAccountResponseEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnCreateAccountResponseDelegate != null) && (SinkHelper.m_OnCreateAccountResponseDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the handler in m_OnXMLDelegate of a newly advised helper; the handler is in
        /// effect once Advise has accepted the helper and its cookie is recorded.
        /// </summary>
        public void add_OnXML(_IXmppCommEvents_OnXMLEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnXMLDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Matching uses delegate equality on m_OnXMLDelegate, so the caller may pass any delegate
        /// equal to the one added; the connection point goes only with the last helper of any kind.
        /// </summary>
        public void remove_OnXML(_IXmppCommEvents_OnXMLEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnXMLDelegate != null) && (SinkHelper.m_OnXMLDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a handler for the user's own nickname updates in m_OnUpdateMyNicknameDelegate,
        /// a field separate from the contact nickname one, so each kind is matched only by its own
        /// remove_ method.
        /// </summary>
        public void add_OnUpdateMyNickname(_IXmppCommEvents_OnUpdateMyNicknameEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnUpdateMyNicknameDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Unadvises one matching own-nickname helper per call; when the pre-removal count was 1,
        /// the connection point is released and the list reset to null.
        /// </summary>
        public void remove_OnUpdateMyNickname(_IXmppCommEvents_OnUpdateMyNicknameEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnUpdateMyNicknameDelegate != null) && (SinkHelper.m_OnUpdateMyNicknameDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Contact nickname handlers go in m_OnUpdateContactNicknameDelegate; as with every add_
        /// method, the helper joins the list only after Advise has succeeded and its cookie is
        /// stored.
        /// </summary>
        public void add_OnUpdateContactNickname(_IXmppCommEvents_OnUpdateContactNicknameEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

        
                _IXmppCommEvents_SinkHelper SinkHelper = new _IXmppCommEvents_SinkHelper();
                Int32 dwCookie = 0;
                
                m_ConnectionPoint.Advise(SinkHelper, out dwCookie);
                SinkHelper.m_dwCookie = dwCookie;
                SinkHelper.m_OnUpdateContactNicknameDelegate = eventSink;

             
                m_aEventSinkHelpers.Add(SinkHelper); 
            }
        }

        /// <summary>
        /// Mirrors the other remove_ methods: a null list returns at once, otherwise the first
        /// equal contact-nickname helper is removed from the list, unadvised with its cookie, and
        /// the connection point is released if it was the only helper left.
        /// </summary>
        public void remove_OnUpdateContactNickname(_IXmppCommEvents_OnUpdateContactNicknameEventHandler eventSink)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 dwEventSinkHelpersCount = m_aEventSinkHelpers.Count;

                    for (Int32 i = 0; i < dwEventSinkHelpersCount; i++)
                    {
                        _IXmppCommEvents_SinkHelper SinkHelper = (_IXmppCommEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((SinkHelper.m_OnUpdateContactNicknameDelegate != null) && (SinkHelper.m_OnUpdateContactNicknameDelegate.Equals(eventSink)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);


                            if (dwEventSinkHelpersCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null until Init runs and set back to null after the last helper is removed; add_ methods
        /// test it to decide whether Init is needed.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint = null;
        /// <summary>
        /// Set once by the constructor and never cleared here, so Init can ask it for the
        /// connection point again after a release.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer = null;
        /// <summary>
        /// Holds one sink helper per successful add_ call across all events, in insertion order; it
        /// is null exactly when m_ConnectionPoint is null, and remove_ methods rely on that to
        /// return early.
        /// </summary>
        private ArrayList m_aEventSinkHelpers = null;
    }
}
