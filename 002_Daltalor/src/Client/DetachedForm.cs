using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// A window of its own for a chat taken out of the Messenger tabs. Closing it closes the chat
	/// (or the conference); attaching moves the chat back and closes the window.
	/// </summary>
	public class DetachedForm : Form
	{
		_ctrChatControl inner;
		bool closing = false;

		public DetachedForm()
		{
			Size = new Size(520, 540);
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = true;
			FormClosing += new FormClosingEventHandler(DetachedForm_FormClosing);
		}

		public _ctrChatControl InnerChatControl
		{
			get { return inner; }
			set
			{
				inner = value;
				Text = value.Title;
				value.Dock = DockStyle.Fill;
				Controls.Add(value);
			}
		}

		/// <summary>
		/// The chat was closed elsewhere: the window goes, the chat control is kept out of its disposal.
		/// </summary>
		internal void CloseForChat()
		{
			Controls.Remove(inner);
			if (!closing)
			{
				closing = true;
				Close();
			}
		}

		void DetachedForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (closing || inner == null || inner.Parent != this)
				return;
			closing = true;
			bool closed;
			if (inner.InnerContact != null)
				closed = Messenger.Instance.CloseChat(inner.InnerContact.ID);
			else
			{
				Messenger.Instance.CloseConference();
				closed = !Messenger.Instance.ChatControlsList.Contains(inner);
			}
			if (!closed)
			{
				closing = false;
				e.Cancel = true;
			}
		}
	}
}
