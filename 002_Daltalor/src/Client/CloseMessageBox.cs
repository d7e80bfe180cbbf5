using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// A notice the user dismisses with Close.
	/// </summary>
	public class CloseMessageBox : CustomMessageBox.MessageBoxForm
	{
		public CloseMessageBox(string message, string title) : base(message, title)
		{
			AddButton("Close", DialogResult.OK);
		}
	}
}
