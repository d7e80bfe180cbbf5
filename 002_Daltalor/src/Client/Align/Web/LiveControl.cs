using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client.Align.Web
{
    /// <summary>
    /// The live (radio) page. It holds the radio feed address; "about:blank" stops it. The feed
    /// opens in the system browser from the link.
    /// </summary>
    public class LiveControl : UserControl
    {
        private LinkLabel lnkRadio = new LinkLabel();
        private string url = "about:blank";

        public LiveControl()
        {
            BackColor = Color.White;
            lnkRadio.Dock = DockStyle.Top;
            lnkRadio.Height = 30;
            lnkRadio.LinkClicked += delegate
            {
                if (Url.Length > 0)
                    try { Process.Start(Url); } catch (Exception) { }
            };
            Controls.Add(lnkRadio);
        }

        public string Url
        {
            get { return url == "about:blank" || url == null ? string.Empty : url; }
        }

        public void ReloadRadio(string address)
        {
            url = string.IsNullOrEmpty(address) ? "about:blank" : address;
            lnkRadio.Text = Url;
        }

        public void Multilanguage()
        {
            Language lang = Messenger.Instance.Language;
            if (lang != null && Url.Length == 0)
                lnkRadio.Text = lang.GetString("_Live");
        }
    }
}
