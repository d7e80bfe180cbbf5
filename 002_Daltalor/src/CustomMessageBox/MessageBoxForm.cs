using System.Drawing;
using System.Windows.Forms;

namespace CustomMessageBox
{
	/// <summary>
	/// Common look of the client's message boxes: the message above a right-aligned row of buttons.
	/// </summary>
	public class MessageBoxForm : Form
	{
		protected Label lblMessage = new Label();
		protected FlowLayoutPanel pnlButtons = new FlowLayoutPanel();

		public MessageBoxForm(string message, string title)
		{
			Text = title;
			Font = new Font("Arial", 9F);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			TopMost = true;
			lblMessage.Dock = DockStyle.Fill;
			lblMessage.Padding = new Padding(10);
			lblMessage.Text = message;
			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.Height = 38;
			pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			Controls.Add(lblMessage);
			Controls.Add(pnlButtons);
			FitMessage(0);
		}

		/// <summary>
		/// Sizes the box to the message text, at the width it has beside any control docked at the left,
		/// plus the height of any extra controls.
		/// </summary>
		protected void FitMessage(int extraHeight)
		{
			int width = 360 - lblMessage.Padding.Horizontal;
			foreach (Control control in Controls)
				if (control.Dock == DockStyle.Left)
					width -= control.Width;
			Size text = TextRenderer.MeasureText(lblMessage.Text ?? "", Font, new Size(width, 0), TextFormatFlags.WordBreak);
			ClientSize = new Size(360, System.Math.Max(text.Height, 20) + 24 + pnlButtons.Height + extraHeight);
		}

		protected Button AddButton(string text, DialogResult result)
		{
			Button button = new Button();
			button.Text = text;
			button.DialogResult = result;
			pnlButtons.Controls.Add(button);
			if (AcceptButton == null || result == DialogResult.OK)
			{
				AcceptButton = button;
				ActiveControl = button;
			}
			if (result == DialogResult.Cancel)
				CancelButton = button;
			return button;
		}
	}
}
