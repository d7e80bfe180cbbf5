/*
 * Serves as the client's entry point, deciding from a named mutex and the command line whether to
 * run the login window, forward a browser request to an already running copy, or just wake that
 * copy. The arguments are stored in cmd_args before anything else, and the static query helpers
 * read them later; called before Main assigns it, they would throw on the null array. Named events
 * carry signals between processes: otherInstance wakes the running copy, and the firewall events
 * are only set here. restartApp records credentials and a flag, and Main reads them once the
 * message loop ends to relaunch the program.
 */
using System;
using System.Diagnostics;   //for Trace
using System.Threading;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;   //needed for DllImports 
using System.Resources;
using CustomMessageBox;
using Daltalor.BO;
using Convertor;

namespace Daltalor.Client
{
    internal static class Program
    {
        #region variables
        [DllImport("User32.DLL")]
        private static extern void PostQuitMessage(int nExitCode);

        internal static Color color1 = Color.White;
        internal static Color color2 = Color.FromArgb(34, 141, 185);
        internal static Color color3 = Color.RoyalBlue;
        internal static Color color4 = Color.White;

        internal static Font ErrorFontBold = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
        internal static Font ErrorFontRegular = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);


        /// <summary>
        /// Shared UI colours, fonts and settings strings used elsewhere in the client.
        /// </summary>
        internal static string separator = "|"; //separator used in registry values
        internal static string registry = @"HKEY_CURRENT_USER\Software\Fabrikam Soft\Daltalor"; //path of application 
        internal static string ForbiddenCharacters = ":+~\n"; //tree item name 

        internal static ResourceManager resourceManPng = null;
        internal static CultureInfo resourceCulturePng = null;
        internal static Version version = null;

        internal static string[] cmd_args = null;
        static string appPath = "";

        static bool needsRestart = false;
        static string restartUserName = "";
        static string restartPassword = "";
        static bool firewallStarted = false;

        /// <summary>
        /// Each event is created by NamedEvent.new_ under a fixed name, which lets separate
        /// processes find it; this class only ever sets them or polls them.
        /// </summary>
        static ManualResetEvent closeFirewallApp = NamedEvent.new_("DaltalorFirewallClose");
        static ManualResetEvent startFirewallApp = NamedEvent.new_("DaltalorFirewallStart");
        static ManualResetEvent endFirewallApp = NamedEvent.new_("DaltalorFirewallEnd");
        static ManualResetEvent otherInstance = NamedEvent.new_("DaltalorOtherInstance");

        /// <summary>
        /// Shared between Main, which starts reading or writes a request, and
        /// closeWebBrowserHandler, which closes it.
        /// </summary>
        static HandleWebBrowserRequests webBrowserHandler = new HandleWebBrowserRequests();



        #endregion


        #region functions


        #region public static bool shouldCheckForCrash()
        public static bool shouldCheckForCrash()
        {
            // Flag checks like this one scan every argument, so a switch is found at any position.
            foreach (string s in cmd_args)
            {
                if (s == "-ignorecrash") return false;
            }
            return true;
        }
        #endregion

        #region public static string cmdlineLanguage()
        public static string cmdlineLanguage()
        {
            string returnLang = "";
            // Only a "-lang" followed by another token counts; a trailing "-lang" is skipped, and
            // "" comes back when none is found.
            for (int i = 0; i < cmd_args.Length; i++)
            {
                string als = cmd_args[i];
                if (als == "-lang")
                {
                    if (i + 1 < cmd_args.Length)
                    {
                        returnLang = cmd_args[i + 1];
                        break;
                    }
                }
            }
            return returnLang;
        }
        #endregion

        #region public static bool isDaltalorTestRunning()
        public static bool isDaltalorTestRunning()
        {
            foreach (string s in cmd_args)
            {
                if (s == "-noaloniatestrunning") return false;
            }
            return true;
        }
        #endregion

        #region public static bool checkNewVersion()
        public static bool checkNewVersion()
        {
            foreach (string s in cmd_args)
            {
                if (s == "-nocheckver") return false;
            }
            return true;
        }
        #endregion

        #region public static bool hasUsernameAndPasswInCmdLine(ref string username, ref string passw)
        /// <summary>
        /// Check if the user has given the username and the password in the commandline
        /// </summary>
        /// <param name="username">username string</param>
        /// <param name="passw">password string</param>
        /// <returns>
        /// returns true is if the username, password and the other argument -user is provided. Otherwise
        /// returns false
        /// </returns>
        public static bool hasUsernameAndPasswInCmdLine(ref string username, ref string passw)
        {
            username = "";
            passw = "";
            // Both outputs are cleared first, so a false result always leaves them empty.
            for (int i = 0; i < cmd_args.Length; i++)
            {
                string als = cmd_args[i];
                if (als == "-user")
                {
                    // Needs two tokens after "-user". For example, "-user @ secret" gives username
                    // "" and passw "secret" and returns true, because "@" stands for an empty
                    // value.
                    if (i + 2 < cmd_args.Length)
                    {
                        username = cmd_args[i + 1];
                        passw = cmd_args[i + 2];
                        if (username == "@") username = "";
                        if (passw == "@") passw = "";
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region public static bool hasWebBrowserCommand()
        /// <summary>
        /// Checks if the browser command sent in
        /// </summary>
        /// <returns></returns>
        public static bool hasWebBrowserCommand()
        {
            foreach (string s in cmd_args)
            {
                // A substring match, so "browser/" anywhere inside any argument counts.
                if (s.IndexOf("browser/") >= 0)
                    return true;
            }

            return false;
        }
        #endregion

        #region needsWakeUp()
        public static bool needsWakeUp()
        {
            // A zero timeout only polls without blocking. Resetting after a hit makes each wake
            // signal from a second instance get reported once.
            bool status = otherInstance.WaitOne(0, false);
            if (status)
                otherInstance.Reset();

            return status;
        }
        #endregion

        #region public static bool ignoreWebBrowserCommands()
        public static bool ignoreWebBrowserCommands()
        {
            foreach (string s in cmd_args)
            {
                if (s == "-nobrowser")
                    return true;
            }

            return false;
        }
        #endregion

        #region public static bool isVista()
        public static bool isVista()
        {
            OperatingSystem os = Environment.OSVersion;
            // Any 6.x version counts, including Windows 7 and 8, which also report major version
            // 6.
            return (os.Version.Major == 6);
        }
        #endregion

        #region public static string AppPath()
        public static string AppPath()
        {
            return appPath;
        }
        #endregion

        #region public static void startFirewall()
        /// <summary>
        /// This function starts the Windows External Firewall application. 
        /// The implementation is done through the use of switching according to the Operating System version.
        /// </summary>
        public static void startFirewall()
        {
            // The flag limits launching the helper process to once per run, while startFirewallApp
            // is set on every call, even when the launch threw and the error was swallowed.
            if (!firewallStarted)
            {
                firewallStarted = true;

                //based on the operating system version, we can use two applications to start the windows firewall
                string fw = "";

                if (isVista())
                {
                    fw = "aloniavistafirewall.exe";
                }
                else
                {
                    fw = "aloniaxpfirewall.exe";
                }
                try
                {
                    System.Diagnostics.Process.Start(fw);
                }
                catch (Exception)
                {
                }
            }
            startFirewallApp.Set();
        }
        #endregion

        #region public static void stopFirewall()
       /// <summary>
       /// This function stops the Windows External Firewall application.
       /// </summary>
        public static void stopFirewall()
        {
            endFirewallApp.Set();
        }

        public static void closeFirewall()
        {
            closeFirewallApp.Set();
        }
        #endregion

        #region public static void restartApp()
        /// <summary>
        /// This function restarts the application. 
        /// But it creates a process
        /// </summary>
        public static void restartApp()
        {
            // The credentials are kept in static fields so that Main can still pass them to the
            // new process after DoExit has shut the message loop down.
            restartUserName = BO.Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
            restartPassword = BO.Communication.Settings.Credentials[(int)AccountType.Daltalor].Password;

            needsRestart = true;
            Messenger.Instance.DoExit();
        }
        #endregion

        #region public static void doEventsForPeriod(int ms)
        public static void doEventsForPeriod(int ms)
        {
            // Spins without sleeping, pumping window messages until the deadline passes, so the UI
            // keeps responding while the caller waits; zero or negative ms returns at once.
            DateTime dt = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < dt)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }
        #endregion

        #region public static void closeWebBrowserHandler()
        public static void closeWebBrowserHandler()
        {
            webBrowserHandler.Close();
        }
        #endregion

        #region public static void ExitProgram()
        public static void ExitProgram()
        {
            //Hard Core Exit: Overide WM_QUIT
            //----------------------------------
            //We are doing this to work around a '.Net Remoting' bug
            //you have to send a second Quit message...
            //-----------------------------------
            PostQuitMessage(1);
        }
        #endregion

        #region private static string quoteArgument(string value)
        private static string quoteArgument(string value)
        {
            // Follows the usual Windows argument-parsing rules. Backslashes are counted and only
            // written once it is known what follows them. Before a quote they are doubled plus one
            // escape, so a\"b becomes "a\\\"b". At the end they are doubled so the closing quote
            // stays unescaped, so C:\d\ becomes "C:\d\\". Null or empty becomes "".
            if (value == null) value = "";
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                sb.Append(ch);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
        #endregion

        #region Main
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The current directory is captured, not the executable's folder, so AppPath depends
            // on how the process was launched.
            appPath = System.IO.Directory.GetCurrentDirectory();
            /**
             * Retrieveing cmd line args 
             */
            cmd_args = args;
            if (cmdlineLanguage() != "")
            {
                //using as the default language
                cmdlineLanguage();
            }

            //Checking if the user and password credentials are in the command line.
            string username = "";
            string password = "";
            // Explicit credentials let a second copy show its own login even while another copy
            // holds the mutex.
            bool userAndPassword = hasUsernameAndPasswInCmdLine(ref username, ref password);

            //checking for the general mutex.
            bool daltalorMutex;
          
            try
            {
                // Asks for initial ownership of the named mutex. daltalorMutex is true only for the
                // first running copy, and later copies use it to decide whether to show the login
                // window.
                using (Mutex mutex = new Mutex(true, "Daltalor", out daltalorMutex))
                {
                    // A browser command always turns off the credential path, so this copy only
                    // forwards the request. It reads requests itself only when it is the first
                    // copy, and "-nobrowser" was not given.
                    if (hasWebBrowserCommand())
                    {
                        userAndPassword = false;
                        //means that it is already running and we must do something
                        if (daltalorMutex && !ignoreWebBrowserCommands())
                        {
                            webBrowserHandler.StartRead();
                        }
                        // Only the first argument is forwarded as the request.
                        webBrowserHandler.WriteRequest(args[0]);
                    }

                    // Runs the login window when this is the first copy or credentials were given;
                    // any other copy just signals otherInstance, which the running copy picks up
                    // through needsWakeUp.
                    if (daltalorMutex || userAndPassword)
                    {
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                        if (!ignoreWebBrowserCommands())
                        {
                            //web browser handling
                            webBrowserHandler.StartRead();
                        }
                        System.Windows.Forms.Application.Run(LoginDialog.Instance);
                        // Keeps the mutex referenced until Application.Run returns, so it stays
                        // held for the whole session.
                        GC.KeepAlive(mutex);
                    }
                    else
                    {
                        otherInstance.Set();
                    }
                }
                // The relaunch happens after the using block has released the mutex, so the new
                // process can become the first copy. The quoted credentials are read back by
                // hasUsernameAndPasswInCmdLine.
                if (needsRestart)
                {
                    string param = "-user " + quoteArgument(restartUserName) + " " + quoteArgument(restartPassword);
                    System.Diagnostics.Process.Start("Daltalor.exe", param);
                }
            }
            catch (Exception ex)
            {
                // Any startup failure is traced at Verbose level and shown to the user with the
                // full exception text.
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                new MessageDetails(MessageType.Error, "Critical error starting Daltalor. Please check detailed information.",
                    ex.ToString());
            }
        }
        #endregion

        #endregion
    }
}
