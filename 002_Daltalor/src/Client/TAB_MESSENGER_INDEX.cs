namespace Daltalor.Client
{
	/// <summary>
	/// Pages of Messenger.tabContacts: the contact details page comes before the chat pages.
	/// </summary>
	public enum TAB_MESSENGER_INDEX
	{
		ContactDetails
	}
}
