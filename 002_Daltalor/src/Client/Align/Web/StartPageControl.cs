/*
 * Shows a localized title above a link whose text is the address given to LoadPage; clicking the
 * link opens that address with the system's default handler.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client.Align.Web
{
    /// <summary>
    /// The start page: a welcome title and the link to the start page of the current language.
    /// </summary>
    public class StartPageControl : UserControl
    {
        private Label lblTitle = new Label();
        private LinkLabel lnkPage = new LinkLabel();

        public StartPageControl()
        {
            BackColor = Color.White;
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 40;
            lblTitle.Font = new Font("Arial", 18, FontStyle.Bold, GraphicsUnit.Pixel);
            lnkPage.Dock = DockStyle.Top;
            lnkPage.LinkClicked += delegate
            {
                // Empty text does nothing, and a failure to open the address is swallowed.
                if (!string.IsNullOrEmpty(lnkPage.Text))
                    try { Process.Start(lnkPage.Text); } catch (Exception) { }
            };
            // Controls docked to the top stack in reverse order of adding, so adding the link
            // first places the title above it.
            Controls.Add(lnkPage);
            Controls.Add(lblTitle);
        }

        public void LoadPage(string url)
        {
            // Null becomes empty text, which makes a click do nothing.
            lnkPage.Text = url ?? string.Empty;
        }

        public void Multilanguage()
        {
            Language lang = Messenger.Instance.Language;
            if (lang != null)
                lblTitle.Text = lang.GetString("_StartPage");
        }
    }
}
