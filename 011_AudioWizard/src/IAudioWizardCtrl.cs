/*
 * Declares the dual COM interface of the audio control, callable both early-bound and through
 * IDispatch, which CAudioWizardCtrlClass implements with the same dispatch IDs and the
 * CAudioWizardCtrl interface reuses through its shared GUID.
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
    /// As the interface is dual, the declaration order of the methods below fixes their vtable
    /// slots, so reordering or inserting members would send early-bound calls to the wrong COM
    /// method.
    /// </summary>
    [ComImport, Guid("FE6942BF-0B20-4B29-8FE9-F1A4900701D6"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAudioWizardCtrl
    {
        /// <summary>
        /// The device name arrives as a VARIANT marshalled to object, so callers should check its
        /// runtime type before casting.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCaptureDeviceName();

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetPlaybackDeviceName();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void StartCapture();

        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void StopCapture();

        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        int GetCaptureEnergy();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void StartPlay([In][MarshalAs(UnmanagedType.BStr)] string bstrFileName, [In] bool bLoop);

        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void StopPlay();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void StartPlay2([In][MarshalAs(UnmanagedType.BStr)] string bstrFileName, [In] bool bLoop, [In] int iVolume);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void StopPlay2();
    }
}
