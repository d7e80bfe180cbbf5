/*
 * Exposes a COM audio control to managed code: an IDispatch event interface declares the control's
 * two volume-change notifications, two parameterless delegate types match them for managed
 * subscribers, and a ComImport class maps capture, playback and device-name calls onto the COM
 * object by dispatch ID. The CoClass attribute on the CAudioWizardCtrl interface lets code write
 * new CAudioWizardCtrl() and receive a CAudioWizardCtrlClass instance. The runtime supplies the
 * extern method bodies and forwards each call to the underlying COM object.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace AudioWizard
{
    /// <summary>
    /// ComVisible(false) keeps these delegate types out of any type library exported from this
    /// assembly, so only managed event subscribers use them.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAudioWizardCtrlEvents_OnMicrophoneVolumeChangeEventHandler();

    [ComVisible(false)]
    public delegate void _IAudioWizardCtrlEvents_OnWaveVolumeChangeEventHandler();

    [ComImport, CoClass(typeof(CAudioWizardCtrlClass)), Guid("FE6942BF-0B20-4B29-8FE9-F1A4900701D6")]
    public interface CAudioWizardCtrl : IAudioWizardCtrl, _IAudioWizardCtrlEvents_Event
    {
    }

    /// <summary>
    /// Being dispatch-only, this interface receives each notification through IDispatch.Invoke with
    /// DispId 1 or 2, so any managed sink must keep those IDs unchanged.
    /// </summary>
    [ComImport]
    [Guid("41A989C1-3EEE-489F-A4AA-4554EBB4C5FA"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IAudioWizardCtrlEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnMicrophoneVolumeChange();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OnWaveVolumeChange();
    }

    /// <summary>
    /// ComSourceInterfaces lists the event interface as a null-separated string ending in a double
    /// null, and ClassInterfaceType.None stops the runtime from generating a class interface, so
    /// members are reached only through the implemented interfaces.
    /// </summary>
    [ComImport]
    [Guid("A1B1AE18-9D2A-4861-AC13-52FBCB43BBC7")]
    [ComSourceInterfaces("AudioWizard._IAudioWizardCtrlEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class CAudioWizardCtrlClass : IAudioWizardCtrl, CAudioWizardCtrl, _IAudioWizardCtrlEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetCaptureDeviceName();

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetPlaybackDeviceName();

        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StartCapture();

        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StopCapture();

        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetCaptureEnergy();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern void StartPlay([In][MarshalAs(UnmanagedType.BStr)] string bstrFileName, [In] bool bLoop);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern void StopPlay();

        /// <summary>
        /// Same as StartPlay with an extra iVolume argument, whose accepted range is set by the COM
        /// object rather than checked here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern void StartPlay2([In][MarshalAs(UnmanagedType.BStr)] string bstrFileName, [In] bool bLoop, [In] int iVolume);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void StopPlay2();
    }
}
