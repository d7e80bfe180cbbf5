// Stand-in for the native federated IM control (FEDIMLib FedIMControl, hosted by AxFEDIMLib.AxFedIMControl): Yahoo (2),
// MSN (3), AOL (4) and Google Talk (5) accounts sign in, keep buddies and exchange messages and presence through the
// stand-in server (stubs/Server, XmppPart.cs) at the XMPP engine's server address; each network is kept apart there.
// Event payloads, object[] {type, own user id, ...}: OnSessionConnectSuccess/Failure, OnSessionDisconnected {type, user};
//   OnSessionBuddylistReceive {type, user, "group\nid:name:status\n...+group..."}; OnSessionIgnorelistReceive {type, user, object[] ids};
//   OnSessionBuddyStatusChanged {type, user, id, status}; OnSessionMessageReceive {type, user, from, text};
//   OnAddUserRequest {type, user, from, nick}; OnRemoteUserTyping {type, user, from, "1"|"0"};
//   OnMailNotification {type, user, from, mail service (yahoo, msn, aim, googletalk), subject}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using FEDIMLib;

namespace Daltalor.StandIns
{
    [Guid("A8858DFF-EF5E-4DA0-9A72-F1E55BD376CA"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class FedImEngine : StandInBase, IFedIMControl
    {
        class Session { public Link Link; public string User; public bool Ready; public Dictionary<string, string[]> Buddies = new Dictionary<string, string[]>(); public HashSet<string> Asking = new HashSet<string>(); }

        readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();

        static string Net(int type) { return type == 2 ? "yahoo" : type == 3 ? "msn" : type == 4 ? "aol" : type == 5 ? "gtalk" : "im" + type; }

        void Fire(Action<_IFedIMControlEvents> a) { Fire<_IFedIMControlEvents>(a); }

        void Send(int type, params object[] f)
        {
            Session s;
            if (sessions.TryGetValue(type, out s)) s.Link.Send(f);
        }

        public void Login(int nType, string bstrUserName, string bstrPassword)
        {
            lock (Sync)
            {
                Logout(nType);
                var s = new Session { User = bstrUserName };
                try { s.Link = new Link(XmppEngine.ServerHost, XmppEngine.ServerPort, f => Post(() => OnServer(nType, s, f)), () => Post(() => Lost(nType, s))); }
                catch (Exception) { Fire(e => e.OnSessionConnectFailure(new object[] { nType, bstrUserName })); return; }
                sessions[nType] = s;
                s.Link.Send("LOGIN", Net(nType), bstrUserName, bstrPassword, "");
            }
        }

        public void Logout(int nType)
        {
            lock (Sync)
            {
                Session s;
                if (!sessions.TryGetValue(nType, out s)) return;
                sessions.Remove(nType);
                s.Link.Send("BYE");
                s.Link.Close();
                Fire(e => e.OnSessionDisconnected(new object[] { nType, s.User }));
            }
        }

        void Lost(int type, Session s)
        {
            if (!sessions.ContainsKey(type) || sessions[type] != s) return; // signed out here: Logout told it
            sessions.Remove(type);
            Fire(e => e.OnSessionDisconnected(new object[] { type, s.User }));
        }

        void OnServer(int type, Session s, string[] f)
        {
            Func<int, string> a = i => i < f.Length ? f[i] : "";
            switch (f[0])
            {
                case "LOGIN":
                    if (a(1) == "1") Fire(e => e.OnSessionConnectSuccess(new object[] { type, s.User }));
                    else Fire(e => e.OnSessionConnectFailure(new object[] { type, s.User }));
                    break;
                case "ROSTER": s.Buddies[a(1)] = new[] { a(2), a(3).Split(',')[0], "Offline" }; break;
                case "RDEL": s.Buddies.Remove(a(1)); break;
                case "BLOCKS":
                    if (s.Ready) break;
                    s.Ready = true;
                    string list = string.Join("+", s.Buddies.GroupBy(b => b.Value[1]).Select(g => g.Key + "\n" + string.Join("\n", g.Select(b => b.Key + ":" + b.Value[0] + ":" + b.Value[2]))));
                    object[] ignored = a(1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Cast<object>().ToArray();
                    Fire(e => e.OnSessionBuddylistReceive(new object[] { type, s.User, list }));
                    Fire(e => e.OnSessionIgnorelistReceive(new object[] { type, s.User, ignored }));
                    break;
                case "PRES":
                    string status = a(2) == "unavailable" ? "Offline" : a(2);
                    if (s.Buddies.ContainsKey(a(1))) s.Buddies[a(1)][2] = status;
                    Fire(e => e.OnSessionBuddyStatusChanged(new object[] { type, s.User, a(1), status }));
                    break;
                case "SUBREQ":
                    s.Asking.Add(a(1));
                    Fire(e => e.OnAddUserRequest(new object[] { type, s.User, a(1), a(2) }));
                    break;
                case "MSG": Fire(e => e.OnSessionMessageReceive(new object[] { type, s.User, a(1), a(3) })); break;
                case "TYPING": Fire(e => e.OnRemoteUserTyping(new object[] { type, s.User, a(1), a(3) })); break;
                case "OFFMSG": Fire(e => e.OnSessionMessageReceive(new object[] { type, s.User, a(1), a(3) })); break;
                case "MAIL": Fire(e => e.OnMailNotification(new object[] { type, s.User, a(1), type == 4 ? "aim" : type == 5 ? "googletalk" : Net(type), a(2) })); break;
            }
        }

        public void SendMessage(int nType, string bstrTo, string bstrMessage) { Send(nType, "MSG", bstrTo, 0, bstrMessage, ""); }
        public void SetStatus(int nType, string bstrStatus, string bstrStatusText) { Send(nType, "PRES", bstrStatus, bstrStatusText); }
        public void RemoveBuddy(int nType, string bstrBuddy) { Send(nType, "DEL", bstrBuddy); }
        public void AcceptAddUser(int nType, string bstrUser, bool bAccept) { Send(nType, "SUBANS", bstrUser, bAccept ? "1" : "0"); }

        /// <summary>Adds the buddy (asking to see him) and lets him see this account; accepts his pending request.</summary>
        public void AddBuddy(int nType, string bstrBuddy, string bstrGroup)
        {
            Session s;
            if (!sessions.TryGetValue(nType, out s)) return;
            if (s.Asking.Remove(bstrBuddy.ToLowerInvariant())) s.Link.Send("SUBANS", bstrBuddy, "1");
            s.Link.Send("ADD", bstrBuddy, bstrBuddy, bstrGroup);
            s.Link.Send("ALLOW", bstrBuddy, "1");
        }
    }
}
