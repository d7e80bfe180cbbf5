// Stand-in for the native XMPP engine (XMPPCOMMLib XmppComm, hosted by AxXMPPCOMMLib.AxXmppComm): signs in, keeps the
// roster, presence, chats, offline messages, private data, block list and file transfers through the stand-in server
// (stubs/Server, XmppPart.cs) at the address SetServer gives. Event payloads (object[]):
//   OnChatMessage {chatId, fromJid, text, html}; OnMulticastMessage {chatId, fromJid, text, html, object[] participants};
//   OnTypingEvent {chatId, fromJid, "1"|"0"}; OnOfflineMessage {fromJid, msgId, text, time};
//   OnPrivateDataRetrieved {name, namespace, data}; GetContactResource -> {jid, state, status, avatar, "1"|"0" video}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using XMPPCOMMLib;

namespace Daltalor.StandIns
{
    [Guid("DCE1B615-5F18-4D7B-9D11-2FB74D8BCBC5"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class XmppEngine : StandInBase, IXmppComm
    {
        /// <summary>The server the last XMPP engine was pointed at (the federated IM stand-in uses it too).</summary>
        internal static string ServerHost = "127.0.0.1";
        internal static int ServerPort;

        class Item { public string Name = "", State = "unavailable", Status = "", Video = "0", Avatar = ""; public string[] Groups = new string[0]; public bool Sees, Pending, Allow, Blocked; }
        class Transfer { public string Fid, File, Partner, State = "request"; public int Size, Progress; public bool Inbound; public Stream Data; }

        readonly Dictionary<string, Item> roster = new Dictionary<string, Item>();
        readonly Dictionary<int, List<string>> chats = new Dictionary<int, List<string>>();
        readonly Dictionary<int, Transfer> transfers = new Dictionary<int, Transfer>();
        List<string> blocks = new List<string>();
        Link link;
        bool loggedIn, video;
        string user = "", state = "unavailable", status = "";
        int nextChat, nextFile;

        public void SetServer(string bstrServer, int nPort) { ServerHost = bstrServer; ServerPort = nPort; }

        public void Login(string bstrUserName, string bstrPassword, string bstrResource)
        {
            lock (Sync)
            {
                if (link != null) link.Close();
                user = bstrUserName;
                roster.Clear();
                try { link = new Link(ServerHost, ServerPort, f => Post(() => OnServer(f)), () => Post(Lost)); }
                catch (Exception) { link = null; Fire<_IXmppCommEvents>(s => s.OnLoginResponse(0)); return; }
                link.Send("LOGIN", "xmpp", bstrUserName, bstrPassword, bstrResource);
            }
        }

        public void Logout()
        {
            lock (Sync)
            {
                if (link != null) { link.Closed = true; link.Send("BYE"); link.Close(); } // closed first: the server ends the line on BYE
                link = null;
                loggedIn = false;
                state = "unavailable";
            }
        }

        public bool IsLoggedIn() { return loggedIn; }

        void Lost()
        {
            link = null;
            loggedIn = false;
            state = "unavailable";
            Fire<_IXmppCommEvents>(s => s.OnConnectionLost());
        }

        void Send(params object[] f)
        {
            if (link != null) link.Send(f);
        }

        string Jid(string id) { return id.Contains("@") || string.IsNullOrEmpty(Domain) ? id : id + "@" + Domain; }

        static string Key(string jid)
        {
            jid = (jid ?? "").Trim().ToLowerInvariant();
            int i = jid.IndexOfAny(new[] { '/', '@' });
            return i >= 0 ? jid.Substring(0, i) : jid;
        }

        Item Get(string jid)
        {
            Item it;
            return roster.TryGetValue(Key(jid), out it) ? it : null;
        }

        void OnServer(string[] f)
        {
            Func<int, string> a = i => i < f.Length ? f[i] : "";
            Item it = Get(a(1));
            int n;
            switch (f[0])
            {
                case "LOGIN":
                    loggedIn = a(1) == "1";
                    if (loggedIn && video) Send("VIDEO", "1");
                    if (loggedIn && !string.IsNullOrEmpty(Avatar)) Send("AVATAR", Avatar);
                    Fire<_IXmppCommEvents>(s => s.OnLoginResponse(loggedIn ? 1 : 0));
                    break;
                case "ROSTER":
                    it = it ?? (roster[Key(a(1))] = new Item());
                    it.Name = a(2);
                    it.Groups = a(3).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    it.Sees = a(4) == "1"; it.Pending = a(5) == "1"; it.Allow = a(6) == "1"; it.Blocked = a(7) == "1";
                    Fire<_IXmppCommEvents>(s => s.OnUpdateContactList());
                    break;
                case "RDEL":
                    roster.Remove(Key(a(1)));
                    Fire<_IXmppCommEvents>(s => s.OnUpdateContactList());
                    break;
                case "PRES":
                    if (it != null) { it.State = a(2); it.Status = a(3); it.Video = a(4); it.Avatar = a(5); }
                    Fire<_IXmppCommEvents>(s => s.OnUpdateContactState(Jid(a(1)), a(2)));
                    break;
                case "BLOCKS":
                    blocks = a(1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    Fire<_IXmppCommEvents>(s => s.OnUpdateBlockList());
                    break;
                case "SUBREQ": Fire<_IXmppCommEvents>(s => s.OnAddContactRequest(Jid(a(1)), a(2))); break;
                case "MSG":
                    int.TryParse(a(2), out n);
                    Join(n, a(1));
                    Fire<_IXmppCommEvents>(s => s.OnChatMessage(new object[] { n, Jid(a(1)), a(3), a(4) }));
                    break;
                case "MMSG":
                    int.TryParse(a(2), out n);
                    object[] parts = a(5).Split(',').Select(p => (object)Jid(p)).ToArray();
                    Fire<_IXmppCommEvents>(s => s.OnMulticastMessage(new object[] { n, Jid(a(1)), a(3), a(4), parts }));
                    break;
                case "TYPING":
                    int.TryParse(a(2), out n);
                    Fire<_IXmppCommEvents>(s => s.OnTypingEvent(new object[] { n, Jid(a(1)), a(3) }));
                    break;
                case "HEADLINE": Fire<_IXmppCommEvents>(s => s.OnHeadlineMessage(a(1), a(2))); break;
                case "OFFMSG": Fire<_IXmppCommEvents>(s => s.OnOfflineMessage(new object[] { Jid(a(1)), a(2), a(3), a(5) })); break;
                case "PRIV": Fire<_IXmppCommEvents>(s => s.OnPrivateDataRetrieved(new object[] { a(1), a(2), a(3) })); break;
                case "FILE":
                    n = ++nextFile;
                    int.TryParse(a(4), out int size);
                    transfers[n] = new Transfer { Fid = a(2), File = a(3), Partner = Jid(a(1)), Size = size, Inbound = true };
                    Fire<_IXmppCommEvents>(s => s.OnFileTransferRequest(n));
                    break;
                case "FACC": case "FDATA": case "FEND": case "FCANCEL":
                    var kv = transfers.FirstOrDefault(t => t.Value.Fid == a(1));
                    if (kv.Value != null) OnTransfer(kv.Key, kv.Value, f[0], a(2));
                    break;
            }
        }

        void Join(int chat, string id)
        {
            List<string> p;
            if (!chats.TryGetValue(chat, out p)) chats[chat] = p = new List<string>();
            if (!p.Contains(Jid(id))) p.Add(Jid(id));
        }

        void OnTransfer(int id, Transfer t, string cmd, string arg)
        {
            string was = t.State;
            if (cmd == "FACC" && arg == "1")
            {
                t.State = "sending";
                using (var fs = File.OpenRead(t.File))
                {
                    var buf = new byte[48 * 1024];
                    int r;
                    while ((r = fs.Read(buf, 0, buf.Length)) > 0) { Send("FDATA", t.Fid, Convert.ToBase64String(buf, 0, r)); t.Progress += r; }
                }
                Send("FEND", t.Fid);
                t.State = "send complete";
            }
            else if (cmd == "FACC") t.State = "request rejected";
            else if (cmd == "FDATA" && t.Data != null) { byte[] b = Convert.FromBase64String(arg); t.Data.Write(b, 0, b.Length); t.Progress += b.Length; t.State = "receiving"; }
            else if (cmd == "FEND" && t.Data != null) { t.Data.Close(); t.Data = null; t.State = "receive complete"; }
            else if (cmd == "FCANCEL") { if (t.Data != null) t.Data.Close(); t.Data = null; t.State = "disconnected"; }
            if (t.State != was) Fire<_IXmppCommEvents>(s => s.OnFileTransferUpdate(id));
        }

        public int CreateChatSession() { lock (Sync) { chats[++nextChat] = new List<string>(); return nextChat; } }
        public object GetChatSessionParticipants(int nChatId) { List<string> p; return chats.TryGetValue(nChatId, out p) ? p.Cast<object>().ToArray() : new object[0]; }
        public void SendChatMessage(int nChatId, string bstrJid, string bstrMessage) { SendChatMessageHTML(nChatId, bstrJid, bstrMessage, ""); }
        public void SendChatMessageHTML(int nChatId, string bstrJid, string bstrMessage, string bstrHtml) { lock (Sync) Join(nChatId, Key(bstrJid)); Send("MSG", bstrJid, nChatId, bstrMessage, bstrHtml); }
        public void SendMulticastMessage(int nChatId, object vJid, string bstrMessage) { SendMulticastMessageHTML(nChatId, vJid, bstrMessage, ""); }

        public void SendMulticastMessageHTML(int nChatId, object vJid, string bstrMessage, string bstrHtml)
        {
            var to = vJid is Array ? ((Array)vJid).Cast<object>().Select(Convert.ToString) : Convert.ToString(vJid).Split(',');
            Send("MMSG", nChatId, string.Join(",", to), bstrMessage, bstrHtml);
        }

        public void SendTypingEvent(int nChatId, string bstrJid, bool bStart) { Send("TYPING", bstrJid, nChatId, bStart ? "1" : "0"); }
        public void RetrieveOfflineMessage(string bstrJid) { Send("OFFLINE"); }
        public void RemoveOfflineMessage(string bstrJid, string bstrMsgId) { Send("OFFDEL", bstrMsgId); }
        public void RetrievePrivateData(string bstrName, string bstrNamespace) { Send("PRIVGET", bstrName, bstrNamespace); }
        public void StorePrivateData(string bstrName, string bstrNamespace, string bstrData) { Send("PRIV", bstrName, bstrNamespace, bstrData); }

        public int SendFile(string bstrJid, string bstrFileName)
        {
            lock (Sync)
            {
                var t = new Transfer { Fid = Guid.NewGuid().ToString("N"), File = bstrFileName, Partner = bstrJid, Size = (int)new FileInfo(bstrFileName).Length, State = "waiting" };
                transfers[++nextFile] = t;
                Send("FILE", bstrJid, t.Fid, Path.GetFileName(bstrFileName), t.Size);
                return nextFile;
            }
        }

        public void AcceptFileTransfer(int nFileId, string bstrFileName, bool bAccept)
        {
            lock (Sync)
            {
                Transfer t;
                if (!transfers.TryGetValue(nFileId, out t)) return;
                if (bAccept) { t.File = bstrFileName; t.Data = File.Create(bstrFileName); t.State = "receiving"; }
                else t.State = "request rejected";
                Send("FACC", t.Fid, bAccept ? "1" : "0");
            }
        }

        public void CancelFileTransfer(int nFileId)
        {
            lock (Sync)
            {
                Transfer t;
                if (!transfers.TryGetValue(nFileId, out t)) return;
                if (t.Data != null) t.Data.Close();
                t.Data = null;
                t.State = "aborded";
                Send("FCANCEL", t.Fid);
            }
        }

        Transfer T(int id) { Transfer t; return transfers.TryGetValue(id, out t) ? t : new Transfer { State = "error", File = "", Partner = "" }; }
        public string GetTransferFile(int nFileId) { return T(nFileId).File; }
        public string GetTransferPartner(int nFileId) { return T(nFileId).Partner; }
        public int GetTransferProgress(int nFileId) { return T(nFileId).Progress; }
        public int GetTransferSize(int nFileId) { return T(nFileId).Size; }
        public string GetTransferState(int nFileId) { return T(nFileId).State; }
        public bool IsInbound(int nFileId) { return T(nFileId).Inbound; }

        public void AddBlock(string bstrJid) { Send("BLOCK", bstrJid, "1"); }
        public void RemoveBlock(string bstrJid) { Send("BLOCK", bstrJid, "0"); }
        public void AddContact(string bstrJid, string bstrFirstName, string bstrLastName, string bstrDisplayName, string bstrGroup) { Send("ADD", bstrJid, bstrDisplayName, bstrGroup, Nickname); }
        public void AddContactGroup(string bstrJid, string bstrGroup) { Send("GROUP", bstrJid, bstrGroup, "1"); }
        public void RemoveContactGroup(string bstrJid, string bstrGroup) { Send("GROUP", bstrJid, bstrGroup, "0"); }
        // Accepting also asks to see the requester's presence (XMPP "subscribed" + "subscribe"), as the app never does it.
        public void AddContactResponse(string bstrJid, bool bAccept)
        {
            Item it = Get(bstrJid);
            Send("SUBANS", bstrJid, bAccept ? "1" : "0");
            if (bAccept && (it == null || !it.Sees && !it.Pending)) Send("ADD", bstrJid, it == null ? "" : it.Name, "", Nickname);
        }
        public void RemoveContact(string bstrJid) { Send("DEL", bstrJid); }
        public bool IsInContactList(string bstrJid) { return Get(bstrJid) != null; }
        public object GetAllowList() { return roster.Where(kv => kv.Value.Allow).Select(kv => (object)Jid(kv.Key)).ToArray(); }
        public object GetBlockList() { return blocks.Select(b => (object)Jid(b)).ToArray(); }
        public object GetContactGroupList(string bstrJid) { Item it = Get(bstrJid); return it == null ? new object[0] : it.Groups.Cast<object>().ToArray(); }
        public object GetContactList() { return roster.Keys.Select(k => (object)Jid(k)).ToArray(); }
        public object GetContactListInGroup(string bstrGroup) { return roster.Where(kv => kv.Value.Groups.Contains(bstrGroup)).Select(kv => (object)Jid(kv.Key)).ToArray(); }

        public object GetContactResource(string bstrJid)
        {
            Item it = Get(bstrJid);
            if (it == null) return new object[0];
            return new object[] { Jid(Key(bstrJid)), it.State == "unavailable" ? "offline" : it.State, it.Status, it.Avatar, it.Video };
        }

        public string GetPresenceState() { return state; }
        public string GetPresenceStatus() { return status; }
        public void SetPresence(string bstrState, string bstrStatus) { state = bstrState; status = bstrStatus; Send("PRES", bstrState, bstrStatus); }
        public void SetVideoSupport(bool bSupport) { video = bSupport; Send("VIDEO", bSupport ? "1" : "0"); }

        public string get_ContactDisplayName(string bstrJid) { Item it = Get(bstrJid); return it == null ? "" : it.Name; }
        public void set_ContactDisplayName(string bstrJid, string pVal) { Send("NAME", bstrJid, pVal); }
        public bool get_IsSubscriptionPending(string bstrJid) { Item it = Get(bstrJid); return it != null && it.Pending; }
        public bool get_SeeContactState(string bstrJid) { Item it = Get(bstrJid); return it != null && it.Sees; }
        public void set_SeeContactState(string bstrJid, bool pVal) { Item it = Get(bstrJid); if (pVal && it != null && !it.Sees) Send("ADD", bstrJid, it.Name, "", Nickname); }
        public bool get_AllowViewMyState(string bstrJid) { Item it = Get(bstrJid); return it != null && it.Allow; }
        public void set_AllowViewMyState(string bstrJid, bool pVal) { Send("ALLOW", bstrJid, pVal ? "1" : "0"); }
        public bool get_BlockContactMessage(string bstrJid) { return blocks.Contains(Key(bstrJid)); }
        public void set_BlockContactMessage(string bstrJid, bool pVal) { Send("BLOCK", bstrJid, pVal ? "1" : "0"); }

        public string Avatar { get { return P<string>(); } set { P(value); if (loggedIn) Send("AVATAR", value); } }
        public string UserName { get { return user; } }
        public string Domain { get { return P<string>(); } set { P(value); } }
        public bool IgnoreResource { get { return P<bool>(); } set { P(value); } }
        public int FileTransferPort { get { return P<int>(); } set { P(value); } }
        public string Nickname { get { return P<string>(); } set { P(value); } }
        public string HashedPassword { get { return P<string>(); } set { P(value); } }
        public int KeepAlivePeriod { get { return P<int>(); } set { P(value); } }
        public int SignalPort { get { return P<int>(); } set { P(value); } }
        public string Version { get { return P<string>(); } set { P(value); } }

        // Transport, NAT and proxy settings are kept only: the link to the stand-in server is direct TCP.
        public void TransportMode(string bstrMode) { }
        public void SetStunUsernamePasswordRealm(string bstrUserName, string bstrPassword, string bstrRealm) { }
        public void SetNATTraversalServer(int nType, string bstrAddr, int nPort, bool bEnable) { }
        public void SetHttpProxyAuthentication(string bstrUserName, string bstrPassword, string bstrDomain) { }
        public bool DetectHttpProxy() { return false; }
        public string GetHttpProxyAddr() { return ""; }
        public int GetHttpProxyPort() { return 0; }
        public string GetHttpProxyUserName() { return ""; }
        public string GetHttpProxyPassword() { return ""; }
        public string GetHttpProxyDomain() { return ""; }
        // Not carried by the stand-ins (no server side): emotiphons, exit-chat notices, guest requests, file requests, directed presence.
        public void SendEmotiphon(int nChatId, string bstrJid, string bstrEmotiphon) { }
        public void SendExitChat(int nChatId, object vJid) { }
        public void GuestAddContactResponse(string bstrGuestEmail, bool bAccept) { }
        public int RequestFile(string bstrJid, string bstrFileName) { return -1; }
        public void AcceptFileRequest(int nFileId, string bstrFileName, bool bAccept) { }
        public void SendPresence(string bstrJid) { }
        public void SendPresence2(string bstrJid, string bstrState, string bstrStatus) { }
        public void SetAudioSupport(bool bSupport) { }
    }
}
