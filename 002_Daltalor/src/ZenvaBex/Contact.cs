using System;
using System.Drawing;

namespace ZenvaBex
{
    /// <summary>
    /// A contact on one account. ID is "messengerID@@@type" with the type in lower case, e.g.
    /// "bob@@@daltalor", so the same messenger ID on two networks gives two contacts.
    /// </summary>
    public class Contact
    {
        private static readonly string[] typeNames = { "pstn", "daltalor", "yahoo", "msn", "aol", "google", "", "icq", "hi5", "agenda", "mobile", "sip", "eyeblastersms", "eyeblastersmsind", "smsg" };

        public Contact(string messengerID, AccountType type, string groupName)
        {
            MessengerID = messengerID;
            Type = type;
            GroupName = groupName;
            Name = messengerID;
            Status = ContactStatus.Offline.ToString();
        }

        public string MessengerID { get; private set; }
        public AccountType Type { get; private set; }
        public string ID { get { return MessengerID + "@@@" + TypeName(Type); } }
        public string Name { get; set; }
        public string Title { get { return string.IsNullOrEmpty(Name) ? MessengerID : Name; } }
        public string GroupName { get; set; }
        public string Status { get; set; }
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string PhoneNumber { get; set; } = "";
        public string MobileNumber { get; set; } = "";
        public string Details { get; set; }
        public string AvatarHash { get; set; }
        public Image Avatar { get; set; }
        public bool HasCamera { get; set; }
        public bool AcceptPending { get; set; }
        public bool Blocked { get; set; }
        public bool AllowViewMyState { get; set; }

        /// <summary>
        /// No status, or the offline one, means the contact is not signed in.
        /// </summary>
        public bool IsOffline
        {
            get { return string.IsNullOrEmpty(Status) || Status.Trim().Equals("Offline", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// An invisible contact looks offline to us.
        /// </summary>
        public bool IsInvisible
        {
            get { return IsOffline || Status.Trim().Equals("Invisible", StringComparison.OrdinalIgnoreCase); }
        }

        public static string TypeName(AccountType type)
        {
            int i = (int)type;
            return i >= 0 && i < typeNames.Length && typeNames[i] != "" ? typeNames[i] : i.ToString();
        }

        public static AccountType ParseTypeName(string name)
        {
            int i = Array.IndexOf(typeNames, name.Trim().ToLower());
            return i >= 0 ? (AccountType)i : (AccountType)int.Parse(name);
        }

        /// <summary>
        /// Drops the resource ("/office") and, for Daltalor, the server ("@domain") of a JID, so
        /// "Bob@xmpp.host/office" becomes "bob".
        /// </summary>
        public static string TrimMessengerId(string id, AccountType type)
        {
            if (id == null)
                return "";
            id = id.Trim();
            int slash = id.IndexOf('/');
            if (slash >= 0)
                id = id.Substring(0, slash);
            if (type == AccountType.Daltalor)
            {
                int at = id.IndexOf('@');
                if (at >= 0)
                    id = id.Substring(0, at);
                id = id.ToLower();
            }
            return id;
        }

        /// <summary>
        /// Splits a contact ID ("bob@@@daltalor") into its messenger ID and type; an ID with no
        /// type leaves type as it was.
        /// </summary>
        public static void SplitIntoMessIdAndType(string contactID, ref string messengerID, ref AccountType type)
        {
            int sep = contactID.LastIndexOf("@@@");
            if (sep < 0)
            {
                messengerID = contactID;
                return;
            }
            messengerID = contactID.Substring(0, sep);
            type = ParseTypeName(contactID.Substring(sep + 3));
        }
    }
}
