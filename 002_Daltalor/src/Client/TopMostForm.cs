/*
 * Derived forms raise themselves above other windows and take focus when first shown.
 */
using System;
using System.Windows.Forms;

namespace Daltalor.Client
{
    public class TopMostForm : BaseForm
    {
        public TopMostForm()
        {
             Shown += new EventHandler(TopMostForm_Shown);
        }

        void TopMostForm_Shown(object sender, EventArgs e)
        {
            // A Shown call from another thread is re-dispatched through Invoke, so TopMost and
            // activation run on the form's own thread.
            if (InvokeRequired)
            {
                Invoke(new EventHandler(TopMostForm_Shown), sender, e);
                return;
            }
            TopMost = true;
            BringToFront();
            Activate();

        }
    }
}
