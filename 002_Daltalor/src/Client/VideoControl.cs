using System;
using System.Drawing;
using System.Windows.Forms;
using Comm = Daltalor.BO.Communication;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Client
{
    /// <summary>
    /// One video picture: the SIP engine draws into the surface panel, the remote party of a call
    /// line or, without a contact, the own webcam preview.
    /// </summary>
    public class VideoControl : UserControl
    {
        private Panel pnlVideo = new Panel();
        private Label lblName = new Label();
        private bool hasContact;
        private int line;
        private Contact contact;

        public string ParentType { get; set; }

        public VideoControl(bool hasContact, int line)
        {
            this.hasContact = hasContact;
            this.line = line;
            // ImageSize 1 is the large CIF picture, anything else the small QCIF one.
            Size = Comm.Settings.ImageSize == 1 ? new Size(352, 306) : new Size(176, 162);
            pnlVideo.Dock = DockStyle.Fill;
            pnlVideo.BackColor = Color.Black;
            pnlVideo.HandleCreated += new EventHandler(pnlVideo_HandleCreated);
            lblName.Dock = DockStyle.Top;
            lblName.Height = 18;
            Controls.Add(pnlVideo);
            Controls.Add(lblName);
            Contact = null;
        }

        public Contact Contact
        {
            get { return contact; }
            set
            {
                contact = value;
                lblName.Text = value != null ? value.Name : DialogLayout.L("_MyWebcam");
            }
        }

        public bool ContactNameVisibile
        {
            get { return lblName.Visible; }
            set { lblName.Visible = value; }
        }

        /// <summary>
        /// The surface is (re)attached whenever its window handle is made, e.g. after moving to
        /// another window.
        /// </summary>
        private void pnlVideo_HandleCreated(object sender, EventArgs e)
        {
            int hWnd = unchecked((int)pnlVideo.Handle.ToInt64());
            if (hasContact && line >= 0)
                Comm.CallHelper.AttachVideoWindow(line, hWnd);
            else
                Comm.CallHelper.AttachVideoWindowForSelf(hWnd);
        }
    }
}
