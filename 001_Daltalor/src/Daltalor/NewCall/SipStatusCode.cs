/*
 * The values are the numeric SIP response codes. BO_Old.SipStatusCodes reuses two of them.
 */
namespace Daltalor.NewCall
{
    /// <summary>
    /// SIP final response codes a rejected call reports.
    /// </summary>
    public enum SipStatusCode
    {
        Forbidden = 403,
        NotFound = 404,
        NotAcceptable = 406,
        BadExtension = 420,
        ExtensionRequired = 421,
        BadInfo = 469,
        TemporarilyUnavailable = 480,
        CallIDTransactionNotExist = 481,
        ToManyHops = 483,
        AddressIncomplete = 484,
        BusyHere = 486,
        RequestTerminated = 487,
        NotAcceptableHere = 488,
        ServerInternalError = 500,
        NotImplemented = 501,
        ServiceUnavailable = 503,
        ServerTimeout = 504,
        BusyEverywhere = 600,
        Decline = 603,
        GlobalNotAcceptable = 606,
        /// <summary>
        /// These two members have no explicit values, so they take the next integers after 606: 607
        /// and 608.
        /// </summary>
        GlobalBusyEverywhere,
        GlobalDecline
    }
}
