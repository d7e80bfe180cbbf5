/*
 * Part of the main Messenger form: it re-localizes the menus, tabs, status list and child controls
 * from the current language, fills the contact details panel from a single Contact or a
 * multi-account Person, and handles network events such as offline messages, e-mail notifications,
 * typing state and avatar changes, each of which arrives as an object[] passed in the sender
 * argument. It also drives the phone-number and credit area of the status bar and sends the
 * encrypted session record once login finishes. The rest covers window messages, tray restore,
 * exit and sign-out. Exit and sign-out both call ContinueClosing before handing off to
 * LoginProcess; OnLogout then resets the form's state. State shared across these methods includes
 * currentContactID, setStatusDisabled, alreadyExiting, lastShownTime and the Settings object.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Collections;
using System.Windows.Forms;
using System.Media;
using System.Diagnostics;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web.Security;
using Microsoft.Win32;
using System.Xml.Serialization;

using AxAudioWizard;

using Daltalor.BO;
using Daltalor.Chat;
using static Daltalor.BO.Communication;
using ZenvaBex;
using AccountType = ZenvaBex.AccountType;
using Contact = ZenvaBex.Contact;
using ContactStatus = Daltalor.BO.ContactStatus;

namespace Daltalor.Client
{
    /// <summary>
    /// Summary description for Messenger.
    /// </summary>
    public partial class Messenger : BaseForm
    {
        #region mutiLanguage...

        /// <summary>
        /// Reapplies every localized caption, tooltip and status name from this.Language, then asks
        /// each child control to relocalize itself. Checked states that depend on settings, such as
        /// Muted and the view-mode captions, are re-read here, so they reflect Settings at the
        /// moment of the call.
        /// </summary>
        internal void MultiLanguage()
        {
            #region MainMenuStrip

            //Strings for language
            //Messenger
            importPhonesToolStripMenuItem.Text = this.Language.GetString("_ImportPhones");
            exportPhoneNumbersToolStripMenuItem.Text = this.Language.GetString("_ExportPhones");
            startConferenceToolStripMenuItem.Text = this.Language.GetString("_ConferenceStart");
            buttonSearch.Text = this.Language.GetString("_Search");
            itmMessenger.Text = this.Language.GetString("_Application");
            itmSettings.Text = this.Language.GetString("_Settings");
            itmSignOut.Text = this.Language.GetString("_SignOut");
            itmExit.Text = this.Language.GetString("_Exit");

            //Tools
            muteAllSoundsToolStripMenuItem.Checked = Settings.Muted;
            muteAllSoundsToolStripMenuItem.Text = this.Language.GetString("_MuteAllSounds");

            //Contacts
            itmContacts.Text = this.Language.GetString("_Contacts");
            itmAddContact.Text = this.Language.GetString("_AddContact");
            itmEditContact.Text = this.Language.GetString("_EditSelectedContact");
            itmDeleteContact.Text = this.Language.GetString("_DeleteSelectedContact");
            moveToContextMenuItem.Text = this.Language.GetString("_MoveTo");
            splitPersonContextMenuItem.Text = this.Language.GetString("_Split");
            toolStripMenuItemGroup.Text = this.Language.GetString("_Group");
            newGroupToolStripMenuItem.Text = this.Language.GetString("_NewGroup");
            renameGroupToolStripMenuItem.Text = this.Language.GetString("_RenameGroup");
            deleteGroupToolStripMenuItem.Text = this.Language.GetString("_DeleteGroup");

            //Actions->
            itmDaltalor.Text = this.Language.GetString("_Daltalor");
            itmYahoo.Text = this.Language.GetString("_Yahoo");
            itmMSN.Text = this.Language.GetString("_MSN");
            itmAOL.Text = this.Language.GetString("_AOL");
            itmGoogleTalk.Text = this.Language.GetString("_GoogleTalk");
            itmContactSendMessage.Text = this.Language.GetString("_ContactSendMessage");

            itmCallContactOnPhone.Text = this.Language.GetString("_CallContactOnPhone");
            itmCallContactOnDaltalor.Text = this.Language.GetString("_CallContactOnDaltalor");
            callContactOnMobileToolStripMenuItm.Text = this.Language.GetString("_OnMobile");
            callContactOnPhoneToolStripMenuItm.Text = this.Language.GetString("_OnPhone");

            SMSToolStripMenuItem.Text = this.Language.GetString("_SendMessageOnSMS");

            //HideMenu
            itemMenuHideRestore.Text = this.Language.GetString("_MenuRestore");
            itemMenuHideHomePage.Text = this.Language.GetString("_MenuHomePage");
            itmMenuHideSignOut.Text = this.Language.GetString("_MenuSignOut");
            itemMenuHideExit.Text = this.Language.GetString("_MenuExit");

            //MenuBar
            callHistroyToolStripMenuItem.Text = this.Language.GetString("_CallHistory");
            messagesHistoryToolStripMenuItem.Text = this.Language.GetString("_MessagesHistory");
            itmSendBroadcastMessages.Text = this.Language.GetString("_SendBroadcastMessages");
            closeAllMessagesToolStripMenuItem.Text = this.Language.GetString("_CloseAllMessages");

            //Action
            itmActions.Text = this.Language.GetString("_Actions");
            itmStartWebcam.Text = this.Language.GetString("_StartWebcam");
            connectToolStripMenuItem.Text = this.Language.GetString("_ConnectOnOtherMessengers");
            hidePhoneIdentityToolStripMenuItem.Text = this.Language.GetString("_hidePhoneIdentity");
            callForwardToolStripMenuItem.Text = this.Language.GetString("_CallForward");

            //Help
            itmHelp.Text = this.Language.GetString("_Help");
            itmHowDoI.Text = this.Language.GetString("_HowDoI");
            itmAbout.Text = this.Language.GetString("_About");

            #endregion

            #region StatusStrip

            //Strings for language
            lblPhoneOut.Text = this.Language.GetString("_GetPhoneNumber");

            // The tooltip is attached to the whole contacts control, and only when its add button
            // exists.
            if (contactsControl.btnAddContact != null)
                toolTip.SetToolTip(contactsControl, this.Language.GetString("_AddContact"));

            //region statuses
            toolTip.SetToolTip(imageStatus, this.Language.GetString("_ChangeStatus"));
            toolTip.SetToolTip(lblStatus, this.Language.GetString("_ChangeStatus"));
            toolTip.SetToolTip(cmbStatus, this.Language.GetString("_ChangeStatus"));

            //Call On
            itemContactEdit.Text = this.Language.GetString("_ContactEdit");
            itemContactDelete.Text = this.Language.GetString("_ContactDelete");
            itemContactSendMessageDaltalor.Text = this.Language.GetString("_ContactSendMessageDaltalor");
            itemContactSendMessageYahoo.Text = this.Language.GetString("_ContactSendMessageYahoo");
            itemContactSendMessageMSN.Text = this.Language.GetString("_ContactSendMessageMSN");
            itemContactSendMessageAOL.Text = this.Language.GetString("_ContactSendMessageAOL");
            itemContactSendMessageGoogleTalk.Text = this.Language.GetString("_ContactSendMessageGoogle");
            itemCallContactOnPhone.Text = this.Language.GetString("_CallContactOnPhone");
            itemCallContactOnDaltalor.Text = this.Language.GetString("_CallContactOnDaltalor");
            callContactOnDaltalorToolStripMenuItem.Text = this.Language.GetString("_CallContactOnDaltalor");
            callContactOnMobileToolStripMenuItem.Text = this.Language.GetString("_CallContactOnMobile");
            callContactOnPhoneToolStripMenuItem.Text = this.Language.GetString("_CallContactOnPhone");
            #endregion

            #region viewMenu

            itmViews.Text = this.Language.GetString("_View");
            showHistoryToolStripMenuItem.Text = this.Language.GetString("_ShowHistory");
            itmViewOfflineContacts.Text = this.Language.GetString("_ViewOfflineContacts");
            // The caption depends on the current setting: with ViewContactsID on it uses the
            // _viewContactsName string, otherwise _viewContactsID. A later change to the setting
            // needs its own caption update.
            if (Settings.ViewContactsID)
                viewContactsIDToolStripMenuItem.Text = this.Language.GetString("_viewContactsName");
            else
                viewContactsIDToolStripMenuItem.Text = this.Language.GetString("_viewContactsID");
            // The detailed-view caption follows the item's checked state at the time of this call.
            if (tsmiDetailedView.Checked)
                tsmiDetailedView.Text = this.Language.GetString("_DetailedView");
            else
                tsmiDetailedView.Text = this.Language.GetString("_StandardView");
            viewToolStripMenuItem.Text = this.Language.GetString("_ShowTimestamp");
            DefaultApplicationSizeToolStripMenuItem.Text = this.Language.GetString("_DefaultApplicationSize");
            #endregion
            #region TabPages
            tabPageStart.Text = this.Language.GetString("_StartPage");
            tabPageMessenger.Text = this.Language.GetString("_Messenger");
            tabPagePhone.Text = this.Language.GetString("_Phone");
            tabPageLive.Text = this.Language.GetString("_Live");
            tabPageHistory.Text = this.Language.GetString("_History");
            tabPageSMS.Text = this.Language.GetString("_SMS");
            // ExtraText is a second caption on the messenger tab, so the tab strip is invalidated
            // right after it to repaint with the new text.
            tabPageMessenger.ExtraText = this.Language.GetString("_Applications");
            tabMessenger.Invalidate();
            #endregion
            #region conversion history
            grpPeriod.Text = this.Language.GetString("_Period");
            rdoFullHistory.Text = this.Language.GetString("_FullHistory");
            rdoLastWeek.Text = this.Language.GetString("_LastWeek");
            rdoThisMonth.Text = this.Language.GetString("_ThisMonth");
            rdoThisYear.Text = this.Language.GetString("_ThisYear");
            rdoToday.Text = this.Language.GetString("_Today");
            rdoYesterday.Text = this.Language.GetString("_Yesterday");
            #endregion

            picAvatar.Tag = this.Language.GetString("_MyAvatar");

            closeToolStripMenuItem.Text = this.Language.GetString("_Close");

            // Counts the combo positions already rewritten; it grows only for names that are
            // placed into the combo.
            int nameIndex = 0;

            // The flag stays raised while the combo items are rewritten and is lowered once the
            // rewrite ends, so code that checks it can tell these edits apart from a real status
            // change.
            setStatusDisabled = true;
            if (cmbStatus != null && cmbStatus.Items.Count > 0)
            {
                // The combo holds the status names up to SteppedOut except NotInTheContacts, in enum order, so
                // nameIndex tracks the combo position while that one name is skipped.
                foreach (string status in Enum.GetNames(typeof(ContactStatus)))
                {
                    // The loop stops once nameIndex passes the numeric value of SteppedOut or
                    // reaches the end of the combo, so it never writes past the existing items.
                    // For example, if NotInTheContacts were the third enum name, the first two
                    // names would go to positions 0 and 1 and the fourth name to position 2.
                    if (nameIndex > (int)ContactStatus.SteppedOut || nameIndex >= cmbStatus.Items.Count) break;
                    if (status != ContactStatus.NotInTheContacts.ToString())
                    {
                        string newStatus = this.Language.GetString(status);
                        cmbStatus.Items[nameIndex] = newStatus;
                        nameIndex++;
                    }
                }
                // The status label is refreshed only when the current selection lies inside the
                // rewritten range; otherwise it keeps its old text.
                if (cmbStatus.SelectedIndex >= 0 && cmbStatus.SelectedIndex < nameIndex)
                {
                    lblStatus.Text = cmbStatus.SelectedItem.ToString();
                }
            }
            setStatusDisabled = false;

            // The tray status menu uses the same enum-name keys as the combo, so both show the
            // same translated status names.
            statusAvailableMenuItem.Text = this.Language.GetString(ContactStatus.Available.ToString());
            statusBusyMenuItem.Text = this.Language.GetString(ContactStatus.Busy.ToString());
            statusInvisibleMenuItem.Text = this.Language.GetString(ContactStatus.Invisible.ToString());
            statusNotatdeskMenuItem.Text = this.Language.GetString(ContactStatus.NotAtDesk.ToString());
            statusNotinofficeMenuItem.Text = this.Language.GetString(ContactStatus.NotInOffice.ToString());
            statusOnPhoneMenuItem.Text = this.Language.GetString(ContactStatus.OnPhone.ToString());
            statusOnvacationMenuItem.Text = this.Language.GetString(ContactStatus.OnVacation.ToString());
            statusOuttolunchMenuItem.Text = this.Language.GetString(ContactStatus.OutToLunch.ToString());
            statusSteppedoutMenuItem.Text = this.Language.GetString(ContactStatus.SteppedOut.ToString());

            // These captions read the language through the static Instance rather than this, and
            // so depend on Instance having been set.
            lblDisplayName.Text = Instance.Language.GetString("_DisplayName");
            lblFirstName.Text = Instance.Language.GetString("_FirstName");
            lblLastName.Text = Instance.Language.GetString("_LastName");

            grpNames.Text = Instance.Language.GetString("_Name");
            grpAccounts.Text = Instance.Language.GetString("_Accounts");
            grpPhones.Text = Instance.Language.GetString("_PhoneNumber");
            groupBoxDetails.Text = Instance.Language.GetString("_AccountDescribe");

            multipleDeleteToolStripMenuItem.Text = Instance.Language.GetString("_BulkContactDelete");

            // The forward state is pushed to the phone control before its own MultiLanguage call
            // below, which can then use it.
            PhoneControl.ForwardState = callForwardActiv;

            // The status bar is laid out again because the credit text and the language-dependent
            // decimal separator may have changed.
            ResizeStatusBar();
            //Switch it on to make selected page's controls active to the call monitoring control from VoIP engine
            tabMessenger_Selected(null, null);

            //update form language
            PhoneControl.MultiLanguage();
            SMSGeneral.Multilanguage();
            live.Multilanguage();
            historyControl.MultiLanguage();
            contactsControl.UpdateLanguage();
            startPage.Multilanguage();
            ChatMultiLanguage();
            PhoneSettingsMultilanguage();
            // The missed calls dialog is relocalized only if it has been created.
            if (_missedCallsDlg != null)
                _missedCallsDlg.Multilanguage();

            // Resets the search box to the localized placeholder, discarding any text that was
            // typed in it.
            textBoxSearch.Text = Instance.Language.GetString("_cautareweb");

            //imagine personala in multilanguage
            AvatarManager.Instance.Multilanguage();

            LoadStartPageLanguage();
        }

        /// <summary>
        /// Relocalizes every open chat control in ChatControlsList; a chat opened later has to
        /// localize itself.
        /// </summary>
        private void ChatMultiLanguage()
        {
            foreach (_ctrChatControl chatforms in ChatControlsList)
            {
                chatforms.Multilanguage();
            }
        }

        #endregion

        #region Update UI with Contact info and Avatar

        /// <summary>
        /// Blanks every field of the details panel and resets the webcam picture to image 0. It
        /// does not change currentContactID or the picture's visibility.
        /// </summary>
        private void ClearContactDetails()
        {
            displayName.Text = string.Empty;
            firstName.Text = string.Empty;
            lastName.Text = string.Empty;
            daltalorName.Text = string.Empty;
            yahooName.Text = string.Empty;
            msnName.Text = string.Empty;
            googleName.Text = string.Empty;
            aolName.Text = string.Empty;
            mobileTel.Text = string.Empty;
            fixedTel.Text = string.Empty;
            txtDetails.Text = string.Empty;
            pctWebCam.Image = imgWebCam.Images[0];
        }

        /// <summary>
        /// Values of zero or less are ignored and the current splitter position is kept.
        /// </summary>
        public void SetContactTreeWidth(int width)
        {
            if (width > 0)
                this.pnlLayout.SplitterDistance = width;
        }

        /// <summary>
        /// Shows one account's details. Because the SortedList is keyed only by contact.Type,
        /// exactly one messenger-ID box is filled; for a Yahoo contact only yahooName gets text.
        /// Unlike the Person version, this method hides the webcam box when there is no camera.
        /// </summary>
        private void UpdateContactDetails(Contact contact)
        {
            UpdateForbiddenBoxes(contact);

            // currentContactID is set here and is not touched by ClearContactDetails, so later
            // actions on the panel target this contact.
            currentContactID = contact.ID;
            ClearContactDetails();
            displayName.Text = contact.Name;
            firstName.Text = contact.FirstName;
            lastName.Text = contact.LastName;
            SortedList<AccountType, Contact> accounts = new SortedList<AccountType, Contact>();
            accounts[contact.Type] = contact;
            if (accounts.ContainsKey(AccountType.Daltalor)) daltalorName.Text = accounts[AccountType.Daltalor].MessengerID;
            if (accounts.ContainsKey(AccountType.Yahoo)) yahooName.Text = accounts[AccountType.Yahoo].MessengerID;
            if (accounts.ContainsKey(AccountType.MSN)) msnName.Text = accounts[AccountType.MSN].MessengerID;
            if (accounts.ContainsKey(AccountType.Google)) googleName.Text = accounts[AccountType.Google].MessengerID;
            if (accounts.ContainsKey(AccountType.AOL)) aolName.Text = accounts[AccountType.AOL].MessengerID;
            mobileTel.Text = contact.MobileNumber;
            fixedTel.Text = contact.PhoneNumber;
            txtDetails.Text = contact.Details;

            bool hasCamera = false;
            // The camera is shown only for a Daltalor contact that is not invisible and that the
            // network layer reports as having video.
            if (accounts.ContainsKey(AccountType.Daltalor))
                hasCamera = !accounts[AccountType.Daltalor].IsInvisible &&
                            NetworkManager.ContactHasVideo(accounts[AccountType.Daltalor].ID);

            pctWebCam.Image = hasCamera ? imgWebCam.Images[1] : imgWebCam.Images[0];
            pctWebCam.Visible = hasCamera;
        }

        /// <summary>
        /// Shows a person made of several accounts. Each linked ID is resolved through
        /// ContactsManager, the results are keyed by account type, and names, phones and camera
        /// state come from the Daltalor account, with a VOIP account as a fallback for the phone
        /// fields. The webcam box stays visible in every case and shows image 0 when there is no
        /// camera.
        /// </summary>
        private void UpdatePersonDetails(Person person)
        {
            ClearContactDetails();
            UpdateForbiddenBoxes(person);
            displayName.Text = person.Name;
            SortedList<AccountType, Contact> personContacts = new SortedList<AccountType, Contact>();
            //now fill detalies
            foreach (string contactID in person.ContactIDs)
            {
                Contact contact = ContactsManager.GetContact(contactID);
                if (contact == null)
                {
                    // The values passed by ref start as Daltalor and empty, and whatever the split
                    // leaves in them is used to build a placeholder contact for an ID the manager
                    // does not know.
                    AccountType type = AccountType.Daltalor;
                    string mess = "";
                    Contact.SplitIntoMessIdAndType(contactID, ref mess, ref type);
                    contact = new Contact(mess, type, "not important");
                }
                // If two linked IDs have the same account type, the later one overwrites the
                // earlier one, so only one account per network is shown.
                personContacts[contact.Type] = contact;
            }

            // Names, current ID, phones and camera come from the Daltalor account when the person
            // has one.
            Contact curContact = null;
            if (personContacts.ContainsKey(AccountType.Daltalor))
                curContact = personContacts[AccountType.Daltalor];

            if (curContact != null)
            {
                currentContactID = curContact.ID;
                firstName.Text = curContact.FirstName;
                lastName.Text = curContact.LastName;
            }
            else
            {
                // With no Daltalor account the current contact ID is cleared, so later actions
                // have no contact to work on.
                currentContactID = "";
                firstName.Text = "";
                lastName.Text = "";
            }

            if (personContacts.ContainsKey(AccountType.Daltalor)) daltalorName.Text = personContacts[AccountType.Daltalor].MessengerID;
            if (personContacts.ContainsKey(AccountType.Yahoo)) yahooName.Text = personContacts[AccountType.Yahoo].MessengerID;
            if (personContacts.ContainsKey(AccountType.MSN)) msnName.Text = personContacts[AccountType.MSN].MessengerID;
            if (personContacts.ContainsKey(AccountType.Google)) googleName.Text = personContacts[AccountType.Google].MessengerID;
            if (personContacts.ContainsKey(AccountType.AOL)) aolName.Text = personContacts[AccountType.AOL].MessengerID;
            // The phone and details fields are blanked first, so they stay empty when the person
            // has neither a Daltalor nor a VOIP account.
            mobileTel.Text = "";
            fixedTel.Text = "";
            txtDetails.Text = "";
            if (curContact != null)
            {
                mobileTel.Text = curContact.MobileNumber;
                fixedTel.Text = curContact.PhoneNumber;
                txtDetails.Text = curContact.Details;
            }
            else if (personContacts.ContainsKey(AccountType.VOIP))
            {
                Contact voipContact = personContacts[AccountType.VOIP];
                mobileTel.Text = voipContact.MobileNumber;
                fixedTel.Text = voipContact.PhoneNumber;
                txtDetails.Text = voipContact.Details;
            }

            bool hasCamera = false;
            if (curContact != null)
            {
                hasCamera = !curContact.IsInvisible &&
                    NetworkManager.ContactHasVideo(curContact.ID);
            }

            pctWebCam.Image = hasCamera ? imgWebCam.Images[1] : imgWebCam.Images[0];
            pctWebCam.Visible = true;
        }

        #endregion

        #region save settings

        /// <summary>
        /// Saves the settings, passing the value from Utils.GetGuidPassword to Settings.Save.
        /// </summary>
        public void SaveSettings()
        {
            Settings.Save(Utils.GetGuidPassword());
        }

        #endregion

        #region incoming things (except chat messages)

        /// <summary>
        /// The payload is read by position: 0 is the sender ID, 2 the message text and 3 the sender
        /// info. A wrong payload shape throws, and the error is traced and shown through
        /// MessageDetails instead of escaping the event.
        /// </summary>
        private void Messenger_XmppOfflineMessage(object sender, System.EventArgs e)
        {
            try
            {
                object[] details = (object[])sender;
                // Offline messages are always filed under the Daltalor account, whichever network
                // they came from.
                string fromMessID = Contact.TrimMessengerId((string)details[0], AccountType.Daltalor);
                string senderInfo = details[3].ToString();
                string message = details[2].ToString();

                OfflineMessages.Instance.AddMessage(senderInfo, message, AccountType.Daltalor, fromMessID);
            }
            catch (Exception err)
            {
                string traceMessage = err.Message;
                Trace.WriteLineIf(Daltalor.BO.boUtils.traceSwitch.TraceVerbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + traceMessage));
                new MessageDetails(MessageType.Error, err.ToString(), err.StackTrace);
            }
        }

        /// <summary>
        /// The payload is read by position: 3 is the service name, 2 the text shown after "E-mail:"
        /// and 4 the subject. The service name chooses the account type of the notification window.
        /// </summary>
        private void OnFederatedEmail(object sender, System.EventArgs e)
        {
            object[] details = (object[])sender;
            Daltalor.BO.AccountType messageType = Daltalor.BO.AccountType.Daltalor;
            // The service name is compared in lower case, so for example "Yahoo!" and "yahoo!"
            // both map to Yahoo; any unknown name falls back to Daltalor.
            switch (details[3].ToString().ToLower())
            {
                case "daltalor":
                    messageType = Daltalor.BO.AccountType.Daltalor;
                    break;
                case "yahoo":
                case "yahoomail":
                case "yahoo!":
                    messageType = Daltalor.BO.AccountType.Yahoo;
                    break;
                case "googletalk":
                case "google":
                case "gmail":
                    messageType = Daltalor.BO.AccountType.Google;
                    break;
                case "msn":
                case "live":
                case "microsoft":
                    messageType = Daltalor.BO.AccountType.MSN;
                    break;
                case "aim":
                    messageType = Daltalor.BO.AccountType.AOL;
                    break;
                case "icq":
                    messageType = Daltalor.BO.AccountType.ICQ;
                    break;
                default:
                    messageType = Daltalor.BO.AccountType.Daltalor;
                    break;
            }
            // MSN's generic "new messages" notice is dropped, compared without regard to case or
            // surrounding spaces, so only e-mails with real details reach the popup.
            if ((messageType == Daltalor.BO.AccountType.MSN) && (details[2].ToString().ToLower().Trim() == "new messages"))
                return;
            // The popup is created only when the user has enabled e-mail popups; otherwise the
            // notice is silently ignored.
            if (Settings.ShowPopupsOnNewEmail)
            {
                NotificationWindow notif = new NotificationWindow(messageType, "E-mail: " + details[2].ToString() + "\n\rSub: " + details[4].ToString());
                notif.Hide();
            }
        }

        /// <summary>
        /// The payload holds the account type as a number at index 0, the sender ID at index 1 and
        /// a typing flag at index 3. Only the text "1" means typing; any other value marks the
        /// contact as stopped. A non-numeric type throws and is handled by the catch below.
        /// </summary>
        private void Messenger_TypingEvent(object sender, System.EventArgs e)
        {
            try
            {
                object[] details = (object[])sender;
                int serverType = int.Parse(details[0].ToString());
                AccountType type = (AccountType)serverType;
                string srcID = details[1].ToString();
                string trimSrcID = Contact.TrimMessengerId(srcID, type);
                bool isTyping = details[3].ToString() == "1";
                ChatManager.SetTyping(type, trimSrcID, isTyping);
            }
            catch (Exception err)
            {
                string traceMessage = err.Message;
                Trace.WriteLineIf(Daltalor.BO.boUtils.traceSwitch.TraceVerbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + traceMessage));
                new MessageDetails(MessageType.Error, err.ToString(), err.StackTrace);
            }
        }

        #endregion

        #region credit/Money bar

        /// <summary>
        /// Switches the credit text's decimal separator by language, for example "12,50" becomes
        /// "12.50" for EN and the reverse otherwise. It then sets the tooltip and finally makes the
        /// credit label visible only while the phone account is signed in.
        /// </summary>
        public void ResizeStatusBar()
        {
            if (lblCreditValue.Visible)
                if (this.Language.Name() == "EN")
                    lblCreditValue.Text = lblCreditValue.Text.Replace(',', '.');
                else
                    lblCreditValue.Text = lblCreditValue.Text.Replace('.', ',');

            toolTip.SetToolTip(lblCreditValue, "Credit " + lblCreditValue.Text);
            lblCreditValue.Visible = Settings.Credentials[(int)AccountType.DaltalorPhone].SignIn;
        }

        /// <summary>
        /// Configures the status bar for the phone account. When it is signed in, the number,
        /// credit, hide-identity and forward items are shown and the balance is fetched; otherwise
        /// all of them are hidden and the get-number link is shown. The balance refresh timer is
        /// started in both cases.
        /// </summary>
        public void OnUpdatePhoneNumber()
        {
            if (Settings.Credentials[(int)AccountType.DaltalorPhone].SignIn)
            {
                // The stored phone user ID is shown with a leading "+", so for example 40712345678
                // is shown as +40712345678.
                lblNumber.Text = "+" + Settings.Credentials[(int)AccountType.DaltalorPhone].UserId;
                //show status bar control
                ShowComboNumber(true);
                //hide the get phonenumber link
                lblPhoneOut.Visible = false;
                lblCreditValue.Visible = true;
                hidePhoneIdentityToolStripMenuItem.Visible = true;
                callForwardToolStripMenuItem.Visible = true;
                SetTextForwardState();

                GetBalanceFromEyeball();

                bool flag = false;
                // The hide identity setting is stored for the main account; a value that
                // fails to parse counts as false.
                bool.TryParse(Utils.GetHideIdentity(Settings.Credentials[Settings.ID_Account_Standard].UserId), out flag);
                hidePhoneIdentityToolStripMenuItem.Checked = PhoneControl.HideIdentityVisibility = flag;
                ((CheckComboBoxItem)cmbNumber.Items[0]).CheckState = hidePhoneIdentityToolStripMenuItem.Checked;

                ResizeStatusBar();
            }
            else
            {
                lblPhoneOut.Visible = true;
                lblPhoneOut.BringToFront();
                ShowComboNumber(false);
                lblCreditValue.Visible = false;
                hidePhoneIdentityToolStripMenuItem.Visible = PhoneControl.HideIdentityVisibility = false;
                callForwardToolStripMenuItem.Visible = false;
            }
            // Started after both branches, so the balance keeps refreshing even while the phone
            // account is signed out.
            timerRefreshBalance.Start();
        }

        #endregion

        #region Login,ReLogin

        /// <summary>
        /// Session data is one tab separated record: instance ID, local IP, Daltalor user ID,
        /// version, language, contact count, person count and camera flag, each followed by a tab,
        /// then encrypted with the login key.
        /// </summary>
        private void SendUserDetails()
        {
            // Each field, including the last, is followed by a tab, so the eight fields produce
            // eight tabs and the record ends with one.
            string trimedMessage = string.Empty;
            trimedMessage += LoginDialog.Instance.InstanceID + "\t";
            trimedMessage += LoginDialog.Instance.LocalIP + "\t";
            trimedMessage += Settings.Credentials[(int)AccountType.Daltalor].UserId + "\t";
            trimedMessage += LoginDialog.Instance.VersionNumber + "\t";
            trimedMessage += Instance.Language.Name() + "\t";
            trimedMessage += ContactsManager.GetContactsNumber().ToString() + "\t";
            trimedMessage += ContactsManager.GetPersonsNumber().ToString() + "\t";
            trimedMessage += Daltalor.BO.Communication.HasCamera().ToString() + "\t";
            trimedMessage = Utils.EncryptString(trimedMessage, LoginDialog.Instance.key);
            NetworkManager.SaveSessionData(trimedMessage);

        }

        /// <summary>
        /// Runs when login finishes. It sends the session record first, then sets the phone icon to
        /// one of three states: the phone icon when the phone account is registered, the get-number
        /// icon when SIP is logged in without a number, or an error icon when SIP login failed.
        /// </summary>
        internal void Messenger_ResponseLoginFinished(object sender, System.EventArgs e)
        {
            SendUserDetails();

            // Registered means a phone user ID is stored and the phone line is logged in; if
            // either is missing, the get-number icon is shown.
            bool isRegistered = Settings.Credentials[(int)AccountType.DaltalorPhone].UserId != string.Empty && CallHelper.IsLoggedPhone;

            if (CallHelper.IsLoggedSip)
            {
                if (isRegistered)
                {
                    picNumberStatus.Image = Properties.Resources.telefon_stanga_sus;
                    toolTip.SetToolTip(picNumberStatus, Language.GetString("_Phone"));
                }
                else
                {
                    picNumberStatus.Image = Properties.Resources.ia_un_nr_tel;
                    toolTip.SetToolTip(picNumberStatus, Language.GetString("_GetPhoneNumber"));
                }
            }
            else
            {
                picNumberStatus.Image = img16x16.Images[10];
                toolTip.SetToolTip(picNumberStatus, Language.GetString("_ErrorConnectingToDaltalor"));
            }

        }

        /// <summary>
        /// Losing the Daltalor connection is passed to LoginProcess, which handles the reconnect or
        /// sign-out logic for that account.
        /// </summary>
        private void Call_DaltalorConnectionLost(object sender, System.EventArgs e)
        {
            LoginProcess.OnConnectionLost(AccountType.Daltalor);
        }

        /// <summary>
        /// The exception itself arrives as the sender; the as cast yields null for any other sender
        /// type.
        /// </summary>
        private void Instance_ErrorMessage(object sender, EventArgs e)
        {
            Exception ex = sender as Exception;
            new MessageDetails(MessageType.Error, ex.Message, ex.StackTrace);
        }

        #endregion

        #region logout

        //imagine de profil
        public void UpdateMyAvatar()
         {
            picAvatar.Image = Utils.ResizeBitmap((Bitmap)AvatarManager.Instance.MyAvatar,
                                        72, 72);
        }

        /// <summary>
        /// Restores the saved collapsed state of the contact tree groups, if the contacts control
        /// exists.
        /// </summary>
        public void UpdateCollapsedGroups()
        {
            if (contactsControl != null)
                contactsControl.ApplicationLoadCollapsedGroups();
        }

        /// <summary>
        /// Refreshes a contact's avatar in its open chat, if there is one, and in the contact tree
        /// only after NetworkManager reports HasFinish. An unknown ID is ignored.
        /// </summary>
        private void UpdateContactAvatar(string contactID)
        {
            Contact c = ContactsManager.GetContact(contactID);
            if (c == null)
                return;
            _ctrChatControl chat = GetChatControl(contactID);
            if (chat != null)
                chat.UpdateContactDetails(c);
            if (NetworkManager.HasFinish)
                contactsControl.UpdateAvatarTree(c);
        }

        private void AvatarUpdated(object sender, EventArgs e)
        {
            // Index 1 of the payload holds the Daltalor messenger ID of the contact whose avatar
            // changed.
            object[] details = (object[])sender;
            // The lookup is by messenger ID and Daltalor type; the matching contact's internal ID
            // is then passed to UpdateContactAvatar.
            Contact c = ContactsManager.GetContact(details[1].ToString(), AccountType.Daltalor);
            if (c == null)
                return;
            UpdateContactAvatar(c.ID);
        }

        #endregion

        #region Show/hide

        /// <summary>
        /// Message 0x11 sets systemShutdown, and 0x0312 shows, activates and restores the window.
        /// Every message, handled or not, is still passed to base.WndProc so default processing
        /// continues.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x11: systemShutdown = true; break;
                case 0x0312: this.Visible = true;
                    Activate();
                    WindowState = FormWindowState.Normal;
                    break;
            };
            base.WndProc(ref m);
        }

        /// <summary>
        /// The hidden-window menu opens at the cursor only while the form is minimized; clicks at
        /// other times do nothing.
        /// </summary>
        private void AppSystrayMenu(object sender, MouseEventArgs e)
        {
            try
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    mnuMessengerHide.Show();
                    mnuMessengerHide.Location = new Point(Cursor.Position.X, Cursor.Position.Y);
                }
            }
            catch (Exception err)
            {
                string traceMessage = err.Message;
                Trace.WriteLineIf(Daltalor.BO.boUtils.traceSwitch.TraceVerbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + traceMessage));
                new MessageDetails(MessageType.Error, err.ToString(), err.StackTrace);
            }
        }

        private void AppRestore(object sender, MouseEventArgs e)
        {
            AppRestore();
        }

        /// <summary>
        /// Reloads the advertising at most once every 45000 ms. For example, a restore 30 seconds
        /// after the last reload does nothing, while one 50 seconds after reloads and restarts the
        /// 45-second window.
        /// </summary>
        public void UpdateShownCommercial()
        {
            bool bNeedReload;

            bNeedReload = (DateTime.Now - lastShownTime).TotalMilliseconds > 45000;
            if (!bNeedReload) return;

            lastShownTime = DateTime.Now;
            advertising.Reload();
        }

        /// <summary>
        /// Brings the form back from the tray. The advertising check runs before the Settings null
        /// check, so it happens even when no settings are loaded.
        /// </summary>
        public void AppRestore()
        {
            UpdateShownCommercial();

            if (Settings == null)
                return;

            LoadAppPosition();
            // A saved width marks the position loaded just above as valid, so the start position
            // is switched to Manual to keep it.
            if (Settings.AppWidth > 0) this.StartPosition = FormStartPosition.Manual;
            Show();
            setIsInitialized();
            FormWindowState oldState = this.WindowState;
            // A maximized window stays maximized; any other state, including minimized, becomes
            // Normal.
            if (WindowState != FormWindowState.Maximized)
                WindowState = FormWindowState.Normal;
            Activate();
            this.Focus();
            this.BringToFront();
        }

        private void icoSystray_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            AppRestore(sender, e);
        }

        private void exitMenuHideRestore_Click(object sender, EventArgs e)
        {
            AppRestore(sender, null);
        }

        #endregion

        #region exit

        private void AppExit(object sender, System.EventArgs e)
        {
            DoExit();
        }

        /// <summary>
        /// The alreadyExiting flag is set only after the confirmation passes, so a cancelled exit
        /// can be tried again, while a second exit during one in progress returns at once.
        /// </summary>
        public void DoExit()
        {
            if (alreadyExiting) return;
            if (!ContinueClosing("_Are you sure you want to exit?"))
                return;
            alreadyExiting = true;
            LoginProcess.PerformAppExit();

        }

        /// <summary>
        /// Stops both advertising reload threads before posting the quit message that ends the
        /// message loop.
        /// </summary>
        public void OnAppExit()
        {
            advertising.CloseReloadThread();
            messAdvertising.CloseReloadThread();
            ExitProgram();
        }

        /// <summary>
        /// Passes 1 to PostQuitMessage; being static, it can be called without a form instance.
        /// </summary>
        public static void ExitProgram()
        {
            PostQuitMessage(1);
        }

        /// <summary>
        /// Resolves the target in order: known contacts, then incoming contacts, then a new
        /// incoming contact. A type other than the three handled ones still returns true without
        /// doing anything.
        /// </summary>
        public bool OnIncomingWebRequest(string type, string destMessengerID)
        {
            // Web requests are handled only while the Daltalor account is signed in; otherwise
            // false tells the caller nothing was done.
            if (!Settings.Credentials[(int)AccountType.Daltalor].SignIn)
                return false;

            Contact incomingContact = ContactsManager.GetContact(destMessengerID, AccountType.Daltalor);
            if (incomingContact == null)
            {
                incomingContact = ContactsManager.GetIncomingContact(destMessengerID, AccountType.Daltalor);
                if (incomingContact == null)
                {
                    // The ignore-strangers setting does not apply to phone requests, so dialing a
                    // number works even when unknown contacts are blocked.
                    if (Settings.IgnoreAllNotInList && type != "phone")
                        return false;
                    incomingContact = new Contact(destMessengerID, AccountType.Daltalor, "daltalor");
                    ContactsManager.IncomingContacts.Add(incomingContact);
                }
            }
            switch (type)
            {
                case "sendim":
                    this.OpenChatWindow(incomingContact);
                    this.FocusChatWindow(incomingContact);
                    break;
                case "call":
                    this.OpenChatWindow(incomingContact);
                    // The call goes to the selected chat tab, so the contact's tab is selected first
                    this.FocusChatWindow(incomingContact);
                    CallDaltalorContact();
                    break;
                case "phone":
                    this.tabMessenger.SelectedTab = this.tabPagePhone;
                    // The phone tab is selected and messages are pumped before dialing, so the
                    // phone control is on screen when CallPhoneNo runs.
                    Program.doEventsForPeriod(Id);
                    PhoneControl.CallPhoneNo(destMessengerID);
                    break;
            }
            return true;
        }

        private void exitMenuHideExit_Click(object sender, EventArgs e)
        {
            AppExit(sender, e);
        }

        private void itmExit_Click(object sender, System.EventArgs e)
        {
            AppExit(sender, e);
        }

        #endregion

        #region Sign out

        public event System.EventHandler MessengerSignOut;
        /// <summary>
        /// Raises MessengerSignOut only when at least one handler is subscribed; OnLogout calls it
        /// with null arguments.
        /// </summary>
        private void OnMessengerSignOut(object sender, System.EventArgs e)
        {
            if (MessengerSignOut != null) MessengerSignOut(sender, e);
        }

        /// <summary>
        /// Asks one confirmation per started call line, so two active lines can mean two prompts.
        /// Cancel on any prompt returns false at once. If at least one call prompt was accepted,
        /// the general closing prompt is skipped even when ClosingConfirmation is on.
        /// </summary>
        private bool ContinueClosing(string askMsg)
        {
            bool isInCall = false;
            //used in order not to ask twice! the first message asks if call is ongoing
            for (int i = 0; i < CallHelper.LineCount; i++)
            {
                if (CallHelper.GetCallLine(i).IsStarted())
                {
                    string confirmationString = Instance.Language.GetString("_If you close the window all the actions will be terminated. Continue?");
                    MessageOutput msgOutput = new MessageOutput();
                    if (msgOutput.ShowMessage("Daltalor", confirmationString) == DialogResult.Cancel)
                    {
                        msgOutput.Close();
                        return false;
                    }
                    isInCall = true;
                }
            }
            if (Settings.ClosingConfirmation && !isInCall)
            {
                MessageOutput msgOutput = new MessageOutput();
                if (msgOutput.ShowMessage("Daltalor", this.Language.GetString(askMsg)) == DialogResult.Cancel)
                {
                    msgOutput.Close();
                    return false;
                }
            }
            return true;
        }

        public void SaveCollapsedTreeGroups()
        {
            contactsControl.ApplicationSaveCollapsedGroups();
        }

        /// <summary>
        /// Resets the form after sign-out. When the combo's first status is selected, the next
        /// sign-in is set to be invisible. The sign-out event is raised before the chat windows are
        /// closed, and ChatControlsList is emptied only after CloseAllWindows has used the open
        /// chat tabs.
        /// </summary>
        public void OnLogout()
        {
            if (cmbStatus.SelectedIndex == 0)
            {
                Settings.SignInInvisible = true;
            }

            timerRefreshBalance.Enabled = false;
            prevStatus = "";
            picAvatar.Image = picAvatar.InitialImage;
            tabMessenger.SelectedIndex = 0;
            OnMessengerSignOut(null, null);
            CloseAllWindows(null, null);
            contactsControl.ResetFilter();
            contactsControl.Clear();
            PhoneControl.ClearPhone();
            SoundPlayerAsync.Stop();
            ChatControlsList.Clear();

            RadioState(false);
        }

        /// <summary>
        /// Passing true loads the radio feed from Paths.UrlRadioRss; false loads about:blank, which
        /// stops whatever was playing.
        /// </summary>
        public void RadioState(bool start)
        {
            if (start == true)
            {
                live.ReloadRadio(Paths.UrlRadioRss);
                return;
            }
            live.ReloadRadio("about:blank");

        }

        /// <summary>
        /// The relogin timer is turned off before logout starts, so a deliberate sign-out does not
        /// trigger an automatic relogin.
        /// </summary>
        private void AppSignOut(object sender, System.EventArgs e)
        {
            if (!ContinueClosing("_Are you sure you want to exit?"))
                return;

            LoginDialog.Instance.EnabledTimerCheckRelogin = false;

            LoginProcess.PerformLogout();
        }

        /// <summary>
        /// Closes chat tabs from the last one backwards. The loop ends only when CloseChat or
        /// CloseConference has removed every tab page.
        /// </summary>
        private void CloseAllWindows(object sender, System.EventArgs e)
        {
            while (tabContacts.TabPages.Count > 0)
            {
                // Each tab is expected to hold a chat control as its first child; a control with
                // no inner contact is treated as the conference tab.
                _ctrChatControl chatWindow = tabContacts.TabPages[tabContacts.TabPages.Count - 1].Controls[0] as _ctrChatControl;
                Contact innerContact = chatWindow.InnerContact;
                if (innerContact != null)
                {
                    CloseChat(innerContact.ID, false);
                }
                else
                {
                    CloseConference();
                }
            }
        }

        private void itmMenuHideSignOut_Click(object sender, EventArgs e)
        {
            AppSignOut(sender, e);
        }

        #endregion
    }
}
