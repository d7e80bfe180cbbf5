using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Daltalor.BO;
using ZenvaBex;
using Contact = ZenvaBex.Contact;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Client
{
    /// <summary>
    /// Client helpers: settings keys and encryption, the registry, connectivity checks, the web
    /// service calls of the main window, sounds, dates, numbers and the Win32 calls.
    /// </summary>
    public static class Utils
    {
        #region keys and encryption

        public static string desKey_s = boUtils.desKey_s;
        public static string desIV_s = boUtils.desIV_s;
        public static string r_key = boUtils.r_key;

        public static string EncryptData(string data, string desKey, string desIV)
        {
            return boUtils.EncryptData(data, desKey, desIV);
        }

        public static string DecryptData(string data, string desKey, string desIV)
        {
            return boUtils.DecryptData(data, desKey, desIV);
        }

        public static string EncryptString(string text, string password)
        {
            return boUtils.EncryptString(text, password);
        }

        /// <summary>
        /// The key of the settings files: a GUID made once per user of this machine and kept in
        /// the registry.
        /// </summary>
        public static string GetGuidPassword()
        {
            string guid = Registry.GetValue(Program.registry, "Guid", null) as string;
            if (string.IsNullOrEmpty(guid))
            {
                guid = Guid.NewGuid().ToString();
                Registry.SetValue(Program.registry, "Guid", guid);
                // Mono writes a key to disk only seconds later or at exit; a copy restarted before
                // then would make a key of its own and could not read the settings saved with this one.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Program.registry.Substring(Registry.CurrentUser.Name.Length + 1), true))
                    key.Flush();
            }
            return guid;
        }

        public static byte[] HexStringToByteArray(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        #endregion

        #region registry

        /// <summary>
        /// Reads and decrypts a value of the application key; "" when it is missing or unreadable.
        /// </summary>
        public static string ReadFromRegistry(string name, string desKey, string desIV)
        {
            string value = Registry.GetValue(Program.registry, name, "") as string;
            return string.IsNullOrEmpty(value) ? "" : DecryptData(value, desKey, desIV);
        }

        public static void WriteInRegistry(string name, string value, string desKey, string desIV)
        {
            Registry.SetValue(Program.registry, name, EncryptData(value, desKey, desIV));
        }

        #endregion

        #region connectivity

        /// <summary>
        /// True when a network interface is up, or else the configured server can be reached.
        /// </summary>
        public static bool IsInternetConnectionAvailable(int timeout)
        {
            return NetworkInterface.GetIsNetworkAvailable() || IsDaltalorConnectionAvailable(timeout);
        }

        /// <summary>
        /// True when the configured chat server accepts a connection within the timeout.
        /// </summary>
        public static bool IsDaltalorConnectionAvailable(int timeout)
        {
            return CheckTCPConnection(Communication.Settings.XmppIp, Communication.Settings.XmppPort, timeout);
        }

        public static bool CheckTCPConnection(string host, int port)
        {
            return CheckTCPConnection(host, port, 5000);
        }

        private static bool CheckTCPConnection(string host, int port, int timeout)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult ar = client.BeginConnect(host, port, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(timeout, false))
                        return false;
                    client.EndConnect(ar);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a keep-alive datagram; the port counts as closed only when the host refuses it.
        /// </summary>
        public static bool CheckUDPConnection(string host, int port)
        {
            try
            {
                using (UdpClient client = new UdpClient())
                {
                    client.Connect(host, port);
                    client.Send(new byte[] { 13, 10, 13, 10 }, 4);
                    client.Client.ReceiveTimeout = 2000;
                    IPEndPoint from = null;
                    client.Receive(ref from);
                    return true;
                }
            }
            catch (SocketException ex)
            {
                // A receive timeout means no refusal came back.
                return ex.SocketErrorCode == SocketError.TimedOut || ex.SocketErrorCode == SocketError.WouldBlock;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Web calls go through the user's HTTP proxy, or directly when none is set.
        /// </summary>
        public static void SetInternetProxySettings(boSettings settings)
        {
            if (settings.UseHttpProxy && !string.IsNullOrEmpty(settings.HttpProxy) && settings.HttpPort > 0)
                WebRequest.DefaultWebProxy = boUtils.GetDaltalorProxySettings();
            else
                WebRequest.DefaultWebProxy = null;
        }

        #endregion

        #region web service

        public static string GetBalance(string userId)
        {
            return NetworkManager.TryCall("GetBalance", "user", userId);
        }

        public static string GetBalanceFromMessengerDB(string userId)
        {
            return GetBalance(userId);
        }

        public static string GetUserNumber(string userId)
        {
            return NetworkManager.TryCall("GetUserNumber", "user", userId);
        }

        public static string GetPSTNNumberFromMessengerDB(string userId)
        {
            return GetUserNumber(userId);
        }

        public static string HasBeenUpdatedDetails(string userId)
        {
            return NetworkManager.TryCall("HasBeenUpdatedDetails", "user", userId);
        }

        public static string HasBeenUpdatedAvatar(string userId)
        {
            return NetworkManager.TryCall("HasBeenUpdatedAvatar", "user", userId);
        }

        public static string GetNotInListContacts(string userId)
        {
            return NetworkManager.TryCall("GetNotInListContacts", "user", userId);
        }

        /// <summary>
        /// The ignored Daltalor IDs of the user, joined by "@@@".
        /// </summary>
        public static string GetIgnoredContacts(string userId)
        {
            List<string> ids = new List<string>();
            string suffix = "@@@" + Contact.TypeName(AccountType.Daltalor);
            foreach (string entry in NetworkManager.TryCall("GetIgnoreList", "user", userId).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                if (entry.EndsWith(suffix))
                    ids.Add(entry.Substring(0, entry.Length - suffix.Length));
            return string.Join("@@@", ids.ToArray());
        }

        public static string IsFollowMeActivated(string userId)
        {
            return NetworkManager.TryCall("IsFollowMeActivated", "user", userId);
        }

        /// <summary>
        /// Turns call forwarding of the phone account on or off; a non-empty reply means saved.
        /// </summary>
        public static string SetFollowMe(string userId, string forwardNumber, string active)
        {
            return NetworkManager.TryCall("SetFollowMe", "user", userId, "number", forwardNumber, "active", active);
        }

        /// <summary>
        /// The calls nobody answered, "caller@@@date" records joined by "###".
        /// </summary>
        public static string GetMissedCalls(string phoneUserId, string userId)
        {
            return NetworkManager.TryCall("GetMissedCalls", "phone", phoneUserId, "user", userId);
        }

        public static string GetHideIdentity(string userId)
        {
            return NetworkManager.TryCall("GetHideIdentity", "user", userId);
        }

        public static string SetHideIdentity(string userId, string value)
        {
            return NetworkManager.TryCall("SetHideIdentity", "user", userId, "value", value);
        }

        /// <summary>
        /// Hands an SMS to the service to send now; the id its sent records (GetSendedSMS) carry, 0 on failure.
        /// </summary>
        public static int SendSMS(string userId, string to, string text, string callId)
        {
            int id;
            int.TryParse(NetworkManager.TryCall("SendSMS", "user", userId, "to", to, "text", text, "callId", callId), out id);
            return id;
        }

        public static string ExistsSendedSMS(string userId)
        {
            return NetworkManager.TryCall("ExistsSendedSMS", "user", userId);
        }

        public static string GetSendedSMS(string userId)
        {
            return NetworkManager.TryCall("GetSendedSMS", "user", userId);
        }

        public static void UpdateShowSendedSMS(string smsId)
        {
            NetworkManager.TryCall("UpdateShowSendedSMS", "id", smsId);
        }

        public static string ExistsReceivedNotificationSMS(string userId)
        {
            return NetworkManager.TryCall("ExistsReceivedNotificationSMS", "user", userId);
        }

        public static string GetReceivedNotificationSMS(string userId)
        {
            return NetworkManager.TryCall("GetReceivedNotificationSMS", "user", userId);
        }

        public static void UpdateShowReceivedNotificationSMS(string smsId)
        {
            NetworkManager.TryCall("UpdateShowReceivedNotificationSMS", "id", smsId);
        }

        /// <summary>
        /// Aborts the SMS web calls still running, so sign-out does not wait for them.
        /// </summary>
        public static void StopThreadSMS()
        {
            NetworkManager.Abort("SMS");
        }

        #endregion

        #region contacts and numbers

        /// <summary>
        /// The Daltalor contact of the list, else the incoming one, else a new incoming contact.
        /// </summary>
        public static Contact GetDaltalorContact(string messengerID)
        {
            Contact c = ContactsManager.GetContact(messengerID, AccountType.Daltalor) ?? ContactsManager.GetIncomingContact(messengerID, AccountType.Daltalor);
            if (c == null)
            {
                c = new Contact(messengerID, AccountType.Daltalor, "daltalor");
                lock (ContactsManager.IncomingContacts)
                    ContactsManager.IncomingContacts.Add(c);
            }
            return c;
        }

        /// <summary>
        /// The title of the contact whose Daltalor ID or phone number is id, with owner true; id
        /// itself with owner false when no contact has it.
        /// </summary>
        public static string DaltalorContactTitle(string id, ref bool owner)
        {
            Contact c = ContactsManager.GetContact(id, AccountType.Daltalor) ?? ContactByNumber(id);
            owner = c != null;
            return owner ? c.Title : id;
        }

        public static string DaltalorContactTitleSMS(string sendTo)
        {
            return string.Join(", ", FriendlyContactNumbers(new List<string>(sendTo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))).ToArray());
        }

        /// <summary>
        /// Each number as the name of its contact, or as itself when no contact has it.
        /// </summary>
        public static List<string> FriendlyContactNumbers(List<string> numbers)
        {
            List<string> ret = new List<string>();
            foreach (string n in numbers)
            {
                Contact c = ContactByNumber(n.Trim());
                ret.Add(c != null ? c.Title : n.Trim());
            }
            return ret;
        }

        private static Contact ContactByNumber(string number)
        {
            string digits = Regex.Replace(number ?? "", @"\D", "");
            if (digits.Length == 0)
                return null;
            foreach (Contact c in ContactsManager.Contacts)
                if (SameNumber(c.PhoneNumber, digits) || SameNumber(c.MobileNumber, digits))
                    return c;
            return null;
        }

        /// <summary>
        /// Numbers match on their digits; "+40721000111" and "0721000111" match on the last nine.
        /// </summary>
        private static bool SameNumber(string number, string digits)
        {
            string d = Regex.Replace(number ?? "", @"\D", "");
            if (d.Length == 0)
                return false;
            return d == digits || (d.Length >= 9 && digits.Length >= 9 && d.Substring(d.Length - 9) == digits.Substring(digits.Length - 9));
        }

        public static bool IsNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^\d+$");
        }

        public static bool IsValidNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && boUtils.IsPhoneValid(text);
        }

        #endregion

        #region dates

        /// <summary>
        /// Midnight of the Monday of the date's week.
        /// </summary>
        public static DateTime StartOfWeek(DateTime date)
        {
            return date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        }

        public static DateTime StartOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        public static DateTime StartOfYear(DateTime date)
        {
            return new DateTime(date.Year, 1, 1);
        }

        #endregion

        #region images

        public static Bitmap ResizeBitmap(Bitmap source, int width, int height)
        {
            return NetworkManager.ResizeBitmap(source, width, height);
        }

        /// <summary>
        /// A width x height image filled with back, with the image in the middle (shrunk to fit).
        /// </summary>
        public static Image CenterImage(Image image, int width, int height, Color back)
        {
            Bitmap result = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(back);
                float scale = Math.Min(1f, Math.Min((float)width / image.Width, (float)height / image.Height));
                int w = (int)(image.Width * scale), h = (int)(image.Height * scale);
                g.DrawImage(image, (width - w) / 2, (height - h) / 2, w, h);
            }
            return result;
        }

        /// <summary>
        /// The outline of bounds, less inset on the right and bottom, with the chosen corners
        /// rounded with radius cornerSize.
        /// </summary>
        public static GraphicsPath GenerateRoundCornersBorder(Rectangle bounds, int cornerSize, CornersPosition corners, int inset)
        {
            Rectangle r = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width - inset, 1), Math.Max(bounds.Height - inset, 1));
            int d = Math.Max(Math.Min(cornerSize * 2, Math.Min(r.Width, r.Height)), 1);
            GraphicsPath path = new GraphicsPath();
            if ((corners & CornersPosition.LeftTop) != 0)
                path.AddArc(r.Left, r.Top, d, d, 180, 90);
            else
                path.AddLine(r.Left, r.Top, r.Left, r.Top);
            if ((corners & CornersPosition.RightTop) != 0)
                path.AddArc(r.Right - d, r.Top, d, d, 270, 90);
            else
                path.AddLine(r.Right, r.Top, r.Right, r.Top);
            if ((corners & CornersPosition.RightBottom) != 0)
                path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            else
                path.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
            if ((corners & CornersPosition.LeftBottom) != 0)
                path.AddArc(r.Left, r.Bottom - d, d, d, 90, 90);
            else
                path.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
            path.CloseFigure();
            return path;
        }

        #endregion

        #region sounds

        [DllImport("winmm.dll", EntryPoint = "PlaySound")]
        private static extern bool PlaySoundBytes(byte[] sound, IntPtr module, SoundFlags flags);

        /// <summary>
        /// The sound being played: winmm reads it from memory while it plays.
        /// </summary>
        private static byte[] playing = null;

        public static void PlaySound(Stream sound)
        {
            Play(sound, SoundFlags.SND_ASYNC | SoundFlags.SND_MEMORY | SoundFlags.SND_NODEFAULT);
        }

        /// <summary>
        /// Plays the ring-back tone over and over until StopPlay.
        /// </summary>
        public static void PlayRingbackSound(Stream sound)
        {
            Play(sound, SoundFlags.SND_ASYNC | SoundFlags.SND_MEMORY | SoundFlags.SND_NODEFAULT | SoundFlags.SND_LOOP);
        }

        private static void Play(Stream sound, SoundFlags flags)
        {
            if (sound == null || (Communication.Settings != null && Communication.Settings.Muted))
                return;
            byte[] data = new byte[sound.Length];
            sound.Position = 0;
            sound.Read(data, 0, data.Length);
            playing = data;
            PlaySoundBytes(data, IntPtr.Zero, flags);
        }

        public static void StopPlay()
        {
            PlaySoundBytes(null, IntPtr.Zero, SoundFlags.SND_ASYNC);
            playing = null;
        }

        #endregion

        #region Win32

        public enum WM
        {
            WM_ERASEBKGND = 0x0014,
            WM_PAINT = 0x000F,
            WM_NCPAINT = 0x0085
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll", EntryPoint = "FlashWindowEx")]
        private static extern bool FlashWindowEx(ref FLASHWINFO info);

        /// <summary>
        /// Flashes the window's caption and taskbar button until it comes to the front.
        /// </summary>
        public static bool FlashWindowEx(Form form)
        {
            FLASHWINFO info = new FLASHWINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            info.hwnd = form.Handle;
            info.dwFlags = 3 | 12; // FLASHW_ALL | FLASHW_TIMERNOFG
            info.uCount = uint.MaxValue;
            return FlashWindowEx(ref info);
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool GetComboBoxInfo(IntPtr hWnd, ref COMBOBOXINFO info);

        #endregion
    }
}
