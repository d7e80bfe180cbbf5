/*
 * TreeView that ORs style bit 0x8000 into its window creation parameters, keeping every style the
 * base control already set.
 */
using System.Windows.Forms;

namespace Daltalor.Client
{
    public class CustomTreeView : TreeView
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style |= 0x8000;
                return cp;
            }
        }
    }

}
