/*
 * Models one contact that can hold up to seven accounts, one slot per AccountType value, with the
 * id, status and group name for each slot kept in parallel arrays. The rules that decide whether
 * the contact is offline, grouped or single, and which slot is its main account, are all computed
 * from those arrays on each read, so nothing needs refreshing after an id or status changes.
 * Avatar and video flags are not stored; they are looked up from the XMPP resource of the XMMP id
 * every time they are read.
 */
using System;

namespace Daltalor.BO
{
    public class Contact
    {
        #region "private"

        /// <summary>
        /// Each account array is indexed by the numeric value of AccountType; an empty string means
        /// the slot has no account.
        /// </summary>
        private string[] _contactID = new string[7] { "", "", "", "", "", "", "" };
        private bool[] _type = new bool[7];
        bool _isSubscriptionPending = false;
        bool _blocked = false;
        bool _allowViewMyState = false;
        /// <summary>
        /// Every slot starts as the Offline status text, so a new contact reads as offline until a
        /// status is set.
        /// </summary>
        private string[] _status = new string[7] { ContactStatus.Offline.ToString(), ContactStatus.Offline.ToString(), ContactStatus.Offline.ToString(), ContactStatus.Offline.ToString(), ContactStatus.Offline.ToString(), ContactStatus.Offline.ToString(), ContactStatus.Offline.ToString() };
        private string[] _groupNames = new string[7] { "", "", "", "", "", "", "" };
        private string _firstName = "";
        private string _lastName = "";
        private string _displayName = "";
        private string _phoneNumber = "";
        private string _mobileNumber = "";
        private string _daltalorNumber = "";
        bool _detailsRetrived = false;

        #endregion

        public string[] Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /*
         * Returns true if contact has no active accounts
         * For contact types, status offline means the account is not active
         */
        public bool IsOffline
        {
            get
            {
                // Checks one status slot per AccountType member, by index; a single non-offline
                // slot makes the contact online.
                for (int n = 0; n < Enum.GetNames(typeof(AccountType)).Length; ++n)
                {
                    if (Status[n] != ContactStatus.Offline.ToString())
                        return false;
                }
                return true;
            }
        }

        /*
         * Returns true if the contact has more than one active accounts
        */
        public bool IsGrouped
        {
            get
            {
                int ctr = 0;
                // Counts filled id slots; for example ids in the XMMP slot and one other slot give
                // 2, so the contact is grouped.
                foreach (string s in _contactID)
                {
                    if (!string.IsNullOrEmpty(s))
                        ctr++;
                }
                return ctr > 1;
            }
        }

        /*
         * Returns the current active, main account ID    
         */
        public string GetMainID()
        {
            if (IsGrouped)
                throw new Exception("Invalid operation for groupped contacts");

            // Only reached for an ungrouped contact, so at most one slot is filled and the first
            // non-empty id is that one.
            foreach (string s in _contactID)
            {
                if (!string.IsNullOrEmpty(s))
                    return s;
            }
            return string.Empty;
        }

        /*
         * Returns the current active, main account status
         */
        public string GetMainStatus()
        {
            if (IsGrouped)
                throw new Exception("Invalid operation for groupped contacts");

            // GetMainType returns -1 when every id is empty, so an ungrouped contact with no
            // accounts is reported as offline.
            int mainType = GetMainType();
            if (mainType < 0)
                return ContactStatus.Offline.ToString();
            return Status[mainType];
        }

        /*
         * Returns the main account type of an NON GROUPPED contact.
         */
        public int GetMainType()
        {
            // Scans from the highest index down and returns the first filled slot, or -1 if no id
            // is set.
            for (int n = Enum.GetNames(typeof(AccountType)).Length - 1; n >= 0; n--)
            {
                if (ContactID[n].Length > 0) return n;
            }
            return -1;
        }

        public string MobileNumber
        {
            get { return _mobileNumber; }
            set { _mobileNumber = value; }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        public string DaltalorNumber
        {
            get { return _daltalorNumber; }
            set { _daltalorNumber = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string Avatar
        {
            get
            {
                // The lookup uses the lower-cased XMMP id; the fourth element of the returned
                // array is read as the avatar path, and an empty string is returned when nothing
                // comes back.
                object[] contactInfo = (object[])Communication.Contacts.XmppGetContactResource(ContactID[(int)AccountType.XMMP]);
                string avatarPath = "";
                if (contactInfo != null && contactInfo.Length > 0)
                {
                    avatarPath = contactInfo[3].ToString();
                }
                return avatarPath;
            }
        }

        /*
         * The name set manually by the user
         */
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string[] GroupNames
        {
            get { return _groupNames; }
            set { _groupNames = value; }
        }

        public bool IsSubscriptionPending
        {
            get { return _isSubscriptionPending; }
            set { _isSubscriptionPending = value; }
        }

        public bool Blocked
        {
            get { return _blocked; }
            set { _blocked = value; }
        }

        public bool AllowViewMyState
        {
            get { return _allowViewMyState; }
            set { _allowViewMyState = value; }
        }

        public bool DetailsRetrived
        {
            get { return _detailsRetrived; }
            set { _detailsRetrived = value; }
        }

        public bool HasVideo
        {
            get
            {
                object[] contactInfo = (object[])Communication.Contacts.XmppGetContactResource(ContactID[(int)AccountType.XMMP]);
                bool hasvideo = false;
                if (contactInfo != null && contactInfo.Length > 0)
                {
                    // The fifth element of the resource array is compared with "1"; any other
                    // value, or no resource at all, means no video.
                    if (contactInfo[4].ToString() == "1") hasvideo = true;
                }
                return hasvideo;
            }
        }

        public string[] ContactID
        {
            get
            {
                // Each read turns a null XMMP id into an empty string and lower-cases it in place,
                // so "User@Host" is stored and returned as "user@host".
                if (_contactID != null && _contactID.Length > 1)
                {
                    if (_contactID[(int)AccountType.XMMP] == null)
                        _contactID[(int)AccountType.XMMP] = "";
                    _contactID[(int)AccountType.XMMP] = _contactID[(int)AccountType.XMMP].ToLower();
                }
                return _contactID;
            }
            set
            {
                // The incoming array itself is changed before it is kept, so the caller's array
                // also sees the lower-cased XMMP id.
                if (value != null && value.Length > 1)
                {
                    if (value[(int)AccountType.XMMP] == null)
                        value[(int)AccountType.XMMP] = "";
                    value[(int)AccountType.XMMP] = value[(int)AccountType.XMMP].ToLower();
                }
                _contactID = value;
            }
        }

        /*
         * Index reference to ContactID
         */
        public bool[] Type
        {
            get
            {
                // Only entries 0 and 1 are recomputed from whether the matching id is non-empty;
                // this getter writes no other entry.
                _type[0] = _contactID[0] != string.Empty;
                _type[1] = _contactID[1] != string.Empty;
                return _type;
            }
        }

        public bool HasType(AccountType accountType)
        {
            return Type[(int)accountType];
        }

        public bool EqualsID(string pContactId)
        {
            // The argument must not be null; it is trimmed and lower-cased and matched against the
            // XMMP id only.
            pContactId = pContactId.Trim().ToLower();
            if (_contactID[(int)AccountType.XMMP].ToLower() == pContactId)
                return true;

            return false;
        }

        public bool EqualsIDByType(string pContactID, int pType)
        {
            // A full, case-insensitive match wins first; otherwise the part before '@' is
            // compared, so a stored "alice@host" matches the input " Alice ".
            if (_contactID[pType].ToLower() == pContactID.Trim().ToLower())
                return true;

            string localId = "";

            if (_contactID[pType] != null && _contactID[pType].Contains("@"))
            {
                localId = ContactID[pType].Substring(0, _contactID[pType].IndexOf('@'));
            }
            else
            {
                localId = _contactID[pType];
            }

            if (localId.ToLower() == pContactID.Trim().ToLower())
                return true;

            return false;
        }

        /// <summary>
        /// The messenger id as contacts keep it, trimmed the ZenvaBex way.
        /// </summary>
        public static string TrimMessengerId(string id, AccountType type)
        {
            // The account type is passed by its numeric value, so both AccountType enums must list
            // their members in the same order.
            return ZenvaBex.Contact.TrimMessengerId(id, (ZenvaBex.AccountType)type);
        }

        public Contact Clone()
        {
            // The copy is shallow: the id, status, type and group-name arrays are shared, so
            // changing Status[n] on the clone also changes the original.
            return (Contact)this.MemberwiseClone();
        }

    }
}
