namespace Daltalor.BO
{
    public static class boEnums
    {
        /// <summary>
        /// The SIP engine account, also the Settings.Credentials index.
        /// </summary>
        public enum SipAccount
        {
            Pstn = (int)AccountType.PSTN,
            Daltalor = (int)AccountType.Daltalor
        }

        /// <summary>
        /// Slot 0 of a registration response.
        /// </summary>
        public enum RegistrationCase
        {
            sipStart,
            sipConnecting,
            sipConnected,
            sipDisconnected
        }
    }
}
