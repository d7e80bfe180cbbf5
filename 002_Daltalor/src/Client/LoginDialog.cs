using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.NewCall;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Client
{
	/// <summary>
	/// The start window: user ID, password, remember password and sign in invisible, the sign-in
	/// button that runs LoginProcess, and the error text. It stays the application's main form
	/// (hidden while signed in), retries after a network error and wakes the window when the
	/// program is started a second time.
	/// </summary>
	public class LoginDialog : Form
	{
		static LoginDialog instance;

		public NotifyIcon icoSystray = new NotifyIcon();
		Label lblUser = new Label(), lblPassword = new Label(), lblError = new Label();
		TextBox txtUser = new TextBox(), txtPassword = new TextBox();
		CheckBox chkRemember = new CheckBox(), chkInvisible = new CheckBox();
		Button btnSignIn = new Button();
		Timer timerCheckRelogin = new Timer(), timerWakeUp = new Timer();
		MessagesManager subscribed;
		bool callsInitialised = false, exiting = false;
		string reloginError = "";

		/// <summary>
		/// The device key: 8 characters, the DES key of the SMS web-service fields
		/// (Utils.EncryptString), kept per install in the registry value DeviceKey, where the web
		/// service's device list takes it from.
		/// </summary>
		public string key;
		public string InstanceID;
		public string LocalIP;
		public string VersionNumber = Application.ProductVersion;

		public static LoginDialog Instance
		{
			get
			{
				if (instance == null)
					instance = new LoginDialog();
				return instance;
			}
		}

		LoginDialog()
		{
			Text = "Daltalor";
			Font = new Font("Arial", 9F);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(300, 250);
			Icon = SystemIcons.Application;
			Place(lblUser, 20, 20);
			Place(txtUser, 20, 40);
			Place(lblPassword, 20, 70);
			Place(txtPassword, 20, 90);
			Place(chkRemember, 20, 120);
			Place(chkInvisible, 20, 145);
			Place(btnSignIn, 20, 175);
			Place(lblError, 20, 205);
			txtPassword.UseSystemPasswordChar = true;
			btnSignIn.Width = 100;
			lblError.Size = new Size(260, 40);
			lblError.ForeColor = Color.Red;
			AcceptButton = btnSignIn;
			btnSignIn.Click += delegate { SignIn(); };

			icoSystray.Icon = Icon;
			icoSystray.Text = "Daltalor";
			icoSystray.DoubleClick += delegate { Show(); WindowState = FormWindowState.Normal; Activate(); };
			timerCheckRelogin.Interval = 3000;
			timerCheckRelogin.Tick += new EventHandler(timerCheckRelogin_Tick);
			timerWakeUp.Interval = 500;
			timerWakeUp.Tick += new EventHandler(timerWakeUp_Tick);

			InstanceID = ReadRegistry("InstanceID", Guid.NewGuid().ToString());
			key = ReadRegistry("DeviceKey", Guid.NewGuid().ToString("N").Substring(0, 8));
			LocalIP = ReadLocalIP();
			Load += new EventHandler(LoginDialog_Load);
			Shown += new EventHandler(LoginDialog_Shown);
			FormClosing += new FormClosingEventHandler(LoginDialog_FormClosing);
		}

		void Place(Control control, int x, int y)
		{
			control.Location = new Point(x, y);
			if (!(control is Label) || control == lblError)
				control.Width = 260;
			else
				control.AutoSize = true;
			Controls.Add(control);
		}

		/// <summary>
		/// A value made on the first run and kept in the registry (InstanceID tells installs apart).
		/// </summary>
		static string ReadRegistry(string name, string firstValue)
		{
			try
			{
				string value = Microsoft.Win32.Registry.GetValue(Program.registry, name, null) as string;
				if (string.IsNullOrEmpty(value))
				{
					value = firstValue;
					Microsoft.Win32.Registry.SetValue(Program.registry, name, value);
				}
				return value;
			}
			catch (Exception)
			{
				return firstValue;
			}
		}

		static string ReadLocalIP()
		{
			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
					if (address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
						return address.ToString();
			}
			catch (Exception)
			{
			}
			return IPAddress.Loopback.ToString();
		}

		static string L(string key, string fallback)
		{
			return _ctrChatControl.L(key, fallback);
		}

		void Multilanguage()
		{
			lblUser.Text = L("_UserID", "Daltalor ID:");
			lblPassword.Text = L("_Password", "Password:");
			chkRemember.Text = L("_RememberPassword", "Remember my password");
			chkInvisible.Text = L("_SignInInvisible", "Sign in invisible");
			btnSignIn.Text = L("_SignIn", "Sign in");
		}

		void LoginDialog_Load(object sender, EventArgs e)
		{
			try
			{
				LoginProcess.LoadCurrentUserSettings();
			}
			catch (Exception ex)
			{
				lblError.Text = ex.Message;
			}
			SettingsToControls();
			icoSystray.Visible = true;
			timerWakeUp.Start();
			if (Program.checkNewVersion() && LoginProcess.HasNewVersion())
				new OkMessageBox(L("_NewVersionDownloaded", "A new version of Daltalor was downloaded; it is installed the next time Daltalor starts."), "Daltalor").ShowDialog();
		}

		/// <summary>
		/// User and password from the command line (a restart) sign in at once, as does a saved
		/// password when automatic sign-in is on.
		/// </summary>
		void LoginDialog_Shown(object sender, EventArgs e)
		{
			string user = "", password = "";
			if (Program.hasUsernameAndPasswInCmdLine(ref user, ref password))
			{
				txtUser.Text = user;
				txtPassword.Text = password;
				SignIn();
			}
			else if (Settings != null && Settings.AutoSignInDaltalor && Settings.RememberUser && txtUser.Text != "" && txtPassword.Text != "")
				SignIn();
		}

		static boSettings Settings
		{
			get { return Communication.Settings; }
		}

		public void SettingsToControls()
		{
			Multilanguage();
			if (Settings == null)
				return;
			Credential me = Settings.Credentials[(int)AccountType.Daltalor];
			if (me == null)
				return;
			txtUser.Text = me.UserId;
			txtPassword.Text = Settings.RememberUser ? me.Password : "";
			chkRemember.Checked = Settings.RememberUser;
			chkInvisible.Checked = Settings.SignInInvisible;
		}

		void SignIn()
		{
			string user = txtUser.Text.Trim().ToLower();
			if (user == "" || txtPassword.Text == "")
			{
				lblError.Text = L("_EnterUserAndPassword", "Enter your Daltalor ID and password.");
				return;
			}
			timerCheckRelogin.Stop();
			EnableControls(false);
			lblError.Text = L("_SigningIn", "Signing in...");
			Application.DoEvents();
			string err = "";
			bool connectionRelated = false;
			try
			{
				Utils.WriteInRegistry(Utils.r_key, user, Utils.desKey_s, Utils.desIV_s);
				LoginProcess.LoadCurrentUserSettings();
				Multilanguage();
				Credential me = Settings.Credentials[(int)AccountType.Daltalor];
				me.UserId = user;
				me.Password = txtPassword.Text;
				Settings.RememberUser = chkRemember.Checked;
				Settings.SignInInvisible = chkInvisible.Checked;
				JoinCommunication();
				LoginProcess.UpdateServerConnection();
				LoginProcess.PerformLogin(ref err, ref connectionRelated);
			}
			catch (Exception ex)
			{
				err = ex.Message;
			}
			if (err != "")
			{
				lblError.Text = err;
				EnableControls(true);
				if (connectionRelated && reloginError != "")
					timerCheckRelogin.Start();
			}
		}

		/// <summary>
		/// Hooks the XMPP login answer on the current Communication objects (once for each), and the
		/// call and conference handlers once.
		/// </summary>
		void JoinCommunication()
		{
			if (subscribed != Communication.Messenger)
			{
				subscribed = Communication.Messenger;
				subscribed.DaltalorXmppLoginResponse += new EventHandler(OnXmppLoginResponse);
				LoginProcess.InitDaltalorCustomProtocol();
			}
			if (!callsInitialised)
			{
				callsInitialised = true;
				RunningCalls.Init();
			}
		}

		/// <summary>
		/// The sender is true when XMPP accepted the user: the settings are saved and the main window
		/// opens; otherwise the error is shown here.
		/// </summary>
		void OnXmppLoginResponse(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new EventHandler(OnXmppLoginResponse), sender, e);
				return;
			}
			if (sender is bool && (bool)sender)
			{
				reloginError = "";
				lblError.Text = "";
				LoginProcess.SaveCurrentUserSettings();
				LoginProcess.OnLoginResponse();
				EnableControls(true);
			}
			else
				LoginProcess.PerformLogout(L("_LoginFailed", "Sign in failed: check your Daltalor ID and password."));
		}

		void EnableControls(bool enabled)
		{
			txtUser.Enabled = txtPassword.Enabled = chkRemember.Enabled = chkInvisible.Enabled = btnSignIn.Enabled = enabled;
			Cursor = enabled ? Cursors.Default : Cursors.WaitCursor;
		}

		/// <summary>
		/// Back from a sign out: the reason, if any, is shown under the button.
		/// </summary>
		public void OnLogout(string err)
		{
			lblError.Text = err ?? "";
			reloginError = err ?? "";
			EnableControls(true);
			icoSystray.Visible = true;
			WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// After a network error: sign in again as soon as the server answers.
		/// </summary>
		public void AutoRelogin()
		{
			lblError.Text = reloginError + " " + L("_Reconnecting", "Trying to reconnect...");
			timerCheckRelogin.Start();
		}

		public bool EnabledTimerCheckRelogin
		{
			get { return timerCheckRelogin.Enabled; }
			set { timerCheckRelogin.Enabled = value; }
		}

		void timerCheckRelogin_Tick(object sender, EventArgs e)
		{
			if (!Visible || !btnSignIn.Enabled)
				return;
			if (LoginProcess.IsConnectedToInternet())
			{
				timerCheckRelogin.Stop();
				// The password of the lost session is used even when it is not remembered.
				if (txtPassword.Text == "" && Settings != null)
					txtPassword.Text = Settings.Credentials[(int)AccountType.Daltalor].Password;
				SignIn();
			}
		}

		/// <summary>
		/// A second start of the program brings back the main window, or this one when signed out.
		/// </summary>
		void timerWakeUp_Tick(object sender, EventArgs e)
		{
			if (!Program.needsWakeUp())
				return;
			if (Settings != null && Settings.Credentials[(int)AccountType.Daltalor] != null && Settings.Credentials[(int)AccountType.Daltalor].SignIn)
				Messenger.Instance.AppRestore();
			else
			{
				Show();
				WindowState = FormWindowState.Normal;
				Activate();
			}
		}

		void LoginDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			timerCheckRelogin.Stop();
			timerWakeUp.Stop();
			icoSystray.Visible = false;
			if (e.CloseReason != CloseReason.UserClosing || exiting)
				return;
			exiting = true;
			try
			{
				LoginProcess.PerformAppExit();
			}
			catch (Exception)
			{
			}
		}
	}
}
