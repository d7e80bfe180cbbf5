/*
 * Handlers for the main messenger window's menus, tray icon, tab strips, history filters, status
 * combo box and credit/phone labels. Most handlers either forward to other Messenger members or
 * show a singleton dialog modally, setting its TopMost from Settings.KeepOnTop for the dialog's
 * lifetime and then clearing it. The status combo holds the built-in statuses first, then up to
 * maxCustomStatuses user-typed entries. LoadComboStatus, LoadCustomStatuses, UpdateStatusCombo,
 * SaveCustomStatuses and the fixed-index status menu items all depend on that layout. User choices
 * are written back through Settings.Save(Utils.GetGuidPassword()). selectedTabPage carries the tab
 * found by a mouse hit-test over to the close menu item.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Windows.Forms;
using Daltalor.BO;
using static Daltalor.BO.Communication;

namespace Daltalor.Client
{
	public partial class Messenger : BaseForm
	{
        private void closeAllMessagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.CloseAllWindows(sender, e);
        }

        private void itmLogout_Click(object sender, EventArgs e)
        {
            this.AppSignOut(sender, e);
        }

        /// <summary>
        /// Passes the id of a deleted history row on to the history control.
        /// </summary>
        public void OnDeletedHistoryRow(int id)
        {
            this.historyControl.OnDeletedRow(id);
        }

        /// <summary>
        /// Turns the checked period radio button into a filter expression on StartDate and hands it
        /// to the history control. Dates are put into the expression with DateTime.ToString(), so
        /// their text follows the current culture.
        /// </summary>
        private void History_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                string filterExpression = string.Empty;

                if (this.rdoFullHistory.Checked)
                {
                    // Full history matches every row whose StartDate is not DateTime.MinValue.
                    filterExpression = "StartDate<>'" + DateTime.MinValue + "'";
                }
                else if (this.rdoToday.Checked)
                {
                    string date = DateTime.Now.Date.ToString();
                    // Today starts at midnight and includes a row stamped exactly at midnight
                    // (>=).
                    filterExpression = "StartDate>='" + date + "'";
                }
                else if (this.rdoYesterday.Checked)
                {
                    string start = DateTime.Now.Date.AddDays(-1).ToString();
                    string end = DateTime.Now.Date.ToString();
                    // Both bounds are strict, so a StartDate exactly at yesterday's midnight or
                    // today's midnight falls outside this range.
                    filterExpression = "StartDate > '" + start + "' AND StartDate < '" + end + "'";
                }
                else if (this.rdoLastWeek.Checked)
                {
                    string date = Utils.StartOfWeek(DateTime.Now).ToString();
                    // This bound is exclusive, like the month and year cases below; only the Today
                    // case uses >=.
                    filterExpression = "StartDate>'" + date + "'";
                }
                else if (this.rdoThisMonth.Checked)
                {
                    string date = Utils.StartOfMonth(DateTime.Now).ToString();
                    filterExpression = "StartDate>'" + date + "'";
                }
                else if (this.rdoThisYear.Checked)
                {
                    string date = Utils.StartOfYear(DateTime.Now).ToString();
                    filterExpression = "StartDate>'" + date + "'";
                }
                else
                {
                    // Used when none of the period buttons is checked.
                    filterExpression = "Contact like '%'";
                }


                this.historyControl.RefreshHistory(filterExpression, 1);
            }
            catch (Exception ex)
            {
                // Errors are traced only when the trace switch is at Verbose. They are reported by
                // constructing a MessageDetails object that nothing keeps a reference to. The same
                // pattern repeats in the other handlers.
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        private void history_HistoryDoubleClick(object sender, EventArgs e)
        {
            try
            {
                Bitmap b = this.historyControl.SelectedImage();
                // Without a selected row there is no image, and the double-click does nothing.
                if (b == null) return;

                // The selected row's image becomes the history window's icon, and the title is the
                // translated "_History" text plus the selected user's name.
                Icon i = Icon.FromHandle(b.GetHicon());
                HistoryManager.Instance.Icon = i;
                HistoryManager.Instance.Text = this.Language.GetString("_History") + " " + this.historyControl.SelectedUserName();
                HistoryManager.Instance.Data(this.historyControl.Data, sender.ToString());
                // HistoryManager is a shared singleton, so TopMost is set only while the modal
                // dialog is open and cleared afterwards. Otherwise it would stay on top the next
                // time it opens.
                HistoryManager.Instance.TopMost = Settings.KeepOnTop;
                HistoryManager.Instance.ShowDialog();
                HistoryManager.Instance.TopMost = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        private void timerCheckNetwork_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes this timer fire once for each Start.
            timerCheckNetwork.Stop();
        }

        /// <summary>
        /// Starts a voice or video call to a SIP contact given by id. The id must already be in the
        /// contact list; otherwise the user is told so and nothing else happens.
        /// </summary>
        internal void ContinueCallSIP(string contactID, bool isVideoCall)
        {
            ZenvaBex.Contact foundContact = ZenvaBex.ContactsManager.GetContact(contactID, ZenvaBex.AccountType.SIP);
            if (foundContact == null)
            {
                MessageOutput msg = new MessageOutput();
                msg.ShowMessage("Daltalor", contactID + " " + this.Language.GetString("_is not in your contact list"));
                return;
            }

            // The call methods below take no contact argument, so this tree selection decides who
            // is called. It must come before them.
            this.contactsControl.SelectNodeByContact(foundContact);

            // Opens (or reuses) the chat window for the contact, and marks it as a dialed call
            // before the call itself starts.
            _ctrChatControl chatCtrl = this.OpenChatWindow(Utils.GetDaltalorContact(contactID));
            FlashBumpFocusOnCallRequest(chatCtrl, NewCall.History.CallType.Dialed);

            if (isVideoCall == false)
            {
                FlashBumpFocus(chatCtrl);
                this.CallSelectedNode();
            }
            else
            {
                MakeVideoCallToSelectedContact();
            }

        }

        private void tabMessenger_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                // The close-tab picture shows only on the messenger page and only while at least
                // one chat tab is open.
                picCloseTab.Visible = (tabMessenger.SelectedTab == tabPageMessenger) && tabContacts.TabPages.Count > 0;

                // Pages are matched by control name, so renaming a tab page in the designer
                // silently skips its case here.
                switch (tabMessenger.TabPages[tabMessenger.SelectedIndex].Name)
                {
                    case "tabPageStart":
                        break;

                    case "tabPageDetails":
                        // Re-runs the contact-tab handler with null event args so the details page
                        // reflects the current chat tab.
                        this.tabContact_SelectedIndexChanged(sender, null);
                        break;

                    case "tabPagePhone":
                        this.PhoneControl.FocusPhoneNo = true;
                        break;

                    case "tabPageHistory":
                        // UpdateHistoryControl checks the selected page itself, so calling it from
                        // elsewhere is harmless when history isn't visible.
                        this.UpdateHistoryControl();
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, "Critical error when starting Daltalor.", ex.Message);
            }
        }

        /// <summary>
        /// Filters the history list by the current contacts-tree selection, but only while the
        /// history page is showing.
        /// </summary>
        public void UpdateHistoryControl()
        {
            if (this.tabMessenger.SelectedTab != tabPageHistory)
                return;

            ZenvaBex.Person p = this.contactsControl.GetSelectedPerson();
            ZenvaBex.Contact c= this.contactsControl.GetSelectedContact();

            // A selected person takes precedence over a selected contact. With neither, the
            // control gets its "no contact" filter.
            if (p != null)
                this.historyControl.FilterByPerson(p);
            else if(c != null)
                this.historyControl.FilterByContact(c);
            else
                this.historyControl.FilterNoContactSelected();
            
              
        }

        private void picCloseTab_Click(object sender, EventArgs e)
        {
            // Chat tabs carry the contact in Tag. A tab without a Tag, or no selected tab at all,
            // is treated as the conference tab.
            if (tabContacts.SelectedTab != null && tabContacts.SelectedTab.Tag != null)
                this.CloseChat(tabContacts.SelectedTab.Tag.ToString());
            else
                this.CloseConference();
        }

        public ZenvaBex.Contact GetSelectedContact()
        {
            return this.contactsControl.GetSelectedContact();
        }

        public ZenvaBex.Person GetSelectedPerson()
        {
            return this.contactsControl.GetSelectedPerson();
        }

        internal void itmAddContact_Click(object sender, EventArgs e)
        {
            try
            {
                ContactDialog cd = new ContactDialog();
                // The dialog opens at the messenger window's top-left corner.
                cd.Location = new Point(this.Location.X, this.Location.Y);
                cd.TopMost = Settings.KeepOnTop;
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    // The dialog returns either a contact or a person; when OutContact is null,
                    // OutPerson is the one moved between groups.
                    if (cd.OutContact != null)
                        ZenvaBex.ContactsManager.MoveContactToGroup(cd.OutContact, cd.OutGroupName, cd.InGroupName);
                    else
                        ZenvaBex.ContactsManager.MovePersonToGroup(cd.OutPerson, cd.OutGroupName, cd.InGroupName);
                }

                // These refresh steps run whatever the dialog result, because the dialog can
                // report changes even when it isn't closed with OK.
                if (cd.AnyChange())
                    this.contactsControl.ResetFilter();

                if (cd.TreeNeedsRefresh)
                {
                    this.contactsControl.RefreshTree();
                    // The tree is rebuilt before reselecting, since the refresh replaces the nodes
                    // the selection would point at.
                    this.contactsControl.ReselectOutContact(cd);

                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        private void itmSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is given Settings.Clone() rather than Settings, and a reference back
                // to this window.
                SettingsManager.Instance.LoadFull = true;
                SettingsManager.Instance.Data = Settings.Clone();
                SettingsManager.MessengerMainWindow = this;
                SettingsManager.Instance.TopMost = Settings.KeepOnTop;
                SettingsManager.Instance.ShowDialog();
                SettingsManager.Instance.TopMost = false;
                // Brings the main window forward again once the modal settings dialog closes.
                Messenger.Instance.BringToFront();
                Messenger.Instance.Activate();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        internal void itmStartWebcam_Click(object sender, EventArgs e)
        {
            this.ShowWebcamWindow(null, -1);
        }

        private void itmHowDoI_Click(object sender, EventArgs e)
        {
            try
            {
                string url = @"http://www.messenger-help.example/";

                string urlEn = "help.html";
                string urlRo = "ajutor.html";


                // The language code is compared case-insensitively. Only "en" gets the English
                // help page; every other language gets the Romanian one.
                url += (SettingsManager.Instance.Settings.Language.ToLower() == "en") ? urlEn : urlRo;

                System.Diagnostics.Process p = new System.Diagnostics.Process();
                // Shell execution lets the system open the URL with its default handler instead of
                // treating it as an executable.
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = url;
                p.Start();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        private void itmAbout_Click(object sender, EventArgs e)
        {
            About.Instance.TopMost = Settings.KeepOnTop;
            About.Instance.ShowDialog();
            About.Instance.TopMost = false;
        }

        private void itmSendBroadcastMessages_Click(object sender, EventArgs e)
        {
            BroadcastDialog dlg = new BroadcastDialog();
            // The broadcast dialog opens only when it has at least one contact to send to;
            // otherwise a translated warning is shown.
            if(dlg.HasContacts())
            {
                dlg.TopMost = Settings.KeepOnTop;
                dlg.ShowDialog();
                dlg.TopMost = false;

            }
            else
            {
                new MessageDetails(MessageType.Warning, Messenger.Instance.Language.GetString("_YouMustHaveAtLeastAnDaltalorContactInYourContactList"), string.Empty);
            }
           
        }

        private void picAvatar_Click(object sender, EventArgs e)
        {
            
            AvatarManagerDialogResult dlgResult = AvatarManager.Instance.ShowDialog();

            if (dlgResult.IsOK)
            {
                // The chosen avatar is shown scaled to 72x72. The cast assumes
                // AvatarManager.MyAvatar holds a Bitmap.
                this.picAvatar.Image = Utils.ResizeBitmap((Bitmap)AvatarManager.Instance.MyAvatar, 72, 72);               
            }
        }

        /// <summary>
        /// Same steps as itmSettings_Click, except that it opens the federated tab first and does
        /// not set MessengerMainWindow or reactivate this window afterwards.
        /// </summary>
        internal void connectToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SettingsManager.Instance.LoadFull = true;
            SettingsManager.Instance.Data = Settings.Clone();
            SettingsManager.Instance.OpenFederatedTab();
            SettingsManager.Instance.TopMost = Settings.KeepOnTop;
            SettingsManager.Instance.ShowDialog();
            SettingsManager.Instance.TopMost = false;
        }

        private void callHistroyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.tabMessenger.SelectedTab = this.tabPagePhone;
        }

        internal void messagesHistoryToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.tabMessenger.SelectedTab = this.tabPageHistory;
        }

        internal void SelectPageLive()
        {
            this.tabMessenger.SelectedTab = this.tabPageLive;

        }

        internal void SelectPageDetails()
        {
        }

        /// <summary>
        /// Fills the combo with the translated name of every ContactStatus except Unknown, in
        /// Enum.GetNames order. Other methods index this combo by ContactStatus values, so that
        /// order must line up with those values.
        /// </summary>
        public void LoadComboStatus()
        {
            // Clearing first also drops any custom statuses; setLoginStatus reloads them through
            // LoadCustomStatuses.
            this.cmbStatus.Items.Clear();

            foreach (string status in Enum.GetNames(typeof(ContactStatus)))
            {
                if (status != ContactStatus.Unknown.ToString())
                    this.cmbStatus.Items.Add(this.Language.GetString(status));
            }
        }

        /// <summary>
        /// Rebuilds the status combo after a sign-in change. atLeastOneSuccessfulLogin is only ever
        /// set to true here, never cleared.
        /// </summary>
        public void setLoginStatus()
        {
            if (Settings.Credentials[CredentialKind.Messenger].SignIn == true)
            {
                atLeastOneSuccessfulLogin = true;
            }
            try
            {
                // Custom items must be loaded before the current status, so a saved custom text
                // can be matched to its item.
                this.LoadCustomStatuses();
                this.LoadCurrentStatus();
                // Calling the mouse-leave handler directly puts the label view back and applies
                // the loaded status, unless a status edit is in progress.
                this.cmbStatus_MouseLeave(null, null);

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        /// <summary>
        /// Hovering the status label swaps it for the editable combo and gives the combo focus.
        /// </summary>
        private void lblStatus_MouseHover(object sender, EventArgs e)
        {
            this.imageStatus.Visible = this.lblStatus.Visible = false;
            this.pnlStatus.HasBorder = false;
            this.cmbStatus.Visible = true;
            this.cmbStatus.Focus();
        }

        private void cmbStatus_MouseLeave(object sender, EventArgs e)
        {
            // While the user is editing the status text, leaving the combo keeps it open.
            if (editingStatus == true)
                return;

            this.imageStatus.Visible = this.lblStatus.Visible = true;
            this.cmbStatus.Visible = false;
            this.pnlStatus.HasBorder = true;
            // The typed text is committed to the custom list before SetStatus applies it.
            UpdateStatusCombo();
            SetStatus();
        }

        /// <summary>
        /// Selecting an item applies and saves it only when signed in to the messenger account and
        /// status changes aren't suppressed by setStatusDisabled. The status menu items below reach
        /// this handler by setting SelectedIndex.
        /// </summary>
        private void cmbStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Settings.Credentials[CredentialKind.Messenger].SignIn)
            {
                if (setStatusDisabled == false)
                {
                    SetStatus();
                    SaveCurrentStatus();
                    this.imageStatus.Visible = this.lblStatus.Visible = true;
                    this.cmbStatus.Visible = false;
                }
            }
        }

        private void SaveCustomStatuses()
        {
            // Custom entries start right after the last built-in status. For example, with
            // firstCustom 9 and 11 items, CustomStatus1 and CustomStatus2 get items 9 and 10, and
            // CustomStatus3 through CustomStatus6 become empty strings.
            int firstCustom = (int)ContactStatus.SteppedOut + 1;
            int count = this.cmbStatus.Items.Count;

            Settings.CustomStatus1 = count > firstCustom ? this.cmbStatus.Items[firstCustom].ToString() : "";
            Settings.CustomStatus2 = count > firstCustom + 1 ? this.cmbStatus.Items[firstCustom + 1].ToString() : "";
            Settings.CustomStatus3 = count > firstCustom + 2 ? this.cmbStatus.Items[firstCustom + 2].ToString() : "";
            Settings.CustomStatus4 = count > firstCustom + 3 ? this.cmbStatus.Items[firstCustom + 3].ToString() : "";
            Settings.CustomStatus5 = count > firstCustom + 4 ? this.cmbStatus.Items[firstCustom + 4].ToString() : "";
            Settings.CustomStatus6 = count > firstCustom + 5 ? this.cmbStatus.Items[firstCustom + 5].ToString() : "";

            // The current combo text is saved together with the custom list, in one Settings.Save.
            Settings.CurrentStatus = this.cmbStatus.Text;
            Settings.Save(Utils.GetGuidPassword());
        }

        private void SaveCurrentStatus()
        {
            Settings.CurrentStatus = this.cmbStatus.Text;
            Settings.Save(Utils.GetGuidPassword());
        }


        private void LoadCustomStatuses()
        {
            // Null settings become empty strings, so the comparisons below only need to test for
            // "".
            if (Settings.CustomStatus1 == null)
                Settings.CustomStatus1 = "";
            if (Settings.CustomStatus2 == null)
                Settings.CustomStatus2 = "";
            if (Settings.CustomStatus3 == null)
                Settings.CustomStatus3 = "";
            if (Settings.CustomStatus4 == null)
                Settings.CustomStatus4 = "";
            if (Settings.CustomStatus5 == null)
                Settings.CustomStatus5 = "";
            if (Settings.CustomStatus6 == null)
                Settings.CustomStatus6 = "";

            // Drops every item after the built-in statuses, so loading twice doesn't duplicate
            // custom entries.
            while (this.cmbStatus.Items.Count > (int)ContactStatus.SteppedOut + 1)
                this.cmbStatus.Items.RemoveAt(this.cmbStatus.Items.Count - 1);

            // Empty slots are skipped, so the saved entries are packed together without gaps in
            // the combo.
            if (Settings.CustomStatus1 != "") this.cmbStatus.Items.Add(Settings.CustomStatus1);
            if (Settings.CustomStatus2 != "") this.cmbStatus.Items.Add(Settings.CustomStatus2);
            if (Settings.CustomStatus3 != "") this.cmbStatus.Items.Add(Settings.CustomStatus3);
            if (Settings.CustomStatus4 != "") this.cmbStatus.Items.Add(Settings.CustomStatus4);
            if (Settings.CustomStatus5 != "") this.cmbStatus.Items.Add(Settings.CustomStatus5);
            if (Settings.CustomStatus6 != "") this.cmbStatus.Items.Add(Settings.CustomStatus6);
        }

        private void LoadCurrentStatus()
        {
            string currentStatus = "";
            if (Settings.CurrentStatus != null)
                currentStatus = Settings.CurrentStatus;

            // SignInInvisible overrides any saved status.
            if (Settings.SignInInvisible)
            {
                this.cmbStatus.SelectedIndex = (int)ContactStatus.Invisible;
            }
            else if (currentStatus != "")
            {
                // Matches the saved text against both built-in and custom items. A saved Invisible
                // status does not select Invisible again; it falls back to Available, so the user
                // only signs in invisible through the SignInInvisible setting.
                for (int i = 0; i < this.cmbStatus.Items.Count; i++)
                {
                    if (this.cmbStatus.Items[i].ToString() == currentStatus)
                    {
                        if (i != (int)ContactStatus.Invisible) this.cmbStatus.SelectedIndex = i;
                        else if (this.cmbStatus.Items.Count > 1) this.cmbStatus.SelectedIndex = (int)ContactStatus.Available;
                        return;
                    }
                }
                // Saved text that matches no item stays as free text in the combo's edit box
                // without being added as an item; UpdateStatusCombo adds it later.
                this.cmbStatus.Text = currentStatus;
            }
            else
            {
                // With no saved status the user starts as Available.
                this.cmbStatus.SelectedIndex = (int)ContactStatus.Available;
            }
        }

        /// <summary>
        /// Commits the combo's typed text. Blank text changes nothing. Text that matches no item is
        /// appended as a new custom status and the custom list is saved.
        /// </summary>
        private void UpdateStatusCombo()
        {
            bool found = false;
            string newStatus = this.cmbStatus.Text.Trim();
            // Whitespace-only input trims to "" and is ignored.
            if (newStatus == "") return;

            foreach (object item in this.cmbStatus.Items)
            {
                // Matching is exact and case-sensitive against both built-in and custom items, so
                // "Busy" and "busy" are different entries.
                if (item.ToString() == newStatus)
                {
                    found = true;
                    break;
                }
            }
            if (found == false)
            {
                this.cmbStatus.Items.Add(newStatus);
                // Past the limit, the oldest custom entry (the first one after the built-ins) is
                // removed. With room for 6 custom entries, adding a seventh drops the earliest
                // one.
                if (this.cmbStatus.Items.Count > (int)ContactStatus.SteppedOut + 1 + maxCustomStatuses)
                    this.cmbStatus.Items.RemoveAt((int)ContactStatus.SteppedOut + 1);
                this.SaveCustomStatuses();
            }

            // Writes back the trimmed text, so leading or trailing spaces typed by the user don't
            // remain.
            if (this.cmbStatus.Text != newStatus)
                this.cmbStatus.Text = newStatus;
        }

        private void cmbStatus_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits and applies the typed status, then moves focus to the contacts list.
            if (e.KeyChar == '\r')
            {
                this.UpdateStatusCombo();
                this.SetStatus();
                contactsControl.Focus();
                // If the pointer is still over the combo, it is moved one combo width to the
                // right, off the combo.
                if (IsMouseInsideStatusCombo())
                {
                    Point tp = Cursor.Position;
                    Cursor.Position = new Point(tp.X + this.cmbStatus.Width, Cursor.Position.Y);
                    this.Cursor = Cursors.Default;
                }
            }
            else if ("+~\n".Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Uses the balance read from the messenger database only as a change trigger. The shown
        /// balance is fetched again by GetBalanceFromEyeball, and only when that value differs from
        /// the last one seen in balanceTest or none was seen yet.
        /// </summary>
        internal void RefreshBalance()
        {
            try
            {
                if (Settings.Credentials[CredentialKind.Eyeball].SignIn == true)
                {
                    this.balance = Utils.GetBalanceFromMessengerDB(Settings.Credentials[CredentialKind.Messenger].UserId);

                    if (!string.IsNullOrEmpty(this.balance))
                    {
                        if (this.balanceTest != this.balance ||
                            this.balanceTest == string.Empty)
                        {
                            // Stores the new value first, so the same balance on the next refresh
                            // does no work.
                            this.balanceTest = this.balance;

                            GetBalanceFromEyeball();

                            ResizeStatusBar();
                        }
                    }
                }
                else
                {
                    // Without the Eyeball sign-in, looks up a PSTN number instead and signs in to
                    // it, but only while the messenger account is signed in.
                    this.pstnNumber = Utils.GetPSTNNumberFromMessengerDB(Settings.Credentials[CredentialKind.Messenger].UserId);

                    if (!string.IsNullOrEmpty(this.pstnNumber))
                    {
                        if (Settings.Credentials[CredentialKind.Messenger].SignIn == true)
                        {
                            LoginProcess.PerformPstnLogin(this.pstnNumber);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns 0 when the Eyeball account isn't signed in or no balance comes back. The text is
        /// parsed with the invariant culture, so "12.50" gives 12.5. Unparsable text throws to the
        /// caller, as there is no catch here.
        /// </summary>
        public  double BalanceInEuro()
        {

            if (Settings.Credentials[CredentialKind.Eyeball].SignIn == true)
            {
                string balance = Utils.GetBalance(Settings.Credentials[CredentialKind.Messenger].UserId);

                if (!string.IsNullOrEmpty(balance))
                    return Convert.ToDouble(balance, System.Globalization.CultureInfo.InvariantCulture);

            }

            return 0f;
        }

        /// <summary>
        /// Fetches the balance and writes it to lblCreditValue in the UI language's decimal format.
        /// UserBalance keeps the fetched text, with its separator switched for Romanian.
        /// </summary>
        public void GetBalanceFromEyeball()
        {
            try
            {
                if (Settings.Credentials[CredentialKind.Eyeball].SignIn == true)
                {

                    this.UserBalance = Utils.GetBalance(Settings.Credentials[CredentialKind.Messenger].UserId);

                    // The value is parsed with the invariant culture before the separator swap
                    // below, so "3.75" parses as 3.75 in every UI language.
                    float balanceInFloat = 0f;
                    if (!string.IsNullOrEmpty(this.UserBalance))
                        balanceInFloat = (float)Convert.ToDouble(this.UserBalance, System.Globalization.CultureInfo.InvariantCulture);

                    Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "GetBalanceFromEyeball : bal=" + balanceInFloat + " and UserBalance = " + UserBalance));

                    // For Romanian the displayed text uses a comma, so "3.75" is shown as "€
                    // 3,75".
                    if (Instance.Language.Name() == "RO")
                        this.UserBalance = this.UserBalance.Replace('.', ',');
                    // Balances at or below 0.009 are shown as a zero amount. For example, "0.005"
                    // shows "€ 0.00" in English and "€ 0,00" otherwise.
                    if (balanceInFloat > 0.0090)
                        this.lblCreditValue.Text = "€ " + this.UserBalance;
                    else
                    {
                        if (Instance.Language.Name() == "EN")
                            this.lblCreditValue.Text = "€ 0.00";
                        else
                            this.lblCreditValue.Text = "€ 0,00";
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }

        private void lblPhoneOut_Click(object sender, EventArgs e)
        {
            try
            {
                string s = string.Empty;

                // Any language other than EN or RO uses the Romanian page, as does the credit link
                // below.
                switch (Instance.Language.Name())
                {
                    case "EN":
                        s = Paths.UrlDaltalorGetPhoneNumber_EN;
                        break;

                    case "RO":
                        s = Paths.UrlDaltalorGetPhoneNumber_RO;
                        break;

                    default:
                        s = Paths.UrlDaltalorGetPhoneNumber_RO;
                        break;
                }

                System.Diagnostics.Process.Start(s);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.Message, ex.ToString());
            }
        }

        private void lblCreditOut_Click(object sender, EventArgs e)
        {
            try
            {
                string s = string.Empty;

                switch (Instance.Language.Name())
                {
                    case "EN":
                        s = Paths.UrlDaltalorBuyCredit_EN;
                        break;
                    case "RO":
                        s = Paths.UrlDaltalorBuyCredit_RO;
                        break;

                    default:
                        s = Paths.UrlDaltalorBuyCredit_RO;
                        break;
                }

                System.Diagnostics.Process.Start(s);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));

                new MessageDetails(MessageType.Error, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Saves the timestamp choice, then applies it only to the chat in the currently selected
        /// tab. The exact type check skips tabs whose first control is anything else, including
        /// subclasses.
        /// </summary>
        private void viewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.ShowTimestamp = viewToolStripMenuItem.Checked;
            Settings.Save(Utils.GetGuidPassword());
            if (tabContacts.TabCount > 0 && tabContacts.SelectedTab.Controls.Count > 0 && tabContacts.SelectedTab.Controls[0].GetType() == typeof(_ctrChatControl))
            {
                ((_ctrChatControl)tabContacts.SelectedTab.Controls[0]).UseTimestamp = viewToolStripMenuItem.Checked;
            }
        }

        private void icoSystray_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a left click restores the window; other buttons are left to the tray icon's own
            // handling.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.AppRestore(sender, null);
            }
        }

        /// <summary>
        /// These fixed indices assume the combo's first nine items run Invisible, Available, Busy,
        /// On phone, Not at desk, Not in office, On vacation, Out to lunch, Stepped out. Setting
        /// SelectedIndex raises cmbStatus_SelectedIndexChanged, which applies and saves the status.
        /// </summary>
        private void statusInvisibleMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 0;
        }

        private void statusAvailableMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 1;
        }

        private void statusBusyMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 2;
        }

        private void statusOnPhoneMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 3;
        }

        private void statusNotatdeskMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 4;
        }

        private void statusNotinofficeMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 5;
        }

        private void statusOnvacationMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 6;
        }

        private void statusOuttolunchMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 7;
        }

        private void statusSteppedoutMenuItem_Click(object sender, EventArgs e)
        {
            cmbStatus.SelectedIndex = 8;
        }

        private void muteAllSoundsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles mute and keeps the menu check mark in step before saving.
            Settings.Muted = !Settings.Muted;

            this.muteAllSoundsToolStripMenuItem.Checked = Settings.Muted;
            SaveSettings();
        }

        private void timerBlinkTab_Tick(object sender, EventArgs e)
        {
            // firstColor flips between 0 and 1 on each tick, swapping the messenger tab's fill
            // between (235,235,235) and (255,199,60), so the tab blinks at the timer's interval.
            if (firstColor == 0)
            {
                SetTabPageColor(tabPageMessenger, Color.Black, Color.FromArgb(235, 235, 235));
                firstColor = 1;

            }
            else
            {
                SetTabPageColor(tabPageMessenger, Color.Black, Color.FromArgb(255, 255, 199, 60));
                firstColor = 0;

            }

        }

        /// <summary>
        /// Sets the page's idle colours and forces a repaint at once. Application.DoEvents also
        /// runs other pending messages, so other handlers can run inside this call.
        /// </summary>
        public void SetTabPageColor(CustomTabPage page, Color textColor, Color fillColor)
        {
            page.ForeColorIdle = textColor;
            page.IdleBackColor = fillColor;
            page.Invalidate();
            page.Parent.Invalidate();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Paints one tab header directly onto the tab control: fill, a 16x16 icon at offset (2,3)
        /// and then centred text. It needs tc.ImageList set and a valid ImageIndex on the page.
        /// Anything drawn through CreateGraphics is lost on the control's next normal paint.
        /// </summary>
        public void SetTabColor(TabControl tc, int index, Color textColor, Color fillColor)
        {
            Graphics g = tc.CreateGraphics();
            TabPage page = tc.TabPages[index];
            SolidBrush textBrush = new SolidBrush(textColor);
            SolidBrush fillBrush = new SolidBrush(fillColor);

            Rectangle r = tc.GetTabRect(index);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            g.FillRectangle(fillBrush, r);

            ImageAttributes attr = new ImageAttributes();
            // White in the icon is keyed out, so it shows the fill colour instead.
            attr.SetColorKey(Color.White, Color.White);

            Image i = tc.ImageList.Images[page.ImageIndex];
            Rectangle rect = new Rectangle(r.X + 2, r.Y + 3, 16, 16);
            g.DrawImage(i, rect, 0, 0, 16, 16, GraphicsUnit.Pixel, attr);
            // The two leading spaces push the centred text away from the icon.
            g.DrawString("  " + page.Text, page.Font, textBrush, r, format);
            g.ResetTransform();
            fillBrush.Dispose();
            textBrush.Dispose();
            g.Dispose();
        }

        public int GetSelectedTabIndex()
        {
            return this.tabMessenger.SelectedIndex;
        }

        private void tabContact_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Right clicking opens the context menu
            if (e.Button == MouseButtons.Right)
            {
                // TCM_HITTEST returns the index of the tab under the cursor, or -1 for a click
                // outside every tab, which shows no menu.
                Messenger.TCHITTESTINFO hitTest = new Messenger.TCHITTESTINFO(e.X, e.Y);
                int tabIndex = Messenger.SendMessage(this.tabContacts.Handle, Messenger.TCM_HITTEST, IntPtr.Zero, ref hitTest);
                if (tabIndex < 0) return;
                TabPage page = this.tabContacts.TabPages[tabIndex];
                this.selectedTabPage = page;
                this.tabContacts.ContextMenuStrip = this.contextMenuStripTabs;
            }

            if (e.Button == MouseButtons.Middle) //also close the tab on middle click
            {
                Messenger.TCHITTESTINFO hitTest = new Messenger.TCHITTESTINFO(e.X, e.Y);
                int tabIndex = Messenger.SendMessage(this.tabContacts.Handle, Messenger.TCM_HITTEST, IntPtr.Zero, ref hitTest);
                // A middle click outside every tab leaves selectedTabPage null and closes nothing.
                TabPage page = tabIndex >= 0 ? this.tabContacts.TabPages[tabIndex] : null;
                this.selectedTabPage = page;

                if (this.selectedTabPage != null)
                {
                    // As in picCloseTab_Click, a Tag means a chat with that contact and no Tag
                    // means the conference tab.
                    if (this.selectedTabPage.Tag != null)
                    {
                        string contact = this.selectedTabPage.Tag.ToString();
                        this.CloseChat(contact);
                    }
                    else
                    {
                        this.CloseConference();
                    }

                }
            }

        }

        /// <summary>
        /// Detaches the tab context menu set in tabContact_MouseDown, so each right-click must land
        /// on a tab to attach it again.
        /// </summary>
        private void tabContact_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.tabContacts.ContextMenuStrip = null;
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts on the tab found by the last right-click hit-test, not on the currently
            // selected tab.
            if (this.selectedTabPage == null) return;

            if (this.selectedTabPage.Tag != null)
            {
                string contact = this.selectedTabPage.Tag.ToString();
                this.CloseChat(contact);
            }
            else
            {
                this.CloseConference();
            }

        
        }

        /// <summary>
        /// Refreshes the shown commercial each time the window is activated.
        /// </summary>
        private void Messenger_Activated(object sender, EventArgs e)
        {
            this.UpdateShownCommercial();
        }


	}
}
