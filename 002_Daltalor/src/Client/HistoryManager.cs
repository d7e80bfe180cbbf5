/*
 * A single shared window that lists the start dates of saved conversations with one partner and
 * shows the text of the selected one. Data filters the conversations, sorts them and selects one.
 * The selection handler then fills the text box with the content passed through ToPlainText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace Daltalor.Client
{
    /// <summary>
    /// Reads saved conversations: the dates of every conversation with the same partner as the
    /// chosen one, and the text of the selected date.
    /// </summary>
    public class HistoryManager : BaseForm
    {
        private static HistoryManager instance;
        private ListBox listDates = new ListBox();
        private TextBox txtContent = new TextBox();
        private List<ChatConversation> conversations = new List<ChatConversation>();

        public static HistoryManager Instance
        {
            get
            {
                // A closed window is disposed, so a new one is built in its place.
                if (instance == null || instance.IsDisposed)
                    instance = new HistoryManager();
                return instance;
            }
        }

        private HistoryManager()
        {
            listDates.Width = 130;
            listDates.Dock = DockStyle.Left;
            listDates.SelectedIndexChanged += new EventHandler(listDates_SelectedIndexChanged);
            txtContent.Multiline = true;
            txtContent.ReadOnly = true;
            txtContent.ScrollBars = ScrollBars.Vertical;
            txtContent.Dock = DockStyle.Fill;
            Controls.Add(txtContent);
            Controls.Add(listDates);
            ClientSize = new System.Drawing.Size(560, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// data holds the saved conversations (ChatConversation); fileName names the chosen one.
        /// </summary>
        public void Data(IEnumerable data, string fileName)
        {
            List<ChatConversation> all = new List<ChatConversation>();
            ChatConversation chosen = null;
            // Null data counts as an empty list, and items that are not ChatConversation are
            // skipped.
            foreach (object o in data ?? new object[0])
            {
                ChatConversation c = o as ChatConversation;
                if (c == null)
                    continue;
                all.Add(c);
                if (c.FileName == fileName)
                    chosen = c;
            }
            // A file name that matches no conversation falls back to the first one in the data.
            if (chosen == null && all.Count > 0)
                chosen = all[0];
            // Keeps only the conversations whose Username equals the chosen one's; none when the
            // data was empty.
            conversations = all.FindAll(delegate(ChatConversation c) { return chosen != null && c.Username == chosen.Username; });
            // Sorted by ascending start date. The list rows are added in this same order, so a row
            // index is also an index into conversations, which the selection handler relies on.
            conversations.Sort(delegate(ChatConversation a, ChatConversation b) { return a.StartDate.CompareTo(b.StartDate); });
            listDates.Items.Clear();
            foreach (ChatConversation c in conversations)
                listDates.Items.Add(c.StartDate.ToString("g"));
            // Setting the index raises SelectedIndexChanged, which shows the chosen text. When
            // nothing was chosen, IndexOf gives -1 and the text is cleared below.
            listDates.SelectedIndex = conversations.IndexOf(chosen);
            if (chosen == null)
                txtContent.Text = string.Empty;
        }

        private void listDates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listDates.SelectedIndex >= 0)
                txtContent.Text = ToPlainText(conversations[listDates.SelectedIndex].Content);
        }

        /// <summary>
        /// The content is saved as HTML: line breaks become new lines and the other tags go.
        /// </summary>
        internal static string ToPlainText(string html)
        {
            // Example: "a<br/>b &amp; <b>c</b>" becomes "a", a new line, then "b & c". Decoding
            // runs after tags are removed, so escaped markup such as "&lt;i&gt;" ends up as
            // literal text.
            string text = Regex.Replace(html ?? string.Empty, @"<br\s*/?>", Environment.NewLine, RegexOptions.IgnoreCase);
            return HttpUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty));
        }
    }
}
