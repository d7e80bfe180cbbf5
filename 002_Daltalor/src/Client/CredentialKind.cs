namespace Daltalor.Client
{
	/// <summary>
	/// Older names of the Settings.Credentials slots: Messenger is the Daltalor account, Eyeball the
	/// phone (SIP engine) account.
	/// </summary>
	public static class CredentialKind
	{
		public const int Messenger = (int)ZenvaBex.AccountType.Daltalor;
		public const int Eyeball = (int)ZenvaBex.AccountType.PSTN;
	}
}
