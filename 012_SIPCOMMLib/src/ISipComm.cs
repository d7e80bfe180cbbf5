/*
 * Declares a managed view of an existing COM component's interface so .NET code can drive it.
 * There is no implementation here: each member call goes through the runtime's COM interop layer
 * to the native object. Declaration order fixes the vtable slots used for early-bound calls, and
 * the DispId values are used for late-bound IDispatch calls. Strings cross as BSTRs, bools as
 * VARIANT_BOOLs and object[] results as SAFEARRAYs of VARIANTs. Settings are exposed both as
 * methods taking an index-like argument and as plain properties at the end.
 */
using System;
using System.Runtime.InteropServices;

namespace SIPCOMMLib
{
    /// <summary>
    /// ComImport with this Guid makes the runtime treat the interface as the native IID rather than
    /// as a managed definition. The GUID must match the component's type library exactly, or
    /// QueryInterface fails and casts to this interface throw InvalidCastException. The TypeLibType
    /// value 4160 is TypeLibTypeFlags.FDual plus FDispatchable (0x40 + 0x1000), so the interface is
    /// reachable through both its vtable and IDispatch. No InterfaceType attribute is given, so the
    /// default dual layout applies.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("9B7F3F80-5040-467E-AC1D-B7BCD2F4D1FD"), System.Runtime.InteropServices.TypeLibType((short)4160)]
    public interface ISipComm
    {
        /// <summary>
        /// Declaration order is vtable order. In a dual interface the first member declared here
        /// follows the seven IUnknown and IDispatch slots. Inserting, removing or reordering any
        /// member shifts every later slot, so early-bound calls would land on the wrong native
        /// method even though their DispIds still match.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void SetNATTraversalServer([System.Runtime.InteropServices.In] int iServerType, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrAddr, [System.Runtime.InteropServices.In] int iPort, [System.Runtime.InteropServices.In] bool bDone);
        /// <summary>
        /// DispIds jump from 1 to 3 here. Gaps in DispIds have no effect on vtable slots, which
        /// come only from declaration order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        void SetProxyServer([System.Runtime.InteropServices.In] int iIndex, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrProxyServer, [System.Runtime.InteropServices.In] int iProxyPort);
        [System.Runtime.InteropServices.DispId(4)]
        void SetAccount([System.Runtime.InteropServices.In] int iIndex, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrSipUri, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrAuthenticationID, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrPassword);
        [System.Runtime.InteropServices.DispId(5)]
        void SetDisplayName([System.Runtime.InteropServices.In] int iIndex, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrDisplayName);
        [System.Runtime.InteropServices.DispId(6)]
        void SetDomain([System.Runtime.InteropServices.In] int iIndex, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrDomain);
        [System.Runtime.InteropServices.DispId(7)]
        void Register();
        [System.Runtime.InteropServices.DispId(8)]
        void Logout();
        [System.Runtime.InteropServices.DispId(9)]
        void SetOutboundProxy([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrProxyServer, [System.Runtime.InteropServices.In] int iProxyPort);
        [System.Runtime.InteropServices.DispId(10)]
        void EnableRegistration([System.Runtime.InteropServices.In] int iIndex, [System.Runtime.InteropServices.In] bool bEnable);
        /// <summary>
        /// A bool return marshals as VARIANT_BOOL by default on COM interfaces, and the marshaler
        /// turns any nonzero native value into true.
        /// </summary>
        [System.Runtime.InteropServices.DispId(14)]
        bool IsRegistered();
        /// <summary>
        /// 0x14 is 20. This file mixes hex and decimal DispId literals, so compare numeric values
        /// when matching them against the type library; for example, DispId(30) on GrabLine
        /// directly follows 0x1d (29).
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x14)]
        void Call([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrCallURI, [System.Runtime.InteropServices.In] bool bAnonoumous, [System.Runtime.InteropServices.In] bool bPhone, [System.Runtime.InteropServices.In] bool bConf = false);
        [System.Runtime.InteropServices.DispId(0x15)]
        void EndCall([System.Runtime.InteropServices.In] bool bAllCall);
        /// <summary>
        /// C# optional values are inserted at each call site, so a caller that omits bConf passes
        /// false. Changing a default here only affects code compiled again against this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x16)]
        void RespondCall([System.Runtime.InteropServices.In] int iLine, [System.Runtime.InteropServices.In] bool bAccept, [System.Runtime.InteropServices.In] bool bConf = false);
        [System.Runtime.InteropServices.DispId(0x17)]
        void SendDTMF([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrKey);
        /// <summary>
        /// [return: MarshalAs(BStr)] makes the marshaler copy the BSTR returned by the native side
        /// into a managed string and then free the BSTR, so callers never handle native string
        /// memory.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x18)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLineStatus();
        [System.Runtime.InteropServices.DispId(0x19)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDisplayName();
        [System.Runtime.InteropServices.DispId(0x1a)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCallURI();
        /// <summary>
        /// object[] with no MarshalAs uses the default COM array marshaling, a SAFEARRAY of
        /// VARIANT. Each element arrives as whatever managed type its VARIANT carried, so callers
        /// cast element by element.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x1b)]
        object[] GetCallHistory([System.Runtime.InteropServices.In] bool bDialed);
        [System.Runtime.InteropServices.DispId(0x1c)]
        void ForwardCall([System.Runtime.InteropServices.In] int iLine, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrURI, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrReason);
        [System.Runtime.InteropServices.DispId(0x1d)]
        void RemoveCallHistory([System.Runtime.InteropServices.In] bool bDialed, [System.Runtime.InteropServices.In] int iIndex);
        [System.Runtime.InteropServices.DispId(30)]
        int GrabLine([System.Runtime.InteropServices.In] int iLineToGrab);
        [System.Runtime.InteropServices.DispId(0x1f)]
        void ReleaseLine();
        /// <summary>
        /// The window handle crosses as a 32-bit int, not IntPtr, so a caller holding a handle as
        /// IntPtr converts it before the call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x20)]
        void AttachVideoWindow([System.Runtime.InteropServices.In] int iLine, [System.Runtime.InteropServices.In] int hWnd);
        [System.Runtime.InteropServices.DispId(0x21)]
        void SaveCallHistory();
        [System.Runtime.InteropServices.DispId(0x22)]
        void LoadCallHistory();
        [System.Runtime.InteropServices.DispId(0x23)]
        bool IsVideoCall();
        [System.Runtime.InteropServices.DispId(0x24)]
        bool IsAudioCall();
        [System.Runtime.InteropServices.DispId(0x25)]
        void RespondReinvite([System.Runtime.InteropServices.In] int iLine);
        [System.Runtime.InteropServices.DispId(0x26)]
        void SetAnonymous([System.Runtime.InteropServices.In] bool pVal);
        [System.Runtime.InteropServices.DispId(0x27)]
        void Subscribe([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrCallURI);
        [System.Runtime.InteropServices.DispId(40)]
        void Notify([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrCallURI);
        [System.Runtime.InteropServices.DispId(0x29)]
        void MWIUnSubscribe();
        [System.Runtime.InteropServices.DispId(0x2a)]
        void ReferredCall([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrCallURI, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrRefferedLine, [System.Runtime.InteropServices.In] bool bAccept);
        [System.Runtime.InteropServices.DispId(0x2b)]
        void Refer([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrCallURI, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrReferURI, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrMethod);
        [System.Runtime.InteropServices.DispId(0x2c)]
        void Option([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrCallURI);
        [System.Runtime.InteropServices.DispId(0x2d)]
        void MWISubscribe([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrResourceURI);
        [System.Runtime.InteropServices.DispId(0x2e)]
        void ReplaceCall([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrCallURI, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrDialogInfo);
        [System.Runtime.InteropServices.DispId(0x2f)]
        void TransferCall([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrTransferURI);
        [System.Runtime.InteropServices.DispId(0x30)]
        bool IsIncomingCall();
        [System.Runtime.InteropServices.DispId(0x31)]
        object[] GetCallDetail([System.Runtime.InteropServices.In] int iLine);
        /// <summary>
        /// Unlike the other optional flags in this interface, which default to false,
        /// bSupportSymmetricRTP defaults to true. Callers that omit it therefore send true.
        /// </summary>
        [System.Runtime.InteropServices.DispId(50)]
        void SetGatewayPreferences([System.Runtime.InteropServices.In] bool bLocalMCLine, [System.Runtime.InteropServices.In] bool bEnableICE, [System.Runtime.InteropServices.In] bool bEnableNoSDPINVITE, [System.Runtime.InteropServices.In] bool bSupportSymmetricRTP = true);
        /// <summary>
        /// AttachVideoWindowEx adds an iIndex next to iLine; GetVideoWindowCount at 0x3a also takes
        /// iLine and returns an int count.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x34)]
        void AttachVideoWindowEx([System.Runtime.InteropServices.In] int iLine, [System.Runtime.InteropServices.In] int iIndex, [System.Runtime.InteropServices.In] int hWnd);
        [System.Runtime.InteropServices.DispId(0x35)]
        object[] ConferenceMemberList([System.Runtime.InteropServices.In] bool bVideoOnly);
        [System.Runtime.InteropServices.DispId(0x36)]
        void SubscribeConferenceMemberList();
        [System.Runtime.InteropServices.DispId(0x3a)]
        int GetVideoWindowCount([System.Runtime.InteropServices.In] int iLine);
        [System.Runtime.InteropServices.DispId(0x53)]
        void RemoveSipAccount([System.Runtime.InteropServices.In] int iAccnt);
        [System.Runtime.InteropServices.DispId(0x56)]
        void SetStunUsernamePasswordRealm([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrUsername, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrPassword, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrRealm);
        /// <summary>
        /// C# interfaces cannot declare a named property that takes a parameter. The value keyed by
        /// bDialed is therefore reached through two ordinary methods that share DispId 0x6a (106).
        /// They take two consecutive vtable slots, getter first, so the pair must stay in this
        /// order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x6a)]
        int get_CallHistorySize([System.Runtime.InteropServices.In] bool bDialed);
        [System.Runtime.InteropServices.DispId(0x6a)]
        void set_CallHistorySize([System.Runtime.InteropServices.In] bool bDialed, [System.Runtime.InteropServices.In] int pVal);
        [System.Runtime.InteropServices.DispId(150)]
        object[] GetVideoCaptureDeviceName();
        [System.Runtime.InteropServices.DispId(0x97)]
        object[] GetVideoCaptureInputName();
        [System.Runtime.InteropServices.DispId(0x98)]
        object[] GetAudioCaptureDeviceName();
        [System.Runtime.InteropServices.DispId(0x99)]
        object[] GetAudioPlaybackDeviceName();
        [System.Runtime.InteropServices.DispId(0x9a)]
        void SetVideoSource();
        [System.Runtime.InteropServices.DispId(0x9b)]
        bool HasCamera();
        [System.Runtime.InteropServices.DispId(0x9c)]
        bool HasMicrophone();
        [System.Runtime.InteropServices.DispId(180)]
        object[] GetVideoSenderStat();
        [System.Runtime.InteropServices.DispId(0xb5)]
        object[] GetAudioSenderStat();
        [System.Runtime.InteropServices.DispId(0xb6)]
        object[] GetVideoReceiverStat();
        [System.Runtime.InteropServices.DispId(0xb7)]
        object[] GetAudioReceiverStat();
        [System.Runtime.InteropServices.DispId(0xb8)]
        void ResetVideoSenderStat();
        [System.Runtime.InteropServices.DispId(0xb9)]
        void ResetAudioSenderStat();
        [System.Runtime.InteropServices.DispId(0xba)]
        void ResetVideoReceiverStat();
        [System.Runtime.InteropServices.DispId(0xbb)]
        void ResetAudioReceiverStat();
        [System.Runtime.InteropServices.DispId(0xcd)]
        void TakeSnapshot([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrFileName);
        [System.Runtime.InteropServices.DispId(0xce)]
        void TakeIncomingVideoSnapshot([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrFileName, [System.Runtime.InteropServices.In] int index);
        /// <summary>
        /// 270 is decimal and 0x10f is 271, so GetStunServerAddr and GetStunServerPort have
        /// adjacent DispIds. Both take the same iIndex argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(270)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetStunServerAddr([System.Runtime.InteropServices.In] int iIndex);
        [System.Runtime.InteropServices.DispId(0x10f)]
        int GetStunServerPort([System.Runtime.InteropServices.In] int iIndex);
        /// <summary>
        /// Attribute order has no effect: placing [return: MarshalAs] before or after DispId
        /// produces the same metadata as on GetLineStatus.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(0x111)]
        string GetHttpProxyAddr();
        [System.Runtime.InteropServices.DispId(0x112)]
        int GetHttpProxyPort();
        /// <summary>
        /// The three strings go to the native side as BSTRs. The separate getters that follow
        /// return them one value at a time.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x113)]
        void SetHttpProxyAuthentication([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrUsername, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrPassword, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrDomain);
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(0x114)]
        string GetHttpProxyUserName();
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(0x115)]
        string GetHttpProxyPassword();
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(0x116)]
        string GetHttpProxyDomain();
        [System.Runtime.InteropServices.DispId(300)]
        void WriteFirewallInfo();
        [System.Runtime.InteropServices.DispId(0x191)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFirewallStatus([System.Runtime.InteropServices.In] int iLine);
        [System.Runtime.InteropServices.DispId(0x1d6)]
        void SendTextMessage([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrURI, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrText);
        [System.Runtime.InteropServices.DispId(0x1d7)]
        void SendData([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrURI, [MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrData);
        [System.Runtime.InteropServices.DispId(0x1d8)]
        void RespondData([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrURI, [System.Runtime.InteropServices.In] bool bAccept);
        /// <summary>
        /// RecvData takes the URI as an input BSTR and hands back another BSTR, which the marshaler
        /// converts to a managed string and frees.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x1d9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string RecvData([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrURI);
        [System.Runtime.InteropServices.DispId(0x1da)]
        void EndData([MarshalAs(UnmanagedType.BStr), System.Runtime.InteropServices.In] string bstrURI);
        /// <summary>
        /// Each get; set; property compiles to a get_ method and then a set_ method in that order,
        /// so each read-write property uses two vtable slots. The DispIds run from 501 to 542, one
        /// per property.
        /// </summary>
        [System.Runtime.InteropServices.DispId(501)] int MaximumLine { get; set; }
        [System.Runtime.InteropServices.DispId(502)] int SelectedLine { get; set; }
        [System.Runtime.InteropServices.DispId(503)] int SelectedSipAccount { get; set; }
        [System.Runtime.InteropServices.DispId(504)] int QualityProfile { get; set; }
        [System.Runtime.InteropServices.DispId(505)] int DTMFMode { get; set; }
        [System.Runtime.InteropServices.DispId(506)] int RegistrationExpire { get; set; }
        [System.Runtime.InteropServices.DispId(507)] int RegistrationPeriod { get; set; }
        [System.Runtime.InteropServices.DispId(508)] int KeepAlivePeriod { get; set; }
        [System.Runtime.InteropServices.DispId(509)] int WaveVolume { get; set; }
        [System.Runtime.InteropServices.DispId(510)] int MicrophoneVolume { get; set; }
        [System.Runtime.InteropServices.DispId(511)] int AudioCaptureDevice { get; set; }
        [System.Runtime.InteropServices.DispId(512)] int AudioPlaybackDevice { get; set; }
        [System.Runtime.InteropServices.DispId(513)] int VideoCaptureDevice { get; set; }
        [System.Runtime.InteropServices.DispId(514)] int ImageSize { get; set; }
        [System.Runtime.InteropServices.DispId(515)] int Framerate { get; set; }
        [System.Runtime.InteropServices.DispId(516)] int LineVolume { get; set; }
        [System.Runtime.InteropServices.DispId(517)] int VideoCaptureInput { get; set; }
        /// <summary>
        /// These string properties carry no MarshalAs, but a string on a COM interface member
        /// defaults to BSTR. They therefore marshal the same way as the explicitly annotated BStr
        /// parameters above.
        /// </summary>
        [System.Runtime.InteropServices.DispId(518)] string AudioCodecs { get; set; }
        [System.Runtime.InteropServices.DispId(519)] string VideoCodecs { get; set; }
        [System.Runtime.InteropServices.DispId(520)] string TransportMode { get; set; }
        [System.Runtime.InteropServices.DispId(521)] string KeepAliveMethod { get; set; }
        /// <summary>
        /// As with the method returns, these bool properties marshal as VARIANT_BOOL in both
        /// directions. A managed true is sent as -1, and any nonzero native value reads back as
        /// true.
        /// </summary>
        [System.Runtime.InteropServices.DispId(522)] bool EnableIceSupport { get; set; }
        [System.Runtime.InteropServices.DispId(523)] bool EnableKeepAliveFailover { get; set; }
        [System.Runtime.InteropServices.DispId(524)] bool NoSdpInvite { get; set; }
        [System.Runtime.InteropServices.DispId(525)] bool ConferenceLine { get; set; }
        [System.Runtime.InteropServices.DispId(526)] bool HoldLine { get; set; }
        [System.Runtime.InteropServices.DispId(527)] bool HoldConference { get; set; }
        [System.Runtime.InteropServices.DispId(528)] bool EnablePreview { get; set; }
        [System.Runtime.InteropServices.DispId(529)] bool MuteSender { get; set; }
        [System.Runtime.InteropServices.DispId(530)] bool EnableStunSupport { get; set; }
        [System.Runtime.InteropServices.DispId(531)] bool EnableRelaySupport { get; set; }
        [System.Runtime.InteropServices.DispId(532)] bool EnableAGC { get; set; }
        [System.Runtime.InteropServices.DispId(533)] bool EnableDenoise { get; set; }
        [System.Runtime.InteropServices.DispId(534)] bool EnableEchoCancellation { get; set; }
        [System.Runtime.InteropServices.DispId(535)] bool EnableSrtp { get; set; }
        [System.Runtime.InteropServices.DispId(536)] bool MuteReceiver { get; set; }
        [System.Runtime.InteropServices.DispId(537)] bool PauseReceiver { get; set; }
        [System.Runtime.InteropServices.DispId(538)] bool PauseSender { get; set; }
        [System.Runtime.InteropServices.DispId(539)] bool PlayCapturedAudio { get; set; }
        /// <summary>
        /// Getter-only properties occupy a single vtable slot. Adding a setter to one of them would
        /// insert a slot and shift every member declared after it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(540)] bool DialupDetected { get; }
        [System.Runtime.InteropServices.DispId(541)] bool IsLineIdle { get; }
        [System.Runtime.InteropServices.DispId(542)] bool LineStatusChanging { get; }
    }
}
