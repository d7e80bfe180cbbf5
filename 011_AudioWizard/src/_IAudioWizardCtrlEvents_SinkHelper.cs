/*
 * Receives the control's two volume-change notifications by implementing the dispatch event
 * interface and forwards each one to the delegate stored for it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace AudioWizard
{
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IAudioWizardCtrlEvents_SinkHelper : _IAudioWizardCtrlEvents
    {
        public _IAudioWizardCtrlEvents_OnMicrophoneVolumeChangeEventHandler m_OnMicrophoneVolumeChangeDelegate;

        public _IAudioWizardCtrlEvents_OnWaveVolumeChangeEventHandler m_OnWaveVolumeChangeDelegate;

        /// <summary>
        /// Starts at 0 and is never read within this class.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// A notification arriving with no delegate attached is dropped without error.
        /// </summary>
        public void OnMicrophoneVolumeChange()
        {
            if (m_OnMicrophoneVolumeChangeDelegate != null)
            {
                m_OnMicrophoneVolumeChangeDelegate();
                return;
            }
        }

        public void OnWaveVolumeChange()
        {
            if (m_OnWaveVolumeChangeDelegate != null)
            {
                m_OnWaveVolumeChangeDelegate();
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create a sink, which starts with no
        /// delegates attached.
        /// </summary>
        internal _IAudioWizardCtrlEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnMicrophoneVolumeChangeDelegate = null;
            this.m_OnWaveVolumeChangeDelegate = null;
        }
    }
}
