/*
 * Three severity levels a message can carry: Error, Warning or Information.
 */
namespace Daltalor.Client
{
    public enum MessageType
    {
        Error,
        Warning,
        Information
    }
}
