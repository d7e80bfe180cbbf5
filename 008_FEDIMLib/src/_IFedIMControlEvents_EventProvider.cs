/*
 * Connects .NET delegates to a COM object's event source through its connection point, with one
 * add and remove method pair per event. The constructor only stores the object as a
 * connection-point container. The first add calls Init, which looks up the connection point for
 * the event interface and creates the helper list that all events share. Each add advises a new
 * sink helper carrying one delegate and keeps it, with its cookie, in that list. Each remove
 * unadvises the first helper holding an equal delegate, and when the list empties it releases the
 * connection point and clears both fields so the next add starts over with Init.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections;

namespace FEDIMLib
{
	
	
	/// <summary>
	/// Provides access to the IFedIMControlEvents source interface.
	/// This interface is being used to call functions in the object that implements the event interface.
	/// That object is also known as the event sink.
	/// Typically this interface is not used directly. Instead it wrapped in an object that exposes C# events.
	/// </summary>
	internal sealed partial class _IFedIMControlEvents_EventProvider : _IFedIMControlEvents_Event, IDisposable
	{
		
		/// <summary>
		/// Container that contains the connection point.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		
		/// <summary>
		/// The Event Sink helpers list
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		
		/// <summary>
		/// The connection point supporting the interface for which we are providing the callable wrappers.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		/// <summary>
		/// Initializes the event provider by attempting to retrieve the source interface connection point.
		/// </summary>
		private void Init()
		{
			// Init runs only while m_ConnectionPoint is null: on the first add, and on the first
			// add after the last handler of any event was removed.
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPointTemp = null;
			// The interface ID of the event source interface, built from its 16 raw bytes; the
			// container must expose a connection point for exactly this ID or nothing can be
			// attached.
			Guid IID_IFedIMControlEvents = new Guid(new byte[]{164, 9, 157, 45, 245, 85, 121, 65, 139, 40, 194, 211, 216, 70, 211, 104});
			// If the container rejects the ID, interop turns the failing result into an exception
			// before the next line runs, so m_ConnectionPoint stays null and a later add simply
			// tries Init again.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref IID_IFedIMControlEvents, out connectionPointTemp);
			this.m_ConnectionPoint = connectionPointTemp;
			// One list holds helpers for every event kind, so its total count, not the count for
			// any single event, decides when the connection point is released.
			this.m_aEventSinkHelpers = new ArrayList();
		}
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionConnectSuccess(_IFedIMControlEvents_OnSessionConnectSuccessEventHandler handler)
		{
			// Locking the instance makes Init, Advise and the list update one step against every
			// other add and remove; the finally releases the lock even when Init or Advise throws.
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					// The lookup is lazy: nothing touches the connection point until a handler is
					// first attached, or attached again after a full teardown.
					Init();
				}
				// Every subscription gets its own helper and its own Advise, so attaching three
				// handlers to this event opens three separate connections, each called back by the
				// source.
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				// Advise returns a cookie naming this one connection; it is stored on the helper
				// because Unadvise needs it later. If Advise throws, the helper never reaches the
				// list, so nothing is left to undo.
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Only this event's delegate field is set, and removes skip helpers whose field
				// for their own event is null. A null handler is not rejected here, so no remove
				// can ever match its helper.
				sinkHelper.m_OnSessionConnectSuccessDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionConnectSuccess(_IFedIMControlEvents_OnSessionConnectSuccessEventHandler handler)
		{
			// The lock keeps the scan, the Unadvise and a possible teardown from interleaving with
			// an add running on another thread.
			Monitor.Enter(this);
			try
			{
				// The list is null before any add and after the last handler is gone; a remove
				// then does nothing, as does removing a handler that was never added.
				if (m_aEventSinkHelpers != null)
				{
					// count is read once before any removal; this is sound only because the loop
					// breaks right after RemoveAt, so the shifted indices are never visited.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						// Delegate equality compares target and method, so a new delegate built
						// from the same method on the same object matches the one that was added.
						// The null check skips helpers that belong to other events.
						if (sinkHelper.m_OnSessionConnectSuccessDelegate != null && sinkHelper.m_OnSessionConnectSuccessDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise with the stored cookie ends the connection for this helper
							// alone; other helpers keep their own cookies.
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// count is the size before RemoveAt, so 1 means the list is now empty.
							// Example: with helpers for OnSessionConnectSuccess and
							// OnMailNotification attached, removing the first sees count 2 and
							// keeps the connection point, and removing the second sees count 1 and
							// tears down.
							if (count == 1)
							{
								// Releases the runtime wrapper's reference to the connection
								// point. Both fields are cleared because the next add tests
								// m_ConnectionPoint for null to decide whether to run Init.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Only the first match goes; a handler added twice keeps one
							// connection and needs a second remove.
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionConnectFailure(_IFedIMControlEvents_OnSessionConnectFailureEventHandler handler)
		{
			// Same lock, lazy Init and one-helper-per-subscription scheme as the other add
			// methods.
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Only m_OnSessionConnectFailureDelegate is set, so only
				// remove_OnSessionConnectFailure can find this helper.
				sinkHelper.m_OnSessionConnectFailureDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionConnectFailure(_IFedIMControlEvents_OnSessionConnectFailureEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						// The match uses delegate equality on the connect-failure field only;
						// helpers for other events have it null and are passed over.
						if (sinkHelper.m_OnSessionConnectFailureDelegate != null && sinkHelper.m_OnSessionConnectFailureDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// Teardown follows the removal of the last helper of any event, not
							// the last connect-failure helper.
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionMessageReceive(_IFedIMControlEvents_OnSessionMessageReceiveEventHandler handler)
		{
			// Shares the helper list and connection point with every other event, so a message
			// handler keeps the connection alive for them too.
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// A helper whose message field is set is skipped by every other event's remove,
				// since each remove checks only its own field.
				sinkHelper.m_OnSessionMessageReceiveDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionMessageReceive(_IFedIMControlEvents_OnSessionMessageReceiveEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnSessionMessageReceiveDelegate != null && sinkHelper.m_OnSessionMessageReceiveDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							// The cookie stored at Advise time identifies this exact connection,
							// even if the same handler was attached more than once.
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionDisconnected(_IFedIMControlEvents_OnSessionDisconnectedEventHandler handler)
		{
			// Takes the same lock as every remove, so a disconnect handler cannot be added while a
			// teardown is clearing the fields.
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnSessionDisconnectedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionDisconnected(_IFedIMControlEvents_OnSessionDisconnectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						// First-match search; an earlier-added equal handler is removed before a
						// later one.
						if (sinkHelper.m_OnSessionDisconnectedDelegate != null && sinkHelper.m_OnSessionDisconnectedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// A count of 1 before RemoveAt means the list is now empty, so the
							// shared connection point is released here.
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionBuddylistReceive(_IFedIMControlEvents_OnSessionBuddylistReceiveEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Re-runs Init when a remove emptied the list earlier, because that remove set
				// m_ConnectionPoint to null.
				sinkHelper.m_OnSessionBuddylistReceiveDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionBuddylistReceive(_IFedIMControlEvents_OnSessionBuddylistReceiveEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						// Returns without effect when no helper carries an equal buddy-list
						// delegate.
						if (sinkHelper.m_OnSessionBuddylistReceiveDelegate != null && sinkHelper.m_OnSessionBuddylistReceiveDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionBuddyAdded(_IFedIMControlEvents_OnSessionBuddyAddedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Like every add, stores the cookie before the delegate, both while the lock is
				// held.
				sinkHelper.m_OnSessionBuddyAddedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionBuddyAdded(_IFedIMControlEvents_OnSessionBuddyAddedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnSessionBuddyAddedDelegate != null && sinkHelper.m_OnSessionBuddyAddedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								// Clearing the list as well as the connection point keeps the two
								// fields null together, the state every add and remove tests for.
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionBuddyAddFailed(_IFedIMControlEvents_OnSessionBuddyAddFailedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Each add is a separate Advise, so the number of connections grows by one per
				// call.
				sinkHelper.m_OnSessionBuddyAddFailedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionBuddyAddFailed(_IFedIMControlEvents_OnSessionBuddyAddFailedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnSessionBuddyAddFailedDelegate != null && sinkHelper.m_OnSessionBuddyAddFailedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								// After this teardown a following remove of any event finds a null
								// list and does nothing.
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionBuddyRemoved(_IFedIMControlEvents_OnSessionBuddyRemovedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Only m_OnSessionBuddyRemovedDelegate is filled in on this helper.
				sinkHelper.m_OnSessionBuddyRemovedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionBuddyRemoved(_IFedIMControlEvents_OnSessionBuddyRemovedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnSessionBuddyRemovedDelegate != null && sinkHelper.m_OnSessionBuddyRemovedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// The break also protects the loop: count still holds the old size
							// while the list is now one shorter.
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionBuddyRemoveFailed(_IFedIMControlEvents_OnSessionBuddyRemoveFailedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// If Init throws because the connection point is missing, the finally still
				// releases the lock and no helper is kept.
				sinkHelper.m_OnSessionBuddyRemoveFailedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionBuddyRemoveFailed(_IFedIMControlEvents_OnSessionBuddyRemoveFailedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						// The cast targets the handler's own type and changes nothing in the
						// comparison.
						if (sinkHelper.m_OnSessionBuddyRemoveFailedDelegate != null && sinkHelper.m_OnSessionBuddyRemoveFailedDelegate.Equals((_IFedIMControlEvents_OnSessionBuddyRemoveFailedEventHandler)handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnMailNotification(_IFedIMControlEvents_OnMailNotificationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Mail-notification helpers share the list with session helpers and count toward
				// the teardown check.
				sinkHelper.m_OnMailNotificationDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnMailNotification(_IFedIMControlEvents_OnMailNotificationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnMailNotificationDelegate != null && sinkHelper.m_OnMailNotificationDelegate.Equals((_IFedIMControlEvents_OnMailNotificationEventHandler)handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// Example: one mail handler and nothing else attached gives count 1
							// here, so removing it releases the connection point.
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionIgnorelistReceive(_IFedIMControlEvents_OnSessionIgnorelistReceiveEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Same scheme; only the ignore-list field is set on this helper.
				sinkHelper.m_OnSessionIgnorelistReceiveDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionIgnorelistReceive(_IFedIMControlEvents_OnSessionIgnorelistReceiveEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnSessionIgnorelistReceiveDelegate != null && sinkHelper.m_OnSessionIgnorelistReceiveDelegate.Equals((_IFedIMControlEvents_OnSessionIgnorelistReceiveEventHandler)handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// Teardown depends on the total list size, so ignore-list handlers
							// alone keep the connection point open.
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnSessionBuddyStatusChanged(_IFedIMControlEvents_OnSessionBuddyStatusChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// One helper and one Advise per handler, as in every add.
				sinkHelper.m_OnSessionBuddyStatusChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnSessionBuddyStatusChanged(_IFedIMControlEvents_OnSessionBuddyStatusChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						// Delegate equality matches an equal status-change handler even when it is
						// a different delegate instance.
						if (sinkHelper.m_OnSessionBuddyStatusChangedDelegate != null && sinkHelper.m_OnSessionBuddyStatusChangedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnRemoteUserTyping(_IFedIMControlEvents_OnRemoteUserTypingEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Typing handlers use their own helper too; nothing is shared between
				// subscriptions except the connection point.
				sinkHelper.m_OnRemoteUserTypingDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnRemoteUserTyping(_IFedIMControlEvents_OnRemoteUserTypingEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnRemoteUserTypingDelegate != null && sinkHelper.m_OnRemoteUserTypingDelegate.Equals((_IFedIMControlEvents_OnRemoteUserTypingEventHandler)handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// Tears down only when this was the very last helper of any event.
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnAddUserRejected(_IFedIMControlEvents_OnAddUserRejectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Stores the handler in the add-user-rejected field only.
				sinkHelper.m_OnAddUserRejectedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnAddUserRejected(_IFedIMControlEvents_OnAddUserRejectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnAddUserRejectedDelegate != null && sinkHelper.m_OnAddUserRejectedDelegate.Equals((_IFedIMControlEvents_OnAddUserRejectedEventHandler)handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								// Releasing here is paired with clearing the field, so no later
								// call uses the released connection point.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnAddUserRequest(_IFedIMControlEvents_OnAddUserRequestEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Same lazy Init and per-handler Advise as the other adds.
				sinkHelper.m_OnAddUserRequestDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnAddUserRequest(_IFedIMControlEvents_OnAddUserRequestEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						// A handler that was never added leaves the loop without a match, and the
						// list and connection point stay untouched.
						if (sinkHelper.m_OnAddUserRequestDelegate != null && sinkHelper.m_OnAddUserRequestDelegate.Equals((_IFedIMControlEvents_OnAddUserRequestEventHandler)handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// Adds a Event Sink to the connection point.
		/// </summary>
		public void add_OnStealthList(_IFedIMControlEvents_OnStealthListEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IFedIMControlEvents_SinkHelper sinkHelper = new _IFedIMControlEvents_SinkHelper();
				int cookie;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Stealth-list helpers join the same shared list as every other event.
				sinkHelper.m_OnStealthListDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Removes a Event Sink from the connection point.
		/// </summary>
		public void remove_OnStealthList(_IFedIMControlEvents_OnStealthListEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IFedIMControlEvents_SinkHelper sinkHelper = (_IFedIMControlEvents_SinkHelper) m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnStealthListDelegate != null && sinkHelper.m_OnStealthListDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise runs after RemoveAt, while the lock is still held.
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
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
		
		/// <summary>
		/// The default constructor.
		/// </summary>
		public _IFedIMControlEvents_EventProvider(System.Object container)
		{
			// Only stores the container; the cast throws InvalidCastException if the object does
			// not expose IConnectionPointContainer, and the lookup itself waits for the first add.
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
		}

        /// <summary>
        /// Runs Finalize directly and then suppresses finalization, so the garbage collector does
        /// not run that cleanup a second time for this object.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
