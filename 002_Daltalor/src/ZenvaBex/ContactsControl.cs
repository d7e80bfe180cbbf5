/*
 * Shows the contact list as a tree under a search strip, and all filtering and selection pass
 * through RefreshTree. The search box and the network combo write into CurrentFilter, and each
 * change rebuilds the whole tree from ContactsManager.GetGroups, keeping only what Shows accepts.
 * Each node's Tag decides what it is: a string is a group name, and the other Tags are Person or
 * Contact. The selection helpers and the Messenger callbacks branch on that Tag type. The edit
 * actions change ContactsManager, save through NetworkManager where persons change, and then
 * rebuild, restoring the selection and the collapsed groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Daltalor.Client;

namespace ZenvaBex
{
    /// <summary>
    /// The contacts panel of the main window: a search box, a network filter, the add-contact
    /// button and the tree of groups, persons and contacts (from ContactsManager.GetGroups). Clicks
    /// and double-clicks go to the Messenger (TreeContactClicked, TreePersonDoubleClicked, ...),
    /// and the edit, delete, group, split, move, call and SMS actions work on the selected node.
    /// </summary>
    public class ContactsControl : RoundCornersPanel
    {
        /// <summary>
        /// OnlineStatus "online" hides offline contacts, and any other value shows them. An empty
        /// Text matches everything, and AccountAll turns the network filter off.
        /// </summary>
        public class Filter
        {
            public string OnlineStatus = "all";
            public string Text = string.Empty;
            public AccountType Type = AccountType.AccountAll;
        }

        /// <summary>
        /// Shared state: the search box and the combo write it, and Shows reads it on every
        /// rebuild.
        /// </summary>
        public Filter CurrentFilter = new Filter();
        public Button btnAddContact = new Button();
        public ImageList imageListTab;
        /// <summary>
        /// While this is true, RefreshTree returns at once and the tree keeps its old nodes until a
        /// later refresh runs with it false.
        /// </summary>
        public bool RefreshDisabled;
        /// <summary>
        /// Set at the end of every completed rebuild and never cleared here.
        /// </summary>
        public bool ControlLoaded;
        private bool detailedView = true;
        private TreeView tree = new TreeView();
        private TextBox txtSearch = new TextBox();
        private ComboBox cmbFilter = new ComboBox();
        /// <summary>
        /// Position i of the combo maps to filterTypes[i], in step with the keys in
        /// UpdateLanguageFilterComboBox; for example, index 6, "_Phone", filters on Agenda. Both
        /// arrays must keep the same length and order.
        /// </summary>
        private static readonly AccountType[] filterTypes = { AccountType.AccountAll, AccountType.Daltalor, AccountType.Yahoo, AccountType.MSN, AccountType.AOL, AccountType.Google, AccountType.Agenda };

        public ContactsControl()
        {
            Panel top = new Panel();
            top.Dock = DockStyle.Top;
            top.Height = 28;
            btnAddContact.Text = "+";
            btnAddContact.SetBounds(2, 2, 24, 24);
            // The click goes straight to Messenger.Instance, so that instance must exist by the
            // time the button is used.
            btnAddContact.Click += delegate(object s, EventArgs e) { Messenger.Instance.itmAddContact_Click(s, e); };
            txtSearch.SetBounds(28, 3, 100, 22);
            txtSearch.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            // Every keystroke rebuilds the whole tree with the trimmed text.
            txtSearch.TextChanged += delegate { CurrentFilter.Text = txtSearch.Text.Trim(); RefreshTree(); };
            cmbFilter.SetBounds(130, 3, 90, 22);
            cmbFilter.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            cmbFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFilter.SelectedIndexChanged += delegate
            {
                // The index is -1 while the items are being cleared and refilled, and that case
                // shows every network.
                CurrentFilter.Type = cmbFilter.SelectedIndex < 0 ? AccountType.AccountAll : filterTypes[cmbFilter.SelectedIndex];
                RefreshTree();
            };
            top.Controls.AddRange(new Control[] { btnAddContact, txtSearch, cmbFilter });
            tree.Dock = DockStyle.Fill;
            tree.BorderStyle = BorderStyle.None;
            tree.HideSelection = false;
            // Owner drawing of the text only: tree_DrawNode sets DrawDefault, so the system still
            // draws each node, and the handler only adds a background and the avatar.
            tree.DrawMode = TreeViewDrawMode.OwnerDrawText;
            tree.DrawNode += new DrawTreeNodeEventHandler(tree_DrawNode);
            tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
            tree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tree_NodeMouseDoubleClick);
            // A right click selects the node first, so the context menu's actions, which read the
            // selected node, work on the node that was clicked.
            tree.NodeMouseClick += delegate(object s, TreeNodeMouseClickEventArgs e) { if (e.Button == MouseButtons.Right) tree.SelectedNode = e.Node; };
            tree.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Delete) DeleteSelectedContact(); };
            // The tree is added before the top panel, and WinForms docks the last-added control
            // first, so the panel claims the top edge and the tree fills what is left.
            Controls.Add(tree);
            Controls.Add(top);
            // Reads Messenger.Instance.Language, so the Messenger must exist before this control
            // is built. Setting the combo's index here also raises SelectedIndexChanged and so a
            // first RefreshTree.
            UpdateLanguageFilterComboBox();
        }

        /// <summary>
        /// Only a setter; the menu lives on the tree itself.
        /// </summary>
        public ContextMenuStrip ContactMenu
        {
            set { tree.ContextMenuStrip = value; }
        }

        public bool DetailedView
        {
            get { return detailedView; }
            // The row height and node text depend on the view, so switching rebuilds.
            set { detailedView = value; RefreshTree(); }
        }

        /// <summary>
        /// Each network has an enabled image and, right after it, a disabled one in the Messenger's
        /// tab image list (daltalorTree, yfavicon, MSN, AIM, google).
        /// </summary>
        public static int GetImageIndexByAccountType(AccountType type)
        {
            // ContactNode adds 1 for an offline contact, so an offline MSN contact uses 8 and an
            // offline Daltalor one uses 2. Every type not listed, Daltalor included, falls back to
            // 1.
            switch (type)
            {
                case AccountType.Yahoo: return 5;
                case AccountType.MSN: return 7;
                case AccountType.AOL: return 9;
                case AccountType.Google: return 11;
                default: return 1;
            }
        }

        public static int GetImageIndexByEntity(Contact contact)
        {
            return GetImageIndexByAccountType(contact.Type);
        }

        /// <summary>
        /// A status is "state" or "state|extra info"; a state that is none of the known ones is a
        /// custom status text. busy is set for the busy states.
        /// </summary>
        public static void ParseStatus(Contact contact, out string state, out string extraInfo, out bool customStatusFound, out bool busy, out string customStatus)
        {
            // Example: "Away|back soon" gives state "idle", extraInfo "back soon" and busy false.
            // "In a meeting" gives customStatusFound true, customStatus "In a meeting" and state
            // "". "dnd" gives state "busy" and busy true.
            string status = (contact.Status ?? string.Empty).Trim();
            int sep = status.IndexOf('|');
            state = (sep >= 0 ? status.Substring(0, sep) : status).Trim();
            extraInfo = sep >= 0 ? status.Substring(sep + 1).Trim() : string.Empty;
            string lower = state.ToLower();
            // The empty string is listed, so a contact with no status is not taken for a custom
            // one.
            List<string> known = new List<string>(new string[] { "", "online", "available", "chat", "offline", "away", "xa", "dnd", "busy", "idle" });
            customStatusFound = !known.Contains(lower);
            customStatus = customStatusFound ? state : string.Empty;
            // "on_phone" is not in the known list, so it counts as custom, with an empty state,
            // and also as busy.
            busy = lower == "dnd" || lower == "busy" || lower == "on_phone";
            if (lower == "dnd")
                state = "busy";
            else if (lower == "away" || lower == "xa")
                state = "idle";
            else
                state = customStatusFound ? string.Empty : lower;
        }

        /// <summary>
        /// All three tests must pass. The text is matched, ignoring case, against the title or the
        /// messenger ID, so "bo" finds a contact whose ID is "bob".
        /// </summary>
        private bool Shows(Contact c)
        {
            if (CurrentFilter.OnlineStatus == "online" && c.IsOffline)
                return false;
            if (CurrentFilter.Type != AccountType.AccountAll && c.Type != CurrentFilter.Type)
                return false;
            return CurrentFilter.Text.Length == 0 || c.Title.IndexOf(CurrentFilter.Text, StringComparison.OrdinalIgnoreCase) >= 0
                || c.MessengerID.IndexOf(CurrentFilter.Text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private string NodeText(Contact c)
        {
            // The messenger ID is shown only when settings exist and ask for it; otherwise the
            // title is shown.
            string text = Daltalor.BO.Communication.Settings != null && Daltalor.BO.Communication.Settings.ViewContactsID ? c.MessengerID : c.Title;
            // The raw status, including any "|extra" part, is appended only in the detailed view
            // and only for contacts that are online.
            if (detailedView && !string.IsNullOrEmpty(c.Status) && !c.IsOffline)
                text += " - " + c.Status;
            return text;
        }

        /// <summary>
        /// The tree draws icons and texts; in the detailed view a contact's avatar is drawn at the
        /// right end of its row.
        /// </summary>
        private void tree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // DrawDefault makes the tree draw the node after this handler returns, so the
            // background filled here ends up under the text.
            e.DrawDefault = true;
            // Mono draws a selected node's text (white while the tree has the focus) without its background.
            if ((e.State & TreeNodeStates.Selected) != 0)
                e.Graphics.FillRectangle(tree.Focused ? SystemBrushes.Highlight : SystemBrushes.Control, e.Bounds);
            Contact c = e.Node.Tag as Contact;
            // The avatar is a square two pixels smaller than the row and sits one row-height from
            // the right edge; with 34-pixel rows it is 32 by 32.
            if (detailedView && c != null && c.Avatar != null)
                e.Graphics.DrawImage(c.Avatar, tree.ClientSize.Width - tree.ItemHeight, e.Bounds.Top + 1, tree.ItemHeight - 2, tree.ItemHeight - 2);
        }

        /// <summary>
        /// Name is set to the contact ID so the node can be found by key; a gray colour and the
        /// image after the network's image mark an offline contact.
        /// </summary>
        private TreeNode ContactNode(Contact c)
        {
            TreeNode node = new TreeNode(NodeText(c));
            node.Tag = c;
            node.Name = c.ID;
            node.ImageIndex = node.SelectedImageIndex = GetImageIndexByEntity(c) + (c.IsOffline ? 1 : 0);
            node.ForeColor = c.IsOffline ? Color.Gray : Color.Black;
            return node;
        }

        /// <summary>
        /// Rebuilds the tree from the groups, keeping the selection and the collapsed groups.
        /// </summary>
        public void RefreshTree()
        {
            if (RefreshDisabled)
                return;
            // The selected Tag and the collapsed groups are taken before Clear discards the nodes.
            // Contacts are matched again by ID, so a fresh Contact object with the same ID is
            // still reselected.
            object selected = tree.SelectedNode == null ? null : tree.SelectedNode.Tag;
            List<string> collapsed = CollapsedGroups();
            tree.ImageList = imageListTab;
            // The detailed view's rows are as high as an avatar; the standard ones as the font needs.
            tree.ItemHeight = detailedView ? 34 : tree.Font.Height + 3;
            // BeginUpdate and EndUpdate keep the tree from repainting once for each added node.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            foreach (Group group in ContactsManager.GetGroups())
            {
                TreeNode groupNode = new TreeNode(group.Name);
                // A group node is tagged with its name as a string, which is how GetSelectedGroup
                // and SelectByTag tell group nodes apart.
                groupNode.Tag = group.Name;
                groupNode.ImageIndex = groupNode.SelectedImageIndex = 4;
                // Holds every ID listed under any person in this group, including IDs the filter
                // hides, so such a contact never shows up again as a loose contact of the group.
                List<string> inPersons = new List<string>();
                foreach (Person person in group.Persons)
                {
                    TreeNode personNode = new TreeNode(person.Name);
                    personNode.Tag = person;
                    personNode.ImageIndex = personNode.SelectedImageIndex = 6;
                    foreach (string id in person.ContactIDs)
                    {
                        inPersons.Add(id);
                        Contact c = ContactsManager.GetContact(id);
                        if (c != null && Shows(c))
                            personNode.Nodes.Add(ContactNode(c));
                    }
                    // A person with no visible contact is left out.
                    if (personNode.Nodes.Count > 0)
                        groupNode.Nodes.Add(personNode);
                }
                foreach (Contact c in group.Contacts)
                    if (!inPersons.Contains(c.ID) && Shows(c))
                        groupNode.Nodes.Add(ContactNode(c));
                // Empty groups are kept unless search text is set. The network and online filters
                // alone never hide a group.
                if (groupNode.Nodes.Count > 0 || CurrentFilter.Text.Length == 0)
                {
                    tree.Nodes.Add(groupNode);
                    // Groups are matched to the saved collapsed list by name; ExpandAll opens the
                    // person nodes as well.
                    if (!collapsed.Contains(group.Name))
                        groupNode.ExpandAll();
                }
            }
            tree.EndUpdate();
            if (selected != null)
                SelectByTag(selected);
            ControlLoaded = true;
        }

        private List<string> CollapsedGroups()
        {
            List<string> collapsed = new List<string>();
            foreach (TreeNode node in tree.Nodes)
                if (!node.IsExpanded)
                    collapsed.Add(node.Text);
            // With an empty tree, as on the first build or after Clear, the saved list from
            // Settings is copied instead, since there is no tree state to read yet.
            return tree.Nodes.Count == 0 && Daltalor.BO.Communication.Settings != null ? new List<string>(Daltalor.BO.Communication.Settings.CollapsedGroups) : collapsed;
        }

        /// <summary>
        /// Walks the nodes depth-first, each parent before its children, at every level.
        /// </summary>
        private IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        private bool SelectByTag(object tag)
        {
            foreach (TreeNode node in AllNodes(tree.Nodes))
            {
                Contact a = node.Tag as Contact, b = tag as Contact;
                // A Contact matches by ID, a group matches by equal name, and anything else, such
                // as a Person, matches only when it is the same object.
                if (node.Tag == tag || (a != null && b != null && a.ID == b.ID) || (node.Tag is string && node.Tag.Equals(tag)))
                {
                    tree.SelectedNode = node;
                    return true;
                }
            }
            return false;
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting a group node, whose Tag is a string, reports that no contact is selected.
            if (e.Node.Tag is Contact)
                Messenger.Instance.TreeContactClicked((Contact)e.Node.Tag);
            else if (e.Node.Tag is Person)
                Messenger.Instance.TreePersonClicked((Person)e.Node.Tag);
            else
                Messenger.Instance.TreeContactNoContactSelected();
        }

        private void tree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A double click on a group node sends nothing to the Messenger.
            if (e.Node.Tag is Contact)
                Messenger.Instance.TreeContactDoubleClicked((Contact)e.Node.Tag);
            else if (e.Node.Tag is Person)
                Messenger.Instance.TreePersonDoubleClicked((Person)e.Node.Tag);
        }

        public Contact GetSelectedContact()
        {
            return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as Contact;
        }

        public Person GetSelectedPerson()
        {
            return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as Person;
        }

        private string GetSelectedGroup()
        {
            TreeNode node = tree.SelectedNode;
            // Climbs from the selection to the nearest ancestor tagged with a group name; the
            // result is an empty string when nothing is selected.
            while (node != null && !(node.Tag is string))
                node = node.Parent;
            return node == null ? string.Empty : (string)node.Tag;
        }

        /// <summary>
        /// The selected Daltalor contact, or the Daltalor contact of the selected person.
        /// </summary>
        public Contact GetSelectedDaltalorContact()
        {
            // A selected person is resolved through ContactsManager; a selected contact counts
            // only if its type is Daltalor.
            Person person = GetSelectedPerson();
            if (person != null)
                return ContactsManager.GetContactFromPerson(person, AccountType.Daltalor);
            Contact contact = GetSelectedContact();
            return contact != null && contact.Type == AccountType.Daltalor ? contact : null;
        }

        public Contact GetContactWithMobileNumber()
        {
            Person person = GetSelectedPerson();
            // For a person, its phone contact is used; either way the result is null unless
            // MobileNumber is set.
            Contact contact = person != null ? ContactsManager.GetPhoneContactFromPerson(person) : GetSelectedContact();
            return contact != null && !string.IsNullOrEmpty(contact.MobileNumber) ? contact : null;
        }

        public void SelectNodeByContact(Contact contact)
        {
            if (contact != null)
                SelectByTag(contact);
        }

        public void SelectContactNode(string contactID)
        {
            SelectNodeByContact(ContactsManager.GetContact(contactID));
        }

        public void ReselectOutContact(ContactDialog dialog)
        {
            // The contact is tried before the person.
            if (dialog.OutContact != null)
                SelectByTag(dialog.OutContact);
            else if (dialog.OutPerson != null)
                SelectByTag(dialog.OutPerson);
        }

        public void RefreshContact(Contact contact)
        {
            // The first node carrying the same contact ID is updated in place. If none is found,
            // for example because the filter hides the contact, the whole tree is rebuilt.
            foreach (TreeNode node in AllNodes(tree.Nodes))
            {
                Contact c = node.Tag as Contact;
                if (c != null && c.ID == contact.ID)
                {
                    TreeNode fresh = ContactNode(contact);
                    node.Text = fresh.Text;
                    node.Tag = contact;
                    node.ImageIndex = node.SelectedImageIndex = fresh.ImageIndex;
                    node.ForeColor = fresh.ForeColor;
                    return;
                }
            }
            RefreshTree();
        }

        public void UpdateAvatarTree(Contact contact)
        {
            RefreshContact(contact);
            // The node stores no avatar, so the row must be repainted for tree_DrawNode to draw
            // the new one.
            tree.Invalidate();
        }

        public void ResetFilter()
        {
            CurrentFilter.Text = string.Empty;
            CurrentFilter.Type = AccountType.AccountAll;
            txtSearch.Text = string.Empty;
            // Both assignments can raise change events, so a reset may rebuild the tree up to
            // twice.
            cmbFilter.SelectedIndex = cmbFilter.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// View > View Offline Contacts: the item does not check itself, and its check may differ from the
        /// settings loaded at sign-in, so the shown state decides; the other one is shown and saved.
        /// </summary>
        public void ShowContactsOnline(bool showOffline)
        {
            Messenger.Instance.SetOfflineContactsMenu = CurrentFilter.OnlineStatus != "all";
            Messenger.Instance.SetStateOfflineContacts();
        }

        public void SetViewState()
        {
            RefreshTree();
        }

        public void ScrollToTop()
        {
            // Scrolls the first group into view.
            if (tree.Nodes.Count > 0)
                tree.Nodes[0].EnsureVisible();
        }

        public void Clear()
        {
            // With the tree empty, the next rebuild takes its collapsed groups from the saved
            // settings.
            tree.Nodes.Clear();
        }

        public void RefreshFilterComboBox()
        {
            UpdateLanguageFilterComboBox();
        }

        public void UpdateLanguageFilterComboBox()
        {
            // Without a language the key is shown without its underscore; for example,
            // "_GoogleTalk" becomes "GoogleTalk".
            Daltalor.Client.Language lang = Messenger.Instance.Language;
            // The index is kept because Clear resets it to -1, which, through the change handler,
            // briefly switches the filter to all networks and rebuilds.
            int index = cmbFilter.SelectedIndex;
            string[] keys = { "_Contacts", "_Daltalor", "_Yahoo", "_MSN", "_AOL", "_GoogleTalk", "_Phone" };
            cmbFilter.Items.Clear();
            foreach (string key in keys)
                cmbFilter.Items.Add(lang == null ? key.TrimStart('_') : lang.GetString(key));
            cmbFilter.SelectedIndex = index < 0 ? 0 : index;
        }

        public void UpdateLanguage()
        {
            UpdateLanguageFilterComboBox();
            RefreshTree();
        }

        /// <summary>
        /// Saves the current collapsed groups, or the saved list itself when the tree is empty.
        /// </summary>
        public void ApplicationSaveCollapsedGroups()
        {
            if (Daltalor.BO.Communication.Settings == null)
                return;
            Daltalor.BO.Communication.Settings.CollapsedGroups.Clear();
            Daltalor.BO.Communication.Settings.CollapsedGroups.AddRange(CollapsedGroups());
        }

        public void ApplicationLoadCollapsedGroups()
        {
            if (Daltalor.BO.Communication.Settings == null)
                return;
            // Only top-level nodes are checked, by their text, which is the group name.
            foreach (TreeNode node in tree.Nodes)
                if (Daltalor.BO.Communication.Settings.CollapsedGroups.Contains(node.Text))
                    node.Collapse();
                else
                    node.ExpandAll();
        }

        private void ApplyDialog(ContactDialog dialog)
        {
            // On OK, the edited contact or person moves from the dialog's old group to its new
            // one. The tree is rebuilt whenever the dialog reports a change, even if it was not
            // confirmed with OK.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (dialog.OutContact != null)
                    ContactsManager.MoveContactToGroup(dialog.OutContact, dialog.OutGroupName, dialog.InGroupName);
                else if (dialog.OutPerson != null)
                    ContactsManager.MovePersonToGroup(dialog.OutPerson, dialog.OutGroupName, dialog.InGroupName);
            }
            if (dialog.TreeNeedsRefresh || dialog.AnyChange())
            {
                RefreshTree();
                ReselectOutContact(dialog);
            }
        }

        public void EditSelectedContact()
        {
            Person person = GetSelectedPerson();
            Contact contact = GetSelectedContact();
            if (person != null)
                ApplyDialog(new ContactDialog(person));
            else if (contact != null)
                ApplyDialog(new ContactDialog(contact));
        }

        /// <summary>
        /// After a confirmation the selected contact is closed, removed locally and on the network;
        /// a selected person is removed and the persons are saved.
        /// </summary>
        public void DeleteSelectedContact()
        {
            Person person = GetSelectedPerson();
            Contact contact = GetSelectedContact();
            if (person == null && contact == null)
                return;
            // Nothing is removed unless the user answers OK.
            string text = Messenger.Instance.Language.GetString("_Do you want to delete the contact from your list");
            if (new MessageOutput().ShowMessage("Daltalor", text + " " + (person != null ? person.Name : contact.Title)) != DialogResult.OK)
                return;
            if (contact != null)
            {
                // The open chat is closed before the contact is removed. The contact is also taken
                // off the SMS list.
                Messenger.Instance.CloseChat(contact.ID, false);
                ContactsManager.DeleteContact(contact);
                NetworkManager.DeleteContact(contact);
                Messenger.Instance.SmsTrimite.RemoveContactFromList(contact.ID);
            }
            else
            {
                // Only this person branch saves the persons list.
                ContactsManager.DeletePerson(person);
                NetworkManager.SavePersons();
            }
            RefreshTree();
        }

        public void EditNewEmptyGroup()
        {
            // A cancelled or empty name adds no group, but the tree is still rebuilt.
            string name = AskText(Messenger.Instance.Language.GetString("_NewGroup"), string.Empty);
            if (!string.IsNullOrEmpty(name))
                Messenger.Instance.AddContactInGroup(name);
            RefreshTree();
        }

        /// <summary>
        /// Moves every contact and person of the selected group to the new name.
        /// </summary>
        public void RenameGroup()
        {
            string oldName = GetSelectedGroup();
            if (oldName.Length == 0)
                return;
            string newName = AskText(Messenger.Instance.Language.GetString("_RenameGroup"), oldName);
            // Cancelling, an empty name or an unchanged name leaves everything as it is.
            if (string.IsNullOrEmpty(newName) || newName == oldName)
                return;
            MoveGroup(oldName, newName);
        }

        public void DeleteGroup()
        {
            string name = GetSelectedGroup();
            if (name.Length == 0)
                return;
            if (new MessageOutput().ShowMessage("Daltalor", Messenger.Instance.Language.GetString("_DeleteGroup") + " " + name + "?") != DialogResult.OK)
                return;
            // Deleting a group moves its members to the empty group name.
            MoveGroup(name, string.Empty);
        }

        private void MoveGroup(string from, string to)
        {
            foreach (Group group in ContactsManager.GetGroups())
            {
                if (group.Name != from)
                    continue;
                // The loops walk copies, so they stay valid even if a move removes members from
                // the group's own lists.
                foreach (Person p in new List<Person>(group.Persons))
                    ContactsManager.MovePersonToGroup(p, from, to);
                foreach (Contact c in new List<Contact>(group.Contacts))
                    ContactsManager.MoveContactToGroup(c, from, to);
            }
            NetworkManager.SavePersons();
            RefreshTree();
        }

        /// <summary>
        /// Each contact of the selected person becomes a contact of its own.
        /// </summary>
        public void SplitPerson()
        {
            Person person = GetSelectedPerson();
            if (person == null)
                return;
            // Removing the person lets RefreshTree list any of its contacts still in the group
            // directly under the group.
            ContactsManager.DeletePerson(person);
            NetworkManager.SavePersons();
            RefreshTree();
        }

        public void MoveTo()
        {
            Person person = GetSelectedPerson();
            Contact contact = GetSelectedContact();
            if (person == null && contact == null)
                return;
            string from = GetSelectedGroup();
            string to = AskText(Messenger.Instance.Language.GetString("_MoveTo"), from);
            // A cancel or the same group does nothing, but an empty name is accepted as the
            // target.
            if (to == null || to == from)
                return;
            if (person != null)
                ContactsManager.MovePersonToGroup(person, from, to);
            else
                ContactsManager.MoveContactToGroup(contact, from, to);
            NetworkManager.SavePersons();
            RefreshTree();
        }

        public void CallSelectedContactOnPhone()
        {
            // Calls only when the resolved contact has a phone number.
            Contact contact = GetSelectedPerson() != null ? ContactsManager.GetPhoneContactFromPerson(GetSelectedPerson()) : GetSelectedContact();
            if (contact != null && !string.IsNullOrEmpty(contact.PhoneNumber))
                Messenger.Instance.CallNumber(contact.PhoneNumber, false);
        }

        public void CallSelectedContactOnMobile()
        {
            Contact contact = GetContactWithMobileNumber();
            if (contact != null)
                Messenger.Instance.CallNumber(contact.MobileNumber, false);
        }

        public void SendSMSOnMobilePhone(Contact contact)
        {
            // Without a contact the SMS page opens with no recipient and an empty number.
            if (contact == null)
                Messenger.Instance.SelectSMSPage(null, string.Empty);
            else
                Messenger.Instance.SelectSMSPage(contact, contact.MobileNumber);
        }

        /// <summary>
        /// A one-line input box; null when cancelled.
        /// </summary>
        private string AskText(string title, string value)
        {
            // The form is disposed on return. Its text is read before that, and closing the box
            // any way other than OK returns null.
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                Button ok = new Button();
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(260, 64);
                box.SetBounds(8, 8, 244, 22);
                box.Text = value;
                ok.SetBounds(176, 36, 76, 24);
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                form.AcceptButton = ok;
                form.Controls.AddRange(new Control[] { box, ok });
                return form.ShowDialog(this) == DialogResult.OK ? box.Text.Trim() : null;
            }
        }
    }
}
