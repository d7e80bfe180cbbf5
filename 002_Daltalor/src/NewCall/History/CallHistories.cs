/*
 * SmsProgress follows an SMS from ongoing to sent, one of three failures, or received; CallType
 * labels history entries.
 */
namespace Daltalor.NewCall.History
{
    public enum SmsProgress
    {
        ongoing,
        sentSuccess,
        sentFailure1,
        sentFailure2,
        sentFailure3,
        received
    }

    public enum CallType
    {
        Dialed,
        Received,
        Missed,
        SMS,
        none
    }
}
