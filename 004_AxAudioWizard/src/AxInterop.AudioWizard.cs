/*
 * Implements the control's event interface so that each incoming callback is forwarded to the
 * owning wrapper control, which raises it as a .NET event with empty arguments.
 */
namespace AxAudioWizard {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///_IAudioWizardCtrlEvents
    ///</summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxCAudioWizardCtrlEventMulticaster : AudioWizard._IAudioWizardCtrlEvents {
        
        /// <summary>
        /// Wrapper that receives every forwarded event; set once by the constructor.
        /// </summary>
        private AxCAudioWizardCtrl parent;
        
        
        public AxCAudioWizardCtrlEventMulticaster(AxCAudioWizardCtrl parent) {
            this.parent = parent;
        }
        
        
        /// <summary>
        ///OnMicrophoneVolumeChange
        ///</summary>
        public virtual void OnMicrophoneVolumeChange() {
            System.EventArgs e = new System.EventArgs();
            // The wrapper is passed as sender, so handlers see the control rather than this
            // forwarder.
            parent.RaiseOnOnMicrophoneVolumeChange(parent, e);
        }
        
        /// <summary>
        ///OnWaveVolumeChange
        ///</summary>
        public virtual void OnWaveVolumeChange() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnWaveVolumeChange(parent, e);
        }
    }
}
