/*
 * Drives the chat side of the main messenger window: it opens chat controls for contacts, routes
 * incoming chat packets and contact updates to them, and decides when to raise, focus or blink
 * windows. Each chat control lives either in a tab page of tabContacts or in a DetachedForm, and
 * the detach and attach handlers move it between the two. Incoming messages pass through filters
 * for invites, offline messages, ignored senders and internal messages before OpenChatWindow finds
 * or creates the chat and DisplayMessage shows the text. Status changes are turned into grey
 * notice lines, popups and sounds, except near login time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Daltalor;
using Daltalor.Client.Controls;
using Daltalor.Chat;
using Daltalor.NewCall;
using Convertor;

namespace Daltalor.Client
{
	public partial class Messenger: BaseForm
	{
		private void Messenger_Load(object sender, System.EventArgs e)
		{
			// Returning early in the designer keeps the settings, sounds and avatar code from
			// running without a live session.
			if (this.DesignMode) return;

			Init();

			//set topmost (always on top) setting
			TopMost = Daltalor.BO.Communication.Settings.KeepOnTop;

			InitSounds();

			picAvatar.Image = Utils.ResizeBitmap((Bitmap)AvatarManager.Instance.MyAvatar, 72, 72);
			picCloseTab.Visible = false;
			picCloseTab.BringToFront();

			// The loaded flag is set before UpdateContactsMenuAndButtons is called, so that call
			// already sees the form as loaded.
			loaded = true;

			UpdateContactsMenuAndButtons(null);

			lblMenuSep.BringToFront();

			pnlLayout.Width = ClientRectangle.Width;
			// The tab item height is the panel height plus the control's stripe height, so the tab
			// headers line up with the top panel; the item width is fixed at 50.
			int desiredStripeHeight = panel1.Height + tabMessenger.StripeHeight;
			tabMessenger.ItemSize = new System.Drawing.Size(50, desiredStripeHeight);

			lblNumber.Font = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			lblCreditValue.Font = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			PhoneControl.SetControlsFont();
			SmsTrimite.SetControlsFont();
		}
		#region chat controls event handlers
		private void OnChatControlDetached(object sender, System.EventArgs e)
		{
			// Moves a chat from its tab into a new DetachedForm: the tab page is dropped, the last
			// remaining tab is selected and the control is handed to the form.
			_ctrChatControl chatControl = (_ctrChatControl)sender;
			chatControl.IsAttached = false;
			tabContacts.TabPages.Remove(chatControl.ParentTabPage);
			tabContacts.SelectedIndex = tabContacts.TabPages.Count - 1;

			// create message box
			DetachedForm form = new DetachedForm();
			form.InnerChatControl = chatControl;
			form.Show();
			form.InnerChatControl.FocusTextBox();
		}
		private void OnChatControlAttached(object sender, System.EventArgs e)
		{
			_ctrChatControl chatControl = (_ctrChatControl)sender;
			if (chatControl != null)
				chatControl.UseTimestamp = viewToolStripMenuItem.Checked;
			// Rebuilds a tab page for a chat coming back from a detached window and then closes
			// that window.
			chatControl.IsAttached = true;
			System.Windows.Forms.Form form = chatControl.ParentMessagesWindow;
			TabPage tabPage = null;
			// A chat with no contact that is a conference gets the localized conference title; any
			// other chat uses the contact title.
			if (chatControl.InnerContact == null && chatControl.IsConference)
			{
				tabPage = new TabPage(Language.GetString("_Conference"));
			}
			else
			{
				tabPage = new TabPage(chatControl.InnerContact.Title);
			}
			tabPage.BackColor = System.Drawing.Color.White;
			if (chatControl.InnerContact != null)
			{
				bool online = !chatControl.InnerContact.IsInvisible;
				int onlineImgIndex = ZenvaBex.ContactsControl.GetImageIndexByEntity(chatControl.InnerContact);
				// The image list holds an online icon followed by its offline variant, so an
				// invisible contact gets the next index.
				tabPage.ImageIndex = online ? onlineImgIndex : (onlineImgIndex + 1);
				tabPage.Tag = chatControl.InnerContact.ID;
			}
			else
				tabPage.ImageIndex = 25;
			tabPage.Controls.Add(chatControl);
			tabContacts.TabPages.Add(tabPage);
			tabContacts.SelectedTab = tabPage;
			// Calling the selection handler directly runs the same updates a user tab click would
			// run.
			tabContact_SelectedIndexChanged(null, null);
			// The control box is hidden before Close, and the form is closed only after the chat
			// control has been added to its new tab page.
			form.ControlBox = false;
			form.Close();
			chatControl.FocusTextBox();
		}
		#endregion
		public void TreeContactDoubleClicked(ZenvaBex.Contact contact)
		{
			if (contact == null)
				return;

			// A hidden or minimized main window is restored first, so the phone or chat page
			// chosen below can be seen.
			bool minimized = WindowState == FormWindowState.Minimized;
			if (InSystray || minimized)
				ShowAndFocusWindow(Instance, FormWindowState.Normal);

			UpdateContactsMenuAndButtons(contact);

			UpdateForbiddenBoxes();

			// Landline contacts open the phone page instead of a chat; PhoneNumber is preferred
			// over MobileNumber, and with neither set the phone control keeps its current number.
			if (contact.Type == ZenvaBex.AccountType.Landline)
			{
				// it is a land line so display the phone stuff
				if (!string.IsNullOrEmpty(contact.PhoneNumber))
				{
					Messenger.Instance.PhoneControl.PhoneNumber = contact.PhoneNumber;
				}
				else if (!string.IsNullOrEmpty(contact.MobileNumber))
				{
					Messenger.Instance.PhoneControl.PhoneNumber = contact.MobileNumber;
				}
				Instance.tabMessenger.SelectedTab = Instance.tabPagePhone;
			}
			else
			{
				_ctrChatControl chat = OpenChatWindow(contact);
				FocusOnChat(chat);
			}
		}
		public void FocusOnChat(_ctrChatControl chat)
		{
			// A detached chat is brought up in its own window and an attached one by selecting its
			// tab; in both cases the main window switches to the messenger page and the text box
			// gets focus.
			if (chat.IsDetached)
			{
				chat.ParentMessagesWindow.BringToFront();
				chat.ParentMessagesWindow.Focus();
			}
			else
			{
				tabContacts.SelectedTab = chat.ParentTabPage;
			}			
			tabMessenger.SelectedTab = tabPageMessenger;
			chat.FocusTextBox();
		}
		public _ctrChatControl GetChatControl(string contactID)
		{
			// Matches the contact ID case-insensitively against each open chat and returns the
			// first hit; a null or empty ID returns null without searching.
			if (string.IsNullOrEmpty(contactID))
				return null;
			foreach (_ctrChatControl chatControl in ChatControlsList)
				if (chatControl.InnerContact != null && chatControl.InnerContact.ID.Equals(contactID, StringComparison.OrdinalIgnoreCase))
					return chatControl;
			return null;
		}
		private bool ChatExists(string contactID)
		{
			// Performs the same case-insensitive search as GetChatControl but only reports whether
			// a match exists.
			foreach (_ctrChatControl chatControl in ChatControlsList)
				if (chatControl.InnerContact != null && chatControl.InnerContact.ID.Equals(contactID, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}
		public _ctrChatControl OpenChatWindow(ZenvaBex.Contact contact)
		{
			// An existing chat is reused and only its timestamp option is refreshed from the View
			// menu, so each contact has at most one chat opened through this method.
			_ctrChatControl chatControl = GetChatControl(contact.ID);
			if (chatControl != null)
			{
				chatControl.UseTimestamp = viewToolStripMenuItem.Checked;
				return chatControl;
			}
			// A new chat gets the custom emoticons, the detach and attach handlers, a fresh chat
			// session ID and a place in ChatControlsList before its tab is built.
			chatControl = new _ctrChatControl(CustomEmoticonsList);
			chatControl.UpdateContactDetails(contact);
			chatControl.DetachWindow += new EventHandler(OnChatControlDetached);
			chatControl.AttachWindow += new EventHandler(OnChatControlAttached);
			chatControl.InnerContact = contact;
			chatControl.IsBroadcast = false;
			chatControl.SessionID = Daltalor.BO.Communication.Messenger.XmppCreateChatSession();
			chatControl.Dock = DockStyle.Fill;
			chatControl.UpdateContactButtons();
			ChatControlsList.Add(chatControl);

			TabPage tabPage = new TabPage(contact.Title);
			chatControl.Title = tabPage.Text;
			tabPage.BackColor = System.Drawing.Color.White;
			bool online = !contact.IsInvisible;
			int onlineImgIndex = ZenvaBex.ContactsControl.GetImageIndexByEntity(contact);
			tabPage.ImageIndex = online ? onlineImgIndex : (onlineImgIndex + 1);
			tabPage.Controls.Add(chatControl);
			// The contact ID is stored as both the tab Tag and Name, so the tab can be found again
			// from the ID.
			tabPage.Tag = contact.ID;
			tabPage.Name = contact.ID;
			tabContacts.TabPages.Add(tabPage);
			contactsControl.SelectNodeByContact(contact);
			// The contact's avatar in the tree is refreshed only while NetworkManager.HasFinish is
			// false.
			if (!ZenvaBex.NetworkManager.HasFinish)
			{
				contactsControl.UpdateAvatarTree(contact); 
			}
			// With the DetachedNewMessage setting on, every newly created chat is moved straight
			// into its own window.
			if (Daltalor.BO.Communication.Settings.DetachedNewMessage)
				OnChatControlDetached(chatControl, null);

			picCloseTab.Visible = true;
			picCloseTab.BringToFront();
			return chatControl;
		}
		private void ProcessReceivedEmoticon(ZenvaBex.Contact contact, string[] args)
		{
			// Reads an emoticon transfer of exactly six space-separated fields: field 2 is the
			// name, whose first two characters are dropped, field 3 the extension, field 4 a
			// length and field 5 the hex data.
			if (args.Length != 6)
				return;

			string extension = args[3];
			if (extension == "gif" || extension == "jpg")
			{
				string emoticonName = args[2].Substring(2);
				// Only the first N hex characters are kept, N being field 4; for example, a length
				// of 6 and data A1B2C3D4 give A1B2C3, which becomes three bytes.
				string hex = args[5].Substring(0, int.Parse(args[4]));

				string newFileName = "custom_emoticon-" + contact.MessengerID + "-" + emoticonName;
				// A name holding any character not allowed in file names is rejected before files
				// are deleted or written.
				if (newFileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
					return;
				// Older files for the same sender and emoticon name are deleted whatever their
				// extension, so only the latest image remains.
				foreach (string currentFileName in Directory.GetFiles(Paths.PathCustomEmoticons, newFileName + ".*"))
						File.Delete(currentFileName);

				string fullFileName = Paths.PathCustomEmoticons + newFileName + "." + extension;
				byte[] buffer = Utils.HexStringToByteArray(hex);
				FileStream fileStream = null;
				// Any write error is swallowed; the finally block closes the stream when it was
				// opened.
				try
				{
					fileStream = File.Create(fullFileName);
					fileStream.Write(buffer, 0, buffer.Length);
				}
				catch
				{ }
				finally
				{
					if (fileStream != null)
						fileStream.Close();
				}
			}
		}
		private bool ProcessInternalMessage(ZenvaBex.Contact contact, string msg)
		{
			// Only WebPAL messages that start with the 11-character prefix "[internal] " and have
			// more text after it count as internal; the prefix is matched exactly and is
			// case-sensitive.
			if (msg.Length > 11 && msg.Substring(0, 11) == "[internal] " && contact.Type == ZenvaBex.AccountType.WebPAL)
			{
				string[] args = msg.Split(' ');
				if (args.Length < 2)
					return true;
				try
				{					
					if (args[1] == "emoticon")
						ProcessReceivedEmoticon(contact, args);
				}
				catch
				{ }
				
				// Every internal message reports true, so it is consumed even when it is not an
				// emoticon or fails to parse, and it never reaches the chat display.
				return true;
			}
			return false;
		}
		private void FocusChatWindow(ZenvaBex.Contact contact)
		{
			_ctrChatControl chatControl = GetChatControl(contact.ID);
			if (chatControl != null)
			{
				ZenvaBex.Contact contactBook = ZenvaBex.ContactsManager.GetContact(contact.ID);
				// When the contact is not found by ID but ContactsManager.Contains reports it, the
				// chat hides its ignore option and shows its not-in-list state before being
				// focused.
				if (contactBook == null && ZenvaBex.ContactsManager.Contains(contact))
				{
					chatControl.ShowIgnore = false;
					chatControl.ShowNotInList(true);
				}
				FocusOnChat(chatControl);
			}
		}
		private void OnChatMessageReceived(object sender, System.EventArgs e)
		{
			// The packet carries the account type, the sender ID, a value that is not read here
			// and the message text, plus a WebPAL session ID at index 4 when the packet has six
			// entries.
			object[] packet = (object[])sender;
			if (packet.Length < 2)
				return;
			ZenvaBex.AccountType type = (ZenvaBex.AccountType)int.Parse(packet[0].ToString());
			string messengerID = ZenvaBex.Contact.TrimMessengerId(packet[1].ToString(), type);
			// Disable messages from Yahoo Admin
			if (messengerID.ToLower().Equals("yahoo! admin") &&
				type.Equals(ZenvaBex.AccountType.Yahoo))
			{
				return;
			}

			// A session ID of -1 means none was sent; later, only values other than -1 are written
			// to the chat.
			int sessionId = -1;
			if (type == ZenvaBex.AccountType.WebPAL && packet.Length == 6)
			{
				sessionId = int.Parse(packet[4].ToString());
			}

			bool	verySpecial = false;
			string message = packet[3].ToString();
			// An invite text is stored for the sender instead of being shown; if the stored
			// details already carry a sender ID, the add-contact request runs and the entry is
			// removed, otherwise the text waits for those details.
			if (message.IndexOf(daltalorInvitePrefix) == 0)
			{
				if (!inviteMessages.ContainsKey(messengerID))
					inviteMessages[messengerID] = new InviteDetails();
				inviteMessages[messengerID].inviteText = message.Substring(daltalorInvitePrefix.Length);
				verySpecial = (inviteMessages[messengerID].messengerID != "");
				if (verySpecial)
				{
					ProcessAddContactRequest(inviteMessages[messengerID].type, inviteMessages[messengerID].messengerID,
						inviteMessages[messengerID].displayName, inviteMessages[messengerID].inviteText);
					inviteMessages.Remove(messengerID);
				}
				return;
			}
			ZenvaBex.Contact	contact = ZenvaBex.ContactsManager.GetContact(messengerID, type);
			// A sender found neither in the contact book nor among incoming contacts is dropped
			// when IgnoreAllNotInList is on; otherwise it is added as a new incoming contact in
			// the daltalor group.
			if (contact == null)
				contact = ZenvaBex.ContactsManager.GetIncomingContact(messengerID, type);

			if (contact == null)
			{
				if (Daltalor.BO.Communication.Settings.IgnoreAllNotInList)
					return;
				contact = new ZenvaBex.Contact(messengerID, type, "daltalor");
				ZenvaBex.ContactsManager.IncomingContacts.Add(contact);
			}

			// Federated offline messages for non-WebPAL accounts go to the offline message store
			// and no chat is opened.
			if (type != ZenvaBex.AccountType.WebPAL && Daltalor.BO.Communication.Messenger.IsFederatedOfflineMessage(type))
			{
				Daltalor.Chat.OfflineMessages.Instance.AddMessage(message, "", type, messengerID);
				return;
			}
			bool contactWasCreated = false;
			if (contact == null)
			{
				contact = new ZenvaBex.Contact(messengerID, type, "daltalor");
				ZenvaBex.ContactsManager.IncomingContacts.Add(contact);
				contactWasCreated = true;
			}

			// With IgnoreAllNotInList on, senders missing from the contact book are dropped; with
			// it off, only senders on the ignored list are dropped.
			if (contact != null && ((Daltalor.BO.Communication.Settings.IgnoreAllNotInList && ZenvaBex.ContactsManager.GetContact(contact.MessengerID, type) == null) ||
				(!Daltalor.BO.Communication.Settings.IgnoreAllNotInList && ZenvaBex.ContactsManager.IgnoredContacts.Contains(contact.ID))))
					return;

			if (ProcessInternalMessage(contact, message))
				return;

			_ctrChatControl chatControl = null;
			// Whether the chat is new must be checked before OpenChatWindow, since that call
			// creates the chat when it is missing.
			bool chatCreated = !ChatExists(contact.ID);
			chatControl = OpenChatWindow(contact);
			// update session id for Im++ messages
			if (chatCreated || chatControl.SessionID != sessionId)
			{
				if (sessionId != -1)
					chatControl.SessionID = sessionId;
			}

			if (contactWasCreated)
			{
				if (chatCreated)
					FocusOnChat(chatControl);
			}

			if (ZenvaBex.ContactsManager.Contains(contact))
			{
				chatControl.ShowNotInList(true);
			}

			if (chatControl != null)
			{
				// The message is shown as incoming under the chat title, and then the window is
				// raised or blinked as the settings allow.
				chatControl.DisplayMessage(message, contact.MessengerID, true, chatControl.Title, false);
				FlashBumpFocus(chatControl);
			}
		}

		public bool InSystray
		{
			get
			{
				// Being in the tray means minimized and also hidden; a minimized window that is
				// still shown on the taskbar does not count.
				return Instance.WindowState == FormWindowState.Minimized && !Instance.Visible;
			}
		}
		private static void ShowAndFocusWindow(Form frm, FormWindowState state)
		{
			FormWindowState winMode = state;

			// Minimized shows the form on the taskbar without activating it; Normal shows it,
			// restores it from minimized and focuses it; Maximized and other states do nothing.
			switch (winMode)
			{
				case FormWindowState.Minimized:
					frm.WindowState = FormWindowState.Minimized;
					frm.Show();
					break;
				case FormWindowState.Normal:
					frm.Show();
					if (frm.WindowState == FormWindowState.Minimized)
						frm.WindowState = FormWindowState.Normal;
					frm.BringToFront();
					frm.Focus();
					break;
				case FormWindowState.Maximized:
					break;
				default:
					break;
			}
		}

		public void FlashBumpFocus(_ctrChatControl chat)
		{
			Form form = chat.ParentMessagesWindow;
			// For attached chats the main window is handled and the chat tab blinks; for detached
			// ones only the chat's own window is raised, and only on the first message when
			// BringOnTop is set.
			bool forceDetach = chat.IsDetached;
			bool firstMessage = chat.IsFirstMessage;
			bool minimized = WindowState == FormWindowState.Minimized;

			if (!forceDetach)
			{
				if (Daltalor.BO.Communication.Settings.BringOnTop)
				{
					// The first message of a chat restores the main window unless it is in the
					// tray; the tray case is handled below.
					if (firstMessage && !InSystray)
					{
						ShowAndFocusWindow(Instance, FormWindowState.Normal);
					}
					if (InSystray || minimized)
						FocusOnChat(chat);
					
					// From the tray, a first message restores the main window, while later
					// messages only put it back on the taskbar minimized.
					if (InSystray)
					{
						if (firstMessage)
							ShowAndFocusWindow(Instance, FormWindowState.Normal);
						else
							ShowAndFocusWindow(Instance, FormWindowState.Minimized);
					}
					else
					{
						// When at most one chat tab is open, that chat is selected and focused
						// directly.
						bool tabsExist = tabContacts.TabCount > 1;
						if (!tabsExist)
						{
							tabContacts.SelectedTab = chat.ParentTabPage;
							chat.FocusTextBox();
						}
					}
				}
				else if (InSystray)
				{
					ShowAndFocusWindow(Instance, FormWindowState.Minimized);
				}
				StartBlink(chat);
			}
			if (forceDetach && 
				Daltalor.BO.Communication.Settings.BringOnTop && 
				form != null)
			{
				if (firstMessage)
				{
					ShowAndFocusWindow(form, FormWindowState.Normal);
					if (Daltalor.BO.Communication.Settings.DetachedNewMessage)
					{
						// Setting TopMost briefly pushes the detached form above other windows,
						// and clearing it again keeps it from staying pinned on top.
						form.TopMost = true;
						form.WindowState = FormWindowState.Normal;
						form.TopMost = false;
						form.BringToFront();
						form.Focus();
					}
				}
			}
			// Whenever the main window was hidden or minimized, the messenger page and this chat's
			// tab are selected so the chat is in view once the window is restored.
			if (!forceDetach)
			{
				if (InSystray || minimized)
				{
					this.tabMessenger.SelectedTab = tabPageMessenger;
					tabContacts.SelectedTab = chat.ParentTabPage;
					chat.FocusTextBox();
				}
			}
		}

		public void FlashBumpFocusOnCall(_ctrChatControl chat)
		{
			Form form = chat.ParentMessagesWindow;
			bool forceDetach = chat.IsDetached;
			bool minimized = WindowState == FormWindowState.Minimized;
			// More than one open chat tab means another conversation may be in use, so the
			// incoming call only blinks instead of taking focus.
			bool tabsExist = tabContacts.TabCount > 1;
			bool msgPageSelected = tabMessenger.SelectedTab == tabPageMessenger;

			if (!forceDetach)
			{
				if (minimized || InSystray) // if minimized or hidden then bring on window
				{
					ShowAndFocusWindow(this, FormWindowState.Minimized); // bring it to front in the taskbar
					FocusOnChat(chat);
					// The taskbar button flashes because the window is only shown minimized, not
					// restored.
					Utils.FlashWindowEx(this);
				}
				else if (msgPageSelected) // if not minimized and messages tab is selected
				{
					if (tabsExist) // if chat of another contact is opened then blink only
					{
						StartBlink(chat);
					}
					else // only chat of this user is opened then focus on chat
					{
						FocusOnChat(chat);
					}
				}
				else // this chat was opened in a tab in the messages tab which is not current tab
				{
					tabContacts.SelectedTab = chat.ParentTabPage;
					chat.FocusTextBox();
					StartBlink(chat);
				}
			}
			// For calls, a detached chat window is always restored and focused, unlike a plain
			// message, which needs BringOnTop and a first message.
			if (forceDetach && form != null)
			{
				ShowAndFocusWindow(form, FormWindowState.Normal);
				if (Daltalor.BO.Communication.Settings.DetachedNewMessage)
				{
					form.TopMost = true;
					form.WindowState = FormWindowState.Normal;
					form.TopMost = false;
					form.BringToFront();
					form.Focus();
				}
			}
		}

		public void FlashBumpFocusOnCallRequest(_ctrChatControl chat, Daltalor.NewCall.History.CallType callType)
		{
			//If not detached, focus the call window.
			if (!chat.IsDetached)
			{
				// Only attached chats are brought forward: the messenger page is selected if
				// needed, then the chat's tab.
				if (tabMessenger.SelectedTab != tabPageMessenger)
				{
					tabMessenger.SelectedTab = tabPageMessenger;
				}
				tabContacts.SelectedTab = chat.ParentTabPage;
			}							   
		}


		private void StartBlink(_ctrChatControl chat)
		{
			chat.EnableBlink();
			// The tab blink timer runs only when another page of the main tab control is showing,
			// so the messenger tab header can signal the new message.
			if (tabMessenger.SelectedTab != tabPageMessenger)
				timerBlinkTab.Enabled = true;
		}

		#region daltalor messaging
		private void OnMessengerListReceived(object sender, System.EventArgs e)
		{
			// The sender holds the account type as a number in text form.
			ZenvaBex.AccountType type = (ZenvaBex.AccountType)int.Parse(sender.ToString());
			LoginProcess.OnFederatedBuddylistReceived(type);
		}
		private void OnAllContactsUpdated(object sender, System.EventArgs e)
		{
			RefreshContactsTree();
		}
		private void OnContactAcceptedInvitation(object sender, System.EventArgs e)
		{
			RefreshContactsTree();
		}
		public void RefreshContactsTree()
		{
			contactsControl.RefreshTree();
		}
		private void OnCommunicationError(string message)
		{
			// The message text is not used; any communication error resets the web service
			// connection and is treated as a lost WebPAL connection.
			ZenvaBex.NetworkManager.ResetWS();
			LoginProcess.OnConnectionLost(ZenvaBex.AccountType.WebPAL);
		}
		private void OnContactUpdated(object sender, System.EventArgs e)
		{
			// The arguments are the account type, the sender ID, extra information and the new
			// status, in that order.
			string[] args = (string[])sender;
			ZenvaBex.AccountType type = (ZenvaBex.AccountType)int.Parse(args[0]);
			string messengerID = ZenvaBex.Contact.TrimMessengerId(args[1], type);
			string status = args[3];
			string extraInfo = args[2];

			// A deletion notice carries the contact name after "@@@"; the chat keyed by the ID
			// plus "@@@daltalor" is closed, the tree and SMS list are refreshed and the user is
			// told.
			if (extraInfo.Contains("DeleteDaltalorContact"))
			{
				string[] arg = extraInfo.Split(new string[] { "@@@" }, StringSplitOptions.None);
				string contactName = string.Empty;
				if (arg.Length == 2)
					contactName = arg[1];

				Instance.CloseChat(messengerID + "@@@daltalor");
				// DoEvents lets pending window messages from closing the chat be handled before
				// the tree is rebuilt.
				System.Windows.Forms.Application.DoEvents();
				contactsControl.RefreshTree();
				SmsTrimite.RemoveContactFromList(messengerID);
				if (args[3] != null)
				{
					// The status field is used here as a landline number; a matching landline
					// contact is added back or updated in the SMS receivers list.
					ZenvaBex.Contact contactSms = ZenvaBex.ContactsManager.GetContact(args[3].ToString(), ZenvaBex.AccountType.Landline);
					if (contactSms != null)
					{
						SmsTrimite.AddUpdateContactFromList(contactSms);
					}
				}
				new MessageDetails(MessageType.Information, Instance.Language.GetString("_User1") + " " + contactName + "(" + messengerID + ") " + Instance.Language.GetString("_has deleted from his contact list"), "");
				return;
			}

			// Updates without a status, or for contacts not in the contact book, change nothing
			// further.
			if (string.IsNullOrEmpty(status))
				return;

			ZenvaBex.Contact contact = ZenvaBex.ContactsManager.GetContact(messengerID, type);
			if (contact == null)
				return;

			// Visibility is read before the new status is stored, so the two values can be
			// compared below to detect sign-in and sign-out.
			bool signedIn = !contact.IsInvisible;

			// update contacts
			contact.Status = status;
			contactsControl.RefreshContact(contact);

			// update avatar
            if (contact.Type == ZenvaBex.AccountType.WebPAL)
                UpdateContactAvatar(contact.ID);

			_ctrChatControl chatControl2 = GetChatControl(contact.ID);
			if (chatControl2 != null)
			{
				// this also updates the chatControl's inner contact
				chatControl2.UpdateContactDetails(contact);
			}

			if (contact.HasCamera == true)
				pctWebCam.Visible = true;
			else
				pctWebCam.Visible = false;

			// update the sms receivers list
			SmsTrimite.UpdateContactState(contact);

			//Hangup any current calls with the offline contact
			if (contact.IsOffline && contact.Type == ZenvaBex.AccountType.WebPAL)
			{
				// When a WebPAL contact goes offline, running calls with them are ended.
				RunningCalls.EndCallsWithUser(contact.MessengerID);
			}
            
		    // Invisible then visible gives a sign-in notice, visible then invisible a sign-out
		    // notice, and a contact that stays visible gets a status line in an open chat.
		    if (!signedIn && !contact.IsInvisible)
			    SetSignInMessage(contact);
		    else if (signedIn && contact.IsInvisible)
			    SetSignOutMessage(contact);
		    else if (!contact.IsInvisible)
			    SetContactStatus(contact);
		}
		private void SetContactStatus(ZenvaBex.Contact contact)
		{
			if (contact == null)
				return;

			// Status lines appear only in chats that are already open; no chat is created for
			// them.
			if (!ChatExists(contact.ID))
				return;

			string state = string.Empty;
			string extraInfo = string.Empty;
			string customStatus = string.Empty;
			bool busy = false;
			bool invisible = contact.IsInvisible;
			bool customStatusFound = false;

			ZenvaBex.ContactsControl.ParseStatus(contact, out state, out extraInfo, out customStatusFound, out busy, out customStatus);
			// Busy or invisible contacts show no state or extra text, so only the default
			// available wording can still apply.
			if (busy || invisible)
			{
				state = string.Empty;
				extraInfo = string.Empty;
			}
			if (!string.IsNullOrEmpty(state))
			{
				if (state == "busy")
					state = Instance.Language.GetString("_BusyStatus");
				if (state == "idle")
					state = Instance.Language.GetString("_IdleStatus");
			}
			// A status of online, available, disponibil or chat, compared lowercase and trimmed,
			// is shown as the localized "Available"; for example " Online " matches.
			List<string> defaultStatus = new List<string> ( new string[] { "online", "available", "disponibil", "chat" });
			if (state == string.Empty && defaultStatus.Contains(contact.Status.ToLower().Trim()))
				state = Instance.Language.GetString("Available");
			if (state == string.Empty && extraInfo == string.Empty)
				return;
			// update status based on account
			_ctrChatControl chatControl = OpenChatWindow(contact);
			// Name and status are escaped with SecurityElement.Escape because the result is placed
			// in HTML markup and shown as a grey notice bar.
			string s = System.Security.SecurityElement.Escape(contact.Name);
			s += Instance.Language.GetString("_UserChangedStatus") + "\"" + System.Security.SecurityElement.Escape(state + " " + extraInfo) + "\"";
			s = "<div style='width:100%;background-color:rgb(230, 230, 231);'><span style='color:rgb(150,150,150);font-family:Arial;'>" + s + "</span></div>";
			chatControl.DisplayMessage(s, contact.MessengerID, true, contact.Name, true);
		}
		private void SetSignInOrOutMessage(ZenvaBex.Contact contact, NotificationWindow.NotificationType signType)
		{
			if (contact == null)
				return;

			// Popups and sounds are skipped for an account shortly after its login, while the
			// initial wave of status changes arrives.
			if (!Daltalor.BO.Communication.Messenger.IsCloseToLoginTime(contact.Type))
			{
				if (Daltalor.BO.Communication.Settings.ShowPopups)
					new NotificationWindow((int)contact.Type, signType, contact.Title).Hide();
				// play alert
				string soundIDKey = "";
				// The sound key comes from the settings chosen for sign-in or sign-out and is
				// looked up in the loaded sounds.
				if (signType == NotificationWindow.NotificationType.SignIn)
					soundIDKey = Daltalor.BO.Communication.Settings.UserComesOnline;
				else if (signType == NotificationWindow.NotificationType.SignOut)
					soundIDKey = Daltalor.BO.Communication.Settings.UserGoesOffline;
				Utils.PlaySound(Instance.sounds[soundIDKey] as Stream);
			}

			// The notice line and tab icon are updated only for contacts that already have an open
			// chat.
			if (!ChatExists(contact.ID))
				return;
			_ctrChatControl chatControl = OpenChatWindow(contact);
			string s = System.Security.SecurityElement.Escape(contact.Title);
			if (signType == NotificationWindow.NotificationType.SignIn)
			{
				s += Instance.Language.GetString("_UserSignedIn");
				// Signed-in contacts get the base icon index and signed-out contacts the next
				// index, matching the offline variant used for new tabs.
				if (chatControl.ParentTabPage != null)
					chatControl.ParentTabPage.ImageIndex = ZenvaBex.ContactsControl.GetImageIndexByEntity(contact);
			}
			else
			{
				s += Instance.Language.GetString("_UserHasSignOut");
				if (chatControl.ParentTabPage != null)
					chatControl.ParentTabPage.ImageIndex = ZenvaBex.ContactsControl.GetImageIndexByEntity(contact) + 1;
			}
			s = "<div style='width:100%;background-color:rgb(230, 230, 231);'><span style='color:rgb(150,150,150);font-family:Arial;'>" + s + "</span></div>";
			// The notice is written to the chat only when not close to login time.
			if (!Daltalor.BO.Communication.Messenger.IsCloseToLoginTime(contact.Type))
				chatControl.DisplayMessage(s, contact.MessengerID, true, contact.Name, true);
		}

		public void UpdateContactStatusImages()
		{
			int offset;
			foreach (_ctrChatControl chatControl in ChatControlsList)
			{
				if (chatControl.ParentTabPage != null)
				{
					offset = 0;
					if (chatControl.InnerContact != null)
					{
						// A contact whose account is not signed in is also shown with the offline
						// icon, just like an invisible contact.
						if (chatControl.InnerContact.IsInvisible)
							offset = 1;
						if (!Daltalor.BO.Communication.Settings.Credentials[(int)chatControl.InnerContact.Type].SignIn)
							offset = 1;
					}
					chatControl.ParentTabPage.ImageIndex = ZenvaBex.ContactsControl.GetImageIndexByEntity(chatControl.InnerContact) + offset;
				}
			}
		}
		private void SetSignInMessage(ZenvaBex.Contact contact)
		{
			if (contact == null)
				return;

			// Near login time nothing happens, neither the notice nor the window flash.
			if (Daltalor.BO.Communication.Messenger.IsCloseToLoginTime(contact.Type))
				return;

			SetSignInOrOutMessage(contact, NotificationWindow.NotificationType.SignIn);
			_ctrChatControl chatControl = GetChatControl(contact.ID);
			if (chatControl != null)
			{
				FlashBumpFocus(chatControl);
				Form form;
				if (!chatControl.IsDetached)
					form = this;
				else
					form = chatControl.ParentMessagesWindow;
				// The window flashed is the main form for attached chats and the chat's own window
				// for detached ones.
				Utils.FlashWindowEx(form);
			}	
		}
		private void SetSignOutMessage(ZenvaBex.Contact contact)
		{
			if (contact == null)
				return;

			if (Daltalor.BO.Communication.Messenger.IsCloseToLoginTime(contact.Type))
				return;

			SetSignInOrOutMessage(contact, NotificationWindow.NotificationType.SignOut);
		}
		private void ProcessRemainingContactRequests(string messengerID)
		{
			bool	done = true;
			// Handles the stored invite for this sender once; the loop repeats only when an
			// InvalidOperationException is caught, and an empty ID leaves immediately.
			while (done)
			{
				done = false;
				try
				{
					if (string.IsNullOrEmpty(messengerID))
						break;
					InviteDetails id = inviteMessages[messengerID];
					// A sender not yet in the WebPAL contact book goes through the add-contact
					// request; a known one only gets the new-buddy message.
					if (ZenvaBex.ContactsManager.GetContact(id.messengerID, ZenvaBex.AccountType.WebPAL) == null)
						ProcessAddContactRequest(id.type, id.messengerID, id.displayName, id.inviteText);
					else
						MessageAddContactRequest(id.type, id.messengerID, id.displayName, id.inviteText);
				}
				catch (InvalidOperationException)
				{
					done = true;
				}
			}
		}

		private void MessageAddContactRequest(ZenvaBex.AccountType type,  string messengerID, string displayNameText, string inviteText)
		{
			ZenvaBex.Contact originalContact = ZenvaBex.ContactsManager.GetContact(messengerID, type);
			string initialName = string.Empty;
			if (originalContact != null)
				initialName = string.IsNullOrEmpty(originalContact.Name) ? string.Empty : originalContact.Name;

			// The display name is used unless it equals the sender ID and a stored name exists;
			// for example, display name "bob", ID "bob" and stored name "Robert" give "Robert".
			if (displayNameText != messengerID || string.IsNullOrEmpty(initialName.Trim()))
				initialName = displayNameText;

			string message = initialName + " (" + messengerID + ") " +
				Instance.Language.GetString("_AFriendAddedYouOnHisOrHerContactList");
			if (inviteText != "")
				message += ":\r\n" + inviteText;
			// The dialog is modal, so the acceptance below is sent only after the user closes it.
			new CloseMessageBox(message,
				Instance.Language.GetString("_YouHaveANewBuddy")).ShowDialog();

			// Unknown contacts go to the daltalor group; non-WebPAL acceptance is sent only when
			// the group name is not empty.
			string groupName = originalContact != null ? originalContact.GroupName : "daltalor";

			if (type == ZenvaBex.AccountType.WebPAL)
				Daltalor.BO.Communication.Contacts.XmppAddContactResponse(messengerID, true);
			else if (groupName != "")
				Daltalor.BO.Communication.Contacts.IMAcceptNAddBuddy((int)type, messengerID, groupName);

			// For an existing contact, its current resource is requested and its tree entry
			// refreshed.
			if (originalContact != null)
			{
				// get status for new contact
				Daltalor.BO.Communication.Contacts.XmppGetContactResource(messengerID);
				contactsControl.RefreshContact(originalContact);
			}
		}
		#endregion
	}
}
