using System;

namespace Daltalor.BO
{
    [Serializable]
    public enum AccountType
    {
        PSTN = 0,
        Daltalor = 1
    }

    [Serializable]
    public enum ContactStatus
    {
        Invisible = 0,
        Available,
        Busy,
        OnPhone,
        NotAtDesk,
        NotInOffice,
        OnVacation,
        OutToLunch,
        SteppedOut,
        Offline
    }

    [Serializable]
    public enum ContactState
    {
        Add = 0,
        Update = 1,
        Delete = 2,
        AddConfirmed = 3
    }

    public enum EServerType
    {
        eServerHttpProxy = 1,
        eServerStunUdp = 2,
        eServerStunTcp = 3,
        eServerStunRelayUdp = 4,
        eServerStunRelayTcp = 5,
        eServerStunPass = 6
    }
}
