using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Daltalor.BO;
using ZenvaBex;
using Comm = Daltalor.BO.Communication;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Client
{
    /// <summary>
    /// Picks the user's own picture from an image file. The chosen picture, scaled to 72x72, is
    /// kept in the settings (AvatarString, base64 PNG) and uploaded to the web service.
    /// </summary>
    public class AvatarManager : BaseForm
    {
        private static AvatarManager instance;
        private Image myAvatar;
        private Image selected;
        private PictureBox picPreview = new PictureBox();
        private Button[] buttons;
        private static readonly string[] ButtonKeys = { "_Cancel", "_OK", "_Browse" };

        public static AvatarManager Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                    instance = new AvatarManager();
                return instance;
            }
        }

        private AvatarManager()
        {
            picPreview.SizeMode = PictureBoxSizeMode.Zoom;
            picPreview.Height = 120;
            DialogLayout.Build(this, "_MyAvatar", 260, 170, new object[] { null, picPreview }, buttons = new Button[] {
                DialogLayout.Button(ButtonKeys[0], DialogResult.Cancel, null),
                DialogLayout.Button(ButtonKeys[1], DialogResult.OK, null),
                DialogLayout.Button(ButtonKeys[2], DialogResult.None, new EventHandler(btnBrowse_Click)) });
        }

        /// <summary>
        /// The own picture: the one chosen last, else the one in the settings, else the blank one.
        /// Setting null forgets it (sign out).
        /// </summary>
        public Image MyAvatar
        {
            get
            {
                if (myAvatar == null && !string.IsNullOrEmpty(Comm.Settings.AvatarString))
                {
                    try
                    {
                        myAvatar = new Bitmap(new MemoryStream(Convert.FromBase64String(Comm.Settings.AvatarString)));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                    }
                }
                return myAvatar ?? Daltalor.Properties.Resources.no_avatar_mare;
            }
            set { myAvatar = value; }
        }

        /// <summary>
        /// Sets the texts from the current language; the dialog does it each time it opens.
        /// </summary>
        public void Multilanguage()
        {
            Text = DialogLayout.L("_MyAvatar");
            for (int i = 0; i < buttons.Length; i++)
                buttons[i].Text = DialogLayout.L(ButtonKeys[i]);
        }

        public new AvatarManagerDialogResult ShowDialog()
        {
            Multilanguage();
            selected = null;
            picPreview.Image = MyAvatar;
            DialogResult result = base.ShowDialog();
            if (result == DialogResult.OK && selected != null)
                Apply(Utils.ResizeBitmap((Bitmap)selected, 72, 72));
            return new AvatarManagerDialogResult(result, selected);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "*.jpg;*.jpeg;*.png;*.gif;*.bmp|*.jpg;*.jpeg;*.png;*.gif;*.bmp";
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                selected = new Bitmap(dlg.FileName);
                picPreview.Image = selected;
            }
            catch (ArgumentException)
            {
                new MessageDetails(MessageType.Warning, DialogLayout.L("_NotAnImage"), dlg.FileName);
            }
        }

        private void Apply(Image avatar)
        {
            myAvatar = avatar;
            MemoryStream ms = new MemoryStream();
            avatar.Save(ms, ImageFormat.Png);
            Comm.Settings.AvatarString = Convert.ToBase64String(ms.ToArray());
            Messenger.Instance.SaveSettings();
            try
            {
                NetworkManager.UploadAvatar(Comm.Settings.Credentials[(int)AccountType.Daltalor].UserId, avatar);
                // The new picture goes out with the presence, so the contacts reload it at once.
                Comm.Messenger.XmppAvatar = Comm.Settings.AvatarString;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
            }
        }
    }
}
