/*
 * Shows a modal message box whose icon follows the message type, with an OK button and a hidden,
 * read-only details box. When details are given, a second button toggles that box. The constructor
 * ends by calling ShowDialog, so creating one blocks until it closes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// Shows an error, warning or information as soon as it is created; the details (often a stack
	/// trace) open under the message on request.
	/// </summary>
	public class MessageDetails : CustomMessageBox.MessageBoxForm
	{
		TextBox txtDetails = new TextBox();

		public MessageDetails(MessageType type, string message, string details) : base(message, "Daltalor - " + type.ToString())
		{
			PictureBox icon = new PictureBox();
			// Error and Warning get their own system icons; any other type shows Information.
			icon.Image = (type == MessageType.Error ? SystemIcons.Error : type == MessageType.Warning ? SystemIcons.Warning : SystemIcons.Information).ToBitmap();
			icon.SizeMode = PictureBoxSizeMode.CenterImage;
			icon.Dock = DockStyle.Left;
			icon.Width = 48;
			Controls.Add(icon);
			txtDetails.Multiline = true;
			txtDetails.ReadOnly = true;
			txtDetails.ScrollBars = ScrollBars.Both;
			txtDetails.Dock = DockStyle.Bottom;
			txtDetails.Height = 120;
			txtDetails.Visible = false;
			txtDetails.Text = details;
			Controls.Add(txtDetails);
			lblMessage.BringToFront();
			AddButton("OK", DialogResult.OK);
			if (!string.IsNullOrEmpty(details))
			{
				Button btnDetails = AddButton("Details", DialogResult.None);
				btnDetails.Click += delegate
				{
					txtDetails.Visible = !txtDetails.Visible;
					// FitMessage gets 120 extra pixels while the details box is shown and 0 once
					// it is hidden again.
					FitMessage(txtDetails.Visible ? txtDetails.Height : 0);
				};
			}
			FitMessage(0);
			ShowDialog();
		}
	}
}
