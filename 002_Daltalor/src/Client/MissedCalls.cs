/*
 * Builds a dialog listing missed calls: the constructor fetches the record string for both
 * accounts, keeps only well-formed records and sets hasCalls so the caller can tell whether
 * anything was found. Each row's Tag holds the caller, and double-clicking a row calls that
 * caller.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Daltalor.NewCall;

namespace Daltalor.Client
{
    /// <summary>
    /// Calls missed while signed out, as the web service lists them for the phone account and the
    /// main account: "caller@@@date" records joined by "###". Double-clicking one calls back.
    /// </summary>
    public class MissedCalls : BaseForm
    {
        private ListView listCalls = new ListView();
        private Button btnClose;

        public bool hasCalls = false;

        public MissedCalls(string phoneUserId, string userId)
        {
            listCalls.View = View.Details;
            listCalls.FullRowSelect = true;
            listCalls.Columns.Add(string.Empty, 200);
            listCalls.Columns.Add(string.Empty, 130);
            listCalls.Height = 200;
            listCalls.DoubleClick += new EventHandler(listCalls_DoubleClick);
            btnClose = DialogLayout.Button("_Close", DialogResult.Cancel, new EventHandler(btnClose_Click));
            DialogLayout.Build(this, "_MissedCalls", 360, 250, new object[] { null, listCalls }, btnClose);
            StartPosition = FormStartPosition.CenterScreen;
            Multilanguage();

            string records = Utils.GetMissedCalls(phoneUserId, userId);
            // A null reply counts as empty, and empty pieces between consecutive "###" separators
            // are dropped.
            foreach (string record in (records ?? string.Empty).Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = record.Split(new string[] { "@@@" }, StringSplitOptions.None);
                DateTime date;
                // A record is skipped when it has no "@@@", has a blank caller, or has a date that
                // does not parse under the invariant culture.
                if (f.Length < 2 || f[0].Trim().Length == 0 || !DateTime.TryParse(f[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    continue;
                // The date is shown in the current culture's short "g" format; the trimmed caller
                // goes into Tag for the call-back.
                ListViewItem item = new ListViewItem(new string[] { f[0].Trim(), date.ToString("g") });
                item.Tag = f[0].Trim();
                listCalls.Items.Add(item);
            }
            hasCalls = listCalls.Items.Count > 0;
        }

        public void Multilanguage()
        {
            Text = DialogLayout.L("_MissedCalls");
            listCalls.Columns[0].Text = DialogLayout.L("_PhoneNumber");
            listCalls.Columns[1].Text = DialogLayout.L("_Date");
            btnClose.Text = DialogLayout.L("_Close");
        }

        private void listCalls_DoubleClick(object sender, EventArgs e)
        {
            // The handler does nothing when no row is selected.
            if (listCalls.SelectedItems.Count > 0)
                RunningCalls.MakeCall(listCalls.SelectedItems[0].Tag.ToString(), false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
