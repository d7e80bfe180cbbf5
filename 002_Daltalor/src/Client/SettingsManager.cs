/*
 * The settings dialog, kept as a single instance that is remade once disposed. Its pages are built
 * from lists of boSettings member names: each name gets a check box for a bool member and a text
 * box otherwise, and reflection copies values between the controls and Data. On each showing it
 * clones the live settings into Data if no copy exists yet, and it fills the controls only while
 * LoadFull is true. OK writes the controls back, keeps the live sign-in flags, makes Data the live
 * settings and saves them. The account buttons act on the live credentials at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Daltalor.BO;
using Comm = Daltalor.BO.Communication;
using BoAccountType = Daltalor.BO.AccountType;

namespace Daltalor.Client
{
    /// <summary>
    /// The settings dialog. It edits Data, a copy of the settings; OK makes that copy the live
    /// settings and saves them, Cancel drops it. The accounts page signs the other messenger
    /// networks in and out at once.
    /// </summary>
    public class SettingsManager : BaseForm
    {
        private static SettingsManager instance;
        /// <summary>
        /// Each name must be a property or field of boSettings; any other name makes MemberType,
        /// GetValue and SetValue fail.
        /// </summary>
        private static readonly string[] GeneralNames = { "KeepOnTop", "BringOnTop", "ClosingConfirmation", "DetachedNewMessage",
            "ShowTimestamp", "AutoSaveMessages", "SendTyping", "ShowPopups", "ShowPopupsOnNewEmail", "IgnoreAllNotInList",
            "Muted", "RememberUser", "SaveCredentials", "AutoSignInFederated", "SignInInvisible" };
        private static readonly string[] VideoNames = { "AutoAcceptVideo", "DontSeeVideo", "PictureInPicture" };
        private static readonly string[] ConnectionNames = { "UseHttpProxy", "HttpProxy", "HttpPort", "HttpUser", "HttpPassword" };
        /// <summary>
        /// Index i in the account arrays below follows this order, and casting a type to int gives
        /// its slot in Credentials.
        /// </summary>
        private static readonly BoAccountType[] FederatedTypes = { BoAccountType.Yahoo, BoAccountType.MSN, BoAccountType.AOL, BoAccountType.GoogleTalk };

        /// <summary>
        /// Maps a setting name to its control. Page and SoundBox fill it, and both loading and OK
        /// walk it.
        /// </summary>
        private Dictionary<string, Control> bound = new Dictionary<string, Control>();
        /// <summary>
        /// Maps a control to its language key so Multilanguage can set every text again.
        /// </summary>
        private Dictionary<Control, string> texts = new Dictionary<Control, string>();
        private TabControl tabs = new TabControl();
        private TabPage tabVideo;
        private TabPage tabAccounts;
        /// <summary>
        /// The tab to select at the next showing; it is cleared once used.
        /// </summary>
        private TabPage openTab;
        private ComboBox cmbLanguage = new ComboBox();
        private ComboBox cmbImageSize = new ComboBox();
        private VideoControl preview;
        private TextBox[] txtUser = new TextBox[FederatedTypes.Length];
        private TextBox[] txtPassword = new TextBox[FederatedTypes.Length];
        private CheckBox[] chkAuto = new CheckBox[FederatedTypes.Length];
        private Button[] btnSign = new Button[FederatedTypes.Length];

        public static Messenger MessengerMainWindow;
        /// <summary>
        /// When true, the next showing fills the controls from Data; it then turns false, so
        /// reopening the dialog keeps edits that were not saved. ClearSettingsManager sets it back
        /// to true.
        /// </summary>
        public bool LoadFull = true;
        public bool refreshFilter = false;
        public boSettings Data { get; set; }

        public static SettingsManager Instance
        {
            get
            {
                // A dialog closed after Show is disposed, so a new one is made; the new dialog
                // starts with no Data and LoadFull true.
                if (instance == null || instance.IsDisposed)
                    instance = new SettingsManager();
                return instance;
            }
        }

        /// <summary>
        /// The settings being edited, or the live ones when no copy is loaded.
        /// </summary>
        public boSettings Settings
        {
            get { return Data ?? Comm.Settings; }
        }

        private SettingsManager()
        {
            cmbLanguage.DropDownStyle = cmbImageSize.DropDownStyle = ComboBoxStyle.DropDownList;
            // The language setting is upper-cased before selection, so "ro" selects "RO". A
            // language that is neither leaves no selection, and OK then keeps Data.Language
            // unchanged.
            cmbLanguage.Items.AddRange(new object[] { "EN", "RO" });
            cmbImageSize.Items.AddRange(new object[] { DialogLayout.L("_ImageSmall"), DialogLayout.L("_ImageLarge") });
            tabs.Height = 450;
            // Page takes label/control pairs placed before the bound names, so the language choice
            // and the two sound choices come first on the General page.
            tabs.TabPages.Add(Page("_General", GeneralNames, "_Language", cmbLanguage,
                "_SettingUserComesOnline", SoundBox("UserComesOnline"), "_SettingUserGoesOffline", SoundBox("UserGoesOffline")));
            tabs.TabPages.Add(tabVideo = Page("_Video", VideoNames, "_ImageSize", cmbImageSize));
            tabs.TabPages.Add(Page("_Connection", ConnectionNames));
            tabs.TabPages.Add(tabAccounts = AccountsPage());
            DialogLayout.Build(this, "_Settings", 440, 500, new object[] { null, tabs },
                Named(DialogLayout.Button("_Cancel", DialogResult.Cancel, null), "_Cancel"),
                Named(DialogLayout.Button("_OK", DialogResult.OK, new EventHandler(btnOK_Click)), "_OK"));
            VisibleChanged += new EventHandler(SettingsManager_VisibleChanged);
            // Every login response from the engine updates the sign-in/sign-out labels on the
            // account buttons.
            Comm.Messenger.ImLogginResponse += delegate { RefreshAccounts(); };
        }

        /// <summary>
        /// A control whose text is the language key's; Multilanguage sets it again.
        /// </summary>
        private T Named<T>(T c, string key) where T : Control
        {
            // A control named twice keeps only its last key.
            texts[c] = key;
            return DialogLayout.Named(c, key);
        }

        /// <summary>
        /// A choice among the client's sounds (none first) for a sound setting.
        /// </summary>
        private ComboBox SoundBox(string name)
        {
            ComboBox c = new ComboBox();
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            // The empty first item means no sound. The combo box is registered in bound, so its
            // Text is loaded from and saved to the setting of the same name.
            c.Items.Add(string.Empty);
            // Reading Messenger.Instance here creates the main window if none exists yet.
            foreach (string sound in Messenger.Instance.sounds.Keys)
                c.Items.Add(sound);
            bound[name] = c;
            return c;
        }

        /// <summary>
        /// Sets the texts from the current language; the dialog does it each time it opens.
        /// </summary>
        public void Multilanguage()
        {
            Text = DialogLayout.L("_Settings");
            foreach (KeyValuePair<Control, string> t in texts)
                t.Key.Text = DialogLayout.L(t.Value);
            // The image-size items are not in texts, so they are replaced by index: 0 is small and
            // 1 is large.
            cmbImageSize.Items[0] = DialogLayout.L("_ImageSmall");
            cmbImageSize.Items[1] = DialogLayout.L("_ImageLarge");
        }

        private TabPage Page(string key, string[] names, params object[] rows)
        {
            TableLayoutPanel t = new TableLayoutPanel();
            t.Dock = DockStyle.Fill;
            t.ColumnCount = 2;
            t.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            t.AutoScroll = true;
            List<object> all = new List<object>(rows);
            foreach (string name in names)
            {
                // For example, HttpPassword, being non-bool and ending in Password, gets a masked
                // text box.
                Control c = MemberType(name) == typeof(bool) ? (Control)new CheckBox() : new TextBox();
                bound[name] = c;
                if (c is CheckBox)
                    Named(c, "_Setting" + name);
                else if (name.EndsWith("Password"))
                    ((TextBox)c).PasswordChar = '*';
                // Each entry is a pair: a label key, or null for a check box, which carries its
                // own text, followed by the control.
                all.Add(c is CheckBox ? null : "_Setting" + name);
                all.Add(c);
            }
            for (int i = 0; i < all.Count; i += 2)
            {
                Control c = (Control)all[i + 1];
                c.Dock = DockStyle.Fill;
                c.Margin = new Padding(3, 1, 3, 1);
                // A labelled control sits in the second column; a null label lets the control span
                // both columns of its row.
                if (all[i] != null)
                    t.Controls.Add(Named(new Label(), (string)all[i]));
                t.Controls.Add(c);
                if (all[i] == null)
                    t.SetColumnSpan(c, 2);
            }
            TabPage page = Named(new TabPage(), key);
            page.Controls.Add(t);
            return page;
        }

        private TabPage AccountsPage()
        {
            TableLayoutPanel t = new TableLayoutPanel();
            t.Dock = DockStyle.Fill;
            t.ColumnCount = 2;
            t.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Each account adds a bold title row, user and password rows, and a row with the
            // automatic sign-in box and the sign button.
            for (int i = 0; i < FederatedTypes.Length; i++)
            {
                txtUser[i] = new TextBox();
                txtPassword[i] = new TextBox();
                txtPassword[i].PasswordChar = '*';
                txtUser[i].Dock = txtPassword[i].Dock = DockStyle.Fill;
                chkAuto[i] = Named(new CheckBox(), "_AutomaticSignIn");
                chkAuto[i].AutoSize = true;
                btnSign[i] = new Button();
                // The index in Tag tells btnSign_Click which account the button belongs to.
                btnSign[i].Tag = i;
                btnSign[i].Click += new EventHandler(btnSign_Click);
                Label title = new Label();
                // The title is the enum name, so it is not translated.
                title.Text = FederatedTypes[i].ToString();
                title.Font = new Font(title.Font, FontStyle.Bold);
                t.Controls.Add(title);
                t.SetColumnSpan(title, 2);
                t.Controls.Add(Named(new Label(), "_UserName"));
                t.Controls.Add(txtUser[i]);
                t.Controls.Add(Named(new Label(), "_Password"));
                t.Controls.Add(txtPassword[i]);
                t.Controls.Add(chkAuto[i]);
                t.Controls.Add(btnSign[i]);
            }
            t.AutoScroll = true;
            TabPage page = Named(new TabPage(), "_Accounts");
            page.Controls.Add(t);
            return page;
        }

        private static Type MemberType(string name)
        {
            // The property is looked up first and the public field second.
            PropertyInfo p = typeof(boSettings).GetProperty(name);
            return p != null ? p.PropertyType : typeof(boSettings).GetField(name).FieldType;
        }

        private static object GetValue(boSettings s, string name)
        {
            PropertyInfo p = typeof(boSettings).GetProperty(name);
            return p != null ? p.GetValue(s, null) : typeof(boSettings).GetField(name).GetValue(s);
        }

        private static void SetValue(boSettings s, string name, object value)
        {
            PropertyInfo p = typeof(boSettings).GetProperty(name);
            if (p != null)
                p.SetValue(s, value, null);
            else
                typeof(boSettings).GetField(name).SetValue(s, value);
        }

        /// <summary>
        /// The credential of an account, made when the settings do not hold one yet; null when the
        /// settings have no place for that account.
        /// </summary>
        private static Credential Account(boSettings s, BoAccountType type)
        {
            // An account type past the end of Credentials has no slot and gives null.
            if ((int)type >= s.Credentials.Length)
                return null;
            // A missing credential is created in place. Calling this on Comm.Settings, as
            // RefreshAccounts and btnSign_Click do, therefore also changes the live settings.
            if (s.Credentials[(int)type] == null)
            {
                s.Credentials[(int)type] = new Credential();
                s.Credentials[(int)type].AccountType = type;
            }
            return s.Credentials[(int)type];
        }

        private void SettingsManager_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the dialog also raises VisibleChanged; only a showing does work here.
            if (!Visible)
                return;
            Multilanguage();
            if (openTab != null)
                tabs.SelectedTab = openTab;
            openTab = null;
            // Data is cloned only when no copy exists, so after OK the copy is the fresh clone
            // made there.
            if (Data == null)
                Data = Comm.Settings.Clone();
            if (LoadFull)
            {
                foreach (KeyValuePair<string, Control> b in bound)
                {
                    // Bool members are cast straight into check boxes. Any other value goes
                    // through Convert.ToString, which turns null into an empty string.
                    object v = GetValue(Data, b.Key);
                    if (b.Value is CheckBox)
                        ((CheckBox)b.Value).Checked = (bool)v;
                    else
                        b.Value.Text = Convert.ToString(v);
                }
                cmbLanguage.SelectedItem = Data.Language.ToUpper();
                // An ImageSize of 1 selects large; any other value selects small.
                cmbImageSize.SelectedIndex = Data.ImageSize == 1 ? 1 : 0;
                for (int i = 0; i < FederatedTypes.Length; i++)
                {
                    Credential c = Account(Data, FederatedTypes[i]);
                    if (c == null)
                        continue;
                    txtUser[i].Text = c.UserId;
                    txtPassword[i].Text = c.Password;
                    chkAuto[i].Checked = c.AutomaticSign;
                }
                LoadFull = false;
            }
            // The account buttons are refreshed on every showing, even when the fields are not
            // reloaded.
            RefreshAccounts();
        }

        /// <summary>
        /// Each account button says what it does now: sign in, or sign out when signed in.
        /// </summary>
        private void RefreshAccounts()
        {
            for (int i = 0; i < FederatedTypes.Length; i++)
            {
                // The live settings are read, not Data, because sign-in state belongs to the
                // running session.
                Credential live = Account(Comm.Settings, FederatedTypes[i]);
                btnSign[i].Enabled = live != null;
                // The button shows the action available now: sign out while signed in, otherwise
                // sign in.
                btnSign[i].Text = DialogLayout.L(live != null && live.SignIn ? "_SignOut" : "_SignIn");
            }
            refreshFilter = false;
        }

        private void CopyAccount(int i, Credential c)
        {
            // The user name is trimmed; the password is kept exactly as typed.
            c.UserId = txtUser[i].Text.Trim();
            c.Password = txtPassword[i].Text;
            c.AutomaticSign = chkAuto[i].Checked;
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            int i = (int)((Button)sender).Tag;
            // live is not null here, since RefreshAccounts disables the button when the account
            // has no slot.
            Credential live = Account(Comm.Settings, FederatedTypes[i]);
            if (live.SignIn)
            {
                // Sign-out clears the flag at once; the label is updated by the RefreshAccounts
                // call below.
                LoginProcess.PerformFederatedLogout((ZenvaBex.AccountType)FederatedTypes[i]);
                live.SignIn = false;
            }
            else
            {
                // The typed credentials go into both the live credential and the edited copy
                // before the login starts, so the two agree. SignIn is not set here.
                CopyAccount(i, live);
                CopyAccount(i, Account(Data, FederatedTypes[i]));
                LoginProcess.PerformFederatedLogin((ZenvaBex.AccountType)FederatedTypes[i]);
            }
            RefreshAccounts();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<string, Control> b in bound)
            {
                // Check boxes write bools, and int members are parsed, so text that is not a
                // number keeps the old value. Everything else is written as trimmed text, and
                // sound boxes write their item text, where empty means no sound.
                if (b.Value is CheckBox)
                    SetValue(Data, b.Key, ((CheckBox)b.Value).Checked);
                else if (MemberType(b.Key) == typeof(int))
                {
                    int n;
                    if (int.TryParse(b.Value.Text, out n))
                        SetValue(Data, b.Key, n);
                }
                else
                    SetValue(Data, b.Key, b.Value.Text.Trim());
            }
            // Large is stored as 1 and anything else as 0, matching the load step.
            Data.ImageSize = cmbImageSize.SelectedIndex == 1 ? 1 : 0;
            for (int i = 0; i < FederatedTypes.Length; i++)
            {
                Credential c = Account(Data, FederatedTypes[i]);
                if (c != null)
                    CopyAccount(i, c);
            }
            // Sign-in states belong to the running session, not to the edited copy.
            for (int i = 0; i < Data.Credentials.Length && i < Comm.Settings.Credentials.Length; i++)
            {
                if (Data.Credentials[i] != null && Comm.Settings.Credentials[i] != null)
                    Data.Credentials[i].SignIn = Comm.Settings.Credentials[i].SignIn;
            }
            // The old language is read before the swap so a change can be detected afterwards.
            string oldLanguage = Comm.Settings.Language;
            if (cmbLanguage.SelectedItem != null)
                Data.Language = cmbLanguage.SelectedItem.ToString();
            // Data becomes the live settings, and a fresh clone replaces it so that further edits
            // in the open dialog do not touch the live object.
            Comm.Settings = Data;
            Data = Comm.Settings.Clone();

            // The registered main window is used when there is one; otherwise Instance is used,
            // which creates a window if needed.
            Messenger main = MessengerMainWindow ?? Messenger.Instance;
            main.SaveSettings();
            main.TopMost = Comm.Settings.KeepOnTop;
            // The comparison ignores case, so going from "ro" to "RO" does not reload the texts.
            if (!string.Equals(oldLanguage, Comm.Settings.Language, StringComparison.OrdinalIgnoreCase))
            {
                main.Language = new Language(Comm.Settings.Language);
                main.MultiLanguage();
            }
        }

        /// <summary>
        /// The accounts page is selected when the dialog shows: for a tab selected while the dialog
        /// is hidden, Mono highlights the tab but keeps showing the page shown before.
        /// </summary>
        public void OpenFederatedTab()
        {
            openTab = tabAccounts;
        }

        /// <summary>
        /// Makes the webcam preview of the video page, which also starts the video engine's use.
        /// </summary>
        public void LoadVideoControl()
        {
            // The preview is made only once; later calls keep the existing one.
            if (preview != null)
                return;
            preview = new VideoControl(false, -1);
            preview.Dock = DockStyle.Bottom;
            tabVideo.Controls.Add(preview);
        }

        /// <summary>
        /// Forgets the edited copy and the preview, as after signing out.
        /// </summary>
        public void ClearSettingsManager()
        {
            // With Data null and LoadFull true, the next showing clones the live settings again
            // and refills every control.
            Data = null;
            LoadFull = true;
            if (preview != null)
            {
                // Disposing the preview also takes it off the video page, so a later
                // LoadVideoControl adds a new one.
                preview.Dispose();
                preview = null;
            }
        }
    }
}
