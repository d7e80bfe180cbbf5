/*
 * Carries app-specific commands between clients inside XMPP chat messages. The send methods put
 * the command, HTML-encoded, into a "<body>[DaltalorCommProtocol]...</body>" payload next to a
 * visible grey notice, and the receive handler strips that frame, decodes it and dispatches it.
 * Init must run first so incoming protocol messages reach the handler; commands starting with
 * "[CONFERENCE_" go to Conference and all others are dropped.
 */
using static Daltalor.BO.Communication;
using System;
using System.Windows.Forms;

namespace Daltalor
    {
    public static class DaltalorCommProtocol
        {
        public static void Init()
            {
            // Each call adds another subscription, so calling Init twice makes every incoming
            // message be processed twice.
            Messenger.DaltalorProtocolReceived += new EventHandler(OnProtocolMessageReceived);
            }

        //send an Daltalor Protocol message
        public static void SendProtocolMessage(string messengerID, string message)
            {
            if (Client.Messenger.Instance.Language == null) return;
            string txt = Client.Messenger.Instance.Language.GetString("_NewVersionProtocol");
            txt = "Utilizatorul \"%s\" incearca folosirea unor functii pe care versiunea dumneavoastra nu le suporta (ex conferinta). Va recomandam actualizarea Daltalor la ultima versiune de pe website.";
            // Puts the local user's Daltalor account id in place of the "%s" marker in the notice.
            txt = txt.Replace("%s", Settings.Credentials[(int)BO.AccountType.Daltalor].UserId);
            txt = "<div style='width:100%;background-color:rgb(230, 230, 231);'><span style='color:rgb(150,150,150);font-family:Arial;'>" + txt + "</span></div>";
            // The styled notice is the visible HTML part, and the tagged, encoded command travels
            // as the body that OnProtocolMessageReceived parses.
            Messenger.XmppSendChatMessageHTML(1, messengerID, txt, "<body>[DaltalorCommProtocol]" + System.Web.HttpUtility.HtmlEncode(message) + "</body>");
            }

        //send to multiple receivers an Daltalor Protocol message
        public static void BroadcastProtocolMessage(string[] messengerIDs, string message)
            {
            if (Client.Messenger.Instance.Language == null) return;
            // An empty receiver list sends nothing, while a null array throws on the Length check.
            if (messengerIDs.Length <= 0) return;
            string txt = Client.Messenger.Instance.Language.GetString("_NewVersionProtocol");
            txt = "Utilizatorul \"%s\" incearca folosirea unor functii pe care versiunea dumneavoastra nu le suporta (ex conferinta). Va recomandam actualizarea Daltalor la ultima versiune de pe website.";
            txt = txt.Replace("%s", Settings.Credentials[(int)BO.AccountType.Daltalor].UserId);
            txt = "<div style='width:100%;background-color:rgb(230, 230, 231);'><span style='color:rgb(150,150,150);font-family:Arial;'>" + txt + "</span></div>";
            // The multicast call takes an object array, so the ids are copied over one by one.
            object[] messengerIDsObjs = new object[messengerIDs.Length];
            for(int x = 0; x < messengerIDs.Length; x++)
                {
                messengerIDsObjs[x] = messengerIDs[x];
                }
            Messenger.XmppSendMulticastMessageHTML(1, messengerIDsObjs, txt, "<body>[DaltalorCommProtocol]" + System.Web.HttpUtility.HtmlEncode(message) + "</body>");
            }

        private static void OnProtocolMessageReceived(object sender, EventArgs e)
            {
            // The message data arrives as an object array passed in sender rather than in
            // EventArgs, with the body text at index 5.
            object[] args = (object[])sender;
            if (args.Length < 6) return;
            if (!args[5].ToString().StartsWith("<body>[DaltalorCommProtocol]", StringComparison.Ordinal) ||
                !args[5].ToString().EndsWith("</body>", StringComparison.Ordinal))
                return;

            string msg = args[5].ToString();
            // Assumes the payload starts with "<body>[DaltalorCommProtocol]", 28 characters, as
            // the send methods build it; the check above skips any body not framed that way.
            msg = msg.Substring(("<body>[DaltalorCommProtocol]").Length);
            // Drops the trailing "</body>" (7 characters), so
            // "<body>[DaltalorCommProtocol][CONFERENCE_A]</body>" becomes "[CONFERENCE_A]".
            msg = msg.Remove(msg.Length - 7);
            System.IO.StringWriter decoded = new System.IO.StringWriter();
            System.Web.HttpUtility.HtmlDecode(msg, decoded);
            msg = decoded.ToString();
            // HtmlDecode here leaves "&apos;" untouched, and some servers send apostrophes in that
            // form, so it is replaced by hand.
            msg = msg.Replace("&apos;", "'"); //thanks for this one gmail :)
            ProcessProtocolMessage(msg);
            }
        //receive an Daltalor Protocol sent message
        private static void ProcessProtocolMessage(string message)
            {
            // Conference commands are the only kind recognized; any other text falls through and
            // is silently ignored.
            if (message.StartsWith("[CONFERENCE_"))
                {
                Conference.ProcessConferenceMessage(message);
                return;
                }

            }
        }

    }
