namespace Daltalor.Client
{
	/// <summary>
	/// The protocol slot of the old Daltalor.BO.Contact arrays; same numbering as Service.
	/// </summary>
	public enum Protocol
	{
		Social = Service.Social
	}
}
