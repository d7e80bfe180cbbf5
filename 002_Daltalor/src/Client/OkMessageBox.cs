using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// A notice with a single OK button.
	/// </summary>
	public class OkMessageBox : CustomMessageBox.MessageBoxForm
	{
		public OkMessageBox(string message, string title) : base(message, title)
		{
			AddButton("OK", DialogResult.OK);
		}
	}
}
