/*
 * Turns a tab-separated text file into address-book contacts of the selected group. Import clicks
 * require an existing file and a non-blank group; otherwise the dialog simply stays open. Import
 * returns the number of new contacts it created. When that number is above zero, the address book
 * is saved and the contacts tree is refreshed, and a message then reports the number in place of
 * "$". Browse only fills in the file path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ZenvaBex;
using Contact = ZenvaBex.Contact;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Client
{
    /// <summary>
    /// Imports phone numbers from a text file of "name&lt;TAB&gt;number" lines (the export format)
    /// as address-book contacts of one group. Consecutive lines of one name give its phone, then
    /// its mobile number; a number the name already has is skipped.
    /// </summary>
    public class ImportPhonesDialog : BaseForm
    {
        private TextBox txtFile = new TextBox();
        private ComboBox cmbGroup = new ComboBox();

        public ImportPhonesDialog()
        {
            foreach (Group g in ContactsManager.GetGroups())
                cmbGroup.Items.Add(g.Name);
            if (cmbGroup.Items.Count > 0)
                cmbGroup.SelectedIndex = 0;
            DialogLayout.Build(this, "_ImportPhones", 380, 100, new object[] { "_File", txtFile, "_Group", cmbGroup },
                DialogLayout.Button("_Cancel", DialogResult.Cancel, null),
                DialogLayout.Button("_ImportPhones", DialogResult.OK, new EventHandler(btnImport_Click)),
                DialogLayout.Button("_Browse", DialogResult.None, new EventHandler(btnBrowse_Click)));
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "*.txt|*.txt|*.*|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
                txtFile.Text = dlg.FileName;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            string group = cmbGroup.Text.Trim();
            // The dialog stays open without any message when the file is missing or the group is
            // blank.
            if (!File.Exists(txtFile.Text) || group.Length == 0)
            {
                DialogLayout.Stay(this);
                return;
            }
            int count = Import(File.ReadAllLines(txtFile.Text), group);
            if (count > 0)
            {
                NetworkManager.SaveAgenda();
                Messenger.Instance.RefreshContactsTree();
            }
            // Shown even when nothing was imported, with 0 in place of "$".
            new MessageDetails(MessageType.Information, DialogLayout.L("_PhonesImported").Replace("$", count.ToString()), string.Empty);
        }

        private static int Import(string[] lines, string group)
        {
            // Holds name + tab + number keys for the phone and mobile number of every contact in
            // every group. These keys are what make a number the name already has count as a
            // duplicate.
            List<string> known = new List<string>();
            foreach (Group g in ContactsManager.GetGroups())
                foreach (Contact c in g.Contacts)
                {
                    known.Add(c.Name + "\t" + c.PhoneNumber);
                    known.Add(c.Name + "\t" + c.MobileNumber);
                }
            int count = 0;
            Contact last = null;
            foreach (string line in lines)
            {
                string[] parts = line.Split('\t');
                // Lines without a tab are skipped, and any columns after the second are ignored.
                if (parts.Length < 2)
                    continue;
                string name = parts[0].Trim(), number = parts[1].Trim();
                // An empty name, an invalid number, or a pair that is already known is skipped.
                // The key is added below, so a pair repeated in the file is skipped too.
                if (name.Length == 0 || !Utils.IsValidNumber(number) || known.Contains(name + "\t" + number))
                    continue;
                known.Add(name + "\t" + number);
                // Only directly consecutive lines merge. For example, "Ann 111" then "Ann 222"
                // give one contact with phone 111 and mobile 222, while a third "Ann 333" starts a
                // new contact. A merge does not increase count.
                if (last != null && last.Name == name && string.IsNullOrEmpty(last.MobileNumber))
                {
                    last.MobileNumber = number;
                    continue;
                }
                last = new Contact(Guid.NewGuid().ToString(), AccountType.Agenda, group);
                last.Name = name;
                last.PhoneNumber = number;
                last.MobileNumber = string.Empty;
                // Added to the contacts at once; storage happens only in the caller's SaveAgenda.
                ContactsManager.AddContact(last);
                count++;
            }
            return count;
        }
    }
}
