/*
 * Keeps one reusable window that lists offline messages and, when auto-save is on, appends each
 * message to the sender's offline history file. AddMessage turns the message into plain text,
 * looks the sender up as a contact, adds a row, saves the row's text and shows the window if it is
 * hidden. Instance builds a new form only after the old one was disposed, because closing by the
 * user only hides it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Chat
{
	/// <summary>
	/// The messages that arrived while the user was away: listed in one window (a double click
	/// opens the chat with the sender) and, when messages are saved, added to the sender's history.
	/// </summary>
	public class OfflineMessages : Form
	{
		static OfflineMessages instance;
		ListView lstMessages = new ListView();

		public static OfflineMessages Instance
		{
			get
			{
				// A disposed form can't be shown again, so a new one takes its place; the private
				// constructor leaves Instance as the only way in.
				if (instance == null || instance.IsDisposed)
					instance = new OfflineMessages();
				return instance;
			}
		}

		OfflineMessages()
		{
			Text = _ctrChatControl.L("_OfflineMessages", "Offline messages");
			Size = new System.Drawing.Size(520, 300);
			StartPosition = FormStartPosition.CenterScreen;
			lstMessages.Dock = DockStyle.Fill;
			lstMessages.View = View.Details;
			lstMessages.FullRowSelect = true;
			lstMessages.Columns.Add(_ctrChatControl.L("_From", "From"), 120);
			lstMessages.Columns.Add(_ctrChatControl.L("_Time", "Time"), 110);
			lstMessages.Columns.Add(_ctrChatControl.L("_Message", "Message"), 270);
			lstMessages.DoubleClick += new EventHandler(lstMessages_DoubleClick);
			Controls.Add(lstMessages);
		}

		/// <param name="html">the message as received (HTML or text)</param>
		/// <param name="text">its plain text, when the sender gave one</param>
		public void AddMessage(string html, string text, AccountType type, string messengerID)
		{
			// The sender's own plain text wins; otherwise the HTML is stripped, and this one text
			// goes to both the list and the history.
			string shown = string.IsNullOrEmpty(text) ? Convertor.HtmlToText.Convert(html) : text;
			ZenvaBex.Contact contact = ZenvaBex.ContactsManager.GetContact(messengerID, type);
			// An unknown sender shows as the raw messenger id, and its null Tag makes a double
			// click do nothing.
			ListViewItem item = new ListViewItem(new string[] { contact != null ? contact.Title : messengerID, DateTime.Now.ToString("g"), shown });
			item.Tag = contact;
			lstMessages.Items.Add(item);
			SaveToHistory(contact != null ? contact.ID : messengerID, messengerID, type, shown);
			if (!Visible)
				Show();
		}

		static void SaveToHistory(string id, string messengerID, AccountType type, string text)
		{
			// Nothing is saved while the settings aren't loaded or auto-save is off.
			if (Communication.Settings == null || !Communication.Settings.AutoSaveMessages)
				return;
			// Any failure while building, loading or saving the history is ignored, so the message
			// still stays in the list.
			try
			{
				ChatConversation convo = new ChatConversation();
				convo.Username = id;
				convo.Alias = messengerID;
				convo.AccountType = (int)type;
				// The id and the text are HTML-encoded, so message content can't add markup to the
				// saved HTML.
				convo.Content = "<b>" + System.Net.WebUtility.HtmlEncode(messengerID) + ":</b> " + System.Net.WebUtility.HtmlEncode(text) + "<br />";
				convo.FileName = ChatTextList.OfflineConversationFileName(convo);
				// An existing file is extended with the old content first and its StartDate kept,
				// so entries stay in arrival order.
				if (File.Exists(convo.FileName))
				{
					ChatConversation old = ChatConversation.Load(convo.FileName);
					convo.Content = old.Content + convo.Content;
					convo.StartDate = old.StartDate;
				}
				convo.Save();
			}
			catch (Exception)
			{
			}
		}

		void lstMessages_DoubleClick(object sender, EventArgs e)
		{
			if (lstMessages.SelectedItems.Count == 0)
				return;
			ZenvaBex.Contact contact = lstMessages.SelectedItems[0].Tag as ZenvaBex.Contact;
			if (contact != null)
				Messenger.Instance.FocusOnChat(Messenger.Instance.OpenChatWindow(contact));
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing only hides the window and clears the messages already read.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				lstMessages.Items.Clear();
				Hide();
			}
			// Other close reasons are not cancelled, so the form is disposed and Instance later
			// builds a new one.
			base.OnFormClosing(e);
		}
	}
}
