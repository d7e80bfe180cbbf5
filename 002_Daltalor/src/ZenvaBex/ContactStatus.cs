/*
 * Presence states for a contact in two spellings, mixed-case and upper-case with underscores;
 * pairs such as Busy and BUSY are distinct values that never compare equal.
 */
using System.Drawing.Drawing2D;

namespace ZenvaBex
{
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
        Idle,
        INVISIBLE,
        AVAILABLE,
        BUSY,
        ON_PHONE,
        NOT_AT_DESK,
        NOT_IN_OFFICE,
        ON_VACATION,
        OUT_TO_LUNCH,
        STEPPED_OUT
    }
}
