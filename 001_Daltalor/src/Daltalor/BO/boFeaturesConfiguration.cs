/*
 * Defines shared enumerations for account kinds, contact presence, contact change actions and
 * server kinds. Several members are second names for an existing number, so they compare equal and
 * serialize to the same value.
 */
using System;

namespace Daltalor.BO
{
    [Serializable]
    public enum AccountType
    {
        PSTN = 0,
        Daltalor = 1,
        // Federated accounts; they share the contact slots 2-5 and Settings.Credentials
        Yahoo = 2,
        MSN = 3,
        AIM = 4,
        GoogleTalk = 5,
        ICQ = 7,
        Hi5 = 8,
        Agenda = 9,
        NONE = -1,
        // Names of the same accounts used by other parts
        DaltalorPhone = PSTN,
        DALTALOR = Daltalor,
        DaltalorMessenger = Daltalor,
        XMMP = Daltalor,
        AOL = AIM,
        Google = GoogleTalk
    }

    [Serializable]
    public enum ContactStatus
    {
        Invisible = 0,
        /// <summary>
        /// Members after Invisible count upward by one, so Available is 1 and Offline is 9;
        /// inserting a member shifts every later value.
        /// </summary>
        Available,
        Busy,
        OnPhone,
        NotAtDesk,
        NotInOffice,
        OnVacation,
        OutToLunch,
        SteppedOut,
        Offline,
        Unknown,
        NotInTheContacts
    }

    [Serializable]
    public enum ContactState
    {
        Add = 0,
        Update = 1,
        Delete = 2,
        AddConfirmed = 3,
        /// <summary>
        /// Create and Deleted equal Add (0) and Delete (2).
        /// </summary>
        Create = Add,
        Deleted = Delete
    }

    public enum EServerType
    {
        /// <summary>
        /// Numbering starts at 1, so a default EServerType of 0 matches no named member.
        /// </summary>
        eServerHttpProxy = 1,
        eServerStunUdp = 2,
        eServerStunTcp = 3,
        eServerStunRelayUdp = 4,
        eServerStunRelayTcp = 5,
        eServerStunPass = 6
    }
}
