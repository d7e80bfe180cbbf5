namespace Daltalor.Client
{
	/// <summary>
	/// Pages of Messenger.tabMessenger: 0 is the start page beside the contacts tree, 1 the messages.
	/// </summary>
	public enum TAB_INDEX
	{
		TAB_CONTACTS,
		TAB_MESSENGER
	}
}
