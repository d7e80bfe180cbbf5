/*
 * A dialog that lists contacts with check boxes above a message box. On Send it collects the
 * MessengerID of each checked contact and sends the trimmed text once, to all of them, through a
 * newly created chat session.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Comm = Daltalor.BO.Communication;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Client
{
    /// <summary>
    /// Sends one message to the checked Daltalor contacts as a single multicast message.
    /// </summary>
    public class BroadcastDialog : BaseForm
    {
        private ListView listContacts;
        private TextBox txtMessage = new TextBox();

        public BroadcastDialog()
        {
            listContacts = DialogLayout.ContactList(true);
            txtMessage.Multiline = true;
            txtMessage.Height = 70;
            DialogLayout.Build(this, "_SendBroadcastMessages", 360, 330, new object[] { null, listContacts, "_Message", txtMessage },
                DialogLayout.Button("_Cancel", DialogResult.Cancel, null),
                DialogLayout.Button("_Send", DialogResult.OK, new EventHandler(btnSend_Click)));
        }

        public bool HasContacts()
        {
            // False when the list has no rows.
            return listContacts.Items.Count > 0;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            List<object> ids = new List<object>();
            foreach (ListViewItem item in listContacts.CheckedItems)
                ids.Add(((Contact)item.Tag).MessengerID);
            string text = txtMessage.Text.Trim();
            if (ids.Count == 0 || text.Length == 0)
            {
                // A missing selection is reported before a missing message, and nothing is sent.
                new MessageDetails(MessageType.Warning, DialogLayout.L(ids.Count == 0 ? "_PleaseSelectAContact" : "_PleaseEnterAMessage"), string.Empty);
                DialogLayout.Stay(this);
                return;
            }
            // The ids are kept as objects so that ToArray yields the object[] this call takes.
            Comm.Messenger.XmppSendMulticastMessage(Comm.Messenger.XmppCreateChatSession(), ids.ToArray(), text);
        }
    }
}
