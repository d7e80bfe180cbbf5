/*
 * Declares the managed COM view of the IM control. It has three parts: a dual dispatch interface
 * with seven commands, a coclass interface that adds the event marker, and a class whose GUID is
 * the CLSID. Code holds a FedIMControl, and the CoClass attribute makes the compiler turn a new
 * FedIMControl into the creation of FedIMControlClass. Each method call then reaches the COM
 * object by its DispId.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FEDIMLib
{
    /// <summary>
    /// Dispatch interface of the federated IM control (Yahoo, MSN, AOL, Google Talk sessions by account type nType). Its IID and DispIds are not known from a type library.
    /// </summary>
    [ComImport, Guid("76C939D6-630E-4213-9E88-C6384515B073"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IFedIMControl
    {
        /// <summary>
        /// Every command takes the account type as its first argument, which selects the session
        /// the call acts on.
        /// </summary>
        [DispId(1)] void Login(int nType, string bstrUserName, string bstrPassword);
        [DispId(2)] void Logout(int nType);
        [DispId(3)] void SendMessage(int nType, string bstrTo, string bstrMessage);
        [DispId(4)] void AddBuddy(int nType, string bstrBuddy, string bstrGroup);
        [DispId(5)] void RemoveBuddy(int nType, string bstrBuddy);
        [DispId(6)] void AcceptAddUser(int nType, string bstrUser, bool bAccept);
        [DispId(7)] void SetStatus(int nType, string bstrStatus, string bstrStatusText);
    }

    /// <summary>
    /// Shares its GUID with IFedIMControl, so a query for either one resolves to the same COM
    /// interface, and the marker base adds the events.
    /// </summary>
    [ComImport, CoClass(typeof(FedIMControlClass)), Guid("76C939D6-630E-4213-9E88-C6384515B073")]
    public interface FedIMControl : IFedIMControl, _IFedIMControlEvents_Event
    {
    }

    /// <summary>
    /// This GUID is the CLSID that the runtime activates. ComSourceInterfaces names
    /// _IFedIMControlEvents, in its double-null terminated form, as the outgoing interface that
    /// events arrive on.
    /// </summary>
    [ComImport, Guid("A8858DFF-EF5E-4DA0-9A72-F1E55BD376CA"), ComSourceInterfaces("FEDIMLib._IFedIMControlEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class FedIMControlClass : IFedIMControl, FedIMControl, _IFedIMControlEvents_Event
    {
        /// <summary>
        /// InternalCall externs have no managed body, and the interop layer dispatches each call to
        /// the underlying COM object.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void Login(int nType, string bstrUserName, string bstrPassword);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void Logout(int nType);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SendMessage(int nType, string bstrTo, string bstrMessage);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AddBuddy(int nType, string bstrBuddy, string bstrGroup);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void RemoveBuddy(int nType, string bstrBuddy);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void AcceptAddUser(int nType, string bstrUser, bool bAccept);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] public virtual extern void SetStatus(int nType, string bstrStatus, string bstrStatusText);
    }
}
