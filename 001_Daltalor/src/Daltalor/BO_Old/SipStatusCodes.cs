using Daltalor.NewCall;

namespace Daltalor.BO_Old
{
    /// <summary>
    /// The SIP codes CallManager reports with a failed or ended call.
    /// </summary>
    public static class SipStatusCodes
    {
        public const int NotAcceptable = (int)SipStatusCode.NotAcceptable;
        public const int CallEnded = (int)SipStatusCode.RequestTerminated;
    }
}
