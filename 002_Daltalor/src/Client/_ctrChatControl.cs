/*
 * Builds, in code, a chat panel of a top bar (title, typing notice, call buttons and sliders),
 * three hideable bars for an incoming call, an unknown contact and a file transfer, the message
 * view with a conference participant list, an emoticon picker and the input box. Typed text goes
 * through SendMessage to the conference broadcast, the federated IM layer or XMPP. Every shown
 * message is appended both to the view and to the html buffer that ToChatConversation drains. Call
 * progress arrives through the IOnCallUI methods, which all funnel into SetCallState. File
 * transfers are tracked by transfer id, and fileId marks the one incoming offer awaiting an
 * answer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.NewCall;
using Contact = ZenvaBex.Contact;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Client
{
	/// <summary>
	/// One conversation (a contact, or the conference): the message view, the input box, typing
	/// notices, emoticons, file transfer and the call buttons. The view is a RichTextBox, since
	/// Mono has no web browser; the history keeps the HTML that Text2Html builds.
	/// </summary>
	public class _ctrChatControl : UserControl, IOnCallUI
	{
		public Panel pnlStartCall = new Panel();
		public CheckBox checkBoxMute = new CheckBox();
		Panel pnlTop = new Panel(), pnlNotInList = new Panel(), pnlFile = new Panel(), pnlInput = new Panel();
		FlowLayoutPanel flpButtons = new FlowLayoutPanel();
		Label lblTitle = new Label(), lblTyping = new Label(), lblCallStatus = new Label(), lblIncoming = new Label(), lblNotInList = new Label(), lblFile = new Label();
		Button btnCall = new Button(), btnVideo = new Button(), btnHangUp = new Button(), btnSendFile = new Button(), btnDetach = new Button();
		Button btnAccept = new Button(), btnReject = new Button(), btnAdd = new Button(), btnIgnore = new Button();
		Button btnFileAccept = new Button(), btnFileReject = new Button(), btnSend = new Button(), btnEmoticons = new Button();
		TrackBar trkSpeaker = new TrackBar(), trkMike = new TrackBar();
		RichTextBox rtbMessages = new RichTextBox();
		TextBox txtInput = new TextBox();
		ListBox lstParticipants = new ListBox();
		EmoticonPicker emoticonPicker = new EmoticonPicker();
		/// <summary>
		/// timerTyping is restarted by each keystroke and ends the typing notice after 4 s of
		/// quiet; timerBlink flashes the tab or window title every 500 ms.
		/// </summary>
		Timer timerTyping = new Timer(), timerBlink = new Timer();

		CustomEmoticonsList customEmoticons;
		Text2Html text2Html = new Text2Html();
		OfflineMessageSender offlineSender = new OfflineMessageSender();
		/// <summary>
		/// HTML copy of everything shown since the last ToChatConversation; the view itself holds
		/// only formatted plain text.
		/// </summary>
		StringBuilder html = new StringBuilder();
		/// <summary>
		/// Start of the span the next ToChatConversation reports; it is reset each time the buffer
		/// is drained.
		/// </summary>
		DateTime startDate = DateTime.Now;
		Contact innerContact;
		List<Contact> innerContacts = new List<Contact>();
		/// <summary>
		/// Slots of custom emoticons whose image was already sent in this chat, so each image goes
		/// out once.
		/// </summary>
		List<int> sentEmoticons = new List<int>();
		/// <summary>
		/// Transfer id to file name, or to the full save path once an incoming file is accepted;
		/// entries leave when the transfer ends or is rejected.
		/// </summary>
		Dictionary<int, string> transfers = new Dictionary<int, string>();
		/// <summary>
		/// fileId stays -1 while no incoming offer waits for Accept or Reject; incomingCount counts
		/// received messages for IsFirstMessage.
		/// </summary>
		int incomingCount = 0, fileId = -1, blinkCount = 0;
		/// <summary>
		/// callActive covers a call being placed, running or ringing in, and disables the call
		/// buttons; inCall becomes true only once the call is established.
		/// </summary>
		bool typingSent, isAttached = true, isConference, inCall, callActive, useTimestamp;
		string title = "";

		/// <summary>
		/// Static, so all chat controls share one table, built at most once by Emoticons.
		/// </summary>
		static DataTable emoticons;

		public OnCallUIInfo Info { get; set; }
		public int SessionID { get; set; }
		public string ConferenceID { get; set; }
		public string ConferenceInviteMessage { get; set; }
		public bool ConferenceIsHost { get; set; }
		public bool ConferenceUseVoice { get; set; }
		public bool IsBroadcast { get; set; }
		public event EventHandler DetachWindow;
		public event EventHandler AttachWindow;

		public _ctrChatControl(CustomEmoticonsList customEmoticonsList)
		{
			customEmoticons = customEmoticonsList;
			Info = new OnCallUIInfo();
			BackColor = MessagesSettings.ChatBackground;
			Font = new Font(MessagesSettings.DefaultFontFamily, 9F);

			lblTitle.Dock = DockStyle.Fill;
			lblTitle.Font = new Font(Font, FontStyle.Bold);
			lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			lblTyping.Dock = DockStyle.Right;
			lblTyping.Width = 220;
			lblTyping.ForeColor = Color.Gray;
			lblTyping.TextAlign = ContentAlignment.MiddleRight;
			flpButtons.Dock = DockStyle.Bottom;
			flpButtons.Height = 32;
			flpButtons.BackColor = MessagesSettings.ButtonsBackground;
			// Both sliders span 0 to 100, the range LoadVolumeValues clamps the engine values to.
			trkSpeaker.Minimum = trkMike.Minimum = 0;
			trkSpeaker.Maximum = trkMike.Maximum = 100;
			trkSpeaker.TickStyle = trkMike.TickStyle = TickStyle.None;
			trkSpeaker.AutoSize = trkMike.AutoSize = false;
			trkSpeaker.Size = trkMike.Size = new Size(70, 26);
			lblCallStatus.AutoSize = true;
			lblCallStatus.Padding = new Padding(0, 6, 0, 0);
			flpButtons.Controls.AddRange(new Control[] { btnCall, btnVideo, btnHangUp, btnSendFile, btnDetach, checkBoxMute, lblCallStatus, trkSpeaker, trkMike });
			foreach (Control c in flpButtons.Controls)
				if (c is Button || c is CheckBox)
					c.AutoSize = true;
			pnlTop.Height = MessagesSettings.PnlInformationsHeight;
			pnlTop.Dock = DockStyle.Top;
			pnlTop.Controls.AddRange(new Control[] { lblTitle, lblTyping, flpButtons });

			Bar(pnlStartCall, lblIncoming, btnAccept, btnReject);
			Bar(pnlNotInList, lblNotInList, btnAdd, btnIgnore);
			Bar(pnlFile, lblFile, btnFileAccept, btnFileReject);
			pnlStartCall.BackColor = Color.LightYellow;

			rtbMessages.Dock = DockStyle.Fill;
			rtbMessages.ReadOnly = true;
			rtbMessages.BackColor = MessagesSettings.ChatBackground;
			rtbMessages.BorderStyle = BorderStyle.None;
			rtbMessages.Font = new Font(MessagesSettings.DefaultFontFamily, MessagesSettings.DefaultFontSize);
			lstParticipants.Dock = DockStyle.Right;
			lstParticipants.Width = 140;
			lstParticipants.Visible = false;

			txtInput.Multiline = true;
			txtInput.Dock = DockStyle.Fill;
			txtInput.Font = rtbMessages.Font;
			btnSend.Dock = btnEmoticons.Dock = DockStyle.Right;
			btnSend.Width = 70;
			btnEmoticons.Width = 36;
			btnEmoticons.Text = ":)";
			pnlInput.Dock = DockStyle.Bottom;
			pnlInput.Height = 60;
			pnlInput.Controls.AddRange(new Control[] { txtInput, btnEmoticons, btnSend });
			emoticonPicker.Dock = DockStyle.Bottom;
			emoticonPicker.Height = MessagesSettings.PnlEmoticonsHeight;
			emoticonPicker.Visible = false;
			emoticonPicker.LoadStandard(Emoticons());
			RefreshCustomEmoticons();

			// Docking is laid out from the last added control back to the first, so the input
			// panel, picker and top bars take their edges before rtbMessages, added first, fills
			// what remains.
			Controls.AddRange(new Control[] { rtbMessages, lstParticipants, pnlFile, pnlNotInList, pnlStartCall, pnlTop, emoticonPicker, pnlInput });

			btnSend.Click += delegate { SendMessage(); };
			btnEmoticons.Click += delegate { emoticonPicker.Visible = !emoticonPicker.Visible; };
			emoticonPicker.EmoticonSelected += new EmoticonSelectedHandler(OnEmoticonSelected);
			txtInput.KeyDown += new KeyEventHandler(txtInput_KeyDown);
			txtInput.TextChanged += new EventHandler(txtInput_TextChanged);
			txtInput.Enter += delegate { StopBlink(); };
			btnCall.Click += delegate { if (innerContact != null) RunningCalls.MakeCall(innerContact.MessengerID, false); };
			btnVideo.Click += delegate { if (innerContact != null) Messenger.Instance.MakeVideoCall(innerContact); };
			btnHangUp.Click += delegate { RunningCalls.EndCall(this); };
			btnAccept.Click += delegate { RunningCalls.AcceptAudioCall(this); };
			btnReject.Click += delegate { RunningCalls.RejectCall(this); };
			btnSendFile.Click += delegate { SendFile(); };
			btnDetach.Click += new EventHandler(btnDetach_Click);
			// Mute and volumes are written straight into Communication.CallHelper rather than kept
			// in this control.
			checkBoxMute.CheckedChanged += delegate { Communication.CallHelper.MuteSender = checkBoxMute.Checked; };
			trkSpeaker.Scroll += delegate { Communication.CallHelper.SpeakerVolume = trkSpeaker.Value; };
			trkMike.Scroll += delegate { Communication.CallHelper.MikeVolume = trkMike.Value; };
			btnAdd.Click += delegate { if (innerContact != null) Messenger.Instance.AddContactInGroup(innerContact.GroupName); };
			btnIgnore.Click += new EventHandler(btnIgnore_Click);
			btnFileAccept.Click += delegate { AnswerFile(true); };
			btnFileReject.Click += delegate { AnswerFile(false); };
			timerTyping.Interval = 4000;
			timerTyping.Tick += delegate { StopTyping(); };
			timerBlink.Interval = 500;
			timerBlink.Tick += new EventHandler(timerBlink_Tick);

			checkBoxMute.Visible = false;
			pnlNotInList.Visible = false;
			pnlFile.Visible = false;
			// Starts with no call; with no contact yet, UpdateContactButtons leaves the call and
			// file buttons disabled.
			SetCallState(false, false, "");
			Multilanguage();
		}

		/// <summary>
		/// Buttons are docked right and laid out back to front, so the last one sits at the far
		/// right and the first just left of it (Accept, then Reject).
		/// </summary>
		static void Bar(Panel bar, Label text, params Button[] buttons)
		{
			bar.Dock = DockStyle.Top;
			bar.Height = MessagesSettings.PnlNotInList;
			bar.Visible = false;
			text.Dock = DockStyle.Fill;
			text.TextAlign = ContentAlignment.MiddleLeft;
			bar.Controls.Add(text);
			foreach (Button b in buttons)
			{
				b.Dock = DockStyle.Right;
				b.AutoSize = true;
				bar.Controls.Add(b);
			}
		}

		/// <summary>
		/// Text of a language key, or the fallback while no language is loaded or the key is absent.
		/// </summary>
		internal static string L(string key, string fallback)
		{
			// Any exception from the language lookup yields the fallback.
			try
			{
				string s = Messenger.Instance.Language != null ? Messenger.Instance.Language.GetString(key) : null;
				// A lookup that returns the key itself is treated as a missing key.
				return string.IsNullOrEmpty(s) || s == key ? fallback : s;
			}
			catch (Exception)
			{
				return fallback;
			}
		}

		/// <summary>
		/// The emoticon table Text2Html works on (id = shortcut, Code = image name, Name): built from
		/// the Emoticons resource, whose names spell the shortcut in character codes (_58_41 is ":)").
		/// </summary>
		internal static DataTable Emoticons()
		{
			// Cached in the static field; after a failed resource read the partly filled table is
			// kept and returned from then on.
			if (emoticons != null)
				return emoticons;
			emoticons = new DataTable("Emoticons");
			emoticons.Columns.Add("id");
			emoticons.Columns.Add("Code");
			emoticons.Columns.Add("Name");
			try
			{
				System.Resources.ResourceSet set = Daltalor.Resources.Emoticons.Emoticons.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
				// Longest code first: Text2Html replaces in table order and "_58_41" is the start of "_58_41_41"
				List<string> names = new List<string>();
				foreach (System.Collections.DictionaryEntry entry in set)
					names.Add(entry.Key.ToString());
				names.Sort(delegate(string x, string y) { return y.Length - x.Length; });
				foreach (string name in names)
				{
					StringBuilder shortcut = new StringBuilder();
					// Each underscore-separated piece is taken as a character code; a non-numeric
					// piece makes int.Parse throw, which ends the loop through the catch and keeps
					// only the rows added so far.
					foreach (string code in name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
						shortcut.Append((char)int.Parse(code));
					// The shortcut serves as both id and Name; the resource name becomes Code.
					emoticons.Rows.Add(shortcut.ToString(), name, shortcut.ToString());
				}
			}
			catch (Exception)
			{
			}
			return emoticons;
		}

		static string MyID
		{
			// The Daltalor account's credential, indexed by the enum value.
			get { return Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId; }
		}

		static string MyName
		{
			get
			{
				Credential me = Communication.Settings.Credentials[(int)AccountType.Daltalor];
				// Falls back to the user id when no display name is set.
				return string.IsNullOrEmpty(me.UserDisplayName) ? me.UserId : me.UserDisplayName;
			}
		}

		#region properties

		public Contact InnerContact
		{
			get { return innerContact; }
			set { innerContact = value; }
		}

		public List<Contact> InnerContacts
		{
			get { return innerContacts; }
		}

		public string Title
		{
			get { return title; }
			// Null becomes empty; the label is only written here without a contact, since
			// UpdateContactDetails sets it otherwise.
			set { title = value ?? ""; if (innerContact == null) lblTitle.Text = title; }
		}

		public bool IsAttached
		{
			// Re-runs Multilanguage so the detach button reads Attach or Detach to match.
			set { isAttached = value; Multilanguage(); }
		}

		public bool IsDetached
		{
			get { return !isAttached; }
		}

		public bool IsConference
		{
			get { return isConference; }
			set { isConference = value; lstParticipants.Visible = value; UpdateContactButtons(); }
		}

		public bool IsFirstMessage
		{
			// True until a second incoming message arrives, i.e. for counts 0 and 1.
			get { return incomingCount <= 1; }
		}

		public bool IsInCall
		{
			get { return inCall; }
		}

		public bool UseTimestamp
		{
			set { useTimestamp = value; }
		}

		public bool ShowIgnore
		{
			set { btnIgnore.Visible = value; }
		}

		public Form ParentMessagesWindow
		{
			get { return FindForm(); }
		}

		public TabPage ParentTabPage
		{
			get { return Parent as TabPage; }
		}

		#endregion

		public void Multilanguage()
		{
			btnCall.Text = L("_Call", "Call");
			btnVideo.Text = L("_VideoCall", "Video call");
			btnHangUp.Text = L("_HangUp", "Hang up");
			btnSendFile.Text = L("_SendFile", "Send file");
			btnDetach.Text = isAttached ? L("_Detach", "Detach") : L("_Attach", "Attach");
			checkBoxMute.Text = L("_Mute", "Mute");
			btnAccept.Text = L("_Accept", "Accept");
			btnReject.Text = L("_Reject", "Reject");
			btnAdd.Text = L("_AddContact", "Add contact");
			btnIgnore.Text = L("_Ignore", "Ignore");
			btnFileAccept.Text = L("_Accept", "Accept");
			btnFileReject.Text = L("_Reject", "Reject");
			btnSend.Text = L("_Send", "Send");
			if (innerContact != null)
				lblNotInList.Text = innerContact.Title + " " + L("_is not in your contact list", "is not in your contact list");
		}

		public void UpdateContactDetails(Contact contact)
		{
			if (contact == null)
				return;
			innerContact = contact;
			string status = contact.IsInvisible ? L("_Offline", "Offline") : contact.Status;
			lblTitle.Text = contact.Title + (string.IsNullOrEmpty(status) ? "" : " - " + status);
		}

		public void UpdateContactButtons()
		{
			bool contactChat = innerContact != null && !isConference;
			// Call buttons need a one-to-one chat with no call placed, running or ringing in.
			btnCall.Enabled = btnVideo.Enabled = contactChat && !callActive;
			btnSendFile.Enabled = contactChat;
		}

		public void UpdateTypingState(bool isTyping)
		{
			// Empties the label when the contact stopped typing or there is no contact.
			lblTyping.Text = isTyping && innerContact != null ? innerContact.Title + " " + L("_IsTyping", "is typing...") : "";
		}

		public void FocusTextBox()
		{
			txtInput.Focus();
		}

		public void ShowNotInList(bool show)
		{
			Multilanguage();
			// The bar is shown only when there is a contact to name in it.
			pnlNotInList.Visible = show && innerContact != null;
		}

		#region messages

		/// <summary>
		/// Shows a message in the view and keeps it for the history. HTML notices (status changes)
		/// are shown as grey text; ordinary messages get the sender and, if chosen, the time.
		/// </summary>
		public void DisplayMessage(string message, string from, bool incoming, string name, bool isHtml)
		{
			if (message == null)
				return;
			string time = useTimestamp ? " (" + DateTime.Now.ToString("HH:mm:ss") + ")" : "";
			if (isHtml)
			{
				// HTML notices are stored unchanged, shown as plain text, and neither count as
				// incoming nor play a sound.
				html.Append(message);
				AppendView(Convertor.HtmlToText.Convert(message).Trim() + "\n", Color.Gray, FontStyle.Italic);
				return;
			}
			if (incoming)
			{
				incomingCount++;
				// A received message ends the sender's typing notice.
				UpdateTypingState(false);
				PlaySound(Communication.Settings.MessageReceived);
			}
			// Shortcuts become image codes on the raw text, before HtmlEncode can rewrite
			// characters a shortcut contains; then newlines become <br />, links are marked and
			// the codes are turned into images.
			string body = text2Html.Change2ImagesCode(message, Emoticons().DefaultView);
			body = text2Html.Change2Images(text2Html.Change2Links(System.Net.WebUtility.HtmlEncode(body).Replace("\n", "<br />")), Emoticons().DefaultView);
			try
			{
				// The sender's custom emoticons are put into incoming HTML; a failure leaves the
				// body as built.
				if (incoming)
					body = CustomEmoticonsList.ReplaceIncomingEmoticons(body, from);
			}
			catch (Exception)
			{
			}
			html.Append("<b>" + System.Net.WebUtility.HtmlEncode(name) + time + ":</b> " + body + "<br />");
			// The view gets the raw message, not the HTML body; the sender's line is red when
			// incoming and blue when outgoing.
			AppendView(name + time + ":\n", incoming ? Color.Firebrick : Color.RoyalBlue, FontStyle.Bold);
			AppendView(message + "\n", Color.Black, FontStyle.Regular);
		}

		public void DisplaySystemMessage(string message)
		{
			html.Append("<i>" + System.Net.WebUtility.HtmlEncode(message) + "</i><br />");
			AppendView(message + "\n", Color.Gray, FontStyle.Italic);
		}

		void AppendView(string text, Color color, FontStyle style)
		{
			// Mono drops the formatting of text added before the view has a window handle.
			if (!rtbMessages.IsHandleCreated)
				rtbMessages.Handle.ToString();
			// Only the newly appended range is formatted: it is selected from the old length to
			// the new one, then the caret moves to the end and the view scrolls there.
			int start = rtbMessages.TextLength;
			rtbMessages.AppendText(text);
			rtbMessages.Select(start, rtbMessages.TextLength - start);
			rtbMessages.SelectionColor = color;
			rtbMessages.SelectionFont = new Font(rtbMessages.Font, style);
			rtbMessages.Select(rtbMessages.TextLength, 0);
			rtbMessages.ScrollToCaret();
		}

		static void PlaySound(string soundKey)
		{
			// An empty sound key plays nothing; the stream is looked up in
			// Messenger.Instance.sounds.
			if (!string.IsNullOrEmpty(soundKey))
				SoundPlayerAsync.Play(Messenger.Instance.sounds[soundKey] as Stream);
		}

		void txtInput_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && !e.Shift)
			{
				// Keeps Enter from adding a newline; Shift+Enter still adds one.
				e.SuppressKeyPress = true;
				SendMessage();
			}
		}

		void txtInput_TextChanged(object sender, EventArgs e)
		{
			// Typing notices are only sent in one-to-one chats; emptying the box sends nothing,
			// and the timer ends the notice later.
			if (isConference || innerContact == null || txtInput.Text.Length == 0)
				return;
			try
			{
				// Only the first keystroke after a stop sends "typing"; later keystrokes just
				// restart the timer. typingSent stays false if the send threw.
				if (!typingSent)
					Communication.Messenger.XmppSendTypingEvent(SessionID, innerContact.MessengerID, true);
				typingSent = true;
			}
			catch (Exception)
			{
			}
			timerTyping.Stop();
			timerTyping.Start();
		}

		void StopTyping()
		{
			timerTyping.Stop();
			// Nothing is sent unless a typing notice is outstanding.
			if (!typingSent || innerContact == null)
				return;
			typingSent = false;
			try
			{
				Communication.Messenger.XmppSendTypingEvent(SessionID, innerContact.MessengerID, false);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Sends the typed text: to every participant of the conference, or to the contact, the
		/// custom emoticons it uses going first as "[internal] emoticon" messages.
		/// </summary>
		void SendMessage()
		{
			// Trailing whitespace is dropped; input that is only whitespace sends nothing and
			// stays in the box.
			string text = txtInput.Text.TrimEnd();
			if (text.Trim().Length == 0)
				return;
			try
			{
				if (isConference)
				{
					List<string> ids = new List<string>();
					foreach (Contact c in innerContacts)
						ids.Add(c.MessengerID);
					// With no participants nothing is sent, yet the text is still echoed and the
					// box cleared below.
					if (ids.Count > 0)
						Conference.BroadcastText(ids.ToArray(), text, ConferenceID);
				}
				else
				{
					// Without a contact the method returns before clearing, so the text stays.
					if (innerContact == null)
						return;
					if (!offlineSender.CanSend(innerContact, text))
					{
						DisplaySystemMessage(L("_MessageNotSent", "The message was not sent: the contact is offline."));
						return;
					}
					// Ends the typing notice before the message goes out.
					StopTyping();
					string sent = SendCustomEmoticons(text);
					AccountType type = innerContact.Type;
					// Yahoo, Msn and Aol get their own emoticon codes; those three and GoogleTalk
					// go through FedIM, every other type through XMPP on this SessionID.
					if (type == AccountType.Yahoo || type == AccountType.Msn || type == AccountType.Aol)
						sent = text2Html.UpdateEmoticons(sent, AccountType.Daltalor, type);
					if (type == AccountType.Yahoo || type == AccountType.Msn || type == AccountType.Aol || type == AccountType.GoogleTalk)
						Communication.FedIM.SendMessage((int)type, innerContact.MessengerID, sent);
					else
						Communication.Messenger.XmppSendChatMessage(SessionID, innerContact.MessengerID, sent);
				}
			}
			catch (Exception ex)
			{
				// Any send error is shown in the chat and the text stays in the box, not echoed as
				// sent.
				DisplaySystemMessage(ex.Message);
				return;
			}
			txtInput.Clear();
			// Reached only after a successful send: echoed as an outgoing message under the own id
			// and name.
			DisplayMessage(text, MyID, false, MyName, false);
			PlaySound(Communication.Settings.MessageSent);
		}

		/// <summary>
		/// A custom emoticon goes once per chat, hex encoded, as
		/// "[internal] emoticon ::cNN ext hexLength hex"; its shortcut becomes ::cNN in the text.
		/// </summary>
		string SendCustomEmoticons(string text)
		{
			if (customEmoticons == null)
				return text;
			for (int i = 0; i < CustomEmoticonsList.emoticonCount; i++)
			{
				CustomEmoticonsList.CustEmoticon emoticon = customEmoticons.Emoticon(i);
				string file = emoticon.bitmapPath;
				// A slot is skipped when it has no shortcut, the text lacks it, or its image file
				// is missing.
				if (string.IsNullOrEmpty(emoticon.shortcut) || !text.Contains(emoticon.shortcut) || string.IsNullOrEmpty(file) || !File.Exists(file))
					continue;
				// Two-digit slot number, e.g. slot 3 gives "::c03".
				string code = "::c" + i.ToString("D2");
				if (!sentEmoticons.Contains(i))
				{
					// Two hex characters per byte, so a 1,000-byte image gives a hexLength of
					// 2000.
					string hex = BitConverter.ToString(File.ReadAllBytes(file)).Replace("-", "");
					// Any file not ending in .gif is labelled jpg.
					string ext = file.ToLower().EndsWith(".gif") ? "gif" : "jpg";
					Communication.Messenger.XmppSendChatMessage(SessionID, innerContact.MessengerID, "[internal] emoticon " + code + " " + ext + " " + hex.Length + " " + hex);
					sentEmoticons.Add(i);
				}
				// The shortcut is replaced on every message, even when the image went out earlier.
				text = text.Replace(emoticon.shortcut, code);
			}
			return text;
		}

		void OnEmoticonSelected(string shortcut, Image image)
		{
			// Inserts at the caret and moves the caret past the shortcut.
			int at = txtInput.SelectionStart;
			txtInput.Text = txtInput.Text.Insert(at, shortcut);
			txtInput.SelectionStart = at + shortcut.Length;
			txtInput.Focus();
		}

		public void RefreshCustomEmoticons()
		{
			emoticonPicker.LoadCustom(customEmoticons);
		}

		public void ClearEmoticonsBitmaps()
		{
			emoticonPicker.LoadCustom(null);
		}

		/// <summary>
		/// The conversation since the last call, for ChatTextList to append to the day's history
		/// file; what is returned is not returned again.
		/// </summary>
		public ChatConversation ToChatConversation()
		{
			ChatConversation convo = new ChatConversation();
			// A chat without a contact is recorded as "Conference" with account type -1.
			convo.Username = innerContact != null ? innerContact.ID : "Conference";
			convo.Alias = title;
			convo.AccountType = innerContact != null ? (int)innerContact.Type : -1;
			convo.StartDate = startDate;
			convo.EndDate = DateTime.Now;
			convo.Content = html.ToString();
			// Clearing the buffer and resetting the start keeps the next call to the messages
			// after this one.
			html.Length = 0;
			startDate = DateTime.Now;
			return convo;
		}

		#endregion

		#region window

		void btnDetach_Click(object sender, EventArgs e)
		{
			// One button toggles both ways, depending on the current isAttached.
			EventHandler handler = isAttached ? DetachWindow : AttachWindow;
			if (handler != null)
				handler(this, e);
		}

		public void EnableBlink()
		{
			// No blinking while the chat already holds the focus.
			if (ContainsFocus)
				return;
			// 20 ticks: the count is lowered before use, so odd counts 19 down to 1 show "* " and
			// even ones the plain title, and reaching 0 stops and restores it, about 10 s in all.
			blinkCount = 20;
			timerBlink.Start();
		}

		void timerBlink_Tick(object sender, EventArgs e)
		{
			if (--blinkCount <= 0)
			{
				StopBlink();
				return;
			}
			string text = blinkCount % 2 == 0 ? title : "* " + title;
			// The tab page's text when attached, the detached form's caption otherwise; any other
			// parent is left alone.
			if (ParentTabPage != null)
				ParentTabPage.Text = text;
			else if (ParentMessagesWindow is DetachedForm)
				ParentMessagesWindow.Text = text;
		}

		void StopBlink()
		{
			timerBlink.Stop();
			blinkCount = 0;
			if (ParentTabPage != null)
				ParentTabPage.Text = title;
			else if (ParentMessagesWindow is DetachedForm)
				ParentMessagesWindow.Text = title;
		}

		/// <summary>
		/// Asks, when asked to and a call is running, whether to close; then ends typing, leaves a
		/// conference and lets a detached window go. False keeps the chat open.
		/// </summary>
		public bool CloseControl(bool askUser)
		{
			// Asks only when asked to and a call is established; any answer other than OK keeps
			// the chat open.
			if (askUser && inCall)
			{
				MessageOutput box = new MessageOutput();
				if (box.ShowMessage("Daltalor", L("_If you close the window all the actions will be terminated. Continue?", "If you close the window all the actions will be terminated. Continue?")) != DialogResult.OK)
					return false;
			}
			timerBlink.Stop();
			StopTyping();
			if (isConference)
				foreach (Contact c in innerContacts)
					Conference.LeaveConference(c.MessengerID);
			DetachedForm form = ParentMessagesWindow as DetachedForm;
			if (form != null)
				form.CloseForChat();
			return true;
		}

		void btnIgnore_Click(object sender, EventArgs e)
		{
			if (innerContact == null)
				return;
			// The ignore list and CloseChat use ID, while the block uses MessengerID.
			string id = innerContact.ID;
			ZenvaBex.ContactsManager.IgnoredContacts.Add(id);
			try
			{
				Communication.Contacts.XmppAddBlock(innerContact.MessengerID);
			}
			catch (Exception)
			{
			}
			pnlNotInList.Visible = false;
			// Closes without asking again.
			Messenger.Instance.CloseChat(id, false);
		}

		#endregion

		#region conference

		public void AddConferenceMyUser()
		{
			// The own name is placed once, at the top.
			if (!lstParticipants.Items.Contains(MyName))
				lstParticipants.Items.Insert(0, MyName);
		}

		public void AddConferenceUser(string userID)
		{
			// Empty ids, the own id and duplicates are skipped; an unknown user gets a new
			// Contact.
			if (string.IsNullOrEmpty(userID) || userID == MyID)
				return;
			foreach (Contact c in innerContacts)
				if (c.MessengerID == userID)
					return;
			Contact contact = ZenvaBex.ContactsManager.GetContact(userID, AccountType.Daltalor);
			if (contact == null)
				contact = new Contact(userID, AccountType.Daltalor, "daltalor");
			innerContacts.Add(contact);
			// The list shows the bare user id, which RemoveConferenceUser relies on to remove the
			// entry.
			lstParticipants.Items.Add(userID);
		}

		public void RemoveConferenceUser(string userID)
		{
			// Removes every participant with this id.
			innerContacts.RemoveAll(delegate(Contact c) { return c.MessengerID == userID; });
			lstParticipants.Items.Remove(userID);
		}

		#endregion

		#region files

		public void SendFile()
		{
			if (innerContact == null)
				return;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				int id = Communication.Messenger.XmppSendFile(innerContact.MessengerID, dlg.FileName);
				string name = Path.GetFileName(dlg.FileName);
				// A returned id of 0 is taken as failure.
				if (id == 0)
				{
					DisplaySystemMessage(L("_FileNotSent", "The file could not be sent:") + " " + name);
					return;
				}
				transfers[id] = name;
				DisplaySystemMessage(L("_SendingFile", "Sending file") + " " + name + "...");
				// until it ends, the offer can be taken back
				lblFile.Text = L("_SendingFile", "Sending file") + " " + name;
				btnFileAccept.Visible = false;
				btnFileReject.Visible = pnlFile.Visible = true;
				btnFileReject.Text = L("_Cancel", "Cancel");
				// Tag holds the outgoing transfer id; with no incoming offer, AnswerFile uses it
				// to cancel.
				btnFileReject.Tag = id;
			}
		}

		static string FileName(string path)
		{
			path = path ?? "";
			// Keeps what follows the last slash or backslash, so "C:\a\b.txt" gives "b.txt"; with
			// no separator the index is -1 and the whole string stays, and null gives "".
			return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
		}

		/// <summary>
		/// A new incoming transfer asks the user to accept; later calls for a known transfer show
		/// its progress.
		/// </summary>
		public void FileRequest(int id, string partner)
		{
			MessagesManager m = Communication.Messenger;
			string name = FileName(m.XmppGetTransferFile(id));
			// A known or outbound transfer only shows "progress / size"; the Reject button stays
			// visible only for the outgoing transfer held in Tag.
			if (transfers.ContainsKey(id) || !m.XmppIsInbound(id))
			{
				// Keeps an existing entry, which may already be a save path.
				transfers[id] = transfers.ContainsKey(id) ? transfers[id] : name;
				lblFile.Text = name + ": " + m.XmppGetTransferProgress(id) + " / " + m.XmppGetTransferSize(id);
				btnFileAccept.Visible = false;
				btnFileReject.Visible = id.Equals(btnFileReject.Tag);
				pnlFile.Visible = true;
				return;
			}
			// A new inbound offer: its id is remembered for AnswerFile, and the button goes back
			// to Reject with Tag cleared so it cannot cancel an outgoing transfer.
			fileId = id;
			transfers[id] = name;
			btnFileReject.Text = L("_Reject", "Reject");
			btnFileReject.Tag = null;
			lblFile.Text = partner + " " + L("_WantsToSendYou", "wants to send you") + " " + name + " (" + m.XmppGetTransferSize(id) + " bytes)";
			btnFileAccept.Visible = btnFileReject.Visible = true;
			pnlFile.Visible = true;
		}

		void AnswerFile(bool accept)
		{
			if (fileId == -1)
			{
				// With no offer pending, the button acts as Cancel for the outgoing transfer held
				// in Tag.
				if (btnFileReject.Tag is int)
				{
					Communication.Messenger.XmppCancelFileTransfer((int)btnFileReject.Tag);
					FileTransferEnded(new object[] { btnFileReject.Tag, "aborded" }, "");
				}
				return;
			}
			string path = "";
			if (accept)
			{
				// Accepted files go to a folder under the Personal folder, created if missing; the
				// entry then holds the full path.
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Daltalor Received Files");
				Directory.CreateDirectory(folder);
				path = Path.Combine(folder, transfers[fileId]);
				transfers[fileId] = path;
			}
			else
			{
				// A rejected offer is forgotten and the bar hidden; after accepting, the bar stays
				// for progress.
				transfers.Remove(fileId);
				pnlFile.Visible = false;
			}
			Communication.Messenger.XmppAcceptFileTransfer(fileId, path, accept);
			btnFileAccept.Visible = btnFileReject.Visible = false;
			// The offer is answered, so the next FileRequest may open a new one.
			fileId = -1;
		}

		public void FileTransferEnded(object[] data, string partner)
		{
			// data[0] is the transfer id; data[1], if present, is the status text shown.
			int id = (int)data[0];
			string name;
			// Without an entry, the name comes from the engine's file path.
			if (!transfers.TryGetValue(id, out name))
				name = FileName(Communication.Messenger.XmppGetTransferFile(id));
			transfers.Remove(id);
			if (id == fileId)
				fileId = -1;
			if (id.Equals(btnFileReject.Tag))
				btnFileReject.Tag = null;
			// The bar stays only while an incoming offer still awaits an answer.
			pnlFile.Visible = fileId != -1;
			DisplaySystemMessage(name + ": " + (data.Length > 1 ? data[1] : ""));
		}

		#endregion

		#region calls (IOnCallUI)

		void SetCallState(bool active, bool incoming, string status)
		{
			pnlStartCall.Visible = incoming;
			btnHangUp.Visible = active;
			callActive = active || incoming;
			// Sliders follow inCall, which callers set or clear before calling here, so that order
			// matters.
			trkSpeaker.Visible = trkMike.Visible = inCall;
			lblCallStatus.Text = status;
			lblIncoming.Text = status;
			UpdateContactButtons();
		}

		public void LoadVolumeValues()
		{
			// Clamped to the slider range, e.g. 130 gives 100 and -5 gives 0, since a TrackBar
			// throws on an out-of-range Value.
			trkSpeaker.Value = Math.Max(0, Math.Min(100, Communication.CallHelper.SpeakerVolume));
			trkMike.Value = Math.Max(0, Math.Min(100, Communication.CallHelper.MikeVolume));
		}

		public void OnMakeCallUI()
		{
			SetCallState(true, false, L("_Calling", "Calling..."));
		}

		public void OnCallRequestUI()
		{
			SetCallState(false, true, title + " " + L("_IsCallingYou", "is calling you"));
		}

		public void OnTryingUI()
		{
			SetCallState(true, false, L("_Calling", "Calling..."));
		}

		public void OnRingingUI()
		{
			SetCallState(true, false, L("_Ringing", "Ringing..."));
		}

		public void OnCallInitiatedUI()
		{
			inCall = true;
			SetCallState(true, false, L("_InCall", "In call"));
			LoadVolumeValues();
			// Also the callee's window: RunningCalls.AcceptCall sets Info.isVideo when he accepts with video.
			if (Info.isVideo)
				Messenger.Instance.ShowWebcamWindow(innerContact, Info.line);
		}

		public void OnCallEndedUI()
		{
			bool wasInCall = inCall;
			// Only a call that was established reports "Call ended"; unanswered or rejected calls
			// end silently.
			inCall = false;
			SetCallState(false, false, "");
			// Closes the webcam window when the call was a video call.
			if (Info.isVideo)
				Messenger.Instance.CloseWebcamWindow(innerContact);
			if (wasInCall)
				DisplaySystemMessage(L("_CallEnded", "Call ended"));
		}

		public void OnCallErrorUI(string msg)
		{
			DisplaySystemMessage(msg);
		}

		public void OnConferenceUpdate()
		{
			// Shows the participant count reported by CallHelper.
			lblCallStatus.Text = L("_Conference", "Conference") + ": " + Communication.CallHelper.ConferenceUserCount();
		}

		#endregion
	}
}
