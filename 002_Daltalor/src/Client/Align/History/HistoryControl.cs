/*
 * Shows saved chat conversations in a grid that is bound through a DataView to a private
 * DataTable. RefreshHistory rebuilds the table from ChatTextList.GetAll. The period expression and
 * the contact expression are kept apart and combined in ApplyFilter, so either one can change
 * without losing the other. The conversations list and the table rows are filled in the same
 * order, and UpdateDisplayNames depends on that pairing by position. UpdateHistoryRow changes both
 * of them together, matching on FileName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenvaBex;

namespace Daltalor.Client.Align.History
{
    /// <summary>
    /// The messages-history page: one row per saved conversation (ChatTextList.GetAll), filtered by
    /// period (RowFilter on StartDate) and by the contact or person selected in the tree (a
    /// conversation's Username is the contact ID).
    /// Double-clicking a row raises HistoryDoubleClick with the conversation's file name as sender.
    /// </summary>
    public class HistoryControl : UserControl
    {
        public DataGridView grid = new DataGridView();
        public event EventHandler HistoryDoubleClick;
        private DataTable table = new DataTable("History");
        private List<ChatConversation> conversations = new List<ChatConversation>();
        private string periodFilter = string.Empty;
        private string contactFilter = string.Empty;

        public HistoryControl()
        {
            // The column order sets the grid column indexes that MultiLanguage uses: 0 Image, 1
            // Contact, 2 StartDate, 3 EndDate, 4 Username, 5 FileName.
            table.Columns.Add("Image", typeof(Bitmap));
            table.Columns.Add("Contact", typeof(string));
            table.Columns.Add("StartDate", typeof(DateTime));
            table.Columns.Add("EndDate", typeof(DateTime));
            table.Columns.Add("Username", typeof(string));
            table.Columns.Add("FileName", typeof(string));
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.BackgroundColor = Color.White;
            // Filtering and sorting act on this DataView and not on the table, so table rows are
            // never removed by a filter. The View property reads the same DataView back.
            grid.DataSource = new DataView(table);
            grid.CellDoubleClick += new DataGridViewCellEventHandler(grid_CellDoubleClick);
            // The grid builds its columns during binding, so the headers are set again after each
            // binding completes.
            grid.DataBindingComplete += delegate { MultiLanguage(); };
            Controls.Add(grid);
        }

        /// <summary>
        /// The saved conversations currently loaded.
        /// </summary>
        public IEnumerable Data
        {
            get { return conversations; }
        }

        private DataView View
        {
            get { return (DataView)grid.DataSource; }
        }

        private DataRowView SelectedRow
        {
            get { return grid.CurrentRow == null ? null : grid.CurrentRow.DataBoundItem as DataRowView; }
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataRowView row = SelectedRow;
            // A double-click on the header row has a RowIndex of -1 and is ignored.
            if (row != null && e.RowIndex >= 0 && HistoryDoubleClick != null)
                HistoryDoubleClick(row["FileName"].ToString(), EventArgs.Empty);
        }

        /// <summary>
        /// Reloads the conversations from disk and applies the period filter.
        /// </summary>
        public void RefreshHistory(string filterExpression, int page)
        {
            // The period expression is kept so that later contact filters are combined with it.
            periodFilter = filterExpression;
            conversations = ChatTextList.GetAll();
            table.Rows.Clear();
            foreach (ChatConversation c in conversations)
                AddRow(c);
            ApplyFilter();
            MultiLanguage();
        }

        private void AddRow(ChatConversation c)
        {
            table.Rows.Add(TypeImage(c.AccountType), DisplayName(c), c.StartDate, c.EndDate, c.Username, c.FileName);
        }

        private static Bitmap TypeImage(int accountType)
        {
            // A negative account type is treated as 0 before the cast.
            Image img = Messenger.Instance.AccountTypeImage((ZenvaBex.AccountType)(accountType < 0 ? 0 : accountType), true);
            return img == null ? null : new Bitmap(img);
        }

        private static string DisplayName(ChatConversation c)
        {
            // A known contact's Title comes first. Otherwise the cached display name is used, then
            // the alias, then the raw Username. For example, with no contact, an empty cached name
            // and an alias "Ann", the result is "Ann".
            string alias = !string.IsNullOrEmpty(c.CachedDisplayName) ? c.CachedDisplayName : c.Alias;
            ZenvaBex.Contact contact = ContactsManager.GetContact(c.Username);
            if (contact != null)
                return contact.Title;
            return string.IsNullOrEmpty(alias) ? c.Username : alias;
        }

        private void ApplyFilter()
        {
            string filter = periodFilter;
            // With period P and contact C the filter becomes "(P) AND (C)". With an empty period
            // it is just C. With no contact it is just P.
            if (contactFilter.Length > 0)
                filter = filter.Length > 0 ? "(" + filter + ") AND (" + contactFilter + ")" : contactFilter;
            View.RowFilter = filter;
            View.Sort = "StartDate DESC";
        }

        private static string Quote(string s)
        {
            // Single quotes are doubled, as DataColumn expressions require: O'Neil becomes
            // 'O''Neil', and null becomes ''.
            return "'" + (s ?? string.Empty).Replace("'", "''") + "'";
        }

        public void FilterByContact(ZenvaBex.Contact contact)
        {
            contactFilter = "Username = " + Quote(contact.ID);
            ApplyFilter();
        }

        public void FilterByPerson(Person person)
        {
            List<string> ids = new List<string>();
            foreach (string id in person.ContactIDs)
                ids.Add(Quote(id));
            // A person with no contact IDs gets a filter that matches only rows whose Username is
            // empty, and not an empty IN list.
            contactFilter = ids.Count == 0 ? "Username = ''" : "Username IN (" + string.Join(",", ids.ToArray()) + ")";
            ApplyFilter();
        }

        public void FilterNoContactSelected()
        {
            contactFilter = string.Empty;
            ApplyFilter();
        }

        /// <summary>
        /// A conversation just saved replaces its row (same file) or is added.
        /// </summary>
        public void UpdateHistoryRow(ChatConversation conversation)
        {
            if (conversation == null)
                return;
            // Both the list and the table drop every entry with this FileName before the new one
            // is appended at the end of each, which keeps the two in the same order.
            conversations.RemoveAll(delegate(ChatConversation c) { return c.FileName == conversation.FileName; });
            conversations.Add(conversation);
            foreach (DataRow row in table.Select("FileName = " + Quote(conversation.FileName)))
                table.Rows.Remove(row);
            AddRow(conversation);
        }

        public void UpdateDisplayNames()
        {
            // Table row i is paired with conversation i, and the loop stops at the shorter of the
            // two counts.
            for (int i = 0; i < table.Rows.Count && i < conversations.Count; i++)
                table.Rows[i]["Contact"] = DisplayName(conversations[i]);
        }

        public void OnDeletedRow(int id)
        {
            // The id is a row index in the unfiltered table; an index outside the table does
            // nothing.
            if (id >= 0 && id < table.Rows.Count)
                table.Rows.RemoveAt(id);
        }

        public Bitmap SelectedImage()
        {
            DataRowView row = SelectedRow;
            return row == null ? null : row["Image"] as Bitmap;
        }

        public string SelectedUserName()
        {
            DataRowView row = SelectedRow;
            // Returns the shown name from the Contact column, not the Username; it is empty when
            // no row is selected.
            return row == null ? string.Empty : row["Contact"].ToString();
        }

        public void Clear()
        {
            table.Rows.Clear();
            conversations.Clear();
        }

        public void MultiLanguage()
        {
            Language lang = Messenger.Instance.Language;
            // Before binding has created all six columns there is nothing to label.
            if (lang == null || grid.Columns.Count < 6)
                return;
            // The FileName column stays hidden; it is only read on double-click.
            grid.Columns[5].Visible = false;
            grid.Columns[0].HeaderText = string.Empty;
            grid.Columns[1].HeaderText = lang.GetString("_Name");
            grid.Columns[2].HeaderText = lang.GetString("_Period");
            grid.Columns[3].HeaderText = string.Empty;
            grid.Columns[4].HeaderText = lang.GetString("_Daltalor");
        }
    }
}
