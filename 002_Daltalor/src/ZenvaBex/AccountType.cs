namespace ZenvaBex
{
    /// <summary>
    /// One value per account kind; the older spellings callers use are aliases of the same value.
    /// The number is also the index into Settings.Credentials and the type the engines report.
    /// </summary>
    public enum AccountType
    {
        NONE = -1,
        PSTN = 0,
        DaltalorPhone = PSTN,
        Daltalor = 1,
        DALTALOR = Daltalor,
        DaltalorMessenger = Daltalor,
        WebPAL = Daltalor,
        Yahoo = 2,
        YahooIM = Yahoo,
        MSN = 3,
        Msn = MSN,
        AOL = 4,
        Aol = AOL,
        AIM = AOL,
        Google = 5,
        GoogleTalk = Google,
        GTalk = Google,
        ICQ = 7,
        Hi5 = 8,
        Agenda = 9,
        Landline = Agenda,
        OUTLOOK_OWN = Agenda,
        VOIP = Agenda,
        Mobile = 10,
        SIP = 11,
        eyeblasterSMS = 12,
        eyeblasterSMSInd = 13,
        AccountTypeSMSG = 14,
        AccountAll = 100
    }
}
