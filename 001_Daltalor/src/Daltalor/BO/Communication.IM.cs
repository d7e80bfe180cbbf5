/*
 * Connects the messenger to the federated IM engine and turns its events into the messenger's own
 * login-response and chat-message calls. initializeFedIMEvents wires the five engine events, and
 * IMLogin and IMLogout drive the engine. The connect, failure and disconnect handlers share
 * OnImLogin, which stores the sign-in flag in the account's Credential and reports a four-slot
 * response. The imLoggingOut list is the state shared between IMLogout and the disconnect handler:
 * it tells a requested sign-out apart from a dropped session.
 */
using System;
using System.Diagnostics;
using AxFEDIMLib;

namespace Daltalor.BO
{
    /// <summary>
    /// The federated IM side (Yahoo, MSN, AIM, Google Talk) over Communication.FedIM. Every event
    /// payload is an object array: [0] account type, [1] own user id, then the event's values.
    /// </summary>
    public partial class MessagesManager
    {
        // accounts whose sign-out was asked for here, so their disconnect is not a lost session
        private System.Collections.Generic.List<int> imLoggingOut = new System.Collections.Generic.List<int>();

        private void initializeFedIMEvents()
        {
            // Each handler is removed before it is added, so calling this setup more than once
            // still leaves one subscription per event and one callback per engine event.
            Communication.FedIM.OnSessionConnectSuccess -= FedIM_OnSessionConnectSuccess;
            Communication.FedIM.OnSessionConnectSuccess += FedIM_OnSessionConnectSuccess;
            Communication.FedIM.OnSessionConnectFailure -= FedIM_OnSessionConnectFailure;
            Communication.FedIM.OnSessionConnectFailure += FedIM_OnSessionConnectFailure;
            Communication.FedIM.OnSessionDisconnected -= FedIM_OnSessionDisconnected;
            Communication.FedIM.OnSessionDisconnected += FedIM_OnSessionDisconnected;
            Communication.FedIM.OnSessionMessageReceive -= FedIM_OnSessionMessageReceive;
            Communication.FedIM.OnSessionMessageReceive += FedIM_OnSessionMessageReceive;
            Communication.FedIM.OnMailNotification -= FedIM_OnMailNotification;
            Communication.FedIM.OnMailNotification += FedIM_OnMailNotification;
        }

        public void IMLogin(string sUserName, string sPassword, int type)
        {
            try
            {
                // A fresh login clears any pending sign-out mark for this account, so a later drop
                // of this new session is reported as "sessiondisconected" and not as "userlogout".
                imLoggingOut.Remove(type);
                Communication.FedIM.Login(type, sUserName, sPassword);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public void IMLogout(int type)
        {
            try
            {
                // The flag is cleared before the engine is asked to log out, so LogoutDaltalor and
                // other SignIn readers see the account as signed out even if Logout throws.
                Communication.Settings.Credentials[type].SignIn = false;
                // The mark is added before Logout runs, so a disconnect event that fires during
                // the Logout call already finds it.
                imLoggingOut.Add(type);
                Communication.FedIM.Logout(type);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                throw ex;
            }
        }

        public bool IsCloseToLoginTime(ZenvaBex.AccountType type)
        {
            // Converts the ZenvaBex account type to this namespace's AccountType by its integer
            // value, then calls the overload that takes that type.
            return IsCloseToLoginTime((AccountType)type);
        }

        public bool IsFederatedOfflineMessage(ZenvaBex.AccountType type)
        {
            return IsFederatedOfflineMessage((AccountType)type);
        }

        // ImLogginResponse carries {type, user, "", response}; the response is "connectfailure",
        // "sessiondisconected", "userlogout" or anything else for a successful sign-in.
        private void OnImLogin(object v, bool signedIn, string response)
        {
            // The engine payload is [account type, own user id, ...]; only those first two slots
            // are read here.
            object[] args = (object[])v;
            int type = Convert.ToInt32(args[0]);
            Communication.Settings.Credentials[type].SignIn = signedIn;
            OnImLogginResponse(new object[] { type, args[1], "", response }, null);
        }

        private void FedIM_OnSessionConnectSuccess(object sender, _IFedIMControlEvents_OnSessionConnectSuccessEvent e)
        {
            try { OnImLogin(e.v, true, "connected"); }
            catch (Exception ex) { Communication.OnErrorMessage(ex, null); }
        }

        private void FedIM_OnSessionConnectFailure(object sender, _IFedIMControlEvents_OnSessionConnectFailureEvent e)
        {
            try { OnImLogin(e.v, false, "connectfailure"); }
            catch (Exception ex) { Communication.OnErrorMessage(ex, null); }
        }

        private void FedIM_OnSessionDisconnected(object sender, _IFedIMControlEvents_OnSessionDisconnectedEvent e)
        {
            try
            {
                int type = Convert.ToInt32(((object[])e.v)[0]);
                // Remove returns true only when the account had a pending sign-out mark, and it
                // uses that mark up. A requested logout gives "userlogout"; any other drop gives
                // "sessiondisconected".
                OnImLogin(e.v, false, imLoggingOut.Remove(type) ? "userlogout" : "sessiondisconected");
            }
            catch (Exception ex) { Communication.OnErrorMessage(ex, null); }
        }

        private void FedIM_OnSessionMessageReceive(object sender, _IFedIMControlEvents_OnSessionMessageReceiveEvent e)
        {
            try
            {
                // Same layout as an XMPP chat message: type, sender, own id, text.
                object[] args = (object[])e.v;
                // The engine sends [type, own id, sender, text]; slots 1 and 2 are swapped to give
                // the chat layout [type, sender, own id, text].
                OnChatMessageReceived(new object[] { Convert.ToInt32(args[0]), args[2], args[1], args[3] }, null);
            }
            catch (Exception ex) { Communication.OnErrorMessage(ex, null); }
        }

        private void FedIM_OnMailNotification(object sender, _IFedIMControlEvents_OnMailNotificationEvent e)
        {
            // The mail payload is passed on unchanged.
            OnEmailEvent(e.v, null);
        }
    }
}
