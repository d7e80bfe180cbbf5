// Stand-in for the SIP registrar and proxy: registration per account, calls between registered users (ringing, answer,
// reject, hang-up from either side), calls to phone numbers (they ring until ended: no PSTN here), hold, conference lists,
// follow-me (a call to a user whose follow-me is on rings the number set instead), missed calls (calls that ended
// unanswered, kept for the web method GetMissedCalls).
// Engine -> server:                           Server -> engine:
//   REG acct user password domain               REG acct 1
//   UNREG acct                                  UNREG acct
//   CALL cid acct target video anonymous        PROG cid 100|180 ; INVITE cid caller video acct (to the callee; caller
//                                               empty when anonymous or the caller's hide identity is on)
//   ANSWER cid 1|0                              ANSWERED cid ; END cid code (486 rejected, 404 unknown, 0 hung up)
//   HANGUP cid | HOLD cid 1|0 | CONF cid 1|0    HOLD cid 1|0 (the other side) ; CONFLIST user,user..
//   DTMF cid keys                               DTMF cid keys (to the other side)
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daltalor.StandIns
{
    public partial class StandInServer
    {
        class Call
        {
            public Conn A, B;
            public string AUser, BUser;
            public bool AConf, BConf, Answered;
        }

        readonly Dictionary<string, Conn> regs = new Dictionary<string, Conn>();
        readonly Dictionary<string, Call> calls = new Dictionary<string, Call>();

        static string SipUser(string uri)
        {
            uri = (uri ?? "").Trim().ToLowerInvariant();
            if (uri.StartsWith("sip:")) uri = uri.Substring(4);
            int i = uri.IndexOfAny(new[] { '@', ';', '>' });
            return i >= 0 ? uri.Substring(0, i) : uri;
        }

        static bool IsPhone(string u)
        {
            return u.Length > 2 && u.TrimStart('+').All(char.IsDigit);
        }

        void Sip(Conn c, string[] f)
        {
            Call call;
            calls.TryGetValue(F(f, 1), out call);
            switch (f[0])
            {
                case "REG":
                    string u = SipUser(F(f, 2));
                    if (u == "") break;
                    c.Accounts[F(f, 1)] = u;
                    regs[u] = c;
                    c.Send("REG", F(f, 1), "1");
                    break;
                case "UNREG":
                    string old;
                    if (c.Accounts.TryGetValue(F(f, 1), out old)) Unregister(c, old);
                    c.Accounts.Remove(F(f, 1));
                    c.Send("UNREG", F(f, 1));
                    break;
                case "CALL":
                    string from, to = SipUser(F(f, 3));
                    if (!c.Accounts.TryGetValue(F(f, 2), out from)) from = c.Accounts.Values.FirstOrDefault() ?? "";
                    string[] follow = st.Get("f|" + to) == null ? null : Line.Split(st.Get("f|" + to));
                    if (follow != null && follow[1] == "true" && SipUser(follow[0]) != "") to = SipUser(follow[0]);
                    call = new Call { A = c, AUser = from, BUser = to };
                    c.Send("PROG", F(f, 1), "100");
                    Conn b;
                    if (regs.TryGetValue(to, out b))
                    {
                        call.B = b;
                        bool hidden = F(f, 5) == "1" || c.Accounts.Values.Any(u => st.Get("h|" + u) == "true");
                        b.Send("INVITE", F(f, 1), hidden ? "" : from, F(f, 4), b.Accounts.First(a => a.Value == to).Key);
                    }
                    else if (!IsPhone(to)) { Missed(to, from); c.Send("END", F(f, 1), "404"); break; }
                    calls[F(f, 1)] = call;
                    c.Send("PROG", F(f, 1), "180");
                    break;
                case "ANSWER":
                    if (call == null || call.B != c) break;
                    if (F(f, 2) == "1") { call.Answered = true; call.A.Send("ANSWERED", F(f, 1)); }
                    else { call.A.Send("END", F(f, 1), "486"); calls.Remove(F(f, 1)); }
                    break;
                case "HANGUP":
                    if (call != null) End(F(f, 1), call, c);
                    break;
                case "HOLD":
                case "DTMF":
                    if (call != null) Other(call, c)?.Send(f[0], F(f, 1), F(f, 2));
                    break;
                case "CONF":
                    if (call == null) break;
                    if (call.A == c) call.AConf = F(f, 2) == "1"; else call.BConf = F(f, 2) == "1";
                    ConfUpdate(c);
                    break;
            }
        }

        static Conn Other(Call call, Conn c)
        {
            return call.A == c ? call.B : call.A;
        }

        void End(string cid, Call call, Conn by)
        {
            calls.Remove(cid);
            if (!call.Answered && by == call.A) Missed(call.BUser, call.AUser);
            Conn o = Other(call, by);
            if (o != null) o.Send("END", cid, "0");
            if (call.AConf) ConfUpdate(call.A);
            if (call.BConf && call.B != null) ConfUpdate(call.B);
        }

        /// <summary>The host hears the peers of its conference calls; each member hears the host and the others.</summary>
        void ConfUpdate(Conn host)
        {
            string me = host.Accounts.Values.FirstOrDefault() ?? "";
            var members = calls.Values.Where(x => x.A == host ? x.AConf : x.B == host && x.BConf)
                .Select(x => x.A == host ? x.BUser : x.AUser).Distinct().ToList();
            host.Send("CONFLIST", string.Join(",", members));
            foreach (Call x in calls.Values.Where(x => x.A == host ? x.AConf : x.B == host && x.BConf))
                Other(x, host)?.Send("CONFLIST", string.Join(",", new[] { me }.Concat(members.Where(m => m != (x.A == host ? x.BUser : x.AUser)))));
        }

        /// <summary>A call the user did not answer (he was away, or the caller gave up): kept for GetMissedCalls.</summary>
        void Missed(string user, string caller)
        {
            st.Set("mc|" + user + "|" + st.Next().ToString("D8"), Line.Join(caller, DateTime.Now.ToString(Fmt)));
        }

        void Unregister(Conn c, string user)
        {
            Conn r;
            if (regs.TryGetValue(user, out r) && r == c) regs.Remove(user);
            foreach (var kv in calls.Where(x => (x.Value.A == c && x.Value.AUser == user) || (x.Value.B == c && x.Value.BUser == user)).ToList())
                End(kv.Key, kv.Value, c);
        }

        void SipClosed(Conn c)
        {
            foreach (string u in c.Accounts.Values.ToList()) Unregister(c, u);
            foreach (var kv in calls.Where(x => x.Value.A == c || x.Value.B == c).ToList()) End(kv.Key, kv.Value, c);
        }
    }
}
