/*
 * A WinForms panel for writing an SMS to a typed number, or to a contact picked from a dropdown of
 * contacts that have a mobile number, and for listing the SMS entries that CallCollection holds.
 * Contacts are copied from ContactsManager into phoneContacts, and the dropdown is rebuilt from
 * that list whenever it changes. A send checks the input, passes the text to Utils.SendSMS,
 * records the returned id in CallCollection and starts the messenger's SMS timer. RefreshSMSTable
 * later rebuilds the rows from CallCollection, and Str supplies every localized text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Daltalor.NewCall.History;
using ZenvaBex;

namespace Daltalor.Client.Align.SMS
{
    /// <summary>
    /// Sends an SMS (web service SendSMS, the number as its call id) to a number or to a contact
    /// with a mobile number, and lists the SMS that CallCollection tracks with their progress.
    /// </summary>
    public class SmsSentControl : UserControl
    {
        private ComboBox cmbContacts = new ComboBox();
        private TextBox txtNumber = new TextBox();
        private TextBox txtMessage = new TextBox();
        private Button btnSend = new Button();
        private Label lblStatus = new Label();
        private ListView lstSms = new ListView();
        /// <summary>
        /// The contacts the dropdown shows; every path that adds to it skips contacts whose
        /// MobileNumber is empty.
        /// </summary>
        private List<ZenvaBex.Contact> phoneContacts = new List<ZenvaBex.Contact>();
        /// <summary>
        /// Both timestamps start at DateTime.MinValue and change only through their properties.
        /// </summary>
        private DateTime dataSendSMS = DateTime.MinValue;
        private DateTime dataReceivedNotificationSMS = DateTime.MinValue;

        public SmsSentControl()
        {
            Height = 400;
            BackColor = Color.White;
            cmbContacts.SetBounds(10, 10, 200, 24);
            cmbContacts.DropDownStyle = ComboBoxStyle.DropDownList;
            // Picking a contact copies its mobile number, but the number box stays editable, so
            // the number sent can differ from the contact's.
            cmbContacts.SelectedIndexChanged += delegate
            {
                ZenvaBex.Contact c = cmbContacts.SelectedItem as ZenvaBex.Contact;
                if (c != null)
                    txtNumber.Text = c.MobileNumber;
            };
            txtNumber.SetBounds(220, 10, 150, 24);
            txtMessage.SetBounds(10, 40, 360, 80);
            txtMessage.Multiline = true;
            // Caps the typed text at 160 characters.
            txtMessage.MaxLength = 160;
            btnSend.SetBounds(290, 126, 80, 26);
            btnSend.Click += delegate { Send(); };
            lblStatus.SetBounds(10, 130, 270, 20);
            lstSms.SetBounds(10, 158, 360, 230);
            lstSms.View = View.Details;
            lstSms.FullRowSelect = true;
            // The headers start empty and Multilanguage fills them in: column 0 holds the name and
            // column 1 the progress.
            lstSms.Columns.Add("", 150);
            lstSms.Columns.Add("", 200);
            Controls.AddRange(new Control[] { cmbContacts, txtNumber, txtMessage, btnSend, lblStatus, lstSms });
        }

        public DateTime DataSendSMS
        {
            get { return dataSendSMS; }
            set { dataSendSMS = value; }
        }

        public DateTime DataReceivedNotificationSMS
        {
            get { return dataReceivedNotificationSMS; }
            set { dataReceivedNotificationSMS = value; }
        }

        /// <summary>
        /// Without a loaded language the key itself is shown, so "_SMS" appears as "_SMS".
        /// </summary>
        private static string Str(string key)
        {
            Language lang = Messenger.Instance.Language;
            return lang == null ? key : lang.GetString(key);
        }

        /// <summary>
        /// Hands the SMS to the web service and tracks it as ongoing until timerSMS reads its state.
        /// </summary>
        private void Send()
        {
            string number = txtNumber.Text.Trim();
            // An invalid number and a blank message both show the same status text.
            if (!Utils.IsValidNumber(number) || txtMessage.Text.Trim().Length == 0)
            {
                lblStatus.Text = Str("_PleaseSelectAContact");
                return;
            }
            int id = Utils.SendSMS(Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId, number, txtMessage.Text, number);
            // Any id of zero or less counts as a failure: nothing is recorded and the message is
            // kept so it can be sent again.
            if (id <= 0)
            {
                lblStatus.Text = Str("_SmsSentFailure1");
                return;
            }
            // A positive id is stored with the number, so a later progress change can find this
            // entry.
            CallCollection.Instance.UpdateSms(number, SmsProgress.ongoing, id);
            lblStatus.Text = Str("_SmsOngoing");
            txtMessage.Text = string.Empty;
            Messenger.Instance.StartTimerSMS();
        }

        public void SelectItem(ZenvaBex.Contact contact, string phoneNumber)
        {
            // If a phoneNumber is given it replaces the mobile number that the selection handler
            // copied in, because it is set after the selection.
            if (contact != null && !phoneContacts.Contains(contact))
                AddUpdateContactFromList(contact);
            if (contact != null)
                cmbContacts.SelectedItem = contact;
            txtNumber.Text = phoneNumber ?? string.Empty;
            txtMessage.Focus();
        }

        public void LoadContactsWithPhones()
        {
            // Only refills the list; the dropdown changes when LoadContactsList runs next.
            phoneContacts.Clear();
            foreach (ZenvaBex.Contact c in ContactsManager.Contacts)
                if (!string.IsNullOrEmpty(c.MobileNumber))
                    phoneContacts.Add(c);
        }

        public void LoadContactsList()
        {
            cmbContacts.BeginUpdate();
            cmbContacts.Items.Clear();
            // Each contact is shown by its Title property.
            cmbContacts.DisplayMember = "Title";
            foreach (ZenvaBex.Contact c in phoneContacts)
                cmbContacts.Items.Add(c);
            cmbContacts.EndUpdate();
        }

        public void RefreshContactList()
        {
            LoadContactsWithPhones();
            LoadContactsList();
        }

        public void AddUpdateContactFromList(ZenvaBex.Contact contact)
        {
            // Removing first keeps the contact from appearing twice, and it drops a contact whose
            // mobile number was cleared.
            RemoveContactFromList(contact.ID);
            if (!string.IsNullOrEmpty(contact.MobileNumber))
                phoneContacts.Add(contact);
            LoadContactsList();
        }

        public void RemoveContactFromList(string id)
        {
            // The id is matched against both ID and MessengerID.
            phoneContacts.RemoveAll(delegate(ZenvaBex.Contact c) { return c.ID == id || c.MessengerID == id; });
            LoadContactsList();
        }

        public void UpdateContactState(ZenvaBex.Contact contact)
        {
            // Only a contact already listed, matched by ID, is updated; other contacts are ignored
            // here.
            int i = phoneContacts.FindIndex(delegate(ZenvaBex.Contact c) { return c.ID == contact.ID; });
            if (i >= 0)
                AddUpdateContactFromList(contact);
        }

        /// <summary>
        /// One row per SMS of CallCollection, with its progress as the language text.
        /// </summary>
        public void RefreshSMSTable()
        {
            lstSms.BeginUpdate();
            lstSms.Items.Clear();
            // The rows go in reverse index order, so the entry with the highest index in
            // CallCollection comes first.
            for (int i = CallCollection.Instance.Count - 1; i >= 0; i--)
            {
                Call call = CallCollection.Instance.CallByIndex(i);
                // Entries that are missing, are not SMS, or have no Info are left out.
                if (call == null || !call.IsSMS || call.Info == null)
                    continue;
                ListViewItem item = new ListViewItem(Utils.DaltalorContactTitleSMS(call.Info.Partner));
                item.SubItems.Add(Str(ProgressKey(call.SmsProgress)));
                lstSms.Items.Add(item);
            }
            lstSms.EndUpdate();
        }

        private static string ProgressKey(SmsProgress progress)
        {
            switch (progress)
            {
                case SmsProgress.sentSuccess: return "_SmsSentSuccess";
                case SmsProgress.sentFailure1: return "_SmsSentFailure1";
                case SmsProgress.sentFailure2: return "_SmsSentFailure2";
                case SmsProgress.sentFailure3: return "_SmsSentFailure3";
                case SmsProgress.received: return "_SmsReceived";
                // Ongoing, and any value not listed here, shows the ongoing text.
                default: return "_SmsOngoing";
            }
        }

        public void RefreshSMSTableDisplayName()
        {
            RefreshSMSTable();
        }

        public void SetControlsFont()
        {
            // Child controls that have no font of their own take this 12-pixel Arial.
            Font = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        public void Multilanguage()
        {
            btnSend.Text = Str("_SMS");
            lstSms.Columns[0].Text = Str("_Name");
            lstSms.Columns[1].Text = Str("_SMS");
        }
    }
}
