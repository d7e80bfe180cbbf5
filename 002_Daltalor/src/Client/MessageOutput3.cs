using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// An OK/Cancel question with a "do not ask again" box, read back through neverShow.
	/// </summary>
	public class MessageOutput3 : CustomMessageBox.MessageBoxForm
	{
		CheckBox chkNeverShow = new CheckBox();

		public bool neverShow
		{
			get { return chkNeverShow.Checked; }
		}

		public MessageOutput3(string message) : base(message, "Daltalor")
		{
			chkNeverShow.Text = "Do not ask again";
			chkNeverShow.Dock = DockStyle.Bottom;
			chkNeverShow.Padding = new Padding(10, 0, 0, 0);
			Controls.Add(chkNeverShow);
			chkNeverShow.BringToFront();
			lblMessage.BringToFront();
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK);
			FitMessage(chkNeverShow.Height);
		}
	}
}
