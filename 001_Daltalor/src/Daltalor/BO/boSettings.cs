/*
 * Holds the client's persisted settings: server addresses and ports, audio, video and window
 * preferences, custom emoticons, and one Credential per account type, indexed by the AccountType
 * value. Load reads an encoded XML file through boUtils with a key, pads missing credential slots
 * and decrypts stored passwords. Save works on a Clone, so it can encrypt or blank passwords and
 * clear SignIn without touching the live object. An optional second boSettings, attached by
 * SetMachineRelated, lives in its own file next to the main one and takes over the HTTP proxy
 * properties, which delegate to it whenever it is present. Thema carries font values, and
 * CredentialCollection is a list addressed by AccountType.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Daltalor;
using System.Drawing;
using Utilities = Daltalor.BO;
 
namespace Daltalor.BO
{
    /// <summary>
    /// The same class serves as the main settings and as the machine object attached through
    /// MachineRelated; Save writes each one whole, each to its own Path.
    /// </summary>
    [Serializable]
    public class boSettings
    {
        /// <summary>
        /// Fixed number of custom emoticon slots; CustomRawEmoticons and ClearCustomEmoticons are
        /// both sized by it.
        /// </summary>
        public const int EmoticonCount = 12;
        /// <summary>
        /// Raw bytes and extension of one custom emoticon; a new instance has an empty content
        /// array and an empty ext rather than nulls.
        /// </summary>
        public class RawEmoticonInfo
        {
            public bool isOriginalEmoticonFile = false;
            public byte[] emoticonFileContent = new byte[0];
            public string ext = "";
        }

        /// <summary>
        /// Relay and Direct are aliases that share the values of UseRelay and DontUseRelay, so they
        /// compare equal, and turning such a value into text may give either name.
        /// </summary>
        public enum ServerConnectionType
        {
            SystemAutodetect = 0,
            UseRelay = 1,
            DontUseRelay = 2,
            Firewall = 3,
            Relay = UseRelay,
            Direct = DontUseRelay
        }

        //Non machine related
        public RawEmoticonInfo[] CustomRawEmoticons = new RawEmoticonInfo[EmoticonCount];
        public String CustomEmoticonsFileContent = "";
        /// <summary>
        /// Empties the emoticon text and sets every slot to null; the array itself is kept, so its
        /// length stays EmoticonCount.
        /// </summary>
        public void ClearCustomEmoticons()
        {
            CustomEmoticonsFileContent = "";
            for (int i = 0; i < EmoticonCount; i++)
                CustomRawEmoticons[i] = null;
        }
        /// <summary>
        /// Second settings object for per-machine values, null until SetMachineRelated or the
        /// MachineRelated setter assigns one. While it is set, the HTTP proxy properties read and
        /// write it instead of this object's own fields.
        /// </summary>
        private boSettings machineSettings = null;
        /// <summary>
        /// Set only by Load, when proxy detection throws.
        /// </summary>
        public bool needRestart = false;
        
        //Machine related
        public boSettings MachineRelated
        {
            get { return machineSettings; }
            set { machineSettings = value; }
        }
        
        /// <summary>
        /// Goes through the proxy properties, so when MachineRelated is set the defaults land in
        /// the machine object and this object's own proxy fields keep their values.
        /// </summary>
        private void SetMachineRelatedToDefaults()
        {
            UseHttpProxy = false;
            HttpProxy = "";
            HttpPort = 0;
            HttpUser = "";
            HttpPassword = "";
        }

        public void SetMachineRelated()
        {
            machineSettings = new boSettings();
            FileInfo fi = new FileInfo(Path);
            string path = fi.DirectoryName + "\\@_current_machine.dat";
            machineSettings.Path = path;
        }

        const int CredentialCount = (int)ZenvaBex.AccountType.AccountTypeSMSG + 1; // callers index with any contact type
        /// <summary>
        /// Starts with CredentialCount null slots until Init or FillCredentials creates them;
        /// Account returns whatever is in the slot, null included.
        /// </summary>
        Credential[] _credentials = new Credential[CredentialCount];
        string _path = "";
        string _language = "RO";
        string _sipComm_Domain = "psip.voip.example";

        public string SipComm_Domain
        {
            get { return _sipComm_Domain; }
            set { _sipComm_Domain = value; }
        }
        /// <summary>
        /// The defaults below are what a new boSettings carries, and so what Load returns when no
        /// file could be read.
        /// </summary>
        string _sipIP = "203.0.113.10";
        string _pSTNIP = "203.0.113.10";
        int _sipPort = 5060;
        string _sipTransportMode = "UDP";

        string _xmppComm_RealmStunPassServer = "stun.voip.example";

        public string XmppComm_RealmStunPassServer
        {
            get { return _xmppComm_RealmStunPassServer; }
            set { _xmppComm_RealmStunPassServer = value; }
        }
        string _xmppComm_ServerStunPassAddr = "203.0.113.3";

        public string XmppComm_ServerStunPassAddr
        {
            get { return _xmppComm_ServerStunPassAddr; }
            set { _xmppComm_ServerStunPassAddr = value; }
        }
        int _xmppComm_ServerStunPassPort = 443;

        public int XmppComm_ServerStunPassPort
        {
            get { return _xmppComm_ServerStunPassPort; }
            set { _xmppComm_ServerStunPassPort = value; }
        }
        string _xmppComm_ServerStunUdpAddr = "203.0.113.2";

        public string XmppComm_ServerStunUdpAddr
        {
            get { return _xmppComm_ServerStunUdpAddr; }
            set { _xmppComm_ServerStunUdpAddr = value; }
        }
        int _xmppComm_ServerStunUdpPort = 3478;

        public int XmppComm_ServerStunUdpPort
        {
            get { return _xmppComm_ServerStunUdpPort; }
            set { _xmppComm_ServerStunUdpPort = value; }
        }
        string _xmppComm_ServerStunRelayUdpAddr = "203.0.113.2";

        public string XmppComm_ServerStunRelayUdpAddr
        {
            get { return _xmppComm_ServerStunRelayUdpAddr; }
            set { _xmppComm_ServerStunRelayUdpAddr = value; }
        }
        int _xmppComm_ServerStunRelayUdpPort = 3478;

        public int XmppComm_ServerStunRelayUdpPort
        {
            get { return _xmppComm_ServerStunRelayUdpPort; }
            set { _xmppComm_ServerStunRelayUdpPort = value; }
        }
        string _xmppComm_ServerStunRelayTcpAddr = "203.0.113.2";

        public string XmppComm_ServerStunRelayTcpAddr
        {
            get { return _xmppComm_ServerStunRelayTcpAddr; }
            set { _xmppComm_ServerStunRelayTcpAddr = value; }
        }
        int _xmppComm_ServerStunRelayTcpPort = 443;

        public int XmppComm_ServerStunRelayTcpPort
        {
            get { return _xmppComm_ServerStunRelayTcpPort; }
            set { _xmppComm_ServerStunRelayTcpPort = value; }
        }
        int _xmppComm_ServerStunRelayPort = 443;

        public int XmppComm_ServerStunRelayPort
        {
            get { return _xmppComm_ServerStunRelayPort; }
            set { _xmppComm_ServerStunRelayPort = value; }
        }
        string _xmppComm_Domain = "xmpp.voip.example";

        public string XmppComm_Domain
        {
            get { return _xmppComm_Domain; }
            set { _xmppComm_Domain = value; }
        }
        string _fedIM_ServerStunPassAddr = "turn.voip.example";

        public string FedIM_ServerStunPassAddr
        {
            get { return _fedIM_ServerStunPassAddr; }
            set { _fedIM_ServerStunPassAddr = value; }
        }
        int _fedIM_ServerStunPassPort = 443;

        public int FedIM_ServerStunPassPort
        {
            get { return _fedIM_ServerStunPassPort; }
            set { _fedIM_ServerStunPassPort = value; }
        }
        string _fedIM_RealmStunPassServer = "stun.voip.example";

        public string FedIM_RealmStunPassServer
        {
            get { return _fedIM_RealmStunPassServer; }
            set { _fedIM_RealmStunPassServer = value; }
        }
        string _fedIM_ServerStunRelayTcp = "stun.voip.example";

        public string FedIM_ServerStunRelayTcp
        {
            get { return _fedIM_ServerStunRelayTcp; }
            set { _fedIM_ServerStunRelayTcp = value; }
        }
        string _fedIM_ServerStunRelayTcpAddr = "stun.voip.example";

        public string FedIM_ServerStunRelayTcpAddr
        {
            get { return _fedIM_ServerStunRelayTcpAddr; }
            set { _fedIM_ServerStunRelayTcpAddr = value; }
        }
        int _fedIM_ServerStunRelayTcpPort = 443;

        public int FedIM_ServerStunRelayTcpPort
        {
            get { return _fedIM_ServerStunRelayTcpPort; }
            set { _fedIM_ServerStunRelayTcpPort = value; }
        }

        int _maximumLines = 2;
        string _httpProxy = "";
        int _httpPort = 80;
        string _httpUser = "";
        string _httpPassword = "";
        string _proxyServerIP;
        int _proxyServerPort = 3478; //STUN/TURN 
        string _xmppIp = "203.0.113.8";
        string _xmppDomain = "xmpp.voip.example";
        int _xmppPort = 443;
        string _xmppTransportMode = "TCP";
        string _afwdIP = "203.0.113.2";
        string _afwdDomain = "stun.voip.example";
        string _afwdIPBackup = "203.0.113.3";
        string _afwdDomainBackup = "203.0.113.2";
        int _tlsTurnServerPort = 443;
        int _stunAfwdPort = 3478;
        bool _useHttpProxy = false;
        bool _muted = false;
        bool _startWithWindows = true;
        bool _bringOnTop = true;
        bool _keepOnTop = false;
        bool _closingConfirmation = false;
        bool _detachedNewMessage = false;
        /// <summary>
        /// A new object defaults to a direct connection without relay.
        /// </summary>
        ServerConnectionType _serverConnectionType = ServerConnectionType.DontUseRelay;
        int playbackDeviceIndex = 0;
        int playbackDeviceVolume = 80;
        int captureDeviceIndex = 0;
        int captureDeviceVolume = 80;

        string _messageReceived = String.Empty;
        string _messageSent = String.Empty;
        string _audioCall = "DefaultRing";
        string _videoCall = "DefaultRing";
        string _userComesOnline = String.Empty;
        string _userGoesOffline = String.Empty;
        bool _pictureInPicture = false;
        bool _dontSeeVideo = true;
        bool _automaticallyAcceptVideo = false;
        bool _viewOffline = true;
        bool _detailedContactView = true;
        bool _viewContactsID = false;
        /// <summary>
        /// Group names; Clone shares this list between original and copy, because MemberwiseClone
        /// copies only the reference.
        /// </summary>
        System.Collections.Generic.List<string> _collapsedGroups = new System.Collections.Generic.List<string>();

        Credential emptyCredential = new Credential();
        string _defaultFontFamily = "Arial";
        float _defaultFontSize = 9.75F;
        /// <summary>
        /// Left at its default value, FontStyle.Regular (0).
        /// </summary>
        FontStyle _defaultFontStyle;
        
        Color _defaultFontColor = Color.Black;
        bool _neverShowAddContact = false;
        bool _showTimestamp = false;

        /// <summary>
        /// RememberUser and SaveCredentials decide in Save which user ids and passwords reach the
        /// file.
        /// </summary>
        public bool RememberUser = true;
        public bool AutoSignInDaltalor = true;
        public bool AutoSignInFederated = false;
        public bool SignInInvisible = false;
        public bool SaveCredentials = true;

        /// <summary>
        /// No initializers here, so these start at 0, false or null.
        /// </summary>
        int _qualityProfile;
        int _imageSize;

        bool _showPopups;
        bool _showPopupsOnNewEmail;
        bool _autoSaveMessages = false;
        string _logFolder;
        bool _ignoreAllNotInList = false;
        string _avatarString;

        /// <summary>
        /// Readonly defaults that DefaultSettings copies into AppWidth, AppHeight and
        /// ContactsTreeWidth; those auto-properties themselves start at 0.
        /// </summary>
        public readonly int DefaultAppWidth = 660;
        public readonly int DefaultAppHeight = 680;
        public readonly int DefaultContactsTreeWidth = 210;

        bool _sendSeeTyping = true;
        int _traceLevel = 0;

        /// <summary>
        /// Leaves every credential slot null; Init, or going through Load, populates them.
        /// </summary>
        public boSettings() {}

        /// <summary>
        /// Creates the PSTN and Daltalor credentials explicitly, then FillCredentials creates the
        /// rest, giving a full array in which each entry whose index is a defined AccountType
        /// carries that type.
        /// </summary>
        internal void Init()
        {
            _credentials[(int)AccountType.PSTN] = new Credential();
            _credentials[(int)AccountType.PSTN].AccountType = AccountType.PSTN;
            
            _credentials[(int)AccountType.Daltalor] = new Credential();
            _credentials[(int)AccountType.Daltalor].AccountType = AccountType.Daltalor;
            FillCredentials();
        }

        /// <summary>
        /// One credential per account type (index = AccountType), also for files saved with fewer.
        /// </summary>
        internal void FillCredentials()
        {
            // Grows a null or short array, e.g. one from a file saved with 3 entries, to
            // CredentialCount; Array.Resize keeps the existing entries and pads with nulls. A
            // longer array is left as it is.
            if (_credentials == null || _credentials.Length < CredentialCount)
                Array.Resize(ref _credentials, CredentialCount);
            for (int i = 0; i < _credentials.Length; i++)
                if (_credentials[i] == null)
                {
                    _credentials[i] = new Credential();
                    // Slot i gets AccountType i when i is a defined AccountType value, otherwise
                    // NONE.
                    _credentials[i].AccountType = Enum.IsDefined(typeof(AccountType), i) ? (AccountType)i : AccountType.NONE;
                }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
        /// <summary>
        /// Returns a new object rather than filling this one: it reads the file at this object's
        /// Path with the given key and, if this object has a machine object, loads that one with
        /// the same key and attaches it to the result.
        /// </summary>
        public boSettings Load(string key)
        {
            boSettings currentSettings = null;
            FileInfo fi = new FileInfo(_path);
            if (fi.Exists)
            {
                // boUtils deserializes with the key; a null result falls through to fresh defaults
                // below, the same as a missing file.
                currentSettings = (boSettings)Utilities.boUtils.fileToObjectXML(typeof(boSettings), _path, key);
            }
            if (currentSettings == null)
            {
                // Fresh defaults with a full credential array; proxy detection is not run for
                // them.
                currentSettings = new boSettings();
                currentSettings.Init();
            }
            else
            {
                try
                {
                    // Runs only when the proxy is enabled, no address is stored and the Xmpp layer
                    // exists; it asks that layer to detect the system proxy and stores the address
                    // and port it reports.
                    if (Communication.Xmpp != null && currentSettings.UseHttpProxy && String.IsNullOrEmpty(currentSettings.HttpProxy))
                        if (Communication.Xmpp.DetectHttpProxy())
                        {
                            currentSettings.HttpProxy = Communication.Xmpp.GetHttpProxyAddr();
                            currentSettings.HttpPort = Communication.Xmpp.GetHttpProxyPort();
                        }
                }
                catch (Exception)
                {
                    // Any exception during detection returns the loaded object at once with
                    // needRestart set; the path, credential padding and decryption steps below are
                    // not applied to it.
                    currentSettings.needRestart = true;
                    return currentSettings;
                }
            }

            // The Path read from the file is replaced by the one this object loaded from, so a
            // later Save writes back to the same file.
            currentSettings.Path = _path;
            // Pads credentials saved with fewer slots before the loop below indexes them.
            currentSettings.FillCredentials();

            for (int i = 0; i < currentSettings.Credentials.Length; i++)
            {
                // Empty passwords stay empty; each other one is decrypted with the same key and IV
                // pair that Save encrypts with, so the returned object holds plain-text passwords.
                if (currentSettings.Credentials[i] != null && currentSettings.Credentials[i].Password != "")
                {
                    string decrypted = Utilities.boUtils.DecryptData(currentSettings.Credentials[i].Password, Utilities.boUtils.desKey_s, Utilities.boUtils.desIV_s);
                    currentSettings.Credentials[i].Password = decrypted;
                }
            }
            
            //machine related
            boSettings tempSettings;
            // Uses this object's machine object, not one from the file. One created by
            // SetMachineRelated has no machine object of its own, so its Load does not go a level
            // deeper.
            if (machineSettings != null)
            {
                tempSettings = machineSettings.Load(key);
                currentSettings.MachineRelated = tempSettings;
            }

            return currentSettings;
        }        
        /// <summary>
        /// Copies property values from objFile into a new boSettings by pairing properties by their
        /// position in the two GetProperties lists, copying only where the names at the same
        /// position match.
        /// </summary>
        private boSettings SetObj(object objFile)
        {
            boSettings tempSettings = new boSettings();
            Type typeOfFile = objFile.GetType();
            Type typeOftemp = typeof(boSettings);

            System.Reflection.PropertyInfo[] fileProp = typeOfFile.GetProperties();
            System.Reflection.PropertyInfo[] tempProp = typeOftemp.GetProperties();

            for (int i = 0; i < fileProp.Length; i++)
            {
                string fileName = fileProp[i].Name;
                string tempName = tempProp[i].Name;

                System.Reflection.PropertyInfo pI1 = typeOfFile.GetProperty(fileName);
                System.Reflection.PropertyInfo pI2 = typeOftemp.GetProperty(tempName);
                if (fileName == tempName)
                {
                    pI2.SetValue(tempSettings, pI1.GetValue(objFile, null), null);
                }
            }
            return tempSettings;
        }

        /// <summary>
        /// Serializes a copy of this object to Path with decodeKey, so encrypting or blanking
        /// passwords leaves the live credentials unchanged; the machine object, if any, is then
        /// saved to its own Path with the same key.
        /// </summary>
        public void Save(string decodeKey)
        {
            boSettings cloneSettings = this.Clone();

            //pentru securitate! cazul de la upgrade de versiune.
            for (int i = 0; i < cloneSettings.Credentials.Length; i++)
            {
                if (cloneSettings.Credentials[i] == null)
                {
                    cloneSettings.Credentials[i] = new Credential();
                }
            }

            // With RememberUser on, the Daltalor password is encrypted and kept whatever
            // SaveCredentials says.
            if (cloneSettings.RememberUser)
            {
                //pentru cont Daltalor, te lasa cu userul salvat
                cloneSettings.Credentials[(int)AccountType.Daltalor].Password =
                    Utilities.boUtils.EncryptData(cloneSettings.Credentials[(int)AccountType.Daltalor].Password,
                    Utilities.boUtils.desKey_s, Utilities.boUtils.desIV_s);
            }
            else
            {
                // With RememberUser off, every account loses both user id and password, and the
                // next block is skipped.
                for (int i = 0; i < cloneSettings.Credentials.Length; i++)
                {
                    cloneSettings.Credentials[i].UserId = "";
                    cloneSettings.Credentials[i].Password = "";
                }
            }

            if (cloneSettings.RememberUser)
            {
                for (int i = 0; i < cloneSettings.Credentials.Length; i++)
                {
                    // Other accounts keep a password only when SaveCredentials is on, and only
                    // non-empty ones are encrypted; e.g. with SaveCredentials off a PSTN password
                    // is blanked while the Daltalor one is still stored.
                    if (i != (int)AccountType.Daltalor) //exceptand Daltalor
                    {
                        if (!cloneSettings.SaveCredentials)
                            cloneSettings.Credentials[i].Password = "";
                        else if (cloneSettings.Credentials[i].Password != "")
                        {
                            cloneSettings.Credentials[i].Password =
                                Utilities.boUtils.EncryptData(cloneSettings.Credentials[i].Password,
                                Utilities.boUtils.desKey_s, Utilities.boUtils.desIV_s);
                        }
                    }
                }
            }

            for (int i = 0; i < cloneSettings.Credentials.Length; i++)
            {
                // Every stored credential is marked not signed in, so the file holds no sign-in
                // state.
                cloneSettings.Credentials[i].SignIn = false;
            }

            // The clone is serialized, not this, so the running object keeps its plain-text
            // passwords and SignIn flags.
            Utilities.boUtils.objectToFileXML(cloneSettings, this.Path, decodeKey);

            //and the machine related file
            if (machineSettings != null)
            {
                machineSettings.Save(decodeKey);
            }
        }
        /// <summary>
        /// MemberwiseClone copies fields shallowly, so CollapsedGroups and CustomRawEmoticons stay
        /// shared; the credential array is rebuilt with a Credential.Clone per entry, and the
        /// machine object is cloned the same way.
        /// </summary>
        public boSettings Clone()
        {
            boSettings tempSettings = (boSettings)this.MemberwiseClone();

            tempSettings.Credentials = new Credential[this.Credentials.Length];
            for (int i = 0; i < tempSettings.Credentials.Length; i++)
            {
                // A null slot is filled on this object too, not only in the copy.
                if (this.Credentials[i] == null)
                {
                    this.Credentials[i] = new Credential();
                }
                Credential tempCred = this.Credentials[i].Clone();
                // Credential.Clone returns a MemberwiseClone result, so tempCred replaces this
                // placeholder.
                tempSettings.Credentials[i] = new Credential();
                if (tempCred != null)
                {
                    tempSettings.Credentials[i] = tempCred;
                }
            }

            //machine related
            boSettings tempMachineSettings;
            if (machineSettings != null)
            {
                tempMachineSettings = machineSettings.Clone();
                tempSettings.MachineRelated = tempMachineSettings;
            }

            return tempSettings;
        }

        /// <summary>
        /// Builds a reset settings object: credentials (cloned), language, avatar, path and the
        /// default window sizes carry over from source, and everything else takes the values a new
        /// boSettings starts with. Each source credential must be non-null, since it is cloned
        /// directly.
        /// </summary>
        public static boSettings DefaultSettings(boSettings source)
        {
            boSettings target = new boSettings();
            target.Credentials = new Credential[source.Credentials.Length];
            for (int i = 0; i < target.Credentials.Length; i++)
            {
                target.Credentials[i] = source.Credentials[i].Clone();
            }
            target.Language = source.Language;
            target.AvatarString = source.AvatarString;
            target.Path = source.Path;
            target.AppHeight = source.DefaultAppHeight;
            target.AppWidth = source.DefaultAppWidth;
            target.ContactsTreeWidth = source.DefaultContactsTreeWidth;
            
            if(source.MachineRelated != null)
            {
                // A fresh machine object keeps the old machine file path; because
                // target.MachineRelated is set first, SetMachineRelatedToDefaults on target writes
                // the proxy defaults into it.
                target.MachineRelated = new boSettings();
                target.MachineRelated.Path = source.MachineRelated.Path;
                target.SetMachineRelatedToDefaults();
            }
            return target;
        }

        public string PSTNIP
        {
            get { return _pSTNIP; }
            set { _pSTNIP = value; }
        }
        public string SipIP
        {
            get { return _sipIP; }
            set { _sipIP = value; }
        }
        public int SipPort
        {
            get { return _sipPort; }
            set { _sipPort = value; }
        }
        public string SipTransportMode
        {
            get { return _sipTransportMode; }
            set { _sipTransportMode = value; }
        }
        public int MaximumLines
        {
            get { return _maximumLines; }
            set { _maximumLines = value; }
        }
        /// <summary>
        /// The five proxy properties (HttpProxy, HttpPort, HttpUser, HttpPassword, UseHttpProxy)
        /// use the machine object while one is attached and this object's own fields otherwise;
        /// values set before attaching stay in the fields and are hidden once it is set.
        /// </summary>
        public string HttpProxy
        {
            get
            {
                if (MachineRelated != null)
                    return MachineRelated.HttpProxy;
                return _httpProxy;
            }
            set
            {
                if (MachineRelated != null)
                    MachineRelated.HttpProxy = value;
                else _httpProxy = value;
            }
        }
        public int HttpPort
        {
            get
            {
                if (MachineRelated != null)
                    return MachineRelated.HttpPort;
                return _httpPort;
            }
            set
            {
                if (MachineRelated != null)
                    MachineRelated.HttpPort = value;
                else _httpPort = value;
            }
        }
        public string HttpUser
        {
            get
            {
                if (MachineRelated != null)
                    return MachineRelated.HttpUser;
                return _httpUser;
            }
            set
            {
                if (MachineRelated != null)
                    MachineRelated.HttpUser = value;
                else _httpUser = value;
            }
        }
        public string HttpPassword
        {
            get
            {
                if (MachineRelated != null)
                    return MachineRelated.HttpPassword;
                return _httpPassword;
            }

            set
            {
                if (MachineRelated != null)
                    MachineRelated.HttpPassword = value;
                else _httpPassword = value;
            }
        }
        public bool UseHttpProxy
        {
            get
            {
                if (MachineRelated != null)
                    return MachineRelated.UseHttpProxy;
                return _useHttpProxy;
            }

            set
            {
                if (MachineRelated != null)
                    MachineRelated.UseHttpProxy = value;
                else _useHttpProxy = value;
            }
        }
        public string XmppIp
        {
            get { return _xmppIp; }
            set { _xmppIp = value; }
        }
        public string XmppDomain
        {
            get { return _xmppDomain; }
            set { _xmppDomain = value; }
        }
        public int XmppPort
        {
            get { return _xmppPort; }
            set { _xmppPort = value; }
        }
        public string XmppTransportMode
        {
            get { return _xmppTransportMode; }
            set { _xmppTransportMode = value; }
        }
        public string AfwdIP
        {
            get { return _afwdIP; }
            set { _afwdIP = value; }
        }
        public string AfwdDomain
        {
            get { return _afwdDomain; }
            set { _afwdDomain = value; }
        }
        public string AfwdIPBackup
        {
            get { return _afwdIPBackup; }
            set { _afwdIPBackup = value; }
        }
        public string AfwdDomainBackup
        {
            get { return _afwdDomainBackup; }
            set { _afwdDomainBackup = value; }
        }
        public int TlsTurnServerPort
        {
            get { return _tlsTurnServerPort; }
            set { _tlsTurnServerPort = value; }
        }
        public int StunAfwdPort
        {
            get { return _stunAfwdPort; }
            set { _stunAfwdPort = value; }
        }
        /// <summary>
        /// Null on a new object, since _proxyServerIP has no initializer.
        /// </summary>
        public string ProxyServerIP
        {
            get { return _proxyServerIP; }
            set { _proxyServerIP = value; }
        }
        public int ProxyServerPort
        {
            get { return _proxyServerPort; }
            set { _proxyServerPort = value; }
        }
        public bool ShowTimestamp
        {
            get { return _showTimestamp; }
            set { _showTimestamp = value; }
        }
        public ServerConnectionType ServerConnection
        {
            get { return _serverConnectionType; }
            set { _serverConnectionType = value; }
        }
        public bool StartWithWindows
        {
            get { return _startWithWindows; }
            set { _startWithWindows = value; }
        }
        public bool Muted
        {
            get { return _muted; }
            set { _muted = value; }
        }
        public int PlaybackDeviceIndex
        {
            get { return playbackDeviceIndex; }
            set { playbackDeviceIndex = value; }
        }
        public int PlaybackDeviceVolume
        {
            get { return playbackDeviceVolume; }
            set { playbackDeviceVolume = value; }
        }
        public int CaptureDeviceIndex
        {
            get { return captureDeviceIndex; }
            set { captureDeviceIndex = value; }
        }
        public int CaptureDeviceVolume
        {
            get { return captureDeviceVolume; }
            set { captureDeviceVolume = value; }
        }
        public bool KeepOnTop
        {
            get { return _keepOnTop; }
            set { _keepOnTop = value; }
        }
        public bool BringOnTop
        {
            get { return _bringOnTop; }
            set { _bringOnTop = value; }
        }
        public bool ClosingConfirmation
        {
            get { return _closingConfirmation; }
            set { _closingConfirmation = value; }
        }
        public bool DetachedNewMessage
        {
            get { return _detachedNewMessage; }
            set { _detachedNewMessage = value; }
        }
        public bool ViewOffline
        {
            get { return _viewOffline; }
            set { _viewOffline = value; }
        }
        public bool DetailedContactView
        {
            get { return _detailedContactView; }
            set { _detailedContactView = value; }
        }
        public bool ViewContactsID
        {
            get { return _viewContactsID; }
            set { _viewContactsID = value; }
        }
        public bool NeverShowAddContact
        {
            get { return _neverShowAddContact; }
            set { _neverShowAddContact = value; }
        }
        /// <summary>
        /// Returns the list itself, so edits through it change the settings directly.
        /// </summary>
        public List<string> CollapsedGroups
        {
            get { return _collapsedGroups; }
            set { _collapsedGroups = value; }
        }

        /// <summary>
        /// Auto-properties start at 0, false or null; DefaultSettings sets width, height and tree
        /// width from the readonly defaults.
        /// </summary>
        public int AppLeft { get; set; }
        public int AppTop { get; set; }
        public int AppWidth { get; set; }
        public int AppHeight { get; set; }
        public int ContactsTreeWidth { get; set; }
        public bool IsFullScreen { get; set; }

        public string CustomStatus1 { get; set; }
        public string CustomStatus2 { get; set; }
        public string CustomStatus3 { get; set; }
        public string CustomStatus4 { get; set; }
        public string CustomStatus5 { get; set; }
        public string CustomStatus6 { get; set; }

        public string CurrentStatus { get; set; }

        public bool HideIdentity { get; set; }

        /// <summary>
        /// Base address of the Daltalor web service (NetworkManager).
        /// </summary>
        public string WebServiceUrl { get; set; } = "http://ws.daltalor.example/";

        /// <summary>
        /// The Credentials index of the standard (Daltalor) account.
        /// </summary>
        public int ID_Account_Standard
        {
            get { return (int)AccountType.Daltalor; }
        }

        /// <summary>
        /// The setter replaces the array as a whole; a shorter array is padded again only by the
        /// next FillCredentials.
        /// </summary>
        public Credential[] Credentials
        {
            get { return _credentials; }
            set { _credentials = value; }
        }
        /// <summary>
        /// Indexes by the enum value; a value at or past the array length throws
        /// IndexOutOfRangeException, and an unfilled slot returns null.
        /// </summary>
        public Credential Account(AccountType at)
        {
            return Credentials[(int)at];
        }
        /// <summary>
        /// Same lookup for the ZenvaBex enum; CredentialCount is sized up to its AccountTypeSMSG
        /// value, so values up to that one fit once FillCredentials has run.
        /// </summary>
        public Credential Account(ZenvaBex.AccountType at)
        {
            return Credentials[(int)at];
        }

        public string MessageReceived
        {
            get { return _messageReceived; }
            set { _messageReceived = value; }
        }
        public string MessageSent
        {
            get { return _messageSent; }
            set { _messageSent = value; }
        }
        public string AudioCall
        {
            get { return _audioCall; }
            set { _audioCall = value; }
        }
        public string VideoCall
        {
            get { return _videoCall; }
            set { _videoCall = value; }
        }
        public string UserComesOnline
        {
            get { return _userComesOnline; }
            set { _userComesOnline = value; }
        }
        public string UserGoesOffline
        {
            get { return _userGoesOffline; }
            set { _userGoesOffline = value; }
        }
        public bool PictureInPicture
        {
            get { return _pictureInPicture; }
            set { _pictureInPicture = value; }
        }
        public bool DontSeeVideo
        {
            get { return _dontSeeVideo; }
            set { _dontSeeVideo = value; }
        }
        public bool AutoAcceptVideo
        {
            get { return _automaticallyAcceptVideo; }
            set { _automaticallyAcceptVideo = value; }
        }
        public int QualityProfile
        {
            get { return _qualityProfile; }
            set { _qualityProfile = value; }
        }
        public int ImageSize
        {
            get { return _imageSize; }
            set { _imageSize = value; }
        }
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public bool SendTyping
        {
            get { return _sendSeeTyping; }
            set { _sendSeeTyping = value; }
        }

        public bool ShowPopups
        {
            get { return _showPopups; }
            set { _showPopups = value; }
        }
        public bool ShowPopupsOnNewEmail
        {
            get { return _showPopupsOnNewEmail; }
            set { _showPopupsOnNewEmail = value; }
        }
        public bool AutoSaveMessages
        {
            get { return _autoSaveMessages; }
            set { _autoSaveMessages = value; }
        }
        public string LogFolder
        {
            get { return _logFolder; }
            set { _logFolder = value; }
        }
        public bool IgnoreAllNotInList
        {
            get { return _ignoreAllNotInList; }
            set { _ignoreAllNotInList = value; }
        }
        public string AvatarString
        {
            get { return _avatarString; }
            set { _avatarString = value; }
        }

        public string DefaultFontFamily
        {
            get { return _defaultFontFamily; }
            set { _defaultFontFamily = value; }
        }
        public float DefaultFontSize
        {
            get { return _defaultFontSize; }
            set { _defaultFontSize = value; }
        }
        public FontStyle DefaultFontStyle
        {
            get { return _defaultFontStyle; }
            set { _defaultFontStyle = value; }
        }

        /// <summary>
        /// Integer form of the font color; ToArgb keeps alpha, e.g. Color.Black gives -16777216
        /// (0xFF000000), and FromArgb turns that back into an opaque black.
        /// </summary>
        public int DefaultFontColorAsRgb
        {
            get { return _defaultFontColor.ToArgb(); }
            set { _defaultFontColor = Color.FromArgb(value); }
        }

        /// <summary>
        /// A method pair rather than a property, so among the properties the color appears only as
        /// DefaultFontColorAsRgb.
        /// </summary>
        public Color DefaultFontColor()
        {
            return _defaultFontColor;
        }

        public void DefaultFontColor(Color c)
        {
            _defaultFontColor = c;
        }

        public int TraceLevel
        {
            get { return _traceLevel; }
            set { _traceLevel = value; }
        }
    }

    /// <summary>
    /// Font settings; Family is stored, but Font() does not read it.
    /// </summary>
    [Serializable]
    public class Thema
    {
        private string _fontName = "";
        private float _fontSize = 8.25F;
        private string _fontFamily = "Arial";

        public Thema()
        {
        }

        /// <summary>
        /// Builds a new Font from FontName and FontSize in pixel units on each call; the caller
        /// owns the returned Font and disposes it.
        /// </summary>
        public Font Font()
        {
            return new Font(_fontName, _fontSize, FontStyle.Regular, GraphicsUnit.Pixel);
        }
        public string Family
        {
            get { return _fontFamily; }
            set { _fontFamily = value; }
        }
        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }
        public float FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }
    }

    /// <summary>
    /// All fields are value types or strings, so the MemberwiseClone in Clone gives an independent
    /// copy.
    /// </summary>
    [Serializable]
    public class Credential
    {
        private AccountType _accountType;
        private bool _signIn;
        private bool _automaticSign;

        private string _userName = "";
        private string _userDisplayName = "";
        private string _password = "";

        public Credential()
        {
        }
        public Credential Clone()
        {
            return (Credential)this.MemberwiseClone();
        }

        /// <summary>
        /// Just whatever the user enters. Always to lower
        /// </summary>
        public string UserId
        {
            // Getter and setter both lowercase with the current culture and turn null into an
            // empty string, e.g. setting "ABC.Def" reads back "abc.def".
            get 
            {
                if (_userName == null) _userName = "";
                return _userName.ToLower(); 
            }
            set 
            {
                if (value == null) value = "";
                _userName = value.ToLower(); 
            }
        }
        /// <summary>
        /// If server supplies an empty name, then no name contains.
        /// </summary>
        public string UserDisplayName
        {
            get { return _userDisplayName; }
            set { _userDisplayName = value; }
        }
        /// <summary>
        /// Plain text in memory; only the copy written by Save is encrypted, and Load decrypts it
        /// back.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public bool AutomaticSign
        {
            get { return _automaticSign; }
            set { _automaticSign = value; }
        }
        /// <summary>
        /// Save writes it as false for every credential.
        /// </summary>
        public bool SignIn
        {
            get { return _signIn; }
            set { _signIn = value; }
        }
        public AccountType AccountType
        {
            get { return _accountType; }
            set { _accountType = value; }
        }
    }

    /// <summary>
    /// List addressed by AccountType: the indexer casts the enum to a position, so the list must
    /// already hold that many items.
    /// </summary>
    public class CredentialCollection : System.Collections.Generic.List<Credential>
    {
        /// <summary>
        /// The 1 is only the initial capacity; the list starts empty, and the indexer throws
        /// ArgumentOutOfRangeException until enough items are added.
        /// </summary>
        public CredentialCollection()
            : base(1)
        {
        }
        public Credential this[AccountType accountType]
        {
            get { return base[(int)accountType]; }
            set { base[(int)accountType] = value; }
        }

    }
}
