/*
 * Hosts the AudioWizard ActiveX control and exposes only two of its events, both as plain
 * EventHandler events. It follows the same attach order as the FedIM host. AttachInterfaces sets
 * ocx from GetOcx or ComStandIn.Create, and CreateSink then subscribes a multicaster either
 * through a ConnectionPointCookie or through ComStandIn.Advise. DetachSink undoes whichever of the
 * two paths was taken.
 */
namespace AxAudioWizard
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [AxHost.Clsid("{a1b1ae18-9d2a-4861-ac13-52fbcb43bbc7}")]
    [System.ComponentModel.DefaultEvent("OnMicrophoneVolumeChange")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxCAudioWizardCtrl : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds; CreateSink needs it set before it can subscribe.
        /// </summary>
        private AudioWizard.IAudioWizardCtrl ocx;
        private AxCAudioWizardCtrlEventMulticaster eventMulticaster;
        private AxHost.ConnectionPointCookie cookie;
        private Action unadvise;

        public AxCAudioWizardCtrl() : base("a1b1ae18-9d2a-4861-ac13-52fbcb43bbc7")
        {
            // Where COM is absent (Mono) the handle is never created, so the interfaces and the sink are attached here.
            if (!ComStandIn.ComAvailable)
            {
                // AttachInterfaces must come first because CreateSink subscribes to the object it
                // stores.
                this.AttachInterfaces();
                this.CreateSink();
            }
        }


        /// <summary>
        /// These are standard EventHandler events, so the RaiseOn methods below pass on whatever
        /// EventArgs they receive and add no data of their own.
        /// </summary>
        public event System.EventHandler OnMicrophoneVolumeChange;
        public event System.EventHandler OnWaveVolumeChange;

        private AudioWizard.IAudioWizardCtrl Ocx(string name, AxHost.ActiveXInvokeKind kind)
        {
            // Throws with the caller's name and invoke kind while no control is attached.
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException(name, kind);
            }
            return this.ocx;
        }

        /// <summary>
        /// Mono's AxHost cannot host an ActiveX control, so the base is called only where COM is available.
        /// </summary>
        protected override void CreateHandle()
        {
            if (ComStandIn.ComAvailable)
            {
                base.CreateHandle();
            }
        }

        protected override void CreateSink()
        {
            // Failures are swallowed, which leaves both events unconnected while the control still
            // constructs.
            try
            {
                this.eventMulticaster = new AxCAudioWizardCtrlEventMulticaster(this);
                // A runtime-callable wrapper gets a connection-point cookie; any other object goes
                // through ComStandIn.Advise, whose returned action is kept for DetachSink.
                if (Marshal.IsComObject(this.ocx))
                {
                    this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(AudioWizard._IAudioWizardCtrlEvents));
                }
                else
                {
                    this.unadvise = ComStandIn.Advise(this.ocx, this.eventMulticaster, typeof(AudioWizard._IAudioWizardCtrlEvents));
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // A stored unadvise action marks the Advise path; it is run once and then cleared.
                if (this.unadvise != null)
                {
                    this.unadvise();
                    this.unadvise = null;
                }
                else
                {
                    this.cookie.Disconnect();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Takes the hosted control, or where there is none the managed stand-in whose [Guid] is this CLSID.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // A null from GetOcx falls back to ComStandIn.Create; a failed creation or cast is
                // dropped.
                this.ocx = ((AudioWizard.IAudioWizardCtrl)(this.GetOcx() ?? ComStandIn.Create(this.GetType())));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Both raisers fire their event only when a handler is attached.
        /// </summary>
        internal void RaiseOnOnMicrophoneVolumeChange(object sender, System.EventArgs e) { if (this.OnMicrophoneVolumeChange != null) this.OnMicrophoneVolumeChange(sender, e); }
        internal void RaiseOnOnWaveVolumeChange(object sender, System.EventArgs e) { if (this.OnWaveVolumeChange != null) this.OnWaveVolumeChange(sender, e); }
    }
}
