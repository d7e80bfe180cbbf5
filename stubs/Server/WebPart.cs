// Stand-in for the company web service behind ZenvaBex.NetworkManager and the client's Utils web calls: contacts and
// ignore list, avatar/details, session data, user number, follow-me, hide identity, billing (no credit: balance 0),
// SMS (no phone can be reached: recorded and reported sent once its time has come), scheduled SMS.
// The operator's entry (no client calls it): SetUserNumber user number, the phone number a user gets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Daltalor.StandIns
{
    public partial class StandInServer
    {
        HttpListener http;
        const string Fmt = "yyyy-MM-dd HH:mm:ss";
        // the service's shared reply key: the values of boUtils.desKey_s / desIV_s
        const string ReplyKey = "PLACEHOLDER_DES_KEY_0123", ReplyIV = "IV_PHLDR";

        void StartWeb(int port)
        {
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = http.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        void StopWeb()
        {
            try { http.Close(); } catch (Exception) { }
        }

        static void Parse(string s, Dictionary<string, string> p)
        {
            foreach (string kv in (s ?? "").TrimStart('?').Split('&'))
            {
                int i = kv.IndexOf('=');
                if (i > 0) p[Uri.UnescapeDataString(kv.Substring(0, i).Replace('+', ' '))] = Uri.UnescapeDataString(kv.Substring(i + 1).Replace('+', ' '));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            var p = new Dictionary<string, string>();
            Parse(ctx.Request.Url.Query, p);
            if (ctx.Request.HasEntityBody)
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) Parse(r.ReadToEnd(), p);
            string reply;
            lock (L)
                try { reply = Web(ctx.Request.Url.AbsolutePath.Trim('/'), p); }
                catch (Exception ex) { Console.Error.WriteLine(ex); reply = ""; }
            byte[] b = Encoding.UTF8.GetBytes(reply ?? "");
            ctx.Response.StatusCode = reply == null ? 404 : 200;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        static string B(bool v)
        {
            return v ? "true" : "false";
        }

        string Web(string m, Dictionary<string, string> p)
        {
            Func<string, string> a = n => { string v; return p.TryGetValue(n, out v) ? v : ""; };
            string user = a("user").Trim().ToLowerInvariant(), id = a("id").Trim().ToLowerInvariant();
            string xu = "xmpp/" + Norm("xmpp", user), xi = "xmpp/" + Norm("xmpp", id);
            switch (m)
            {
                case "IsRunning": return "true";
                case "GetContacts":
                    return string.Join("\n", st.Prefix("c|" + user + "|").Select(kv =>
                    {
                        string[] k = kv.Key.Split('|');
                        return k[2] + "\t" + k[3] + "\t" + string.Join("\t", Line.Split(kv.Value));
                    }));
                case "SaveContact":
                    st.Set("c|" + user + "|" + id + "|" + a("type"), Line.Join(a("group"), a("name"), a("phone"), a("mobile"), a("first"), a("last"), a("details")));
                    st.Set("d|" + user + "|" + id, null);
                    return "true";
                case "UpdateContact":
                    var found = st.Prefix("c|" + user + "|" + id + "|");
                    foreach (var kv in found) { string[] v = Line.Split(kv.Value); v[1] = a("name"); st.Set(kv.Key, Line.Join(v)); }
                    return B(found.Count > 0);
                case "DeleteContact":
                    st.Set("c|" + user + "|" + id + "|" + a("type"), null);
                    st.Set("d|" + user + "|" + id, "1");
                    return "true";
                case "IsContactDeleted": return B(st.Get("d|" + id + "|" + user) != null); // Whether id deleted user
                case "GetContactStatus":
                    return XmppState(id) + "\n" + B(st.Get("q|" + xu + "|" + xi) != null || st.Get("q|" + xi + "|" + xu) != null);
                case "ContactHasVideo": Conn vc = On(xi); return B(vc != null && vc.Video == "1");
                case "GetNotInListContacts":
                    return string.Join("@@@", st.Prefix("r|" + xu + "|").Select(kv => Local(kv.Key.Substring(kv.Key.LastIndexOf('|') + 1)))
                        .Where(c => st.Prefix("d|" + user + "|").Any(d => Norm("xmpp", d.Key.Substring(d.Key.LastIndexOf('|') + 1)) == c)));
                case "GetIgnoreList": return string.Join("\n", st.Prefix("i|" + user + "|").Select(kv => kv.Key.Substring(kv.Key.LastIndexOf('|') + 1)));
                case "SaveSessionData": File.AppendAllText(Path.Combine(dir, "sessions.log"), DateTime.Now.ToString(Fmt) + "\t" + a("data") + "\n"); return "true";
                case "UploadAvatar": st.Set("av|" + user, a("data")); return "true";
                case "GetAvatar": return st.Get("av|" + user) ?? "";
                case "SaveOldDetails": st.Set("dt|" + user, a("data")); return "true";
                case "HasBeenUpdatedDetails": return B(st.Get("dt|" + user) != null);
                case "HasBeenUpdatedAvatar": return B(st.Get("av|" + user) != null);
                case "GetUserNumber": return st.Get("n|" + user) ?? "";
                case "SetUserNumber": st.Set("n|" + user, a("number")); return "true";
                case "GetBalance": return "0.00";
                case "SetFollowMe": st.Set("f|" + user, Line.Join(a("number"), a("active"), a("timeout"), a("type"))); return "true";
                case "IsFollowMeActivated": string fm = st.Get("f|" + user); return B(fm != null && Line.Split(fm)[1] == "true");
                case "SetHideIdentity": st.Set("h|" + user, B(a("value") == "true")); return st.Get("h|" + user);
                case "GetHideIdentity": return st.Get("h|" + user) ?? "false";
                case "SendSMS":
                    int n = st.Next();
                    st.Set("m|" + n.ToString("D8"), Line.Join(user, a("callId"), a("to"), a("text"), a("at") == "" ? DateTime.Now.ToString(Fmt) : a("at"), "0"));
                    return n.ToString();
                case "ExistsSendedSMS": return DueSms(user).Count.ToString();
                case "GetSendedSMS":
                    return string.Join("###", DueSms(user).Select(kv =>
                    {
                        string[] v = Line.Split(kv.Value);
                        return int.Parse(kv.Key.Substring(2)) + "@@@" + v[1] + "@@@1@@@1@@@" + v[4] + "@@@" + v[4];
                    }));
                case "UpdateShowSendedSMS":
                    string k2 = "m|" + (int.TryParse(id, out n) ? n : 0).ToString("D8"), sv = st.Get(k2);
                    if (sv != null) { string[] v = Line.Split(sv); v[5] = "1"; st.Set(k2, Line.Join(v)); }
                    return "true";
                case "GetMissedCalls":
                    var missed = new[] { SipUser(user), SipUser(a("phone")) }.Distinct().SelectMany(u => st.Prefix("mc|" + u + "|")).ToList();
                    missed.ForEach(kv => st.Set(kv.Key, null));
                    return string.Join("###", missed.Select(kv => string.Join("@@@", Line.Split(kv.Value))));
                case "ExistsReceivedNotificationSMS": return "0";
                case "GetReceivedNotificationSMS": return "";
                case "UpdateShowReceivedNotificationSMS": return "true";
            }
            return m.IndexOf("ScheduledSMS", StringComparison.Ordinal) >= 0 ? Scheduled(m, p) : null;
        }

        List<KeyValuePair<string, string>> DueSms(string user)
        {
            return st.Prefix("m|").Where(kv =>
            {
                string[] v = Line.Split(kv.Value);
                return v[0] == user && v[5] == "0" && Date(v[4]) <= DateTime.Now;
            }).ToList();
        }

        static DateTime Date(string s)
        {
            DateTime d;
            if (DateTime.TryParseExact(s, Fmt, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ||
                DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ||
                DateTime.TryParse(s, out d)) return d;
            return DateTime.MaxValue;
        }

        static string DesDecrypt(string text, string key)
        {
            var des = new DESCryptoServiceProvider { Key = Encoding.ASCII.GetBytes(key), IV = Encoding.ASCII.GetBytes(key) };
            byte[] b = Convert.FromBase64String(text);
            return Encoding.ASCII.GetString(des.CreateDecryptor().TransformFinalBlock(b, 0, b.Length));
        }

        static string Enc(string text)
        {
            var des = new TripleDESCryptoServiceProvider();
            byte[] b = Encoding.ASCII.GetBytes(text);
            return Convert.ToBase64String(des.CreateEncryptor(Encoding.ASCII.GetBytes(ReplyKey), Encoding.ASCII.GetBytes(ReplyIV)).TransformFinalBlock(b, 0, b.Length));
        }

        /// <summary>The device key K listed in devices.txt with DecryptString(dev, K) == K.</summary>
        string DeviceKey(string dev)
        {
            string f = Path.Combine(dir, "devices.txt");
            if (!File.Exists(f)) return null;
            foreach (string k in File.ReadAllLines(f).Select(x => x.Trim()).Where(x => x.Length == 8))
                try { if (DesDecrypt(dev, k) == k) return k; } catch (Exception) { }
            return null;
        }

        /// <summary>Last time (at or before now) the SMS was due, and how many times it was due.</summary>
        static DateTime? LastDue(string[] s, out int count)
        {
            DateTime start = Date(s[3]), end = s[4] == "" ? DateTime.MaxValue : Date(s[4]), t = start;
            int type = int.Parse(s[5]);
            DateTime? last = null;
            count = 0;
            while (t <= DateTime.Now && t <= end)
            {
                last = t;
                count++;
                if (type == 0) break;
                t = type == 1 ? start.AddDays(count) : type == 2 ? start.AddDays(7 * count) : type == 3 ? start.AddMonths(count) : start.AddYears(count);
            }
            return last;
        }

        static int Status(string[] s)
        {
            int count;
            DateTime? d = LastDue(s, out count);
            return d == null ? 0 : (d.Value.Year * 10000 + d.Value.Month * 100 + d.Value.Day) * 10 + 1;
        }

        string Record(string key, string[] s)
        {
            int count;
            LastDue(s, out count);
            return string.Join("@#$@5$%", new[] { int.Parse(key.Substring(2)).ToString(), s[6], s[1], s[2], Date(s[3]).ToString(Fmt),
                s[4] == "" ? "" : Date(s[4]).ToString(Fmt), s[5], Status(s).ToString(), count.ToString() });
        }

        string Scheduled(string m, Dictionary<string, string> p)
        {
            string key = DeviceKey(p.ContainsKey("dev") ? p["dev"] : "");
            if (key == null) return m == "AddScheduledSMS" ? "0" : "";
            Func<string, string> a = n => p.ContainsKey(n) && p[n] != "" ? DesDecrypt(p[n], key) : "";
            string user = a("user").Trim().ToLowerInvariant(), sk = "s|" + (int.TryParse(a("id"), out int id) ? id : 0).ToString("D8");
            string[] s = st.Get(sk) == null ? null : Line.Split(st.Get(sk));
            var mine = st.Prefix("s|").Where(kv => Line.Split(kv.Value)[0] == user).ToList();
            switch (m)
            {
                case "AddScheduledSMS":
                    id = st.Next();
                    st.Set("s|" + id.ToString("D8"), Line.Join(user, a("text"), a("to"), a("start"), a("end"), a("type"), DateTime.Now.ToString(Fmt)));
                    return id.ToString();
                case "UpdateScheduledSMS":
                    if (s == null) return "false";
                    st.Set(sk, Line.Join(s[0], a("text"), a("to"), a("start"), a("end"), a("type"), s[6]));
                    return "true";
                case "DeleteScheduledSMS": st.Set(sk, null); return Enc(s == null ? "0" : "1");
                case "DeleteScheduledSMSs": foreach (var kv in mine) st.Set(kv.Key, null); return Enc(mine.Count.ToString());
                case "GetScheduledSMS": return s == null ? "" : Enc(Record(sk, s));
                case "GetScheduledSMSs": return Enc(string.Join("#^$@$2&", mine.Select(kv => Record(kv.Key, Line.Split(kv.Value)))));
                case "GetScheduledSMSStatus": return s == null ? "" : Enc(Status(s).ToString());
            }
            return null;
        }
    }
}
