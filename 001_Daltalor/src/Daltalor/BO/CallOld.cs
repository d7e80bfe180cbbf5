namespace Daltalor.BO
{
    /// <summary>
    /// The video codec of the selected SIP line, as the old call code kept it.
    /// </summary>
    public static class CallOld
    {
        public static string GetVideoCodecValue()
        {
            return Communication.Sip.VideoCodecs;
        }

        public static void SetVideoCodecValue(string codec)
        {
            Communication.Sip.VideoCodecs = codec;
        }
    }
}
