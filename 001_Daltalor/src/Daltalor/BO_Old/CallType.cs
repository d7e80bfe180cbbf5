/*
 * The kinds of entry in the old call history.
 */
namespace Daltalor.BO_Old
{
    public enum CallType
    {
        Dialed,
        Recived,
        Missed
    }
}
