/*
 * A Windows Forms control that shows the contacts of the grouped contact collection as a flat,
 * sorted list of TreeView nodes, each node's Tag holding its Contact. RefreshSearch stores the
 * filter state, then NeedsRebuild compares a fingerprint of the matching contacts with the
 * previous one. A changed set goes through RebuildTree, which clears and re-adds nodes and then
 * restores the selection, while an unchanged set goes through UpdateTree, which refreshes text,
 * tooltip and icon in place. Node text is owner-drawn in grey, italic or highlight colours by
 * contact state. Mouse clicks on nodes are re-raised as events, and the Delete key asks before
 * marking the selected contact deleted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Daltalor.BO;

namespace Daltalor.Client
{
    public class TreeControlOld : UserControl
    {
        /// <summary>
        /// Filter mode read by ContactInSearch: 0 passes every contact, 1 passes contacts with more
        /// than one true Type entry, and any other value n passes contacts whose Type[n - 2] is
        /// true.
        /// </summary>
        int filterType;
        /// <summary>
        /// Lowercased search text matched as a substring of the lowercased display name; the empty
        /// default matches every name.
        /// </summary>
        string filterString = "";
        /// <summary>
        /// When false, ContactInSearch drops contacts whose IsOffline is true.
        /// </summary>
        bool filterShowOffline = true;
        /// <summary>
        /// Fingerprint from the last NeedsRebuild call: the unique names of the matching contacts,
        /// in collection order, each followed by a newline.
        /// </summary>
        string oldTreeBuild = "";

        /// <summary>
        /// These settings run after InitializeComponent, so they override the designer values;
        /// Scrollable ends up true although the designer sets false. OwnerDrawText leaves icons and
        /// lines to the TreeView and hands only the label to tree_DrawNode.
        /// </summary>
        public TreeControlOld()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.tree.LineColor = Color.White;
            this.tree.ImageList = this._Images;
            this.tree.Scrollable = true;
            this.tree.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.tree.DrawNode += new DrawTreeNodeEventHandler(tree_DrawNode);
        }

        /// <summary>
        /// Expects the node's Tag to be a Contact, which UpdateNode assigns. Offline and pending
        /// contacts get grey text, and selection then overrides both colours. Pending contacts are
        /// drawn in an italic copy of the tree font, which is disposed after the draw.
        /// </summary>
        void tree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Contact cont = e.Node.Tag as Contact;
            Color textColor = cont.IsOffline ? SystemColors.GrayText : SystemColors.WindowText;
            Color back = Color.White;
            if (cont.IsSubscriptionPending)
                textColor = SystemColors.GrayText;
            if (e.Node.IsSelected)
            {
                textColor = SystemColors.HighlightText;
                back = SystemColors.Highlight;
            }
            if (cont.IsSubscriptionPending)
            {
                System.Drawing.Font italicFont = new Font(tree.Font, FontStyle.Italic);
                e.Graphics.FillRectangle(new SolidBrush(back), e.Bounds);
                e.Graphics.DrawString(e.Node.Text, italicFont,
                                new SolidBrush(textColor),
                                e.Bounds.Left, e.Bounds.Top);
                italicFont.Dispose();
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(back), e.Bounds);
                e.Graphics.DrawString(e.Node.Text, tree.Font,
                                new SolidBrush(textColor),
                                e.Bounds.Left, e.Bounds.Top);
            }
        }

        #region Properties
        /// <summary>
        /// Read afresh from Communication.Contacts on every access and may be null, which
        /// NeedsRebuild and RebuildTree check before enumerating.
        /// </summary>
        ContactCollection _contacts
        {
            get
            {
                return Communication.Contacts.GroupedContactCollection;
            }
        }

        internal TreeView Tree
        {
            get { return tree; }
        }

        internal TreeNode SelectedNode
        {
            get
            {
                return (TreeNode)tree.SelectedNode;
            }
            set
            {
                tree.SelectedNode = (TreeNode)value;
            }
        }

        internal TreeNodeCollection Nodes
        {
            get
            {
                return tree.Nodes;
            }
        }
        #endregion

        #region RightClick Event handling
        internal event EventHandler NodeRightClick;

        /// <summary>
        /// The args are the TreeView's TreeNodeMouseClickEventArgs passed on as EventArgs, so
        /// subscribers can cast them to reach the clicked node.
        /// </summary>
        protected virtual void OnNodeRightClick(object sender, MouseEventArgs e)
        {
            if (NodeRightClick != null)
                NodeRightClick(sender, e);
        }
        /// <summary>
        /// Only right-button clicks are forwarded; other buttons are ignored here.
        /// </summary>
        private void tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                OnNodeRightClick(sender, e);

        }
        #endregion

        #region DoubleClick Event handling
        internal event EventHandler NodeDoubleClick;

        protected virtual void OnNodeDoubleClick(object sender, MouseEventArgs e)
        {
            if (NodeDoubleClick != null)
                NodeDoubleClick(sender, e);
        }

        /// <summary>
        /// Forwards double-clicks of any mouse button.
        /// </summary>
        public void tree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OnNodeDoubleClick(sender, e);
        }
        #endregion

        #region LeftClick Event handling
        internal event EventHandler NodeLeftClick;

        protected virtual void OnNodeLeftClick(object sender, EventArgs e)
        {
            if (NodeLeftClick != null)
                NodeLeftClick(sender, e);
        }
        #endregion

        #region Avatar
        /// <summary>
        /// Looks up the contact's resource array by its Social-protocol ID and takes element 3 as
        /// the avatar name; returns "" when the lookup gives null or an empty array.
        /// </summary>
        string GetContactAvatar(Contact pContact)
        {
            Object[] contactRes = (Object[])Communication.Contacts.XmppGetContactResource(pContact.ContactID[(int)Protocol.Social]);
            string avatarName = "";

            if (contactRes != null && contactRes.Length > 0)
            {
                avatarName = contactRes[3].ToString();
            }
            return avatarName;
        }
        #endregion

        #region Image indexes
        /// <summary>
        /// Pairs each odd index from 1 to 11 with the next even index and back, so 9 gives 10 and
        /// 10 gives 9. Any other index, including 0 and 13 to 17, gives 0.
        /// </summary>
        public int GetComplementaryImageIndex(int index)
        {
            if (index == 1)
                return 2;
            if (index == 2)
                return 1;
            if (index == 5)
                return 6;
            if (index == 6)
                return 5;
            if (index == 3)
                return 4;
            if (index == 4)
                return 3;
            if (index == 7)
                return 8;
            if (index == 8)
                return 7;
            if (index == 9)
                return 10;
            if (index == 10)
                return 9;
            if (index == 11)
                return 12;
            if (index == 12)
                return 11;
            return 0;
        }
        /// <summary>
        /// Counts which of the six services are flagged. With exactly one flag, the online icon is
        /// odd and the offline icon is even: Social 1/2, Yahoo 5/6, Aim 7/8, MSN 9/10, Google
        /// 11/12, while Clients gives 3 in both states. Two or more flags give 4, and none gives 3.
        /// For example, an offline MSN-only contact gives 10, and MSN plus Google gives 4.
        /// </summary>
        public int GetImageIndex(Contact pContact, bool offline)
        {
            int nrOfAvailable = 0;
            int _Ret = 3;
            if (pContact.Type[(int)Service.Yahoo])
                nrOfAvailable++;
            if (pContact.Type[(int)Service.Aim])
                nrOfAvailable++;
            if (pContact.Type[(int)Service.Google])
                nrOfAvailable++;
            if (pContact.Type[(int)Service.MSN])
                nrOfAvailable++;
            if (pContact.Type[(int)Service.Clients])
                nrOfAvailable++;
            if (pContact.Type[(int)Service.Social])
                nrOfAvailable++;

            if (!offline)
            {
                if (nrOfAvailable == 1)
                {
                    if (pContact.Type[(int)Service.Social])
                        _Ret = 1;
                    else if (pContact.Type[(int)Service.Google])
                        _Ret = 11;
                    else if (pContact.Type[(int)Service.Clients])
                        _Ret = 3;
                    else if (pContact.Type[(int)Service.MSN])
                        _Ret = 9;
                    else if (pContact.Type[(int)Service.Aim])
                        _Ret = 7;
                    else if (pContact.Type[(int)Service.Yahoo])
                        _Ret = 5;
                }
                else if (nrOfAvailable > 1)
                    _Ret = 4;
                else
                    _Ret = 3;
            }
            else
            {
                if (nrOfAvailable == 1)
                {
                    if (pContact.Type[(int)Service.Social])
                        _Ret = 2;
                    else if (pContact.Type[(int)Service.Google])
                        _Ret = 12;
                    else if (pContact.Type[(int)Service.Clients])
                        _Ret = 3;
                    else if (pContact.Type[(int)Service.MSN])
                        _Ret = 10;
                    else if (pContact.Type[(int)Service.Aim])
                        _Ret = 8;
                    else if (pContact.Type[(int)Service.Yahoo])
                        _Ret = 6;
                }
                else if (nrOfAvailable > 1)
                    _Ret = 4;
                else
                    _Ret = 3;
            }//end if offline
            return _Ret;
        }
        #endregion

        /// <summary>
        /// Counts every true entry in the Type array, not only the six services GetImageIndex
        /// checks, and treats more than one as a multi-service contact.
        /// </summary>
        bool isGroup(Contact cont)
        {
            int count = 0;
            foreach (bool b in cont.Type)
                if (b)
                    count++;
            return count > 1;
        }

        #region Search
        /// <summary>
        /// Lowercases the search text once, so ContactInSearch can compare it against a lowercased
        /// display name and match regardless of case.
        /// </summary>
        public void RefreshSearch(string search, int pType)
        {
            filterString = search.ToLower();
            filterType = pType;
            RefreshSearch();
        }

        public void RefreshSearch(bool showOffline)
        {
            filterShowOffline = showOffline;
            RefreshSearch();
        }


        /// <summary>
        /// The selection is kept by Contact rather than by node, because a rebuild replaces every
        /// node. If the contact is not found again, the first node is selected, and EnsureVisible
        /// scrolls to whichever node ends up selected.
        /// </summary>
        public void RefreshSearch()
        {
            if (NeedsRebuild())
            {
                Contact lastSelectedContact = null;
                if (this.tree.SelectedNode != null)
                    lastSelectedContact = (Contact)tree.SelectedNode.Tag;

                RebuildTree();

                if (lastSelectedContact != null)
                    this.ReselectContact(lastSelectedContact);

                if (this.tree.SelectedNode == null && this.tree.Nodes.Count > 0)
                    this.tree.SelectedNode = this.tree.Nodes[0];

                if (this.tree.SelectedNode != null)
                    this.tree.SelectedNode.EnsureVisible();
            }
            else
                UpdateTree();
        }

        /// <summary>
        /// Compares Tags by reference against the current version of the contact and searches only
        /// top-level nodes; if nothing matches, the selection is left unchanged.
        /// </summary>
        private void ReselectContact(Contact oldSel)
        {
            Contact newSel = FindNewVersionOfContact(oldSel);
            foreach (TreeNode n in this.tree.Nodes)
                if (n.Tag == newSel)
                {
                    this.tree.SelectedNode = n;
                    break;
                }
        }
        #endregion

        /// <summary>
        /// Joins every ID slot with a trailing slash, so IDs "a", "", "b" give "a//b/". Contacts
        /// that differ in any service ID therefore get different names.
        /// </summary>
        string GetUniqueContactName(Contact contact)
        {
            String[] id = contact.ContactID;
            String Name = "";
            foreach (String s in id)
            {
                Name += s + "/";
            }
            return Name;
        }

        /// <summary>
        /// Both the name filter and the offline filter must pass before the type switch is reached.
        /// For example, filterType 3 passes a contact only if Type[1] is true.
        /// </summary>
        bool ContactInSearch(Contact cont)
        {
            if (cont.DisplayName.ToLower().Contains(filterString) && (filterShowOffline ? true : !cont.IsOffline))
                switch (filterType)
                {
                    case 0:
                        return true;
                    case 1:
                        if (isGroup(cont))
                        {
                            return true;
                        }
                        break;
                    default:
                        if (cont.Type[filterType - 2])
                        {
                            return true;
                        }
                        break;
                }
            return false;
        }

        /// <summary>
        /// Stores the new fingerprint as a side effect, so a second call with no change in between
        /// returns false. Because only the IDs and their order are fingerprinted, display-name and
        /// status changes that keep the same set go through UpdateTree instead.
        /// </summary>
        bool NeedsRebuild()
        {
            // With no collection, a rebuild is needed only to clear nodes still shown; the
            // fingerprint is reset to match the empty tree.
            if (this._contacts == null)
            {
                oldTreeBuild = "";
                return this.tree.Nodes.Count != 0;
            }
            string s = "";
            foreach (Contact cont in _contacts)
                if (ContactInSearch(cont))
                    s = s + GetUniqueContactName(cont) + "\n";
            bool ret = s != oldTreeBuild;
            oldTreeBuild = s;
            return ret;
        }

        /// <summary>
        /// The label is DisplayName, or failing that the ID of the highest-indexed flagged service,
        /// scanned down from Social to just above Unknown. The tooltip is that service's status
        /// text passed through the language table. textChanged tells the caller whether a re-sort
        /// is needed. The Tag is replaced, so the node then holds the given, possibly newer,
        /// Contact.
        /// </summary>
        void UpdateNode(TreeNode node, Contact contact, ref bool textChanged)
        {
            textChanged = false;
            //update text name
            string newText = "";
            string newTooltip = "";

            if (contact.DisplayName != "")
                newText = contact.DisplayName;
            else
                for (int i = (int)Service.Social; i > (int)Service.Unknown; i--)
                    if (contact.Type[i])
                    {
                        newText = contact.ContactID[i];
                        break;
                    }
            for (int i = (int)Service.Social; i > (int)Service.Unknown; i--)
                if (contact.Type[i])
                {
                    newTooltip = contact.Status[i];
                    break;
                }
            newTooltip = Messenger.Instance.Language.GetString(newTooltip);
            if (node.Name != newText)
                node.Name = newText;

            if (node.Text != newText)
            {
                node.Text = newText;
                textChanged = true;
            }

            if (node.ToolTipText != newTooltip)
                node.ToolTipText = newTooltip;

            int imageTemplate = GetImageIndex(contact, contact.IsOffline);

            // Setting SelectedImageIndex as well keeps the icon unchanged when the node is
            // selected.
            if (node.ImageIndex != imageTemplate)
                node.SelectedImageIndex = node.ImageIndex = imageTemplate;
            node.Tag = contact;
        }



        /// <summary>
        /// The node is filled in before it is added; the text-changed flag is not used because
        /// RebuildTree sorts afterwards anyway.
        /// </summary>
        void AddContactToTree(Contact cont)
        {
            TreeNode newNode = new TreeNode();

            bool temp = true;
            UpdateNode(newNode, cont, ref temp);
            tree.Nodes.Add(newNode);
        }


        /// <summary>
        /// BeginUpdate and EndUpdate hold off repainting while the nodes are cleared, re-added and
        /// sorted by label. The loading label is hidden once at least one node exists.
        /// </summary>
        void RebuildTree()
        {
            tree.BeginUpdate();

            tree.Nodes.Clear();
            if (this._contacts != null)
                foreach (Contact cont in this._contacts)
                    if (ContactInSearch(cont))
                        AddContactToTree(cont);
            tree.Sort();

            tree.EndUpdate();
            if (tree.Nodes.Count > 0)
                lblLoading.Visible = false;
        }

        /// <summary>
        /// Returns the same object if the collection still holds it (by IndexOf). Otherwise it
        /// looks the contact up by the ID of its main type, so a replaced Contact object for the
        /// same person is found.
        /// </summary>
        Contact FindNewVersionOfContact(Contact old)
        {
            Contact newContact = old;
            // search for new contact
            int posNewContact = Communication.Contacts.GroupedContactCollection.IndexOf(old);
            if (posNewContact == -1)
            {
                int contactType = old.GetMainType();
                string contactId = old.ContactID[contactType];

                newContact = Communication.Contacts.FindContact(contactId, contactType);
            }
            return newContact;
        }

        /// <summary>
        /// Swaps each node's Tag for the current version of its contact. Sorting happens only if a
        /// label changed, and the selected node is reassigned after the sort so the highlight stays
        /// on it.
        /// </summary>
        void UpdateTree()
        {
            bool textChanged = false;

            foreach (TreeNode node in tree.Nodes)
            {
                // new contact
                Contact oldContact = (Contact)node.Tag;
                Contact newContact = this.FindNewVersionOfContact(oldContact);
                // update node
                bool tempTextChanged = false;
                this.UpdateNode(node, newContact, ref tempTextChanged);
                textChanged = textChanged || tempTextChanged;
            }
            // sort nodes
            if (textChanged)
            {
                TreeNode sel = tree.SelectedNode;
                tree.Sort();
                tree.SelectedNode = sel;
            }
        }

        /// <summary>
        /// A node matches when every slot of its ID array equals the same slot of the argument,
        /// compared as case-sensitive strings. The loop runs over the node's array length, so the
        /// argument must have at least as many slots.
        /// </summary>
        internal TreeNode FindNodeByContact(Contact _pContact)
        {
            Contact cont;
            int iter = 0, j;
            if (tree.Nodes != null)
            {
                foreach (TreeNode nod in tree.Nodes)
                {
                    cont = (Contact)nod.Tag;
                    iter = 0;
                    for (j = 0; j < cont.ContactID.Length; j++)
                        if (cont.ContactID[j] == _pContact.ContactID[j])
                            iter++;
                    if (iter == cont.ContactID.Length)
                        return nod;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops everything from the first '@', so "bob@host" is compared as "bob" for the given
        /// type; null or '@'-free input is used as is.
        /// </summary>
        internal TreeNode FindNodeByIDAndType(string _pContact, int pType)
        {
            string _pJustContact = "";
            if (_pContact != null && _pContact.Contains("@"))
                _pJustContact = _pContact.Substring(0, _pContact.IndexOf('@'));
            else
                _pJustContact = _pContact;
            if (tree.Nodes != null)
                foreach (TreeNode nod in this.Nodes)
                {
                    if (((Contact)nod.Tag).EqualsIDByType(_pJustContact, pType))
                        return nod;
                }
            return null;
        }

        /// <summary>
        /// Compares the full string, with no '@' stripping, against the Social-type ID only.
        /// </summary>
        internal TreeNode FindNodeByID(string _pContact)
        {
            if (tree.Nodes != null)
                foreach (TreeNode nod in tree.Nodes)
                {
                    if (((Contact)nod.Tag).EqualsIDByType(_pContact, (int)Service.Social))
                        return nod;
                }
            return null;
        }

        /// <summary>
        /// Re-running the refresh retranslates tooltips, since both UpdateNode paths pass the
        /// status through the current language table.
        /// </summary>
        internal void MultiLanguage()
        {
            RefreshSearch();
        }

        #region FormEvents
        private void tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                deleteSelectedContact();
        }


        /// <summary>
        /// Does nothing without a selection. After OK in the confirmation box, the contact is
        /// marked Deleted and the application-wide contacts refresh runs. Errors are traced at
        /// verbose level and wrapped in a MessageDetails instead of being rethrown.
        /// </summary>
        public void deleteSelectedContact()
        {
            try
            {
                if (this.SelectedNode == null)
                    return;
                MessageOutput messageOut = new MessageOutput();
                if (messageOut.ShowMessage(Messenger.Instance.Language.GetString("_Delete"), Messenger.Instance.Language.GetString("_Do you want to delete the contact from your list")) == DialogResult.OK)
                {
                    Contact cont = this.SelectedNode.Tag as Contact;
                    cont = Communication.Contacts.UpdateContact(cont, null, ContactState.Deleted);

                    Messenger.Instance.RefreshContactsTree();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                MessageDetails messDetails = new MessageDetails(MessageType.Error, ex.ToString(), ex.StackTrace);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView tree;
        private System.Windows.Forms.Label lblLoading;
        internal System.Windows.Forms.ImageList _Images;
        private System.Windows.Forms.Timer timerContactsStatus;

        /// <summary>
        /// The components container owns the ImageList and the Timer, so disposing it releases
        /// both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeControlOld));
            this.tree = new System.Windows.Forms.TreeView();
            this.lblLoading = new System.Windows.Forms.Label();
            this._Images = new System.Windows.Forms.ImageList(this.components);
            this.timerContactsStatus = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.BackColor = System.Drawing.Color.White;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Margin = new System.Windows.Forms.Padding(5);
            this.tree.Name = "tree";
            this.tree.Scrollable = false;
            this.tree.ShowNodeToolTips = true;
            this.tree.ShowRootLines = false;
            this.tree.Size = new System.Drawing.Size(201, 317);
            this.tree.TabIndex = 6;
            this.tree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tree_NodeMouseDoubleClick);
            this.tree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tree_NodeMouseClick);
            this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_KeyDown);
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblLoading.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblLoading.ForeColor = System.Drawing.Color.Black;
            this.lblLoading.Image = ((System.Drawing.Image)(resources.GetObject("lblLoading.Image")));
            this.lblLoading.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLoading.Location = new System.Drawing.Point(69, 111);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(65, 65);
            this.lblLoading.TabIndex = 7;
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLoading.Visible = false;
            // 
            // _Images
            // 
            this._Images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_Images.ImageStream")));
            this._Images.TransparentColor = System.Drawing.Color.Transparent;
            this._Images.Images.SetKeyName(0, "");
            this._Images.Images.SetKeyName(1, "daltalorTree.ico");
            this._Images.Images.SetKeyName(2, "daltalorTreeDis.ico");
            this._Images.Images.SetKeyName(3, "");
            this._Images.Images.SetKeyName(4, "colors.png");
            this._Images.Images.SetKeyName(5, "yfavicon.ico");
            this._Images.Images.SetKeyName(6, "services.ico");
            this._Images.Images.SetKeyName(7, "MSN.ICO");
            this._Images.Images.SetKeyName(8, "msn.gif");
            this._Images.Images.SetKeyName(9, "AIM.jpg");
            this._Images.Images.SetKeyName(10, "AIM1.jpg");
            this._Images.Images.SetKeyName(11, "google.bmp");
            this._Images.Images.SetKeyName(12, "google2.bmp");
            this._Images.Images.SetKeyName(13, "folder.png");
            this._Images.Images.SetKeyName(14, "user_headphones.png");
            this._Images.Images.SetKeyName(15, "user3.png");
            this._Images.Images.SetKeyName(16, "dude4.png");
            this._Images.Images.SetKeyName(17, "dude3.png");
            // 
            // timerContactsStatus
            // 
            this.timerContactsStatus.Interval = 1000;
            // 
            // TreeControlOld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.tree);
            this.Name = "ctrTree";
            this.Size = new System.Drawing.Size(201, 317);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
