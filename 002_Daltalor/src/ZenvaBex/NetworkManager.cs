/*
 * Sends each request as a UTF-8 form POST to the service URL plus the method name and returns the
 * reply body as text. Call throws on failure, while TryCall traces the error and returns "", which
 * the typed wrappers then read as false, zero, null or an empty list. Each request in flight stays
 * in pending under its method name until its reply is read or it fails, so Abort and StopCaching
 * can cancel it from another thread. LoadContacts fills ContactsManager from the GetContacts
 * reply, adds the persons read from a local file, and starts one background thread that fetches
 * missing Daltalor avatars and then sets HasFinish.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Daltalor.BO;

namespace ZenvaBex
{
    /// <summary>
    /// Client of the Daltalor web service at Settings.WebServiceUrl: each call is a form POST to
    /// url + method name and the reply body is the result as text.
    /// </summary>
    public static class NetworkManager
    {
        /// <summary>
        /// Milliseconds a web call may take before it fails.
        /// </summary>
        public static int ServiceTimeout = 10 * 1000;

        /// <summary>
        /// True once the avatars of the loaded contacts have been fetched.
        /// </summary>
        public static bool HasFinish { get; set; }

        /// <summary>
        /// Requests in flight, paired with their method name. It is locked on itself because Call
        /// adds and removes entries while Abort walks it from other threads.
        /// </summary>
        private static List<KeyValuePair<string, HttpWebRequest>> pending = new List<KeyValuePair<string, HttpWebRequest>>();
        /// <summary>
        /// The single avatar thread. LoadContacts stops the previous one through StopCaching before
        /// it starts another.
        /// </summary>
        private static Thread cacheThread = null;

        private static string User
        {
            // The credentials array is indexed by the AccountType value. Most calls send this ID
            // as the "user" field.
            get { return Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId; }
        }

        /// <summary>
        /// Calls a web method with name/value pairs; throws when the service can't be reached.
        /// </summary>
        internal static string Call(string method, params string[] args)
        {
            return Call(ServiceTimeout, method, args);
        }

        private static string Call(int timeout, string method, params string[] args)
        {
            StringBuilder body = new StringBuilder();
            // Args are read as name/value pairs, and a trailing name with no value is dropped.
            // Only values are URL-encoded, and a null value becomes empty: ("user", "a b", "id",
            // null) gives "user=a+b&id=".
            for (int i = 0; i + 1 < args.Length; i += 2)
                body.Append(i == 0 ? "" : "&").Append(args[i]).Append('=').Append(HttpUtility.UrlEncode(args[i + 1] ?? "", Encoding.UTF8));
            string url = Communication.Settings.WebServiceUrl;
            // Trailing slashes are trimmed from the base URL, so exactly one slash separates it
            // from the method name.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url.TrimEnd('/') + "/" + method);
            request.Method = "POST";
            request.Timeout = timeout;
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            KeyValuePair<string, HttpWebRequest> entry = new KeyValuePair<string, HttpWebRequest>(method, request);
            // The entry is registered before the request stream is opened, so Abort can cancel the
            // call while it connects as well as while it waits for the reply.
            lock (pending)
                pending.Add(entry);
            try
            {
                using (Stream s = request.GetRequestStream())
                    s.Write(data, 0, data.Length);
                // A non-success HTTP status or a timeout makes GetResponse throw WebException,
                // which reaches the caller.
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            finally
            {
                // The entry is removed whether the call succeeded, timed out or was aborted, so
                // pending holds only live requests.
                lock (pending)
                    pending.Remove(entry);
            }
        }

        /// <summary>
        /// Like Call, but a failure is traced and gives an empty reply.
        /// </summary>
        internal static string TryCall(string method, params string[] args)
        {
            try
            {
                return Call(method, args);
            }
            catch (Exception ex)
            {
                // The error is traced only at Verbose level. The "" returned makes callers that
                // compare with "true" get false and int.TryParse get 0.
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + method + ": " + ex.Message));
                return "";
            }
        }

        /// <summary>
        /// Aborts the web calls in progress whose method name contains the text.
        /// </summary>
        internal static void Abort(string methodPart)
        {
            // A substring match: Abort("") matches every entry, because every string contains "",
            // and ResetWS relies on that. Each aborted request throws in the thread waiting on it.
            lock (pending)
                foreach (KeyValuePair<string, HttpWebRequest> p in pending)
                    if (p.Key.Contains(methodPart))
                        p.Value.Abort();
        }

        public static void ResetWS()
        {
            Abort("");
        }

        public static bool IsWebServiceRunning(string id, int timeout)
        {
            try
            {
                // Takes its own timeout; only the exact reply "true" counts, and any exception,
                // including a timeout, gives false.
                return Call(timeout, "IsRunning", "id", id) == "true";
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the contact list of the account (the signed-in one when userId is empty), the
        /// persons kept on this machine, then fetches the avatars in the background.
        /// </summary>
        public static void LoadContacts(string userId, int type)
        {
            // An empty userId falls back to the credentials stored at index type.
            if (string.IsNullOrEmpty(userId))
                userId = Communication.Settings.Credentials[type].UserId;
            // Cleared before the list loads; only the avatar thread sets it again.
            HasFinish = false;
            // Uses Call, so a service failure throws out of LoadContacts before the persons load
            // or the avatar thread starts. Splitting on both CR and LF and dropping empty entries
            // accepts both CRLF and LF replies.
            foreach (string line in Call("GetContacts", "user", userId).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = line.Split('\t');
                // Fields are ID, type number, group and name; lines with fewer than four fields
                // are skipped.
                if (f.Length < 4)
                    continue;
                // int.Parse throws on a type field that isn't a number, which ends the whole load.
                Contact c = new Contact(f[0], (AccountType)int.Parse(f[1]), f[2]);
                c.Name = f[3];
                // The five detail fields are taken only when all are present; a line of five to
                // eight fields keeps just the first four. For example, "a\t1\tFriends\tAnn" gives
                // a contact "a" of type 1 in group Friends, named Ann.
                if (f.Length >= 9)
                {
                    c.PhoneNumber = f[4];
                    c.MobileNumber = f[5];
                    c.FirstName = f[6];
                    c.LastName = f[7];
                    c.Details = f[8];
                }
                // AddContact replaces a contact with the same ID, so reloading does not duplicate
                // entries.
                ContactsManager.AddContact(c);
            }
            LoadPersons(userId);
            StopCaching();
            cacheThread = new Thread(CacheAvatars);
            cacheThread.IsBackground = true;
            cacheThread.Start();
        }

        private static void CacheAvatars()
        {
            try
            {
                // Walks a copy of the list and fetches, one request at a time, only Daltalor
                // contacts without an avatar. A failed fetch leaves Avatar null.
                foreach (Contact c in ContactsManager.Contacts)
                    if (c.Type == AccountType.Daltalor && c.Avatar == null)
                        c.Avatar = GetAvatar(c.MessengerID);
                // Reached only when the loop completes; an abort from StopCaching is swallowed and
                // leaves HasFinish false.
                HasFinish = true;
            }
            catch (ThreadAbortException) { }
        }

        public static void StopCaching()
        {
            if (cacheThread != null && cacheThread.IsAlive)
            {
                // The pending GetAvatar requests are aborted first, so the thread's blocking read
                // ends with an exception rather than waiting for a reply.
                Abort("GetAvatar");
                cacheThread.Abort();
            }
            cacheThread = null;
        }

        internal static Image GetAvatar(string messengerID)
        {
            return StringToImage(TryCall("GetAvatar", "user", messengerID));
        }

        /// <summary>
        /// Saves a contact on the web service and returns it (the caller adds it to the list).
        /// </summary>
        public static Contact SaveNewContact(string messengerID, AccountType type, string groupName, string name)
        {
            Contact c = new Contact(messengerID, type, groupName);
            c.Name = name;
            SaveContact(c);
            return c;
        }

        internal static void SaveContact(Contact c)
        {
            // Null fields are sent as empty values. A failure is only traced, so the caller cannot
            // tell that the save did not happen.
            TryCall("SaveContact", "user", User, "id", c.MessengerID, "type", ((int)c.Type).ToString(), "group", c.GroupName, "name", c.Name,
                "phone", c.PhoneNumber, "mobile", c.MobileNumber, "first", c.FirstName, "last", c.LastName, "details", c.Details);
        }

        /// <summary>
        /// Saves every phone-book contact.
        /// </summary>
        public static void SaveAgenda()
        {
            foreach (Contact c in ContactsManager.Contacts)
                if (c.Type == AccountType.Agenda)
                    SaveContact(c);
        }

        public static void UpdateDaltalorContact(string messengerID, string name)
        {
            TryCall("UpdateContact", "user", User, "id", messengerID, "name", name);
        }

        /// <summary>
        /// Removes the contact from the web service list and, for a Daltalor contact, from the
        /// XMPP roster.
        /// </summary>
        public static void DeleteContact(Contact c)
        {
            TryCall("DeleteContact", "user", User, "id", c.MessengerID, "type", ((int)c.Type).ToString());
            if (c.Type == AccountType.Daltalor)
                DeleteDaltalorContact(c.MessengerID);
        }

        /// <summary>
        /// Removes a Daltalor ID (a bare ID or a JID) from the XMPP roster.
        /// </summary>
        public static void DeleteDaltalorContact(string jid)
        {
            try
            {
                // The ID goes through Contact.TrimMessengerId for the Daltalor type before
                // removal; a failure is traced, not thrown.
                Communication.Contacts.XmppRemoveContact(Contact.TrimMessengerId(jid, AccountType.Daltalor));
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
            }
        }

        public static bool IsContactDeletedFromContactList(string messengerID)
        {
            return TryCall("IsContactDeleted", "user", User, "id", messengerID) == "true";
        }

        /// <summary>
        /// Returns the contact's presence as a status name (Available, Busy, NotAtDesk, Invisible or
        /// Offline); pending tells whether a subscription request between us is waiting.
        /// </summary>
        public static string GetDaltalorContactStatus(string messengerID, ref bool pending)
        {
            // The first line is the presence; an optional second line of "true" marks a pending
            // request. Trim drops a trailing CR. For example, "away\ntrue" gives NotAtDesk with
            // pending true, and an empty reply gives Offline with pending false.
            string[] lines = TryCall("GetContactStatus", "user", User, "id", messengerID).Split('\n');
            pending = lines.Length > 1 && lines[1].Trim() == "true";
            switch (lines[0].Trim())
            {
                case "available":
                case "chat":
                    return "Available";
                case "dnd":
                    return "Busy";
                case "away":
                    return "NotAtDesk";
                case "xa":
                    return "Invisible";
                default:
                    return "Offline";
            }
        }

        public static bool ContactHasVideo(string messengerID)
        {
            return TryCall("ContactHasVideo", "id", messengerID) == "true";
        }

        /// <summary>
        /// Fills ContactsManager.IgnoredContacts with the "id@@@type" entries of the signed-in user.
        /// </summary>
        public static void LoadDaltalorIgnoreList()
        {
            string list = TryCall("GetIgnoreList", "user", User);
            lock (ContactsManager.IgnoredContacts)
            {
                ContactsManager.IgnoredContacts.Clear();
                // Cleared and refilled under one lock, so readers never see a half-filled list. A
                // failed call leaves it empty.
                ContactsManager.IgnoredContacts.AddRange(list.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        private static string PersonsFile(string userId)
        {
            // The user ID is lower-cased and joined straight onto PathUsers.
            return Daltalor.Client.Paths.PathUsers + userId.ToLower() + ".persons";
        }

        /// <summary>
        /// Persons live on this machine, one per line: name, group and contact IDs, tab separated.
        /// </summary>
        private static void LoadPersons(string userId)
        {
            if (!File.Exists(PersonsFile(userId)))
                return;
            foreach (string line in File.ReadAllLines(PersonsFile(userId), Encoding.UTF8))
            {
                string[] f = line.Split('\t');
                // Lines with fewer than two fields are skipped, and every field from the third on
                // is a contact ID. For example, "Ann\tFamily\tc1\tc2" gives person Ann in group
                // Family with contacts c1 and c2.
                if (f.Length < 2)
                    continue;
                Person p = new Person(f[0]);
                p.GroupName = f[1];
                for (int i = 2; i < f.Length; i++)
                    p.ContactIDs.Add(f[i]);
                ContactsManager.AddPerson(p);
            }
        }

        public static void SavePersons()
        {
            List<string> lines = new List<string>();
            foreach (Person p in ContactsManager.Persons)
                lines.Add(p.Name + "\t" + p.GroupName + (p.ContactIDs.Count > 0 ? "\t" + string.Join("\t", p.ContactIDs.ToArray()) : ""));
            // Rewrites the whole file under the signed-in Daltalor user's ID.
            File.WriteAllLines(PersonsFile(User), lines.ToArray(), Encoding.UTF8);
        }

        public static void SaveOldDetails(string details)
        {
            TryCall("SaveOldDetails", "user", User, "data", details);
        }

        public static void SaveSessionData(string data)
        {
            TryCall("SaveSessionData", "data", data);
        }

        public static void UploadAvatar(string userId, Image image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                // The image is sent as PNG bytes encoded in base64.
                TryCall("UploadAvatar", "user", userId, "data", Convert.ToBase64String(ms.ToArray()));
            }
        }

        /// <summary>
        /// Decodes a base64 image; null when the text is empty or not an image.
        /// </summary>
        public static Image StringToImage(string data)
        {
            try
            {
                // The MemoryStream is left open because a Bitmap read from a stream needs it for
                // its lifetime. Bad base64 or non-image data is caught and gives null.
                return string.IsNullOrEmpty(data) ? null : new Bitmap(new MemoryStream(Convert.FromBase64String(data)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static Bitmap ResizeBitmap(Bitmap source, int width, int height)
        {
            // Stretches to exactly width by height without keeping the aspect ratio. The caller
            // owns the returned bitmap.
            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, width, height);
            }
            return result;
        }

        // Scheduled SMS: the arguments come encrypted by SmsProtocol and pass through unchanged.
        public static int AddScheduledSMS(string userID, string text, string sendTo, string start, string end, string type, string devID)
        {
            int id;
            // The reply is parsed as the new schedule ID; a failed call or a non-numeric reply
            // gives 0.
            int.TryParse(TryCall("AddScheduledSMS", "user", userID, "text", text, "to", sendTo, "start", start, "end", end, "type", type, "dev", devID), out id);
            return id;
        }

        public static void UpdateScheduledSMS(string id, string text, string sendTo, string start, string end, string type, string devID)
        {
            TryCall("UpdateScheduledSMS", "id", id, "text", text, "to", sendTo, "start", start, "end", end, "type", type, "dev", devID);
        }

        public static string DeleteScheduledSMS(string id, string devID)
        {
            // Returns the raw reply text, which is "" when the call fails; the other scheduled-SMS
            // readers below behave the same way.
            return TryCall("DeleteScheduledSMS", "id", id, "dev", devID);
        }

        public static string DeleteScheduledSMSs(string userID, string devID)
        {
            return TryCall("DeleteScheduledSMSs", "user", userID, "dev", devID);
        }

        public static string GetScheduledSMS(string id, string devID)
        {
            return TryCall("GetScheduledSMS", "id", id, "dev", devID);
        }

        public static string GetScheduledSMSs(string userID, string devID)
        {
            return TryCall("GetScheduledSMSs", "user", userID, "dev", devID);
        }

        public static string GetScheduledSMSStatus(string id, string devID)
        {
            return TryCall("GetScheduledSMSStatus", "id", id, "dev", devID);
        }
    }
}
