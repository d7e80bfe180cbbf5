/*
 * Declares the managed binding to the XmppComm COM control. IXmppComm lists the members the client
 * can call, each with a dispatch ID. XmppComm joins that interface to the event marker so that
 * "new XmppComm()" creates XmppCommClass. XmppCommClass is the imported class whose extern members
 * the runtime forwards to the live COM object. No managed logic runs here: every call crosses into
 * native code, with strings passed as BSTRs, bool as VARIANT_BOOL and object as VARIANT. The
 * interface and the class must list the same members under the same DispIds, and the interface's
 * declaration order fixes its vtable layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace XMPPCOMMLib
{
    /// <summary>
    /// Dispatch interface of the XmppComm control, with the members the client calls. Its IID and DispIds are not known from a type library.
    /// </summary>
    [ComImport, Guid("8D6074F0-D210-4D1A-8925-5151D8363C7B"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IXmppComm
    {
        /// <summary>
        /// With no InterfaceType attribute the runtime treats this interface as dual. Early-bound
        /// calls go through vtable slots in declaration order, after IDispatch's seven slots, while
        /// the DispIds serve only IDispatch::Invoke. Inserting, removing or moving a member
        /// therefore shifts every later slot. Without PreserveSig, a failing HRESULT is raised as
        /// an exception, and any return value comes from the native [out, retval] parameter.
        /// </summary>
        [DispId(1)] void TransportMode(string bstrMode);
        /// <summary>
        /// nPort crosses as a 32-bit integer and bstrServer as a BSTR; a null string reference
        /// arrives natively as a null BSTR, not as an empty one.
        /// </summary>
        [DispId(2)] void SetServer(string bstrServer, int nPort);
        [DispId(3)] void SetStunUsernamePasswordRealm(string bstrUserName, string bstrPassword, string bstrRealm);
        /// <summary>
        /// bEnable crosses as a VARIANT_BOOL, -1 for true and 0 for false, which is the default
        /// bool marshaling on COM interfaces; nType and nPort are passed unchanged as 32-bit ints.
        /// </summary>
        [DispId(4)] void SetNATTraversalServer(int nType, string bstrAddr, int nPort, bool bEnable);
        [DispId(5)] void SetHttpProxyAuthentication(string bstrUserName, string bstrPassword, string bstrDomain);
        /// <summary>
        /// All three arguments are BSTRs of the same managed type, so passing them in the wrong
        /// order compiles and is not caught on the managed side.
        /// </summary>
        [DispId(6)] void Login(string bstrUserName, string bstrPassword, string bstrResource);
        [DispId(7)] void Logout();
        /// <summary>
        /// The native VARIANT_BOOL result becomes true for any nonzero value and false only for 0.
        /// </summary>
        [DispId(8)] bool IsLoggedIn();
        /// <summary>
        /// The int comes straight from the native retval; nothing on the managed side checks or
        /// keeps it.
        /// </summary>
        [DispId(9)] int CreateChatSession();
        /// <summary>
        /// The result is the native VARIANT converted to object. A SAFEARRAY arrives as a managed
        /// array and an empty VARIANT as null, so callers must test and cast the value before using
        /// it.
        /// </summary>
        [DispId(10)] object GetChatSessionParticipants(int nChatId);
        [DispId(11)] void SendChatMessage(int nChatId, string bstrJid, string bstrMessage);
        [DispId(12)] void SendChatMessageHTML(int nChatId, string bstrJid, string bstrMessage, string bstrHtml);
        [DispId(13)] void SendEmotiphon(int nChatId, string bstrJid, string bstrEmotiphon);
        /// <summary>
        /// vJid is an object marshaled as a VARIANT, so the caller may pass a single string or an
        /// array, and the native side receives the matching VARIANT type.
        /// </summary>
        [DispId(14)] void SendExitChat(int nChatId, object vJid);
        /// <summary>
        /// The same VARIANT rule applies to vJid here, while the message text still goes over as a
        /// plain BSTR.
        /// </summary>
        [DispId(15)] void SendMulticastMessage(int nChatId, object vJid, string bstrMessage);
        [DispId(16)] void SendMulticastMessageHTML(int nChatId, object vJid, string bstrMessage, string bstrHtml);
        [DispId(17)] void SendTypingEvent(int nChatId, string bstrJid, bool bStart);
        [DispId(18)] void RetrieveOfflineMessage(string bstrJid);
        [DispId(19)] void RemoveOfflineMessage(string bstrJid, string bstrMsgId);
        [DispId(20)] void RetrievePrivateData(string bstrName, string bstrNamespace);
        [DispId(21)] void StorePrivateData(string bstrName, string bstrNamespace, string bstrData);
        /// <summary>
        /// Like SendFile above, this returns an int from the native retval, and the nFileId
        /// parameters below take plain ints; nothing on the managed side ties one to the other.
        /// </summary>
        [DispId(22)] int SendFile(string bstrJid, string bstrFileName);
        [DispId(23)] int RequestFile(string bstrJid, string bstrFileName);
        [DispId(24)] void AcceptFileRequest(int nFileId, string bstrFileName, bool bAccept);
        [DispId(25)] void AcceptFileTransfer(int nFileId, string bstrFileName, bool bAccept);
        [DispId(26)] void CancelFileTransfer(int nFileId);
        [DispId(27)] string GetTransferFile(int nFileId);
        [DispId(28)] string GetTransferPartner(int nFileId);
        /// <summary>
        /// Progress and size are both declared as 32-bit ints, so the native values are received as
        /// Int32 with no conversion.
        /// </summary>
        [DispId(29)] int GetTransferProgress(int nFileId);
        [DispId(30)] int GetTransferSize(int nFileId);
        [DispId(31)] string GetTransferState(int nFileId);
        [DispId(32)] bool IsInbound(int nFileId);
        /// <summary>
        /// Returns a VARIANT_BOOL converted to bool; the proxy getters below are separate calls,
        /// each marshaling its own retval.
        /// </summary>
        [DispId(33)] bool DetectHttpProxy();
        [DispId(34)] string GetHttpProxyAddr();
        [DispId(35)] int GetHttpProxyPort();
        [DispId(36)] string GetHttpProxyUserName();
        /// <summary>
        /// Each string getter returns a BSTR that the marshaler converts to a managed string and
        /// then frees, so the caller owns only the managed copy.
        /// </summary>
        [DispId(37)] string GetHttpProxyPassword();
        [DispId(38)] string GetHttpProxyDomain();
        [DispId(39)] void AddBlock(string bstrJid);
        [DispId(40)] void RemoveBlock(string bstrJid);
        [DispId(41)] void AddContact(string bstrJid, string bstrFirstName, string bstrLastName, string bstrDisplayName, string bstrGroup);
        [DispId(42)] void AddContactGroup(string bstrJid, string bstrGroup);
        [DispId(43)] void RemoveContactGroup(string bstrJid, string bstrGroup);
        [DispId(44)] void AddContactResponse(string bstrJid, bool bAccept);
        [DispId(45)] void GuestAddContactResponse(string bstrGuestEmail, bool bAccept);
        [DispId(46)] void RemoveContact(string bstrJid);
        [DispId(47)] bool IsInContactList(string bstrJid);
        /// <summary>
        /// The list getters return object for the same reason as GetChatSessionParticipants: the
        /// native result is a VARIANT whose contents the caller has to cast.
        /// </summary>
        [DispId(48)] object GetAllowList();
        [DispId(49)] object GetBlockList();
        [DispId(50)] object GetContactGroupList(string bstrJid);
        [DispId(51)] object GetContactList();
        [DispId(52)] object GetContactListInGroup(string bstrGroup);
        [DispId(53)] object GetContactResource(string bstrJid);
        [DispId(54)] string GetPresenceState();
        [DispId(55)] string GetPresenceStatus();
        /// <summary>
        /// Both arguments are BSTRs passed in a single call, so state and status text are sent
        /// together rather than in two round trips.
        /// </summary>
        [DispId(56)] void SetPresence(string bstrState, string bstrStatus);
        [DispId(57)] void SendPresence(string bstrJid);
        [DispId(58)] void SendPresence2(string bstrJid, string bstrState, string bstrStatus);
        [DispId(59)] void SetAudioSupport(bool bSupport);
        [DispId(60)] void SetVideoSupport(bool bSupport);
        /// <summary>
        /// The get_/set_ pairs are ordinary methods, not a C# property. Each accessor therefore
        /// owns its own DispId and its own vtable slot, and takes the key bstrJid as its first
        /// argument.
        /// </summary>
        [DispId(61)] string get_ContactDisplayName(string bstrJid);
        [DispId(62)] void set_ContactDisplayName(string bstrJid, string pVal);
        /// <summary>
        /// Only a getter is declared for this key, so no setter slot sits between DispId 63 and 64.
        /// </summary>
        [DispId(63)] bool get_IsSubscriptionPending(string bstrJid);
        [DispId(64)] bool get_SeeContactState(string bstrJid);
        [DispId(65)] void set_SeeContactState(string bstrJid, bool pVal);
        [DispId(66)] bool get_AllowViewMyState(string bstrJid);
        [DispId(67)] void set_AllowViewMyState(string bstrJid, bool pVal);
        [DispId(68)] bool get_BlockContactMessage(string bstrJid);
        [DispId(69)] void set_BlockContactMessage(string bstrJid, bool pVal);
        /// <summary>
        /// A property takes two consecutive vtable slots, getter then setter. The DispId on the
        /// property applies to both accessors, unlike the get_/set_ methods above, which each carry
        /// their own.
        /// </summary>
        [DispId(70)] string Domain { get; set; }
        [DispId(71)] bool IgnoreResource { get; set; }
        [DispId(72)] int FileTransferPort { get; set; }
        [DispId(73)] string Avatar { get; set; }
        [DispId(74)] string Nickname { get; set; }
        [DispId(75)] string HashedPassword { get; set; }
        /// <summary>
        /// KeepAlivePeriod and the port properties are plain ints, and nothing here limits their
        /// range.
        /// </summary>
        [DispId(76)] int KeepAlivePeriod { get; set; }
        [DispId(77)] int SignalPort { get; set; }
        [DispId(78)] string Version { get; set; }
        /// <summary>
        /// With only a getter, UserName takes a single slot and ends the vtable.
        /// </summary>
        [DispId(79)] string UserName { get; }
    }

    /// <summary>
    /// Adds nothing to IXmppComm, whose GUID it repeats. CoClass makes "new XmppComm()" compile to
    /// creating XmppCommClass, and the event marker brings the connection-point events into the
    /// same type.
    /// </summary>
    [ComImport, CoClass(typeof(XmppCommClass)), Guid("8D6074F0-D210-4D1A-8925-5151D8363C7B")]
    public interface XmppComm : IXmppComm, _IXmppCommEvents_Event
    {
    }

    /// <summary>
    /// ComSourceInterfaces names the event interface as a null-separated list ended by a double
    /// null. ClassInterface None means no class interface is generated, so the members are reached
    /// only through the interfaces after the colon. FCanCreate marks the class as creatable.
    /// </summary>
    [ComImport, Guid("DCE1B615-5F18-4D7B-9D11-2FB74D8BCBC5"), ComSourceInterfaces("XMPPCOMMLib._IXmppCommEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class XmppCommClass : IXmppComm, XmppComm, _IXmppCommEvents_Event
    {
        /// <summary>
        /// A virtual extern member with InternalCall and no DllImport has its body supplied by the
        /// runtime. Each call is forwarded to the wrapped COM object through the interface member
        /// it implements, and the DispIds repeat the interface's, so the two must stay equal.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void TransportMode(string bstrMode);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetServer(string bstrServer, int nPort);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetStunUsernamePasswordRealm(string bstrUserName, string bstrPassword, string bstrRealm);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetNATTraversalServer(int nType, string bstrAddr, int nPort, bool bEnable);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetHttpProxyAuthentication(string bstrUserName, string bstrPassword, string bstrDomain);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void Login(string bstrUserName, string bstrPassword, string bstrResource);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void Logout();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool IsLoggedIn();
        /// <summary>
        /// Each member implements the IXmppComm member of the same name and signature; changing a
        /// parameter type here alone leaves that interface member unimplemented, and the class no
        /// longer compiles.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern int CreateChatSession();
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern object GetChatSessionParticipants(int nChatId);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendChatMessage(int nChatId, string bstrJid, string bstrMessage);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendChatMessageHTML(int nChatId, string bstrJid, string bstrMessage, string bstrHtml);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendEmotiphon(int nChatId, string bstrJid, string bstrEmotiphon);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendExitChat(int nChatId, object vJid);
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendMulticastMessage(int nChatId, object vJid, string bstrMessage);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendMulticastMessageHTML(int nChatId, object vJid, string bstrMessage, string bstrHtml);
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendTypingEvent(int nChatId, string bstrJid, bool bStart);
        [DispId(18), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void RetrieveOfflineMessage(string bstrJid);
        [DispId(19), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void RemoveOfflineMessage(string bstrJid, string bstrMsgId);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void RetrievePrivateData(string bstrName, string bstrNamespace);
        [DispId(21), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void StorePrivateData(string bstrName, string bstrNamespace, string bstrData);
        [DispId(22), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern int SendFile(string bstrJid, string bstrFileName);
        [DispId(23), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern int RequestFile(string bstrJid, string bstrFileName);
        [DispId(24), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AcceptFileRequest(int nFileId, string bstrFileName, bool bAccept);
        [DispId(25), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AcceptFileTransfer(int nFileId, string bstrFileName, bool bAccept);
        [DispId(26), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void CancelFileTransfer(int nFileId);
        [DispId(27), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetTransferFile(int nFileId);
        [DispId(28), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetTransferPartner(int nFileId);
        [DispId(29), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern int GetTransferProgress(int nFileId);
        [DispId(30), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern int GetTransferSize(int nFileId);
        [DispId(31), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetTransferState(int nFileId);
        [DispId(32), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool IsInbound(int nFileId);
        /// <summary>
        /// Return values follow the same marshaling as on the interface: VARIANT_BOOL to bool, BSTR
        /// to string, VARIANT to object.
        /// </summary>
        [DispId(33), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool DetectHttpProxy();
        [DispId(34), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetHttpProxyAddr();
        [DispId(35), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern int GetHttpProxyPort();
        [DispId(36), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetHttpProxyUserName();
        [DispId(37), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetHttpProxyPassword();
        [DispId(38), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetHttpProxyDomain();
        [DispId(39), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AddBlock(string bstrJid);
        [DispId(40), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void RemoveBlock(string bstrJid);
        [DispId(41), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AddContact(string bstrJid, string bstrFirstName, string bstrLastName, string bstrDisplayName, string bstrGroup);
        [DispId(42), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AddContactGroup(string bstrJid, string bstrGroup);
        [DispId(43), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void RemoveContactGroup(string bstrJid, string bstrGroup);
        [DispId(44), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AddContactResponse(string bstrJid, bool bAccept);
        [DispId(45), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void GuestAddContactResponse(string bstrGuestEmail, bool bAccept);
        [DispId(46), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void RemoveContact(string bstrJid);
        [DispId(47), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool IsInContactList(string bstrJid);
        [DispId(48), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern object GetAllowList();
        [DispId(49), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern object GetBlockList();
        [DispId(50), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern object GetContactGroupList(string bstrJid);
        [DispId(51), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern object GetContactList();
        [DispId(52), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern object GetContactListInGroup(string bstrGroup);
        [DispId(53), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern object GetContactResource(string bstrJid);
        [DispId(54), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetPresenceState();
        [DispId(55), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string GetPresenceStatus();
        [DispId(56), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetPresence(string bstrState, string bstrStatus);
        [DispId(57), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendPresence(string bstrJid);
        [DispId(58), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendPresence2(string bstrJid, string bstrState, string bstrStatus);
        [DispId(59), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetAudioSupport(bool bSupport);
        [DispId(60), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetVideoSupport(bool bSupport);
        /// <summary>
        /// The get_/set_ methods are mapped as plain methods, like their interface counterparts, so
        /// each keeps its own DispId here too.
        /// </summary>
        [DispId(61), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern string get_ContactDisplayName(string bstrJid);
        [DispId(62), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void set_ContactDisplayName(string bstrJid, string pVal);
        [DispId(63), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool get_IsSubscriptionPending(string bstrJid);
        [DispId(64), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool get_SeeContactState(string bstrJid);
        [DispId(65), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void set_SeeContactState(string bstrJid, bool pVal);
        [DispId(66), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool get_AllowViewMyState(string bstrJid);
        [DispId(67), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void set_AllowViewMyState(string bstrJid, bool pVal);
        [DispId(68), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern bool get_BlockContactMessage(string bstrJid);
        [DispId(69), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void set_BlockContactMessage(string bstrJid, bool pVal);
        /// <summary>
        /// On properties, MethodImpl goes on each accessor, because the accessors are the methods
        /// the runtime supplies; the DispId stays on the property.
        /// </summary>
        [DispId(70)] public virtual extern string Domain { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(71)] public virtual extern bool IgnoreResource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(72)] public virtual extern int FileTransferPort { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(73)] public virtual extern string Avatar { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(74)] public virtual extern string Nickname { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(75)] public virtual extern string HashedPassword { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(76)] public virtual extern int KeepAlivePeriod { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(77)] public virtual extern int SignalPort { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(78)] public virtual extern string Version { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// UserName implements only the getter, matching the read-only interface declaration.
        /// </summary>
        [DispId(79)] public virtual extern string UserName { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
