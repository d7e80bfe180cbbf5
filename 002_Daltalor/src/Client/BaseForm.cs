/*
 * On load, replaces the font of the form and every nested control with 12-pixel Arial, keeping
 * each control's own style such as bold or italic.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

namespace Daltalor.Client
{
    public class BaseForm : Form
    {
        public BaseForm()
        {
            Load += new EventHandler(BaseForm_Load);
        }

        void BaseForm_Load(object sender, EventArgs e)
        {
            AdjustFontOnControl(this);
        }

        private void AdjustFontOnControl(Control ctl)
        {
            Font f = ctl.Font;
            Font newFont = new Font("Arial", 12, f.Style, GraphicsUnit.Pixel);
            ctl.Font = newFont;
            // A TabControl is descended through its TabPages instead of Controls; each page then
            // recurses into its own child controls.
            if (ctl is TabControl)
            {
                foreach (TabPage page in (ctl as TabControl).TabPages)
                    AdjustFontOnControl(page);
            }
            else
            {
                foreach (Control c in ctl.Controls)
                    AdjustFontOnControl(c);
            }
        }
    }
}
