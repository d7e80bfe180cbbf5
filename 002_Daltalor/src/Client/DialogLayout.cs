using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenvaBex;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Client
{
    /// <summary>
    /// Shared layout of the small dialogs: labelled rows in a two-column table over a button row.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// Text of a language key; the key itself while no language is loaded or the key is missing.
        /// </summary>
        internal static string L(string key)
        {
            string s = (Messenger.Instance != null && Messenger.Instance.Language != null) ? Messenger.Instance.Language.GetString(key) : null;
            return s ?? key;
        }

        internal static Button Button(string key, DialogResult result, EventHandler click)
        {
            Button b = new ResultButton();
            b.Text = L(key);
            b.AutoSize = true;
            b.DialogResult = result;
            if (click != null)
                b.Click += click;
            return b;
        }

        /// <summary>
        /// Mono closes a modal form as soon as its DialogResult is set, so the click handlers run
        /// before the form gets the button's result; a handler that calls Stay keeps it open.
        /// </summary>
        class ResultButton : Button
        {
            protected override void OnClick(EventArgs e)
            {
                DialogResult result = DialogResult;
                DialogResult = DialogResult.None;
                staying = null;
                base.OnClick(e);
                DialogResult = result;
                Form f = FindForm();
                if (result != DialogResult.None && f != null && f != staying)
                    f.DialogResult = result;
            }
        }

        static Form staying;

        /// <summary>
        /// Keeps the form open after the click handler that calls it (a check failed).
        /// </summary>
        internal static void Stay(Form f)
        {
            staying = f;
        }

        internal static T Named<T>(T c, string key) where T : Control
        {
            c.Text = L(key);
            return c;
        }

        /// <summary>
        /// A checkable list of the persons and contacts of every group (only the Daltalor contacts
        /// if asked), each item tagged with its person or contact.
        /// </summary>
        internal static ListView ContactList(bool daltalorOnly)
        {
            ListView list = new ListView();
            list.View = View.Details;
            list.CheckBoxes = true;
            list.HeaderStyle = ColumnHeaderStyle.None;
            list.Columns.Add(string.Empty, 200);
            list.Columns.Add(string.Empty, 110);
            list.Height = 200;
            foreach (Group g in ContactsManager.GetGroups())
            {
                foreach (Person p in daltalorOnly ? new List<Person>() : g.Persons)
                {
                    ListViewItem item = new ListViewItem(new string[] { p.Name, g.Name });
                    item.Tag = p;
                    list.Items.Add(item);
                }
                foreach (Contact c in g.Contacts)
                {
                    if (daltalorOnly && c.Type != ZenvaBex.AccountType.Daltalor)
                        continue;
                    ListViewItem item = new ListViewItem(new string[] { c.Title, g.Name });
                    item.Tag = c;
                    list.Items.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// rows holds pairs (label key, control); a null key lets the control span both columns.
        /// A button with DialogResult OK or Cancel becomes the form's accept or cancel button.
        /// </summary>
        internal static TableLayoutPanel Build(Form f, string titleKey, int width, int height, object[] rows, params Button[] buttons)
        {
            f.Text = L(titleKey);
            f.ClientSize = new Size(width, height);
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.MaximizeBox = f.MinimizeBox = false;
            f.StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel t = new TableLayoutPanel();
            t.Dock = DockStyle.Fill;
            t.ColumnCount = 2;
            t.Padding = new Padding(6);
            t.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            for (int i = 0; i < rows.Length; i += 2)
            {
                Control c = (Control)rows[i + 1];
                c.Dock = DockStyle.Fill;
                if (rows[i] == null)
                {
                    t.Controls.Add(c);
                    t.SetColumnSpan(c, 2);
                    continue;
                }
                Label l = new Label();
                l.Text = L((string)rows[i]);
                l.AutoSize = true;
                l.Anchor = AnchorStyles.Left;
                t.Controls.Add(l);
                t.Controls.Add(c);
            }

            FlowLayoutPanel p = new FlowLayoutPanel();
            p.FlowDirection = FlowDirection.RightToLeft;
            p.Dock = DockStyle.Bottom;
            p.AutoSize = true;
            p.Controls.AddRange(buttons);
            // Fill is added first so that the bottom row is docked before it takes the rest.
            f.Controls.Add(t);
            f.Controls.Add(p);
            foreach (Button b in buttons)
            {
                if (b.DialogResult == DialogResult.OK && f.AcceptButton == null)
                    f.AcceptButton = b;
                if (b.DialogResult == DialogResult.Cancel)
                    f.CancelButton = b;
            }
            return t;
        }
    }
}
