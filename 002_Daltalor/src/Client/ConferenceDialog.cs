using System;
using System.Windows.Forms;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Client
{
    /// <summary>
    /// Starts a conference: the Daltalor contacts to invite (items tagged with their messenger
    /// id), an invitation text and whether voice is used. After OK only the checked contacts
    /// stay in listViewConference.
    /// </summary>
    public class ConferenceDialog : BaseForm
    {
        /// <summary>
        /// Voice conferences take at most eight invited users.
        /// </summary>
        private const int MaxVoiceUsers = 8;

        public ListView listViewConference;
        public TextBox textBoxMessage = new TextBox();
        public CheckBox checkBoxVoice;

        public ConferenceDialog()
        {
            listViewConference = DialogLayout.ContactList(true);
            foreach (ListViewItem item in listViewConference.Items)
                item.Tag = ((Contact)item.Tag).MessengerID;
            textBoxMessage.Multiline = true;
            textBoxMessage.Height = 50;
            checkBoxVoice = DialogLayout.Named(new CheckBox(), "_ConferenceUseVoice");
            DialogLayout.Build(this, "_ConferenceStart", 360, 350, new object[] {
                null, listViewConference, "_Message", textBoxMessage, null, checkBoxVoice },
                DialogLayout.Button("_Cancel", DialogResult.Cancel, null),
                DialogLayout.Button("_OK", DialogResult.OK, new EventHandler(btnOK_Click)));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int count = listViewConference.CheckedItems.Count;
            string refusal = count == 0 ? "_PleaseSelectAContact"
                : (checkBoxVoice.Checked && count > MaxVoiceUsers) ? "_TooManyConferenceUsers" : null;
            if (refusal != null)
            {
                new MessageDetails(MessageType.Warning, DialogLayout.L(refusal), string.Empty);
                DialogLayout.Stay(this);
                return;
            }
            for (int i = listViewConference.Items.Count - 1; i >= 0; i--)
            {
                if (!listViewConference.Items[i].Checked)
                    listViewConference.Items.RemoveAt(i);
            }
        }
    }
}
