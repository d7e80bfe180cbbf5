using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client.Align.SMS
{
    /// <summary>
    /// The SMS page: holds the send control (SmsTrimite) and the current balance line.
    /// </summary>
    public class SmsGeneralControl : UserControl
    {
        private Label lblBalance = new Label();

        public SmsGeneralControl()
        {
            BackColor = Color.White;
            lblBalance.Dock = DockStyle.Bottom;
            lblBalance.Height = 24;
            Controls.Add(lblBalance);
        }

        /// <summary>
        /// Once the page is on the main window, its balance line follows the window's balance.
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            Messenger.Instance.lblCreditValue.TextChanged += delegate { Multilanguage(); };
        }

        public void Multilanguage()
        {
            Messenger m = Messenger.Instance;
            if (m.Language == null)
                return;
            m.SmsTrimite.Multilanguage();
            lblBalance.Text = m.Language.GetString("_SMS") + ": " + m.GetBalance();
        }
    }
}
