using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Daltalor.Client
{
    /// <summary>
    /// Lists every person and contact of every group with a check box; the title and the hint are
    /// language keys.
    /// </summary>
    public class MultipleSelectContactForm : BaseForm
    {
        private ListView listContacts;

        public MultipleSelectContactForm(string titleKey, string hintKey)
        {
            Label hint = DialogLayout.Named(new Label(), hintKey);
            hint.AutoSize = true;
            listContacts = DialogLayout.ContactList(false);
            listContacts.Height = 260;
            DialogLayout.Build(this, titleKey, 360, 330, new object[] { null, hint, null, listContacts },
                DialogLayout.Button("_Cancel", DialogResult.Cancel, null),
                DialogLayout.Button("_OK", DialogResult.OK, null));
        }

        /// <summary>
        /// The checked entries (Person or Contact objects), in list order.
        /// </summary>
        public List<object> SelectedContacts
        {
            get
            {
                List<object> result = new List<object>();
                foreach (ListViewItem item in listContacts.CheckedItems)
                    result.Add(item.Tag);
                return result;
            }
        }
    }
}
