using System;
using System.Drawing;
using System.Windows.Forms;
using Daltalor.Client;

namespace Daltalor.CustomComponent
{
    /// <summary>
    /// A bordered drop-down list of CheckComboBoxItem entries, each drawn with a check box. Picking
    /// an item toggles its CheckState and raises CheckStateChanged with the item as sender; the
    /// selection then returns to none so the same item can be picked again.
    /// </summary>
    public class CheckComboBox : CustomComboBox
    {
        public event EventHandler CheckStateChanged;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                CheckComboBoxItem item = Items[e.Index] as CheckComboBoxItem;
                bool isChecked = item != null && item.CheckState;
                Rectangle box = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - 12) / 2, 12, 12);
                ControlPaint.DrawCheckBox(e.Graphics, box, isChecked ? ButtonState.Checked : ButtonState.Normal);
                using (Brush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush, e.Bounds.X + 16, e.Bounds.Y);
            }
            e.DrawFocusRectangle();
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            CheckComboBoxItem item = SelectedItem as CheckComboBoxItem;
            if (item == null)
                return;
            item.CheckState = !item.CheckState;
            SelectedIndex = -1;
            Invalidate();
            if (CheckStateChanged != null)
                CheckStateChanged(item, EventArgs.Empty);
        }
    }
}
