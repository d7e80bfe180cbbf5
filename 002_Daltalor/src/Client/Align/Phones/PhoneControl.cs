/*
 * Lets the user dial phone calls, send DTMF tones and view or delete entries of the CallCollection
 * history. Calls start and end through RunningCalls, which reports progress back through the
 * IOnCallUI methods. Those methods show a translated state in the status label and rebuild the
 * call table. The Info object holds the current call's line and id, and Dial and HangUp act on the
 * call only when it holds one of them. The volume sliders write straight to CallHelper, and
 * LoadVolumeValues reads the values back into them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Daltalor.NewCall;
using Daltalor.NewCall.History;

namespace Daltalor.Client.Align.Phones
{
    /// <summary>
    /// The phone page: a number box with a dial pad, call and hang-up buttons, speaker and
    /// microphone volumes, the call-forward link and the table of calls kept in CallCollection.
    /// RunningCalls drives it as the window of phone (PSTN) calls.
    /// </summary>
    public class PhoneControl : UserControl, IOnCallUI
    {
        private OnCallUIInfo info = new OnCallUIInfo();
        private Label lblCallStatus = new Label();
        public TextBox txtPhoneNumber = new TextBox();
        public event EventHandler CallForwardClick;
        private Button btnCall = new Button();
        private Button btnHangUp = new Button();
        private TrackBar trkSpeaker = new TrackBar();
        private TrackBar trkMike = new TrackBar();
        private Label lblHideIdentity = new Label();
        private LinkLabel lnkCallForward = new LinkLabel();
        private ListView lstCalls = new ListView();
        private bool forwardState;

        public PhoneControl()
        {
            BackColor = Color.White;
            txtPhoneNumber.SetBounds(10, 10, 200, 24);
            txtPhoneNumber.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) CallPhoneNo(PhoneNumber); };
            Controls.Add(txtPhoneNumber);
            // Twelve keys are laid out three to a row. For example, "0" is at index 10, so it sits
            // in column 10 % 3 = 1 and row 10 / 3 = 3, at x = 55 and y = 130.
            string keys = "123456789*0#";
            for (int i = 0; i < keys.Length; i++)
            {
                Button key = new Button();
                key.Text = keys[i].ToString();
                key.SetBounds(10 + (i % 3) * 45, 40 + (i / 3) * 30, 40, 26);
                // The handler reads the clicked button's text rather than the loop variable, which
                // every handler would share.
                key.Click += delegate(object s, EventArgs e) { Dial(((Button)s).Text); };
                Controls.Add(key);
            }
            btnCall.SetBounds(150, 40, 60, 40);
            btnCall.Click += delegate { CallPhoneNo(PhoneNumber); };
            btnHangUp.SetBounds(150, 86, 60, 40);
            btnHangUp.Click += delegate { HangUp(); };
            trkSpeaker.SetBounds(220, 40, 140, 30);
            trkMike.SetBounds(220, 86, 140, 30);
            trkSpeaker.Maximum = trkMike.Maximum = 100;
            trkSpeaker.TickStyle = trkMike.TickStyle = TickStyle.None;
            // Every change, including one made by LoadVolumeValues, is written to CallHelper at
            // once.
            trkSpeaker.ValueChanged += delegate { Daltalor.BO.Communication.CallHelper.SpeakerVolume = trkSpeaker.Value; };
            trkMike.ValueChanged += delegate { Daltalor.BO.Communication.CallHelper.MikeVolume = trkMike.Value; };
            lblHideIdentity.SetBounds(220, 10, 140, 20);
            lblHideIdentity.Visible = false;
            lblCallStatus.SetBounds(220, 126, 140, 40);
            Controls.Add(lblCallStatus);
            lnkCallForward.SetBounds(10, 162, 200, 20);
            lnkCallForward.Visible = false;
            lnkCallForward.LinkClicked += delegate { if (CallForwardClick != null) CallForwardClick(this, EventArgs.Empty); };
            lstCalls.SetBounds(10, 188, 350, 200);
            lstCalls.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstCalls.View = View.Details;
            lstCalls.FullRowSelect = true;
            lstCalls.Columns.Add("", 160);
            lstCalls.Columns.Add("", 90);
            lstCalls.Columns.Add("", 120);
            // A double-click copies the row's partner into the number box without dialling.
            lstCalls.DoubleClick += delegate { if (lstCalls.SelectedItems.Count > 0) PhoneNumber = lstCalls.SelectedItems[0].Tag as string; };
            lstCalls.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Delete) DeleteSelectedCalls(); };
            Controls.AddRange(new Control[] { btnCall, btnHangUp, trkSpeaker, trkMike, lblHideIdentity, lnkCallForward, lstCalls });
        }

        public string PhoneNumber
        {
            get { return txtPhoneNumber.Text.Trim(); }
            // Setting a number also turns the box back on after DisablePhoneNumber.
            set { txtPhoneNumber.Text = value ?? string.Empty; txtPhoneNumber.Enabled = true; }
        }

        public bool HideIdentityVisibility
        {
            get { return lblHideIdentity.Visible; }
            set { lblHideIdentity.Visible = value; }
        }

        public bool ForwardState
        {
            get { return forwardState; }
            // The link is green when forwarding is on and gray when it is off; its text is then
            // set again.
            set { forwardState = value; lnkCallForward.LinkColor = value ? Color.Green : Color.Gray; MultiLanguage(); }
        }

        public bool ForwardHideVisible
        {
            set { lnkCallForward.Visible = value; }
        }

        public bool FocusPhoneNo
        {
            set { if (value) txtPhoneNumber.Focus(); }
        }

        private void Dial(string key)
        {
            txtPhoneNumber.AppendText(key);
            // The key is always added to the box, but a tone is sent only when the current call
            // has a line.
            if (info.line >= 0)
                Daltalor.BO.Communication.CallHelper.SendDTMF(info.line, key);
        }

        /// <summary>
        /// Calls the number through the phone account; an empty number does nothing.
        /// </summary>
        public void CallPhoneNo(string number)
        {
            if (string.IsNullOrEmpty(number))
                return;
            PhoneNumber = number;
            RunningCalls.MakeCall(number, false);
            RefreshCallTable();
        }

        private void HangUp()
        {
            // Hanging up needs a line or an id in Info; the table is rebuilt either way.
            if (info.line >= 0 || info.id.Length > 0)
                RunningCalls.EndCall(this);
            RefreshCallTable();
        }

        public OnCallUIInfo Info
        {
            get { return info; }
            // Null is replaced by an empty info object, so reads of info.line and info.id never
            // hit null.
            set { info = value ?? new OnCallUIInfo(); }
        }

        private void ShowCallState(string key)
        {
            Language lang = Messenger.Instance.Language;
            // An empty key clears the label. With no language loaded the raw key is shown.
            // Otherwise the translated text is followed by the call's id.
            lblCallStatus.Text = key.Length == 0 || lang == null ? key : lang.GetString(key) + " " + info.id;
            RefreshCallTable();
        }

        public void OnCallRequestUI() { ShowCallState("_is calling you"); }

        public void OnCallInitiatedUI() { ShowCallState("_Call"); }

        public void OnTryingUI() { ShowCallState("_AlreadyProceeding"); }

        public void OnCallEndedUI()
        {
            // Info stays: RunningCalls.EndCall still reads its line after this notice
            ShowCallState(string.Empty);
            txtPhoneNumber.Enabled = true;
        }

        public void OnCallErrorUI(string msg)
        {
            lblCallStatus.Text = msg;
            RefreshCallTable();
        }

        public void DisablePhoneNumber()
        {
            txtPhoneNumber.Enabled = false;
        }

        public void ClearPhone()
        {
            PhoneNumber = string.Empty;
            lstCalls.Items.Clear();
        }

        public void LoadVolumeValues()
        {
            // TrackBar throws on values outside its range, so the engine volume is clamped to
            // 0–100 first; 130 becomes 100.
            trkSpeaker.Value = Math.Max(0, Math.Min(100, Daltalor.BO.Communication.CallHelper.SpeakerVolume));
            trkMike.Value = Math.Max(0, Math.Min(100, Daltalor.BO.Communication.CallHelper.MikeVolume));
        }

        public void OnRingingUI() { ShowCallState("_There is a call in ringing"); }

        /// <summary>
        /// Lists the calls (not the SMS) of CallCollection, newest first.
        /// </summary>
        public void RefreshCallTable()
        {
            lstCalls.BeginUpdate();
            lstCalls.Items.Clear();
            // The loop runs from the last index down to 0 so that the newest entries come first.
            for (int i = CallCollection.Instance.Count - 1; i >= 0; i--)
            {
                Call call = CallCollection.Instance.CallByIndex(i);
                // SMS entries and calls without Info are skipped, because the row's Tag and Name
                // come from Info.
                if (call == null || call.IsSMS || call.Info == null)
                    continue;
                ListViewItem item = new ListViewItem(call.Name);
                // A running call shows its duration so far; a finished call shows its stored
                // duration.
                item.SubItems.Add(call.IsCallInProgress ? call.DurationUntilNow : call.Duration);
                item.SubItems.Add(call.StartTime.ToString("g"));
                item.Tag = call.Info.Partner;
                // The call ID is stored as the item name, and DeleteSelectedCalls parses it back
                // to delete the call.
                item.Name = call.Info.ID.ToString();
                if (IsMissed(call))
                    item.ForeColor = Color.Red;
                lstCalls.Items.Add(item);
            }
            lstCalls.EndUpdate();
        }

        /// <summary>
        /// Removes the selected calls from the history (Del key).
        /// </summary>
        public void DeleteSelectedCalls()
        {
            foreach (ListViewItem item in lstCalls.SelectedItems)
                CallCollection.Instance.DelByID(int.Parse(item.Name));
            RefreshCallTable();
        }

        // A missed call is a received call that never started and is over.
        private static bool IsMissed(Call call) { return call.Type == CallType.Received && !call.Started && !call.IsCallInProgress; }

        /// <summary>
        /// Removes the calls that match from the history.
        /// </summary>
        private void DeleteCalls(Predicate<Call> match)
        {
            for (int i = CallCollection.Instance.Count - 1; i >= 0; i--)
            {
                Call call = CallCollection.Instance.CallByIndex(i);
                // SMS entries and entries without Info are never deleted here, whatever the
                // predicate says.
                if (!call.IsSMS && call.Info != null && match(call))
                    CallCollection.Instance.DelByID(call.Info.ID);
            }
            RefreshCallTable();
        }

        /// <summary>
        /// The main window's call menu on the call list: Call calls the selected row, the Delete
        /// items remove the rows they name.
        /// </summary>
        public void SetCallMenu(ContextMenuStrip menu, ToolStripItem call, ToolStripItem selected, ToolStripItem all, ToolStripItem dialled, ToolStripItem missed, ToolStripItem answered)
        {
            lstCalls.ContextMenuStrip = menu;
            // Calls the partner stored in the selected row's Tag. With no selection nothing
            // happens.
            call.Click += delegate { if (lstCalls.SelectedItems.Count > 0) CallPhoneNo(lstCalls.SelectedItems[0].Tag as string); };
            selected.Click += delegate { DeleteSelectedCalls(); };
            all.Click += delegate { DeleteCalls(delegate(Call c) { return true; }); };
            dialled.Click += delegate { DeleteCalls(delegate(Call c) { return c.Type == CallType.Dialed; }); };
            missed.Click += delegate { DeleteCalls(IsMissed); };
            // Answered means a received call that started. Missed uses IsMissed, and dialled
            // matches on the Dialed type.
            answered.Click += delegate { DeleteCalls(delegate(Call c) { return c.Type == CallType.Received && c.Started; }); };
        }

        public void RefreshCallTableDisplayName()
        {
            // Names are read from each call when the table is built, so rebuilding the table
            // refreshes them.
            RefreshCallTable();
        }

        public void SetControlsFont()
        {
            Font = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Pixel);
            txtPhoneNumber.Font = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        public void MultiLanguage()
        {
            Language lang = Messenger.Instance.Language;
            if (lang == null)
                return;
            btnCall.Text = lang.GetString("_Call");
            // The hang-up button uses the "_Close" text.
            btnHangUp.Text = lang.GetString("_Close");
            lblHideIdentity.Text = lang.GetString("_HideIdentity");
            lnkCallForward.Text = lang.GetString("_CallForward");
            lstCalls.Columns[0].Text = lang.GetString("_Name");
            lstCalls.Columns[1].Text = lang.GetString("_Period");
            lstCalls.Columns[2].Text = lang.GetString("_CallHistory");
        }
    }
}
