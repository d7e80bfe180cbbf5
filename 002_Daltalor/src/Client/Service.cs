namespace Daltalor.Client
{
	/// <summary>
	/// Slots of the old multi-account Daltalor.BO.Contact arrays (Type, ContactID, Status, seven
	/// slots); Social is the Daltalor account, the last slot, and Unknown lies below the first.
	/// </summary>
	public enum Service
	{
		Unknown = -1,
		Clients = 0,
		Yahoo = 1,
		Aim = 2,
		Google = 3,
		MSN = 4,
		Social = 6
	}
}
