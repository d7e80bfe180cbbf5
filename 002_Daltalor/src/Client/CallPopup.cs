using System;
using System.Drawing;
using System.Windows.Forms;
using Daltalor.NewCall;

namespace Daltalor.Client
{
    /// <summary>
    /// Incoming call popup: answers with audio, with audio and video, or rejects. RunningCalls
    /// drives it through IOnCallUI; once the call is answered, rejected or over it closes itself.
    /// </summary>
    public class CallPopup : TopMostForm, IOnCallUI
    {
        private Label lblMessage = new Label();
        private Button btnAccept;
        private Button btnAcceptBoth;
        private Button btnReject;
        // finished: the call no longer needs this popup; closing: the form is already closing.
        private bool finished = false;
        private bool closing = false;

        public OnCallUIInfo Info { get; set; }

        public CallPopup()
        {
            Info = new OnCallUIInfo();
            btnAccept = DialogLayout.Button("_Accept", DialogResult.None, new EventHandler(btnAccept_Click));
            btnAcceptBoth = DialogLayout.Button("_AcceptVideo", DialogResult.None, new EventHandler(btnAcceptBoth_Click));
            btnReject = DialogLayout.Button("_Reject", DialogResult.None, new EventHandler(btnReject_Click));
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            lblMessage.Height = 50;
            DialogLayout.Build(this, "_Call", 340, 100, new object[] { null, lblMessage }, btnReject, btnAcceptBoth, btnAccept);
            StartPosition = FormStartPosition.Manual;
            Load += new EventHandler(CallPopup_Load);
            FormClosing += new FormClosingEventHandler(CallPopup_FormClosing);
        }

        private void CallPopup_Load(object sender, EventArgs e)
        {
            // The video answer is offered only for video calls from contacts.
            btnAcceptBoth.Visible = Info.isVideo && !Info.isPSTN;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width, area.Bottom - Height);
        }

        public void OnSetMsgTemplate(string msg)
        {
            lblMessage.Text = msg;
        }

        public void SetTypePSTNCall()
        {
            Info.isPSTN = true;
            btnAcceptBoth.Visible = false;
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            RunningCalls.AcceptAudioCall(this);
        }

        public void btnAcceptBoth_Click(object sender, EventArgs e)
        {
            RunningCalls.AcceptVideoCall(this);
        }

        private void btnReject_Click(object sender, EventArgs e)
        {
            RunningCalls.RejectCall(this);
        }

        /// <summary>
        /// Closing the popup while the call still rings rejects it.
        /// </summary>
        private void CallPopup_FormClosing(object sender, FormClosingEventArgs e)
        {
            closing = true;
            if (!finished)
            {
                finished = true;
                RunningCalls.RejectCall(this);
            }
            RunningCalls.OnClosedWindow(this);
        }

        /// <summary>
        /// The popup closes from the message loop, because RunningCalls is still walking its list
        /// of windows when it calls in here. A popup never shown (video answered at once) has
        /// nothing to close; RunningCalls drops it when the call ends.
        /// </summary>
        private void Finish()
        {
            finished = true;
            if (!closing && IsHandleCreated)
            {
                closing = true;
                BeginInvoke(new MethodInvoker(Close));
            }
        }

        public void OnCallRequestUI() { }

        public void OnCallInitiatedUI() { Finish(); }

        public void OnRingingUI() { }

        public void OnTryingUI() { }

        public void OnCallEndedUI() { Finish(); }

        public void OnCallErrorUI(string msg) { Finish(); }
    }
}
