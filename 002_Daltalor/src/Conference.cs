using System;
using System.Runtime;

namespace Daltalor
{
	/// <summary>
	/// Summary description for Conference.
	/// </summary>
	class Conference
	{
		/// <summary>
		/// Splits every tag except [CONFERENCE_TEXT]. Fields sent with it must not contain a
		/// newline, except the invitation message.
		/// </summary>
		static string Separator = "\n";
		/// <summary>
		/// Multi-character token for [CONFERENCE_TEXT], so free text can carry newlines. The text
		/// must not contain this token, or the fields after it shift.
		/// </summary>
		static string SeparatorSafe = "@#$daltalor^&";
		public static int SessionID = -1;

		/// <summary>
		/// This function invites a user to join a conference
		/// </summary>
		/// <param name="messengerID">The user to invite</param>
		/// <param name="useVoice">Whether the initiating user want to talk</param>
		/// <param name="useVideo">Whether the initiating user want to videoconference</param>
		/// <param name="message">A personalized message</param>
		/// <param name="conferenceID">An unique identifier for the conference group</param>
		public static void InviteUser(string messengerID, bool useVoice, bool useVideo, string message, string conferenceID)
		{
			// Field order (tag, sender, voice, video, message, conference ID) must match the
			// indexes in ProcessConferenceMessage. Boolean.ToString gives "True" or "False", which
			// Boolean.Parse reads back.
			string first = "[CONFERENCE_INVITATION]" + Separator +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId + Separator +
				useVoice.ToString() + Separator + 
				useVideo.ToString() + Separator + 
				message + Separator + 
				conferenceID;
			DaltalorCommProtocol.SendProtocolMessage(messengerID, first);
		}

		/// <summary>
		/// Accept a conference invitation
		/// </summary>
		/// <param name="messengerID">Who initiated the conference</param>
		/// <param name="useVoice">Whether this user want to talk</param>
		/// <param name="useVideo">Whether this user want to videoconference</param>
		public static void AcceptConference(string messengerID, bool useVoice, bool useVideo)
		{
			string first = "[CONFERENCE_ACCEPT]" + Separator +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId + Separator +
				useVoice.ToString() + Separator + 
				useVideo.ToString();
			DaltalorCommProtocol.SendProtocolMessage(messengerID, first);
		}

		/// <summary>
		/// Reject a conference invitation
		/// </summary>
		/// <param name="messengerID">Who initiated the conference</param>
		public static void RejectConference(string messengerID)
		{
			string first = "[CONFERENCE_REJECT]" + Separator +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId;
			DaltalorCommProtocol.SendProtocolMessage(messengerID, first);
		}

		/// <summary>
		/// Inform all the users a new joined the conference
		/// </summary>
		/// <param name="messengerID">The user to inform</param>
		/// <param name="newUserID">The new user ID</param>
		public static void NewUserNotification(string messengerID, string newUserID)
		{
			string first = "[CONFERENCE_USER_JOINED]" + Separator +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId + Separator +
				newUserID;
			DaltalorCommProtocol.SendProtocolMessage(messengerID, first);
		}

		/// <summary>
		/// Inform the new user of all the conference users
		/// </summary>
		/// <param name="messengerID">The user to inform</param>
		/// <param name="conferenceList">A list of the list of the conference users (users are separated by a comma)</param>
		public static void SendConferenceList(string messengerID, string conferenceList)
		{
			string first = "[CONFERENCE_USERS_LIST]" + Separator +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId + Separator +
				conferenceList;
			DaltalorCommProtocol.SendProtocolMessage(messengerID, first); 
		}

		/// <summary>
		/// Broadcast a user is no longer in the conference
		/// </summary>
		public static void LeaveConference(string messengerID)
		{
			string first = "[CONFERENCE_USER_LEFT]" + Separator +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId;
			DaltalorCommProtocol.SendProtocolMessage(messengerID, first);
		}

		/// <summary>
		/// Send a conference text messages to one user
		/// </summary>
		public static void SendText(string messengerID, string text, string conferenceID)
		{
			// Uses SeparatorSafe rather than Separator, so newlines in text survive the split.
			string first = "[CONFERENCE_TEXT]" + SeparatorSafe +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId + SeparatorSafe +
				text + SeparatorSafe + 
				conferenceID;
			DaltalorCommProtocol.SendProtocolMessage(messengerID, first);
		}

		/// <summary>
		/// Send a conference text messages to one or more participants
		/// </summary>
		/// <param name="messengerIDs">A collection of participant ids</param>
		public static void BroadcastText(string[] messengerIDs, string text, string conferenceID)
		{
			string first = "[CONFERENCE_TEXT]" + SeparatorSafe +
				Daltalor.BO.Communication.Settings.Credentials[(int)Daltalor.BO.Communication.TransmitEventArgs.AccountType.Messenger].UserId + SeparatorSafe +
				text + SeparatorSafe + 
				conferenceID;
			DaltalorCommProtocol.BroadcastProtocolMessage(messengerIDs, first);
		}

		/// <summary>
		/// Parse a conference message
		/// </summary>
		/// <param name="message">The messages to parse</param>
		public static void ProcessConferenceMessage(string message)
		{
			//According only to the tag make a call to the fuction
			if (message.StartsWith("[CONFERENCE_INVITATION]"))
			{
				// Unknown tags fall through and are ignored. Missing fields throw
				// IndexOutOfRangeException, and bad flags throw FormatException.
				string[] parts = message.Split(Separator.ToCharArray());
				// The message may contain newlines, so parts 4 through the second-to-last are
				// joined back together. The conference ID is always the last part and must not
				// contain a newline. For example,
				// "[CONFERENCE_INVITATION]\nu\nTrue\nFalse\nhi\nthere\nc1" gives 7 parts and a
				// message of 7-5=2 parts, "hi\nthere".
				Daltalor.Client.Messenger.Instance.OnConferenceInvitation(parts[1], Boolean.Parse(parts[2]), Boolean.Parse(parts[3]), String.Join(Separator, parts, 4, parts.Length - 5), parts[parts.Length - 1]);
				return;
			}

			if (message.StartsWith("[CONFERENCE_ACCEPT]"))
			{
				string[] parts = message.Split(Separator.ToCharArray());
				Daltalor.Client.Messenger.Instance.OnConferenceAccepted(parts[1], Boolean.Parse(parts[2]), Boolean.Parse(parts[3]));
				return;
			}

			if (message.StartsWith("[CONFERENCE_REJECT]"))
			{
				string[] parts = message.Split(Separator.ToCharArray());
				Daltalor.Client.Messenger.Instance.OnConferenceRejected(parts[1]);
				return;
			}

			if (message.StartsWith("[CONFERENCE_USER_JOINED]"))
			{
				string[] parts = message.Split(Separator.ToCharArray());
				// parts[1] is the sender and is skipped. parts[2] is the joined user.
				Daltalor.Client.Messenger.Instance.OnConferenceUserJoined(parts[2]);
				return;
			}

			if (message.StartsWith("[CONFERENCE_USERS_LIST]"))
			{
				string[] parts = message.Split(Separator.ToCharArray());
				// parts[2] holds the whole comma-separated list, so the list must not contain a
				// newline.
				Daltalor.Client.Messenger.Instance.OnConferenceListReceived(parts[2]);
				return;
			}

			if (message.StartsWith("[CONFERENCE_USER_LEFT]"))
			{
				string[] parts = message.Split(Separator.ToCharArray());
				Daltalor.Client.Messenger.Instance.OnConferenceLeave(parts[1]);
				return;
			}

			if (message.StartsWith("[CONFERENCE_TEXT]"))
			{
				string[] parts = message.Split(new string[]{SeparatorSafe}, StringSplitOptions.None);
				// Argument order is text, sender, then conference ID. This differs from the wire
				// order sender, text, ID.
				Daltalor.Client.Messenger.Instance.OnConferenceText(parts[2], parts[1], parts[3]);
				return;
			}
		}
	}
}
