using System;
using System.Diagnostics;
using AxXMPPCOMMLib;
using AxSIPCOMMLib;
using AxFEDIMLib;

namespace Daltalor.BO
{
    /// <summary>
    /// Holds the settings, the three engine controls and the managers built on them. The engines
    /// and managers exist from first use, so handlers can be wired before any login.
    /// </summary>
    public static class Communication
    {
        public static boSettings Settings;
        public static AxXmppComm Xmpp = new AxXmppComm();
        public static AxSipComm Sip = new AxSipComm();
        public static AxFedIMControl FedIM = new AxFedIMControl();
        public static Daltalor.NewCall.CallHelper CallHelper = new Daltalor.NewCall.CallHelper(Sip);
        public static ContactsManagerOld Contacts = new ContactsManagerOld();
        public static MessagesManager Messenger = new MessagesManager();

        /// <summary>
        /// Raised by OnErrorMessage with the exception as sender.
        /// </summary>
        public static event EventHandler ErrorMessage;

        public class TransmitEventArgs : EventArgs
        {
            /// <summary>
            /// Index into Settings.Credentials.
            /// </summary>
            public enum AccountType { Messenger = (int)BO.AccountType.Daltalor }
        }

        /// <summary>
        /// Fresh default settings; the caller sets the path and loads the user's file.
        /// </summary>
        public static void InitSettings()
        {
            Settings = new boSettings();
            Settings.Init();
        }

        /// <summary>
        /// Starts logging into logPath once and configures the XMPP engine from the settings.
        /// </summary>
        public static void Init(string logPath)
        {
            if (boUtils.traceLog == null)
                boUtils.SetTrace(logPath);
            Messenger.Init();
        }

        /// <summary>
        /// Signs out of the federated accounts, XMPP and SIP.
        /// </summary>
        public static void LogoutDaltalor()
        {
            // Each sign-out is tried even when an earlier one fails; the wrappers log the failure.
            foreach (Credential cred in Settings.Credentials)
                if (cred != null && cred.SignIn && cred.AccountType != AccountType.Daltalor && cred.AccountType != AccountType.PSTN)
                    try { Messenger.IMLogout((int)cred.AccountType); } catch (Exception) { }
            try { Messenger.XmppLogout(); } catch (Exception) { }
            CallHelper.Logout();
        }

        public static bool HasCamera()
        {
            return CallHelper.HasCamera();
        }

        public static void OnErrorMessage(Exception ex, EventArgs e)
        {
            Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Error, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
            if (ErrorMessage != null)
                ErrorMessage(ex, e);
        }
    }
}
