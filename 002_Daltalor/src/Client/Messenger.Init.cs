/*
 * Builds and wires the main window. The constructor makes the page controls, docks them into the
 * tab pages and panels made by InitializeComponent, and loads the embedded sounds. Init subscribes
 * to the engine, contact and call events only on its first call, but refreshes the language on
 * every call. The remaining methods are small handlers and timer ticks that keep labels, menus,
 * the close-tab mark and the search-box hint in step with the settings and the current selection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Daltalor.Client.Align.History;
using Daltalor.Client.Align.Phones;
using Daltalor.Client.Align.SMS;
using Daltalor.Client.Align.Web;

namespace Daltalor.Client
{
	public partial class Messenger : BaseForm
	{
		/// <summary>
		/// The only message the local SendMessage answers; any other message number gets -1, the
		/// same as a miss.
		/// </summary>
		private const int TCM_HITTEST = 0x130D;
		private const int Id = 300;
		/// <summary>
		/// Set by the first Init call, so later calls return before subscribing again; subscribing
		/// twice would run each handler twice per event.
		/// </summary>
		private bool eventsWired;
		public VoidFunc OnDaltalorConnectionLost;

		// the hub's instance; same name as the type, so CallHelper.X reaches its members
		private static Daltalor.NewCall.CallHelper CallHelper { get { return Daltalor.BO.Communication.CallHelper; } }

		[DllImport("user32.dll")]
		private static extern void PostQuitMessage(int nExitCode);

		/// <summary>
		/// TCM_HITTEST on a tab control, answered from the tab rectangles (the same on Windows and
		/// Mono): the index of the tab under the point, else -1.
		/// </summary>
		private static int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TCHITTESTINFO lParam)
		{
			// A handle with no control behind it makes FromHandle return null, and a control that
			// is not a TabControl also fails the cast; both give -1.
			TabControl tabs = Control.FromHandle(hWnd) as TabControl;
			if (tabs == null || msg != TCM_HITTEST)
				return -1;
			// The first tab whose rectangle holds the point wins. For example, a point inside the
			// second tab's rectangle returns 1.
			for (int i = 0; i < tabs.TabCount; i++)
				if (tabs.GetTabRect(i).Contains(lParam.pt))
					return i;
			return -1;
		}

		/// <summary>
		/// Created on first use; because the constructor also stores itself, a window built with
		/// new is the one Instance returns from then on.
		/// </summary>
		public static Messenger Instance
		{
			get
			{
				if (instance == null)
					instance = new Messenger();
				return instance;
			}
		}

		public Messenger()
		{
			// the controls built below reach the window through Instance while it is being built
			instance = this;
			PhoneControl = new PhoneControl();
			historyControl = new HistoryControl();
			SmsTrimite = new SmsSentControl();
			SMSGeneral = new SmsGeneralControl();
			live = new LiveControl();
			startPage = new StartPageControl();
			advertising = new AdvertisingControl();
			messAdvertising = new AdvertisingControl();
			customEmoticonsList = new CustomEmoticonsList();
			InitializeComponent();
			// The chained assignment gives Fill to four controls at once. SmsTrimite is docked Top
			// inside SMSGeneral, so it forms a strip above the rest of the SMS page.
			PhoneControl.Dock = historyControl.Dock = live.Dock = startPage.Dock = DockStyle.Fill;
			SMSGeneral.Dock = DockStyle.Fill;
			SmsTrimite.Dock = DockStyle.Top;
			advertising.Dock = DockStyle.Fill;
			tabPagePhone.Controls.Add(PhoneControl);
			SMSGeneral.Controls.Add(SmsTrimite);
			tabPageSMS.Controls.Add(SMSGeneral);
			// The SMS page's balance line follows the window's balance
			lblCreditValue.TextChanged += delegate { SMSGeneral.Multilanguage(); };
			tabPageLive.Controls.Add(live);
			tabPageStart.Controls.Add(startPage);
			panelHistory.Controls.Add(historyControl);
			pnlBottom.Controls.Add(advertising);
			// The contact tree shares the window's tab image list and contact menu, so it needs no
			// images or menu of its own.
			contactsControl.imageListTab = _Images;
			contactsControl.ContactMenu = mnuContact;
			OnDaltalorConnectionLost = new VoidFunc(LoginProcess.OnDaltalorConnectionLost);
			// LoadSounds fills sounds, which the settings dialog reads when it builds its sound
			// choices, so the window must exist before that dialog is made.
			InitComboNumber();
			LoadSounds();
		}

		public static bool getIsInitialized()
		{
			return isInitialized;
		}

		/// <summary>
		/// Only ever sets the flag to true; nothing here clears it again.
		/// </summary>
		public static void setIsInitialized()
		{
			isInitialized = true;
		}

		/// <summary>
		/// Joins the engine and contact events to their handlers once, and the controls the designer
		/// leaves unwired.
		/// </summary>
		public void Init()
		{
			// The language refresh runs on every call, before the early return that guards the
			// event wiring.
			if (Language != null)
				MultiLanguage();
			if (eventsWired)
				return;
			eventsWired = true;
			// The engine, contact and call events are subscribed once and are never unsubscribed
			// here.
			Daltalor.BO.Communication.ErrorMessage += new EventHandler(Instance_ErrorMessage);
			Daltalor.BO.MessagesManager messages = Daltalor.BO.Communication.Messenger;
			messages.ChatMessageReceived += new EventHandler(OnChatMessageReceived);
			messages.TypingEvent += new EventHandler(Messenger_TypingEvent);
			messages.XmppOfflineMessage += new EventHandler(Messenger_XmppOfflineMessage);
			messages.XmppOfflineHeadlineMessage += new EventHandler(Messenger_XmppHeadlineMessage);
			messages.EmailEvent += new EventHandler(OnFederatedEmail);
			messages.ImLogginResponse += new EventHandler(OnLoginResponse);
			messages.FileTransferRequest += new EventHandler(OnFileTransferRequest);
			messages.FileTransferUpdate += new EventHandler(OnFileTransferUpdate);
			messages.FileTransferEnded += new EventHandler(OnFileTransferEnded);
			messages.DaltalorConnectionLost += new EventHandler(Call_DaltalorConnectionLost);
			messages.InternalContactsUpdated += new EventHandler(OnAllContactsUpdated);
			Daltalor.BO.ContactsManagerOld contacts = Daltalor.BO.Communication.Contacts;
			contacts.ContactUpdated += new EventHandler(OnContactUpdated);
			contacts.AvatarUpdated += new EventHandler(AvatarUpdated);
			contacts.AddContactRequest += new EventHandler(OnAddContactRequest);
			contacts.ImMessengerListReceive += new EventHandler(OnMessengerListReceived);
			contacts.ContactAcceptedInvitationEvent += new EventHandler(OnContactAcceptedInvitation);
			// CallHelper reads the hub's current instance on each access, so the handler goes to
			// whatever instance is there at this moment.
			CallHelper.OnCallAnswered += new Daltalor.NewCall.CallHelper.OnCallFunc(OnCallAnswered);
			// These are UI controls that are not wired anywhere else.
			cmbNumber.CheckStateChanged += new EventHandler(PhoneSettings_CheckStateChanged);
			lblPhoneOut.Click += new EventHandler(lblPhoneOut_Click);
			lblCreditValue.Click += new EventHandler(lblCreditOut_Click);
			historyControl.HistoryDoubleClick += new EventHandler(history_HistoryDoubleClick);
			PhoneControl.CallForwardClick += new EventHandler(lnkCallForward_Click);
			itemContactSendMessageDaltalor.Click += new EventHandler(itmDaltalor_Click);
			itemContactSendMessageYahoo.Click += new EventHandler(itmYahoo_Click);
			itemContactSendMessageMSN.Click += new EventHandler(itmMSN_Click);
			itemContactSendMessageAOL.Click += new EventHandler(itmAOL_Click);
			itemContactSendMessageGoogleTalk.Click += new EventHandler(itmGoogleTalk_Click);
			callContactOnMobileToolStripMenuItem.Click += new EventHandler(callContactOnMobileToolStripMenuItm_Click);
			callContactOnPhoneToolStripMenuItem.Click += new EventHandler(callContactOnPhoneToolStripMenuItm_Click);
			callContactOnDaltalorToolStripMenuItem.Click += new EventHandler(itmCallContactOnDaltalor_Click);
		}

		/// <summary>
		/// The sounds ship as resources named Daltalor.Resources.Sounds.&lt;key&gt;.wav; each is kept
		/// in memory under its key (the names the settings hold, e.g. DefaultRing, busy).
		/// </summary>
		private void LoadSounds()
		{
			// A resource named Daltalor.Resources.Sounds.busy.wav gives the key busy: the name is
			// 34 characters long, the prefix is 26 and ".wav" is 4, so Substring(26, 4) yields
			// "busy".
			const string prefix = "Daltalor.Resources.Sounds.";
			Assembly asm = typeof(Messenger).Assembly;
			foreach (string name in asm.GetManifestResourceNames())
			{
				// Any other embedded resource, or a file under the prefix that is not a .wav, is
				// skipped.
				if (!name.StartsWith(prefix) || !name.EndsWith(".wav"))
					continue;
				// The stream stays open because it is kept in sounds; it is rewound after the
				// copy, since CopyTo leaves its position at the end and a reader would get no
				// data.
				MemoryStream ms = new MemoryStream();
				using (Stream s = asm.GetManifestResourceStream(name))
					s.CopyTo(ms);
				ms.Position = 0;
				sounds[name.Substring(prefix.Length, name.Length - prefix.Length - 4)] = ms;
			}
		}

		/// <summary>
		/// True when the sender is on the ignore list (ContactsManager.IgnoredContacts holds contact IDs).
		/// </summary>
		public bool CheckContactExistsInBlockList(string messengerID, ZenvaBex.AccountType type)
		{
			// An ignore-list entry has the form id@@@typename, so both the ID and the account type
			// must match exactly.
			return ZenvaBex.ContactsManager.IgnoredContacts.Contains(messengerID + "@@@" + ZenvaBex.Contact.TypeName(type));
		}

		public void DisplayWorkingPanel()
		{
			// This hides the main layout behind the delay panel and starts timerInterface; the
			// wait cursor stays until some other code resets it.
			Cursor = Cursors.WaitCursor;
			pnlLayout.Visible = false;
			panelDelay.Visible = true;
			panelDelay.BringToFront();
			timerInterface.Start();
		}

		public void SetMessengerTitle()
		{
			// The settings and the Daltalor credential must already be set, because the title is
			// read from them.
			Text = "Daltalor - " + Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.AccountType.Daltalor].UserId;
			// NotifyIcon text is limited to 63 characters, so a 70-character title is cut to its
			// first 63.
			icoSystray.Text = Text.Length > 63 ? Text.Substring(0, 63) : Text;
		}

		public void InitHistory()
		{
			rdoFullHistory.Checked = true;
			// The handler is called directly because setting Checked to a value it already holds
			// raises no CheckedChanged, and the full-history filter would not be applied.
			History_CheckedChanged(rdoFullHistory, EventArgs.Empty);
		}

		// a headline (announcement, no sender): {html, text}, shown as a popup
		private void Messenger_XmppHeadlineMessage(object sender, EventArgs e)
		{
			// The sender is an object array of {html, text}. The plain text is used when it is
			// non-empty; otherwise the HTML is converted to text.
			object[] data = (object[])sender;
			string text = Convert.ToString(data[1]);
			// It is not shown here: the NotificationWindow positions and shows itself on its own
			// first timer tick.
			new NotificationWindow(Daltalor.BO.AccountType.Daltalor, text.Length > 0 ? text : Convertor.HtmlToText.Convert(Convert.ToString(data[0])));
		}

		// CallCollection.OnSipLogin empties the call history: the call list follows (the messages history stays).
		public void ClearHistoryRows()
		{
			PhoneControl.RefreshCallTable();
		}

		public void LoadStartPageLanguage()
		{
			// The English start page is loaded only when the language name is exactly "EN"; any
			// other language, or none, gets the Romanian page.
			startPage.LoadPage(Language != null && Language.Name() == "EN" ? Paths.UrlDaltalorStartPage_EN : Paths.UrlDaltalorStartPage_RO);
		}

		private void itmContacts_DropDownOpening(object sender, EventArgs e)
		{
			ZenvaBex.Person person = contactsControl.GetSelectedPerson();
			ZenvaBex.Contact contact = contactsControl.GetSelectedContact();
			// Splitting applies only to a person, while moving, editing and deleting need either a
			// person or a contact to be selected.
			splitPersonContextMenuItem.Enabled = person != null;
			moveToContextMenuItem.Enabled = person != null || contact != null;
			itmEditContact.Enabled = itmDeleteContact.Enabled = person != null || contact != null;
		}

		private void lblNumber_Click(object sender, EventArgs e)
		{
			tabMessenger.SelectedTab = tabPagePhone;
		}

		private void lblOnlineName_Click(object sender, EventArgs e)
		{
			picAvatar_Click(sender, e);
		}

		private void lblOnlineName_MouseHover(object sender, EventArgs e)
		{
			toolTip.SetToolTip(lblOnlineName, lblOnlineName.Text);
		}

		private void lblOnlineName_MouseLeave(object sender, EventArgs e)
		{
			toolTip.Hide(lblOnlineName);
		}

		private void pnlLayout_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// The width is stored only once loaded is set and settings exist, so splitter moves
			// made before that are not kept.
			if (loaded && Daltalor.BO.Communication.Settings != null)
				Daltalor.BO.Communication.Settings.ContactsTreeWidth = pnlLayout.SplitterDistance;
		}

		private void pnlLeft_Resize(object sender, EventArgs e)
		{
			contactsControl.Width = pnlTree.ClientSize.Width;
		}

		private void textBoxSearch_Enter(object sender, EventArgs e)
		{
			// The search box uses the localized "_cautareweb" text as a hint. Entering the box
			// clears it only while it still shows that hint, so text the user typed stays.
			if (Language != null && textBoxSearch.Text == Language.GetString("_cautareweb"))
				textBoxSearch.Text = string.Empty;
		}

		private void textBoxSearch_Leave(object sender, EventArgs e)
		{
			// Leaving the box with blank or whitespace-only text puts the hint back.
			if (Language != null && textBoxSearch.Text.Trim().Length == 0)
				textBoxSearch.Text = Language.GetString("_cautareweb");
		}

		/// <summary>
		/// Shows the signed-in name and status next to the avatar.
		/// </summary>
		private void timerUpdateOnlineInfo_Tick(object sender, EventArgs e)
		{
			// The tick does nothing while the window is hidden or before any settings exist.
			if (Daltalor.BO.Communication.Settings == null || !Visible)
				return;
			string name = Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.AccountType.Daltalor].UserId;
			if (lblOnlineName.Text != name)
				lblOnlineName.Text = name;
			// The status index doubles as an image index; -1, or an index past the image list,
			// leaves the current picture as it is.
			if (cmbStatus.SelectedIndex >= 0 && cmbStatus.SelectedIndex < imageListStatus.Images.Count)
				picOnlineStatus.Image = imageListStatus.Images[cmbStatus.SelectedIndex];
		}

		/// <summary>
		/// Keeps the close-tab mark and the menus in step with the selected chat.
		/// </summary>
		private void tmrUpdateUi_Tick(object sender, EventArgs e)
		{
			// The close mark shows only on the messenger tab and only while at least one chat tab
			// is open.
			bool chatShown = tabMessenger.SelectedTab == tabPageMessenger && tabContacts.TabPages.Count > 0;
			if (picCloseTab.Visible != chatShown)
				picCloseTab.Visible = chatShown;
			closeAllMessagesToolStripMenuItem.Enabled = ChatControlsList.Count > 0;
		}

		private void tsmiDetailedView_Click(object sender, EventArgs e)
		{
			// The label and the view both follow the item's Checked state as it is at the time of
			// the click.
			tsmiDetailedView.Text = Language.GetString(tsmiDetailedView.Checked ? "_DetailedView" : "_StandardView");
			contactsControl.DetailedView = tsmiDetailedView.Checked;
		}
	}
}
