/*
 * Two-state option for calls that either wait (Wait) or return at once (NoWait).
 */
namespace Daltalor.Client
{
    public enum BlockingMode
    {
        Wait,
        NoWait
    }

}
