/*
 * Handles incoming contact-add requests, presence status changes, call, file and chat commands,
 * video window placement and contact-tree selection for the main messenger form. An add request
 * enters at OnAddContactRequest as an object array. A Daltalor request is first paired with its
 * invite text through the shared inviteMessages dictionary. ProcessAddContactRequest then checks
 * the ignore rules, asks the user, answers the network and stores or refreshes the contact.
 * SetStatus turns the cmbStatus selection into menu check marks and presence updates.
 * ShowWebcamWindow creates video windows and tracks them in videoWindowLocation and _videoWindows;
 * _videoWindows is pruned on handle destruction so new windows can cascade from the last live one.
 */
namespace Daltalor.Client
{
  using Daltalor;
  using Daltalor.BO;
  using static Daltalor.BO.Communication;
  using Daltalor.NewCall;
  using Microsoft.Win32;
  using ZenvaBex;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Net.Sockets;
  using System.Text;
  using System.Windows.Forms;
  using AccountType = ZenvaBex.AccountType;
  using Contact = ZenvaBex.Contact;
  using ContactStatus = ZenvaBex.ContactStatus;

  public partial class Messenger :  BaseForm
  {
    /// <summary>
    /// Decides whether an incoming add request is shown and, if the user accepts it, answers the
    /// network and either refreshes the existing local contact or creates a new one. The contact is
    /// looked up first: a known sender skips group selection and is only marked Available, while an
    /// unknown sender goes through group choice, a block-list check, saving and server group
    /// cleanup.
    /// </summary>
    private void ProcessAddContactRequest(AccountType type, string messengerID, string displayNameText, string inviteText)
    {
      Contact contact = ContactsManager.GetContact(
        messengerID,
        type);

      string outGroup = string.Empty;
      if (contact != null)
      {
        // Builds the group part of the prompt. For an existing contact named "Team" this is " /
        // Team ", which later sits right after the ID inside the parentheses.
        outGroup = string.IsNullOrEmpty(contact.Name) ? string.Empty : " / " + contact.Name + " ";
      }

      string message = string.Empty;

      // Set by whichever ignore-list path runs below, but only consulted when IgnoreAllNotInList
      // is off.
      bool shoouldBeIgnored = false;

      if (type == AccountType.DALTALOR)
      {
        // Ignore entries take the form "id@@@type", with the type in lower case. This loop checks
        // whether any entry exists for the Daltalor account type at all.
        List<string> ignoredIDs = new List<string>();
        foreach (string ignoreID in ContactsManager.IgnoredContacts)
        {
          if (ignoreID.Contains("@@@" + type.ToString().ToLower()))
          {
            ignoredIDs.Add(ignoreID);
          }
        }
        // When no Daltalor entries are loaded yet, the stored ignore string for the signed-in
        // Daltalor user is used instead. It is split on "@@@" and each piece is matched exactly
        // against messengerID.
        if (ignoredIDs.Count == 0)
        {
          string ignoredContacts = Utils.GetIgnoredContacts(
              Settings.Credentials[(int)AccountType.DALTALOR].UserId);

          if (!string.IsNullOrEmpty(ignoredContacts))
          {
            string[] items = ignoredContacts.Split(new string[] { "@@@" },
                StringSplitOptions.RemoveEmptyEntries);

            foreach (string item in items)
            {
              if (item == messengerID)
              {
                shoouldBeIgnored = true;
                break;
              }
            }
          }
        }
        else
        {

          if (ContactsManager.IgnoredContacts.Contains(
                  messengerID + "@@@" + type.ToString().ToLower()))
          {
            shoouldBeIgnored = true;
          }
        }
      }
      else
      {
        if (ContactsManager.IgnoredContacts.Contains(
                messengerID + "@@@" + type.ToString().ToLower()))
        {
          shoouldBeIgnored = true;
        }
      }

      // With IgnoreAllNotInList on, only senders not in the list are dropped and ignore entries do
      // not matter. With it off, only ignored senders are dropped. Example: the setting is off and
      // the ignore list holds "x@@@daltalor"; a Daltalor request from "x" is refused and the
      // method returns.
      if ((Settings.IgnoreAllNotInList && contact == null) || (!Settings.IgnoreAllNotInList && shoouldBeIgnored != false))
      {

        // Only Daltalor requests get an explicit refusal sent back. For other account types the
        // request is just left unanswered.
        if (type == AccountType.DALTALOR)
        {
          Contacts.XmppAddContactResponse(
            messengerID, false);
        }

        return;
      }

      // The prompt reads "DisplayName (id / Group ) <localized text>", optionally followed by
      // ":\r\n" and the invite text, then the localized question on a new line.
      message = displayNameText + " (" + messengerID + outGroup + ") " + Instance.Language.GetString("_wantsToAddYouAsHisOrHerFriend");

      // Callers pass "" when there is no invite text, so such requests get no invite line.
      if (inviteText != "")
        message += ":\r\n" + inviteText;
      message += "\r\n" + Instance.Language.GetString("_What do you want to do?");

      MessageOutput msgOut = new MessageOutput();
      // Any result other than OK counts as a refusal. Daltalor requests are then answered with
      // false.
      DialogResult dlgResult = msgOut.ShowMessage("Daltalor", message);
      if (dlgResult != DialogResult.OK)
      {
        if (type == AccountType.DALTALOR)
        {
          Contacts.XmppAddContactResponse(
            messengerID, false);
        }
        return;
      }

      // For a known contact this is its stored group. For a new contact it is empty here and is
      // replaced by the dialog choice below.
      string groupName = (contact != null ? contact.GroupName : "");
      if (type == AccountType.DALTALOR)
      {
        Contacts.XmppAddContactResponse(
          messengerID, true);
      }
      else
      {
        // A non-Daltalor request from an existing contact with no group name is shown and
        // confirmed, but it is never accepted on the network.
        if (groupName != "")
        {
          Contacts.IMAcceptNAddBuddy((int)type, messengerID, groupName);
        }
      }

      if (contact != null)
      {
        // An existing contact keeps its group and stored data. Only its status text changes, and
        // its tree node is redrawn.
        contact.Status = "Available";

        contactsControl.RefreshContact(contact);
      }
      else
      {
        // By this point a Daltalor request has already been answered with true above. Cancelling
        // here, or the block-list return below, leaves no local contact.
        GroupSelectionDialog dlg = new GroupSelectionDialog(true);

        if (dlg.ShowDialog() != DialogResult.OK)
        {
          return;
        }

        groupName = dlg.SelectedGroup;

        if (Instance.CheckContactExistsInBlockList(messengerID, type))
        {
          return;
        }

        // The returned contact is filled in below and only registered with ContactsManager
        // afterwards, so the tree never shows it half set up.
        Contact addedContact = NetworkManager.SaveNewContact(messengerID, type, groupName, displayNameText);

        //we should have only one group for a contact
        if (type == AccountType.DALTALOR)
        {
          // Reduces the server-side groups to exactly the chosen one. Example: groups
          // ["A","B","C"] and chosen "D": B and C are removed, D is added and then A is removed,
          // leaving only D. If the chosen group is "A", only B and C are removed. The new group is
          // added before the old first one is removed, so the contact keeps at least one group
          // throughout.
          object[] groups = Contacts.XmppGetContactGroupList(messengerID) as object[];
          if (groups == null || groups.Length == 0)
          {
            Contacts.XmppAddContactGroup(messengerID, groupName);
          }
          else if (groups.Length > 0)
          {
            string firstGroup = groups[0].ToString();
            for (int i = 1; i < groups.Length; i++)
            {
              Contacts.XmppRemoveContactGroup(messengerID, groups[i].ToString());
            }
            if (!firstGroup.Equals(groupName))
            {
              Contacts.XmppAddContactGroup(messengerID, groupName);
              Contacts.XmppRemoveContactGroup(messengerID, firstGroup);
            }
          }
        }
        else
        {
          Contacts.IMAcceptNAddBuddy((int)type, messengerID, groupName);
        }

        if (type == AccountType.DALTALOR)
        {
          // Only Daltalor gets the permission on the server. The local flags below are set for
          // every account type.
          Contacts.XmppSetAllowViewMyState(messengerID, true);
        }
        addedContact.Blocked = false;
        addedContact.AllowViewMyState = true;
        addedContact.AcceptPending = false;
        addedContact.Name = displayNameText;

        //get his original state
        //if it's Daltalor, we're asking for his status only after being sure that they are friends
        //and I allowed him to view my status too
        if (addedContact.Type == AccountType.DALTALOR)
        {
          bool hasPendingContactRequest = false;
          addedContact.Status = NetworkManager.GetDaltalorContactStatus(
              addedContact.MessengerID, ref hasPendingContactRequest);
        }

        // The contact is added only after its flags, name and status are set, and the whole tree
        // is then rebuilt rather than just one node.
        ContactsManager.AddContact(addedContact);

        RefreshContactsTree();
      }
    }

    /// <summary>
    /// Entry point for add-request events. It parses the event data, falls back to the ID as
    /// display name, and for Daltalor decides up front whether the request passes the ignore rules
    /// before pairing it with its invite text.
    /// </summary>
    private void OnAddContactRequest(object sender, EventArgs e)
    {
      // The sender is an object array, not the control that raised the event. Index 0 holds the
      // account type as an integer string, index 2 the ID, and index 4 the display name (Daltalor
      // only).
      object[] args = (object[])sender;
      // int.Parse throws on a non-numeric value, so the first element must be the account type's
      // numeric value.
      AccountType type = (AccountType)int.Parse(args[0].ToString());
      string messengerID = Contact.TrimMessengerId(args[2].ToString(), type);
      string displayNameText = "";
      if (type == AccountType.DALTALOR)
      {
        displayNameText = args[4].ToString();
      }
      // Non-Daltalor requests always get here with an empty name, so their display name is always
      // the trimmed ID.
      if (displayNameText.Equals(string.Empty))
        displayNameText = messengerID;

      if (type == AccountType.DALTALOR)
      {
        // The ignore list is reloaded before the check below, so the decision uses the current
        // server list.
        NetworkManager.LoadDaltalorIgnoreList();

        bool shouldBeProcessed = false;
        Contact contact = ContactsManager.GetContact(messengerID, type);
        // Same rule as in ProcessAddContactRequest, written with the literal suffix "@@@daltalor",
        // which equals the lower-cased DALTALOR type name used there. Example: setting off and no
        // entry for the ID gives true; setting on and an unknown sender gives false.
        if ((Settings.IgnoreAllNotInList == false &&
            ContactsManager.IgnoredContacts.Contains(
                messengerID + "@@@daltalor") == false) ||
            (Settings.IgnoreAllNotInList == true &&
            contact != null))
        {
          shouldBeProcessed = true;
        }

        // A Daltalor request seems to arrive in two parts, an invite text and the request itself,
        // in either order. Whichever part comes second finds the stored entry, removes it, and
        // does the processing.
        if (inviteMessages.ContainsKey(messengerID))
        {
          // The stored entry supplies the invite text, while the display name comes from this
          // event. Removing the key ensures the next request from this ID starts a new pairing.
          string inviteText = inviteMessages[messengerID].inviteText;
          inviteMessages.Remove(messengerID);
          if (shouldBeProcessed)
          {
            ProcessAddContactRequest(type, messengerID, displayNameText, inviteText);
          }
        }
        else
        {
          //an empty invite
          inviteMessages[messengerID] = new InviteDetails();
          // The entry records enough for the pending request to be completed when the matching
          // part arrives.
          inviteMessages[messengerID].type = AccountType.DALTALOR;
          inviteMessages[messengerID].messengerID = messengerID;
          inviteMessages[messengerID].displayName = displayNameText;
          if (shouldBeProcessed)
          {
            ProcessRemainingContactRequests(messengerID);
          }
        }
      }
      else
      {
        // Other account types have no invite pairing and are processed at once with an empty
        // invite.
        ProcessAddContactRequest(type, messengerID, displayNameText, "");
      }
    }

    /// <summary>
    /// Login responses arrive as an object array. Arrays with fewer than four elements are dropped.
    /// Element 0 is the numeric account type and element 3 is handed to the federated login
    /// handler.
    /// </summary>
    private void OnLoginResponse(object sender, EventArgs e)
    {

      object[] args = (object[])sender;
      if (args.Length < 4)
      {
        return;
      }

      AccountType type = (AccountType)int.Parse(args[0].ToString());
      LoginProcess.OnFederatedLoginResponse(type, args[3].ToString());
    }

    /// <summary>
    /// Clearing prevStatus defeats the unchanged-status shortcut in SetStatus, so presence is
    /// pushed again after a sign-in even if the combo text did not change.
    /// </summary>
    public void OnImLoginSuccess(AccountType type)
    {
      this.prevStatus = "";
      SetStatus();
    }

    /// <summary>
    /// Applies the status chosen in cmbStatus. The menu items are enabled only while Daltalor is
    /// signed in, all are unchecked, and the one matching SelectedIndex is checked. The matching
    /// ContactStatus name and the free text are then sent as presence. An index outside 0 to 8
    /// leaves the raw combo text as the status, and no menu item is checked.
    /// </summary>
    private void SetStatus()
    {
      string status = cmbStatus.Text.ToString();
      // Example: prevStatus "Busy" and combo text "Busy" returns at once. Empty combo text with
      // prevStatus "Busy" puts "Busy" back into the box and continues.
      if ((status == this.prevStatus) &&
          (status != ""))
      {
        return;
      }

      if (status == "")
      {
        status = this.prevStatus;
        cmbStatus.Text = status;
      }

      lblStatus.Text = status;
      this.prevStatus = status;

      bool enabled = Settings.Credentials[(int)AccountType.DALTALOR].SignIn;
      statusAvailableMenuItem.Enabled = enabled;
      statusBusyMenuItem.Enabled = enabled;
      statusInvisibleMenuItem.Enabled = enabled;
      statusNotatdeskMenuItem.Enabled = enabled;
      statusNotinofficeMenuItem.Enabled = enabled;
      statusOnPhoneMenuItem.Enabled = enabled;
      statusOnvacationMenuItem.Enabled = enabled;
      statusOuttolunchMenuItem.Enabled = enabled;
      statusSteppedoutMenuItem.Enabled = enabled;

      statusAvailableMenuItem.Checked = false;
      statusBusyMenuItem.Checked = false;
      statusInvisibleMenuItem.Checked = false;
      statusNotatdeskMenuItem.Checked = false;
      statusNotinofficeMenuItem.Checked = false;
      statusOnPhoneMenuItem.Checked = false;
      statusOnvacationMenuItem.Checked = false;
      statusOuttolunchMenuItem.Checked = false;
      statusSteppedoutMenuItem.Checked = false;

      // The combo order is fixed by this mapping: index 0 is Invisible, 1 Available, 2 Busy, and
      // so on up to 8 for Stepped out. Reordering the combo items requires changing these cases.
      switch (cmbStatus.SelectedIndex)
      {
        case 0:
          status = ContactStatus.INVISIBLE.ToString();
          statusInvisibleMenuItem.Checked = true;
          break;
        case 1:
          status = ContactStatus.AVAILABLE.ToString();
          statusAvailableMenuItem.Checked = true;
          break;
        case 2:
          status = ContactStatus.BUSY.ToString();
          statusBusyMenuItem.Checked = true;
          break;
        case 3:
          status = ContactStatus.ON_PHONE.ToString();
          statusOnPhoneMenuItem.Checked = true;
          break;
        case 4:
          status = ContactStatus.NOT_AT_DESK.ToString();
          statusNotatdeskMenuItem.Checked = true;
          break;
        case 5:
          status = ContactStatus.NOT_IN_OFFICE.ToString();
          statusNotinofficeMenuItem.Checked = true;
          break;
        case 6:
          status = ContactStatus.ON_VACATION.ToString();
          statusOnvacationMenuItem.Checked = true;
          break;
        case 7:
          status = ContactStatus.OUT_TO_LUNCH.ToString();
          statusOuttolunchMenuItem.Checked = true;
          break;
        case 8:
          status = ContactStatus.STEPPED_OUT.ToString();
          statusSteppedoutMenuItem.Checked = true;
          break;
      }

      // The free text shown to others is cut to maxStatusLength characters. If that limit were 10,
      // "abcdefghijkl" would become "abcdefghij".
      string statusText = cmbStatus.Text.ToString();
      if (statusText.Length > maxStatusLength)
      {
        statusText = statusText.Remove(maxStatusLength);
      }
      if (statusText.ToLower().StartsWith("www."))
      {
        statusText = "http://" + statusText;
      }

      // Presence is pushed only while Daltalor is signed in. The other linked accounts that are
      // signed in then get the same status. Accounts of type DALTALOR and NONE are skipped.
      if (Settings.Credentials[(int)AccountType.DALTALOR].SignIn)
      {
        // While invisible, the custom text is replaced and not published.
        if (cmbStatus.SelectedIndex == 0)
        {
          statusText = "Invisible";
        }
        Contacts.XmppSetPresence(status,
            statusText);

        // Credentials use the Daltalor.BO account type, while presence calls take the integer
        // value of that type.
        foreach (Credential cred in Settings.Credentials)
        {
          if ((cred.SignIn) &&
              (cred.AccountType != Daltalor.BO.AccountType.DALTALOR) &&
              (cred.AccountType != Daltalor.BO.AccountType.NONE))
          {
            Contacts.IMSetStatus((int)cred.AccountType, status,
                statusText);
          }
        }
      }
    }

    /// <summary>
    /// The window is only hidden and minimized instead of closed, unless systemShutdown is set. The
    /// flag is reset, so exactly one close passes through per setting. base.OnClosing runs first,
    /// so any Cancel value set by Closing handlers is overwritten below.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      base.OnClosing(e);

      if (systemShutdown)
      {
        systemShutdown = false;
        e.Cancel = false;
        return;
      }
      e.Cancel = true;
      this.Focus();
      this.WindowState = FormWindowState.Minimized;
      this.Hide();
    }

    private void itmCallContactOnDaltalor_Click(object sender, EventArgs e)
    {
      CallSelectedNode();
    }

    /// <summary>
    /// When any chat tab is open, only the selected tab's chat decides. A missing or non-Daltalor
    /// contact there returns silently without falling back to the tree selection, which is used
    /// only when no tabs exist. The false argument requests an audio-only call.
    /// </summary>
    internal void CallDaltalorContact()
    {
      _ctrChatControl chatControl;
      if (this.tabContacts.TabCount > 0)
      {
        chatControl = this.tabContacts.SelectedTab.Controls[0] as _ctrChatControl;
        if (chatControl == null || chatControl.InnerContact == null)
          return;

        if (chatControl.InnerContact.Type != AccountType.DALTALOR)
          return;

        RunningCalls.MakeCall(chatControl.InnerContact.MessengerID, false);

        return;
      }

      this.CallSelectedNode();
    }

    /// <summary>
    /// The chat window is opened for the contact resolved by ID and flagged as a dialed call before
    /// the audio call is placed, so the call has a chat window to show in.
    /// </summary>
    public void CallSelectedNode()
    {
      Contact contact = contactsControl.GetSelectedDaltalorContact();

      //calls only for Daltalor contacts
      if (contact == null)
      {
        new MessageDetails(MessageType.Warning,
            Language.GetString("_The functionality is available only for Daltalor contacts"), string.Empty);
        return;
      }

      _ctrChatControl chatControl = this.OpenChatWindow(Utils.GetDaltalorContact(contact.MessengerID));

      FlashBumpFocusOnCallRequest(chatControl, Daltalor.NewCall.History.CallType.Dialed);

      RunningCalls.MakeCall(contact.MessengerID, false);
    }

    /// <summary>
    /// Silent no-op for a null or non-Daltalor contact. Unlike CallSelectedNode, it opens no chat
    /// window.
    /// </summary>
    public void CallContact(Contact contact)
    {
      if (contact == null)
      {
        return;
      }

      //audio calls only for Daltalor contacts
      if (contact.Type != AccountType.DALTALOR)
      {
        return;
      }

      RunningCalls.MakeCall(contact.MessengerID, false);
    }

    /// <summary>
    /// Opens the home page for the UI language through the shell. Any language other than EN uses
    /// the RO address. Failures are traced at verbose level and shown to the user instead of
    /// propagating.
    /// </summary>
    private void itemMenuHideHomePage_Click(object sender, EventArgs e)
    {
      try
      {
        string urlName = string.Empty;

        switch (Instance.Language.Name())
        {
          case "EN":
            urlName = Paths.UrlDaltalorHome_EN;
            break;

          case "RO":
            urlName = Paths.UrlDaltalorHome_RO;
            break;

          default:
            urlName = Paths.UrlDaltalorHome_RO;
            break;
        }

        System.Diagnostics.Process.Start(urlName);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLineIf(
                        boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                        boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));

        new MessageDetails(MessageType.Error, ex.Message, ex.ToString());
      }
    }

    /// <summary>
    /// Copies the stored device indices and volumes into CallHelper, and only then reloads the
    /// phone control's volume values.
    /// </summary>
    public void InitSounds()
    {
      CallHelper.AudioPlaybackDevice = Settings.PlaybackDeviceIndex;
      CallHelper.SpeakerVolume = Settings.PlaybackDeviceVolume;
      CallHelper.AudioCaptureDevice = Settings.CaptureDeviceIndex;
      CallHelper.MikeVolume = Settings.CaptureDeviceVolume;
      PhoneControl.LoadVolumeValues();
    }

    /// <summary>
    /// Two checks run: the selectionIsDaltalor flag, then the actual selected Daltalor contact. The
    /// chat is opened and focused before the file dialog starts, and the method stops if the chat
    /// ended up without a contact.
    /// </summary>
    public void SendFilesSelectedNode()
    {
      //files only for Daltalor contacts
      if (selectionIsDaltalor == false)
      {
        new MessageDetails(MessageType.Warning,
                  this.Language.GetString("_The functionality is available only for Daltalor contacts"), string.Empty);
        return;
      }

      Contact contact = this.contactsControl.GetSelectedDaltalorContact();
      if (contact == null)
      {
        new MessageDetails(MessageType.Warning,
            Language.GetString("_The functionality is available only for Daltalor contacts"), string.Empty);
        return;
      }

      _ctrChatControl chatControl = this.OpenChatWindow(contact);
      if (chatControl.InnerContact == null)
      {
        return;
      }

      this.FocusOnChat(chatControl);

      chatControl.SendFile();
    }

    internal void btnFiles_Click(object sender, EventArgs e)
    {
      //files only for Daltalor contacts
      if (selectionIsDaltalor == false)
      {
        new MessageDetails(MessageType.Warning,
            Language.GetString("_The functionality is available only for Daltalor contacts"), string.Empty);
        return;
      }

      // Tab index 1 of tabMessenger is treated as the messenger page. With an open chat there, the
      // file goes to the selected chat; otherwise the tree selection is used.
      if (tabContacts.TabCount > 0 && tabMessenger.SelectedIndex == 1)
      {
        _ctrChatControl chatCntrl = this.tabContacts.SelectedTab.Controls[0] as _ctrChatControl;

        this.FocusOnChat(chatCntrl);

        chatCntrl.SendFile();
      }
      else
      {
        this.SendFilesSelectedNode();
      }
    }

    /// <summary>
    /// When the selection cannot chat, the user is just moved to the messenger tab, with no
    /// warning.
    /// </summary>
    public void ChatSelectedNode()
    {
      //chat only with Daltalor contacts
      if (selectionCanChat == false)
      {
        tabMessenger.SelectedIndex = (int)TAB_INDEX.TAB_MESSENGER;
        return;
      }

      Contact contact = contactsControl.GetSelectedContact();
      if (contact == null)
      {
        new MessageDetails(MessageType.Warning,
            Language.GetString("_PleaseSelectAContact"), string.Empty);
        return;
      }

      _ctrChatControl chatControl = this.OpenChatWindow(contact);

      this.FocusOnChat(chatControl);
    }

    private void itmViewOfflineContacts_Click(object sender, EventArgs e)
    {
      contactsControl.ShowContactsOnline(itmViewOfflineContacts.Checked);
    }

    /// <summary>
    /// Maps the menu check state to the filter value "all" or "online", stores it in
    /// Settings.ViewOffline, saves the settings and rebuilds the tree.
    /// </summary>
    public void SetStateOfflineContacts()
    {
      if (itmViewOfflineContacts.Checked == true)
      {
        contactsControl.CurrentFilter.OnlineStatus = "all";
      }
      else
      {
        contactsControl.CurrentFilter.OnlineStatus = "online";
      }

      Settings.ViewOffline = itmViewOfflineContacts.Checked;
      SaveSettings();

      RefreshContactsTree();
    }

    /// <summary>
    /// Sets only the check mark. The filter itself changes in SetStateOfflineContacts or
    /// ViewOfflineContacts.
    /// </summary>
    public bool SetOfflineContactsMenu
    {
      set
      {
        this.itmViewOfflineContacts.Checked = value;
      }
    }

    /// <summary>
    /// Applies the saved setting to the filter without saving or refreshing the tree. The caller
    /// must refresh if needed.
    /// </summary>
    public void ViewOfflineContacts()
    {
      if (Settings.ViewOffline == true)
      {
        contactsControl.CurrentFilter.OnlineStatus = "all";
      }
      else
      {
        contactsControl.CurrentFilter.OnlineStatus = "online";
      }
    }

    /// <summary>
    /// Selects the contact in the tree, then places the call. Without a camera the user is asked:
    /// continuing places the call with camera use off, and declining places no call.
    /// </summary>
    public void MakeVideoCall(Contact contact)
    {
      //We need to load the VideoControl dll in order to have the dispatcher thread running
      //(we can start a Video call even before creating the video window)
      SettingsManager.Instance.LoadVideoControl();

      contactsControl.SelectNodeByContact(contact);

      //check if web cam is connected

      bool loadVideo = true;
      bool canUseCameraSettings = true;  //Flag which tels to the call owner if the webcam device is available
      if (!CallHelper.HasCamera())
      {
        MessageOutput msgOut = new MessageOutput();
        loadVideo = msgOut.ShowMessage(Instance.Language.GetString("_Call"),
            Instance.Language.GetString("_The web cam is not connected") + ". " +
            Instance.Language.GetString("_Do you want to continue")) == DialogResult.OK;

        canUseCameraSettings = false;
      }

      if (loadVideo)
      {
        RunningCalls.MakeCall(contact.MessengerID, canUseCameraSettings);
      }
    }

    /// <summary>
    /// The switch to the messenger tab happens after the attempt, whether or not a call was placed.
    /// </summary>
    public void MakeVideoCallToSelectedContact()
    {
      //calls only for Daltalor contacts
      if (selectionIsDaltalor == false)
      {
        new MessageDetails(MessageType.Warning,
                  this.Language.GetString("_The functionality is available only for Daltalor contacts"), string.Empty);
        return;
      }

      this.VideoCallSelectedNode();

      this.tabMessenger.SelectedIndex = (int)TAB_INDEX.TAB_MESSENGER;
    }

    public void MakeAudioCallToSelectedContact()
    {
      //calls only for Daltalor contacts
      if (selectionIsDaltalor == false)
      {
        new MessageDetails(MessageType.Warning,
                  this.Language.GetString("_The functionality is available only for Daltalor contacts"), string.Empty);
        return;
      }

      this.CallDaltalorContact();

      this.tabMessenger.SelectedIndex = (int)TAB_INDEX.TAB_MESSENGER;
    }

    /// <summary>
    /// On the contacts tab the tree selection is used, with a warning when it is not a Daltalor
    /// contact. On the messenger tab the selected chat tab's Tag is taken as the contact ID and
    /// looked up among known, then incoming contacts; with no tabs the tree selection is used.
    /// Other tabs do nothing.
    /// </summary>
    public void VideoCallSelectedNode()
    {
      if (this.tabMessenger.SelectedIndex == (int)TAB_INDEX.TAB_CONTACTS)
      {
        Contact contact = contactsControl.GetSelectedDaltalorContact();

        if (contact == null)
        {
          new MessageDetails(MessageType.Warning,
                  this.Language.GetString("_The functionality is available only for Daltalor contacts"),
            "");
          return;
        }

        MakeVideoCall(contact);
      }
      else if (tabMessenger.SelectedIndex == (int)TAB_INDEX.TAB_MESSENGER)
      {
        Contact daltalorContact = null;

        if (this.tabContacts.TabCount > 0)
        {
          daltalorContact = ContactsManager.GetContact(this.tabContacts.SelectedTab.Tag.ToString());

          if (daltalorContact == null)
          {
            daltalorContact = ContactsManager.GetIncomingContact(this.tabContacts.SelectedTab.Tag.ToString());
          }
        }
        else
        {
          daltalorContact = contactsControl.GetSelectedDaltalorContact();
        }
        if (daltalorContact != null)
        {
          MakeVideoCall(daltalorContact);
        }
      }
    }

    /// <summary>
    /// Only answered video calls open a window. The contact is looked up among known, then incoming
    /// contacts and may still be null, a case ShowWebcamWindow handles.
    /// </summary>
    private void OnCallAnswered(int line, string id, bool isVideo)
    {
      //Incoming call

      if (isVideo)
      {
        Contact contact = ContactsManager.GetContact(id, AccountType.DALTALOR);

        if (contact == null)
        {
          contact = ContactsManager.GetIncomingContact(id, AccountType.DALTALOR);
        }

        ShowWebcamWindow(contact, line);
      }
    }

    /// <summary>
    /// Pushes y down past every tracked window whose top equals it, comparing later windows with
    /// the updated value. Example: windows at Y 100 and Y 300, each 200 high, in that order; y=100
    /// becomes 300 at the first and 500 at the second.
    /// </summary>
    private int SetWindowLocation(int y)
    {
      for (int i = 0; i < videoWindowLocation.Count; i++)
      {
        if (y == videoWindowLocation[i].Location.Y)
        {
          y += videoWindowLocation[i].Height;
          SetWindowLocation(y);
        }
      }

      return y;
    }

    public void CloseWebcamWindow(Contact contact)
    {
      VideoControl control = VideoManager.Instance.GetVideoControl(contact);
      if (control != null)
      {
        VideoManager.Instance.DeleteVideoControl(control);
      }
    }

    /// <summary>
    /// Either creates a new video control and window, or brings forward the window that already
    /// hosts the contact's control. A new control is refused only for a null contact when no camera
    /// is present. The codec timer is started for video lines in both cases.
    /// </summary>
    public void ShowWebcamWindow(Contact contact, int line)
    {
      VideoControl control = VideoManager.Instance.GetVideoControl(contact);

      if (control == null)
      {
        if (contact == null &&
            !CallHelper.HasCamera())
        {
          new MessageDetails(MessageType.Information,
                  this.Language.GetString("_The web cam is not connected"), "");
          return;
        }

        AppRestore();

        control = new VideoControl(contact != null, line);
        control.ParentType = "Video";
        control.ContactNameVisibile = false;
        VideoWindow winVideo = new VideoWindow();

        winVideo.AddVideoControl(control, contact);

        bool bShouldRunRight = false;

        // Example: screen width 1920, form 400 wide at X 1400, video window 640 wide. Room on the
        // right is 120, and X is at least 640, so the flag stays false and winLeft is 760, left of
        // the form. At X 300 the right side fits, 300-640 is negative, and winLeft is 700, right
        // of the form.
        int dwScreenWidth = Screen.PrimaryScreen.Bounds.Width;
        if (dwScreenWidth - this.Width - Location.X < winVideo.Width)
        {
          if (Location.X < winVideo.Width)
            bShouldRunRight = true;
        }

        // Toggles on every new window, so successive windows alternate between the form's top and
        // one window height lower.
        myswitch = !myswitch;

        int winLeft;
        if (Location.X - winVideo.Width >= 0)
        {
          if (bShouldRunRight)
            winLeft = Location.X;
          else
            winLeft = Location.X - winVideo.Width;
        }
        else
        {
          if (bShouldRunRight)
            winLeft = Location.X;
          else
            winLeft = Location.X + this.Width;
        }
        int winTop = Location.Y;
        if (myswitch)
          winTop += winVideo.Height;

        winVideo.Location = new System.Drawing.Point(winLeft, winTop
            );

        winVideo.Show();

        videoWindowLocation.Add(winVideo);

        // The form's TopMost is saved and restored around the change, while the video window ends
        // with the KeepOnTop setting.
        bool topMost = this.TopMost;
        winVideo.TopMost = false;

        this.TopMost = false;
        winVideo.TopMost = Settings.KeepOnTop;
        this.TopMost = topMost;

        winVideo.BringToFront();

        // Registered so that GetVideoVindowLocation can cascade from it. The handler removes it
        // again when its handle is destroyed.
        winVideo.HandleDestroyed += new EventHandler(videoWindow_HandleDestroyed); _videoWindows.Add(winVideo);

        if (contact != null)
          winVideo.Text += string.Format(" - {0}", contact.Name);
      }
      else
      {
        // Walks up the parents; the first VideoWindow or VideoManager found is focused, and
        // nothing new is created.
        Control ctrl = control;
        while (ctrl.Parent != null)
        {
          ctrl = ctrl.Parent;

          if (ctrl.GetType() == typeof(VideoWindow))
          {
            ctrl.Focus();
            ctrl.Select();
            return;
          }
          else if (ctrl.GetType() == typeof(VideoManager))
          {
            ctrl.Focus();
            ctrl.Select();
            return;
          }
        }

        //if right control is already a parent, don't create again the video window
        if (control.Parent == null)
        {
          // The control exists but is hosted nowhere, so it is placed in a fresh window offset
          // from the most recent tracked window.
          VideoWindow winVideo = new VideoWindow();
          winVideo.AddVideoControl(control, contact); control.Location = GetVideoVindowLocation();

          winVideo.Show();

          winVideo.HandleDestroyed += new EventHandler(videoWindow_HandleDestroyed); _videoWindows.Add(winVideo);

          if (contact != null)
            winVideo.Text += string.Format(" - {0}", contact.Name);
        }
      }

      // A line of -1 means no call line. The timer is started only once, while it is not already
      // running.
      if (line != -1)
      {
        if (CallHelper.GetCallLine(line).IsVideo)
        {
          //initiate a request to increase the quality if the network is good enough
          if (!timerChangeVideoCodec.Enabled)
          { timerChangeVideoCodec.Start(); }
        }
      }
    }

    private void videoWindow_HandleDestroyed(object sender, EventArgs e)
    {
      // Keeps _videoWindows limited to live windows, so the cascade base is never a destroyed
      // window.
      VideoWindow winVideo = sender as VideoWindow; if (winVideo != null && _videoWindows.Contains(winVideo))


        _videoWindows.Remove(winVideo);
    }

    /// <summary>
    /// Example: last window at (200,150) with a caption height of 23 gives (223,173). With no
    /// tracked windows, the main form's location is used.
    /// </summary>
    private Point GetVideoVindowLocation()
    {
      if (_videoWindows.Count > 0)
      {
        Point lastWindowLocation = _videoWindows[_videoWindows.Count - 1].Location;
        int captionHeight = SystemInformation.CaptionHeight;

        Point location = new Point(lastWindowLocation.X + captionHeight,
            lastWindowLocation.Y + captionHeight);

        return location;
      }
      else
        return Location;
    }

    /// <summary>
    /// Does nothing unless AutoSaveMessages is on; otherwise saves each open chat's history to
    /// file.
    /// </summary>
    public void SaveChatHistoryForAllWindows()
    {
      if (!Settings.AutoSaveMessages)
        return;

      foreach (_ctrChatControl chatCntrl in this.ChatControlsList)
      {
        ChatTextList.SaveToFile(chatCntrl);
      }
    }

    /// <summary>
    /// Returns true when there is nothing to close or the chat was closed, and false when the chat
    /// control refuses to close. On close it saves history and updates its row, removes a docked
    /// tab and selects the last one, drops the control from the list and ends or rejects its call.
    /// </summary>
    public bool CloseChat(string contactID, bool askUser)
    {
      if (string.IsNullOrEmpty(contactID))
      {
        return true;
      }
      if (!ChatExists(contactID))
      {
        return true;
      }

      _ctrChatControl chatControl = GetChatControl(contactID);

      bool canRemove = chatControl.CloseControl(askUser);
      if (canRemove)
      {
        ChatConversation conversation = ChatTextList.SaveToFile(chatControl);
        if (conversation != null)
        {
          historyControl.UpdateHistoryRow(conversation);
        }

        if (!chatControl.IsDetached)
        {
          this.tabContacts.TabPages.Remove(chatControl.ParentTabPage);
          this.tabContacts.SelectedIndex = tabContacts.TabPages.Count - 1;
        }

        this.ChatControlsList.Remove(chatControl);

        RunningCalls.OnClosedWindow(chatControl);

        // A visible start-call panel means the call was never started, so it is rejected instead
        // of ended.
        if (chatControl.pnlStartCall.Visible)
        {
          RunningCalls.RejectCall(chatControl);
        }
        else
        {
          RunningCalls.EndCall(chatControl);
        }

        return true;
      }

      return false;
    }

    public bool CloseChat(string contactID)
    {
      return this.CloseChat(contactID, true);
    }

    /// <summary>
    /// Opens the contact dialog at the form's position. On OK, the chosen contact, or else the
    /// chosen person, is moved between groups. When needRefreshTree is false, this call skips the
    /// tree refresh and only sets the flag to true; later calls refresh when the dialog asks for
    /// it.
    /// </summary>
    public void AddContactInGroup(string groupName)
    {
      ContactDialog formDialog = new ContactDialog(
            groupName);

      formDialog.Location = new Point(this.Location.X, this.Location.Y);
      formDialog.TopMost = Settings.KeepOnTop;
      DialogResult dr = formDialog.ShowDialog();
      if (dr == DialogResult.OK)
      {
        if (formDialog.OutContact != null)
        {
          ContactsManager.MoveContactToGroup(formDialog.OutContact, formDialog.OutGroupName, formDialog.InGroupName);
        }
        else
        {
          ContactsManager.MovePersonToGroup(formDialog.OutPerson, formDialog.OutGroupName, formDialog.InGroupName);
        }
      }

      if (formDialog.AnyChange())
      {
        contactsControl.ResetFilter();
      }

      if (needRefreshTree == true)
      {
        if (formDialog.TreeNeedsRefresh == true)
        {
          contactsControl.RefreshTree();
          contactsControl.ReselectOutContact(formDialog);
        }

        return;
      }

      needRefreshTree = true;
    }

    public void CallNumber(string number, bool isVideo)
    {
      // The phone tab is shown even when the number is blank or only whitespace, in which case no
      // call is made.
      this.tabMessenger.SelectedTab = (TabPage)this.tabPagePhone;

      if (string.IsNullOrEmpty(number.Trim()))
      {
        return;
      }

      // The field is cleared first and then set to the untrimmed number, while the call below uses
      // the trimmed form.
      this.PhoneControl.PhoneNumber = string.Empty;
      this.PhoneControl.PhoneNumber = number;
      this.PhoneControl.DisablePhoneNumber();
      RunningCalls.MakeCall(number.Trim(), isVideo);
    }

    /// <summary>
    /// Only fills the phone field; no call is placed. For a selected person, the first contact ID
    /// that resolves to a contact with a phone or mobile number wins, preferring phone within each
    /// contact. Example: IDs [a, b] where a has only a mobile number and b a phone number; a's
    /// mobile number is used.
    /// </summary>
    public void PhoneCallSelectedNode()
    {
      this.tabMessenger.SelectedTab = (TabPage)this.tabPagePhone;

      Instance.PhoneControl.PhoneNumber = string.Empty;

      Contact contact = null;

      Person person = this.contactsControl.GetSelectedPerson();
      if (person != null)
      {
        foreach (string id in person.ContactIDs)
        {
          contact = ContactsManager.GetContact(id);
          if (contact != null)
          {
            if (!string.IsNullOrEmpty(contact.PhoneNumber))
            {
              Instance.PhoneControl.PhoneNumber = contact.PhoneNumber;

              break;
            }
            if (!string.IsNullOrEmpty(contact.MobileNumber))
            {
              Instance.PhoneControl.PhoneNumber = contact.MobileNumber;

              break;
            }
          }
        }

        return;
      }

      contact = this.contactsControl.GetSelectedContact();
      if (contact == null)
      {
        return;
      }

      if (!string.IsNullOrEmpty(contact.PhoneNumber))
      {
        Instance.PhoneControl.PhoneNumber = contact.PhoneNumber;
      }
      else if (!string.IsNullOrEmpty(contact.MobileNumber))
      {
        Instance.PhoneControl.PhoneNumber = contact.MobileNumber;
      }
    }

    private void itemContactEdit_Click(object sender, EventArgs e)
    {
      if (this.contactsControl.GetSelectedPerson() == null)
      {
        Contact contact = this.contactsControl.GetSelectedContact();
        if (contact == null)
          return;

        // A single contact can be edited only if it is a Daltalor or OUTLOOK_OWN contact. A
        // selected person can always be edited.
        if (contact.Type != AccountType.DALTALOR && contact.Type != AccountType.OUTLOOK_OWN)
          return;
      }

      contactsControl.EditSelectedContact();
    }

    private void itemContactDelete_Click(object sender, EventArgs e)
    {
      contactsControl.DeleteSelectedContact();
    }

    #region TREE
    /// <summary>
    /// Keeps the close-tab icon in sync with the chat tabs. With no tabs it is hidden; otherwise
    /// the selected chat gets the timestamp setting and focus. A chat with a contact also updates
    /// the forbidden boxes and selects the matching tree node.
    /// </summary>
    private void tabContact_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (tabContacts.TabPages.Count == 0)
      {
        this.picCloseTab.Visible = false;
        return;
      }

      this.picCloseTab.BringToFront();
      this.picCloseTab.Visible = true;

      if (tabContacts.SelectedTab == null)
        return;

      if (tabContacts.SelectedTab.Controls.Count == 0)
        return;

      _ctrChatControl ctrChat = (_ctrChatControl)tabContacts.SelectedTab.Controls[0];
      if (ctrChat == null)
        return;

      if (ctrChat.InnerContact == null)
      {
        if (ctrChat != null)
        {
          ctrChat.UseTimestamp = viewToolStripMenuItem.Checked;
          this.picCloseTab.Visible = true;
          this.picCloseTab.BringToFront();
          ctrChat.FocusTextBox();
        }
        return;
      }

      this.UpdateForbiddenBoxes(ctrChat.InnerContact);

      ctrChat.UseTimestamp = viewToolStripMenuItem.Checked;

      this.picCloseTab.Visible = true;
      this.picCloseTab.BringToFront();

      ctrChat.FocusTextBox();

      contactsControl.SelectContactNode(ctrChat.InnerContact.ID);
    }

    /// <summary>
    /// On the history tab only the history view is updated. Otherwise the menus are reset, and the
    /// forbidden boxes are updated only when no chat is open on the messenger tab.
    /// </summary>
    public void TreeContactNoContactSelected()
    {
      if (this.tabMessenger.SelectedTab == this.tabPageHistory)
      {
        this.UpdateHistoryControl();
        return;
      }

      this.UpdateContactsMenuAndButtons(null);

      if (this.IsAnyOpenChatOnMessenger())
        return;

      this.UpdateForbiddenBoxes();
    }

    /// <summary>
    /// Updates the menus and boxes for the clicked contact, then the current tab. The history tab
    /// returns early, so the phone field is left unchanged there. Otherwise the field is cleared
    /// and refilled with the phone number, falling back to the mobile number.
    /// </summary>
    public void TreeContactClicked(Contact contact)
    {
      this.UpdateContactsMenuAndButtons(contact);

      if (!this.IsAnyOpenChatOnMessenger())
        this.UpdateForbiddenBoxes();

      if (this.tabMessenger.SelectedTab == this.tabPageHistory)
      {
        this.UpdateHistoryControl();
        return;
      }

      if (this.tabMessenger.SelectedTab == this.tabPageMessenger)
      {
        // A selected index above zero is an open chat tab, which only needs the close icon. The
        // ContactDetails index shows the clicked contact's details.
        if (tabContacts.SelectedIndex > 0)
        {
          this.picCloseTab.Visible = true;
          this.picCloseTab.BringToFront();
        }
        else if (tabContacts.SelectedIndex == (int)TAB_MESSENGER_INDEX.ContactDetails)
        {
          this.UpdateContactDetails(contact);
        }
      }

      Instance.PhoneControl.PhoneNumber = string.Empty;

      if (!string.IsNullOrEmpty(contact.PhoneNumber))
      {
        Instance.PhoneControl.PhoneNumber = contact.PhoneNumber;
      }
      else if (!string.IsNullOrEmpty(contact.MobileNumber))
      {
        Instance.PhoneControl.PhoneNumber = contact.MobileNumber;
      }
    }

    /// <summary>
    /// True only when the messenger tab is selected and tabContacts holds at least one tab.
    /// </summary>
    private bool IsAnyOpenChatOnMessenger()
    {
      return this.tabMessenger.SelectedTab == this.tabPageMessenger &&
          this.tabContacts.TabCount > 0;
    } 
    #endregion
  }
}
