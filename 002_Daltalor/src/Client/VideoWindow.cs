/*
 * Hosts one VideoControl in a fixed tool window sized to it and registers it with VideoManager;
 * closing the window hands each contained video control back to VideoManager for removal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Client
{
    /// <summary>
    /// A small window around one video control; closing it drops the control.
    /// </summary>
    public class VideoWindow : BaseForm
    {
        /// <summary>
        /// Set first thing in FormClosing, so DeleteVideoControl, called from that handler, does
        /// not call Close again on this window.
        /// </summary>
        internal bool closing = false;

        public VideoWindow()
        {
            Text = DialogLayout.L("_Video");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(176, 162);
            FormClosing += new FormClosingEventHandler(VideoWindow_FormClosing);
        }

        public void AddVideoControl(VideoControl control, Contact contact)
        {
            control.Contact = contact;
            control.Location = Point.Empty;
            ClientSize = control.Size;
            Controls.Add(control);
            VideoManager.Instance.AddVideoControl(control);
        }

        private void VideoWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            closing = true;
            // Controls is copied first because disposing a control in DeleteVideoControl removes
            // it from this collection during the walk.
            foreach (Control c in new System.Collections.ArrayList(Controls))
            {
                if (c is VideoControl)
                    VideoManager.Instance.DeleteVideoControl((VideoControl)c);
            }
        }
    }
}
