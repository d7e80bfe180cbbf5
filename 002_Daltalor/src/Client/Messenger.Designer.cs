using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;

using Daltalor.Client.Align.History;
using Daltalor.Client.Align.Phones;
using Daltalor.Client.Align.SMS;
using Daltalor.Client.Align.Web;
using Daltalor.Client.Controls;
using Daltalor.CustomComponent;
using Daltalor.Properties;
using Convertor;
using ZenvaBex;
using System.Xml.Serialization;
using System.Web;
using System.Collections.Generic;


namespace Daltalor.Client
{
	public partial class Messenger : BaseForm
	{
		#region " Designer generated code "
		/// <summary>
		/// Designer-maintained layout, so edits made here by hand may be lost when the form is
		/// regenerated. The period radio buttons share one CheckedChanged handler and carry their
		/// day count in Tag, for example "7" or "10000". Tab ImageIndex values 0 to 5 point into
		/// img53x53, whose "_sel" images sit six places later. Three timers start enabled, at 200
		/// ms, 1 s and 2 s.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Messenger));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.icoSystray = new System.Windows.Forms.NotifyIcon(this.components);
            this.mnuMessengerHide = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itemMenuHideRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.statusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusInvisibleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusAvailableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBusyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusOnPhoneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusNotatdeskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusNotinofficeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusOnvacationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusOuttolunchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusSteppedoutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemMenuHideHomePage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.itmMenuHideSignOut = new System.Windows.Forms.ToolStripMenuItem();
            this.itemMenuHideExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContact = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itemContactEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.itemContactDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.itemContactSendMessageDaltalor = new System.Windows.Forms.ToolStripMenuItem();
            this.itemContactSendMessageYahoo = new System.Windows.Forms.ToolStripMenuItem();
            this.itemContactSendMessageMSN = new System.Windows.Forms.ToolStripMenuItem();
            this.itemContactSendMessageAOL = new System.Windows.Forms.ToolStripMenuItem();
            this.itemContactSendMessageGoogleTalk = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.itemCallContactOnDaltalor = new System.Windows.Forms.ToolStripMenuItem();
            this.itemCallContactOnPhone = new System.Windows.Forms.ToolStripMenuItem();
            this.callContactOnDaltalorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.callContactOnMobileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.callContactOnPhoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblCreditValue = new System.Windows.Forms.Label();
            this.pnlMiddle = new System.Windows.Forms.Panel();
            this.picCloseTab = new System.Windows.Forms.Label();
            this.tabMessenger = new CustomTabControl();
            this.tabPageStart = new CustomStartTabPage();
            this.tabPageMessenger = new CustomImageTabPage();
            this.tabContacts = new System.Windows.Forms.TabControl();
            this._Images = new System.Windows.Forms.ImageList(this.components);
            this.tabPagePhone = new CustomTabPage();
            this.tabPageSMS = new CustomTabPage();
            this.tabPageLive = new CustomTabPage();
            this.tabPageHistory = new CustomTabPage();
            this.panelHistory = new System.Windows.Forms.Panel();
            this.pnlPeriod = new System.Windows.Forms.Panel();
            this.grpPeriod = new System.Windows.Forms.GroupBox();
            this.rdoThisYear = new System.Windows.Forms.RadioButton();
            this.rdoLastWeek = new System.Windows.Forms.RadioButton();
            this.rdoFullHistory = new System.Windows.Forms.RadioButton();
            this.rdoThisMonth = new System.Windows.Forms.RadioButton();
            this.rdoYesterday = new System.Windows.Forms.RadioButton();
            this.rdoToday = new System.Windows.Forms.RadioButton();
            this.img53x53 = new System.Windows.Forms.ImageList(this.components);
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.panelInfo = new System.Windows.Forms.Panel();
            this.groupBoxDetails = new System.Windows.Forms.GroupBox();
            this.txtDetails = new System.Windows.Forms.TextBox();
            this.error = new System.Windows.Forms.Label();
            this.grpPhones = new System.Windows.Forms.GroupBox();
            this.lblPhoneImage = new System.Windows.Forms.Label();
            this.lblMobileImage = new System.Windows.Forms.Label();
            this.fixedTel = new System.Windows.Forms.TextBox();
            this.mobileTel = new System.Windows.Forms.TextBox();
            this.grpAccounts = new System.Windows.Forms.GroupBox();
            this.pctWebCam = new System.Windows.Forms.PictureBox();
            this.aolName = new System.Windows.Forms.TextBox();
            this.googleName = new System.Windows.Forms.TextBox();
            this.msnName = new System.Windows.Forms.TextBox();
            this.yahooName = new System.Windows.Forms.TextBox();
            this.daltalorName = new System.Windows.Forms.TextBox();
            this.pctAOL = new System.Windows.Forms.PictureBox();
            this.pctGoogle = new System.Windows.Forms.PictureBox();
            this.pctYahoo = new System.Windows.Forms.PictureBox();
            this.pctMSN = new System.Windows.Forms.PictureBox();
            this.pctDaltalor = new System.Windows.Forms.PictureBox();
            this.lblAol = new System.Windows.Forms.Label();
            this.lblGoogle = new System.Windows.Forms.Label();
            this.lblMsn = new System.Windows.Forms.Label();
            this.lblYahoo = new System.Windows.Forms.Label();
            this.lblDaltalor = new System.Windows.Forms.Label();
            this.grpNames = new System.Windows.Forms.GroupBox();
            this.lastName = new System.Windows.Forms.TextBox();
            this.firstName = new System.Windows.Forms.TextBox();
            this.lblLastName = new System.Windows.Forms.Label();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.displayName = new System.Windows.Forms.TextBox();
            this.lblDisplayName = new System.Windows.Forms.Label();
            this.contextMenuStripTabs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCallInformations = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSelectedEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteDialledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMissedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAnswerdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMessengerShow = new System.Windows.Forms.MenuStrip();
            this.itmMessenger = new System.Windows.Forms.ToolStripMenuItem();
            this.itmSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.itmSignOut = new System.Windows.Forms.ToolStripMenuItem();
            this.itmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.itmContacts = new System.Windows.Forms.ToolStripMenuItem();
            this.itmAddContact = new System.Windows.Forms.ToolStripMenuItem();
            this.itmEditContact = new System.Windows.Forms.ToolStripMenuItem();
            this.itmDeleteContact = new System.Windows.Forms.ToolStripMenuItem();
            this.multipleDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitPersonContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.newGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.itmContactSendMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.itmDaltalor = new System.Windows.Forms.ToolStripMenuItem();
            this.itmYahoo = new System.Windows.Forms.ToolStripMenuItem();
            this.itmMSN = new System.Windows.Forms.ToolStripMenuItem();
            this.itmAOL = new System.Windows.Forms.ToolStripMenuItem();
            this.itmGoogleTalk = new System.Windows.Forms.ToolStripMenuItem();
            this.itmSendBroadcastMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.itmCallContactOnDaltalor = new System.Windows.Forms.ToolStripMenuItem();
            this.itmCallContactOnPhone = new System.Windows.Forms.ToolStripMenuItem();
            this.callContactOnPhoneToolStripMenuItm = new System.Windows.Forms.ToolStripMenuItem();
            this.callContactOnMobileToolStripMenuItm = new System.Windows.Forms.ToolStripMenuItem();
            this.SMSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.startConferenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.exportPhoneNumbersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importPhonesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itmViews = new System.Windows.Forms.ToolStripMenuItem();
            this.itmViewOfflineContacts = new System.Windows.Forms.ToolStripMenuItem();
            this.viewContactsIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.showHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.callHistroyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.messagesHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDetailedView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.DefaultApplicationSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itmActions = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.callForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hidePhoneIdentityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.itmStartWebcam = new System.Windows.Forms.ToolStripMenuItem();
            this.muteAllSoundsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itmHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.itmHowDoI = new System.Windows.Forms.ToolStripMenuItem();
            this.daltalorForumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itmAbout = new System.Windows.Forms.ToolStripMenuItem();
            this._contactImages = new System.Windows.Forms.ImageList(this.components);
            this.lstWait = new System.Windows.Forms.ImageList(this.components);
            this.timerCheckNetwork = new System.Windows.Forms.Timer(this.components);
            this.timerBlinkTab = new System.Windows.Forms.Timer(this.components);
            this.imgWebCam = new System.Windows.Forms.ImageList(this.components);
            this.timerRefreshSelContact = new System.Windows.Forms.Timer(this.components);
            this.panelDrag = new System.Windows.Forms.Panel();
            this.timerHideIdentity = new System.Windows.Forms.Timer(this.components);
            this.timerForwardSaveFinish = new System.Windows.Forms.Timer(this.components);
            this.panelDelay = new System.Windows.Forms.Panel();
            this.pictureBoxDelay = new System.Windows.Forms.PictureBox();
            this.timerInterface = new System.Windows.Forms.Timer(this.components);
            this.timerRefreshBalance = new System.Windows.Forms.Timer(this.components);
            this.timerChangeVideoCodec = new System.Windows.Forms.Timer(this.components);
            this.timerSMS = new System.Windows.Forms.Timer(this.components);
            this.timerSMSNotification = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogExport = new System.Windows.Forms.SaveFileDialog();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlTree = new System.Windows.Forms.Panel();
            this.contactsControl = new ZenvaBex.ContactsControl();
            this.hSplitLeft = new System.Windows.Forms.Splitter();
            this.panel1 = new RoundCornersPanel();
            this.pnlStatus = new Daltalor.CustomComponent.CustomPanel();
            this.imageStatus = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.cmbStatus = new CustomComboBox();
            this.picNumberStatus = new System.Windows.Forms.PictureBox();
            this.pnlOnlineImages = new System.Windows.Forms.FlowLayoutPanel();
            this.picOnlineStatus = new System.Windows.Forms.PictureBox();
            this.lblOnlineName = new System.Windows.Forms.Label();
            this.picAvatar = new Daltalor.Client.Controls.AvatarPictureBox();
            this.lblNumber = new System.Windows.Forms.Label();
            this.cmbNumber = new Daltalor.CustomComponent.CheckComboBox();
            this.lblPhoneOut = new System.Windows.Forms.LinkLabel();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.pnlLayout = new System.Windows.Forms.SplitContainer();
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.timerUpdateOnlineInfo = new System.Windows.Forms.Timer(this.components);
            this.lblMenuSep = new System.Windows.Forms.Label();
            this.tmrUpdateUi = new System.Windows.Forms.Timer(this.components);
            this.mnuMessengerHide.SuspendLayout();
            this.mnuContact.SuspendLayout();
            this.pnlMiddle.SuspendLayout();
            this.tabMessenger.SuspendLayout();
            this.tabPageMessenger.SuspendLayout();
            this.tabPageHistory.SuspendLayout();
            this.pnlPeriod.SuspendLayout();
            this.grpPeriod.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.groupBoxDetails.SuspendLayout();
            this.grpPhones.SuspendLayout();
            this.grpAccounts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctWebCam)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctAOL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctGoogle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctYahoo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctMSN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctDaltalor)).BeginInit();
            this.grpNames.SuspendLayout();
            this.contextMenuStripTabs.SuspendLayout();
            this.mnuCallInformations.SuspendLayout();
            this.mnuMessengerShow.SuspendLayout();
            this.panelDelay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDelay)).BeginInit();
            this.pnlLeft.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlTree.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picNumberStatus)).BeginInit();
            this.pnlOnlineImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOnlineStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAvatar)).BeginInit();
            this.pnlLayout.Panel1.SuspendLayout();
            this.pnlLayout.Panel2.SuspendLayout();
            this.pnlLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.White;
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 600);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(757, 118);
            this.pnlBottom.TabIndex = 8;
            // 
            // icoSystray
            // 
            this.icoSystray.ContextMenuStrip = this.mnuMessengerHide;
            this.icoSystray.Icon = ((System.Drawing.Icon)(resources.GetObject("icoSystray.Icon")));
            this.icoSystray.Text = "Daltalor";
            this.icoSystray.Visible = true;
            this.icoSystray.MouseClick += new System.Windows.Forms.MouseEventHandler(this.icoSystray_MouseClick);
            this.icoSystray.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.icoSystray_MouseDoubleClick);
            // 
            // mnuMessengerHide
            // 
            this.mnuMessengerHide.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemMenuHideRestore,
            this.toolStripSeparator6,
            this.statusToolStripMenuItem,
            this.itemMenuHideHomePage,
            this.toolStripSeparator7,
            this.itmMenuHideSignOut,
            this.itemMenuHideExit});
            this.mnuMessengerHide.Name = "mnuMessengerHide";
            this.mnuMessengerHide.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mnuMessengerHide.Size = new System.Drawing.Size(160, 126);
            // 
            // itemMenuHideRestore
            // 
            this.itemMenuHideRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.itemMenuHideRestore.Name = "itemMenuHideRestore";
            this.itemMenuHideRestore.Size = new System.Drawing.Size(159, 22);
            this.itemMenuHideRestore.Text = "Restore";
            this.itemMenuHideRestore.Click += new System.EventHandler(this.exitMenuHideRestore_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(156, 6);
            // 
            // statusToolStripMenuItem
            // 
            this.statusToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusInvisibleMenuItem,
            this.statusAvailableMenuItem,
            this.statusBusyMenuItem,
            this.statusOnPhoneMenuItem,
            this.statusNotatdeskMenuItem,
            this.statusNotinofficeMenuItem,
            this.statusOnvacationMenuItem,
            this.statusOuttolunchMenuItem,
            this.statusSteppedoutMenuItem});
            this.statusToolStripMenuItem.Name = "statusToolStripMenuItem";
            this.statusToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.statusToolStripMenuItem.Text = "Status";
            // 
            // statusInvisibleMenuItem
            // 
            this.statusInvisibleMenuItem.Name = "statusInvisibleMenuItem";
            this.statusInvisibleMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusInvisibleMenuItem.Text = "Invisible_";
            this.statusInvisibleMenuItem.Click += new System.EventHandler(this.statusInvisibleMenuItem_Click);
            // 
            // statusAvailableMenuItem
            // 
            this.statusAvailableMenuItem.Name = "statusAvailableMenuItem";
            this.statusAvailableMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusAvailableMenuItem.Text = "Available_";
            this.statusAvailableMenuItem.Click += new System.EventHandler(this.statusAvailableMenuItem_Click);
            // 
            // statusBusyMenuItem
            // 
            this.statusBusyMenuItem.Name = "statusBusyMenuItem";
            this.statusBusyMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusBusyMenuItem.Text = "Busy_";
            this.statusBusyMenuItem.Click += new System.EventHandler(this.statusBusyMenuItem_Click);
            // 
            // statusOnPhoneMenuItem
            // 
            this.statusOnPhoneMenuItem.Name = "statusOnPhoneMenuItem";
            this.statusOnPhoneMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusOnPhoneMenuItem.Text = "OnPhone_";
            this.statusOnPhoneMenuItem.Click += new System.EventHandler(this.statusOnPhoneMenuItem_Click);
            // 
            // statusNotatdeskMenuItem
            // 
            this.statusNotatdeskMenuItem.Name = "statusNotatdeskMenuItem";
            this.statusNotatdeskMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusNotatdeskMenuItem.Text = "Not at desk_";
            this.statusNotatdeskMenuItem.Click += new System.EventHandler(this.statusNotatdeskMenuItem_Click);
            // 
            // statusNotinofficeMenuItem
            // 
            this.statusNotinofficeMenuItem.Name = "statusNotinofficeMenuItem";
            this.statusNotinofficeMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusNotinofficeMenuItem.Text = "Not in office_";
            this.statusNotinofficeMenuItem.Click += new System.EventHandler(this.statusNotinofficeMenuItem_Click);
            // 
            // statusOnvacationMenuItem
            // 
            this.statusOnvacationMenuItem.Name = "statusOnvacationMenuItem";
            this.statusOnvacationMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusOnvacationMenuItem.Text = "On vacation_";
            this.statusOnvacationMenuItem.Click += new System.EventHandler(this.statusOnvacationMenuItem_Click);
            // 
            // statusOuttolunchMenuItem
            // 
            this.statusOuttolunchMenuItem.Name = "statusOuttolunchMenuItem";
            this.statusOuttolunchMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusOuttolunchMenuItem.Text = "Out to lunch_";
            this.statusOuttolunchMenuItem.Click += new System.EventHandler(this.statusOuttolunchMenuItem_Click);
            // 
            // statusSteppedoutMenuItem
            // 
            this.statusSteppedoutMenuItem.Name = "statusSteppedoutMenuItem";
            this.statusSteppedoutMenuItem.Size = new System.Drawing.Size(139, 22);
            this.statusSteppedoutMenuItem.Text = "Stepped out_";
            this.statusSteppedoutMenuItem.Click += new System.EventHandler(this.statusSteppedoutMenuItem_Click);
            // 
            // itemMenuHideHomePage
            // 
            this.itemMenuHideHomePage.Name = "itemMenuHideHomePage";
            this.itemMenuHideHomePage.Size = new System.Drawing.Size(159, 22);
            this.itemMenuHideHomePage.Text = "Daltalor home page";
            this.itemMenuHideHomePage.Click += new System.EventHandler(this.itemMenuHideHomePage_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(156, 6);
            // 
            // itmMenuHideSignOut
            // 
            this.itmMenuHideSignOut.Name = "itmMenuHideSignOut";
            this.itmMenuHideSignOut.Size = new System.Drawing.Size(159, 22);
            this.itmMenuHideSignOut.Text = "Sign Out";
            this.itmMenuHideSignOut.Click += new System.EventHandler(this.itmMenuHideSignOut_Click);
            // 
            // itemMenuHideExit
            // 
            this.itemMenuHideExit.Name = "itemMenuHideExit";
            this.itemMenuHideExit.Size = new System.Drawing.Size(159, 22);
            this.itemMenuHideExit.Text = "Exit";
            this.itemMenuHideExit.Click += new System.EventHandler(this.exitMenuHideExit_Click);
            // 
            // mnuContact
            // 
            this.mnuContact.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemContactEdit,
            this.itemContactDelete,
            this.toolStripSeparator2,
            this.itemContactSendMessageDaltalor,
            this.itemContactSendMessageYahoo,
            this.itemContactSendMessageMSN,
            this.itemContactSendMessageAOL,
            this.itemContactSendMessageGoogleTalk,
            this.toolStripSeparator3,
            this.itemCallContactOnDaltalor,
            this.itemCallContactOnPhone});
            this.mnuContact.Name = "mnuMessengerHide";
            this.mnuContact.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mnuContact.Size = new System.Drawing.Size(214, 214);
            // 
            // itemContactEdit
            // 
            this.itemContactEdit.Name = "itemContactEdit";
            this.itemContactEdit.Size = new System.Drawing.Size(213, 22);
            this.itemContactEdit.Text = "Edit Contact";
            this.itemContactEdit.Click += new System.EventHandler(this.itemContactEdit_Click);
            // 
            // itemContactDelete
            // 
            this.itemContactDelete.Name = "itemContactDelete";
            this.itemContactDelete.Size = new System.Drawing.Size(213, 22);
            this.itemContactDelete.Text = "Delete Contact";
            this.itemContactDelete.Click += new System.EventHandler(this.itemContactDelete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(210, 6);
            // 
            // itemContactSendMessageDaltalor
            // 
            this.itemContactSendMessageDaltalor.Name = "itemContactSendMessageDaltalor";
            this.itemContactSendMessageDaltalor.Size = new System.Drawing.Size(213, 22);
            this.itemContactSendMessageDaltalor.Text = "Send Message on Daltalor";
            // 
            // itemContactSendMessageYahoo
            // 
            this.itemContactSendMessageYahoo.Name = "itemContactSendMessageYahoo";
            this.itemContactSendMessageYahoo.Size = new System.Drawing.Size(213, 22);
            this.itemContactSendMessageYahoo.Text = "Send Message on Yahoo";
            // 
            // itemContactSendMessageMSN
            // 
            this.itemContactSendMessageMSN.Name = "itemContactSendMessageMSN";
            this.itemContactSendMessageMSN.Size = new System.Drawing.Size(213, 22);
            this.itemContactSendMessageMSN.Text = "Send Message on Msn";
            // 
            // itemContactSendMessageAOL
            // 
            this.itemContactSendMessageAOL.Name = "itemContactSendMessageAOL";
            this.itemContactSendMessageAOL.Size = new System.Drawing.Size(213, 22);
            this.itemContactSendMessageAOL.Text = "Send Message on AOL";
            // 
            // itemContactSendMessageGoogleTalk
            // 
            this.itemContactSendMessageGoogleTalk.Name = "itemContactSendMessageGoogleTalk";
            this.itemContactSendMessageGoogleTalk.Size = new System.Drawing.Size(213, 22);
            this.itemContactSendMessageGoogleTalk.Text = "Send Message on GoogleTalk";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(210, 6);
            // 
            // itemCallContactOnDaltalor
            // 
            this.itemCallContactOnDaltalor.Name = "itemCallContactOnDaltalor";
            this.itemCallContactOnDaltalor.Size = new System.Drawing.Size(213, 22);
            this.itemCallContactOnDaltalor.Text = "Call Contact on Daltalor";
            this.itemCallContactOnDaltalor.Click += new System.EventHandler(this.itmCallContactOnDaltalor_Click);
            // 
            // itemCallContactOnPhone
            // 
            this.itemCallContactOnPhone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.callContactOnDaltalorToolStripMenuItem,
            this.callContactOnMobileToolStripMenuItem,
            this.callContactOnPhoneToolStripMenuItem});
            this.itemCallContactOnPhone.Name = "itemCallContactOnPhone";
            this.itemCallContactOnPhone.Size = new System.Drawing.Size(213, 22);
            this.itemCallContactOnPhone.Text = "Call Contact on Phone";
            // 
            // callContactOnDaltalorToolStripMenuItem
            // 
            this.callContactOnDaltalorToolStripMenuItem.Name = "callContactOnDaltalorToolStripMenuItem";
            this.callContactOnDaltalorToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.callContactOnDaltalorToolStripMenuItem.Text = "Call Contact on Daltalor";
            this.callContactOnDaltalorToolStripMenuItem.Visible = false;
            // 
            // callContactOnMobileToolStripMenuItem
            // 
            this.callContactOnMobileToolStripMenuItem.Name = "callContactOnMobileToolStripMenuItem";
            this.callContactOnMobileToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.callContactOnMobileToolStripMenuItem.Text = "Call Contact On Mobile";
            // 
            // callContactOnPhoneToolStripMenuItem
            // 
            this.callContactOnPhoneToolStripMenuItem.Name = "callContactOnPhoneToolStripMenuItem";
            this.callContactOnPhoneToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.callContactOnPhoneToolStripMenuItem.Text = "Call Contact on Phone";
            // 
            // lblCreditValue
            // 
            this.lblCreditValue.BackColor = System.Drawing.Color.Transparent;
            this.lblCreditValue.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblCreditValue.ForeColor = System.Drawing.Color.Black;
            this.lblCreditValue.Location = new System.Drawing.Point(174, 44);
            this.lblCreditValue.Name = "lblCreditValue";
            this.lblCreditValue.Size = new System.Drawing.Size(56, 23);
            this.lblCreditValue.TabIndex = 20;
            this.lblCreditValue.Text = "€ 000.000";
            this.lblCreditValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.lblCreditValue, "Credit");
            this.lblCreditValue.Visible = false;
            // 
            // pnlMiddle
            // 
            this.pnlMiddle.BackColor = System.Drawing.Color.Transparent;
            this.pnlMiddle.Controls.Add(this.picCloseTab);
            this.pnlMiddle.Controls.Add(this.tabMessenger);
            this.pnlMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMiddle.Location = new System.Drawing.Point(0, 0);
            this.pnlMiddle.Name = "pnlMiddle";
            this.pnlMiddle.Size = new System.Drawing.Size(509, 574);
            this.pnlMiddle.TabIndex = 14;
            // 
            // picCloseTab
            // 
            this.picCloseTab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picCloseTab.BackColor = System.Drawing.Color.White;
            this.picCloseTab.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCloseTab.Image = global::Daltalor.Properties.Resources.close;
            this.picCloseTab.Location = new System.Drawing.Point(486, 84);
            this.picCloseTab.Name = "picCloseTab";
            this.picCloseTab.Size = new System.Drawing.Size(16, 17);
            this.picCloseTab.TabIndex = 4;
            this.picCloseTab.Visible = false;
            this.picCloseTab.Click += new System.EventHandler(this.picCloseTab_Click);
            // 
            // tabMessenger
            // 
            this.tabMessenger.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMessenger.BelowTextOffset = 12;
            this.tabMessenger.Controls.Add(this.tabPageStart);
            this.tabMessenger.Controls.Add(this.tabPageMessenger);
            this.tabMessenger.Controls.Add(this.tabPagePhone);
            this.tabMessenger.Controls.Add(this.tabPageSMS);
            this.tabMessenger.Controls.Add(this.tabPageLive);
            this.tabMessenger.Controls.Add(this.tabPageHistory);
            this.tabMessenger.CornerSize = 10;
            this.tabMessenger.ImageList = this.img53x53;
            this.tabMessenger.ItemSize = new System.Drawing.Size(70, 77);
            this.tabMessenger.Location = new System.Drawing.Point(0, 0);
            this.tabMessenger.Name = "tabMessenger";
            this.tabMessenger.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tabMessenger.SelectedImageList = null;
            this.tabMessenger.SelectedIndex = 0;
            this.tabMessenger.Size = new System.Drawing.Size(509, 571);
            this.tabMessenger.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabMessenger.StripeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(40)))), ((int)(((byte)(60)))));
            this.tabMessenger.StripeHeight = 6;
            this.tabMessenger.TabIndex = 5;
            this.tabMessenger.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabMessenger_Selected);
            this.tabMessenger.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabMessenger_DrawItem);
            this.tabMessenger.SelectedIndexChanged += new System.EventHandler(this.tabMessenger_SelectedIndexChanged);
            // 
            // tabPageStart
            // 
            this.tabPageStart.BackColor = System.Drawing.Color.White;
            this.tabPageStart.CornerSize = 10;
            this.tabPageStart.ForeColorIdle = System.Drawing.Color.Black;
            this.tabPageStart.ForeColorSelected = System.Drawing.Color.SteelBlue;
            this.tabPageStart.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.tabPageStart.HoverBackColor = System.Drawing.Color.Gainsboro;
            this.tabPageStart.IdleBackColor = System.Drawing.Color.White;
            this.tabPageStart.ImageIndex = 0;
            this.tabPageStart.IsHovered = false;
            this.tabPageStart.Location = new System.Drawing.Point(4, 81);
            this.tabPageStart.Name = "tabPageStart";
            this.tabPageStart.Size = new System.Drawing.Size(501, 486);
            this.tabPageStart.TabIndex = 4;
            this.tabPageStart.Text = "";
            this.tabPageStart.UseVisualStyleBackColor = true;
            // 
            // tabPageMessenger
            // 
            this.tabPageMessenger.BackColor = System.Drawing.Color.White;
            this.tabPageMessenger.Controls.Add(this.tabContacts);
            this.tabPageMessenger.ExtraImage = global::Daltalor.Properties.Resources.aplicatii_tree_up;
            this.tabPageMessenger.ExtraText = "Aplicatii";
            this.tabPageMessenger.ForeColorIdle = System.Drawing.Color.Black;
            this.tabPageMessenger.ForeColorSelected = System.Drawing.Color.SteelBlue;
            this.tabPageMessenger.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.tabPageMessenger.HoverBackColor = System.Drawing.Color.Gainsboro;
            this.tabPageMessenger.IdleBackColor = System.Drawing.Color.White;
            this.tabPageMessenger.ImageIndex = 1;
            this.tabPageMessenger.IsHovered = false;
            this.tabPageMessenger.Location = new System.Drawing.Point(4, 81);
            this.tabPageMessenger.Name = "tabPageMessenger";
            this.tabPageMessenger.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMessenger.Size = new System.Drawing.Size(501, 486);
            this.tabPageMessenger.TabIndex = 0;
            this.tabPageMessenger.Text = "";
            this.tabPageMessenger.UseVisualStyleBackColor = true;
            // 
            // tabContacts
            // 
            this.tabContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabContacts.HotTrack = true;
            this.tabContacts.ImageList = this._Images;
            this.tabContacts.Location = new System.Drawing.Point(3, 3);
            this.tabContacts.Margin = new System.Windows.Forms.Padding(0);
            this.tabContacts.Multiline = true;
            this.tabContacts.Name = "tabContacts";
            this.tabContacts.Padding = new System.Drawing.Point(0, 0);
            this.tabContacts.SelectedIndex = 0;
            this.tabContacts.Size = new System.Drawing.Size(495, 480);
            this.tabContacts.TabIndex = 11;
            this.tabContacts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabContact_MouseDown);
            this.tabContacts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabContact_MouseUp);
            this.tabContacts.SelectedIndexChanged += new System.EventHandler(this.tabContact_SelectedIndexChanged);
            // 
            // _Images
            // 
            this._Images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_Images.ImageStream")));
            this._Images.TransparentColor = System.Drawing.Color.Transparent;
            this._Images.Images.SetKeyName(0, "");
            this._Images.Images.SetKeyName(1, "daltalorTree.ico");
            this._Images.Images.SetKeyName(2, "daltalorTreeDis.ico");
            this._Images.Images.SetKeyName(3, "");
            this._Images.Images.SetKeyName(4, "folder.png");
            this._Images.Images.SetKeyName(5, "yfavicon.ico");
            this._Images.Images.SetKeyName(6, "services.ico");
            this._Images.Images.SetKeyName(7, "MSN.ICO");
            this._Images.Images.SetKeyName(8, "msn.gif");
            this._Images.Images.SetKeyName(9, "AIM.jpg");
            this._Images.Images.SetKeyName(10, "AIM1.jpg");
            this._Images.Images.SetKeyName(11, "google.bmp");
            this._Images.Images.SetKeyName(12, "google2.bmp");
            // 
            // tabPagePhone
            // 
            this.tabPagePhone.BackColor = System.Drawing.Color.White;
            this.tabPagePhone.ForeColorIdle = System.Drawing.Color.Black;
            this.tabPagePhone.ForeColorSelected = System.Drawing.Color.SteelBlue;
            this.tabPagePhone.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.tabPagePhone.HoverBackColor = System.Drawing.Color.Gainsboro;
            this.tabPagePhone.IdleBackColor = System.Drawing.Color.White;
            this.tabPagePhone.ImageIndex = 2;
            this.tabPagePhone.IsHovered = false;
            this.tabPagePhone.Location = new System.Drawing.Point(4, 81);
            this.tabPagePhone.Name = "tabPagePhone";
            this.tabPagePhone.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePhone.Size = new System.Drawing.Size(501, 486);
            this.tabPagePhone.TabIndex = 1;
            this.tabPagePhone.Text = "";
            this.tabPagePhone.UseVisualStyleBackColor = true;
            // 
            // tabPageSMS
            // 
            this.tabPageSMS.BackColor = System.Drawing.Color.Transparent;
            this.tabPageSMS.ForeColorIdle = System.Drawing.Color.Black;
            this.tabPageSMS.ForeColorSelected = System.Drawing.Color.SteelBlue;
            this.tabPageSMS.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.tabPageSMS.HoverBackColor = System.Drawing.Color.Gainsboro;
            this.tabPageSMS.IdleBackColor = System.Drawing.Color.White;
            this.tabPageSMS.ImageIndex = 3;
            this.tabPageSMS.IsHovered = false;
            this.tabPageSMS.Location = new System.Drawing.Point(4, 81);
            this.tabPageSMS.Name = "tabPageSMS";
            this.tabPageSMS.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSMS.Size = new System.Drawing.Size(501, 486);
            this.tabPageSMS.TabIndex = 5;
            this.tabPageSMS.Text = "";
            this.tabPageSMS.UseVisualStyleBackColor = true;
            // 
            // tabPageLive
            // 
            this.tabPageLive.BackColor = System.Drawing.Color.White;
            this.tabPageLive.ForeColorIdle = System.Drawing.Color.Black;
            this.tabPageLive.ForeColorSelected = System.Drawing.Color.SteelBlue;
            this.tabPageLive.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.tabPageLive.HoverBackColor = System.Drawing.Color.Gainsboro;
            this.tabPageLive.IdleBackColor = System.Drawing.Color.White;
            this.tabPageLive.ImageIndex = 4;
            this.tabPageLive.IsHovered = false;
            this.tabPageLive.Location = new System.Drawing.Point(4, 81);
            this.tabPageLive.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageLive.Name = "tabPageLive";
            this.tabPageLive.Size = new System.Drawing.Size(501, 486);
            this.tabPageLive.TabIndex = 2;
            this.tabPageLive.Text = "";
            this.tabPageLive.UseVisualStyleBackColor = true;
            // 
            // tabPageHistory
            // 
            this.tabPageHistory.BackColor = System.Drawing.Color.White;
            this.tabPageHistory.Controls.Add(this.panelHistory);
            this.tabPageHistory.Controls.Add(this.pnlPeriod);
            this.tabPageHistory.ForeColorIdle = System.Drawing.Color.Black;
            this.tabPageHistory.ForeColorSelected = System.Drawing.Color.SteelBlue;
            this.tabPageHistory.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.tabPageHistory.HoverBackColor = System.Drawing.Color.Gainsboro;
            this.tabPageHistory.IdleBackColor = System.Drawing.Color.White;
            this.tabPageHistory.ImageIndex = 5;
            this.tabPageHistory.IsHovered = false;
            this.tabPageHistory.Location = new System.Drawing.Point(4, 81);
            this.tabPageHistory.Name = "tabPageHistory";
            this.tabPageHistory.Size = new System.Drawing.Size(501, 486);
            this.tabPageHistory.TabIndex = 3;
            this.tabPageHistory.Text = "";
            this.tabPageHistory.UseVisualStyleBackColor = true;
            // 
            // panelHistory
            // 
            this.panelHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHistory.Location = new System.Drawing.Point(0, 0);
            this.panelHistory.Name = "panelHistory";
            this.panelHistory.Size = new System.Drawing.Size(501, 371);
            this.panelHistory.TabIndex = 5;
            // 
            // pnlPeriod
            // 
            this.pnlPeriod.Controls.Add(this.grpPeriod);
            this.pnlPeriod.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPeriod.Location = new System.Drawing.Point(0, 371);
            this.pnlPeriod.Name = "pnlPeriod";
            this.pnlPeriod.Size = new System.Drawing.Size(501, 115);
            this.pnlPeriod.TabIndex = 4;
            // 
            // grpPeriod
            // 
            this.grpPeriod.Controls.Add(this.rdoThisYear);
            this.grpPeriod.Controls.Add(this.rdoLastWeek);
            this.grpPeriod.Controls.Add(this.rdoFullHistory);
            this.grpPeriod.Controls.Add(this.rdoThisMonth);
            this.grpPeriod.Controls.Add(this.rdoYesterday);
            this.grpPeriod.Controls.Add(this.rdoToday);
            this.grpPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPeriod.Location = new System.Drawing.Point(0, 0);
            this.grpPeriod.Name = "grpPeriod";
            this.grpPeriod.Size = new System.Drawing.Size(501, 115);
            this.grpPeriod.TabIndex = 0;
            this.grpPeriod.TabStop = false;
            this.grpPeriod.Text = " Period ";
            // 
            // rdoThisYear
            // 
            this.rdoThisYear.Location = new System.Drawing.Point(313, 70);
            this.rdoThisYear.Name = "rdoThisYear";
            this.rdoThisYear.Size = new System.Drawing.Size(88, 20);
            this.rdoThisYear.TabIndex = 25;
            this.rdoThisYear.Tag = "365";
            this.rdoThisYear.Text = "Last Year";
            this.rdoThisYear.UseVisualStyleBackColor = true; 
            this.rdoThisYear.CheckedChanged += new System.EventHandler(this.History_CheckedChanged);
            // 
            // rdoLastWeek
            // 
            this.rdoLastWeek.Location = new System.Drawing.Point(15, 70);
            this.rdoLastWeek.Name = "rdoLastWeek";
            this.rdoLastWeek.Size = new System.Drawing.Size(148, 20);
            this.rdoLastWeek.TabIndex = 23;
            this.rdoLastWeek.Tag = "7";
            this.rdoLastWeek.Text = "Ultima saptamana";
            this.rdoLastWeek.UseVisualStyleBackColor = true;
            this.rdoLastWeek.CheckedChanged += new System.EventHandler(this.History_CheckedChanged);
            // 
            // rdoFullHistory
            // 
            this.rdoFullHistory.Checked = true;
            this.rdoFullHistory.Location = new System.Drawing.Point(15, 30);
            this.rdoFullHistory.Name = "rdoFullHistory";
            this.rdoFullHistory.Size = new System.Drawing.Size(148, 20);
            this.rdoFullHistory.TabIndex = 26;
            this.rdoFullHistory.TabStop = true;
            this.rdoFullHistory.Tag = "10000";
            this.rdoFullHistory.Text = "Full History";
            this.rdoFullHistory.UseVisualStyleBackColor = true;
            this.rdoFullHistory.CheckedChanged += new System.EventHandler(this.History_CheckedChanged);
            // 
            // rdoThisMonth
            // 
            this.rdoThisMonth.Location = new System.Drawing.Point(169, 70);
            this.rdoThisMonth.Name = "rdoThisMonth";
            this.rdoThisMonth.Size = new System.Drawing.Size(132, 20);
            this.rdoThisMonth.TabIndex = 24;
            this.rdoThisMonth.Tag = "30";
            this.rdoThisMonth.Text = "Last Month";
            this.rdoThisMonth.UseVisualStyleBackColor = true;
            this.rdoThisMonth.CheckedChanged += new System.EventHandler(this.History_CheckedChanged);
            // 
            // rdoYesterday
            // 
            this.rdoYesterday.Location = new System.Drawing.Point(313, 30);
            this.rdoYesterday.Name = "rdoYesterday";
            this.rdoYesterday.Size = new System.Drawing.Size(88, 20);
            this.rdoYesterday.TabIndex = 21;
            this.rdoYesterday.Tag = "2";
            this.rdoYesterday.Text = "Yesterday";
            this.rdoYesterday.UseVisualStyleBackColor = true;
            this.rdoYesterday.CheckedChanged += new System.EventHandler(this.History_CheckedChanged);
            // 
            // rdoToday
            // 
            this.rdoToday.Location = new System.Drawing.Point(169, 30);
            this.rdoToday.Name = "rdoToday";
            this.rdoToday.Size = new System.Drawing.Size(132, 20);
            this.rdoToday.TabIndex = 22;
            this.rdoToday.Tag = "1";
            this.rdoToday.Text = "Today";
            this.rdoToday.UseVisualStyleBackColor = true;
            this.rdoToday.CheckedChanged += new System.EventHandler(this.History_CheckedChanged);
            // 
            // img53x53
            // 
            this.img53x53.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img53x53.ImageStream")));
            this.img53x53.TransparentColor = System.Drawing.Color.Transparent;
            this.img53x53.Images.SetKeyName(0, "start.png");
            this.img53x53.Images.SetKeyName(1, "messenger.png");
            this.img53x53.Images.SetKeyName(2, "telefon.png");
            this.img53x53.Images.SetKeyName(3, "sms.png");
            this.img53x53.Images.SetKeyName(4, "divertisment.png");
            this.img53x53.Images.SetKeyName(5, "istoric.png");
            this.img53x53.Images.SetKeyName(6, "start_sel.png");
            this.img53x53.Images.SetKeyName(7, "messenger_sel.png");
            this.img53x53.Images.SetKeyName(8, "telefon_sel.png");
            this.img53x53.Images.SetKeyName(9, "sms_sel.png");
            this.img53x53.Images.SetKeyName(10, "divertisment_sel.png");
            this.img53x53.Images.SetKeyName(11, "istoric_sel.png");
            // 
            // img16x16
            // 
            this.img16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img16x16.ImageStream")));
            this.img16x16.TransparentColor = System.Drawing.Color.White;
            this.img16x16.Images.SetKeyName(0, "close0.jpg");
            this.img16x16.Images.SetKeyName(1, "close1.png");
            this.img16x16.Images.SetKeyName(2, "close2.png");
            this.img16x16.Images.SetKeyName(3, "close3.png");
            this.img16x16.Images.SetKeyName(4, "details.png");
            this.img16x16.Images.SetKeyName(5, "phone.bmp");
            this.img16x16.Images.SetKeyName(6, "live.png");
            this.img16x16.Images.SetKeyName(7, "history.png");
            this.img16x16.Images.SetKeyName(8, "daltalor.bmp");
            this.img16x16.Images.SetKeyName(9, "pstn.gif");
            this.img16x16.Images.SetKeyName(10, "sip.gif");
            this.img16x16.Images.SetKeyName(11, "_close0.png");
            this.img16x16.Images.SetKeyName(12, "users2.png");
            this.img16x16.Images.SetKeyName(13, "telephone.png");
            this.img16x16.Images.SetKeyName(14, "mobilephone1.png");
            this.img16x16.Images.SetKeyName(15, "message.png");
            this.img16x16.Images.SetKeyName(16, "messages.png");
            this.img16x16.Images.SetKeyName(17, "mobilephone1.png");
            this.img16x16.Images.SetKeyName(18, "message.bmp");
            this.img16x16.Images.SetKeyName(19, "messages.png");
            this.img16x16.Images.SetKeyName(20, "environment.png");
            this.img16x16.Images.SetKeyName(21, "history.png");
            this.img16x16.Images.SetKeyName(22, "book_open.png");
            this.img16x16.Images.SetKeyName(23, "box.png");
            this.img16x16.Images.SetKeyName(24, "cabinet.png");
            this.img16x16.Images.SetKeyName(25, "home.bmp");
            this.img16x16.Images.SetKeyName(26, "scroll.png");
            this.img16x16.Images.SetKeyName(27, "phone.bmp");
            this.img16x16.Images.SetKeyName(28, "Copy of phone.bmp");
            this.img16x16.Images.SetKeyName(29, "telefon-up.png");
            this.img16x16.Images.SetKeyName(30, "chat.png");
            this.img16x16.Images.SetKeyName(31, "divertisment.png");
            this.img16x16.Images.SetKeyName(32, "istoric.png");
            this.img16x16.Images.SetKeyName(33, "messenger.png");
            this.img16x16.Images.SetKeyName(34, "sms.png");
            this.img16x16.Images.SetKeyName(35, "start.png");
            this.img16x16.Images.SetKeyName(36, "telefon.png");
            // 
            // panelInfo
            // 
            this.panelInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelInfo.BackColor = System.Drawing.Color.Transparent;
            this.panelInfo.Controls.Add(this.groupBoxDetails);
            this.panelInfo.Controls.Add(this.error);
            this.panelInfo.Controls.Add(this.grpPhones);
            this.panelInfo.Controls.Add(this.grpAccounts);
            this.panelInfo.Controls.Add(this.grpNames);
            this.panelInfo.Location = new System.Drawing.Point(49, 6);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(377, 359);
            this.panelInfo.TabIndex = 0;
            // 
            // groupBoxDetails
            // 
            this.groupBoxDetails.Controls.Add(this.txtDetails);
            this.groupBoxDetails.Location = new System.Drawing.Point(4, 258);
            this.groupBoxDetails.Name = "groupBoxDetails";
            this.groupBoxDetails.Size = new System.Drawing.Size(362, 45);
            this.groupBoxDetails.TabIndex = 55;
            this.groupBoxDetails.TabStop = false;
            this.groupBoxDetails.Text = "groupBox1";
            // 
            // txtDetails
            // 
            this.txtDetails.Enabled = false;
            this.txtDetails.Location = new System.Drawing.Point(26, 19);
            this.txtDetails.MaxLength = 256;
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.Size = new System.Drawing.Size(306, 20);
            this.txtDetails.TabIndex = 51;
            // 
            // error
            // 
            this.error.AutoSize = true;
            this.error.ForeColor = System.Drawing.Color.Red;
            this.error.Location = new System.Drawing.Point(139, 383);
            this.error.Name = "error";
            this.error.Size = new System.Drawing.Size(0, 13);
            this.error.TabIndex = 52;
            // 
            // grpPhones
            // 
            this.grpPhones.Controls.Add(this.lblPhoneImage);
            this.grpPhones.Controls.Add(this.lblMobileImage);
            this.grpPhones.Controls.Add(this.fixedTel);
            this.grpPhones.Controls.Add(this.mobileTel);
            this.grpPhones.Location = new System.Drawing.Point(3, 303);
            this.grpPhones.Name = "grpPhones";
            this.grpPhones.Size = new System.Drawing.Size(363, 44);
            this.grpPhones.TabIndex = 51;
            this.grpPhones.TabStop = false;
            this.grpPhones.Text = "groupBox2";
            // 
            // lblPhoneImage
            // 
            this.lblPhoneImage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblPhoneImage.Image = ((System.Drawing.Image)(resources.GetObject("lblPhoneImage.Image")));
            this.lblPhoneImage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPhoneImage.Location = new System.Drawing.Point(17, 17);
            this.lblPhoneImage.Name = "lblPhoneImage";
            this.lblPhoneImage.Size = new System.Drawing.Size(37, 13);
            this.lblPhoneImage.TabIndex = 48;
            this.lblPhoneImage.Text = "+";
            this.lblPhoneImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMobileImage
            // 
            this.lblMobileImage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMobileImage.Image = ((System.Drawing.Image)(resources.GetObject("lblMobileImage.Image")));
            this.lblMobileImage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMobileImage.Location = new System.Drawing.Point(179, 17);
            this.lblMobileImage.Name = "lblMobileImage";
            this.lblMobileImage.Size = new System.Drawing.Size(37, 13);
            this.lblMobileImage.TabIndex = 47;
            this.lblMobileImage.Text = "+";
            this.lblMobileImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fixedTel
            // 
            this.fixedTel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.fixedTel.Enabled = false;
            this.fixedTel.Location = new System.Drawing.Point(60, 14);
            this.fixedTel.Name = "fixedTel";
            this.fixedTel.Size = new System.Drawing.Size(117, 20);
            this.fixedTel.TabIndex = 11;
            // 
            // mobileTel
            // 
            this.mobileTel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mobileTel.Enabled = false;
            this.mobileTel.Location = new System.Drawing.Point(222, 14);
            this.mobileTel.Name = "mobileTel";
            this.mobileTel.Size = new System.Drawing.Size(121, 20);
            this.mobileTel.TabIndex = 10;
            // 
            // grpAccounts
            // 
            this.grpAccounts.Controls.Add(this.pctWebCam);
            this.grpAccounts.Controls.Add(this.aolName);
            this.grpAccounts.Controls.Add(this.googleName);
            this.grpAccounts.Controls.Add(this.msnName);
            this.grpAccounts.Controls.Add(this.yahooName);
            this.grpAccounts.Controls.Add(this.daltalorName);
            this.grpAccounts.Controls.Add(this.pctAOL);
            this.grpAccounts.Controls.Add(this.pctGoogle);
            this.grpAccounts.Controls.Add(this.pctYahoo);
            this.grpAccounts.Controls.Add(this.pctMSN);
            this.grpAccounts.Controls.Add(this.pctDaltalor);
            this.grpAccounts.Controls.Add(this.lblAol);
            this.grpAccounts.Controls.Add(this.lblGoogle);
            this.grpAccounts.Controls.Add(this.lblMsn);
            this.grpAccounts.Controls.Add(this.lblYahoo);
            this.grpAccounts.Controls.Add(this.lblDaltalor);
            this.grpAccounts.Location = new System.Drawing.Point(3, 92);
            this.grpAccounts.Name = "grpAccounts";
            this.grpAccounts.Size = new System.Drawing.Size(363, 165);
            this.grpAccounts.TabIndex = 50;
            this.grpAccounts.TabStop = false;
            this.grpAccounts.Text = "groupBox1";
            // 
            // pctWebCam
            // 
            this.pctWebCam.Location = new System.Drawing.Point(340, 19);
            this.pctWebCam.Name = "pctWebCam";
            this.pctWebCam.Size = new System.Drawing.Size(16, 16);
            this.pctWebCam.TabIndex = 50;
            this.pctWebCam.TabStop = false;
            // 
            // aolName
            // 
            this.aolName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.aolName.Enabled = false;
            this.aolName.Location = new System.Drawing.Point(105, 139);
            this.aolName.Name = "aolName";
            this.aolName.Size = new System.Drawing.Size(230, 20);
            this.aolName.TabIndex = 9;
            // 
            // googleName
            // 
            this.googleName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.googleName.Enabled = false;
            this.googleName.Location = new System.Drawing.Point(105, 108);
            this.googleName.Name = "googleName";
            this.googleName.Size = new System.Drawing.Size(230, 20);
            this.googleName.TabIndex = 8;
            // 
            // msnName
            // 
            this.msnName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.msnName.Enabled = false;
            this.msnName.Location = new System.Drawing.Point(105, 77);
            this.msnName.Name = "msnName";
            this.msnName.Size = new System.Drawing.Size(230, 20);
            this.msnName.TabIndex = 7;
            // 
            // yahooName
            // 
            this.yahooName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.yahooName.Enabled = false;
            this.yahooName.Location = new System.Drawing.Point(105, 49);
            this.yahooName.Name = "yahooName";
            this.yahooName.Size = new System.Drawing.Size(230, 20);
            this.yahooName.TabIndex = 6;
            // 
            // daltalorName
            // 
            this.daltalorName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.daltalorName.Enabled = false;
            this.daltalorName.Location = new System.Drawing.Point(105, 19);
            this.daltalorName.Name = "daltalorName";
            this.daltalorName.Size = new System.Drawing.Size(230, 20);
            this.daltalorName.TabIndex = 5;
            // 
            // pctAOL
            // 
            this.pctAOL.ErrorImage = null;
            this.pctAOL.Image = ((System.Drawing.Image)(resources.GetObject("pctAOL.Image")));
            this.pctAOL.InitialImage = ((System.Drawing.Image)(resources.GetObject("pctAOL.InitialImage")));
            this.pctAOL.Location = new System.Drawing.Point(12, 136);
            this.pctAOL.Name = "pctAOL";
            this.pctAOL.Size = new System.Drawing.Size(24, 24);
            this.pctAOL.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pctAOL.TabIndex = 38;
            this.pctAOL.TabStop = false;
            // 
            // pctGoogle
            // 
            this.pctGoogle.Image = ((System.Drawing.Image)(resources.GetObject("pctGoogle.Image")));
            this.pctGoogle.Location = new System.Drawing.Point(12, 106);
            this.pctGoogle.Name = "pctGoogle";
            this.pctGoogle.Size = new System.Drawing.Size(24, 24);
            this.pctGoogle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pctGoogle.TabIndex = 42;
            this.pctGoogle.TabStop = false;
            // 
            // pctYahoo
            // 
            this.pctYahoo.Image = ((System.Drawing.Image)(resources.GetObject("pctYahoo.Image")));
            this.pctYahoo.Location = new System.Drawing.Point(12, 46);
            this.pctYahoo.Name = "pctYahoo";
            this.pctYahoo.Size = new System.Drawing.Size(24, 24);
            this.pctYahoo.TabIndex = 41;
            this.pctYahoo.TabStop = false;
            // 
            // pctMSN
            // 
            this.pctMSN.Image = ((System.Drawing.Image)(resources.GetObject("pctMSN.Image")));
            this.pctMSN.Location = new System.Drawing.Point(12, 76);
            this.pctMSN.Name = "pctMSN";
            this.pctMSN.Size = new System.Drawing.Size(24, 24);
            this.pctMSN.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pctMSN.TabIndex = 40;
            this.pctMSN.TabStop = false;
            // 
            // pctDaltalor
            // 
            this.pctDaltalor.Image = ((System.Drawing.Image)(resources.GetObject("pctDaltalor.Image")));
            this.pctDaltalor.Location = new System.Drawing.Point(12, 16);
            this.pctDaltalor.Name = "pctDaltalor";
            this.pctDaltalor.Size = new System.Drawing.Size(24, 24);
            this.pctDaltalor.TabIndex = 39;
            this.pctDaltalor.TabStop = false;
            // 
            // lblAol
            // 
            this.lblAol.Location = new System.Drawing.Point(43, 136);
            this.lblAol.Name = "lblAol";
            this.lblAol.Size = new System.Drawing.Size(60, 24);
            this.lblAol.TabIndex = 37;
            this.lblAol.Text = "AOL:";
            this.lblAol.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblGoogle
            // 
            this.lblGoogle.Location = new System.Drawing.Point(43, 104);
            this.lblGoogle.Name = "lblGoogle";
            this.lblGoogle.Size = new System.Drawing.Size(60, 26);
            this.lblGoogle.TabIndex = 36;
            this.lblGoogle.Text = "Google:";
            this.lblGoogle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMsn
            // 
            this.lblMsn.Location = new System.Drawing.Point(48, 74);
            this.lblMsn.Name = "lblMsn";
            this.lblMsn.Size = new System.Drawing.Size(55, 26);
            this.lblMsn.TabIndex = 35;
            this.lblMsn.Text = "MSN:";
            this.lblMsn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblYahoo
            // 
            this.lblYahoo.Location = new System.Drawing.Point(43, 46);
            this.lblYahoo.Name = "lblYahoo";
            this.lblYahoo.Size = new System.Drawing.Size(60, 24);
            this.lblYahoo.TabIndex = 34;
            this.lblYahoo.Text = "Yahoo:";
            this.lblYahoo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDaltalor
            // 
            this.lblDaltalor.Location = new System.Drawing.Point(43, 16);
            this.lblDaltalor.Name = "lblDaltalor";
            this.lblDaltalor.Size = new System.Drawing.Size(60, 24);
            this.lblDaltalor.TabIndex = 33;
            this.lblDaltalor.Text = "Daltalor:";
            this.lblDaltalor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpNames
            // 
            this.grpNames.Controls.Add(this.lastName);
            this.grpNames.Controls.Add(this.firstName);
            this.grpNames.Controls.Add(this.lblLastName);
            this.grpNames.Controls.Add(this.lblFirstName);
            this.grpNames.Controls.Add(this.displayName);
            this.grpNames.Controls.Add(this.lblDisplayName);
            this.grpNames.Location = new System.Drawing.Point(3, 3);
            this.grpNames.Name = "grpNames";
            this.grpNames.Size = new System.Drawing.Size(363, 89);
            this.grpNames.TabIndex = 49;
            this.grpNames.TabStop = false;
            this.grpNames.Text = "groupBox1";
            // 
            // lastName
            // 
            this.lastName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lastName.Enabled = false;
            this.lastName.Location = new System.Drawing.Point(105, 62);
            this.lastName.Name = "lastName";
            this.lastName.Size = new System.Drawing.Size(156, 20);
            this.lastName.TabIndex = 3;
            // 
            // firstName
            // 
            this.firstName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.firstName.Enabled = false;
            this.firstName.Location = new System.Drawing.Point(105, 38);
            this.firstName.Name = "firstName";
            this.firstName.Size = new System.Drawing.Size(156, 20);
            this.firstName.TabIndex = 2;
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new System.Drawing.Point(9, 65);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(59, 13);
            this.lblLastName.TabIndex = 36;
            this.lblLastName.Text = "Last name:";
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(9, 41);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(58, 13);
            this.lblFirstName.TabIndex = 35;
            this.lblFirstName.Text = "First name:";
            // 
            // displayName
            // 
            this.displayName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.displayName.Enabled = false;
            this.displayName.Location = new System.Drawing.Point(105, 14);
            this.displayName.Name = "displayName";
            this.displayName.Size = new System.Drawing.Size(156, 20);
            this.displayName.TabIndex = 1;
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.AutoSize = true;
            this.lblDisplayName.Location = new System.Drawing.Point(9, 17);
            this.lblDisplayName.Name = "lblDisplayName";
            this.lblDisplayName.Size = new System.Drawing.Size(73, 13);
            this.lblDisplayName.TabIndex = 1;
            this.lblDisplayName.Text = "Display name:";
            // 
            // contextMenuStripTabs
            // 
            this.contextMenuStripTabs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem});
            this.contextMenuStripTabs.Name = "contextMenuStripTabs";
            this.contextMenuStripTabs.Size = new System.Drawing.Size(101, 26);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.closeToolStripMenuItem.Image = global::Daltalor.Properties.Resources.close_menu;
            this.closeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // mnuCallInformations
            // 
            this.mnuCallInformations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteEntryToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.mnuCallInformations.Name = "contextMenuStrip1";
            this.mnuCallInformations.Size = new System.Drawing.Size(106, 48);
            // 
            // deleteEntryToolStripMenuItem
            // 
            this.deleteEntryToolStripMenuItem.Name = "deleteEntryToolStripMenuItem";
            this.deleteEntryToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.deleteEntryToolStripMenuItem.Text = "Call";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSelectedEntryToolStripMenuItem,
            this.deleteAllToolStripMenuItem,
            this.deleteDialledToolStripMenuItem,
            this.deleteMissedToolStripMenuItem,
            this.deleteAnswerdToolStripMenuItem});
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // deleteSelectedEntryToolStripMenuItem
            // 
            this.deleteSelectedEntryToolStripMenuItem.Name = "deleteSelectedEntryToolStripMenuItem";
            this.deleteSelectedEntryToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.deleteSelectedEntryToolStripMenuItem.Text = "Delete Selected Entry";
            // 
            // deleteAllToolStripMenuItem
            // 
            this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
            this.deleteAllToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.deleteAllToolStripMenuItem.Text = "Delete All";
            // 
            // deleteDialledToolStripMenuItem
            // 
            this.deleteDialledToolStripMenuItem.Name = "deleteDialledToolStripMenuItem";
            this.deleteDialledToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.deleteDialledToolStripMenuItem.Text = "Delete Dialled";
            // 
            // deleteMissedToolStripMenuItem
            // 
            this.deleteMissedToolStripMenuItem.Name = "deleteMissedToolStripMenuItem";
            this.deleteMissedToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.deleteMissedToolStripMenuItem.Text = "Delete Missed";
            // 
            // deleteAnswerdToolStripMenuItem
            // 
            this.deleteAnswerdToolStripMenuItem.Name = "deleteAnswerdToolStripMenuItem";
            this.deleteAnswerdToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.deleteAnswerdToolStripMenuItem.Text = "Delete Answerd";
            this.PhoneControl.SetCallMenu(this.mnuCallInformations, this.deleteEntryToolStripMenuItem, this.deleteSelectedEntryToolStripMenuItem, this.deleteAllToolStripMenuItem, this.deleteDialledToolStripMenuItem, this.deleteMissedToolStripMenuItem, this.deleteAnswerdToolStripMenuItem);
            // 
            // mnuMessengerShow
            // 
            this.mnuMessengerShow.BackColor = System.Drawing.Color.White;
            this.mnuMessengerShow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mnuMessengerShow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmMessenger,
            this.itmContacts,
            this.itmViews,
            this.itmActions,
            this.itmHelp});
            this.mnuMessengerShow.Location = new System.Drawing.Point(0, 0);
            this.mnuMessengerShow.Name = "mnuMessengerShow";
            this.mnuMessengerShow.Size = new System.Drawing.Size(757, 24);
            this.mnuMessengerShow.TabIndex = 20;
            // 
            // itmMessenger
            // 
            this.itmMessenger.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.itmMessenger.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmSettings,
            this.toolStripSeparator4,
            this.itmSignOut,
            this.itmExit});
            this.itmMessenger.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.itmMessenger.Image = ((System.Drawing.Image)(resources.GetObject("itmMessenger.Image")));
            this.itmMessenger.Name = "itmMessenger";
            this.itmMessenger.Size = new System.Drawing.Size(81, 20);
            this.itmMessenger.Text = "&Messenger";
            // 
            // itmSettings
            // 
            this.itmSettings.Image = global::Daltalor.Properties.Resources.tools;
            this.itmSettings.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.itmSettings.Name = "itmSettings";
            this.itmSettings.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
            this.itmSettings.Size = new System.Drawing.Size(160, 22);
            this.itmSettings.Text = "Settings";
            this.itmSettings.Click += new System.EventHandler(this.itmSettings_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(157, 6);
            // 
            // itmSignOut
            // 
            this.itmSignOut.Name = "itmSignOut";
            this.itmSignOut.Size = new System.Drawing.Size(160, 22);
            this.itmSignOut.Text = "Sign Out";
            this.itmSignOut.Click += new System.EventHandler(this.itmLogout_Click);
            // 
            // itmExit
            // 
            this.itmExit.Name = "itmExit";
            this.itmExit.Size = new System.Drawing.Size(160, 22);
            this.itmExit.Text = "&Exit";
            this.itmExit.Click += new System.EventHandler(this.itmExit_Click);
            // 
            // itmContacts
            // 
            this.itmContacts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.itmContacts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmAddContact,
            this.itmEditContact,
            this.itmDeleteContact,
            this.multipleDeleteToolStripMenuItem,
            this.splitPersonContextMenuItem,
            this.moveToContextMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItemGroup,
            this.toolStripSeparator14,
            this.itmContactSendMessage,
            this.itmSendBroadcastMessages,
            this.toolStripSeparator5,
            this.itmCallContactOnDaltalor,
            this.itmCallContactOnPhone,
            this.SMSToolStripMenuItem,
            this.toolStripSeparator8,
            this.startConferenceToolStripMenuItem,
            this.toolStripSeparator9,
            this.exportPhoneNumbersToolStripMenuItem,
            this.importPhonesToolStripMenuItem});
            this.itmContacts.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.itmContacts.Image = ((System.Drawing.Image)(resources.GetObject("itmContacts.Image")));
            this.itmContacts.Name = "itmContacts";
            this.itmContacts.Size = new System.Drawing.Size(68, 20);
            this.itmContacts.Text = "Contacts";
            this.itmContacts.DropDownOpening += new System.EventHandler(this.itmContacts_DropDownOpening);
            // 
            // itmAddContact
            // 
            this.itmAddContact.Image = global::Daltalor.Properties.Resources.adauga;
            this.itmAddContact.Name = "itmAddContact";
            this.itmAddContact.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.itmAddContact.Size = new System.Drawing.Size(263, 22);
            this.itmAddContact.Text = "Add Contact";
            this.itmAddContact.Click += new System.EventHandler(this.itmAddContact_Click);
            // 
            // itmEditContact
            // 
            this.itmEditContact.Name = "itmEditContact";
            this.itmEditContact.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control)));
            this.itmEditContact.Size = new System.Drawing.Size(263, 22);
            this.itmEditContact.Text = "Edit Selected Contact";
            this.itmEditContact.Click += new System.EventHandler(this.itemContactEdit_Click);
            // 
            // itmDeleteContact
            // 
            this.itmDeleteContact.Name = "itmDeleteContact";
            this.itmDeleteContact.ShortcutKeyDisplayString = "Del";
            this.itmDeleteContact.Size = new System.Drawing.Size(263, 22);
            this.itmDeleteContact.Text = "Delete Selected Contact";
            this.itmDeleteContact.Click += new System.EventHandler(this.itemContactDelete_Click);
            // 
            // multipleDeleteToolStripMenuItem
            // 
            this.multipleDeleteToolStripMenuItem.Name = "multipleDeleteToolStripMenuItem";
            this.multipleDeleteToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.multipleDeleteToolStripMenuItem.Text = "Delete Multiple Contacts";
            this.multipleDeleteToolStripMenuItem.Click += new System.EventHandler(this.multipleDeleteToolStripMenuItem_Click);
            // 
            // splitPersonContextMenuItem
            // 
            this.splitPersonContextMenuItem.Enabled = false;
            this.splitPersonContextMenuItem.Name = "splitPersonContextMenuItem";
            this.splitPersonContextMenuItem.Size = new System.Drawing.Size(263, 22);
            this.splitPersonContextMenuItem.Text = "Delete (Split)";
            this.splitPersonContextMenuItem.Click += new System.EventHandler(this.splitPersonContextMenuItem_Click);
            // 
            // moveToContextMenuItem
            // 
            this.moveToContextMenuItem.Enabled = false;
            this.moveToContextMenuItem.Name = "moveToContextMenuItem";
            this.moveToContextMenuItem.Size = new System.Drawing.Size(263, 22);
            this.moveToContextMenuItem.Text = "Move to...";
            this.moveToContextMenuItem.Click += new System.EventHandler(this.moveToContextMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(260, 6);
            // 
            // toolStripMenuItemGroup
            // 
            this.toolStripMenuItemGroup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newGroupToolStripMenuItem,
            this.renameGroupToolStripMenuItem,
            this.deleteGroupToolStripMenuItem});
            this.toolStripMenuItemGroup.Name = "toolStripMenuItemGroup";
            this.toolStripMenuItemGroup.Size = new System.Drawing.Size(263, 22);
            this.toolStripMenuItemGroup.Text = "Group";
            // 
            // newGroupToolStripMenuItem
            // 
            this.newGroupToolStripMenuItem.Name = "newGroupToolStripMenuItem";
            this.newGroupToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.newGroupToolStripMenuItem.Text = "New group";
            this.newGroupToolStripMenuItem.Click += new System.EventHandler(this.newGroupToolStripMenuItem_Click);
            // 
            // renameGroupToolStripMenuItem
            // 
            this.renameGroupToolStripMenuItem.Name = "renameGroupToolStripMenuItem";
            this.renameGroupToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.renameGroupToolStripMenuItem.Text = "Rename";
            this.renameGroupToolStripMenuItem.Click += new System.EventHandler(this.renameGroupToolStripMenuItem_Click);
            // 
            // deleteGroupToolStripMenuItem
            // 
            this.deleteGroupToolStripMenuItem.Name = "deleteGroupToolStripMenuItem";
            this.deleteGroupToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.deleteGroupToolStripMenuItem.Text = "Delete";
            this.deleteGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteGroupToolStripMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(260, 6);
            // 
            // itmContactSendMessage
            // 
            this.itmContactSendMessage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmDaltalor,
            this.itmYahoo,
            this.itmMSN,
            this.itmAOL,
            this.itmGoogleTalk});
            this.itmContactSendMessage.Name = "itmContactSendMessage";
            this.itmContactSendMessage.Size = new System.Drawing.Size(263, 22);
            this.itmContactSendMessage.Text = "Send Message on";
            // 
            // itmDaltalor
            // 
            this.itmDaltalor.Name = "itmDaltalor";
            this.itmDaltalor.Size = new System.Drawing.Size(139, 22);
            this.itmDaltalor.Text = "Daltalor";
            this.itmDaltalor.Click += new System.EventHandler(this.itmDaltalor_Click);
            // 
            // itmYahoo
            // 
            this.itmYahoo.Name = "itmYahoo";
            this.itmYahoo.Size = new System.Drawing.Size(139, 22);
            this.itmYahoo.Text = "Yahoo";
            this.itmYahoo.Click += new System.EventHandler(this.itmYahoo_Click);
            // 
            // itmMSN
            // 
            this.itmMSN.Name = "itmMSN";
            this.itmMSN.Size = new System.Drawing.Size(139, 22);
            this.itmMSN.Text = "MSN";
            this.itmMSN.Click += new System.EventHandler(this.itmMSN_Click);
            // 
            // itmAOL
            // 
            this.itmAOL.Name = "itmAOL";
            this.itmAOL.Size = new System.Drawing.Size(139, 22);
            this.itmAOL.Text = "AOL";
            this.itmAOL.Click += new System.EventHandler(this.itmAOL_Click);
            // 
            // itmGoogleTalk
            // 
            this.itmGoogleTalk.Name = "itmGoogleTalk";
            this.itmGoogleTalk.Size = new System.Drawing.Size(139, 22);
            this.itmGoogleTalk.Text = "Google Talk";
            this.itmGoogleTalk.Click += new System.EventHandler(this.itmGoogleTalk_Click);
            // 
            // itmSendBroadcastMessages
            // 
            this.itmSendBroadcastMessages.Name = "itmSendBroadcastMessages";
            this.itmSendBroadcastMessages.Size = new System.Drawing.Size(263, 22);
            this.itmSendBroadcastMessages.Text = "Send Broadcast Messages";
            this.itmSendBroadcastMessages.Click += new System.EventHandler(this.itmSendBroadcastMessages_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(260, 6);
            // 
            // itmCallContactOnDaltalor
            // 
            this.itmCallContactOnDaltalor.Image = global::Daltalor.Properties.Resources.image04;
            this.itmCallContactOnDaltalor.Name = "itmCallContactOnDaltalor";
            this.itmCallContactOnDaltalor.Size = new System.Drawing.Size(263, 22);
            this.itmCallContactOnDaltalor.Text = "Call Contact on Daltalor";
            this.itmCallContactOnDaltalor.Click += new System.EventHandler(this.itmCallContactOnDaltalor_Click);
            // 
            // itmCallContactOnPhone
            // 
            this.itmCallContactOnPhone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.callContactOnPhoneToolStripMenuItm,
            this.callContactOnMobileToolStripMenuItm});
            this.itmCallContactOnPhone.Enabled = false;
            this.itmCallContactOnPhone.Image = ((System.Drawing.Image)(resources.GetObject("itmCallContactOnPhone.Image")));
            this.itmCallContactOnPhone.ImageTransparentColor = System.Drawing.Color.Red;
            this.itmCallContactOnPhone.Name = "itmCallContactOnPhone";
            this.itmCallContactOnPhone.Size = new System.Drawing.Size(263, 22);
            this.itmCallContactOnPhone.Text = "Call Contact on Phone";
            // 
            // callContactOnPhoneToolStripMenuItm
            // 
            this.callContactOnPhoneToolStripMenuItm.Name = "callContactOnPhoneToolStripMenuItm";
            this.callContactOnPhoneToolStripMenuItm.Size = new System.Drawing.Size(199, 22);
            this.callContactOnPhoneToolStripMenuItm.Text = "Call Contact on Phone";
            this.callContactOnPhoneToolStripMenuItm.Click += new System.EventHandler(this.callContactOnPhoneToolStripMenuItm_Click);
            // 
            // callContactOnMobileToolStripMenuItm
            // 
            this.callContactOnMobileToolStripMenuItm.Name = "callContactOnMobileToolStripMenuItm";
            this.callContactOnMobileToolStripMenuItm.Size = new System.Drawing.Size(199, 22);
            this.callContactOnMobileToolStripMenuItm.Text = "Call Contact On Mobile";
            this.callContactOnMobileToolStripMenuItm.Click += new System.EventHandler(this.callContactOnMobileToolStripMenuItm_Click);
            // 
            // SMSToolStripMenuItem
            // 
            this.SMSToolStripMenuItem.Enabled = false;
            this.SMSToolStripMenuItem.Name = "SMSToolStripMenuItem";
            this.SMSToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.SMSToolStripMenuItem.Text = "Send SMS";
            this.SMSToolStripMenuItem.Click += new System.EventHandler(this.SMSToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(260, 6);
            this.toolStripSeparator8.Visible = false;
            // 
            // startConferenceToolStripMenuItem
            // 
            this.startConferenceToolStripMenuItem.Image = global::Daltalor.Properties.Resources.users21;
            this.startConferenceToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.startConferenceToolStripMenuItem.Name = "startConferenceToolStripMenuItem";
            this.startConferenceToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.startConferenceToolStripMenuItem.Text = "Start conference...";
            this.startConferenceToolStripMenuItem.Visible = false;
            this.startConferenceToolStripMenuItem.Click += new System.EventHandler(this.startConferenceToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(260, 6);
            // 
            // exportPhoneNumbersToolStripMenuItem
            // 
            this.exportPhoneNumbersToolStripMenuItem.Name = "exportPhoneNumbersToolStripMenuItem";
            this.exportPhoneNumbersToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.exportPhoneNumbersToolStripMenuItem.Text = "Export phone numbers...";
            this.exportPhoneNumbersToolStripMenuItem.Click += new System.EventHandler(this.exportPhoneNumbersToolStripMenuItem_Click);
            // 
            // importPhonesToolStripMenuItem
            // 
            this.importPhonesToolStripMenuItem.Name = "importPhonesToolStripMenuItem";
            this.importPhonesToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.importPhonesToolStripMenuItem.Text = "Import phone numbers...";
            this.importPhonesToolStripMenuItem.Click += new System.EventHandler(this.importPhonesToolStripMenuItem_Click);
            // 
            // itmViews
            // 
            this.itmViews.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmViewOfflineContacts,
            this.viewContactsIDToolStripMenuItem,
            this.toolStripSeparator12,
            this.showHistoryToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolStripSeparator15,
            this.tsmiDetailedView,
            this.toolStripSeparator13,
            this.DefaultApplicationSizeToolStripMenuItem});
            this.itmViews.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.itmViews.Name = "itmViews";
            this.itmViews.Size = new System.Drawing.Size(45, 20);
            this.itmViews.Text = "View";
            // 
            // itmViewOfflineContacts
            // 
            this.itmViewOfflineContacts.Checked = true;
            this.itmViewOfflineContacts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.itmViewOfflineContacts.Name = "itmViewOfflineContacts";
            this.itmViewOfflineContacts.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.itmViewOfflineContacts.Size = new System.Drawing.Size(238, 22);
            this.itmViewOfflineContacts.Text = "View Offline Contacts";
            this.itmViewOfflineContacts.Click += new System.EventHandler(this.itmViewOfflineContacts_Click);
            // 
            // viewContactsIDToolStripMenuItem
            // 
            this.viewContactsIDToolStripMenuItem.Name = "viewContactsIDToolStripMenuItem";
            this.viewContactsIDToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.Control)));
            this.viewContactsIDToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.viewContactsIDToolStripMenuItem.Text = "View contacts IDs";
            this.viewContactsIDToolStripMenuItem.Click += new System.EventHandler(this.viewContactsIDToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(235, 6);
            // 
            // showHistoryToolStripMenuItem
            // 
            this.showHistoryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.callHistroyToolStripMenuItem,
            this.messagesHistoryToolStripMenuItem});
            this.showHistoryToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showHistoryToolStripMenuItem.Image")));
            this.showHistoryToolStripMenuItem.Name = "showHistoryToolStripMenuItem";
            this.showHistoryToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.showHistoryToolStripMenuItem.Text = "Show History";
            // 
            // callHistroyToolStripMenuItem
            // 
            this.callHistroyToolStripMenuItem.Name = "callHistroyToolStripMenuItem";
            this.callHistroyToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.callHistroyToolStripMenuItem.Text = "Call Histroy";
            this.callHistroyToolStripMenuItem.Click += new System.EventHandler(this.callHistroyToolStripMenuItem_Click);
            // 
            // messagesHistoryToolStripMenuItem
            // 
            this.messagesHistoryToolStripMenuItem.Name = "messagesHistoryToolStripMenuItem";
            this.messagesHistoryToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.messagesHistoryToolStripMenuItem.Text = "Messages History";
            this.messagesHistoryToolStripMenuItem.Click += new System.EventHandler(this.messagesHistoryToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.CheckOnClick = true;
            this.viewToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewToolStripMenuItem.Image")));
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.viewToolStripMenuItem.Text = "Show Timestamp";
            this.viewToolStripMenuItem.Click += new System.EventHandler(this.viewToolStripMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(235, 6);
            // 
            // tsmiDetailedView
            // 
            this.tsmiDetailedView.Checked = true;
            this.tsmiDetailedView.CheckOnClick = true;
            this.tsmiDetailedView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiDetailedView.Name = "tsmiDetailedView";
            this.tsmiDetailedView.Size = new System.Drawing.Size(238, 22);
            this.tsmiDetailedView.Text = "_DetailedView";
            this.tsmiDetailedView.Click += new System.EventHandler(this.tsmiDetailedView_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(235, 6);
            // 
            // DefaultApplicationSizeToolStripMenuItem
            // 
            this.DefaultApplicationSizeToolStripMenuItem.Name = "DefaultApplicationSizeToolStripMenuItem";
            this.DefaultApplicationSizeToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.DefaultApplicationSizeToolStripMenuItem.Text = "Default window size";
            this.DefaultApplicationSizeToolStripMenuItem.Click += new System.EventHandler(this.DefaultApplicationSizeToolStripMenuItem_Click);
            // 
            // itmActions
            // 
            this.itmActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripMenuItem,
            this.closeAllMessagesToolStripMenuItem,
            this.toolStripSeparator10,
            this.callForwardToolStripMenuItem,
            this.hidePhoneIdentityToolStripMenuItem,
            this.toolStripSeparator11,
            this.itmStartWebcam,
            this.muteAllSoundsToolStripMenuItem});
            this.itmActions.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.itmActions.Image = ((System.Drawing.Image)(resources.GetObject("itmActions.Image")));
            this.itmActions.Name = "itmActions";
            this.itmActions.Size = new System.Drawing.Size(75, 20);
            this.itmActions.Text = "&Actions";
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.connectToolStripMenuItem.Text = "Connect on other Messengers";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // closeAllMessagesToolStripMenuItem
            // 
            this.closeAllMessagesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("closeAllMessagesToolStripMenuItem.Image")));
            this.closeAllMessagesToolStripMenuItem.Name = "closeAllMessagesToolStripMenuItem";
            this.closeAllMessagesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.Control)));
            this.closeAllMessagesToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.closeAllMessagesToolStripMenuItem.Text = "Close all Messages";
            this.closeAllMessagesToolStripMenuItem.Click += new System.EventHandler(this.closeAllMessagesToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(254, 6);
            // 
            // callForwardToolStripMenuItem
            // 
            this.callForwardToolStripMenuItem.CheckOnClick = true;
            this.callForwardToolStripMenuItem.Name = "callForwardToolStripMenuItem";
            this.callForwardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.Control)));
            this.callForwardToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.callForwardToolStripMenuItem.Text = "Call forward";
            this.callForwardToolStripMenuItem.Click += new System.EventHandler(this.callForwardToolStripMenuItem_Click);
            // 
            // hidePhoneIdentityToolStripMenuItem
            // 
            this.hidePhoneIdentityToolStripMenuItem.CheckOnClick = true;
            this.hidePhoneIdentityToolStripMenuItem.Name = "hidePhoneIdentityToolStripMenuItem";
            this.hidePhoneIdentityToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.Control)));
            this.hidePhoneIdentityToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.hidePhoneIdentityToolStripMenuItem.Text = "Hide phone identity";
            this.hidePhoneIdentityToolStripMenuItem.Click += new System.EventHandler(this.hidePhoneIdentityToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(254, 6);
            // 
            // itmStartWebcam
            // 
            this.itmStartWebcam.Image = ((System.Drawing.Image)(resources.GetObject("itmStartWebcam.Image")));
            this.itmStartWebcam.Name = "itmStartWebcam";
            this.itmStartWebcam.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)));
            this.itmStartWebcam.Size = new System.Drawing.Size(257, 22);
            this.itmStartWebcam.Text = "Start My Webcam";
            this.itmStartWebcam.Click += new System.EventHandler(this.itmStartWebcam_Click);
            // 
            // muteAllSoundsToolStripMenuItem
            // 
            this.muteAllSoundsToolStripMenuItem.Name = "muteAllSoundsToolStripMenuItem";
            this.muteAllSoundsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control)));
            this.muteAllSoundsToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.muteAllSoundsToolStripMenuItem.Text = "Mute all sounds";
            this.muteAllSoundsToolStripMenuItem.Click += new System.EventHandler(this.muteAllSoundsToolStripMenuItem_Click);
            // 
            // itmHelp
            // 
            this.itmHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmHowDoI,
            this.daltalorForumToolStripMenuItem,
            this.itmAbout});
            this.itmHelp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.itmHelp.Image = ((System.Drawing.Image)(resources.GetObject("itmHelp.Image")));
            this.itmHelp.Name = "itmHelp";
            this.itmHelp.Size = new System.Drawing.Size(61, 20);
            this.itmHelp.Text = "Help";
            // 
            // itmHowDoI
            // 
            this.itmHowDoI.Image = ((System.Drawing.Image)(resources.GetObject("itmHowDoI.Image")));
            this.itmHowDoI.Name = "itmHowDoI";
            this.itmHowDoI.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.itmHowDoI.Size = new System.Drawing.Size(143, 22);
            this.itmHowDoI.Text = "How do I";
            this.itmHowDoI.Click += new System.EventHandler(this.itmHowDoI_Click);
            // 
            // daltalorForumToolStripMenuItem
            // 
            this.daltalorForumToolStripMenuItem.Name = "daltalorForumToolStripMenuItem";
            this.daltalorForumToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.daltalorForumToolStripMenuItem.Text = "Forum";
            this.daltalorForumToolStripMenuItem.Click += new System.EventHandler(this.daltalorForumToolStripMenuItem_Click);
            // 
            // itmAbout
            // 
            this.itmAbout.Name = "itmAbout";
            this.itmAbout.Size = new System.Drawing.Size(143, 22);
            this.itmAbout.Text = "About";
            this.itmAbout.Click += new System.EventHandler(this.itmAbout_Click);
            // 
            // _contactImages
            // 
            this._contactImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_contactImages.ImageStream")));
            this._contactImages.TransparentColor = System.Drawing.Color.Transparent;
            this._contactImages.Images.SetKeyName(0, "toate_filtru.gif");
            this._contactImages.Images.SetKeyName(1, "group.png");
            this._contactImages.Images.SetKeyName(2, "IM.png");
            this._contactImages.Images.SetKeyName(3, "yahoo.gif");
            this._contactImages.Images.SetKeyName(4, "msn.gif");
            this._contactImages.Images.SetKeyName(5, "aim.gif");
            this._contactImages.Images.SetKeyName(6, "blank.gif");
            this._contactImages.Images.SetKeyName(7, "google.gif");
            this._contactImages.Images.SetKeyName(8, "daltalor.gif");
            this._contactImages.Images.SetKeyName(9, "colors.png");
            // 
            // lstWait
            // 
            this.lstWait.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lstWait.ImageStream")));
            this.lstWait.TransparentColor = System.Drawing.Color.Transparent;
            this.lstWait.Images.SetKeyName(0, "wait16trans.gif");
            // 
            // timerCheckNetwork
            // 
            this.timerCheckNetwork.Enabled = true;
            this.timerCheckNetwork.Interval = 2000;
            this.timerCheckNetwork.Tick += new System.EventHandler(this.timerCheckNetwork_Tick);
            // 
            // timerBlinkTab
            // 
            this.timerBlinkTab.Interval = 300;
            this.timerBlinkTab.Tick += new System.EventHandler(this.timerBlinkTab_Tick);
            // 
            // imgWebCam
            // 
            this.imgWebCam.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgWebCam.ImageStream")));
            this.imgWebCam.TransparentColor = System.Drawing.Color.Transparent;
            this.imgWebCam.Images.SetKeyName(0, "blank.gif");
            this.imgWebCam.Images.SetKeyName(1, "videocamera.png");
            // 
            // timerRefreshSelContact
            // 
            this.timerRefreshSelContact.Enabled = true;
            this.timerRefreshSelContact.Interval = 300;
            // 
            // panelDrag
            // 
            this.panelDrag.BackColor = System.Drawing.Color.White;
            this.panelDrag.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panelDrag.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDrag.Location = new System.Drawing.Point(0, 24);
            this.panelDrag.Name = "panelDrag";
            this.panelDrag.Size = new System.Drawing.Size(2, 576);
            this.panelDrag.TabIndex = 23;
            this.panelDrag.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelDrag_MouseMove);
            this.panelDrag.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelDrag_MouseDown);
            this.panelDrag.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelDrag_MouseUp);
            // 
            // timerHideIdentity
            // 
            this.timerHideIdentity.Tick += new System.EventHandler(this.timerHideIdentity_Tick);
            // 
            // timerForwardSaveFinish
            // 
            this.timerForwardSaveFinish.Interval = 1000;
            this.timerForwardSaveFinish.Tick += new System.EventHandler(this.timerForwardSaveFinish_Tick);
            // 
            // panelDelay
            // 
            this.panelDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDelay.Controls.Add(this.pictureBoxDelay);
            this.panelDelay.Location = new System.Drawing.Point(0, 23);
            this.panelDelay.Name = "panelDelay";
            this.panelDelay.Size = new System.Drawing.Size(757, 693);
            this.panelDelay.TabIndex = 25;
            this.panelDelay.Visible = false;
            // 
            // pictureBoxDelay
            // 
            this.pictureBoxDelay.BackColor = System.Drawing.Color.White;
            this.pictureBoxDelay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxDelay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxDelay.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDelay.Image")));
            this.pictureBoxDelay.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxDelay.Name = "pictureBoxDelay";
            this.pictureBoxDelay.Size = new System.Drawing.Size(757, 693);
            this.pictureBoxDelay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxDelay.TabIndex = 0;
            this.pictureBoxDelay.TabStop = false;
            // 
            // timerInterface
            // 
            this.timerInterface.Interval = 4000;
            this.timerInterface.Tick += new System.EventHandler(this.timerInterface_Tick);
            // 
            // timerRefreshBalance
            // 
            this.timerRefreshBalance.Interval = 120000;
            this.timerRefreshBalance.Tick += new System.EventHandler(this.timerRefreshBalance_Tick);
            // 
            // timerChangeVideoCodec
            // 
            this.timerChangeVideoCodec.Interval = 1000;
            this.timerChangeVideoCodec.Tick += new System.EventHandler(this.timerChangeVideoCodec_Tick);
            // 
            // timerSMS
            // 
            this.timerSMS.Interval = 10000;
            this.timerSMS.Tick += new System.EventHandler(this.timerSMS_Tick);
            // 
            // timerSMSNotification
            // 
            this.timerSMSNotification.Interval = 60000;
            this.timerSMSNotification.Tick += new System.EventHandler(this.timerSMSNotification_Tick);
            // 
            // saveFileDialogExport
            // 
            this.saveFileDialogExport.DefaultExt = "txt";
            this.saveFileDialogExport.Filter = "Files (*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // pnlLeft
            // 
            this.pnlLeft.BackColor = System.Drawing.Color.Transparent;
            this.pnlLeft.Controls.Add(this.panel2);
            this.pnlLeft.Controls.Add(this.panel1);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(230, 574);
            this.pnlLeft.TabIndex = 28;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.pnlTree);
            this.panel2.Controls.Add(this.hSplitLeft);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 67);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(230, 507);
            this.panel2.TabIndex = 5;
            // 
            // pnlTree
            // 
            this.pnlTree.BackColor = System.Drawing.Color.Transparent;
            this.pnlTree.Controls.Add(this.contactsControl);
            this.pnlTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTree.Location = new System.Drawing.Point(0, 6);
            this.pnlTree.Name = "pnlTree";
            this.pnlTree.Size = new System.Drawing.Size(230, 501);
            this.pnlTree.TabIndex = 25;
            // 
            // contactsControl
            // 
            this.contactsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.contactsControl.BackColor = System.Drawing.Color.White;
            this.contactsControl.CornerSize = 13;
            this.contactsControl.CornersPosition = ZenvaBex.CornersPosition.RightTop;
            this.contactsControl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.contactsControl.Location = new System.Drawing.Point(-1, 0);
            this.contactsControl.Name = "contactsControl";
            this.contactsControl.SecondBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(40)))), ((int)(((byte)(60)))));
            this.contactsControl.Size = new System.Drawing.Size(231, 498);
            this.contactsControl.TabIndex = 23;
            // 
            // hSplitLeft
            // 
            this.hSplitLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(40)))), ((int)(((byte)(60)))));
            this.hSplitLeft.Dock = System.Windows.Forms.DockStyle.Top;
            this.hSplitLeft.Enabled = false;
            this.hSplitLeft.Location = new System.Drawing.Point(0, 0);
            this.hSplitLeft.Name = "hSplitLeft";
            this.hSplitLeft.Size = new System.Drawing.Size(230, 6);
            this.hSplitLeft.TabIndex = 24;
            this.hSplitLeft.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pnlStatus);
            this.panel1.Controls.Add(this.picNumberStatus);
            this.panel1.Controls.Add(this.pnlOnlineImages);
            this.panel1.Controls.Add(this.picAvatar);
            this.panel1.Controls.Add(this.lblCreditValue);
            this.panel1.Controls.Add(this.lblNumber);
            this.panel1.Controls.Add(this.cmbNumber);
            this.panel1.Controls.Add(this.lblPhoneOut);
            this.panel1.CornerSize = 14;
            this.panel1.CornersPosition = ZenvaBex.CornersPosition.RightBottom;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.SecondBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.panel1.Size = new System.Drawing.Size(230, 67);
            this.panel1.TabIndex = 3;
            // 
            // pnlStatus
            // 
            this.pnlStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStatus.BorderColorFocused = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.pnlStatus.BorderColorIdle = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(206)))), ((int)(((byte)(206)))));
            this.pnlStatus.Controls.Add(this.imageStatus);
            this.pnlStatus.Controls.Add(this.lblStatus);
            this.pnlStatus.Controls.Add(this.cmbStatus);
            this.pnlStatus.HasBorder = true;
            this.pnlStatus.Location = new System.Drawing.Point(67, 23);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(155, 22);
            this.pnlStatus.TabIndex = 32;
            // 
            // imageStatus
            // 
            this.imageStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imageStatus.BackColor = System.Drawing.Color.White;
            this.imageStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(40)))), ((int)(((byte)(60)))));
            this.imageStatus.Image = ((System.Drawing.Image)(resources.GetObject("imageStatus.Image")));
            this.imageStatus.Location = new System.Drawing.Point(138, 1);
            this.imageStatus.Name = "imageStatus";
            this.imageStatus.Size = new System.Drawing.Size(16, 19);
            this.imageStatus.TabIndex = 19;
            this.imageStatus.Text = " ";
            this.imageStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.imageStatus.Visible = false;
            this.imageStatus.MouseHover += new System.EventHandler(this.lblStatus_MouseHover);
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.BackColor = System.Drawing.Color.White;
            this.lblStatus.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.Color.Gray;
            this.lblStatus.Location = new System.Drawing.Point(2, 1);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(138, 19);
            this.lblStatus.TabIndex = 32;
            this.lblStatus.Text = "Available";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStatus.MouseHover += new System.EventHandler(this.lblStatus_MouseHover);
            // 
            // cmbStatus
            // 
            this.cmbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbStatus.BorderColorFocused = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.cmbStatus.BorderColorIdle = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(206)))), ((int)(((byte)(206)))));
            this.cmbStatus.DropDownHeight = 300;
            this.cmbStatus.FormattingEnabled = true;
            this.cmbStatus.HasBorder = true;
            this.cmbStatus.IntegralHeight = false;
            this.cmbStatus.Location = new System.Drawing.Point(0, 0);
            this.cmbStatus.MaxLength = 249;
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Size = new System.Drawing.Size(155, 23);
            this.cmbStatus.TabIndex = 17;
            this.cmbStatus.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cmbStatus_MouseClick);
            this.cmbStatus.SelectedIndexChanged += new System.EventHandler(this.cmbStatus_SelectedIndexChanged);
            this.cmbStatus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbStatus_KeyPress);
            this.cmbStatus.MouseLeave += new System.EventHandler(this.cmbStatus_MouseLeave);
            // 
            // picNumberStatus
            // 
            this.picNumberStatus.Image = global::Daltalor.Properties.Resources.telefon_stanga_sus;
            this.picNumberStatus.InitialImage = ((System.Drawing.Image)(resources.GetObject("picNumberStatus.InitialImage")));
            this.picNumberStatus.Location = new System.Drawing.Point(68, 46);
            this.picNumberStatus.Name = "picNumberStatus";
            this.picNumberStatus.Size = new System.Drawing.Size(16, 17);
            this.picNumberStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picNumberStatus.TabIndex = 28;
            this.picNumberStatus.TabStop = false;
            // 
            // pnlOnlineImages
            // 
            this.pnlOnlineImages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlOnlineImages.Controls.Add(this.picOnlineStatus);
            this.pnlOnlineImages.Controls.Add(this.lblOnlineName);
            this.pnlOnlineImages.Location = new System.Drawing.Point(66, 2);
            this.pnlOnlineImages.Margin = new System.Windows.Forms.Padding(0);
            this.pnlOnlineImages.Name = "pnlOnlineImages";
            this.pnlOnlineImages.Size = new System.Drawing.Size(157, 20);
            this.pnlOnlineImages.TabIndex = 31;
            this.pnlOnlineImages.WrapContents = false;
            // 
            // picOnlineStatus
            // 
            this.picOnlineStatus.Image = global::Daltalor.Properties.Resources.Online;
            this.picOnlineStatus.InitialImage = ((System.Drawing.Image)(resources.GetObject("picOnlineStatus.InitialImage")));
            this.picOnlineStatus.Location = new System.Drawing.Point(3, 3);
            this.picOnlineStatus.Name = "picOnlineStatus";
            this.picOnlineStatus.Size = new System.Drawing.Size(15, 15);
            this.picOnlineStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picOnlineStatus.TabIndex = 30;
            this.picOnlineStatus.TabStop = false;
            // 
            // lblOnlineName
            // 
            this.lblOnlineName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblOnlineName.AutoEllipsis = true;
            this.lblOnlineName.AutoSize = true;
            this.lblOnlineName.BackColor = System.Drawing.Color.Transparent;
            this.lblOnlineName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblOnlineName.ForeColor = System.Drawing.Color.Black;
            this.lblOnlineName.Location = new System.Drawing.Point(24, 3);
            this.lblOnlineName.Name = "lblOnlineName";
            this.lblOnlineName.Size = new System.Drawing.Size(83, 15);
            this.lblOnlineName.TabIndex = 29;
            this.lblOnlineName.Text = "_OnlineName";
            this.lblOnlineName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblOnlineName.MouseLeave += new System.EventHandler(this.lblOnlineName_MouseLeave);
            this.lblOnlineName.Click += new System.EventHandler(this.lblOnlineName_Click);
            this.lblOnlineName.MouseHover += new System.EventHandler(this.lblOnlineName_MouseHover);
            // 
            // picAvatar
            // 
            this.picAvatar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAvatar.Image = global::Daltalor.Properties.Resources.no_avatar_mare;
            this.picAvatar.InitialImage = global::Daltalor.Properties.Resources.no_avatar_mare;
            this.picAvatar.Location = new System.Drawing.Point(4, 4);
            this.picAvatar.Name = "picAvatar";
            this.picAvatar.Size = new System.Drawing.Size(60, 60);
            this.picAvatar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAvatar.TabIndex = 23;
            this.picAvatar.TabStop = false;
            this.picAvatar.Click += new System.EventHandler(this.picAvatar_Click);
            // 
            // lblNumber
            // 
            this.lblNumber.AutoEllipsis = true;
            this.lblNumber.BackColor = System.Drawing.Color.Transparent;
            this.lblNumber.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblNumber.Location = new System.Drawing.Point(80, 44);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(79, 23);
            this.lblNumber.TabIndex = 27;
            this.lblNumber.Text = "+00000000000";
            this.lblNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNumber.Click += new System.EventHandler(this.lblNumber_Click);
            // 
            // cmbNumber
            // 
            this.cmbNumber.BorderColorFocused = System.Drawing.Color.Black;
            this.cmbNumber.BorderColorIdle = System.Drawing.Color.Gray;
            this.cmbNumber.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNumber.DropDownWidth = 145;
            this.cmbNumber.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbNumber.FormattingEnabled = true;
            this.cmbNumber.HasBorder = false;
            this.cmbNumber.Location = new System.Drawing.Point(68, 45);
            this.cmbNumber.Name = "cmbNumber";
            this.cmbNumber.Size = new System.Drawing.Size(108, 21);
            this.cmbNumber.TabIndex = 25;
            // 
            // lblPhoneOut
            // 
            this.lblPhoneOut.ActiveLinkColor = System.Drawing.Color.Black;
            this.lblPhoneOut.AutoEllipsis = true;
            this.lblPhoneOut.BackColor = System.Drawing.Color.Transparent;
            this.lblPhoneOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPhoneOut.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lblPhoneOut.LinkColor = System.Drawing.Color.Gray;
            this.lblPhoneOut.Location = new System.Drawing.Point(89, 45);
            this.lblPhoneOut.Name = "lblPhoneOut";
            this.lblPhoneOut.Size = new System.Drawing.Size(134, 20);
            this.lblPhoneOut.TabIndex = 3;
            this.lblPhoneOut.TabStop = true;
            this.lblPhoneOut.Text = "Ia-ti un numar de telefon !";
            this.lblPhoneOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonSearch
            // 
            this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearch.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.buttonSearch.Location = new System.Drawing.Point(676, 2);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(75, 22);
            this.buttonSearch.TabIndex = 0;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearch.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBoxSearch.ForeColor = System.Drawing.Color.Gray;
            this.textBoxSearch.Location = new System.Drawing.Point(434, 3);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(239, 21);
            this.textBoxSearch.TabIndex = 2;
            this.textBoxSearch.Text = "cautare web";
            this.textBoxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearch_KeyDown);
            this.textBoxSearch.Leave += new System.EventHandler(this.textBoxSearch_Leave);
            this.textBoxSearch.Enter += new System.EventHandler(this.textBoxSearch_Enter);
            // 
            // pnlLayout
            // 
            this.pnlLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(40)))), ((int)(((byte)(60)))));
            this.pnlLayout.Location = new System.Drawing.Point(0, 26);
            this.pnlLayout.MinimumSize = new System.Drawing.Size(650, 450);
            this.pnlLayout.Name = "pnlLayout";
            // 
            // pnlLayout.Panel1
            // 
            this.pnlLayout.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.pnlLayout.Panel1.Controls.Add(this.pnlLeft);
            this.pnlLayout.Panel1MinSize = 210;
            // 
            // pnlLayout.Panel2
            // 
            this.pnlLayout.Panel2.Controls.Add(this.pnlMiddle);
            this.pnlLayout.Size = new System.Drawing.Size(745, 574);
            this.pnlLayout.SplitterDistance = 230;
            this.pnlLayout.SplitterWidth = 6;
            this.pnlLayout.TabIndex = 29;
            this.pnlLayout.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.pnlLayout_SplitterMoved);
            // 
            // imageListStatus
            // 
            this.imageListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatus.ImageStream")));
            this.imageListStatus.TransparentColor = System.Drawing.Color.White;
            this.imageListStatus.Images.SetKeyName(0, "Offline.png");
            this.imageListStatus.Images.SetKeyName(1, "Online.png");
            this.imageListStatus.Images.SetKeyName(2, "Busy.bmp");
            this.imageListStatus.Images.SetKeyName(3, "OnPhone.bmp");
            this.imageListStatus.Images.SetKeyName(4, "NotAtDesk.bmp");
            this.imageListStatus.Images.SetKeyName(5, "NotInOffice.bmp");
            this.imageListStatus.Images.SetKeyName(6, "OnVacation.bmp");
            this.imageListStatus.Images.SetKeyName(7, "OutToLunch.bmp");
            this.imageListStatus.Images.SetKeyName(8, "SteppedOut.bmp");
            this.imageListStatus.Images.SetKeyName(9, "Offline.bmp");
            // 
            // timerUpdateOnlineInfo
            // 
            this.timerUpdateOnlineInfo.Enabled = true;
            this.timerUpdateOnlineInfo.Interval = 1000;
            this.timerUpdateOnlineInfo.Tick += new System.EventHandler(this.timerUpdateOnlineInfo_Tick);
            // 
            // lblMenuSep
            // 
            this.lblMenuSep.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMenuSep.BackColor = System.Drawing.Color.DarkGray;
            this.lblMenuSep.Location = new System.Drawing.Point(0, 26);
            this.lblMenuSep.Name = "lblMenuSep";
            this.lblMenuSep.Size = new System.Drawing.Size(757, 2);
            this.lblMenuSep.TabIndex = 32;
            // 
            // tmrUpdateUi
            // 
            this.tmrUpdateUi.Enabled = true;
            this.tmrUpdateUi.Interval = 200;
            this.tmrUpdateUi.Tick += new System.EventHandler(this.tmrUpdateUi_Tick);
            // 
            // Messenger
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(757, 718);
            this.Controls.Add(this.lblMenuSep);
            this.Controls.Add(this.textBoxSearch);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.panelDrag);
            this.Controls.Add(this.mnuMessengerShow);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlLayout);
            this.Controls.Add(this.panelDelay);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(660, 680);
            this.Name = "Messenger";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Daltalor";
            this.Load += new System.EventHandler(this.Messenger_Load);
            this.Activated += new System.EventHandler(this.Messenger_Activated);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Messenger_MouseDown);
            this.Move += new System.EventHandler(this.Messenger_Move);
            this.Resize += new System.EventHandler(this.Messenger_Resize);
            this.mnuMessengerHide.ResumeLayout(false);
            this.mnuContact.ResumeLayout(false);
            this.pnlMiddle.ResumeLayout(false);
            this.tabMessenger.ResumeLayout(false);
            this.tabPageMessenger.ResumeLayout(false);
            this.tabPageHistory.ResumeLayout(false);
            this.pnlPeriod.ResumeLayout(false);
            this.grpPeriod.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.groupBoxDetails.ResumeLayout(false);
            this.groupBoxDetails.PerformLayout();
            this.grpPhones.ResumeLayout(false);
            this.grpPhones.PerformLayout();
            this.grpAccounts.ResumeLayout(false);
            this.grpAccounts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctWebCam)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctAOL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctGoogle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctYahoo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctMSN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctDaltalor)).EndInit();
            this.grpNames.ResumeLayout(false);
            this.grpNames.PerformLayout();
            this.contextMenuStripTabs.ResumeLayout(false);
            this.mnuCallInformations.ResumeLayout(false);
            this.mnuMessengerShow.ResumeLayout(false);
            this.mnuMessengerShow.PerformLayout();
            this.panelDelay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDelay)).EndInit();
            this.pnlLeft.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnlTree.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picNumberStatus)).EndInit();
            this.pnlOnlineImages.ResumeLayout(false);
            this.pnlOnlineImages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOnlineStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAvatar)).EndInit();
            this.pnlLayout.Panel1.ResumeLayout(false);
            this.pnlLayout.Panel2.ResumeLayout(false);
            this.pnlLayout.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}

}
