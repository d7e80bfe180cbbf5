/*
 * Drives the client's sign-in and sign-out sequence. It loads per-user settings chosen by a user
 * id kept in the registry, checks connectivity, starts the SIP login, and then reacts to events
 * raised by Communication.CallHelper. Completion is counted in sipLoginRemaining. PerformLogin
 * sets it to 2, PerformPstnLogin adds one, and OnSipLogin, OnPstnLogin and the successful end of
 * OnLoginResponse each take one away. OnLoginComplete fires when the count reaches zero. The
 * connectivity checks share one lock and a failure timestamp, and logout tears the session down
 * before the login dialog is shown again.
 */
#region Using Directives

using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.IO;
using ZenvaBex;
using Daltalor.NewCall;
using Daltalor.BO;
using ZenvaBex.Policy;
using AccountType = ZenvaBex.AccountType;

#endregion

namespace Daltalor.Client
{
	public static class LoginProcess
	{
		/// <summary>
		/// Timeout for the connection probes; PerformLogin also copies it into
		/// NetworkManager.ServiceTimeout.
		/// </summary>
		private const int connectionTimeout = 10 * 1000; //in milliseconds
		/// <summary>
		/// For this long after a failed server probe, IsConnectedToInternet reports offline without
		/// probing again.
		/// </summary>
		private const int assumeFailurePeriod = 2000; //in milliseconds

		/// <summary>
		/// Serves only as the lock object shared by IsConnectedToInternet and
		/// TestConnectedToInternet, so their probes and timestamp updates do not interleave.
		/// </summary>
		private static string dummy = "";
		/// <summary>
		/// Starts twice the failure period in the past, so the first check is not short-circuited:
		/// now minus (now - 4000 ms) gives 4000, which is not below 2000.
		/// </summary>
		private static DateTime lastFailedConnectToInternet = DateTime.Now.AddMilliseconds(-assumeFailurePeriod * 2);

		//is there an connection to internet presently???
		public static bool IsConnectedToInternet()
		{
			lock (dummy)
			{
				// Example: a failure recorded 1500 ms ago gives 1500 < 2000, so false is returned
				// with no network call; after 2000 ms a real probe runs again.
				if ((DateTime.Now - lastFailedConnectToInternet).TotalMilliseconds < assumeFailurePeriod)
					return false;

				//an call to load will delay things because of Utils.SetInternetProxySettings
				LoadCurrentUserSettings();

				//we check if we have access to the server
				if (!Utils.IsDaltalorConnectionAvailable(connectionTimeout))
				{
					// Only a failed server probe starts the quiet period; success leaves the
					// timestamp unchanged.
					lastFailedConnectToInternet = DateTime.Now;
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Unlike IsConnectedToInternet, this always probes. It moves the failure timestamp back so
		/// a recent failure cannot mask the result, and it reports general internet and server
		/// reachability separately.
		/// </summary>
		public static void TestConnectedToInternet(ref bool internetOk, ref bool daltalorOk)
		{
			lock (dummy)
			{
				lastFailedConnectToInternet = DateTime.Now.AddMilliseconds(-assumeFailurePeriod * 2);

				//an call to load will delay things because of Utils.SetInternetProxySettings
				LoadCurrentUserSettings();

				internetOk = Utils.IsInternetConnectionAvailable(connectionTimeout);
				daltalorOk = Utils.IsDaltalorConnectionAvailable(connectionTimeout);
				// The server counts as OK only if it is reachable and its web service also answers
				// for the stored user id.
				daltalorOk &= IsDaltalorWebServiceRunning();
			}
		}

		/// <summary>
		/// Reads the stored user id from the registry and asks NetworkManager whether the web
		/// service runs for it, pumping the message loop between the slow steps to keep the window
		/// responsive.
		/// </summary>
		public static bool IsDaltalorWebServiceRunning(int timeout)
		{
			//loging is done to another thread, but the web calls seems not to work in parallel when called from different threads
			//in order to save time, flush the message loop before the web call
			Application.DoEvents();
			
			string id = Utils.ReadFromRegistry(Utils.r_key, Utils.desKey_s, Utils.desIV_s);
			
			//in order to save time, flush the message loop before the web call
			Application.DoEvents();

			bool fOk = NetworkManager.IsWebServiceRunning(id, connectionTimeout);

			//in order to save time, flush the message loop before the web call
			Application.DoEvents();
			return fOk;
		}

		public static bool IsDaltalorWebServiceRunning()
		{
			return IsDaltalorWebServiceRunning(connectionTimeout);
		}

		/// <summary>
		/// Offline gives false without querying About, so the version check never waits on a dead
		/// connection.
		/// </summary>
		public static bool HasNewVersion()
		{
			if (!IsConnectedToInternet())
				return false;

			return About.Instance.NewVersion();
		}

		/// <summary>
		/// Builds the settings file path from the registry user id, falling back to a placeholder
		/// id when none is stored. It returns at once when the loaded settings already point at
		/// that file, so repeated calls from the connectivity checks are cheap. Otherwise it
		/// reinitialises Communication and reloads everything.
		/// </summary>
		public static void LoadCurrentUserSettings()
		{
			string id = Utils.ReadFromRegistry(Utils.r_key, Utils.desKey_s, Utils.desIV_s);
			if (id == "")
				id = "_noone@daltalor";
			string filename = Paths.PathUsers + id + ".dat";
			if (Communication.Settings != null && Communication.Settings.Path == filename)
				return;


			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
			
			Communication.InitSettings();

			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
			
			Communication.Init(Paths.PathLogs);
			
			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
			// Path and machine values are set on the fresh settings object before Load, which
			// reads from that object.
			Communication.Settings.Path = filename;
			Communication.Settings.SetMachineRelated();
			
			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
			// Load returns the settings object that replaces Communication.Settings, so later
			// lines see the loaded values.
			Communication.Settings = Communication.Settings.Load(Utils.GetGuidPassword());
			
			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
			
			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();

			// A language given on the command line overrides the stored language before the
			// messenger language is built from it.
			if (Program.cmdlineLanguage() != "")
				Communication.Settings.Language = Program.cmdlineLanguage();
			
			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
			Messenger.Instance.Language = new Language(Communication.Settings.Language);

			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
			// Proxy settings are applied last, from the fully loaded settings.
			Utils.SetInternetProxySettings(Communication.Settings);
			
			//Loading settings may take some time so flush events to avoid window grey out
			Application.DoEvents();
		}

		/// <summary>
		/// Firewall mode starts the firewall helper and waits 500 ms before enabling the relay, as
		/// Relay mode also does. Direct disables the relay, and any other value leaves it as it
		/// was.
		/// </summary>
		public static void UpdateServerConnection()
		{
			switch (Communication.Settings.ServerConnection)
			{
				case boSettings.ServerConnectionType.Relay:
					Communication.CallHelper.EnableRelay(true);
					break;

				case boSettings.ServerConnectionType.Firewall:
					Program.startFirewall();
					Thread.Sleep(500);
					Communication.CallHelper.EnableRelay(true);
					break;

				case boSettings.ServerConnectionType.Direct:
					Communication.CallHelper.EnableRelay(false);
					break;
			}
		}

		/// <summary>
		/// Writes the lowercased Daltalor id to the registry; LoadCurrentUserSettings later builds
		/// the settings file name from this value.
		/// </summary>
		public static void SaveCurrentUserSettings()
		{
			string id = Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
			Utils.WriteInRegistry(Utils.r_key, id.ToLower(), Utils.desKey_s, Utils.desIV_s);
			Communication.Settings.Save(Utils.GetGuidPassword());
		}

		/// <summary>
		/// Resets the outputs and sets the completion count to 2: one step for the SIP login event
		/// and one for the end of OnLoginResponse. With a phone number, PerformPstnLogin raises it
		/// to 3. err stays empty unless the offline check or an exception sets it.
		/// </summary>
		public static void PerformLogin(ref string err, ref bool connectionRelated)
		{
			string username = Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
			string password = Communication.Settings.Credentials[(int)AccountType.Daltalor].Password;
			err = "";
			connectionRelated = true;
			sipLoginRemaining = 2;
			NetworkManager.ServiceTimeout = connectionTimeout;
			Messenger.Instance.Language = new Language(Communication.Settings.Language);
			Messenger.Instance.DisplayWorkingPanel();

			if (!IsConnectedToInternet())
			{
				bool fDaltalorLogin = Messenger.Instance.AtLeastOneSuccessfulLogin;
				// Users who have logged in before are told the internet is down; first-time users
				// are also pointed at a possible firewall.
				err = Messenger.Instance.Language.GetString(fDaltalorLogin ? "_InternetDown" : "_FirewallOrInternetDown");
				return;
			}

			try
			{
				Communication.Contacts.Init();
				Communication.Messenger.Register();
				PerformSipLogin();
			}
			catch (Exception ex)
			{
				// Failures from contact init, registration or starting the SIP login are turned
				// into err and connectionRelated.
				OnCommunicationError(ex, ref err, ref connectionRelated);
			}
		}

		public static void PerformFederatedLogin(AccountType type)
		{
			Credential credential = Communication.Settings.Credentials[(int)type];
			if (credential.UserId.Length > 0)
			{
				string userId = credential.UserId;
				if(credential.AccountType == Daltalor.BO.AccountType.Yahoo && credential.UserId.IndexOf("@yahoo.") != -1)
				{
					int i = credential.UserId.IndexOf("@yahoo.");
					userId = credential.UserId.Substring(0, i);
				}

				if (credential.Password != "")
				{
					Communication.Messenger.IMLogin(userId, credential.Password, (int)credential.AccountType);
				}
			}
		}

		/// <summary>
		/// doingExit makes PerformLogout hide the login dialog instead of showing it; doingRestart
		/// stops OnLoginResponse from showing an error box once OnCommunicationError has restarted
		/// the app.
		/// </summary>
		private static bool doingExit = false;
		private static bool doingRestart = false;

		public static void PerformLogout()
		{
			PerformLogout("");
		}

		public static void PerformAppExit()
		{
			// Set before PerformLogout so the logout does not reopen the login dialog during exit.
			doingExit = true;
			
			PerformLogout();
			Program.closeFirewall();
			Program.closeWebBrowserHandler();
			
			LoginDialog.Instance.icoSystray.Visible = false;
			Messenger.Instance.icoSystray.Visible = false;
			Messenger.Instance.OnAppExit();
		}

		public static void PerformFederatedLogout(AccountType type)
		{
			Communication.Messenger.IMLogout((int)type);
		}

		/// <summary>
		/// Disables the messenger window during teardown. The full teardown runs only when the
		/// Daltalor credential is marked signed in: caching, SMS, avatar, settings save, calls,
		/// contacts and the session itself. The login dialog then shows err unless the app is
		/// exiting.
		/// </summary>
		public static void PerformLogout(string err)
		{
			Messenger.Instance.Cursor = Cursors.WaitCursor;
			Messenger.Instance.Enabled = false;

			if (Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn)
			{
				NetworkManager.StopCaching();
				Utils.StopThreadSMS();
				Messenger.Instance.SaveCollapsedTreeGroups();
				AvatarManager.Instance.MyAvatar = null;
				Communication.Settings.Save(Utils.GetGuidPassword());
				Messenger.Instance.OnLogout();
				Communication.CallHelper.EndAllCalls();
				ContactsManager.DeleteAllContacts();
				Communication.LogoutDaltalor();
				Communication.Settings.Credentials[(int)AccountType.PSTN].SignIn = false;
				SettingsManager.Instance.ClearSettingsManager();
				Messenger.Instance.SetSMSToolStripMenuEnabled(false);
				NetworkManager.HasFinish = false;
			}

			Messenger.Instance.Cursor = Cursors.Default;
			Messenger.Instance.Enabled = true;
			Messenger.Instance.Visible = false;

			if (!doingExit)
			{
				LoginDialog.Instance.Visible = true;
				LoginDialog.Instance.OnLogout(err);
			}
			else
				LoginDialog.Instance.Visible = false;

			LoginDialog.Instance.SettingsToControls();
			LoginDialog.Instance.BringToFront();
		}

		/// <summary>
		/// Runs once before the class is first used, so the CallHelper events are wired up before
		/// any login can raise them.
		/// </summary>
		static LoginProcess()
		{
			Communication.CallHelper.OnPhoneLogin += OnPstnLogin;
			Communication.CallHelper.OnSipLogin += OnSipLogin;
			Communication.CallHelper.OnChangeRelay += OnChangeRelay;
			Communication.CallHelper.OnLogout += OnCallLogout;
			Communication.CallHelper.OnConnectionLost += OnSipConnectionLost;
		}

		/// <summary>
		/// Sets an HTTP proxy only when one is enabled with a non-null server and a positive port,
		/// otherwise it clears it. SIP success arrives later through OnSipLogin, and any exception
		/// here logs out.
		/// </summary>
		public static void PerformSipLogin()
		{
			try
			{
				string username = Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
				string password = Communication.Settings.Credentials[(int)AccountType.Daltalor].Password;

				string server = Communication.Settings.HttpProxy;
				int port = Communication.Settings.HttpPort;
				bool fHasProxy = Communication.Settings.UseHttpProxy && server != null && port > 0;
				if (fHasProxy)
					Communication.CallHelper.SetHttpProxy(server, port, Communication.Settings.HttpUser, Communication.Settings.HttpPassword);
				else
					Communication.CallHelper.SetUseNoHttpProxy();

				Communication.CallHelper.SipLogin(username, password);
			}
			catch (Exception)
			{
				PerformLogout();
			}
		}

		public static void PerformPstnLogin(string number)
		{
			// Raised before PhoneLogin so the completion count also waits for the OnPstnLogin
			// event.
			sipLoginRemaining++;
			try
			{
				Communication.Settings.Credentials[(int)AccountType.PSTN].UserId = number;
				Communication.CallHelper.PhoneLogin(number);
			}
			catch (Exception)
			{
				PerformLogout();
			}
		}

		/// <summary>
		/// Only exceptions whose exact type is WebException or COMException count as connection
		/// errors; derived types fall through. After an earlier successful login the app restarts
		/// and err is left unchanged.
		/// </summary>
		private static void OnCommunicationError(Exception ex, ref string err, ref bool connectionRelated)
		{
			connectionRelated = true;

			if (ex.GetType() == typeof(WebException) || ex.GetType() == typeof(System.Runtime.InteropServices.COMException))
			{
				if (Messenger.Instance.AtLeastOneSuccessfulLogin)
				{
					doingRestart = true;
					Program.restartApp();
					return;
				}

				bool fDaltalorLogin = Messenger.Instance.AtLeastOneSuccessfulLogin;
				err = Messenger.Instance.Language.GetString(fDaltalorLogin ? "_InternetDown" : "_FirewallOrInternetDown");
				return;
			}

			// Other errors are traced only at verbose level, and their message is returned as a
			// non-connection error.
			Trace.WriteLineIf(boUtils.traceSwitch.Level == System.Diagnostics.TraceLevel.Verbose, boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
			err = ex.Message;
			connectionRelated = false;
		}

		private static int sipLoginRemaining = 0;

		/// <summary>
		/// OnLoginComplete fires only on the step that reaches exactly zero; further decrements go
		/// negative and do not fire again.
		/// </summary>
		private static void DecreaseSipLoginStep()
		{
			if (--sipLoginRemaining == 0)
				OnLoginComplete();
		}

		/// <summary>
		/// Remember the last video support value sent, so the XMPP call is repeated only when it
		/// changes.
		/// </summary>
		private static bool cameraAlreadySet = false;
		private static bool prevHasWebCam = false;
		public static void SetViewMyWebCam()
		{
			bool hasVideo = true;

			// Video is reported as unavailable when the user turned it off or no camera is
			// detected.
			if (Communication.Settings.DontSeeVideo || !Communication.CallHelper.HasCamera())
				hasVideo = false;

            if (cameraAlreadySet && prevHasWebCam == hasVideo)
                return;

			cameraAlreadySet = true;
			prevHasWebCam = hasVideo;

			Communication.Messenger.XmppSetVideoSupport(hasVideo);
		}

		/// <summary>
		/// Marks only the Daltalor credential as signed in, removes restricted contacts, loads
		/// contacts and shows the messenger. It then starts automatic federated logins and the
		/// phone login.
		/// </summary>
		public static void OnLoginResponse()
		{
			//saving resposne of the daltalor account
			foreach (Credential cd in Communication.Settings.Credentials)
				cd.SignIn = false;
			Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn = true;

            /*RESTRCTION CONTACT IN XMPP*/
            String contactsNotInListSip = Utils.GetNotInListContacts(Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId);
            if (!string.IsNullOrEmpty(contactsNotInListSip))
            {
               
                // The list is "@@@"-separated with empty entries dropped: "a@@@b" deletes a and b,
                // each with the XMPP domain appended.
                string[] contactsTransformArray = contactsNotInListSip.Split(new string[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string contact in contactsTransformArray)
                {
                    
                    NetworkManager.DeleteDaltalorContact(contact + "@xmpp.daltalor.example");
                }
            }
            /*RESTRCTION CONTACT IN XMPP*/


			//loading contacts
			NetworkManager.LoadContacts("", (int)AccountType.Daltalor);

			Messenger.Instance.CustomEmoticonsList.ReloadForCurrentUser();

			LoginDialog.Instance.Visible = false;
			LoginDialog.Instance.icoSystray.Visible = false;
			Messenger.Instance.icoSystray.Visible = true;
			Messenger.Instance.LoadComboStatus();
			Messenger.Instance.setLoginStatus();
			Messenger.Instance.ViewOfflineContacts();
			Messenger.Instance.UpdateCollapsedGroups();
			Messenger.Instance.RefreshDisabled = false;
			Messenger.Instance.SetMessengerTitle();
			Messenger.Instance.AppRestore();
			Messenger.Instance.InitHistory();

			foreach (Credential cd in Communication.Settings.Credentials)
			{
				// Daltalor and PSTN are handled elsewhere; every other account is signed in only
				// when marked for automatic sign-in.
				if (cd.AccountType != Daltalor.BO.AccountType.Daltalor && cd.AccountType != Daltalor.BO.AccountType.PSTN && cd.AutomaticSign)
					PerformFederatedLogin((AccountType)cd.AccountType);
			}

			#region DALTALOR PHONE LOGIN
			{
				try
				{
					SettingsManager.Instance.Data = Communication.Settings.Clone();
					string number = Utils.GetUserNumber(Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId);
					// An empty number skips the phone login, so no extra step is added and the
					// count needs only SIP and this method.
					if (number.Length > 0)
					{
						PerformPstnLogin(number);
						Messenger.Instance.picNumberStatus.Image = Daltalor.Properties.Resources.telefon_panel_st_sus;
					}
					else
						Messenger.Instance.OnUpdatePhoneNumber();

					//starting retrieving private data from the SERVER
					if (Utils.HasBeenUpdatedDetails(Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId).Equals("false"))
						Communication.Messenger.XmppRetrievePrivateData("Details",
							Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId);

					if (Utils.HasBeenUpdatedAvatar(Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId).Equals("false"))
						Communication.Messenger.XmppRetrievePrivateData("Avatar",
							Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId);

					SetViewMyWebCam();
					Messenger.Instance.UpdateMyAvatar();
				}
				catch (Exception ex)
				{
					string err = "";
					bool connectionRelated = false;
					OnCommunicationError(ex, ref err, ref connectionRelated);

					// The early return skips DecreaseSipLoginStep, so OnLoginComplete does not
					// fire after an error.
					if (!doingRestart)
					{
						OkMessageBox form = new OkMessageBox(err, "Login");
						form.ShowDialog();
					}

					return;
				}

				DecreaseSipLoginStep();
			}
			#endregion
		}

		/// <summary>
		/// On a relay change request, stores Firewall mode, starts the firewall, enables the relay
		/// and restarts the app.
		/// </summary>
		private static void OnChangeRelay()
		{
			Communication.Settings.ServerConnection = boSettings.ServerConnectionType.Firewall;
			Program.startFirewall();
			Thread.Sleep(500);
			Communication.CallHelper.EnableRelay(true);
			Program.restartApp();
		}

		private static void OnSipLogin()
		{
			DecreaseSipLoginStep();
		}

		/// <summary>
		/// Marks the phone account signed in, enables the phone and SMS features, then counts as
		/// one login step.
		/// </summary>
		private static void OnPstnLogin()
		{
			Communication.Settings.Credentials[(int)AccountType.PSTN].SignIn = true;
			Messenger.Instance.OnUpdatePhoneNumber();
			Messenger.Instance.ShowComboNumber(true);

			Messenger.Instance.SmsTrimite.LoadContactsWithPhones();
			Messenger.Instance.SmsTrimite.LoadContactsList();
			Messenger.Instance.SetSMSToolStripMenuEnabled(true);
			Messenger.Instance.StartTimerSMS();
			Messenger.Instance.StartTimerSMSNotification();
			Messenger.Instance.ShowMissedCalls();

			DecreaseSipLoginStep();
		}

		public static void OnLoginComplete()
		{
			Messenger.Instance.Messenger_ResponseLoginFinished(null, null);
		}

		private static void OnCallLogout()
		{
			PerformLogout("");
		}
		
		/// <summary>
		/// Logs out with a network error message, then asks the login dialog to relogin
		/// automatically when the connectivity check fails.
		/// </summary>
		public static void OnDaltalorConnectionLost()
		{
			PerformLogout(Messenger.Instance.Language.GetString("_NetworkError"));
			bool fOk = IsConnectedToInternet();

			if (!fOk)
				LoginDialog.Instance.AutoRelogin();
		}

		public static void OnConnectionLost(AccountType type)
		{
			if (type == AccountType.Daltalor)
			{
				try
				{
					// Invoke runs the handler on the messenger's UI thread; if Invoke throws, the
					// handler is called directly on the current thread.
					Messenger.Instance.Invoke(Messenger.Instance.OnDaltalorConnectionLost);
				}
				catch
				{
					Messenger.Instance.OnDaltalorConnectionLost();
				}
			}
		}

		private static void OnSipConnectionLost()
		{
			OnConnectionLost(AccountType.Daltalor);
		}

		/// <summary>
		/// Compares the response case-insensitively; "$" in the messages is replaced by the account
		/// type name. Any response not listed counts as success, and the contact views are
		/// refreshed afterwards in every case.
		/// </summary>
		public static void OnFederatedLoginResponse(AccountType type, string response)
		{
			switch (response.ToLower())
			{
				case "userlogout":
					break;

				case "sessiondisconected":
					string str = Messenger.Instance.Language.GetString("_Your connection to server si lost or you logged in from a different location");
					str = str.Replace("$", type.ToString());
					OkMessageBox form = new OkMessageBox(str, "Login");
					form.ShowDialog();
					// OnConnectionLost acts only for the Daltalor account, so for federated types
					// this call does nothing.
					OnConnectionLost(type);
					break;

				case "connectfailure":
					str = Messenger.Instance.Language.GetString("_ConnectFaiulure");
					str = str.Replace("$", type.ToString());
					new OkMessageBox(str, "Daltalor").ShowDialog();
					break;

				default:
					OnFederatedLoginSuccess(type);
					break;
			}

			Messenger.Instance.RefreshDisabled = false;
			Messenger.Instance.RefreshContactsTree();
			Messenger.Instance.UpdateLanguageFilterComboBox();
			Messenger.Instance.UpdateContactStatusImages();
		}

		public static void OnFederatedLoginSuccess(AccountType type)
		{
			Messenger.Instance.OnImLoginSuccess(type);
		}

		/// <summary>
		/// Refreshes the contact tree and language filter, and sets the settings manager's
		/// refreshFilter flag.
		/// </summary>
		public static void OnFederatedBuddylistReceived(AccountType type)
		{
			Messenger.Instance.RefreshDisabled = false;
			Messenger.Instance.RefreshContactsTree();
			Messenger.Instance.UpdateLanguageFilterComboBox();
			SettingsManager.Instance.refreshFilter = true;
		}

		public static void InitDaltalorCustomProtocol()
		{
			DaltalorCommProtocol.Init();
		}
	}
}
