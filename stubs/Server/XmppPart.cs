// Stand-in for the XMPP server and the federated IM networks (Yahoo, MSN, AOL, Google Talk): sign-in, rosters and
// groups, subscription requests, presence, chat/multicast/typing relay, offline messages, private data, block list,
// file transfer relay. Each network is kept apart: accounts are "<net>/<id>" and talk only within their net.
// IDs: lower-case, resource dropped; on net "xmpp" the domain is dropped too (engines add their own domain back).
// Engine -> server:                                  Server -> engine:
//   LOGIN net user password resource                   LOGIN 1|0 ; then ROSTER.., BLOCKS
//   PRES state status (the first one: then PRES.., SUBREQ.., OFFMSG.. as XMPP's initial presence; until then the
//   account gets no presence or messages: they wait) | VIDEO 1|0 | AVATAR text      PRES id state status video avatar
//   ADD id name group mynick | DEL id | NAME id name   ROSTER id name groups(,) sees pending allow blocked | RDEL id
//   GROUP id group 1|0 | ALLOW id 1|0 | BLOCK id 1|0   BLOCKS id,id..
//   SUBANS id 1|0                                      SUBREQ id nick | SUBOK id 1|0
//   MSG to sid text html | MMSG sid to,to.. text html  MSG from sid text html | MMSG from sid text html participants
//   TYPING to sid 1|0                                  TYPING from sid 1|0
//   HEADLINE text html (to everyone signed in on the net: an announcement)   HEADLINE text html
//   MAIL to from subject (to that account if signed in: a new e-mail alert on Yahoo, MSN, AOL, Google Talk)
//                                                      MAIL from subject
//   OFFLINE | OFFDEL msgid                             OFFMSG from msgid text html time
//   PRIV name ns data | PRIVGET name ns                PRIV name ns data
//   FILE to fid name size | FACC fid 1|0               FILE from fid name size | FACC fid 1|0
//   FDATA fid base64 | FEND fid | FCANCEL fid          FDATA fid base64 | FEND fid | FCANCEL fid
//   BYE                                                KICK (same account signed in elsewhere)
// The operator's entries (no engine call sends them): HEADLINE and MAIL, sent from any account signed in on the net.
// Roster item (state.txt "r|owner|contact"): name, groups, pending, allow (contact may see owner). Block: "b|owner|id"
// (drops id's messages, typing, files and subscription requests to owner).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daltalor.StandIns
{
    public partial class StandInServer
    {
        readonly Dictionary<string, Conn> online = new Dictionary<string, Conn>();
        readonly Dictionary<string, string[]> transfers = new Dictionary<string, string[]>();

        public static string Norm(string net, string id)
        {
            id = (id ?? "").Trim().ToLowerInvariant();
            int i = id.IndexOf('/');
            if (i >= 0) id = id.Substring(0, i);
            if (net == "xmpp" && (i = id.IndexOf('@')) >= 0) id = id.Substring(0, i);
            return id;
        }

        static string Local(string key)
        {
            return key.Substring(key.IndexOf('/') + 1);
        }

        Conn On(string key, bool ready = true)
        {
            Conn c;
            return online.TryGetValue(key, out c) && (c.Ready || !ready) ? c : null;
        }

        string[] Item(string o, string c)
        {
            string v = st.Get("r|" + o + "|" + c);
            return v == null ? null : Line.Split(v);
        }

        bool Blocked(string o, string c)
        {
            return st.Get("b|" + o + "|" + c) != null;
        }

        /// <summary>b's presence reaches a when b allows a and does not block a.</summary>
        bool Sees(string a, string b)
        {
            string[] it = Item(b, a);
            return it != null && it[3] == "1" && !Blocked(b, a);
        }

        void Put(string o, string c, string[] it)
        {
            st.Set("r|" + o + "|" + c, it == null ? null : Line.Join(it));
            Conn oc = On(o, false);
            if (oc == null) return;
            if (it == null) oc.Send("RDEL", Local(c));
            else oc.Send("ROSTER", Local(c), it[0], it[1], Sees(o, c) ? "1" : "0", it[2], it[3], Blocked(o, c) ? "1" : "0");
        }

        void Refresh(string o, string c)
        {
            string[] it = Item(o, c);
            if (it != null) Put(o, c, it);
        }

        void SendPres(string to, string of)
        {
            Conn t = On(to), c = On(of);
            if (t == null) return;
            if (c != null && Sees(to, of)) t.Send("PRES", Local(of), c.State, c.Status, c.Video, c.Avatar);
            else t.Send("PRES", Local(of), "unavailable", "", "0", "");
        }

        void Broadcast(string of)
        {
            foreach (var kv in st.Prefix("r|" + of + "|"))
                SendPres(kv.Key.Substring(kv.Key.LastIndexOf('|') + 1), of);
        }

        void Deliver(string to, string kind, string from, string sid, string text, string html, string parts)
        {
            if (Blocked(to, from)) return;
            Conn t = On(to);
            if (t != null)
                t.Send(kind == "MSG" ? new[] { kind, Local(from), sid, text, html } : new[] { kind, Local(from), sid, text, html, parts });
            else
                st.Set("o|" + to + "|" + st.Next().ToString("D8"), Line.Join(Local(from), text, html, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        void SendOffline(Conn c)
        {
            foreach (var kv in st.Prefix("o|" + c.Id + "|"))
            {
                string[] m = Line.Split(kv.Value);
                c.Send("OFFMSG", m[0], kv.Key.Substring(kv.Key.LastIndexOf('|') + 1), m[1], m[2], m[3]);
                st.Set(kv.Key, null);
            }
        }

        void SendBlocks(Conn c)
        {
            c.Send("BLOCKS", string.Join(",", st.Prefix("b|" + c.Id + "|").Select(kv => kv.Key.Substring(kv.Key.LastIndexOf('|') + 1))));
        }

        void Xmpp(Conn c, string[] f)
        {
            string me = c.Id, id = c.Net == null ? null : c.Net + "/" + Norm(c.Net, F(f, 1));
            if (f[0] == "LOGIN")
            {
                c.Net = F(f, 1).ToLowerInvariant();
                string user = Norm(c.Net, F(f, 2));
                if (user == "" || c.Net == "") { c.Send("LOGIN", "0"); return; }
                c.Id = me = c.Net + "/" + user;
                Conn old = On(me, false);
                if (old != null && old != c) { old.Send("KICK"); old.Close(); }
                online[me] = c;
                c.Send("LOGIN", "1");
                foreach (var kv in st.Prefix("r|" + me + "|")) Refresh(me, kv.Key.Substring(kv.Key.LastIndexOf('|') + 1));
                SendBlocks(c);
                return;
            }
            if (me == null) return;
            string[] it = id == null ? null : Item(me, id);
            switch (f[0])
            {
                case "PRES":
                    c.State = F(f, 1);
                    c.Status = F(f, 2);
                    if (!c.Ready)
                    {
                        c.Ready = true;
                        foreach (var kv in st.Prefix("r|" + me + "|")) SendPres(me, kv.Key.Substring(kv.Key.LastIndexOf('|') + 1));
                        foreach (var kv in st.Prefix("q|" + me + "|"))
                            c.Send("SUBREQ", Local(kv.Key.Substring(kv.Key.LastIndexOf('|') + 1)), kv.Value);
                        SendOffline(c);
                    }
                    Broadcast(me);
                    break;
                case "VIDEO": c.Video = F(f, 1); Broadcast(me); break;
                case "AVATAR": c.Avatar = F(f, 1); Broadcast(me); break;
                case "ADD":
                    it = it ?? new[] { F(f, 2), F(f, 3), "0", "0" };
                    if (!Sees(me, id))
                    {
                        it[2] = "1";
                        if (!Blocked(id, me)) st.Set("q|" + id + "|" + me, F(f, 4) == "" ? Local(me) : F(f, 4));
                        if (On(id) != null && !Blocked(id, me)) On(id).Send("SUBREQ", Local(me), st.Get("q|" + id + "|" + me));
                    }
                    Put(me, id, it);
                    break;
                case "SUBANS":
                    st.Set("q|" + me + "|" + id, null);
                    if (F(f, 2) == "1")
                    {
                        Put(me, id, it == null ? new[] { Local(id), "", "0", "1" } : new[] { it[0], it[1], it[2], "1" });
                        SendPres(id, me);
                    }
                    string[] req = Item(id, me);
                    if (req != null) { req[2] = "0"; Put(id, me, req); }
                    if (On(id) != null) On(id).Send("SUBOK", Local(me), F(f, 2) == "1" ? "1" : "0");
                    break;
                case "DEL":
                    Put(me, id, null);
                    st.Set("q|" + id + "|" + me, null);
                    string[] back = Item(id, me);
                    if (back != null) { back[3] = "0"; Put(id, me, back); }
                    SendPres(id, me);
                    break;
                case "NAME": if (it != null) { it[0] = F(f, 2); Put(me, id, it); } break;
                case "GROUP":
                    if (it == null) break;
                    var g = it[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(x => x != F(f, 2)).ToList();
                    if (F(f, 3) == "1") g.Add(F(f, 2));
                    it[1] = string.Join(",", g);
                    Put(me, id, it);
                    break;
                case "ALLOW":
                    if (it == null) break;
                    it[3] = F(f, 2) == "1" ? "1" : "0";
                    Put(me, id, it);
                    SendPres(id, me);
                    Refresh(id, me);
                    break;
                case "BLOCK":
                    st.Set("b|" + me + "|" + id, F(f, 2) == "1" ? "1" : null);
                    if (F(f, 2) == "1") st.Set("q|" + me + "|" + id, null);
                    SendBlocks(c);
                    SendPres(id, me);
                    Refresh(id, me);
                    break;
                case "MSG": Deliver(id, "MSG", me, F(f, 2), F(f, 3), F(f, 4), ""); break;
                case "MMSG":
                    foreach (string to in F(f, 2).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        Deliver(c.Net + "/" + Norm(c.Net, to), "MMSG", me, F(f, 1), F(f, 3), F(f, 4), F(f, 2));
                    break;
                case "TYPING": if (On(id) != null && !Blocked(id, me)) On(id).Send("TYPING", Local(me), F(f, 2), F(f, 3)); break;
                case "HEADLINE":
                    foreach (Conn o in online.Values.Where(o => o != c && o.Ready && o.Net == c.Net).ToList()) o.Send("HEADLINE", F(f, 1), F(f, 2));
                    break;
                case "MAIL": if (On(id) != null) On(id).Send("MAIL", F(f, 2), F(f, 3)); break;
                case "OFFLINE": SendOffline(c); break;
                case "OFFDEL": foreach (var kv in st.Prefix("o|" + me + "|" + F(f, 1))) st.Set(kv.Key, null); break;
                case "PRIV": st.Set("p|" + me + "|" + F(f, 1) + "|" + F(f, 2), F(f, 3)); break;
                case "PRIVGET": c.Send("PRIV", F(f, 1), F(f, 2), st.Get("p|" + me + "|" + F(f, 1) + "|" + F(f, 2)) ?? ""); break;
                case "FILE":
                    if (On(id) == null || Blocked(id, me)) { c.Send("FCANCEL", F(f, 2)); break; }
                    transfers[F(f, 2)] = new[] { me, id };
                    On(id).Send("FILE", Local(me), F(f, 2), F(f, 3), F(f, 4));
                    break;
                case "FACC": case "FDATA": case "FEND": case "FCANCEL":
                    string[] tr;
                    if (!transfers.TryGetValue(F(f, 1), out tr)) break;
                    Conn other = On(tr[0] == me ? tr[1] : tr[0]);
                    if (other != null) other.Send(f);
                    if (f[0] == "FEND" || f[0] == "FCANCEL" || (f[0] == "FACC" && F(f, 2) != "1")) transfers.Remove(F(f, 1));
                    break;
                case "BYE": c.Close(); break;
            }
        }

        void XmppClosed(Conn c)
        {
            if (c.Id == null || On(c.Id, false) != c) return;
            online.Remove(c.Id);
            c.State = "unavailable";
            Broadcast(c.Id);
            foreach (var kv in transfers.Where(t => t.Value.Contains(c.Id)).ToList())
            {
                transfers.Remove(kv.Key);
                Conn other = On(kv.Value[0] == c.Id ? kv.Value[1] : kv.Value[0]);
                if (other != null) other.Send("FCANCEL", kv.Key);
            }
        }

        /// <summary>Presence state of an XMPP account as the web service reports it.</summary>
        string XmppState(string id)
        {
            Conn c = On("xmpp/" + Norm("xmpp", id));
            return c == null ? "unavailable" : c.State;
        }
    }
}
