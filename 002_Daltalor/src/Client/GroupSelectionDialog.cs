/*
 * Picks a group name from the existing groups, with the first one preselected. With allowNewGroup
 * the combo box can be edited, so a new name may be typed. SelectedGroup returns the trimmed text.
 */
using System;
using System.Windows.Forms;
using ZenvaBex;

namespace Daltalor.Client
{
    /// <summary>
    /// Picks the group for a contact; with allowNewGroup a new group name may be typed.
    /// </summary>
    public class GroupSelectionDialog : BaseForm
    {
        private ComboBox cmbGroup = new ComboBox();

        public GroupSelectionDialog(bool allowNewGroup)
        {
            cmbGroup.DropDownStyle = allowNewGroup ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            foreach (Group g in ContactsManager.GetGroups())
                cmbGroup.Items.Add(g.Name);
            if (cmbGroup.Items.Count > 0)
                cmbGroup.SelectedIndex = 0;
            DialogLayout.Build(this, "_Group", 300, 70, new object[] { "_Group", cmbGroup },
                DialogLayout.Button("_Cancel", DialogResult.Cancel, null),
                DialogLayout.Button("_OK", DialogResult.OK, new EventHandler(btnOK_Click)));
        }

        public string SelectedGroup
        {
            get { return cmbGroup.Text.Trim(); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A blank name keeps the dialog open. With no groups and a fixed list this means OK
            // can never succeed.
            if (SelectedGroup.Length == 0)
                DialogLayout.Stay(this);
        }
    }
}
