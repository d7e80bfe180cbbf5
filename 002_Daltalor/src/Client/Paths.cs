/*
 * Holds the client's folder layout and web addresses as static state, and checks the environment
 * before the client runs. The static constructor fixes the folders once: program resources under
 * the startup folder, and logs, users, contacts and version data under the roaming
 * application-data folder. Most addresses are plain get/set properties, while UrlDaltalorDownload
 * builds a setup link from the base address, the OS check and the UI language. CheckConnections
 * probes the XMPP, SIP and STUN servers and looks for the manifest file, stopping at the first
 * failure. CheckAllPaths creates any folder that is missing.
 */
using System.Windows.Forms;
using System;
using System.Diagnostics;
using System.IO;
using System.Data.SqlClient;
using Daltalor.BO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Daltalor.Client
{
    internal static class Paths
    {
        /// <summary>
        /// Every folder path ends in a backslash, so subfolder and file names are appended
        /// directly, as in pathStartUp + manifest.
        /// </summary>
        static string pathStartUp;
        static string pathRoot;
        static string pathLogs;
        static string pathUsers;
        static string pathHistory;
        static string pathResources;
        static string pathAvatars;

        /// <summary>
        /// Base site address; UrlDaltalorDownload appends a relative path to it with no separator,
        /// so it must keep its trailing slash.
        /// </summary>
        static string urlDaltalor;
        static string urlDaltalorHomeRo;
        static string urlDaltalorHomeEn;
        static string urlDaltalorHowDoIro;
        static string urlDaltalorHowDoIen;
        static string urlDaltalorForgotPassword_RO;
        static string urlDaltalorForgotPassword_EN;
        static string urlDaltalorGetUser_RO;
        static string urlDaltalorGetUser_EN;
        static string urlDaltalorAdvertising;
        static string urlDaltalorRss;
        static string urlDaltalorStartPage_RO;
        static string urlDaltalorStartPage_EN;
        static string urlRadioRss;
        static string urlDaltalorStart;
        static string urlDaltalorBuyCredit_RO;
        static string urlDaltalorBuyCredit_EN;
        static string urlDaltalorHistoryCalls_RO;
        static string urlDaltalorHistoryCalls_EN;
        static string urlDaltalorGetPhoneNumber_RO;
        static string urlDaltalorGetPhoneNumber_EN;
        static string urlDaltalorHistorySMSs_RO;
        static string urlDaltalorHistorySMSs_EN;
        static string urlDaltalorUpdate;
        /// <summary>
        /// versions and web lie under the logs folder. manifest and launcher are bare file names;
        /// CheckConnections resolves manifest against the startup folder.
        /// </summary>
        static string versions;
        static string web;
        static string launcher;
        static string manifest;

        internal static string Manifest
        {
            get { return manifest; }
        }

        internal static string Launcher
        {
            get { return launcher; }
        }

        internal static string Web
        {
            get { return web; }
        }

        internal static string Versions
        {
            get { return versions; }
        }

        /// <summary>
        /// Runs once, before the first use of any member. Every derived path is computed here from
        /// the values at that moment. A later assignment to PathLogs changes only PathLogs: Users,
        /// Contacts, Versions and Web stay where they were.
        /// </summary>
        static Paths()
        {
            // Application.StartupPath has no trailing separator, so one is added here.
            pathStartUp = Application.StartupPath + "\\";

            pathRoot = pathStartUp;
            // Logs go under the roaming per-user application-data folder, for example
            // ...\AppData\Roaming\Daltalor\Logs\, apart from the program folder.
            pathLogs = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Daltalor\\Logs\\";
            pathUsers = pathLogs + "Users\\";
            pathHistory = pathLogs + "Contacts\\";
            pathResources = pathRoot + "Resources\\";
            pathAvatars = pathResources + "Avatars\\";

            urlDaltalor = "http://www.daltalor.example/";
            urlDaltalorHomeRo="";
            urlDaltalorHomeEn="";
            urlDaltalorHowDoIro="";
            urlDaltalorHowDoIen="";
            urlDaltalorForgotPassword_RO="";
            urlDaltalorForgotPassword_EN="";
            urlDaltalorGetUser_RO="";
            urlDaltalorGetUser_EN="";
            urlDaltalorAdvertising="";
            urlDaltalorRss="";
            urlDaltalorStartPage_RO="";
            urlDaltalorStartPage_EN="";
            urlRadioRss="";
            urlDaltalorStart="";
            urlDaltalorBuyCredit_RO="";
            urlDaltalorBuyCredit_EN = "";
            urlDaltalorHistoryCalls_RO = "";
            urlDaltalorHistoryCalls_EN = "";
            urlDaltalorGetPhoneNumber_RO = "";
            urlDaltalorGetPhoneNumber_EN = "";
            urlDaltalorHistorySMSs_RO = "";
            urlDaltalorHistorySMSs_EN = "";
            urlDaltalorUpdate="";
            
            // Derived from the logs folder, e.g. "...\Daltalor\Logs\" gives
            // "...\Daltalor\Logs\Versions\" and then "...\Versions\Web\".
            versions = PathLogs + "Versions\\";
            // This must follow the versions assignment, because Versions reads that field; in the
            // other order web would be built from null and become just "Web\".
            web = Versions + "Web\\";
            launcher = "Launcher.exe";
            manifest = "Manifest.xml";
        }

        internal static string PathStartUp
        {
            get { return pathStartUp; }
        }

        internal static string PathRoot
        {
            get { return pathRoot; }
        }

        internal static string PathLogs
        {
            get { return pathLogs; }
            set { pathLogs = value; }
        }

        internal static string PathUsers
        {
            get { return pathUsers; }
        }

        internal static string PathHistory
        {
            get { return pathHistory; }
        }

        internal static string PathResources
        {
            get { return pathResources; }
        }

        /// <summary>
        /// Custom emoticons use the Resources folder itself, with no subfolder of their own, so
        /// CheckAllPaths needs no separate entry for them.
        /// </summary>
        internal static string PathCustomEmoticons
        {
            get { return PathResources; }
        }

        internal static string PathAvatars
        {
            get { return pathAvatars; }
        }

        internal static string UrlDaltalor
        {
            get { return urlDaltalor; }
            set { urlDaltalor = value; }
        }

        /// <summary>
        /// Each _RO/_EN pair is two independent fields. Nothing in this class picks one by
        /// language, and ShortLanguage is private, so whoever reads these properties chooses the
        /// variant.
        /// </summary>
        public static string UrlDaltalorHowDoI_RO
        {
            get { return urlDaltalorHowDoIro; }
            set { urlDaltalorHowDoIro = value; }
        }

        public static string UrlDaltalorHowDoI_EN
        {
            get { return urlDaltalorHowDoIen; }
            set { urlDaltalorHowDoIen = value; }
        }

        public static string UrlDaltalorHome_RO
        {
            get { return urlDaltalorHomeRo; }
            set { urlDaltalorHomeRo = value; }
        }

        public static string UrlDaltalorHome_EN
        {
            get { return urlDaltalorHomeEn; }
            set { urlDaltalorHomeEn = value; }
        }

        /// <summary>
        /// Reduces the UI language to "en" or "ro". A null Language gives "ro". Otherwise the
        /// culture's two-letter ISO name is compared case-insensitively: en-GB gives "en", while
        /// de-DE gives "de", which falls back to "ro".
        /// </summary>
        private static string ShortLanguage
        {
            get
            {
                string language;
                if (Messenger.Instance.Language == null)
                    return "ro";
                else
                    language = Messenger.Instance.Language.GetCultureInfo().TwoLetterISOLanguageName;
                if (language.ToLower() == "en" || language.ToLower() == "ro")
                    language = language.ToLower();
                else
                    language = "ro";
                return language.ToLower();
            }
        }

        /// <summary>
        /// Rebuilt on every read from the current base address, OS check and language. For example,
        /// a base ending in "/" on Vista with English gives base +
        /// "downloads/daltalor-setup-vista-en.exe". On another OS with Romanian it gives base +
        /// "downloads/daltalor-setup-ro.exe".
        /// </summary>
        internal static string UrlDaltalorDownload
        {
            get
            {
                string url = urlDaltalor + "downloads/daltalor-setup-";
                if (Program.isVista())
                    url += "vista-";
                url += ShortLanguage;
                url += ".exe";
                return url;
            }
        }

        internal static string UrlDaltalorBuyCredit_EN
        {
            get { return urlDaltalorBuyCredit_EN; }
            set { urlDaltalorBuyCredit_EN = value; }
        }

        internal static string UrlDaltalorBuyCredit_RO
        {
            get { return urlDaltalorBuyCredit_RO; }
            set { urlDaltalorBuyCredit_RO = value; }
        }

        internal static string UrlDaltalorHistoryCalls_RO
        {
            get { return urlDaltalorHistoryCalls_RO; }
            set { urlDaltalorHistoryCalls_RO = value; }
        }

        internal static string UrlDaltalorHistoryCalls_EN
        {
            get { return urlDaltalorHistoryCalls_EN; }
            set { urlDaltalorHistoryCalls_EN = value; }
        }

        internal static string UrlDaltalorHistorySMSs_RO
        {
            get { return urlDaltalorHistorySMSs_RO; }
            set { urlDaltalorHistorySMSs_RO = value; }
        }

        internal static string UrlDaltalorHistorySMSs_EN
        {
            get { return urlDaltalorHistorySMSs_EN; }
            set { urlDaltalorHistorySMSs_EN = value; }
        }

        internal static string UrlDaltalorGetPhoneNumber_EN
        {
            get { return urlDaltalorGetPhoneNumber_EN; }
            set { urlDaltalorGetPhoneNumber_EN = value; }
        }

        internal static string UrlDaltalorGetPhoneNumber_RO
        {
            get { return urlDaltalorGetPhoneNumber_RO; }
            set { urlDaltalorGetPhoneNumber_RO = value; }
        }

        internal static string UrlDaltalorForgotPassword_EN
        {
            get { return urlDaltalorForgotPassword_EN; }
            set { urlDaltalorForgotPassword_EN = value; }
        }

        internal static string UrlDaltalorForgotPassword_RO
        {
            get { return urlDaltalorForgotPassword_RO; }
            set { urlDaltalorForgotPassword_RO = value; }
        }

        internal static string UrlDaltalorGetUser_EN
        {
            get { return urlDaltalorGetUser_EN; }
            set { urlDaltalorGetUser_EN = value; }
        }

        internal static string UrlDaltalorGetUser_RO
        {
            get { return urlDaltalorGetUser_RO; }
            set { urlDaltalorGetUser_RO = value; }
        }

        internal static string UrlDaltalorRss
        {
            get { return urlDaltalorRss; }
            set { urlDaltalorRss = value; }
        }

        internal static string UrlRadioRss
        {
            get { return urlRadioRss; }
            set { urlRadioRss = value; }
        }

        internal static string UrlDaltalorAdvertising
        {
            get { return urlDaltalorAdvertising; }
            set { urlDaltalorAdvertising = value; }
        }

        internal static string UrlDaltalorStart
        {
            get { return urlDaltalorStart; }
            set { urlDaltalorStart = value; }
        }

        internal static string UrlDaltalorUpdate
        {
            get { return urlDaltalorUpdate; }
            set { urlDaltalorUpdate = value; }
        }

        internal static string UrlDaltalorStartPage_EN
        {
            get { return urlDaltalorStartPage_EN; }
            set { urlDaltalorStartPage_EN = value; }
        }

        internal static string UrlDaltalorStartPage_RO
        {
            get { return urlDaltalorStartPage_RO; }
            set { urlDaltalorStartPage_RO = value; }
        }

        /// <summary>
        /// Returns true only when every check that runs passes. With an HTTP proxy configured, all
        /// probes and the manifest check are skipped and the result is true. The checks run in a
        /// fixed order: XMPP, SIP, STUN, then the manifest. The first failure builds one error
        /// MessageDetails and returns false, so later checks never run.
        /// </summary>
        internal static bool CheckConnections()
        {
            FileInfo fileInfo;
            try
            {
                if (!Daltalor.BO.Communication.Settings.UseHttpProxy)
                {
                    // A null or empty transport mode is written back into the shared settings as
                    // "TCP", so later readers of that setting see TCP as well.
                    if (Daltalor.BO.Communication.Settings.XmppTransportMode == null || Daltalor.BO.Communication.Settings.XmppTransportMode == "")
                        Daltalor.BO.Communication.Settings.XmppTransportMode = "TCP";
                    // Only the exact, case-sensitive values "UDP" and "TCP" are matched. Any other
                    // value skips the XMPP probe and goes straight on to SIP.
                    switch (Daltalor.BO.Communication.Settings.XmppTransportMode)
                    {
                        case "UDP":
                            if (!Utils.CheckUDPConnection(Daltalor.BO.Communication.Settings.XmppIp, Daltalor.BO.Communication.Settings.XmppPort))
                            {
                                new MessageDetails(MessageType.Error, "Daltalor " + Messenger.Instance.Language.GetString("_server unreachable"), "Cannot connect on XMPP server using UDP protocol.");
                                return false;
                            }
                            break;
                        case "TCP":
                            if (!Utils.CheckTCPConnection(Daltalor.BO.Communication.Settings.XmppIp, Daltalor.BO.Communication.Settings.XmppPort))
                            {
                                new MessageDetails(MessageType.Error, "Daltalor " + Messenger.Instance.Language.GetString("_server unreachable"), "Cannot connect on XMPP server using TCP protocol.");
                                return false;
                            }
                            break;
                    }
                    // SIP is probed over UDP whatever the XMPP transport mode is.
                    if (!Utils.CheckUDPConnection(Daltalor.BO.Communication.Settings.SipIP, Daltalor.BO.Communication.Settings.SipPort))
                    {
                        new MessageDetails(MessageType.Error, "Daltalor " + Messenger.Instance.Language.GetString("_server unreachable"), "Cannot connect on SIP server using UDP protocol.");
                        return false;
                    }
                    if (!Utils.CheckUDPConnection(Daltalor.BO.Communication.Settings.AfwdIP, Daltalor.BO.Communication.Settings.StunAfwdPort))
                    {
                        new MessageDetails(MessageType.Error, "Daltalor " + Messenger.Instance.Language.GetString("_server unreachable"), "Cannot connect on STUN server using UDP protocol.");
                        return false;
                    }
                    // The manifest is looked for in the startup folder, not in the logs or
                    // Versions folders, and only its existence is checked.
                    fileInfo = new FileInfo(pathStartUp + manifest);
                    if (!fileInfo.Exists)
                    {
                        new MessageDetails(MessageType.Error, manifest + "Daltalor " + Messenger.Instance.Language.GetString("_not found"), "File not exits!");
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the probes, the settings or the message lookup ends here, for
                // example a null Messenger.Instance.Language while a failure message is being
                // built. It is traced only at verbose level and becomes false, and no
                // MessageDetails is built.
                Trace.WriteLineIf(boUtils.traceSwitch.TraceVerbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Creates each missing folder in turn: logs, its Users and Contacts subfolders, Resources,
        /// Avatars, then Versions and its Web subfolder. DirectoryInfo.Create also creates missing
        /// parents, and existing folders are left as they are. The first failure, such as denied
        /// write access, skips every folder after it.
        /// </summary>
        internal static void CheckAllPaths()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(PathLogs.ToString());
                if (!di.Exists)
                {
                    di.Create();
                }

                di = new DirectoryInfo(PathUsers.ToString());
                if (!di.Exists)
                {
                    di.Create();
                }

                di = new DirectoryInfo(PathHistory.ToString());
                if (!di.Exists)
                {
                    di.Create();
                }

                di = new DirectoryInfo(PathResources.ToString());
                if (!di.Exists)
                {
                    di.Create();
                }

                di = new DirectoryInfo(PathAvatars.ToString());
                if (!di.Exists)
                {
                    di.Create();
                }

                di = new DirectoryInfo(Versions.ToString());
                if (!di.Exists)
                {
                    di.Create();
                }

                di = new DirectoryInfo(Web.ToString());
                if (!di.Exists)
                {
                    di.Create();
                }
            }
            catch (Exception f)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.TraceVerbose, boUtils.FormatTrace(new StackTrace(0, true), "Paths error - " + f.Message));
                // The failure is shown through a MessageDetails carrying the full exception text
                // and stack trace. The method still returns normally, so callers cannot tell that
                // creation failed.
                new MessageDetails(MessageType.Error, f.ToString(), f.StackTrace);
            }
        }
    }
}
