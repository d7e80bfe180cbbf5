/*
 * This partial Messenger form reacts to contact tree clicks, tab changes, menu commands and
 * file-transfer events, and it keeps window geometry in Settings. A tree selection goes through
 * UpdateContactsMenu and UpdateForbiddenBoxes, which set menu enablement and the
 * selectionIsDaltalor, selectionHasPhone and selectionCanChat flags. The file-transfer handlers
 * map a transfer id to a contact and pass the event to that contact's chat control. The
 * hide-identity and call-forward toggles are saved in the background. _isStopSuccess and
 * CallForward.IsStopSuccess work as busy flags, and timers poll them to know when a save is done.
 * Resize, move and splitter drags write position and size into Settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Daltalor.BO;
using ZenvaBex;
using AccountType = ZenvaBex.AccountType;
using Contact = ZenvaBex.Contact;
using Person = ZenvaBex.Person;

namespace Daltalor.Client {
	#region Messenger

	public partial class Messenger : BaseForm
	{
		#region // Functions exposed to the tree control
		/// <summary>
		/// Refreshes the menu for the person, then updates the phone control's number from the
		/// person's phone contact, preferring the landline over the mobile. For example, a contact
		/// with PhoneNumber empty and MobileNumber set puts the mobile number into the phone
		/// control.
		/// </summary>
		public void TreePersonClicked(Person person)
		{
			UpdateContactsMenu(person);
			// The selection flags are only recomputed while no chat is open on the messenger tab.
			if (!IsAnyOpenChatOnMessenger())
				UpdateForbiddenBoxes();
			if (tabMessenger.SelectedTab == tabPageHistory)
			{
				UpdateHistoryControl();
				// Returning here means the phone number below is not touched while the history tab
				// is shown, so the phone control keeps its previous number.
				return;
			}
			else if (tabMessenger.SelectedTab == tabPageMessenger)
			{
				// Index 0 of tabContacts is the person-details page; any other selected index is a
				// chat tab, which gets the close icon on top.
				if (tabContacts.SelectedIndex == 0)
					UpdatePersonDetails(person);
				else
				{
					picCloseTab.Visible = true;
					picCloseTab.BringToFront();
				}
			}

			// Cleared first so that a person with no phone contact, or with both numbers empty,
			// leaves the phone control blank.
			Instance.PhoneControl.PhoneNumber = string.Empty;
			Contact phoneContact = ContactsManager.GetPhoneContactFromPerson(person);
			if (phoneContact != null)
			{
				if (!string.IsNullOrEmpty(phoneContact.PhoneNumber))
					Instance.PhoneControl.PhoneNumber = phoneContact.PhoneNumber;
				else if (!string.IsNullOrEmpty(phoneContact.MobileNumber))
					Instance.PhoneControl.PhoneNumber = phoneContact.MobileNumber;
			}
		}

		/// <summary>
		/// Opens a chat with one of the person's contacts, picked by network priority. The lookup
		/// table is built from the person's ContactIDs, and ids that no longer resolve to a contact
		/// are skipped.
		/// </summary>
		public void TreePersonDoubleClicked(Person person)
		{
			if (person == null)
				return;

			UpdateForbiddenBoxes();
			Dictionary<AccountType, Contact> contactAccounts = new Dictionary<AccountType, Contact>();
			foreach (string contactId in person.ContactIDs)
			{
				Contact contact = ContactsManager.GetContact(contactId);
				if (contact != null)
				{
					// The dictionary is keyed by account type, so it holds one contact per type; a
					// second contact of the same type makes Add throw ArgumentException.
					contactAccounts.Add(contact.Type, contact);
				}
			}

			// Network priority for opening a chat: Daltalor first, then Yahoo, MSN, Google Talk
			// and AIM. A person with only other contact types opens no chat.
			if (contactAccounts.ContainsKey(AccountType.DaltalorMessenger))
				TreeContactDoubleClicked(contactAccounts[AccountType.DaltalorMessenger]);
			else if (contactAccounts.ContainsKey(AccountType.Yahoo))
				TreeContactDoubleClicked(contactAccounts[AccountType.Yahoo]);
			else if (contactAccounts.ContainsKey(AccountType.MSN))
				TreeContactDoubleClicked(contactAccounts[AccountType.MSN]);
			else if (contactAccounts.ContainsKey(AccountType.GoogleTalk))
				TreeContactDoubleClicked(contactAccounts[AccountType.GoogleTalk]);
			else if (contactAccounts.ContainsKey(AccountType.AIM))
				TreeContactDoubleClicked(contactAccounts[AccountType.AIM]);

			// Runs after the chat is opened so that the menu matches the person's contacts
			// whichever network was chosen.
			UpdateContactsMenu(person);
		}
		#endregion

		#region ============ TABS ============
		/// <summary>
		/// Restores the tab icons, then does per-tab work. The history grid loads lazily, the chat
		/// close icon follows the chat tabs, and the volume values reload for the messenger and
		/// phone tabs.
		/// </summary>
		private void tabMessenger_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectedTabImage();
			// Selecting the tab at index 1 stops a running blink timer and resets tabPageMessenger
			// to black on white.
			if (tabMessenger.SelectedIndex == 1)
			{
				if (timerBlinkTab.Enabled)
				{
					timerBlinkTab.Enabled = false;
					SetTabPageColor(tabPageMessenger, Color.Black, Color.White);
				}
			}

			contactsControl.GetSelectedContact();

			if (tabMessenger.SelectedTab == tabPageHistory)
			{
				// Full history loads only on the first visit, while the grid is still empty; later
				// visits only refresh display names.
				if (historyControl.grid.RowCount == 0 && rdoFullHistory.Checked)
					UpdateHistoryControl();
				historyControl.UpdateDisplayNames();
			}
			else if (tabMessenger.SelectedTab == tabPageMessenger)
			{
				// Without chat tabs there is nothing to close, so the close icon is hidden.
				if (tabContacts.TabPages.Count == 0)
					picCloseTab.Visible = false;
				else
				{
					if (tabContacts.SelectedTab != null)
						picCloseTab.Visible = true;
					picCloseTab.BringToFront();
					UpdateCallVolumeValues();
				}
			}
			if (tabMessenger.SelectedTab == tabPagePhone)
				PhoneControl.LoadVolumeValues();
		}

		/// <summary>
		/// Each tab at position i uses image i, and the selected tab uses image i + 6. With three
		/// tabs and tab 2 selected, the indexes are 0, 1 and 8.
		/// </summary>
		public void SelectedTabImage()
		{
			for (int i = 0; i < tabMessenger.TabCount; ++i)
			{
				if (tabMessenger.TabPages[i] == tabMessenger.SelectedTab)
					tabMessenger.TabPages[i].ImageIndex = i + 6;
				else
					tabMessenger.TabPages[i].ImageIndex = i;
			}
		}

		/// <summary>
		/// Only chats that are in a call reload their volume settings.
		/// </summary>
		private void UpdateCallVolumeValues()
		{
			foreach (_ctrChatControl chat in ChatControlsList)
			{
				if (chat.IsInCall)
					chat.LoadVolumeValues();
			}
		}

		private void hidePhoneIdentityToolStripMenuItem_Click(object sender, EventArgs e)
		{
			HideIdentity(true);
		}

		/// <summary>
		/// _isStopSuccess is true when no save is pending. In that case the new state is recorded
		/// and DoWork is queued. While a save is pending, the menu item, the phone control and the
		/// combo item are all set back to _isCheck, which cancels the user's toggle.
		/// </summary>
		public void HideIdentity(bool fromMenu)
		{
			if (_isStopSuccess)
			{
				// A menu click has already changed the item's Checked state, so only other callers
				// toggle it here.
				if(!fromMenu)
					hidePhoneIdentityToolStripMenuItem.Checked = !hidePhoneIdentityToolStripMenuItem.Checked;
				// Cleared before the work is queued, so a second call during the save takes the
				// else branch; DoWork sets the flag back to true in its finally block.
				_isStopSuccess = false;
				timerHideIdentity.Start();
				ThreadPool.QueueUserWorkItem(DoWork);

				// _isCheck keeps the state being saved, so the else branch can restore it.
				_isCheck = hidePhoneIdentityToolStripMenuItem.Checked;
				((CheckComboBoxItem)cmbNumber.Items[0]).CheckState = PhoneControl.HideIdentityVisibility = _isCheck;
			}
			else
			{
				hidePhoneIdentityToolStripMenuItem.Checked = PhoneControl.HideIdentityVisibility = ((CheckComboBoxItem)cmbNumber.Items[0]).CheckState = _isCheck;
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread and sends the menu item's state as "true" or "false" for
		/// the DaltalorMessenger user id. A non-empty reply counts as success and updates and saves
		/// Settings.HideIdentity. An exception is only traced.
		/// </summary>
		public void DoWork(Object obj)
		{
			try
			{
				string lv_CallHideIdentity = string.Empty;
				if (hidePhoneIdentityToolStripMenuItem.Checked)
					lv_CallHideIdentity = "true";
				else
					lv_CallHideIdentity = "false";

				string returnValue = Utils.SetHideIdentity(Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorMessenger].UserId, lv_CallHideIdentity);
				// A null or empty reply leaves Settings unchanged; timerHideIdentity later reads
				// the server value anyway.
				if (!string.IsNullOrEmpty(returnValue))
				{
					Daltalor.BO.Communication.Settings.HideIdentity = hidePhoneIdentityToolStripMenuItem.Checked;
					SaveSettings();
				}
			}
			catch (Exception exp)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + exp.Message));
			}

			finally
			{
				// In finally so that timerHideIdentity stops polling after a failure too.
				_isStopSuccess = true;
			}
		}
		#endregion

		#region ----------- FILTER -----------------
		/// <summary>
		/// Calls made before the form has loaded are ignored.
		/// </summary>
		public void UpdateFilterComboBox()
		{
			if (!loaded)
				return;
			contactsControl.RefreshFilterComboBox();
		}

		public void UpdateLanguageFilterComboBox()
		{
			contactsControl.UpdateLanguageFilterComboBox();
		}

		#endregion ----------- FILTER -----------------

		/// <summary>
		/// Passes through to the contacts control; the form keeps no state of its own for this.
		/// </summary>
		public bool ControlLoaded
		{
			get
			{
				return contactsControl.ControlLoaded;
			}
			set
			{
				contactsControl.ControlLoaded = value;
			}
		}

		public bool RefreshDisabled
		{
			get
			{
				return contactsControl.RefreshDisabled;
			}
			set
			{
				contactsControl.RefreshDisabled = value;
			}
		}

		/// <summary>
		/// sender carries the transfer id as a boxed Int32. The partner is looked up first in the
		/// contact list, then in the not-in-list contacts, and is added as a new incoming contact
		/// if not found. A chat is then opened or reused and the request is handed to it.
		/// </summary>
		private void OnFileTransferRequest(object sender, EventArgs e)
		{
			Int32 id = (Int32)sender;

			string FilePartner = Daltalor.BO.Communication.Messenger.XmppGetTransferPartner(id);
			// Trimmed so that it matches the ids stored by ContactsManager.
			FilePartner = Contact.TrimMessengerId(FilePartner, AccountType.DaltalorMessenger);

			bool sourceWasNotInList = false;

			// look for it in the main list
			Contact contact = ContactsManager.GetContact(FilePartner, AccountType.DaltalorMessenger);

			// or maybe in the not-in-list contacts
			if (contact == null)
				contact = ContactsManager.GetIncomingContact(FilePartner, AccountType.DaltalorMessenger);

			if (contact == null)
			{
				// With IgnoreAllNotInList set, transfers from unknown senders are dropped without
				// any notice.
				if (Daltalor.BO.Communication.Settings.IgnoreAllNotInList)
					return;
				sourceWasNotInList = true;
				contact = new Contact(FilePartner, AccountType.DaltalorMessenger, "daltalor");
				// Added to IncomingContacts so that later update and end events for this transfer
				// find it through GetIncomingContact instead of creating another one.
				ContactsManager.IncomingContacts.Add(contact);
			}

			// Must be checked before OpenChatWindow, which creates the chat when it is missing.
			bool newChat = !ChatExists(contact.ID);
			_ctrChatControl chatCtrl = OpenChatWindow(contact);

			// Only a chat created by this call gets SessionID 2; an existing chat keeps its value.
			if (newChat)
				chatCtrl.SessionID = 2;

			if (sourceWasNotInList)
			{
				if (newChat)
					FocusOnChat(chatCtrl);
			}
			if (sourceWasNotInList)
				chatCtrl.ShowNotInList(true);

			if (chatCtrl != null)
			{
				chatCtrl.FileRequest(id, FilePartner);
			}
			FlashBumpFocus(chatCtrl);

		}

		/// <summary>
		/// Resolves the partner the same way as a new request, but never opens a window. The update
		/// only reaches a chat that already exists; otherwise it is dropped.
		/// </summary>
		private void OnFileTransferUpdate(object sender, EventArgs e)
		{
			Int32 id = (Int32)sender;

			string FilePartner = Daltalor.BO.Communication.Messenger.XmppGetTransferPartner(id);
			FilePartner = Contact.TrimMessengerId(FilePartner, AccountType.DaltalorMessenger);

			
			// look for it in the main list
			Contact contact = ContactsManager.GetContact(FilePartner, AccountType.DaltalorMessenger);

			// or maybe in the not-in-list contacts
			if (contact == null)
				contact = ContactsManager.GetIncomingContact(FilePartner, AccountType.DaltalorMessenger);

			
			if (contact == null)
			{
				if (Daltalor.BO.Communication.Settings.IgnoreAllNotInList)
					return;
				
				contact = new Contact(FilePartner, AccountType.DaltalorMessenger, "daltalor");
				ContactsManager.IncomingContacts.Add(contact);
			}
			
			if (contact != null)
			{
				_ctrChatControl chatCtrl = GetChatControl(contact.ID);
				if (chatCtrl != null)
				{
					chatCtrl.FileRequest(id, FilePartner);
				}
			}
		}

		/// <summary>
		/// Here sender is an object array whose first element is the transfer id. The whole array
		/// is passed to the chat control.
		/// </summary>
		private void OnFileTransferEnded(object sender, EventArgs e)
		{
			Int32 id = (Int32)(((Object[])sender)[0]);

			string FilePartner = Daltalor.BO.Communication.Messenger.XmppGetTransferPartner(id);
			FilePartner = Contact.TrimMessengerId(FilePartner, AccountType.DaltalorMessenger);

			
			// look for it in the main list
			Contact contact = ContactsManager.GetContact(FilePartner, AccountType.DaltalorMessenger);

			// or maybe in the not-in-list contacts
			if (contact == null)
				contact = ContactsManager.GetIncomingContact(FilePartner, AccountType.DaltalorMessenger);

			
			if (contact == null)
			{
				if (Daltalor.BO.Communication.Settings.IgnoreAllNotInList)
					return;

				contact = new Contact(FilePartner, AccountType.DaltalorMessenger, "daltalor");
				ContactsManager.IncomingContacts.Add(contact);
			}

			if (contact != null)
			{
				_ctrChatControl chatCtrl = GetChatControl(contact.ID);
				if (chatCtrl != null)
				{
					chatCtrl.FileTransferEnded((Object[])sender, FilePartner);
				}
			}

		}

		#region MOUSE DOWN MOVE UP

		/// <summary>
		/// Records the form width, splitter distance and middle-panel bounds at the start of the
		/// drag. Every move event then computes new sizes from these values plus e.X instead of
		/// adding up deltas. Layout stays suspended until MouseUp.
		/// </summary>
		private void panelDrag_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			isDragging = true;
			initialMessengerWidth = Instance.Width;
			initialTreeWidth = pnlLayout.SplitterDistance;
			initialPanelWidth = pnlMiddle.Width;
			initialPanelLocation = pnlMiddle.Location;

			panelDrag.Visible = false;
			this.SuspendLayout();
		}

		private void panelDrag_MouseMove(object sender, MouseEventArgs e)
		{
			if (!isDragging)
				return;

			Daltalor.BO.Communication.Settings.ContactsTreeWidth = pnlLayout.SplitterDistance;

			if (Instance.WindowState == FormWindowState.Minimized)
				return;

			// The tree must keep at least 70 px. Starting at 150, a move with e.X = -90 gives 60
			// and is ignored.
			if (initialTreeWidth + e.X < 70)
				return;

			// When maximized, the tree must stay at least 120 px narrower than the form. At a
			// width of 1000 the tree can reach at most 880.
			if (Instance.WindowState == FormWindowState.Maximized && (initialTreeWidth + e.X > (instance.Width - 120)))
				return;

			contactsControl.Width = initialTreeWidth + e.X;

			// A normal window widens along with the tree; a maximized window keeps its width.
			if (Instance.WindowState != FormWindowState.Maximized)
				Instance.Width = initialMessengerWidth + e.X;

			pnlMiddle.Location = new Point(initialPanelLocation.X + e.X, initialPanelLocation.Y);
		}

		/// <summary>
		/// Undoes the hidden drag panel and the layout suspension from MouseDown.
		/// </summary>
		private void panelDrag_MouseUp(object sender, MouseEventArgs e)
		{
			isDragging = false;
			panelDrag.Visible = true;
			this.ResumeLayout();
		}
		#endregion


		#region View Contacts ID

		/// <summary>
		/// Toggles between showing ids and names. The menu text then names the other mode, which
		/// the next click would switch to. Every view that lists contact names is refreshed.
		/// </summary>
		private void viewContactsIDToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Daltalor.BO.Communication.Settings.ViewContactsID = !Daltalor.BO.Communication.Settings.ViewContactsID;
			SaveSettings();
			if (Daltalor.BO.Communication.Settings.ViewContactsID)
				viewContactsIDToolStripMenuItem.Text = this.Language.GetString("_viewContactsName");
			else
				viewContactsIDToolStripMenuItem.Text = this.Language.GetString("_viewContactsID");

			contactsControl.RefreshTree();
			if (tabMessenger.SelectedTab == tabPageHistory)
				historyControl.UpdateDisplayNames();
			SmsTrimite.RefreshContactList();
			SmsTrimite.RefreshSMSTableDisplayName();
			PhoneControl.RefreshCallTableDisplayName();
		}
		#endregion

		public ImageList AccountTypeImageList
		{
			get
			{
				return contactsControl.imageListTab;
			}
		}

		/// <summary>
		/// The image list holds each enabled image followed by its disabled form, so a type at
		/// index 4 uses image 5 when disabled.
		/// </summary>
		public Image AccountTypeImage(AccountType type, bool enabled)
		{
			int i = ContactsControl.GetImageIndexByAccountType(type);
			if (!enabled)
				++i;
			return AccountTypeImageList.Images[i];
		}

		#region loadAppPosition, resizing, split changes

		/// <summary>
		/// Restores the saved bounds, splitter and maximized state once. It does nothing when there
		/// are no Settings or the saved width is not positive.
		/// </summary>
		void LoadAppPosition()
		{
			if (Daltalor.BO.Communication.Settings == null)
				return;
			if (Daltalor.BO.Communication.Settings.AppWidth <= 0)
				return;

			if (alreadyLoaded)
				return;
			alreadyLoaded = true;

			Left = Daltalor.BO.Communication.Settings.AppLeft;
			Top = Daltalor.BO.Communication.Settings.AppTop;

			// Negative saved coordinates are clamped to 0 so the window starts on screen.
			if (Left < 0)
				Left = 0;
			if (Top < 0)
				Top = 0;

			Width = Daltalor.BO.Communication.Settings.AppWidth;
			Height = Daltalor.BO.Communication.Settings.AppHeight;
			pnlLayout.SplitterDistance = Daltalor.BO.Communication.Settings.ContactsTreeWidth;

			if (Daltalor.BO.Communication.Settings.IsFullScreen)
				WindowState = FormWindowState.Maximized;
			else
				WindowState = FormWindowState.Normal;

			// Removing the handler before adding it keeps pnlLeft_Resize attached only once.
			pnlLeft.Resize -= new EventHandler(pnlLeft_Resize);
			pnlLeft.Resize += new EventHandler(pnlLeft_Resize);
		}

		private void callContactOnMobileToolStripMenuItm_Click(object sender, EventArgs e)
		{
			contactsControl.CallSelectedContactOnMobile();
		}

		private void callContactOnPhoneToolStripMenuItm_Click(object sender, EventArgs e)
		{
			contactsControl.CallSelectedContactOnPhone();
		}

		private void lnkCallForward_Click(object sender, EventArgs e)
		{
			// A new call-forward dialog opens only when no earlier call-forward save is pending.
			if (CallForward.IsStopSuccess)
			{
				CallForward callFw = new CallForward();
				callFw.ShowDialog();
			}
		}

		/// <summary>
		/// Only the exact reply "true" sets IsFollowMeActivated; any other reply leaves the
		/// property unchanged and never clears it.
		/// </summary>
		private void GetForwardState()
		{
			string state = Utils.IsFollowMeActivated(Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorPhone].UserId);
			if (!string.IsNullOrEmpty(state) && state.Equals("true"))
				IsFollowMeActivated = true;
		}
		#endregion

		/// <summary>
		/// Sizes the layout panel and the tab pages to the client area. Once the form has loaded,
		/// it also saves the window state to Settings.
		/// </summary>
		private void Messenger_Resize(object sender, EventArgs e)
		{
			pnlLayout.Width = this.ClientRectangle.Width;
			pnlLayout.Height = this.ClientRectangle.Height - mnuMessengerShow.Height - pnlBottom.Height;

			// The tab strip and the stripe are subtracted, so the pages fill only the content area
			// below the tabs.
			int tabHeight = tabMessenger.Height - tabMessenger.ItemSize.Height - tabMessenger.StripeHeight;
			startPage.Height = PhoneControl.Height = SMSGeneral.Height = historyControl.Height = live.Height = tabHeight;
			if (historyControl.grid.Columns.Count >= 6)
			{
				// Columns 1, 4 and 5 each get a third of the grid width minus 20; a 620 px grid
				// gives 200 px each.
				historyControl.grid.Columns[1].Width = (historyControl.grid.Width - 20) / 3;
				historyControl.grid.Columns[4].Width = (historyControl.grid.Width - 20) / 3;
				historyControl.grid.Columns[5].Width = (historyControl.grid.Width - 20) / 3;
			}
			// Sizing runs before this check so that early resizes still lay out correctly, but
			// nothing is saved before load.
			if (!loaded)
				return;

			// Maximizing saves only the flag and the splitter, so the last normal bounds are kept
			// for restoring. A minimized form matches neither branch and saves nothing.
			if (WindowState == FormWindowState.Maximized)
			{
				Daltalor.BO.Communication.Settings.IsFullScreen = true;
				Daltalor.BO.Communication.Settings.ContactsTreeWidth = pnlLayout.SplitterDistance;
			}
			if (WindowState == FormWindowState.Normal)
			{
				Daltalor.BO.Communication.Settings.AppLeft = Location.X;
				Daltalor.BO.Communication.Settings.AppTop = Location.Y;
				Daltalor.BO.Communication.Settings.AppWidth = Size.Width;
				Daltalor.BO.Communication.Settings.AppHeight = Size.Height;
				Daltalor.BO.Communication.Settings.IsFullScreen = false;
				Daltalor.BO.Communication.Settings.ContactsTreeWidth = pnlLayout.SplitterDistance;
			}
		}

		/// <summary>
		/// Only positive coordinates are saved; moving to x = -5 keeps the earlier AppLeft.
		/// </summary>
		private void Messenger_Move(object sender, EventArgs e)
		{
			if (Location.X > 0)
				Daltalor.BO.Communication.Settings.AppLeft = Location.X;
			if (Location.Y > 0)
				Daltalor.BO.Communication.Settings.AppTop = Location.Y;
		}

		// Set Call Forward Status
		public void SetTextForwardState()
		{
			// The follow-me reply goes through bool.TryParse, so "true" and "True" both mean
			// active; an empty or unparsable reply means inactive. The flag, combo item 1, the
			// menu item and the phone control are all set together.
			string telephoneNumber = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorPhone].UserId;
			string state = Utils.IsFollowMeActivated(telephoneNumber);
			bool active = false;
			if (!string.IsNullOrEmpty(state))
				bool.TryParse(state, out active);

			if (active)
			{
				callForwardActiv = true;
				((CheckComboBoxItem)cmbNumber.Items[1]).CheckState = true;
				callForwardToolStripMenuItem.Checked = true;
				PhoneControl.ForwardState = true;
			}
			else
			{
				callForwardActiv = false;
				((CheckComboBoxItem)cmbNumber.Items[1]).CheckState = false;
				callForwardToolStripMenuItem.Checked = false;
				PhoneControl.ForwardState = false;
			}
		}

		/// <summary>
		/// Polls until the call-forward save finishes, showing the wait cursor in the meantime; it
		/// then refreshes the forward state and stops. StartTimerSaveFollowMe starts it.
		/// </summary>
		private void timerForwardSaveFinish_Tick(object sender, EventArgs e)
		{
			if (CallForward.IsStopSuccess)
			{
				SetTextForwardState();
				this.Cursor = Cursors.Arrow;
				timerForwardSaveFinish.Stop();
			}
			else
			{
				this.Cursor = Cursors.WaitCursor;
			}
		}

		public void StartTimerSaveFollowMe()
		{
			timerForwardSaveFinish.Start();
		}

		/// <summary>
		/// A one-shot timer that swaps the delay panel for the main layout, sets the panel corners,
		/// scrolls the tree to the top and sets the tray icon.
		/// </summary>
		private void timerInterface_Tick(object sender, EventArgs e)
		{
			panelDelay.Visible = false;
			panelDelay.SendToBack();

			pnlLayout.Visible = true;
			pnlLayout.BringToFront();

			contactsControl.CornersPosition = CornersPosition.RightTop | CornersPosition.RightBottom;

			this.Cursor = Cursors.Default;
			timerInterface.Stop();
			timerInterface.Enabled = false;

			if (contactsControl != null)
				contactsControl.ScrollToTop();

			icoSystray.Icon = Daltalor.Properties.Resources.Daltalor3;

			contactsControl.SetViewState();
		}

		/// <summary>
		/// Waits for DoWork to finish, then reads the hide-identity value back from the server.
		/// That value overrides the local check state, and Settings are saved only when they differ
		/// from it.
		/// </summary>
		private void timerHideIdentity_Tick(object sender, EventArgs e)
		{
			if (_isStopSuccess)
			{
				bool hideIdentity = false;
				// A reply that does not parse counts as false.
				bool.TryParse(Utils.GetHideIdentity(Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorMessenger].UserId), out hideIdentity);
				hidePhoneIdentityToolStripMenuItem.Checked = hideIdentity;
				if (!Daltalor.BO.Communication.Settings.HideIdentity.Equals(hideIdentity))
				{
					Daltalor.BO.Communication.Settings.HideIdentity = hidePhoneIdentityToolStripMenuItem.Checked;
					SaveSettings();
				}

				((CheckComboBoxItem)cmbNumber.Items[0]).CheckState = PhoneControl.HideIdentityVisibility = hidePhoneIdentityToolStripMenuItem.Checked;
				this.Cursor = Cursors.Arrow;
				timerHideIdentity.Stop();
			}
			else
			{
				this.Cursor = Cursors.WaitCursor;
			}
		}

		private void callForwardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Puts the check mark back to callForwardActiv so the click does not toggle it; the
			// state changes only after the dialog's save, through timerForwardSaveFinish.
			callForwardToolStripMenuItem.Checked = callForwardActiv;
			if (CallForward.IsStopSuccess)
			{
				CallForward callFw = new CallForward();
				callFw.ShowDialog();
			}
		}

		/// <summary>
		/// A click left of lblStatus's right edge, compared in screen coordinates, starts status
		/// editing. The form captures the mouse so that the next click outside the combo reaches
		/// Messenger_MouseDown.
		/// </summary>
		private void cmbStatus_MouseClick(object sender, MouseEventArgs e)
		{
			Rectangle radiiRect = lblStatus.RectangleToScreen(lblStatus.ClientRectangle);
			Point downPoint = cmbStatus.PointToScreen(e.Location);
			bool xOccupied = (downPoint.X < radiiRect.Right);
			this.Capture = xOccupied;
			editingStatus = xOccupied;
		}

		private bool IsMouseInsideStatusCombo()
		{
			Rectangle radiiRect = cmbStatus.RectangleToScreen(cmbStatus.ClientRectangle);
			Point downPoint = Cursor.Position;
			return radiiRect.Contains(downPoint);
		}

		/// <summary>
		/// While editing, a click outside the status combo ends editing, shows the label again and
		/// applies the chosen status.
		/// </summary>
		private void Messenger_MouseDown(object sender, MouseEventArgs e)
		{
			if (editingStatus)
			{
				if (!IsMouseInsideStatusCombo())
				{
					this.Capture = false;
					editingStatus = false;

					imageStatus.Visible = lblStatus.Visible = true;
					cmbStatus.Visible = false;

					UpdateStatusCombo();
					SetStatus();
				}
			}
		}

		#region Menu call with

		/// <summary>
		/// With a person selected, opens a chat with the person's first Daltalor contact, or does
		/// nothing if there is none. With only a contact selected, that contact opens whatever its
		/// type.
		/// </summary>
		private void itmDaltalor_Click(object sender, EventArgs e)
		{
			Person p = contactsControl.GetSelectedPerson();
			if (p != null)
			{
				foreach (string contactId in p.ContactIDs)
				{
					Contact c = ContactsManager.GetContact(contactId);
					if (c != null && c.Type == AccountType.DaltalorMessenger)
					{
						TreeContactDoubleClicked(c);
						return;
					}
				}
			}
			else
			{
				Contact c = contactsControl.GetSelectedContact();
				if (c != null)
					TreeContactDoubleClicked(c);
			}
		}

		/// <summary>
		/// Same pattern as itmDaltalor_Click, for the person's first Yahoo contact.
		/// </summary>
		private void itmYahoo_Click(object sender, EventArgs e)
		{
			Person p = contactsControl.GetSelectedPerson();
			if (p != null)
			{
				foreach (string contactId in p.ContactIDs)
				{
					Contact c = ContactsManager.GetContact(contactId);
					if (c != null && c.Type == AccountType.Yahoo)
					{
						TreeContactDoubleClicked(c);
						return;
					}
				}
			}
			else
			{
				Contact c = contactsControl.GetSelectedContact();
				if (c != null)
					TreeContactDoubleClicked(c);
			}
		}

		/// <summary>
		/// Same pattern, for the person's first MSN contact.
		/// </summary>
		private void itmMSN_Click(object sender, EventArgs e)
		{
			Person p = contactsControl.GetSelectedPerson();
			if (p != null)
			{
				foreach (string contactId in p.ContactIDs)
				{
					Contact c = ContactsManager.GetContact(contactId);
					if (c != null && c.Type == AccountType.MSN)
					{
						TreeContactDoubleClicked(c);
						return;
					}
				}
			}
			else
			{
				Contact c = contactsControl.GetSelectedContact();
				if (c != null)
					TreeContactDoubleClicked(c);
			}
		}

		/// <summary>
		/// Same pattern, for the person's first AIM contact.
		/// </summary>
		private void itmAOL_Click(object sender, EventArgs e)
		{
			Person p = contactsControl.GetSelectedPerson();
			if (p != null)
			{
				foreach (string contactId in p.ContactIDs)
				{
					Contact c = ContactsManager.GetContact(contactId);
					if (c != null && c.Type == AccountType.AIM)
					{
						TreeContactDoubleClicked(c);
						return;
					}
				}
			}
			else
			{
				Contact c = contactsControl.GetSelectedContact();
				if (c != null)
					TreeContactDoubleClicked(c);
			}
		}

		/// <summary>
		/// Same pattern, for the person's first Google Talk contact.
		/// </summary>
		private void itmGoogleTalk_Click(object sender, EventArgs e)
		{
			Person p = contactsControl.GetSelectedPerson();
			if (p != null)
			{
				foreach (string contactId in p.ContactIDs)
				{
					Contact c = ContactsManager.GetContact(contactId);
					if (c != null && c.Type == AccountType.GoogleTalk)
					{
						TreeContactDoubleClicked(c);
						return;
					}
				}
			}
			else
			{
				Contact c = contactsControl.GetSelectedContact();
				if (c != null)
					TreeContactDoubleClicked(c);
			}
		}
		#endregion

		public void UpdateContactsMenu(Person person)
		{

			bool hasDaltalor = false;
			bool hasYahoo = false;
			bool hasMSN = false;
			bool hasGoogleTalk = false;
			bool hasAOL = false;
			bool hasMobile = false;
			bool hasPhone = false;

			foreach (string contactId in person.ContactIDs)
			{
				if (contactId.Contains("@@@"))
				{
					// Index 1 is the text between the first and second separators.
					string account = contactId.Split(new string[] { "@@@" }, StringSplitOptions.None)[1].ToLower();
					// Only Daltalor and agenda contacts can give phone and mobile numbers.
					if (account.Contains("daltalor"))
					{
						hasDaltalor = true;
						Contact tempContact = ContactsManager.GetContact(contactId);
						if (tempContact != null)
						{
							if (!string.IsNullOrEmpty(tempContact.PhoneNumber))
							{
								hasPhone = true;
								bool validPhone = Utils.IsValidNumber(tempContact.PhoneNumber);
							}
							if (!string.IsNullOrEmpty(tempContact.MobileNumber))
							{
								hasMobile = true;
								bool validMobile = Utils.IsValidNumber(tempContact.MobileNumber);
							}
						}
					}
					else if (account.Contains("yahoo"))
						hasYahoo = true;
					else if (account.Contains("msn"))
						hasMSN = true;
					else if (account.Contains("google"))
						hasGoogleTalk = true;
					else if (account.Contains("aim"))
						hasAOL = true;
					else if (account.Contains("agenda"))
					{
						Contact tempContact = ContactsManager.GetContact(contactId);
						if (tempContact != null)
						{
							if (!string.IsNullOrEmpty(tempContact.PhoneNumber))
							{
								hasPhone = true;
								bool validPhone = Utils.IsValidNumber(tempContact.PhoneNumber);
							}
							if (!string.IsNullOrEmpty(tempContact.MobileNumber))
							{
								hasMobile = true;
								bool validMobile = Utils.IsValidNumber(tempContact.MobileNumber);
							}
						}

					}
				}
			}

			// A chat item is enabled only when its network is signed in and the person has a
			// contact on it.
			itmDaltalor.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorMessenger].SignIn ? hasDaltalor : false;
			itmYahoo.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.Yahoo].SignIn ? hasYahoo : false;
			itmMSN.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.MSN].SignIn ? hasMSN : false;
			itmGoogleTalk.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.GoogleTalk].SignIn ? hasGoogleTalk : false;
			itmAOL.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.AIM].SignIn ? hasAOL : false;

			// Calling is enabled by either number, but only while signed in to the Daltalor phone
			// account.
			itmCallContactOnPhone.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorPhone].SignIn ? (hasMobile ? true : hasPhone) : false;
			// Both call items depend on the Daltalor phone sign-in as well as on the matching
			// number.
			callContactOnMobileToolStripMenuItm.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorPhone].SignIn ? hasMobile : false;
			callContactOnPhoneToolStripMenuItm.Enabled = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorPhone].SignIn ? hasPhone : false;
		}

		/// <summary>
		/// Clears every detail field and disables every action item, then enables the items that
		/// fit the given contact's type. A null contact leaves everything cleared and disabled.
		/// </summary>
		private void UpdateContactsMenuAndButtons(Contact contact)
		{
			itmYahoo.Enabled = false;
			itmMSN.Enabled = false;
			itmGoogleTalk.Enabled = false;
			itmAOL.Enabled = false;

			displayName.Text = string.Empty;
			firstName.Text = string.Empty;
			lastName.Text = string.Empty;

			daltalorName.Text = string.Empty;
			yahooName.Text = string.Empty;
			googleName.Text = string.Empty;
			msnName.Text = string.Empty;
			aolName.Text = string.Empty;

			fixedTel.Text = string.Empty;
			mobileTel.Text = string.Empty;

			txtDetails.Text = string.Empty;

			SMSToolStripMenuItem.Enabled = false;

			itmCallContactOnPhone.Enabled = false;
			callContactOnPhoneToolStripMenuItm.Enabled = false;
			callContactOnMobileToolStripMenuItm.Enabled = false;

			itmCallContactOnDaltalor.Enabled = false;
			itmDaltalor.Enabled = false;

			if (contact == null)
				return;

			// At most one of these four is enabled, the one matching the contact's network.
			itmYahoo.Enabled = contact.Type == AccountType.Yahoo;
			itmMSN.Enabled = contact.Type == AccountType.MSN;
			itmGoogleTalk.Enabled = contact.Type == AccountType.GoogleTalk;
			itmAOL.Enabled = contact.Type == AccountType.AIM;

			switch (contact.Type)
			{
				// Daltalor and agenda contacts share the phone and SMS rules. Only Daltalor
				// contacts also enable the Daltalor call and chat items.
				case AccountType.DaltalorMessenger:
				case AccountType.Agenda:

					if (contact.Type == AccountType.DaltalorMessenger)
					{
						itmCallContactOnDaltalor.Enabled = true;
						itmDaltalor.Enabled = true;
					}

					// A number alone is not enough; the Daltalor phone account must also be signed
					// in.
					if (!string.IsNullOrEmpty(contact.PhoneNumber) && Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorPhone].SignIn)
					{
						callContactOnPhoneToolStripMenuItm.Enabled = true;
						itmCallContactOnPhone.Enabled = true;
						SMSToolStripMenuItem.Enabled = true;
					}

					if (!string.IsNullOrEmpty(contact.MobileNumber) && Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.DaltalorPhone].SignIn)
					{
						callContactOnMobileToolStripMenuItm.Enabled = true;
						itmCallContactOnPhone.Enabled = true;
						SMSToolStripMenuItem.Enabled = true;
					}
					break;
			}
		}

		/// <summary>
		/// Reads the current selection and passes it to the four-argument overload, as the other
		/// overloads also do.
		/// </summary>
		public void UpdateForbiddenBoxes()
		{
			Contact contact = contactsControl.GetSelectedContact();
			Person person = contactsControl.GetSelectedPerson();
			UpdateForbiddenBoxes(contact, person);
		}

		private void UpdateForbiddenBoxes(Contact contact)
		{
			UpdateForbiddenBoxes(contact, null);
		}

		private void UpdateForbiddenBoxes(Person person)
		{
			UpdateForbiddenBoxes(null, person);
		}

		/// <summary>
		/// Sets the three selection flags. When a person is given, its contacts decide and the
		/// contact argument is ignored. When both are null, all three flags are false.
		/// </summary>
		private void UpdateForbiddenBoxes(Contact contact, Person person)
		{
			bool isDaltalorType = false;
			bool isPhoneType = false;
			bool isKnownType = false;

			if (contact != null || person != null)
			{
				if (person != null)
				{
					Contact daltalorContact = ContactsManager.GetContactFromPerson(person, AccountType.DaltalorMessenger);
					Contact phoneContact = ContactsManager.GetPhoneContactFromPerson(person);
					isDaltalorType = daltalorContact != null;
					isPhoneType = phoneContact != null;

					// Any resolved contact that is not an agenda entry makes the person
					// chat-capable.
					foreach (string contactId in person.ContactIDs)
					{
						Contact innerContact = ContactsManager.GetContact(contactId);
						if (innerContact != null && innerContact.Type != AccountType.Agenda)
							isKnownType = true;
					}
				}
				else
				{
					isDaltalorType = contact.Type == AccountType.DaltalorMessenger;
					isPhoneType = contact.Type == AccountType.Agenda;
					// Agenda contacts and any type not listed here leave chat disabled.
					isKnownType = contact.Type == AccountType.DaltalorMessenger || contact.Type == AccountType.AIM
						|| contact.Type == AccountType.GoogleTalk || contact.Type == AccountType.Hi5
						|| contact.Type == AccountType.MSN || contact.Type == AccountType.Yahoo;
				}
			}
			selectionIsDaltalor = isDaltalorType;
			// A Daltalor contact always counts as having a phone.
			selectionHasPhone = isDaltalorType ? true : isPhoneType;
			selectionCanChat = isKnownType;
		}

		private void daltalorForumToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The English forum page opens for the "en" language and the other page for any
				// other language; a failure to start the browser is swallowed.
				if (Language.Name().ToLower() == "en")
				{
					Process.Start("http://www.messenger-forum.example/forum_en/");
				}
				else
				{
					Process.Start("http://www.messenger-forum.example/forum_ro/");
				}

			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}

		private void timerRefreshBalance_Tick(object sender, EventArgs e)
		{
			// Each tick refreshes the balance shown to the user.
			RefreshBalance();
		}
	}

	#endregion
}
