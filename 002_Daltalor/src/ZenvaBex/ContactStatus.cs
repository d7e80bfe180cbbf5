using System.Drawing.Drawing2D;

namespace ZenvaBex
{
    /// <summary>
    /// None is 0, so it is the value of any unset field.
    /// </summary>
    internal enum ContactStatus
    {
        None,
        Chat,
        Online,
        Offline,
        Pending,
        OnPhone,
        NotAtDesk,
        NotInOffice,
        OnVacation,
        OutToLunch,
        SteppedOut,
        Busy,
        Idle
    }
}
