/*
 * Adds several groups of behavior to the main messenger form: a timer that alternates the video
 * codec during video calls, a web search box, handling for a single chat conference, polling
 * timers for SMS send and receipt status, phone-book export, bulk contact deletion, owner-drawn
 * main tabs and phone option handling. Most conference members find the conference by scanning
 * ChatControlsList for a control with no InnerContact and IsConference set, keeping the last
 * match. The SMS timers poll a server count, parse records split by "###" into fields split by
 * "@@@", push progress into CallCollection, and stop themselves once nothing is pending.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Timers;
using System.Media;
using Microsoft.Win32;
using Daltalor.BO;
using static Daltalor.BO.Communication;
using ZenvaBex;
using Contact = ZenvaBex.Contact;
using AccountType = ZenvaBex.AccountType;
using Daltalor.NewCall.History;
using Daltalor.NewCall;
using TorneLix;

namespace Daltalor.Client
{
    public partial class Messenger : BaseForm
    {
        #region timerChangeVideoCodec_Tick
        /// <summary>
        /// Runs on each tick of timerChangeVideoCodec and scans CallHelper's call lines, stopping
        /// at the first video line. While a video line exists it counts ticks in
        /// videoCodecTimerInterval and toggles the codec on every 30th tick, so ticks 30, 60 and 90
        /// each cause one switch. When no video line is found the counter returns to zero and the
        /// timer stops, so a later start counts from zero again.
        /// </summary>
        private void timerChangeVideoCodec_Tick(object sender, EventArgs e)
        {
            try
            {
                int confcalls = CallHelper.CallCount();
                bool iscame = false;
                for (int kk = 0; kk <= confcalls; kk++)
                {
                    if (CallHelper.GetCallLine(kk).IsVideo)
                    {
                        iscame = true;
                        break;
                    }
                }
                if (iscame)
                {
                    videoCodecTimerInterval++;

                    if (videoCodecTimerInterval % 30 == 0)
                    {
                        String videoCodec = CallOld.GetVideoCodecValue();
                        // A null codec value leaves the setting alone. The comparison goes through
                        // ToUpper, so "eyestream" also counts as EYESTREAM, and any value other
                        // than EYESTREAM, including an unknown one, is replaced by EYESTREAM.
                        if (videoCodec != null)
                        {
                            if (videoCodec.ToUpper() == "EYESTREAM")
                                CallOld.SetVideoCodecValue("H264");
                            else
                                CallOld.SetVideoCodecValue("EYESTREAM");
                        }
                    }

                }
                else
                {
                    videoCodecTimerInterval = 0;
                    timerChangeVideoCodec.Stop();
                }
            }
            catch (Exception ex)
            {
                // Any exception is traced and shown to the user; the counter is reset and the
                // timer stopped so a failing tick does not repeat every interval.
                Trace.WriteLineIf(boUtils.traceSwitch.Level == TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
                videoCodecTimerInterval = 0;
                timerChangeVideoCodec.Stop();
            }
        }

        #endregion

        /// <summary>
        /// Returns the credit label's text exactly as displayed, with whatever formatting the label
        /// holds, not a parsed number.
        /// </summary>
        public string GetBalance()
        {
            return lblCreditValue.Text;
        } // GetBalance

        #region Google search functions

        /// <summary>
        /// Builds the query by turning colons into spaces, splitting on single spaces, dropping
        /// empty pieces, percent-escaping each word and joining the words with "+". For example
        /// "a:b  c" becomes "a b  c", splits into a, b, an empty piece and c, and yields "a+b+c".
        /// The URL is opened through the shell so the default handler takes it; if that throws,
        /// iexplore.exe is started with the same URL.
        /// </summary>
        private void PerformSearch()
        {
            string searchText = this.textBoxSearch.Text;
            searchText = searchText.Replace(":", " ");
            string[] words = searchText.Split(' ');
            string validSearch = string.Empty;
            foreach (string word in words)
            {
                if (!string.IsNullOrEmpty(word.Trim()))
                    validSearch += Uri.EscapeDataString(word.Trim()) + "+";
            }
            // Removes the trailing "+" left by the loop; empty or all-space input leaves
            // validSearch empty, so the query string ends right after "q=".
            if (validSearch.EndsWith("+"))
                validSearch = validSearch.Remove(validSearch.Length - 1);

            try
            {
                Process pr = new Process();
                pr.StartInfo.UseShellExecute = true;
                pr.StartInfo.FileName = "http://www.google.ro/search?hl=ro&q=" + validSearch;
                pr.Start();
            }
            catch (Exception) {
                // If this fallback launch also throws, the exception leaves the method before the
                // search box is cleared.
                Process.Start("iexplore.exe", "http://www.google.ro/search?hl=ro&q=" + validSearch);
            }

            this.textBoxSearch.Text = string.Empty;
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            this.PerformSearch();
        }

        private void textBoxSearch_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Marking the event handled and suppressing the key press keeps Enter from reaching
            // the text box after the search runs.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                this.PerformSearch();
            }        
        }

        #endregion

        #region conference functions

        /// <summary>
        /// Only one conference may be hosted: an existing conference control triggers an
        /// information message and nothing else. On OK in ConferenceDialog a conference window is
        /// opened, this side is marked as host and added as a member, and each listed user is
        /// invited, with the item's Tag as the ID, the voice flag, the flattened message and the
        /// new control's ConferenceID shared by all invitations.
        /// </summary>
        private void startConferenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl != null)
            {
                new MessageDetails(MessageType.Information, Language.GetString("_ConferenceAlreadyExists"), string.Empty);
                return;
            }

            ConferenceDialog dlg = new ConferenceDialog();
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            Cursor = Cursors.WaitCursor;

            chatControl = OpenConferenceWindow();
            FocusOnChat(chatControl);
            // The invite message is stored with newlines turned into spaces;
            // InviteNewConferenceUser later reuses this stored text together with
            // ConferenceUseVoice and ConferenceID for late invitations.
            chatControl.ConferenceInviteMessage = dlg.textBoxMessage.Text.Replace("\n", " ");
            chatControl.ConferenceUseVoice = dlg.checkBoxVoice.Checked;
            chatControl.ConferenceIsHost = true;
            chatControl.checkBoxMute.Visible = dlg.checkBoxVoice.Checked;
            chatControl.AddConferenceMyUser();
            foreach (ListViewItem i in dlg.listViewConference.Items)
            {
                Conference.InviteUser(i.Tag.ToString(), dlg.checkBoxVoice.Checked, false, dlg.textBoxMessage.Text.Replace("\n", " "), chatControl.ConferenceID);
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Does nothing when no conference control exists; otherwise sends one invitation that
        /// reuses the voice flag, message and ConferenceID stored on the control when the
        /// conference was started.
        /// </summary>
        public void InviteNewConferenceUser(string messengerID)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
                return;

            string userName = Settings.Credentials[Settings.ID_Account_Standard].UserDisplayName.Trim().Length > 0 ? Settings.Credentials[Settings.ID_Account_Standard].UserDisplayName : Settings.Credentials[Settings.ID_Account_Standard].UserId;
            Conference.InviteUser(messengerID, chatControl.ConferenceUseVoice, false, chatControl.ConferenceInviteMessage, chatControl.ConferenceID);
        }

        /// <summary>
        /// Exposes the form's custom emoticons list; OpenConferenceWindow hands it to every newly
        /// created chat control.
        /// </summary>
        public CustomEmoticonsList CustomEmoticonsList {
            get {
                return this.customEmoticonsList;
            }
        }
        /// <summary>
        /// Prepares a chat control as a conference: broadcast and conference flags set, a new XMPP
        /// chat session, a new GUID as ConferenceID and refreshed contact buttons. Each call also
        /// adds a new tab page titled "Conference" with image index 25 that hosts the control, and
        /// detaches it at once when Settings.DetachedNewMessage is on. Callers that join another
        /// user's conference overwrite ConferenceID afterwards.
        /// </summary>
        public _ctrChatControl OpenConferenceWindow()
        {
            _ctrChatControl chatControl = null;
            // This reuses any chat control without a contact, conference or not, and then turns it
            // into a conference; otherwise a new control is made. The reused control gets a fresh
            // session and a fresh ConferenceID, and keeps its handlers and its list entry.
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if (c.InnerContact == null)
                    chatControl = c;
            }
            bool isNewControl = (chatControl == null);
            if (isNewControl)
            {
                chatControl = new _ctrChatControl(this.CustomEmoticonsList);
                chatControl.DetachWindow += new System.EventHandler(OnChatControlDetached);
                chatControl.AttachWindow += new System.EventHandler(OnChatControlAttached);
            }
            chatControl.InnerContact = null;
            chatControl.IsBroadcast = true;
            chatControl.IsConference = true;
            chatControl.SessionID = Daltalor.BO.Communication.Messenger.XmppCreateChatSession();
            chatControl.Dock = System.Windows.Forms.DockStyle.Fill;
            chatControl.ConferenceID = Guid.NewGuid().ToString();
            chatControl.UpdateContactButtons();
            if (isNewControl)
                ChatControlsList.Add(chatControl);

            TabPage newTabPage = new TabPage("Conference");
            chatControl.Title = newTabPage.Text;
            newTabPage.BackColor = System.Drawing.Color.White;
            newTabPage.ImageIndex = 25;
            newTabPage.Controls.Add(chatControl);
            newTabPage.Tag = null;
            tabContacts.TabPages.Add(newTabPage);
            if (Settings.DetachedNewMessage)
                this.OnChatControlDetached(chatControl, null);

            return chatControl;
        }

        /// <summary>
        /// Returns the first control that has no InnerContact and has IsConference set, or null.
        /// Unlike the other lookups in this file it stops at the first match instead of keeping the
        /// last one; with a single conference control both give the same result.
        /// </summary>
        public _ctrChatControl ConferenceWindow()
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                {
                    chatControl = c;
                    break;
                }
            }

            return chatControl;
        }

        /// <summary>
        /// Asks the conference control to close through CloseControl(false) and changes nothing if
        /// it refuses. Otherwise the conversation is saved and the history row refreshed when a
        /// conversation comes back. The tab page is removed and the last tab selected only for a
        /// docked control; a detached one keeps no tab here. The control is then dropped from
        /// ChatControlsList.
        /// </summary>
        public void CloseConference()
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
                return;

            bool result = chatControl.CloseControl(false);
            if (!result)
                return;

            ChatConversation chatConversation = ChatTextList.SaveToFile(chatControl);
            if (chatConversation != null)
                historyControl.UpdateHistoryRow(chatConversation);

            if (!chatControl.IsDetached)
            {
                tabContacts.TabPages.Remove(chatControl.ParentTabPage);
                tabContacts.SelectedIndex = tabContacts.TabPages.Count - 1;
            }
            ChatControlsList.Remove(chatControl);
        }

        /// <summary>
        /// Maps the flags to a dialog mode: neither flag gives Chat, voice alone gives ChatVoice,
        /// both give Video. Video without voice matches none of the three tests, so the dialog
        /// keeps its default mode. The dialog is shown modeless and topmost, and it carries the
        /// host and conference IDs on to whatever acceptance it triggers.
        /// </summary>
        public void OnConferenceInvitation(string userID, bool useVoice, bool useVideo, string message, string conferenceID)
        {
            ConferenceCallDialog dlg = new ConferenceCallDialog();
            if ((!useVoice) && (!useVideo))
                dlg.ConferenceMode = ConferenceCallDialog.ConferenceModeType.Chat;
            if ((useVoice) && (!useVideo))
                dlg.ConferenceMode = ConferenceCallDialog.ConferenceModeType.ChatVoice;
            if ((useVoice) && (useVideo))
                dlg.ConferenceMode = ConferenceCallDialog.ConferenceModeType.Video;

            dlg.ConferenceHost = userID;
            dlg.ConferenceID = conferenceID;
            dlg.labelMessage.Text = message;
            dlg.TopMost = true;
            dlg.Show();
        }

        public void AcceptChatConference(string userID, string conferenceID)
        {
            // OpenConferenceWindow assigns a fresh GUID, which is replaced with the host's
            // conference ID so that the ID check in OnConferenceText accepts the host's messages.
            _ctrChatControl chatControl = this.OpenConferenceWindow();
            chatControl.ConferenceID = conferenceID;
            FocusOnChat(chatControl);
            chatControl.AddConferenceUser(userID);
            chatControl.AddConferenceMyUser();
            this.ConferenceHost = userID;
            this.ConferenceDate = DateTime.Now;

            // The accept message is sent with voice and video both false, matching a chat-only
            // conference.
            Conference.AcceptConference(userID, false, false);
        }
        /// <summary>
        /// Works like AcceptChatConference, but also shows the mute check box and accepts with
        /// voice on and video off.
        /// </summary>
        public void AcceptChatVoiceConference(string userID, string conferenceID)
        {
            _ctrChatControl chatControl = this.OpenConferenceWindow();
            chatControl.ConferenceID = conferenceID;
            FocusOnChat(chatControl);
            chatControl.checkBoxMute.Visible = true;
            chatControl.AddConferenceUser(userID);
            chatControl.AddConferenceMyUser();
            this.ConferenceHost = userID;
            this.ConferenceDate = DateTime.Now;
            Conference.AcceptConference(userID, true, false);
            this.ConferenceHost = userID;
            this.ConferenceDate = DateTime.Now;
        }

        /// <summary>
        /// Runs on the host when an invited user accepts. Without a conference control the user is
        /// told to leave. Otherwise the user is added, every member in InnerContacts is told about
        /// the newcomer, and the newcomer receives the member list with "@" after each ID, so
        /// members a and b give "a@b@", which OnConferenceListReceived splits back while skipping
        /// the empty tail.
        /// </summary>
        public void OnConferenceAccepted(string userID, bool useVoice, bool useVideo)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
            {
                Conference.LeaveConference(userID);
                return;
            }
            chatControl.AddConferenceUser(userID);

            string list = string.Empty;
            foreach (Contact c in chatControl.InnerContacts)
            {
                Conference.NewUserNotification(c.MessengerID, userID);
                list += c.MessengerID + "@";
            }
            Conference.SendConferenceList(userID, list);

            // The join notice is not shown when the accepting ID is this side's own standard
            // account ID.
            if (Settings.Credentials[Settings.ID_Account_Standard].UserId != userID)
                chatControl.DisplaySystemMessage(Language.GetString("_ConferenceUserJoined").Replace("%", userID));
            if ((useVoice) && (!useVideo))
            {
                // A voice-only acceptance places a conference call while ConferenceUserCount()
                // minus one is at most 8: a count of 9 gives 8 and calls, a count of 10 gives 9
                // and shows the too-many-users message instead.
                if ((CallHelper.ConferenceUserCount() - 1) <= 8)
                {
                    CallHelper.MakeConferenceCall(userID, false, false);
                }
                else
                {
                    new OkMessageBox(Language.GetString("_TooManyConferenceUsers"), "Daltalor").ShowDialog();
                }
            }
        }

        /// <summary>
        /// Shows the rejection notice with "%" in the localized text replaced by the user ID;
        /// nothing happens when no conference control exists.
        /// </summary>
        public void OnConferenceRejected(string userID)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
                return;

            chatControl.DisplaySystemMessage(Language.GetString("_ConferenceRejected").Replace("%", userID));
        }
        
        /// <summary>
        /// Adds the user to the conference control and shows a join notice unless the ID is this
        /// side's own standard account ID.
        /// </summary>
        public void OnConferenceUserJoined(string userID)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
                return;

            chatControl.AddConferenceUser(userID);

            if (Settings.Credentials[Settings.ID_Account_Standard].UserId != userID)
                chatControl.DisplaySystemMessage(Language.GetString("_ConferenceUserJoined").Replace("%", userID));
        }

        /// <summary>
        /// Splits the received list on "@" and adds each non-empty piece as a member; the empty
        /// piece after the final "@" is skipped.
        /// </summary>
        public void OnConferenceListReceived(string conferenceList)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
                return;

            string[] users = conferenceList.Split('@');
            foreach (string s in users)
            {
                if (!string.IsNullOrEmpty(s))
                    chatControl.AddConferenceUser(s);
            }
        }

        /// <summary>
        /// Removes the user from the conference control and shows the leave notice, whether or not
        /// the user was listed.
        /// </summary>
        public void OnConferenceLeave(string userID)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
                return;

            chatControl.RemoveConferenceUser(userID);
            chatControl.DisplaySystemMessage(Language.GetString("_ConferenceUserLeft").Replace("%", userID));
        }
        /// <summary>
        /// Text whose conferenceID differs from the control's ConferenceID is dropped, so messages
        /// from another conference or an earlier session do not appear. Accepted text is displayed
        /// with the sender ID and the chat is flashed and focused.
        /// </summary>
        public void OnConferenceText(string text, string userID, string conferenceID)
        {
            _ctrChatControl chatControl = null;
            foreach (_ctrChatControl c in ChatControlsList)
            {
                if ((c.InnerContact == null) && (c.IsConference))
                    chatControl = c;
            }
            if (chatControl == null)
                return;

            if (chatControl.ConferenceID != conferenceID)
                return;

            chatControl.DisplayMessage(text, userID, true, userID, false);
            FlashBumpFocus(chatControl);
        }

        #endregion

        #region sms methods

        /// <summary>
        /// Polls the count of sent-SMS status records for the standard account; a zero or
        /// non-numeric answer stops the timer. Otherwise the records are fetched, split on "###"
        /// with empty entries dropped, and each record split on "@@@" keeping empty fields. Only
        /// records with exactly six fields are used: ID, call ID, source, state and two dates. Any
        /// exception silently stops the timer.
        /// </summary>
        private void timerSMS_Tick(object sender, System.EventArgs e)
        {
            try
            {
                int smsTotal = 0;
                Int32.TryParse(Utils.ExistsSendedSMS(Settings.Credentials[Settings.ID_Account_Standard].UserId), out smsTotal);
                if (smsTotal > 0)
                {
                    string r = Utils.GetSendedSMS(Settings.Credentials[Settings.ID_Account_Standard].UserId);
                    if (!string.IsNullOrEmpty(r))
                    {
                        string[] o = r.Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string p in o)
                        {
                            string[] b = p.Split(new string[] { "@@@" }, StringSplitOptions.None);
                            if (b.Length == 6)
                            {
                                int smsId = 0;
                                int smsSource = 0;
                                // TryParse writes its out argument even when it fails, so an
                                // unparsable state becomes 0 and not -100 and ends in the failure
                                // branch. A non-empty but unparsable date becomes
                                // DateTime.MinValue, while an empty one keeps DateTime.Now.
                                int smsState = -100;
                                DateTime smsDate1 = DateTime.Now, smsDate2 = DateTime.Now;
                                Int32.TryParse(b[0].ToString(), out smsId);
                                String smsCallId = b[1].ToString();
                                Int32.TryParse(b[2].ToString(), out smsSource); // 0 - Eyeblaster 1 - Talk-X
                                Int32.TryParse(b[3].ToString(), out smsState);
                                if (b[4] != null && !string.IsNullOrEmpty(b[4].ToString()))
                                    DateTime.TryParse(b[4].ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out smsDate1);
                                if (b[5] != null && !string.IsNullOrEmpty(b[5].ToString()))
                                    DateTime.TryParse(b[5].ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out smsDate2);

                                // Source 0 feeds the second date into SmsTrimite.DataSendSMS, any
                                // other source the first date.
                                if (smsSource == 0)
                                    this.SmsTrimite.DataSendSMS = smsDate2; // Eyeblaster
                                else
                                    this.SmsTrimite.DataSendSMS = smsDate1; // Talk-X

                                // Records with an ID of zero or less only update DataSendSMS and
                                // never touch CallCollection or the server flag.
                                if (smsId > 0)
                                {
                                    // Every record is marked as shown on the server except a
                                    // source 0 record in state 1, which is left unmarked and can
                                    // therefore be reported again on a later tick.
                                    if ((smsSource != 0) || (smsState != 1))
                                    {
                                        Utils.UpdateShowSendedSMS(smsId.ToString());
                                    }
                                    // State 1 means success for source 1: the call entry is marked
                                    // sentSuccess, the balance refreshed and the notification
                                    // timer started. Source -1 marks sentFailure1, and any other
                                    // source, 0 included, marks ongoing.
                                    if (smsState == 1)
                                    {
                                        if (smsSource == 1)
                                        {
                                            CallCollection.Instance.UpdateSms(smsCallId, SmsProgress.sentSuccess, smsId); // Talk-X - SMS trimis cu succes
                                            GetBalanceFromEyeball();
                                            StartTimerSMSNotification();
                                        }
                                        else if (smsSource == (-1))
                                        {
                                            CallCollection.Instance.UpdateSms(smsCallId, SmsProgress.sentFailure1, smsId); // Talk-X - Esec in trimite SMS
                                        }
                                        else
                                        {
                                            CallCollection.Instance.UpdateSms(smsCallId, SmsProgress.ongoing, smsId); // Eyeblaster - SMS in curs de trimitere
                                        }
                                    }
                                    else
                                    {
                                        // For other states -400 maps to sentFailure3 and -9 to
                                        // sentFailure2; every remaining state, listed or not,
                                        // gives sentFailure1.
                                        SmsProgress smsProgress = SmsProgress.sentFailure1;
                                        switch (smsState)
                                        {
                                            case -400:
                                                smsProgress = SmsProgress.sentFailure3; // Eyeblaster - Tag-ul Broadcast# invalid
                                                break;
                                            case -9:
                                                smsProgress = SmsProgress.sentFailure2;
                                                break;
                                            case -300:
                                            case -200:
                                            case -8:
                                            case -7:
                                            case -6:
                                            case -5:
                                            case -4:
                                            case -3:
                                            case -2:
                                            case -1:
                                            case 0:
                                                smsProgress = SmsProgress.sentFailure1; // Eroare de comunicare
                                                break;
                                            default:
                                                smsProgress = SmsProgress.sentFailure1; // Eroare de comunicare
                                                break;
                                        }
                                        CallCollection.Instance.UpdateSms(smsCallId, smsProgress, smsId); // Eyeblaster sau Talk-X - Eşec în trimite SMS
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    timerSMS.Stop();
                }
            }
            catch
            {
                timerSMS.Stop();
            }
        }
        /// <summary>
        /// The Start and Stop helpers change a timer only when its state differs, so repeated calls
        /// have no extra effect.
        /// </summary>
        public void StartTimerSMS()
        {
            if (!timerSMS.Enabled)
                timerSMS.Start();
        } // StartTimerSMS

        public void StartTimerSMSNotification()
        {
            if (!timerSMSNotification.Enabled)
                timerSMSNotification.Start();
        } // StartTimerSMSNotification

        public void StopTimerSMS()
        {
            if (timerSMS.Enabled)
                timerSMS.Stop();
        } // StopTimerSMS

        public void StopTimerSMSNotification()
        {
            if (timerSMSNotification.Enabled)
                timerSMSNotification.Stop();
        } // StopTimerSMSNotification

        /// <summary>
        /// The dialog is built with the phone account and standard account IDs and shown only when
        /// it reports calls; the field keeps the new dialog either way.
        /// </summary>
        public void ShowMissedCalls()
        {
            _missedCallsDlg = new MissedCalls(
                Settings.Credentials[(int)AccountType.DaltalorPhone].UserId,
                Settings.Credentials[Settings.ID_Account_Standard].UserId);
            if (_missedCallsDlg.hasCalls)
                _missedCallsDlg.Show();
        }

        /// <summary>
        /// Follows the same polling pattern as timerSMS_Tick, with four-field records: ID, call ID,
        /// state and date. DataReceivedNotificationSMS is set for every well-formed record, but
        /// only a record with a positive ID and state 1 is marked as shown and sets the call entry
        /// to received. A zero or non-numeric count stops the timer.
        /// </summary>
        private void timerSMSNotification_Tick(object sender, System.EventArgs e)
        {
            int smsTotal = 0;
            Int32.TryParse(Utils.ExistsReceivedNotificationSMS(Settings.Credentials[Settings.ID_Account_Standard].UserId), out smsTotal);
            if (smsTotal > 0)
            {
                string r = Utils.GetReceivedNotificationSMS(Settings.Credentials[Settings.ID_Account_Standard].UserId);
                if (!string.IsNullOrEmpty(r))
                {
                    string[] o = r.Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string p in o)
                    {
                        string[] b = p.Split(new string[] { "@@@" }, StringSplitOptions.None);
                        if (b.Length == 4)
                        {
                            int smsId = 0;
                            int smsState = 0;
                            DateTime smsDate = DateTime.Now;
                            Int32.TryParse(b[0].ToString(), out smsId);
                            String smsCallId = b[1].ToString();
                            Int32.TryParse(b[2].ToString(), out smsState);
                            if (b[3] != null && !String.IsNullOrEmpty(b[3].ToString()))
                                DateTime.TryParse(b[3].ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out smsDate);
                            SmsTrimite.DataReceivedNotificationSMS = smsDate;
                            if ((smsId > 0) && (smsState == 1))
                            {
                                Utils.UpdateShowReceivedNotificationSMS(smsId.ToString());
                                CallCollection.Instance.UpdateSms(smsCallId, SmsProgress.received, smsId); // SMS notificat spre receptie
                            }
                        }
                    }
                }
            }
            else
            {
                timerSMSNotification.Stop();
            }
        }
        #endregion

        #region phonebook methods

        private void importPhonesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportPhonesDialog dlg = new ImportPhonesDialog();
            dlg.ShowDialog();
        }

        public void SetSMSToolStripMenuEnabled(bool state)
        {
            this.SMSToolStripMenuItem.Enabled = state;
        }

        /// <summary>
        /// True when any chat control has no contact and is flagged as a conference.
        /// </summary>
        public bool IsConferenceActive {
            get
            {
                _ctrChatControl chatControl = null;
                foreach (_ctrChatControl c in ChatControlsList)
                {
                    if ((c.InnerContact == null) && (c.IsConference))
                        chatControl = c;
                }
                return (chatControl != null);
            }
        }

        /// <summary>
        /// True only when a conference control exists and ConferenceIsHost is set on it, which in
        /// this file happens only when the conference is started locally.
        /// </summary>
        public bool IsConferenceHost
        {
            get
            {
                _ctrChatControl chatControl = null;
                foreach (_ctrChatControl c in ChatControlsList)
                {
                    if ((c.InnerContact == null) && (c.IsConference))
                        chatControl = c;
                }
                return ((chatControl != null) && (chatControl.ConferenceIsHost));
            }
        }

        /// <summary>
        /// Suggests a file name such as "agendaYYYY-MM-DD.txt" and overwrites the chosen file. Each
        /// contact of each group gives one "name TAB number" line for its phone number and one for
        /// its mobile number; contacts with neither write nothing. A contact listed in several
        /// groups is written once per group.
        /// </summary>
        private void exportPhoneNumbersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialogExport.FileName = "agenda" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";            
            if (this.saveFileDialogExport.ShowDialog() != DialogResult.OK)
                return;

            TextWriter tw = new StreamWriter(this.saveFileDialogExport.FileName, false);
            List<Group> table = ContactsManager.GetGroups();
            foreach (Group g in table)
            {
                foreach (Contact c in g.Contacts)
                {
                    string name = c.Name;
                    // The name falls back from Name to "First Last" and then to MessengerID; when
                    // both name parts are empty, " " trims to empty and MessengerID is used. Tabs
                    // inside names and numbers become spaces so each line keeps exactly one tab
                    // separator.
                    if (string.IsNullOrEmpty(name.Trim()))
                        name = c.FirstName + " " + c.LastName;
                    if (string.IsNullOrEmpty(name.Trim()))
                        name = c.MessengerID;
                    name = name.Replace("\t", " ");
                    if (!string.IsNullOrEmpty(c.PhoneNumber.Trim()))
                        tw.WriteLine(name + '\t' + c.PhoneNumber.Trim().Replace("\t", " "));
                    if (!string.IsNullOrEmpty(c.MobileNumber.Trim()))
                        tw.WriteLine(name + '\t' + c.MobileNumber.Trim().Replace("\t", " "));
                    tw.Flush();
                }
            }
            tw.Close();

            new MessageDetails(MessageType.Information, Language.GetString("_Phone export succcess"), string.Empty);
        }

        #endregion

        #region multiple select contact dialog

        /// <summary>
        /// Selected items are either Contact or Person objects, told apart by exact type. Their
        /// names are joined with ", " and put in place of "$" in the confirmation text. After
        /// confirmation each contact's chat is closed and the contact deleted locally and on the
        /// network, and SMS-type contacts also leave the SMS list.
        /// </summary>
        public void PerformMultipleContactDelete()
        {
            MultipleSelectContactForm dlg = new MultipleSelectContactForm("_MultipleDeleteTitle", "_MultipleDeleteHint");
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            List<object> selectedContacts = dlg.SelectedContacts;
            if (selectedContacts.Count <= 0)
                return;

            string names_list = "";
            foreach (var item in selectedContacts)
            {
                if (names_list != "")
                    names_list += ", ";

                if (item.GetType() == typeof(Contact))
                    names_list += ((Contact)item).Title;
                else
                    names_list += ((Person)item).Name;
            }

            string text = Messenger.Instance.Language.GetString("_ConfirmMultipleContactDelete").Replace("$", names_list);
            MessageOutput mo = new MessageOutput();
            if (mo.ShowMessage("Daltalor", text) != DialogResult.OK)
                return;

            // Stergerea participantilor
            bool removedPerson = false;
            foreach (var item in selectedContacts)
            {
                if (item.GetType() == typeof(Contact))
                {
                    Contact contact = (Contact)item;
                    this.CloseChat(contact.ID, false);
                    ContactsManager.DeleteContact(contact);
                    NetworkManager.DeleteContact(contact);
                    if (contact.Type == AccountType.eyeblasterSMS || contact.Type == AccountType.eyeblasterSMSInd)
                        SmsTrimite.RemoveContactFromList(contact.ID);
                    Trace.WriteLineIf(boUtils.traceSwitch.Level == TraceLevel.Verbose, "bulk delete contact " + contact.Name);
                }
                else
                {
                    Person person = (Person)item;
                    ContactsManager.DeletePerson(person);
                    removedPerson = true;
                    Trace.WriteLineIf(boUtils.traceSwitch.Level == TraceLevel.Verbose, "bulk delete person " + person.Name);
                }
            }
            // Persons are saved to the network once after the loop, and only if at least one
            // person was deleted.
            if (removedPerson)
                NetworkManager.SavePersons();

            this.RefreshContactsTree();
        }

        #endregion

        #region custom emoticons interface

        /// <summary>
        /// Both emoticon helpers apply the same call to every chat control in ChatControlsList,
        /// conference controls included.
        /// </summary>
        public void RefreshChatCustomEmoticons()
        {
            foreach (_ctrChatControl c in ChatControlsList)
            {
                c.RefreshCustomEmoticons();
            }
        }

        public void ClearCustomEmoticonsBitmaps()
        {
            foreach (_ctrChatControl c in ChatControlsList)
            {
                c.ClearEmoticonsBitmaps();
            }
        }

        #endregion

        private void multipleDeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformMultipleContactDelete();
        }

        #region main interface graphics
        /// <summary>
        /// Owner-draws each main tab: the selected tab gets a bold font, a dark gray fill and white
        /// text, the others a white fill and text in e.ForeColor. Tabs 0 to 5 show image list
        /// entries 35, 36, 33, 34, 31 and 32 at y = 10; other indices get no icon. Only objects
        /// created here are disposed: the shared Brushes.White and e.Font are left alone.
        /// </summary>
        private void tabMessenger_DrawItem(object sender, DrawItemEventArgs e)
        {
            System.Drawing.Font nf;
            System.Drawing.Graphics g = e.Graphics;
            System.Drawing.Brush _TextBrush;
            System.Drawing.Brush _TextDepartment;

            if (e.Index == this.tabMessenger.SelectedIndex)
            {
                nf = new Font(e.Font, FontStyle.Bold);
                nf = new Font(e.Font, FontStyle.Bold);
                _TextBrush = new SolidBrush(Color.DarkGray);
                _TextDepartment = Brushes.White;
            }
            else
            {
                nf = e.Font;
                _TextBrush = new SolidBrush(Color.White);
                _TextDepartment = new SolidBrush(e.ForeColor);
            }
            // Draw string. Center the text.
            string _TabName = tabMessenger.TabPages[e.Index].Text;

            System.Drawing.StringFormat _StringFlags = new System.Drawing.StringFormat();
            _StringFlags.Alignment = System.Drawing.StringAlignment.Center;

            g.FillRectangle(_TextBrush, e.Bounds);
            Rectangle r = e.Bounds;
            r = new Rectangle(r.X, r.Y, r.Width, r.Height);
            Trace.WriteLineIf(boUtils.traceSwitch.Level == TraceLevel.Verbose, "Dreptunghiul este X:" + r.X + " Y: " + r.Y);
            // Every icon is centered using the width of image 35: bounds X = 100, Width = 80 and a
            // 32-pixel icon give x = 100 + 40 - 16 = 124.
            int x = r.X + (r.Width / 2) - this.tabMessenger.ImageList.Images[35].Width / 2;
            int y = 10;
            switch (e.Index)
            {
                case 0:
                    e.Graphics.DrawImage(this.tabMessenger.ImageList.Images[35], x, y);
                    break;
                case 1:
                    e.Graphics.DrawImage(this.tabMessenger.ImageList.Images[36], x, y);
                    break;
                case 2:
                    e.Graphics.DrawImage(this.tabMessenger.ImageList.Images[33], x, y);
                    break;
                case 3:
                    e.Graphics.DrawImage(this.tabMessenger.ImageList.Images[34], x, y);
                    break;
                case 4:
                    e.Graphics.DrawImage(this.tabMessenger.ImageList.Images[31], x, y);
                    break;
                case 5:
                    e.Graphics.DrawImage(this.tabMessenger.ImageList.Images[32], x, y);
                    break;
                default:
                    break;
            }
            e.Graphics.DrawString(_TabName, nf, _TextDepartment, (RectangleF)r, _StringFlags);
            _StringFlags.Dispose();
            if (e.Index == this.tabMessenger.SelectedIndex)
            {
                nf.Dispose();
                _TextBrush.Dispose();
            }
            else
            {
                _TextBrush.Dispose();
                _TextDepartment.Dispose();
            }
        }
        #endregion

        #region phone
        /// <summary>
        /// The Tag values set here are what PhoneSettings_CheckStateChanged switches on.
        /// PhoneSettingsMultilanguage indexes items 0 and 1, so this must run before it.
        /// </summary>
        public void InitComboNumber()
        {
            cmbNumber.Items.Add(new CheckComboBoxItem("HideIdentity", false));
            cmbNumber.Items.Add(new CheckComboBoxItem("CallForward", false));

            ((CheckComboBoxItem)cmbNumber.Items[0]).Tag = "hideIdentity";
            ((CheckComboBoxItem)cmbNumber.Items[1]).Tag = "callForward";
        } // InitComboNumber

        /// <summary>
        /// The combo's height follows picNumberStatus minus 4 pixels, and the label is given the
        /// same height.
        /// </summary>
        public void ShowComboNumber(bool state)
        {
            lblNumber.Visible = state;
            cmbNumber.Visible = state;
            PhoneControl.ForwardHideVisible = state;

            cmbNumber.Height = (picNumberStatus.Height - 4);
            lblNumber.Height = cmbNumber.Height;
        } // ShowComboNumber

        public void PhoneSettingsMultilanguage()
        {
            ((CheckComboBoxItem)cmbNumber.Items[0]).Text = Language.GetString("_HideIdentity");
            ((CheckComboBoxItem)cmbNumber.Items[1]).Text = Language.GetString("_CallForward");
        } // PhoneSettingsMultilanguage

        /// <summary>
        /// Only CheckComboBoxItem senders are handled: "hideIdentity" calls HideIdentity(false),
        /// and "callForward" opens the call forward dialog only while CallForward.IsStopSuccess is
        /// true. Any other tag is ignored.
        /// </summary>
        public void PhoneSettings_CheckStateChanged(object sender, EventArgs e) {
            if (sender is CheckComboBoxItem)
            {
                CheckComboBoxItem o = (CheckComboBoxItem)sender;
                switch (o.Tag.ToString())
                {
                    case "hideIdentity":
                        HideIdentity(false);
                        break;
                    case "callForward":
                        if (CallForward.IsStopSuccess)
                        {
                            CallForward callForward = new CallForward();
                            callForward.ShowDialog();
                        }
                        break;
                    default:
                        break;
                }
            }
        } //  PhoneSettings_CheckStateChanged
        #endregion

        #region send sms

        /// <summary>
        /// Selects the item in the SMS page and switches the main tabs to index 3, which the draw
        /// handler paints with image 34.
        /// </summary>
        public void SelectSMSPage(Contact contact, string phoneNumber)
        {
            this.SmsTrimite.SelectItem(contact, phoneNumber);
            this.tabMessenger.SelectedIndex = 3;
        }
        #endregion

        #region resize application state

        /// <summary>
        /// Leaves the maximized state first so the new size applies, then restores the default tree
        /// width and window size. The window is centered on the screen that holds it: a
        /// 1920-pixel-wide screen and an 800-pixel-wide window give X = 560. The defaults are
        /// written to Settings and saved with Utils.GetGuidPassword().
        /// </summary>
        private void DefaultApplicationSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
                WindowState = FormWindowState.Normal;
            this.SetContactTreeWidth(Settings.DefaultContactsTreeWidth);
            Size = new Size(Settings.DefaultAppWidth, Settings.DefaultAppHeight);
            Location = new Point((Screen.GetBounds(this).Width - Messenger.Instance.Width)/2, (Screen.GetBounds(this).Height - Messenger.Instance.Height) / 2);
            this.CenterScreen = false;
            Settings.AppHeight = Settings.DefaultAppHeight;
            Settings.AppWidth = Settings.DefaultAppWidth;
            Settings.ContactsTreeWidth = Settings.DefaultContactsTreeWidth;
            Settings.Save(Utils.GetGuidPassword());
        }

        #endregion

        /// <summary>
        /// These context menu handlers pass straight through to contactsControl without arguments.
        /// </summary>
        private void splitPersonContextMenuItem_Click(object sender, EventArgs e)
        {
            contactsControl.SplitPerson();
        }

        private void moveToContextMenuItem_Click(object sender, EventArgs e)
        {
            contactsControl.MoveTo();
        }

        private void newGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            contactsControl.EditNewEmptyGroup();
        }

        private void renameGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            contactsControl.RenameGroup();
        }

        private void deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            contactsControl.DeleteGroup();
        }

        private void SMSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Whatever GetContactWithMobileNumber returns is passed on unchanged to
            // SendSMSOnMobilePhone.
            Contact contact = contactsControl.GetContactWithMobileNumber();
            contactsControl.SendSMSOnMobilePhone(contact);
        }
    }
}
