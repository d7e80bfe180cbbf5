/*
 * Shows a conference invitation. Setting the host or the mode rewrites the invitation line.
 * Accepting calls the messenger's chat or chat-voice accept and then closes. The answered flag
 * makes FormClosing send a rejection to the host only when the invitation was not accepted, which
 * covers both the Reject button and the window's close button.
 */
using System;
using System.Windows.Forms;

namespace Daltalor.Client
{
    /// <summary>
    /// A conference invitation: accepting joins the host's conference as chat or with voice
    /// (a video invitation joins with voice); rejecting, or closing the window, tells the host.
    /// </summary>
    public class ConferenceCallDialog : BaseForm
    {
        /// <summary>
        /// Each name is appended to "_Conference" to build a language key, so Video looks up
        /// "_ConferenceVideo".
        /// </summary>
        public enum ConferenceModeType
        {
            Chat,
            ChatVoice,
            Video
        }

        /// <summary>
        /// Public so that callers can set its text; nothing in this dialog writes to it.
        /// </summary>
        public Label labelMessage = new Label();
        private Label labelHost = new Label();
        private ConferenceModeType mode = ConferenceModeType.Chat;
        private string host = string.Empty;
        private bool answered = false;

        /// <summary>
        /// Used only when accepting; a rejection is sent with the host alone.
        /// </summary>
        public string ConferenceID { get; set; }

        public ConferenceCallDialog()
        {
            labelMessage.Height = 50;
            labelHost.Height = 36;
            DialogLayout.Build(this, "_Conference", 320, 120, new object[] { null, labelHost, null, labelMessage },
                DialogLayout.Button("_Reject", DialogResult.None, new EventHandler(btnReject_Click)),
                DialogLayout.Button("_Accept", DialogResult.None, new EventHandler(btnAccept_Click)));
            FormClosing += new FormClosingEventHandler(ConferenceCallDialog_FormClosing);
        }

        public string ConferenceHost
        {
            get { return host; }
            // Each setter redraws the line, so the host and the mode can be set in either order.
            set { host = value; ShowInvitation(); }
        }

        public ConferenceModeType ConferenceMode
        {
            get { return mode; }
            set { mode = value; ShowInvitation(); }
        }

        private void ShowInvitation()
        {
            // The "$" in the localized invitation is replaced by the host.
            labelHost.Text = DialogLayout.L("_ConferenceInvitation").Replace("$", host) + " (" + DialogLayout.L("_Conference" + mode) + ")";
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            // Set before Close, so FormClosing does not also reject the invitation.
            answered = true;
            if (mode == ConferenceModeType.Chat)
                Messenger.Instance.AcceptChatConference(host, ConferenceID);
            else
                Messenger.Instance.AcceptChatVoiceConference(host, ConferenceID);
            Close();
        }

        private void btnReject_Click(object sender, EventArgs e)
        {
            // The rejection itself is sent from FormClosing.
            Close();
        }

        private void ConferenceCallDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!answered)
            {
                // Set first, so the rejection goes out at most once even if closing runs again.
                answered = true;
                Conference.RejectConference(host);
            }
        }
    }
}
