/*
 * A reusable OK/Cancel dialog: ShowMessage swaps in a new title and message, refits the form to
 * the text, and returns the button the user pressed.
 */
using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// An OK/Cancel question. OK means the user agrees.
	/// </summary>
	public class MessageOutput : CustomMessageBox.MessageBoxForm
	{
		public MessageOutput() : this("")
		{
		}

		public MessageOutput(string message) : base(message, "Daltalor")
		{
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK);
		}

		public DialogResult ShowMessage(string title, string message)
		{
			Text = title;
			lblMessage.Text = message;
			FitMessage(0);
			return ShowDialog();
		}
	}
}
