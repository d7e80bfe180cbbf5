namespace Daltalor.Encryption
{
	/// <summary>
	/// Named by the ED alias of Messenger.7.cs; the encryption itself is done by Utils and boUtils.
	/// </summary>
	public static class EncryptDecrypt
	{
	}
}
