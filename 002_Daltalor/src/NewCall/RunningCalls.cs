/*
 * Tracks every call window (incoming popups, chat windows and the phone control) in one static
 * list, and routes call events from the shared CallHelper to the windows they concern. Init must
 * run first: it hooks every handler, and until then no event reaches this class. Outgoing calls
 * register their window with line -1 before dialling, and later progress events fill in the real
 * line by matching the partner id. Incoming calls are filtered, then shown in a popup that is
 * registered alongside its chat or phone window. Accept, reject, end and error paths notify the
 * matching windows, drop them from the list, and then tell CallHelper.
 */
using Daltalor.BO;
using static Daltalor.BO.Communication;
using Daltalor.Client;
using ZenvaBex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Messenger = Daltalor.Client.Messenger;
using Contact = ZenvaBex.Contact;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.NewCall
{
    /// <summary>
    /// All Open Call Windows
    /// </summary>
    public static class RunningCalls
    {
        /// <summary>
        /// Registered call windows. Outgoing-call events find them by Info.id, while accept, reject
        /// and remote end find them by Info.line. An Info.line of -1 means the line is not yet
        /// known.
        /// </summary>
        private static List<IOnCallUI> running;

        // The hub's instance. It has the same name as the type, so CallHelper.X reaches its members.
        private static CallHelper CallHelper { get { return Communication.CallHelper; } }

        /// <summary>
        /// Creating the list here means Init, the public calls and every event handler can use it
        /// without a null check.
        /// </summary>
        static RunningCalls()
        {
            running = new List<IOnCallUI>();
        }

        /// <summary>
        /// Each call to Init adds another subscription to every event, so handlers would run once
        /// per call made.
        /// </summary>
        public static void Init()
        {
            // The history is kept first, so windows refreshed by the handlers below list the call as it
            // is now.
            NewCall.History.CallCollection.Instance.SetCallHelper(CallHelper);
            CallHelper.OnCallAnswered += new CallHelper.OnCallFunc(OnCallAnswered);
            CallHelper.OnRing += new CallHelper.OnCallFunc(OnRing);
            CallHelper.OnTrying += new CallHelper.OnCallFunc(OnTrying);
            CallHelper.OnCallProgress += new CallHelper.OnCallFunc(OnCallProgress);
            CallHelper.OnCallEnded += new CallHelper.OnCallFunc(OnCallEnded);
            CallHelper.OnCallRequest += new CallHelper.OnCallRequestFunc(OnCallRequest);
            CallHelper.OnCallRejected += new CallHelper.OnCallRejectedFunc(OnCallRejected);
            CallHelper.OnConferenceUpdate += new CallHelper.VoidFunc(OnConferenceUpdate);
            CallHelper.OnError += new CallHelper.OnErrorFunc(OnError);
            CallHelper.OnSipLogin += new CallHelper.VoidFunc(OnSipLogin);
        }

        /// <summary>
        /// Reads the partner stored on CallHelper's line; the method does no lookup of its own.
        /// </summary>
        private static string IDFromLine(int line)
        {
            return CallHelper.GetCallLine(line).Partner;
        }

        /// <summary>
        /// Removes the window by Equals, and only from the list. The call line is left alone, and a
        /// window that is not listed is ignored.
        /// </summary>
        public static void OnClosedWindow(IOnCallUI ui)
        {
            running.Remove(ui);
        }

        /// <summary>
        /// Registers a window whose Info is already filled in. A window that is already listed is
        /// skipped, so it is never added twice.
        /// </summary>
        private static void AddWindow(IOnCallUI ui)
        {
            if (running.Contains(ui))
                return;
            running.Add(ui);
        }

        /// <summary>
        /// Gives a new window fresh Info: line -1 and the normalised id. OnCallProgress and
        /// OnCallAnswered fill in the line later. A window that is already listed keeps its old
        /// Info.
        /// </summary>
        private static void AddWindow(IOnCallUI ui, string id)
        {
            if (running.Contains(ui))
                return;

            OnCallUIInfo info = new OnCallUIInfo();
            info.line = -1;
            info.id = FormatInfoID(id);
            ui.Info = info;
            running.Add(ui);
        }

        /// <summary>
        /// Collapses an id made only of '0' characters to "0", so "000" becomes "0" while "0120" is
        /// returned unchanged. An empty string also returns "0", and null throws when it is
        /// enumerated.
        /// </summary>
        private static string FormatInfoID(string infoID)
        {
            foreach (char c in infoID)
                if (c != '0')
                    return infoID;
            return "0";
        }

        #region MAKE CALLS

        /// <summary>
        /// Make a call
        /// </summary>
        public static bool MakeCall(string id, bool video)
        {
            int count = CallHelper.CallCount();
            bool activeCallExist = false;
            bool isThereActivePhoneCall = false;
            for (int i = 0; i <= count; i++)
            {
                // A line still ringing blocks any new call at once, before the other checks.
                if (CallHelper.GetCallLine(i).IsRinging())
                {
                    new OkMessageBox(Messenger.Instance.Language.GetString("_AlreadyProceeding"), "Daltalor").ShowDialog();
                    return false;
                }
                // Any status other than Idle, Hold or HoldLocal counts as active here, so
                // HoldRemote and the ringing states also set the flag.
                if (CallHelper.GetCallLine(i).Status != CallLine.StatusType.Idle
                    && CallHelper.GetCallLine(i).Status != CallLine.StatusType.Hold
                    && CallHelper.GetCallLine(i).Status != CallLine.StatusType.HoldLocal)
                {
                    activeCallExist = true;
                }
                // A phone line that is held in any way, or connected, counts both as active and as
                // an existing phone call.
                if (CallHelper.GetCallLine(i).Status == CallLine.StatusType.Hold
                    || CallHelper.GetCallLine(i).Status == CallLine.StatusType.HoldLocal
                    || CallHelper.GetCallLine(i).Status == CallLine.StatusType.HoldRemote
                    || CallHelper.GetCallLine(i).Status == CallLine.StatusType.Connected)
                {
                    if (CallHelper.GetCallLine(i).IsPhone)
                    {
                        activeCallExist = true;
                        isThereActivePhoneCall = true;
                    }
                }
                // The partner is compared with an exact string match, so calling someone already
                // on a line is refused.
                if (CallHelper.GetCallLine(i).Partner.ToString().Equals(id))
                {
                    new OkMessageBox(Messenger.Instance.Language.GetString("_IsAlreadyInCall"), "Daltalor").ShowDialog();
                    return false;
                }
            }
            // CallCount is queried again here; with two or more calls, every new call is refused.
            if (CallHelper.CallCount() >= 2)
            {
                new OkMessageBox(Messenger.Instance.Language.GetString("_AllLinesAreBusy"), "Daltalor").ShowDialog();
                return false;
            }
            // With an active call, a second phone call is refused outright. Any other call needs
            // the user to press OK in the confirmation box.
            if (activeCallExist)
            {
                if (isThereActivePhoneCall && CallHelper.IsPhoneNumber(id))
                {
                    new OkMessageBox(Messenger.Instance.Language.GetString("_There is already an active phone call estabilished. If you want to make another phone call you must close that active phone call."), "Daltalor").ShowDialog();
                    return false;
                }
                MessageOutput box = new MessageOutput(Messenger.Instance.Language.GetString("_There is a call established. Do you want to proceeding this call?"));
                box.ShowDialog();
                if (box.DialogResult != System.Windows.Forms.DialogResult.OK)
                    return false;
            }          
            
            // tval only receives the TryParse result. Any id that parses as an int takes the phone
            // path, for example "1234".
            int tval = 0;

            if (CallHelper.IsPhoneNumber(id) || int.TryParse(id, out tval))
            {
                Messenger.Instance.tabMessenger.SelectedIndex = 2; // select phone tab
                Messenger.Instance.PhoneControl.txtPhoneNumber.Text = id;
                // The window is registered before MakeCall, so progress events raised during
                // dialling can find it by id.
                // CallHelper dials and reports a phone number normalised, so the window is matched by that
                // form.
                AddWindow(Messenger.Instance.PhoneControl, CallHelper.IsPhoneNumber(id) ? CallHelper.NormalizePhoneNumber(id.Trim()) : id);
                // The hide-identity setting applies only to this path; the contact path always
                // passes false. The last argument is true here and false on the contact path.
                bool hidden = Settings.HideIdentity;
                CallHelper.MakeCall(id, hidden, video, true);
            }
            else
            {
                // An unknown id gets a new Contact so a chat window can still open. The contact is
                // not added to ContactsManager here.
                Contact c = ContactsManager.GetContact(id, AccountType.Daltalor);
                if (c == null)
                    c = new Contact(id, AccountType.Daltalor, "Daltalor");

                // The chat is switched into its calling state before it is registered and before
                // the call is placed.
                _ctrChatControl chat = Messenger.Instance.OpenChatWindow(c);
                chat.OnMakeCallUI();
                AddWindow(chat, id);
                bool hidden = false; 
                CallHelper.MakeCall(id, hidden, video, false);
            }
            // True means the call was placed; false means one of the checks above stopped it.
            return true;
        }

        #endregion

        #region ACCEPT

        /// <summary>
        /// Gives the destination window the source's call info, so later events matched by line or
        /// id also reach it.
        /// </summary>
        private static void CopyWindowCallInfo(IOnCallUI src, IOnCallUI dest)
        {
            dest.Info = src.Info;
        }

        /// <summary>
        /// Handles other registered windows on different lines first, then answers and hands the
        /// call to its lasting window. That window is the phone control for PSTN calls and the chat
        /// window otherwise. If the user cancels either question, the incoming call is rejected
        /// instead.
        /// </summary>
        private static void AcceptCall(IOnCallUI ui, bool video)
        {
            ui.Info.isVideo = video;

            bool almostOneCallEnded = false;
            bool considerActiveCall = false;

            // The walk goes backwards because EndCall removes entries. EndCall can remove several
            // windows with the same id, so the bound is checked again on every step.
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (i < running.Count && running[i].Info.line != ui.Info.line)
                {
                    // Only Ringing and RemoteRinging count as ringing, and only Connected and
                    // HoldRemote count as active. Lines in any other status are left untouched.
                    bool isRinging = false;
                    bool isActive = false;
                    switch(CallHelper.GetCallLine(running[i].Info.line).Status)
                    {
                        case CallLine.StatusType.Ringing:
                        case CallLine.StatusType.RemoteRinging:
                            isRinging = true;
                            break;

                        case CallLine.StatusType.Connected:
                        case CallLine.StatusType.HoldRemote:
                            isActive = true;
                            break;
                    }
                    if (isRinging)
                    {
                        // The user is asked only for the first ringing line. After OK, every later
                        // ringing line is ended without another prompt.
                        if (!almostOneCallEnded)
                        {
                            MessageOutput box = new MessageOutput(Messenger.Instance.Language.GetString("_There is a call in ringing"));
                            box.ShowDialog();
                            if (box.DialogResult == System.Windows.Forms.DialogResult.OK)
                            {
                                almostOneCallEnded = true;
                            }
                            else
                            {
                                // Cancelling rejects only the incoming call; other lines keep
                                // their state.
                                RejectCall(ui);
                                return;
                            }
                        }

                        EndCall(running[i]);
                    }
                    // Established calls are not ended; the user confirms once, however many there
                    // are.
                    if (isActive && !considerActiveCall)
                    {
                        MessageOutput box = new MessageOutput(Messenger.Instance.Language.GetString("_There is a call established. Do you want to respond?"));
                        box.ShowDialog();
                        if (box.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            considerActiveCall = true;
                        }
                        else
                        {
                            RejectCall(ui);
                            return;
                        }
                    }
                }
            }

            // The call is answered only after the ringing lines are ended and both questions are
            // passed.
            CallHelper.RespondToCall(ui.Info.line, ui.Info.id, video, ui.Info.isPSTN);

            IOnCallUI acceptedUI = null;

            if (ui.Info.isPSTN)
            {
                acceptedUI = Messenger.Instance.PhoneControl;
            }
            else
            {
                Contact contact = Utils.GetDaltalorContact(ui.Info.id);
                acceptedUI = Messenger.Instance.OpenChatWindow(contact);
            }
            // The casts make this a reference comparison. Copying and registering happen only when
            // the lasting window is not the one passed in, such as a popup.
            if ((object)acceptedUI != (object)ui)
            {
                CopyWindowCallInfo(ui, acceptedUI);
                AddWindow(acceptedUI);
            }

            // Every window on the answered line is notified, including the popup and the lasting
            // window, with the chosen video flag.
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (running[i].Info.line == ui.Info.line)
                {
                    running[i].Info.isVideo = video;
                    running[i].OnCallInitiatedUI();
                }
            }
            // Stops the ring sound now that the call is answered.
            Utils.StopPlay();
        }

        public static void AcceptAudioCall(IOnCallUI ui)
        {
            AcceptCall(ui, false);    
        }

        public static void AcceptVideoCall(IOnCallUI ui)
        {
            AcceptCall(ui, true);    
        }

        /// <summary>
        /// Looks for a chat with no contact that is marked as a conference. The loop does not
        /// break, so the last match wins, and the result is null when there is no match.
        /// </summary>
        private static _ctrChatControl ConferenceControl()
        {
            _ctrChatControl conference = null;
            foreach (_ctrChatControl chat in Messenger.Instance.ChatControlsList)
                if (chat.InnerContact == null && chat.IsConference)
                {
                    conference = chat;
                }
            return conference;
        }

        /// <summary>
        /// Puts the conference window on the new line with fresh Info, so isPSTN keeps its default.
        /// It then answers the call and switches the window to its in-call state.
        /// </summary>
        private static void AcceptConferenceCall(int line, string id, bool video)
        {
            _ctrChatControl conference = ConferenceControl();
            if (conference != null)
            {
                conference.Info = new OnCallUIInfo();
                conference.Info.line = line;
                conference.Info.id = id;
                conference.Info.isVideo = video;
                AddWindow(conference);
                CallHelper.RespondToConferenceCall(line, id, video);
                conference.OnCallInitiatedUI();
            }
            else
            {
                // With no conference window to show it, the conference call is rejected.
                CallHelper.RejectCall(line, true);
            }
        }

        #endregion

        #region REJECT/END

        /// <summary>
        /// Windows on the rejected line are first collected into a separate list, because removing
        /// from running while enumerating it would throw. All of them are notified before any is
        /// removed. CallHelper is told afterwards, then the sound stops and the phone table is
        /// refreshed.
        /// </summary>
        public static void RejectCall(IOnCallUI ui)
        {
            int line = ui.Info.line;

            List<IOnCallUI> ringing = new List<IOnCallUI>();
            foreach (IOnCallUI co in running)
            {
                if (co.Info.line == ui.Info.line)
                    ringing.Add(co);
            }
            foreach (IOnCallUI co in ringing)
                co.OnCallEndedUI();
            foreach (IOnCallUI co in ringing)
                running.Remove(co);
            CallHelper.RejectCall(line, true);
            Utils.StopPlay(); 
            Messenger.Instance.PhoneControl.RefreshCallTable();
        }

        /// <summary>
        /// Ends by partner id, not by line, so every window for that partner closes. With a null or
        /// empty id nothing happens, and CallHelper is not told either.
        /// </summary>
        public static void EndCall(IOnCallUI ui)
        {
            string id = ui.Info.id;

            if (!string.IsNullOrEmpty(id))
            {
                List<IOnCallUI> ending = new List<IOnCallUI>();

                foreach (IOnCallUI co in running)
                {
                    if (co.Info.id == id)
                        ending.Add(co);
                }

                // notification
                foreach (IOnCallUI co in ending)
                    co.OnCallEndedUI();
                foreach (IOnCallUI co in ending)
                    running.Remove(co);
                // An outgoing call that never received a progress event still has line -1, so its
                // line is looked up from the partner name before ending.
                if (ui.Info.line == -1)
                    ui.Info.line = CallHelper.LineFromName(ui.Info.id);

                CallHelper.EndCall(ui.Info.line); 

                // The sound keeps playing while ExistsCallInRinging reports a ringing call for
                // this line.
                if (!CallHelper.ExistsCallInRinging(ui.Info.line))
                    Utils.StopPlay();

                Messenger.Instance.PhoneControl.RefreshCallTable();
            }
        }

        /// <summary>
        /// Only the first matching window is passed to EndCall, which closes every window with that
        /// id. The break is needed because EndCall changes running while the foreach enumerates it.
        /// </summary>
        public static void EndCallsWithUser(string id)
        {
            foreach (IOnCallUI co in running)
            {
                if (co.Info.id == id)
                {
                    EndCall(co);
                    break;
                }
            }
        }

        /// <summary>
        /// After a SIP login the list is cleared without notifying windows or ending any line.
        /// </summary>
        private static void OnSipLogin()
        {
            running.Clear();
        }

        #endregion

        #region events 

        /// <summary>
        /// Fills in the line for windows registered by MakeCall with -1, matching them by id. The
        /// id must therefore be in the same form CallHelper reports. A line that is already known
        /// is not overwritten.
        /// </summary>
        private static void OnCallProgress(int line, string id, bool isVideo)
        {
            foreach (IOnCallUI ui in running)
                if (ui.Info.id == id)
                {
                    ui.Info.isVideo = isVideo;
                    if (ui.Info.line == -1)
                        ui.Info.line = line;
                }
        }

        private static void OnConferenceUpdate()
        {
            _ctrChatControl conference = ConferenceControl();
            if (conference != null)
                conference.OnConferenceUpdate();
        }

        /// <summary>
        /// Matched by id, because outgoing windows may not know their line yet.
        /// </summary>
        private static void OnTrying(int line, string id, bool isVideo)
        {
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (running[i].Info.id == id)
                {
                    running[i].OnTryingUI();
                }
            }
        }

        /// <summary>
        /// The ringback sound is chosen by the video flag through the sound name in Settings, then
        /// matching windows switch to ringing.
        /// </summary>
        private static void OnRing(int line, string id, bool isVideo)
        {
            string strCallRing = isVideo ? Settings.VideoCall : Settings.AudioCall;
            Utils.PlayRingbackSound(Messenger.Instance.sounds[strCallRing] as Stream);

            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (running[i].Info.id == id)
                {
                    running[i].OnRingingUI();
                }
            }
        }

        /// <summary>
        /// Unlike OnCallProgress, this always overwrites the line and video flag. It then switches
        /// each matching window to the in-call state and stops the ringback.
        /// </summary>
        private static void OnCallAnswered(int line, string id, bool isVideo)
        {    
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (running[i].Info.id == id)
                {
                    running[i].Info.line = line;
                    running[i].Info.isVideo = isVideo;
                    running[i].OnCallInitiatedUI();
                }
            }
            Utils.StopPlay();
        }

        /// <summary>
        /// Matched by line rather than id. Matches are collected first so they can be removed after
        /// notification.
        /// </summary>
        private static void OnCallEnded(int line, string id, bool isVideo)
        {
            List<IOnCallUI> toRemove = new List<IOnCallUI>();
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (running[i].Info.line == line)
                {
                    running[i].OnCallEndedUI();
                    toRemove.Add(running[i]);
                }
            }
            foreach (IOnCallUI call in toRemove)
                running.Remove(call);
        }

        /// <summary>
        /// Account 1 is always let through. For an unknown Daltalor caller, the call is refused if
        /// ignoring everyone not in the list is on, or if the caller is in the ignored list.
        /// Otherwise a temporary contact is added to IncomingContacts and the call goes on.
        /// </summary>
        private static bool ContinueCall(int lne, string id, bool isVideo, int account)
        {
            if (account == 1)
                return true;

            Contact c = ContactsManager.GetContact(id, AccountType.Daltalor);
            if (c == null)
            {
                if (Settings.IgnoreAllNotInList)
                    return false;

                // Ignored entries are stored as the id with an "@@@daltalor" suffix.
                if (!Settings.IgnoreAllNotInList && ContactsManager.IgnoredContacts.Contains(id + "@@@daltalor"))
                    return false;

                c = new Contact(id, AccountType.Daltalor, "daltalor");
                ContactsManager.IncomingContacts.Add(c);
            }
            return true;
        }

        /// <summary>
        /// Incoming call request
        /// </summary>
        /// <param name="account">0=daltalor, 1=pstn</param>
        private static void OnCallRequest(int line, string id, bool isVideo, int account)
        {
            // A filtered caller is rejected before any window or sound appears.
            if (!ContinueCall(line, id, isVideo, account))
            {
                CallHelper.RejectCall(line, true);
                return;
            }
            // check for a conference call
            TimeSpan diff = DateTime.Now - Messenger.Instance.ConferenceDate;
            if (Messenger.Instance.ConferenceHost == id && diff.TotalSeconds < 5)
            {
                AcceptConferenceCall(line, id, false);
                return;
            }

            // "$" in the translated text is replaced by the caller title below.
            string MSG = Messenger.Instance.Language.GetString("_is calling you");
            bool phone = false;
            // The title lookup also sets phone by reference, and the PSTN branch uses that flag.
            string ID = Utils.DaltalorContactTitle(id, ref phone);

            CallPopup call = new CallPopup();
            call.Info = new OnCallUIInfo();
            call.Info.isVideo = isVideo;
            call.Info.id = id;
            call.Info.line = line;

            #region DALTALOR
            // For Daltalor calls, the popup and the chat window are both registered with the same
            // info. This lets line events and accept reach both windows.
            if (account == 0)
            {
                string msgTemp = MSG.Replace("$", ID);
                call.OnSetMsgTemplate(msgTemp);
                _ctrChatControl chat = Messenger.Instance.OpenChatWindow(Utils.GetDaltalorContact(id));
                Messenger.Instance.FlashBumpFocusOnCallRequest(chat, NewCall.History.CallType.Received);
                AddWindow(call);
                CopyWindowCallInfo(call, chat);
                AddWindow(chat);
            }
            #endregion DALTALOR

            #region PSTN
            else
            {
                // When phone is set, the number follows the title, for example "Title ( 123 ) ".
                if (phone)
                    ID = ID + " ( " + id + " ) ";
                string msgTemp = MSG.Replace("$", ID);
                call.OnSetMsgTemplate(msgTemp);
                call.SetTypePSTNCall();
                call.Info.isPSTN = true;
                Messenger.Instance.PhoneControl.OnRingingUI();
                AddWindow(call);
            }
            #endregion PSTN

            // Every window on the new line is put into its call-request state, including the chat
            // window.
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (running[i].Info.line == line)
                {
                    running[i].OnCallRequestUI();
                }
            }

            string strCallRing = isVideo ? Settings.VideoCall : Settings.AudioCall;
            Utils.PlayRingbackSound(Messenger.Instance.sounds[strCallRing] as Stream);

            // Auto-accepted video calls call the popup's accept handler with null arguments, so
            // the popup is never shown. Audio calls always show the popup.
            if (isVideo)
            {
                if (Settings.AutoAcceptVideo)
                {
                    call.btnAcceptBoth_Click(null, null);
                }
                else
                {
                    call.Show();
                }
            }
            else
            {
                call.Show();
            }
        }

        /// <summary>
        /// Groups SIP reject codes into three outcomes: user not found, busy, or temporarily
        /// unavailable. Every unlisted code falls to the default, which gives temporarily
        /// unavailable.
        /// </summary>
        private static void OnCallRejected(int line, string id, SipStatusCode rejectCode)
        {
            string msgTemplate = "_Temporarily Unavailable";
            string play1 = "";
            string play2 = "";

            switch (rejectCode)
            {
                case SipStatusCode.Forbidden:
                case SipStatusCode.NotAcceptable:
                case SipStatusCode.AddressIncomplete:
                case SipStatusCode.NotAcceptableHere:
                case SipStatusCode.NotFound:
                case SipStatusCode.GlobalNotAcceptable:
                    msgTemplate = "_User Not Found";
                    play1 = "error1";
                    play2 = "error2";
                    break;

                case SipStatusCode.TemporarilyUnavailable:
                case SipStatusCode.CallIDTransactionNotExist:
                case SipStatusCode.ServerInternalError:
                case SipStatusCode.ServiceUnavailable:
                case SipStatusCode.ServerTimeout:
                    msgTemplate = "_Temporarily Unavailable";
                    play1 = "error1";
                    play2 = "error2";
                    break;

                case SipStatusCode.BusyHere:
                case SipStatusCode.BusyEverywhere:
                case SipStatusCode.Decline:
                    msgTemplate = "Busy";
                    play1 = "busy";
                    play2 = "busy";
                    break;

                case SipStatusCode.ToManyHops:
                case SipStatusCode.BadInfo:
                case SipStatusCode.NotImplemented:
                case SipStatusCode.RequestTerminated:
                case SipStatusCode.BadExtension:
                case SipStatusCode.ExtensionRequired:
                case SipStatusCode.GlobalBusyEverywhere:
                case SipStatusCode.GlobalDecline:
                default:
                    msgTemplate = "_Temporarily Unavailable";
                    play1 = "error1";
                    play2 = "error2";
                    break;
            }

            // The key is translated only after the switch, so each case stores a language key.
            msgTemplate = Messenger.Instance.Language.GetString(msgTemplate);

            OnCallError(line, id, msgTemplate, play1, play2);
        }

        /// <summary>
        /// Normalises the id the same way AddWindow does, so "000" matches windows stored as "0".
        /// Each matching window gets the message with "$" replaced by the caller title, is ended,
        /// and is removed. With no registered windows, only a numeric id refreshes the phone table.
        /// </summary>
        private static void OnCallError(int line, string id, string msgTemplate, string play1, string play2)
        {
            bool phone = false;
            id = FormatInfoID(id);
            string ID = Utils.DaltalorContactTitle(id, ref phone);
            Utils.StopPlay();
            Utils.PlaySound(Messenger.Instance.sounds["busy"] as Stream);

            List<IOnCallUI> toRemoveList = new List<IOnCallUI>();
            if (running.Count == 0)
            {
                if (Utils.IsNumber(id))
                    Messenger.Instance.PhoneControl.RefreshCallTable();
            }
            else
            {
                for (int i = running.Count - 1; i >= 0; i--)
                {
                    if (running[i].Info.id == id)
                    {
                        // The line is set before the error and end notices, so those windows see
                        // the failed line.
                        running[i].Info.line = line;
                        toRemoveList.Add(running[i]);
                        string textPopup = msgTemplate.Replace("$", ID);
                        running[i].OnCallErrorUI(textPopup);
                        running[i].OnCallEndedUI();
                    }
                }
            }
            foreach (IOnCallUI call in toRemoveList)
                running.Remove(call);
        }

        /// <summary>
        /// Always writes a trace line at Verbose level. Only a known line that is not Idle goes
        /// through the error path, using the partner recorded on that line.
        /// </summary>
        private static void OnError(CallHelper.ErrorType err, int line, string extraInfo)
        {
            System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose, "Call error : " + err.ToString() + " : " + extraInfo);
            if (line > -1 && CallHelper.GetCallLine(line).Status != CallLine.StatusType.Idle)
            {
                string id = CallHelper.GetCallLine(line).Partner;
                OnCallError(line, id, "_CallError", "error1", "error2");
            }
        }

        #endregion
    }
}
