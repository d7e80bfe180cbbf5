/*
 * Creates or edits one entry through a single form, in one of three modes chosen by the
 * constructor: a new contact (optionally in a preset group), an existing Contact, or a Person.
 * Each constructor calls Init first, so the group list is filled and the rows are laid out before
 * any field is set. On OK, btnOK_Click runs Save, which checks the input, fills OutContact or
 * OutPerson together with OutGroupName and InGroupName, and stores the result through
 * NetworkManager. When a check fails, Refuse keeps the form open. changed and TreeNeedsRefresh
 * become true only after Save succeeds.
 */
using System;
using System.Windows.Forms;
using ZenvaBex;
using Comm = Daltalor.BO.Communication;
using Contact = ZenvaBex.Contact;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Client
{
    /// <summary>
    /// Adds a contact into a group, or edits a contact or person. A contact with a Daltalor ID is
    /// asked for on the server; one without ID is an address-book (Agenda) entry with its numbers.
    /// After OK the caller moves OutContact/OutPerson from OutGroupName into InGroupName.
    /// </summary>
    public class ContactDialog : BaseForm
    {
        private TextBox txtId = new TextBox();
        private TextBox txtName = new TextBox();
        private TextBox txtPhone = new TextBox();
        private TextBox txtMobile = new TextBox();
        private ComboBox cmbGroup = new ComboBox();
        private Contact editContact;
        private Person editPerson;
        /// <summary>
        /// Set only by a successful OK; AnyChange reports it to the caller.
        /// </summary>
        private bool changed = false;

        public Contact OutContact { get; private set; }
        public Person OutPerson { get; private set; }
        public string OutGroupName { get; private set; }
        public string InGroupName { get; private set; }
        public bool TreeNeedsRefresh { get; private set; }

        public ContactDialog() : this(string.Empty) { }

        public ContactDialog(string groupName)
        {
            Init("_AddContact");
            cmbGroup.Text = groupName;
        }

        public ContactDialog(Contact contact)
        {
            editContact = contact;
            Init("_ContactEdit");
            // Only a Daltalor contact shows its ID, and the field is read-only while editing, so
            // Save never looks up or adds an ID for an existing contact.
            txtId.Text = contact.Type == AccountType.Daltalor ? contact.MessengerID : string.Empty;
            txtId.ReadOnly = true;
            txtName.Text = contact.Name;
            txtPhone.Text = contact.PhoneNumber;
            txtMobile.Text = contact.MobileNumber;
            cmbGroup.Text = contact.GroupName;
        }

        public ContactDialog(Person person)
        {
            editPerson = person;
            Init("_ContactEdit");
            // For a person only the name and group can be edited, and Save takes the person branch
            // before it checks any number.
            txtId.Enabled = txtPhone.Enabled = txtMobile.Enabled = false;
            txtName.Text = person.Name;
            cmbGroup.Text = person.GroupName;
        }

        private void Init(string titleKey)
        {
            foreach (Group g in ContactsManager.GetGroups())
                cmbGroup.Items.Add(g.Name);
            DialogLayout.Build(this, titleKey, 340, 190, new object[] {
                "_DaltalorID", txtId, "_DisplayName", txtName, "_PhoneNumber", txtPhone,
                "_OnMobile", txtMobile, "_Group", cmbGroup },
                DialogLayout.Button("_Cancel", DialogResult.Cancel, null),
                DialogLayout.Button("_OK", DialogResult.OK, new EventHandler(btnOK_Click)));
        }

        public void SetMobileNumber(string number)
        {
            txtMobile.Text = number;
        }

        public bool AnyChange()
        {
            return changed;
        }

        /// <summary>
        /// Shows the warning and marks the form to stay open. It returns false so that Save can
        /// refuse with a single return statement.
        /// </summary>
        private bool Refuse(string key)
        {
            new MessageDetails(MessageType.Warning, DialogLayout.L(key), string.Empty);
            DialogLayout.Stay(this);
            return false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (Save())
            {
                changed = true;
                TreeNeedsRefresh = true;
            }
        }

        private bool Save()
        {
            string id = txtId.Text.Trim(), name = txtName.Text.Trim();
            string phone = txtPhone.Text.Trim(), mobile = txtMobile.Text.Trim();
            string group = cmbGroup.Text.Trim();
            // A blank group falls back to the first listed group, or to "Daltalor" when there are
            // none. For example, blank text with the groups "Family" and "Work" gives "Family".
            if (group.Length == 0)
                group = cmbGroup.Items.Count > 0 ? cmbGroup.Items[0].ToString() : "Daltalor";
            // Set before any check, so it is filled even when the save is refused.
            InGroupName = group;

            if (editPerson != null)
            {
                if (name.Length == 0)
                    return Refuse("_PleaseEnterAName");
                OutPerson = editPerson;
                // The person's current group, left unchanged here; the caller moves the person
                // from this group into InGroupName.
                OutGroupName = editPerson.GroupName;
                editPerson.Name = name;
                NetworkManager.SavePersons();
                return true;
            }
            // Empty numbers are allowed; only a non-empty number has to pass Utils.IsValidNumber.
            if ((phone.Length > 0 && !Utils.IsValidNumber(phone)) || (mobile.Length > 0 && !Utils.IsValidNumber(mobile)))
                return Refuse("_InvalidPhoneNumber");

            Contact contact = editContact;
            if (contact != null)
                OutGroupName = contact.GroupName;
            else if (id.Length > 0)
            {
                // The same Daltalor ID cannot be added twice.
                if (ContactsManager.GetContact(id, AccountType.Daltalor) != null)
                    return Refuse("_ContactAlreadyInList");
                // With no display name given, the ID itself becomes the name.
                if (name.Length == 0)
                    name = id;
                // The server sends the subscription request; the contact waits for the answer.
                Comm.Contacts.XmppAddContact(id, string.Empty, string.Empty, name, group);
                contact = NetworkManager.SaveNewContact(id, AccountType.Daltalor, group, name);
                // Marks the new contact as still waiting for the subscription answer sent above.
                contact.AcceptPending = true;
            }
            else
            {
                // An address-book entry needs a name and at least one of the two numbers.
                if (name.Length == 0 || (phone.Length == 0 && mobile.Length == 0))
                    return Refuse("_PleaseEnterANameAndNumber");
                // Address-book entries get a fresh GUID as their ID.
                contact = new Contact(Guid.NewGuid().ToString(), AccountType.Agenda, group);
            }
            OutContact = contact;
            // For a new contact the old and new group are the same, so the caller's move keeps it
            // where it is.
            if (OutGroupName == null)
                OutGroupName = group;
            // The name can only be empty here for an edited contact, and then the old name stays.
            if (name.Length > 0)
                contact.Name = name;
            // Both numbers are always overwritten, so clearing a field removes that number.
            contact.PhoneNumber = phone;
            contact.MobileNumber = mobile;
            // A new contact joins the list only once all its fields are set.
            if (editContact == null)
                ContactsManager.AddContact(contact);
            // Reached in every contact case, whether new or edited.
            NetworkManager.SaveContact(contact);
            return true;
        }
    }
}
