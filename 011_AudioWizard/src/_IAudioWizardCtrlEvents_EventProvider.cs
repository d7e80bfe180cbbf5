/*
 * Routes .NET subscriptions for microphone and wave volume changes to a COM connection point on
 * the object given to the constructor. The connection point is looked up on the first subscription
 * to either event. Each subscription gets its own sink helper, which is advised separately and
 * keeps its own cookie. Both events share one helper list and one lock. Removing the last helper
 * releases the connection point, and the next subscription looks it up again.
 */
namespace AudioWizard {
    using System.Runtime.InteropServices;
    using System;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _IAudioWizardCtrlEvents_EventProvider : _IAudioWizardCtrlEvents_Event, IDisposable
    {
        /// <summary>
        /// Kept for the object's lifetime so Init can find the connection point again after a
        /// release.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per subscription for both events; it is null before the first add
        /// and after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value means no live connection, which tells add to run Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        #region " IDispose "

        public void Dispose()
        {
            // Calls Finalize directly, then suppresses finalization so the runtime does not run it
            // a second time.
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        #endregion

        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            Guid tempGuid = new Guid(0x41a989c1, 0x3eee, 0x489f, 0xa4, 0xaa, 0x45, 0x54, 0xeb, 0xb4, 0xc5, 0xfa);
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            this.m_ConnectionPoint = (IConnectionPoint)tempConnectionPoint;
            // A new list replaces the null that the last remove leaves behind.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public event _IAudioWizardCtrlEvents_OnMicrophoneVolumeChangeEventHandler OnMicrophoneVolumeChange
        {
            add
            {
                _IAudioWizardCtrlEvents_SinkHelper helper;
                int cookie;
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    // Each subscription gets its own helper, so only this event's delegate field
                    // is set and the other stays null.
                    helper = new _IAudioWizardCtrlEvents_SinkHelper();
                    cookie = 0;
                    // The cookie is stored on the helper because Unadvise needs it to detach
                    // exactly this sink.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMicrophoneVolumeChangeDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // Captured before removal, so a value of 1 means the list becomes empty.
                        // With two subscriptions, the first remove sees 2 and the second sees 1,
                        // which triggers the release.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IAudioWizardCtrlEvents_SinkHelper helper2 = (_IAudioWizardCtrlEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                            // The null check skips helpers for the other event. Only the first
                            // match is removed, so a delegate added twice needs two removes, and
                            // an unknown delegate changes nothing.
                            if ((helper2.m_OnMicrophoneVolumeChangeDelegate != null) && helper2.m_OnMicrophoneVolumeChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper2.m_dwCookie);
                                if (count == 1)
                                {
                                    // Drops the COM reference and clears both fields so the next
                                    // add calls Init again.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Stops after one removal, since RemoveAt has shifted the later
                                // entries.
                                break;
                            }
                        }
                    }
                }
            }
        }

        public event _IAudioWizardCtrlEvents_OnWaveVolumeChangeEventHandler OnWaveVolumeChange
        {
            add
            {
                _IAudioWizardCtrlEvents_SinkHelper helper;
                int cookie;
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IAudioWizardCtrlEvents_SinkHelper();
                    cookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnWaveVolumeChangeDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IAudioWizardCtrlEvents_SinkHelper helper2 = (_IAudioWizardCtrlEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                            if ((helper2.m_OnWaveVolumeChangeDelegate != null) && helper2.m_OnWaveVolumeChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper2.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        public _IAudioWizardCtrlEvents_EventProvider(object pUnkContainer)
        {
            // The cast throws InvalidCastException if the object lacks IConnectionPointContainer.
            // No connection point is requested until the first add.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)pUnkContainer;
        }

    }

}
