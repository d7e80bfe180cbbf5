/*
 * Bridges COM connection-point events from a container object to .NET delegates for status-change
 * and mouse-click handlers. Each add_ method finds the connection point on first use, advises a
 * new sink helper that carries the handler, and stores the helper in a shared list. Each remove_
 * method finds the first helper holding an equal delegate, unadvises its cookie and drops it. Adds
 * and removes lock on the provider instance, and removing the last helper releases the connection
 * point, so the next add looks it up again.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using System.Threading;
namespace VideoWindowLib
{
	[ComVisible(false)]
	internal sealed partial class _IVideoWindowEvents_EventProvider : _IVideoWindowEvents_Event, IDisposable
	{
		/// <summary>
		/// Set by the constructor from the object passed in; the cast throws if that object does
		/// not implement IConnectionPointContainer.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Holds one sink helper per added handler of either event type; null until the first add
		/// and again after the last removal.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			IConnectionPoint icp = null;
			// Interface ID by which the event connection point is looked up.
			Guid g = new Guid(new byte[]
			{
				255,
				219,
				5,
				212,
				74,
				188,
				183,
				76,
				140,
				163,
				53,
				136,
				31,
				108,
				218,
				180
			});
			this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out icp);
			this.m_ConnectionPoint = (IConnectionPoint)icp;
			this.m_aEventSinkHelpers = new ArrayList();
		}

		public void add_OnStatusChange(_IVideoWindowEvents_OnStatusChangeEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// Null means no handler is registered yet or the last one was removed, so the
				// point is found again and the helper list is recreated.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IVideoWindowEvents_SinkHelper ivws_SinkHelper = new _IVideoWindowEvents_SinkHelper();
				int cookie = 0;
				// Every add advises its own sink and gets its own cookie, so adding the same
				// delegate twice advises twice.
				this.m_ConnectionPoint.Advise(ivws_SinkHelper, out cookie);
				ivws_SinkHelper.m_dwCookie = cookie;
				ivws_SinkHelper.m_OnStatusChangeDelegate = handler;
				this.m_aEventSinkHelpers.Add(ivws_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnStatusChange(_IVideoWindowEvents_OnStatusChangeEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int i = 0;
					if (0 < count)
					{
						_IVideoWindowEvents_SinkHelper ivws_SinkHelper;
						while (true)
						{
							ivws_SinkHelper = (_IVideoWindowEvents_SinkHelper)this.m_aEventSinkHelpers[i];
							// Helpers for the other event have this delegate null and are skipped;
							// only the first match is removed, so a handler added twice needs two
							// removals.
							if (ivws_SinkHelper.m_OnStatusChangeDelegate != null && ivws_SinkHelper.m_OnStatusChangeDelegate.Equals(handler))
							{
								break;
							}
							i++;
							if (i >= count)
							{
								// No match leaves the list and the connection unchanged.
								return;
							}
						}
						this.m_aEventSinkHelpers.RemoveAt(i);
						this.m_ConnectionPoint.Unadvise(ivws_SinkHelper.m_dwCookie);
						// Count was taken before RemoveAt, so 1 means the list is now empty; with
						// two helpers, count is 2 and the connection is kept.
						if (count == 1)
						{
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnMouseClick(_IVideoWindowEvents_OnMouseClickEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IVideoWindowEvents_SinkHelper ivws_SinkHelper = new _IVideoWindowEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(ivws_SinkHelper, out cookie);
				ivws_SinkHelper.m_dwCookie = cookie;
				ivws_SinkHelper.m_OnMouseClickDelegate = handler;
				this.m_aEventSinkHelpers.Add(ivws_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnMouseClick(_IVideoWindowEvents_OnMouseClickEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int i = 0;
					if (0 < count)
					{
						_IVideoWindowEvents_SinkHelper ivws_SinkHelper;
						while (true)
						{
							ivws_SinkHelper = (_IVideoWindowEvents_SinkHelper)this.m_aEventSinkHelpers[i];
							// Same search as the status-change removal, keyed on the mouse-click
							// delegate instead.
							if (ivws_SinkHelper.m_OnMouseClickDelegate != null && ivws_SinkHelper.m_OnMouseClickDelegate.Equals(handler))
							{
								break;
							}
							i++;
							if (i >= count)
							{
								return;
							}
						}
						this.m_aEventSinkHelpers.RemoveAt(i);
						this.m_ConnectionPoint.Unadvise(ivws_SinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public _IVideoWindowEvents_EventProvider(object container)
		{
			// Only stores the container; no connection is made until the first handler is added.
			this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		public void Dispose()
		{
			this.Cleanup();
			GC.SuppressFinalize(this);
		}
	}
}
