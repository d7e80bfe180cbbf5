/*
 * Declares a managed class that stands for a native COM component, so .NET code can create it with
 * new and call it like an ordinary object. Every member is extern with no body: the runtime
 * forwards each method call, property access and event subscription to the native object. Each
 * method and property carries a dispatch id, and strings cross as BSTRs. Settings go in through
 * Set methods and property setters. Results come back as strings, ints, bools or untyped object
 * arrays, while notifications come back out through the events declared at the end.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SIPCOMMLib
{
	/// <summary>
	/// TypeLibType value 2 is the FCanCreate flag. The Guid is the class identifier the runtime
	/// asks COM to create when new SipCommClass() runs, and it throws a COMException if no COM
	/// class with that identifier is available. ClassInterface value 0 is None, so no class
	/// interface is generated and calls go through the implemented interfaces. ComSourceInterfaces
	/// names the event source interface in a null-terminated list; that is how the events at the
	/// end of the class get wired.
	/// </summary>
	[global::System.Runtime.InteropServices.TypeLibType(2)]
	[global::System.Runtime.InteropServices.Guid("968E1865-05A8-41DD-95B5-7D45B9701A56")]
	[global::System.Runtime.InteropServices.ClassInterface((short)0)]
	[global::System.Runtime.InteropServices.ComSourceInterfaces("SIPCOMMLib._ISipCommEvents\0\0")]
	[global::System.Runtime.InteropServices.ComImport]
	public class SipCommClass : global::System.Object, global::SIPCOMMLib.ISipComm, global::SIPCOMMLib.SipComm, global::SIPCOMMLib._ISipCommEvents_Event
	{
		/// <summary>
		/// [In] on every argument means data flows only into the component. The BSTR for the
		/// address is allocated by the marshaler for the call and released after it returns, so the
		/// component cannot keep using that buffer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		virtual public extern void SetNATTraversalServer([In] int iServerType, [In][MarshalAs(UnmanagedType.BStr)] string bstrAddr, [In] int iPort, [In] bool bDone);
		/// <summary>
		/// Dispatch id 2 is not used by any member here. The ids need not be contiguous, but each
		/// must stay equal to the value the component assigns, or calls would reach the wrong
		/// native member.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		virtual public extern void SetProxyServer([In] int iIndex, [In][MarshalAs(UnmanagedType.BStr)] string bstrProxyServer, [In] int iProxyPort);
		/// <summary>
		/// SetAccount, SetDisplayName, SetDomain and EnableRegistration all take an int index as
		/// their first argument. Checking that index is left to the native side, since nothing here
		/// validates it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		virtual public extern void SetAccount([In] int iIndex, [In][MarshalAs(UnmanagedType.BStr)] string bstrSipUri, [In][MarshalAs(UnmanagedType.BStr)] string bstrAuthenticationID, [In][MarshalAs(UnmanagedType.BStr)] string bstrPassword);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		virtual public extern void SetDisplayName([In] int iIndex, [In][MarshalAs(UnmanagedType.BStr)] string bstrDisplayName);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		virtual public extern void SetDomain([In] int iIndex, [In][MarshalAs(UnmanagedType.BStr)] string bstrDomain);
		/// <summary>
		/// Takes no arguments and returns nothing. A failing HRESULT from the native call is not
		/// returned but surfaces as an exception, usually a COMException, and the same holds for
		/// every member of this class.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		virtual public extern void Register();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		virtual public extern void Logout();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		virtual public extern void SetOutboundProxy([In][MarshalAs(UnmanagedType.BStr)] string bstrProxyServer, [In] int iProxyPort);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		virtual public extern void EnableRegistration([In] int iIndex, [In] bool bEnable);
		/// <summary>
		/// The native boolean is converted to a managed bool, so any nonzero native value reads as
		/// true.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		virtual public extern bool IsRegistered();
		/// <summary>
		/// bConf defaults to false. For example, Call(uri, false, true) sends false as the fourth
		/// argument. C# writes the default into each caller, so changing it here affects only
		/// callers that are rebuilt.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		virtual public extern void Call([In][MarshalAs(UnmanagedType.BStr)] string bstrCallURI, [In] bool bAnonoumous, [In] bool bPhone, [In] bool bConf = false);
		/// <summary>
		/// A single bool selects the scope of the call. There is no line argument, unlike
		/// RespondCall and ForwardCall.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		virtual public extern void EndCall([In] bool bAllCall);
		/// <summary>
		/// Like Call, bConf defaults to false, so a two-argument call passes false.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		virtual public extern void RespondCall([In] int iLine, [In] bool bAccept, [In] bool bConf = false);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		virtual public extern void SendDTMF([In][MarshalAs(UnmanagedType.BStr)] string bstrKey);
		/// <summary>
		/// The returned BSTR is copied into a managed string and freed by the marshaler. A null
		/// BSTR comes back as a null string, so callers should allow for null before using the
		/// result.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(24)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetLineStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetDisplayName();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetCallURI();
		/// <summary>
		/// The result is an untyped object array; each element needs a cast before use. The same
		/// bDialed flag also appears in RemoveCallHistory and in the CallHistorySize accessors.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		virtual public extern object[] GetCallHistory([In] bool bDialed);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		virtual public extern void ForwardCall([In] int iLine, [In][MarshalAs(UnmanagedType.BStr)] string bstrURI, [In][MarshalAs(UnmanagedType.BStr)] string bstrReason);
		/// <summary>
		/// iIndex is passed unchecked to the native side, together with the bDialed flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(29)]
		virtual public extern void RemoveCallHistory([In] bool bDialed, [In] int iIndex);
		/// <summary>
		/// Returns an int from the component; the code here gives no meaning to particular values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		virtual public extern int GrabLine([In] int iLineToGrab);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(31)]
		virtual public extern void ReleaseLine();
		/// <summary>
		/// The window handle is an int, so a caller holding an IntPtr handle must convert it to int
		/// before passing it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(32)]
		virtual public extern void AttachVideoWindow([In] int iLine, [In] int hWnd);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(33)]
		virtual public extern void SaveCallHistory();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		virtual public extern void LoadCallHistory();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(35)]
		virtual public extern bool IsVideoCall();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(36)]
		virtual public extern bool IsAudioCall();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(37)]
		virtual public extern void RespondReinvite([In] int iLine);
		/// <summary>
		/// The argument is named pVal but is a plain input bool like the others.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(38)]
		virtual public extern void SetAnonymous([In] bool pVal);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(39)]
		virtual public extern void Subscribe([In][MarshalAs(UnmanagedType.BStr)] string bstrCallURI);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(40)]
		virtual public extern void Notify([In][MarshalAs(UnmanagedType.BStr)] string bstrCallURI);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(41)]
		virtual public extern void MWIUnSubscribe();
		/// <summary>
		/// The second argument is named bstrRefferedLine but is passed as a string, not as an int
		/// line number.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(42)]
		virtual public extern void ReferredCall([In][MarshalAs(UnmanagedType.BStr)] string bstrCallURI, [In][MarshalAs(UnmanagedType.BStr)] string bstrRefferedLine, [In] bool bAccept);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(43)]
		virtual public extern void Refer([In][MarshalAs(UnmanagedType.BStr)] string bstrCallURI, [In][MarshalAs(UnmanagedType.BStr)] string bstrReferURI, [In][MarshalAs(UnmanagedType.BStr)] string bstrMethod);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(44)]
		virtual public extern void Option([In][MarshalAs(UnmanagedType.BStr)] string bstrCallURI);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(45)]
		virtual public extern void MWISubscribe([In][MarshalAs(UnmanagedType.BStr)] string bstrResourceURI);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(46)]
		virtual public extern void ReplaceCall([In][MarshalAs(UnmanagedType.BStr)] string bstrCallURI, [In][MarshalAs(UnmanagedType.BStr)] string bstrDialogInfo);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(47)]
		virtual public extern void TransferCall([In][MarshalAs(UnmanagedType.BStr)] string bstrTransferURI);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(48)]
		virtual public extern bool IsIncomingCall();
		/// <summary>
		/// Returns an untyped object array for the given line, so element types must be checked or
		/// cast by the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(49)]
		virtual public extern object[] GetCallDetail([In] int iLine);
		/// <summary>
		/// Only the last flag has a default, and it is true. For example,
		/// SetGatewayPreferences(false, true, false) passes true for bSupportSymmetricRTP, unlike
		/// the false defaults on Call and RespondCall.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50)]
		virtual public extern void SetGatewayPreferences([In] bool bLocalMCLine, [In] bool bEnableICE, [In] bool bEnableNoSDPINVITE, [In] bool bSupportSymmetricRTP = true);
		/// <summary>
		/// Takes the same line and handle as AttachVideoWindow plus an extra int index.
		/// GetVideoWindowCount also takes the line number.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(52)]
		virtual public extern void AttachVideoWindowEx([In] int iLine, [In] int iIndex, [In] int hWnd);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(53)]
		virtual public extern object[] ConferenceMemberList([In] bool bVideoOnly);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(54)]
		virtual public extern void SubscribeConferenceMemberList();
		/// <summary>
		/// The count comes back as a plain int from the native side for the given line.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(58)]
		virtual public extern int GetVideoWindowCount([In] int iLine);
		/// <summary>
		/// Uses its own parameter name, iAccnt, for the account number rather than iIndex.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(83)]
		virtual public extern void RemoveSipAccount([In] int iAccnt);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(86)]
		virtual public extern void SetStunUsernamePasswordRealm([In][MarshalAs(UnmanagedType.BStr)] string bstrUsername, [In][MarshalAs(UnmanagedType.BStr)] string bstrPassword, [In][MarshalAs(UnmanagedType.BStr)] string bstrRealm);
		/// <summary>
		/// get_CallHistorySize and set_CallHistorySize share dispatch id 106 and are marked
		/// SpecialName. Together they form one property that takes an argument, which C# cannot
		/// declare, so callers use the two methods directly. For example, set_CallHistorySize(true,
		/// 50) sends true and 50, and get_CallHistorySize(true) reads the value back under the same
		/// flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(106)]
		virtual public extern int get_CallHistorySize([In] bool bDialed);
		/// <summary>
		/// The new value arrives last as pVal, after the bDialed flag. The getter takes the same
		/// flag so that both accessors address the same value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(106)]
		virtual public extern void set_CallHistorySize([In] bool bDialed, [In] int pVal);
		/// <summary>
		/// The four device-name getters each return an untyped object array. Every element must be
		/// cast, for example (string)arr[0] when the element holds a string, and the array may be
		/// empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(150)]
		virtual public extern object[] GetVideoCaptureDeviceName();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(151)]
		virtual public extern object[] GetVideoCaptureInputName();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(152)]
		virtual public extern object[] GetAudioCaptureDeviceName();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(153)]
		virtual public extern object[] GetAudioPlaybackDeviceName();
		/// <summary>
		/// Takes no arguments, so whatever source it applies comes from state already held by the
		/// component.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(154)]
		virtual public extern void SetVideoSource();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(155)]
		virtual public extern bool HasCamera();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(156)]
		virtual public extern bool HasMicrophone();
		/// <summary>
		/// Each Get...Stat getter has a matching Reset...Stat with a dispatch id four higher. For
		/// example, GetVideoSenderStat is 180 and ResetVideoSenderStat is 184, and the audio
		/// receiver pair is 183 and 187.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(180)]
		virtual public extern object[] GetVideoSenderStat();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(181)]
		virtual public extern object[] GetAudioSenderStat();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(182)]
		virtual public extern object[] GetVideoReceiverStat();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(183)]
		virtual public extern object[] GetAudioReceiverStat();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(184)]
		virtual public extern void ResetVideoSenderStat();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(185)]
		virtual public extern void ResetAudioSenderStat();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(186)]
		virtual public extern void ResetVideoReceiverStat();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(187)]
		virtual public extern void ResetAudioReceiverStat();
		/// <summary>
		/// The file name crosses as a BSTR. Whether the path is relative or absolute is resolved by
		/// the component.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(205)]
		virtual public extern void TakeSnapshot([In][MarshalAs(UnmanagedType.BStr)] string bstrFileName);
		/// <summary>
		/// Adds an int index to the file name. TakeSnapshot takes only the file name.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(206)]
		virtual public extern void TakeIncomingVideoSnapshot([In][MarshalAs(UnmanagedType.BStr)] string bstrFileName, [In] int index);
		/// <summary>
		/// GetStunServerAddr and GetStunServerPort take the same index, so an address and its port
		/// are read with the same iIndex value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(270)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetStunServerAddr([In] int iIndex);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(271)]
		virtual public extern int GetStunServerPort([In] int iIndex);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(273)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetHttpProxyAddr();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(274)]
		virtual public extern int GetHttpProxyPort();
		/// <summary>
		/// Sends three strings in one call. The three getters below each return a BSTR, as a
		/// managed string or null, one for each of these argument names.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(275)]
		virtual public extern void SetHttpProxyAuthentication([In][MarshalAs(UnmanagedType.BStr)] string bstrUsername, [In][MarshalAs(UnmanagedType.BStr)] string bstrPassword, [In][MarshalAs(UnmanagedType.BStr)] string bstrDomain);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(276)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetHttpProxyUserName();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(277)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetHttpProxyPassword();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(278)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetHttpProxyDomain();
		/// <summary>
		/// Takes no arguments and returns nothing, so its effect shows only in the component and in
		/// later calls such as GetFirewallStatus.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(300)]
		virtual public extern void WriteFirewallInfo();
		/// <summary>
		/// Takes an int line number, like GetCallDetail and GetVideoWindowCount, and returns its
		/// status as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(401)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string GetFirewallStatus([In] int iLine);
		/// <summary>
		/// The text goes as a BSTR to the given URI and returns nothing. A failure to send shows up
		/// only as an exception, if the native call returns a failing HRESULT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(470)]
		virtual public extern void SendTextMessage([In][MarshalAs(UnmanagedType.BStr)] string bstrURI, [In][MarshalAs(UnmanagedType.BStr)] string bstrText);
		/// <summary>
		/// SendData, RespondData, RecvData and EndData all take the peer URI as their first
		/// argument. RecvData is the only one that returns a value, a BSTR that may come back as
		/// null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(471)]
		virtual public extern void SendData([In][MarshalAs(UnmanagedType.BStr)] string bstrURI, [In][MarshalAs(UnmanagedType.BStr)] string bstrData);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(472)]
		virtual public extern void RespondData([In][MarshalAs(UnmanagedType.BStr)] string bstrURI, [In] bool bAccept);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(473)]
		[return:MarshalAs(UnmanagedType.BStr)]
		virtual public extern string RecvData([In][MarshalAs(UnmanagedType.BStr)] string bstrURI);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(474)]
		virtual public extern void EndData([In][MarshalAs(UnmanagedType.BStr)] string bstrURI);
		/// <summary>
		/// Each property accessor is extern and marked InternalCall, so every read or write is a
		/// call into the component rather than a field access. Like a method call, it can throw.
		/// Reading a property twice may therefore reach the native side twice.
		/// </summary>
		[DispId(501)] virtual public extern int MaximumLine { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(502)] virtual public extern int SelectedLine { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(503)] virtual public extern int SelectedSipAccount { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(504)] virtual public extern int QualityProfile { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(505)] virtual public extern int DTMFMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(506)] virtual public extern int RegistrationExpire { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(507)] virtual public extern int RegistrationPeriod { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(508)] virtual public extern int KeepAlivePeriod { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(509)] virtual public extern int WaveVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(510)] virtual public extern int MicrophoneVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(511)] virtual public extern int AudioCaptureDevice { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(512)] virtual public extern int AudioPlaybackDevice { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(513)] virtual public extern int VideoCaptureDevice { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(514)] virtual public extern int ImageSize { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(515)] virtual public extern int Framerate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(516)] virtual public extern int LineVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(517)] virtual public extern int VideoCaptureInput { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// The string properties carry no MarshalAs. Strings on COM interface members marshal as
		/// BSTR by default, which matches the explicit attribute on the methods above.
		/// </summary>
		[DispId(518)] virtual public extern string AudioCodecs { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(519)] virtual public extern string VideoCodecs { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(520)] virtual public extern string TransportMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(521)] virtual public extern string KeepAliveMethod { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// The bool properties from here down to PlayCapturedAudio are read and written like the
		/// int ones. Each set is a native call that can fail with an exception.
		/// </summary>
		[DispId(522)] virtual public extern bool EnableIceSupport { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(523)] virtual public extern bool EnableKeepAliveFailover { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(524)] virtual public extern bool NoSdpInvite { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(525)] virtual public extern bool ConferenceLine { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(526)] virtual public extern bool HoldLine { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(527)] virtual public extern bool HoldConference { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(528)] virtual public extern bool EnablePreview { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(529)] virtual public extern bool MuteSender { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(530)] virtual public extern bool EnableStunSupport { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(531)] virtual public extern bool EnableRelaySupport { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(532)] virtual public extern bool EnableAGC { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(533)] virtual public extern bool EnableDenoise { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(534)] virtual public extern bool EnableEchoCancellation { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(535)] virtual public extern bool EnableSrtp { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(536)] virtual public extern bool MuteReceiver { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(537)] virtual public extern bool PauseReceiver { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(538)] virtual public extern bool PauseSender { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[DispId(539)] virtual public extern bool PlayCapturedAudio { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// This property and the two after it have only a getter, so assigning to them does not
		/// compile.
		/// </summary>
		[DispId(540)] virtual public extern bool DialupDetected { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(541)] virtual public extern bool IsLineIdle { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(542)] virtual public extern bool LineStatusChanging { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		/// <summary>
		/// These events are connected through the _ISipCommEvents source interface named on the
		/// class. A notification reaches managed code only while a handler has been added with +=,
		/// and each handler gets the arguments its delegate type declares.
		/// </summary>
		virtual public extern event _ISipCommEvents_OnRegisterResponseEventHandler OnRegisterResponse;
		virtual public extern event _ISipCommEvents_OnCallResponseEventHandler OnCallResponse;
		virtual public extern event _ISipCommEvents_OnCallRequestEventHandler OnCallRequest;
		virtual public extern event _ISipCommEvents_OnEndCallEventHandler OnEndCall;
		virtual public extern event _ISipCommEvents_OnSipMessageEventHandler OnSipMessage;
		virtual public extern event _ISipCommEvents_OnReinviteRequestEventHandler OnReinviteRequest;
		virtual public extern event _ISipCommEvents_OnReinviteResponseEventHandler OnReinviteResponse;
		virtual public extern event _ISipCommEvents_OnVideoSizeChangeEventHandler OnVideoSizeChange;
		virtual public extern event _ISipCommEvents_OnConnectionLostEventHandler OnConnectionLost;
		virtual public extern event _ISipCommEvents_OnLogoutCompleteEventHandler OnLogoutComplete;
		virtual public extern event _ISipCommEvents_OnMessageWaitingIndicationEventHandler OnMessageWaitingIndication;
		virtual public extern event _ISipCommEvents_OnOptionResponseEventHandler OnOptionResponse;
		virtual public extern event _ISipCommEvents_OnConferenceMemberListUpdateEventHandler OnConferenceMemberListUpdate;
		virtual public extern event _ISipCommEvents_OnReferEventHandler OnRefer;
		virtual public extern event _ISipCommEvents_OnSubscribeResponseEventHandler OnSubscribeResponse;
		virtual public extern event _ISipCommEvents_OnFirewallStatusChangeEventHandler OnFirewallStatusChange;
		virtual public extern event _ISipCommEvents_OnMoveToConferenceEventHandler OnMoveToConference;
		virtual public extern event _ISipCommEvents_OnTextMessageEventHandler OnTextMessage;
		virtual public extern event _ISipCommEvents_OnDataRequestEventHandler OnDataRequest;
		virtual public extern event _ISipCommEvents_OnDataUpdateEventHandler OnDataUpdate;
		virtual public extern event _ISipCommEvents_OnBandwidthWarningEventHandler OnBandwidthWarning;
		virtual public extern event _ISipCommEvents_OnSRTPDisabledEventHandler OnSRTPDisabled;
		/// <summary>
		/// The last event of the source interface, subscribed and delivered the same way as the
		/// events before it.
		/// </summary>
		virtual public extern event _ISipCommEvents_OnWinMobileErrorEventHandler OnWinMobileError;
	}
}
