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
