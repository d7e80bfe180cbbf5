/*
 * Shows the advertising address as a link that opens in the browser. Nothing starts the timer
 * until the first Reload; each tick calls Reload again and reads Paths.UrlDaltalorAdvertising
 * afresh. This lets a changed address appear within 45 seconds.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client.Align.Web
{
    /// <summary>
    /// The advert strip: shows the advertising address; Reload refreshes it and a timer reloads it
    /// every 45 seconds until CloseReloadThread stops it.
    /// </summary>
    public class AdvertisingControl : UserControl
    {
        private LinkLabel lnkAd = new LinkLabel();
        private Timer reloadTimer = new Timer();

        public AdvertisingControl()
        {
            BackColor = Color.White;
            lnkAd.Dock = DockStyle.Fill;
            lnkAd.TextAlign = ContentAlignment.MiddleCenter;
            lnkAd.LinkClicked += delegate
            {
                // A null address in Paths leaves the link empty, so there is nothing to open; a
                // failed browser start is ignored.
                if (!string.IsNullOrEmpty(lnkAd.Text))
                    try { Process.Start(lnkAd.Text); } catch (Exception) { }
            };
            Controls.Add(lnkAd);
            reloadTimer.Interval = 45000;
            reloadTimer.Tick += delegate { Reload(); };
        }

        public void Reload()
        {
            lnkAd.Text = Paths.UrlDaltalorAdvertising ?? string.Empty;
            // The timer is started again only on the first Reload, or on the first one after
            // CloseReloadThread.
            if (!reloadTimer.Enabled)
                reloadTimer.Start();
        }

        public void CloseReloadThread()
        {
            reloadTimer.Stop();
        }
    }
}
