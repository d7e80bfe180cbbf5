/*
 * Keeps a primary contact collection, a grouped collection and a lazily created ignore list, and
 * bridges them to the XMPP COM control (Communication.Xmpp) and the federated IM control
 * (Communication.FedIM). Init subscribes the handlers. Incoming requests, presence changes, buddy
 * lists and ignore lists then update this class's collections and the ZenvaBex.ContactsManager
 * contacts. After that they raise this class's events, passing a string or object array as the
 * sender and null EventArgs. The Xmpp* wrappers trace failures at Verbose level and mostly
 * rethrow. UpdateContact rewrites the grouping and phone-details strings, stores both as XMPP
 * private data, then adds, renames or removes the contact on the server.
 */
using System;
using System.Collections;
using AxXMPPCOMMLib;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Daltalor.BO
{
	/// <summary> 
	/// The responsible class for managing the contacts
	/// </summary>
	public class ContactsManagerOld
	{
		//The Primary Contact Collection
		private ContactCollection _contactCollection;

		//The Contact collection grouped by type(CA, SMS & Daltalor)
		//This collection represent the treeview list
		private ContactCollection _groupedContactCollection;
	

		//The criteria used to group the contacts
		private string _groupContactsCriteria = "";

		//The Contact which is currently selected
		private Contact _contact;

		//ignorelist
		ContactCollection _ignoreCollection;

		private string lastString = string.Empty;

		private DateTime lastTime = DateTime.Now;

		/// <summary>
		/// 
		/// </summary>
		public ContactsManagerOld()
		{

			// The constructor creates only the primary and grouped collections. The ignore
			// collection and the selected contact stay null until their properties are first read.
			if (_groupedContactCollection == null)
			{
				_groupedContactCollection = new ContactCollection();
			}

			if (_contactCollection == null)
			{
				_contactCollection = new ContactCollection();
			}
		}



		/// <summary>
		/// 
		/// </summary>
		public void Init()
		{

			// Init must run after Communication.Xmpp and Communication.FedIM exist, because both
			// subscription methods attach to them. Calling Init again does not double-subscribe,
			// because every handler is removed before it is added.
			InitializeXmppEvents();
			InitializeFedIMEvents();
		}

   
		/// <summary>
		/// Clear the contact lists
		/// </summary>
		public void ClearContacts()
		{
			//unlock read only
			_contactCollection.IsReadOnly = false;
			// Both collections are made writable before Clear is called on them. The ignore
			// collection is cleared only if IgnoreCollection has already created it.
			_groupedContactCollection.IsReadOnly = false;
     
			if (_contactCollection != null)
				_contactCollection.Clear();

			if (_groupedContactCollection != null)
				_groupedContactCollection.Clear();

			if (_ignoreCollection != null)
				_ignoreCollection.Clear();
		}

		/// <summary>
		/// 
		/// </summary>
		private void InitializeXmppEvents()
		{

			// These locals start null, so each null check below always builds a fresh delegate.
			AxXMPPCOMMLib._IXmppCommEvents_OnAddContactRequestEventHandler addContactRequestHandler = null;
			AxXMPPCOMMLib._IXmppCommEvents_OnContactProfileEventHandler contactProfileHandler = null;
			AxXMPPCOMMLib._IXmppCommEvents_OnUpdateContactStateEventHandler updateContactStateHandler = null;


			// Delegates compare equal when their target and method match, so removing newly built
			// instances detaches handlers from any earlier call. This keeps repeated
			// initialisation to one subscription per event.
			Communication.Xmpp.OnAddContactRequest -= new _IXmppCommEvents_OnAddContactRequestEventHandler(Xmpp_OnAddContactRequestEvent);
			Communication.Xmpp.OnContactProfile -= new _IXmppCommEvents_OnContactProfileEventHandler(Xmpp_OnContactProfileEvent);
			Communication.Xmpp.OnUpdateContactState -= new _IXmppCommEvents_OnUpdateContactStateEventHandler(Xmpp_OnUpdateContactStateEvent);

			if (addContactRequestHandler == null)
			{
				addContactRequestHandler = new _IXmppCommEvents_OnAddContactRequestEventHandler(Xmpp_OnAddContactRequestEvent);
			}
			Communication.Xmpp.OnAddContactRequest += addContactRequestHandler;

			if (contactProfileHandler == null)
			{
				contactProfileHandler = new _IXmppCommEvents_OnContactProfileEventHandler(Xmpp_OnContactProfileEvent);
			}
			Communication.Xmpp.OnContactProfile += contactProfileHandler;


			if (updateContactStateHandler == null)
			{
				updateContactStateHandler = new _IXmppCommEvents_OnUpdateContactStateEventHandler(Xmpp_OnUpdateContactStateEvent);
			}
			Communication.Xmpp.OnUpdateContactState += updateContactStateHandler;
		}


		#region XmppWrapers

		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		public void XmppAddBlock(string contactId)
		{
			try
			{
				// Like most wrappers in this region, a COM failure is traced only when the trace
				// switch is at Verbose and is then rethrown to the caller.
				Communication.Xmpp.AddBlock(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <param name="contactFirstName"></param>
		/// <param name="contactLastName"></param>
		/// <param name="contactDisplayName"></param>
		/// <param name="grupName"></param>
		public void XmppAddContact(string contactId, string contactFirstName, string contactLastName, string contactDisplayName, string grupName)
		{

			try
			{
				Communication.Xmpp.AddContact(contactId, contactFirstName, contactLastName, contactDisplayName, grupName);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <param name="grup"></param>
		public void XmppAddContactGroup(string contactId, string grup)
		{
			try
			{
				Communication.Xmpp.AddContactGroup(contactId, grup);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

	
		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <param name="accept"></param>
		public void XmppAddContactResponse(string contactId, bool accept)
		{
			try
			{
				Communication.Xmpp.AddContactResponse(contactId, accept);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <returns></returns>
		public string XmppGetContactDisplayName(string contactId)
		{
			try
			{
				// Unlike most wrappers, a failure here is traced and turned into an empty display
				// name instead of an exception.
				return Communication.Xmpp.get_ContactDisplayName(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				return "";
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <returns></returns>
		public bool XmppGetIsSubscriptionPending(string contactId)
		{
			try
			{
				// On failure this reports the subscription as still pending (true) rather than
				// throwing.
				return Communication.Xmpp.get_IsSubscriptionPending(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				return true;
			}
		}



		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <returns></returns>
		public bool XmppGetSeeContactState(string contactId)
		{
			try
			{
				return Communication.Xmpp.get_SeeContactState(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string[] XmppGetAllowList()
		{
			string normallist = "";

			try
			{				
				// Each id is trimmed by TrimMessengerId and followed by '|', so the split always
				// ends with an empty element. For example, ids "a" and "b" give "a|b|" and then
				// ["a","b",""], and an empty allow list gives [""].
				foreach (string id in (object[])Communication.Xmpp.GetAllowList())
				{
					normallist = normallist + (ZenvaBex.Contact.TrimMessengerId(id, ZenvaBex.AccountType.Daltalor)+ "|");
				}

      

			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}

     
			return normallist.Split('|');
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sJid"></param>
		/// <returns></returns>
		public bool XmppGetAllowViewMyState(string sJid)
		{
			try
			{
				return Communication.Xmpp.get_AllowViewMyState(sJid);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}
        



		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string[] XmppGetBlockList()
		{
			// The array is sized from one GetBlockList call and filled from a second call, one
			// slot per id and without the trailing empty entry the allow list has. This sizing
			// call sits outside the try, so its failures are not traced here.
			string[] list = new string[((object[])Communication.Xmpp.GetBlockList()).Length];
			try
			{
                int i = 0;
				foreach (string id in (object[])Communication.Xmpp.GetBlockList())
				{

					list[i] = ZenvaBex.Contact.TrimMessengerId(id, ZenvaBex.AccountType.Daltalor);
                    i++;
				}

       
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}

      
			return list;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sJid"></param>
		/// <returns></returns>
		public bool XmppGetBlockContactMessage(string sJid)
		{
			try
			{
				return Communication.Xmpp.get_BlockContactMessage(sJid);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}



		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <returns></returns>
		public object XmppGetContactGroupList(string contactId)
		{

			try
			{
				// The object[] from the control is returned typed as object, so callers must cast
				// it back to an array.
				return (object[])Communication.Xmpp.GetContactGroupList(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public object XmppGetContactList()
		{
			try
			{
				return (object[])Communication.Xmpp.GetContactList();
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="grupName"></param>
		/// <returns></returns>
		public object XmppGetContactListInGroup(string grupName)
		{
			try
			{
				return (object[])Communication.Xmpp.GetContactListInGroup(grupName);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <returns></returns>
		public object XmppGetContactResource(string contactId)
		{

			try
			{
				// A failure returns null instead of throwing. Xmpp_OnUpdateContactStateEvent
				// treats that null as a signal to stop processing the update.
				return (object[])Communication.Xmpp.GetContactResource(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				return null;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string XmppGetPresenceState()
		{
			try
			{
				return Communication.Xmpp.GetPresenceState();
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string XmppGetPresenceStatus()
		{
			try
			{
				return Communication.Xmpp.GetPresenceStatus();
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public object XmppGetMyResource()
		{
			// Returns a new empty object without calling the control.
			return new object();
		}

		

		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactGuestEmail"></param>
		/// <param name="accept"></param>
		public void XmppGuestAddContactResponse(string contactGuestEmail, bool accept)
		{
			try
			{
				Communication.Xmpp.GuestAddContactResponse(contactGuestEmail, accept);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <returns></returns>
		public bool XmppIsInContactList(string contactId)
		{
			try
			{
				return Communication.Xmpp.IsInContactList(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		public void XmppRemoveBlock(string contactId)
		{
			try
			{
				Communication.Xmpp.RemoveBlock(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		public void XmppRemoveContact(string contactId)
		{
			try
			{
				Communication.Xmpp.RemoveContact(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <param name="grup"></param>
		public void XmppRemoveContactGroup(string contactId, string grup)
		{
			try
			{
				Communication.Xmpp.RemoveContactGroup(contactId, grup);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}



		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <param name="pVal"></param>
		public void XmppSetContactDisplayName(string contactId, string pVal)
		{
			try
			{
				Communication.Xmpp.set_ContactDisplayName(contactId, pVal);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <param name="pVal"></param>
		public void XmppSetSeeContactState(string contactId, bool pVal)
		{
			try
			{
				Communication.Xmpp.set_SeeContactState(contactId, pVal);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}



		/// <summary>
		/// 
		/// </summary>
		/// <param name="newVal"></param>
		public void XmppSetAudioSupport(bool newVal)
		{
			try
			{
				Communication.Xmpp.SetAudioSupport(newVal);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="bSupport"></param>
		public void XmppSetVideoSupport(bool bSupport)
		{
			try
			{
				Communication.Xmpp.SetVideoSupport(bSupport);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sJid"></param>
		/// <param name="pVal"></param>
		public void XmppSetAllowViewMyState(string sJid, bool pVal)
		{
			try
			{
				Communication.Xmpp.set_AllowViewMyState(sJid, pVal);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		

       



		/// <summary>
		/// 
		/// </summary>
		/// <param name="sJid"></param>
		/// <param name="pVal"></param>
		public void XmppSetBlockContactMessage(string sJid, bool pVal)
		{
			try
			{
				Communication.Xmpp.set_BlockContactMessage(sJid, pVal);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}



        /// <summary>
        /// 
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private string StatusToDaltalorState(string status)
        {
            // The status is lowercased and stripped of underscores before matching, so
            // "Not_At_Desk" and "NotAtDesk" both hit "notatdesk". Results are the XMPP presence
            // show values xa, chat, dnd and away, and any unlisted status falls back to "chat".
            // For example, "On_Phone" becomes "onphone" and then "dnd". A null status throws here.
            switch (status.ToLower().Replace("_", ""))
            {
                case "invisible": return "xa";
                case "offline": return "xa";
                case "unavailable": return "xa";

                case "available": return "chat";

                case "busy": return "dnd";
                case "onphone": return "dnd";

                case "notatdesk": return "away";
                case "notinoffice": return "away";
                case "onvacation": return "away";
                case "outtolunch": return "away";
                case "steppedout": return "away";

                default: return "chat";
            }
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactStatus"></param>
		/// <param name="contactExtra"></param>
		public void XmppSetPresence(string contactStatus, string contactExtra)
		{
			try
			{
                // Only the state is mapped; contactExtra goes to the control unchanged. A mapping
                // failure is traced and rethrown like a control failure.
                var daltalorState= StatusToDaltalorState(contactStatus);

                Communication.Xmpp.SetPresence(daltalorState, contactExtra);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		public void XmppSendPresence(string contactId)
		{
			try
			{
				Communication.Xmpp.SendPresence(contactId);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		

       
		/// <summary>
		/// 
		/// </summary>
		/// <param name="contactId"></param>
		/// <param name="contactState"></param>
		/// <param name="contactStatus"></param>
		public void XmppSendPresence2(string contactId, string contactState, string contactStatus)
		{
			try
			{
				Communication.Xmpp.SendPresence2(contactId, contactState, contactStatus);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		#endregion XmppWrapers





		#region Event Handlers

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void Xmpp_OnAddContactRequestEvent(object sender, _IXmppCommEvents_OnAddContactRequestEvent e)
		{
			// Builds the six-slot request payload: [0]=1, [1]=own Daltalor user id, [2]=trimmed
			// requester id, [3]=account type name, [4]=nickname, [5]="". FedIM_OnAddUserRequest
			// builds the same layout with its own type in slot 0.
			object[] _args = new object[6];
			_args[0] = 1;
			_args[1] = Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;
			var msgId = ZenvaBex.Contact.TrimMessengerId(e.bstrJid, ZenvaBex.AccountType.Daltalor);
			var name = e.bstrNickname;

			_args[2] = msgId;
			_args[3] = ((object)AccountType.Daltalor).ToString();
			_args[4] = name;
			_args[5] = "";

			// Listeners are told about every request before the roster check below. This includes
			// requests from contacts that are then auto-accepted.
			OnAddContactRequest(_args, null);

        


			// A request from someone already in the roster is accepted automatically. The local
			// contact's pending flag is cleared and its placeholder name may be replaced.
			if (XmppIsInContactList(msgId))
			{

				var cnt = ZenvaBex.ContactsManager.GetContact(msgId, ZenvaBex.AccountType.Daltalor);

                if (null != cnt)
				{
					cnt.AcceptPending = false;

                    // Update name comming from the Name
                    if (cnt.Name.Equals(cnt.MessengerID))
                    {
                        cnt.Name = name;
                        ZenvaBex.NetworkManager.UpdateDaltalorContact(cnt.MessengerID, name);
                    }


					// This calls the control directly instead of the tracing wrapper, so a failure
					// here leaves the event handler without being traced.
					Communication.Xmpp.AddContactResponse(cnt.MessengerID, true);
				}

                	

				// Raised for any requester already in the roster, even when ZenvaBex has no
				// matching contact, with "" as the sender.
				if (null != ContactAcceptedInvitationEvent)
				{
					ContactAcceptedInvitationEvent("", null);
				}
				
			}
		}
		
		
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void Xmpp_OnContactProfileEvent(object sender, _IXmppCommEvents_OnContactProfileEvent e)
		{
			// 0:userId, 1:status, 2:mood, 3:avatarHashCode, 4:storageQuota, 5:receiveDeads
			// 6: phone number, 7: mobile number, 8: firstname
			// 9: lastname, 10: relation, 11: email
			// 12: avatarFileName


			object[] _profile = (object[])e.v;

			// Indexes up to 11 are read, so a profile array with fewer than twelve entries throws
			// inside the try. That exception is traced and reported through
			// Communication.OnErrorMessage instead of escaping the event.
			try
			{
				// following fields will not be updated anywhere so far
				var userId = _profile[0];
				var status = _profile[1];
				var mood = _profile[2];
				var storageQuota = _profile[4];
				var receiveDeads = _profile[5];
				var relation = _profile[10];
				var email = _profile[11];
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				Communication.OnErrorMessage(ex, null);
			}
		}


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Xmpp_OnUpdateContactStateEvent(object sender, _IXmppCommEvents_OnUpdateContactStateEvent e)
        {
            // The JID is trimmed to a messenger id and resolved to a ZenvaBex contact. State
            // changes for unknown contacts are ignored.
            var msgId = ZenvaBex.Contact.TrimMessengerId(e.bstrJid, ZenvaBex.AccountType.Daltalor);
            ZenvaBex.Contact cnt = ZenvaBex.ContactsManager.GetContact(msgId, ZenvaBex.AccountType.Daltalor);

            if (cnt == null)
            {
                return;
            }

            //status[0]= 1
            //status[1]= msgId
            //status[2]= nothing
            //status[3]= "available"
            //status[4]= nothing or "RemoveDaltalorContact@@@fullname"

            var status = new string[4];
            // Only slots 0 to 3 exist. Slot 3 stays null unless a branch below fills it, and
            // listeners receive this array as the ContactUpdated sender.
            status[0] = 1.ToString();
            
            status[1] = msgId;
            status[2] = "";

            // "unavailable" is matched case-insensitively. Every other state goes to the
            // resource-based branch below.
            if (string.Compare(e.bstrState, "unavailable", StringComparison.OrdinalIgnoreCase)==0 )
            {

                // A Daltalor contact that NetworkManager reports as deleted is removed. Slot 2
                // carries the "DeleteDaltalorContact@@@" marker followed by the contact's name.
                if (true == ZenvaBex.NetworkManager.IsContactDeletedFromContactList(msgId) && cnt.Type.Equals(ZenvaBex.AccountType.Daltalor))
                {
                    status[2] = "DeleteDaltalorContact@@@" + cnt.Name;

                    // if we have details add an account for it
                    if(!string.IsNullOrEmpty(cnt.PhoneNumber) ||!string.IsNullOrEmpty(cnt.MobileNumber) )
                    {
                        var newConnt = new ZenvaBex.Contact(System.Guid.NewGuid().ToString(), ZenvaBex.AccountType.Agenda, cnt.GroupName);
                        newConnt.Name = cnt.Name;
                        if (!string.IsNullOrEmpty(cnt.PhoneNumber) ) newConnt.PhoneNumber = cnt.PhoneNumber;
                        if (!string.IsNullOrEmpty(cnt.MobileNumber)) newConnt.MobileNumber = cnt.MobileNumber;
                        if (!string.IsNullOrEmpty(cnt.Details)) newConnt.Details = cnt.Details;

                       if (null != newConnt)
                        {
                            ZenvaBex.ContactsManager.AddContact(newConnt);
                            ZenvaBex.NetworkManager.SaveAgenda();
                            status[3] = newConnt.MessengerID;
                        }
                    }

                    // this deletes the contact from local 
                    ZenvaBex.ContactsManager.DeleteContact(cnt);

                    // should rename the contact, groupId and groupName in dbase
                    ZenvaBex.NetworkManager.DeleteContact(cnt);

                    // Listeners get the removal marker only after both the local and the network
                    // deletion have run.
                    OnContactUpdated(status, null);
                }
                else if (!cnt.IsOffline)
                {
                    status[3] = "Offline";
                    OnContactUpdated(status, null);
                }

                // The camera flag is cleared on every unavailable state, including deletions.
                cnt.HasCamera = false;
            }
            else
            {

                // For any other state, the contact's resource array is read back from the control.
                // A null result from the wrapper ends the handler without any event.
                var _contactResource = (Array)XmppGetContactResource(msgId);
                if (_contactResource == null)
                    return;
                var hasChanges = false;


               
                // Slot 2 text is the default status, but slot 1 overrides it: "offline" gives
                // "Offline", "available" gives "Available", and an exact "xa" gives "Invisible".
                // For example, slot 1 "Available " with slot 2 "At lunch" yields "Available",
                // while slot 1 "away" yields "At lunch".
                string oldStatus = _contactResource.GetValue(2).ToString().Trim();
                if (_contactResource.GetValue(1).ToString().Trim().ToLower() == "offline")
                    oldStatus = "Offline";

                if (_contactResource.GetValue(1).ToString().Trim().ToLower() == "available")
                    oldStatus = "Available";

                if (_contactResource.GetValue(1).ToString() == "xa")
                    oldStatus = "Invisible";



                // Only a status that differs from the contact's trimmed Status is put in slot 3.
                // The contact's Status itself is not assigned here.
                if (cnt.Status.Trim() != oldStatus)
                {
                    status[3] = oldStatus;
                    hasChanges = true;
                    
                }

                // The camera flag is read only when the array has a fifth entry. Any value other
                // than "0" means a camera is present.
                if (_contactResource.Length >= 5)
                {
                    if (cnt.HasCamera != (_contactResource.GetValue(4).ToString() != "0"))
                    {
                        cnt.HasCamera = _contactResource.GetValue(4).ToString() != "0";
                        hasChanges = true;
                    }

                }



                // Status and camera changes share one ContactUpdated call. After a camera-only
                // change, slot 3 is still null.
                if (hasChanges)
                {
                    OnContactUpdated(status, null);
                }


                // Because && binds tighter than ||, this fires when there is no stored hash but an
                // avatar exists, or when the stored hash differs from slot 3. In either case the
                // new hash is stored, the cached avatar is reset and AvatarUpdated gets the same
                // status array.
                if (string.IsNullOrEmpty(cnt.AvatarHash) && cnt.Avatar != null || cnt.AvatarHash != _contactResource.GetValue(3).ToString())
                {
                    cnt.AvatarHash = _contactResource.GetValue(3).ToString();
                    ZenvaBex.ContactsManager.ResetContactAvatar(msgId);
                    OnAvatarUpdated(status, null);
                }
            }
            
        }
		#endregion Event Handlers




		#region Properties

		/// <summary>
		/// Gets whether the grouped contact collection is read only
		/// </summary>
		public bool SetContactsIsReadOnly
		{
			get
			{
				// Reports only the grouped collection's flag; the primary collection is not
				// consulted.
				return _groupedContactCollection.IsReadOnly;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pUserId"></param>
		/// <param name="pType"></param>
		/// <returns></returns>
		public Contact FindContact(string pUserId, int pType)
		{
			// Searches only the grouped collection by id and account-type index, and returns null
			// when IndexOf gives -1.
			int _index = GroupedContactCollection.IndexOf(pUserId, pType);
			if (_index != -1)
				return GroupedContactCollection[_index];
			else
				return null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pUserId"></param>
		/// <param name="pStatus"></param>
		/// <param name="pType"></param>
		public void UpdateContactStatus(string pUserId, string pStatus, int pType)
		{
			// An empty status leaves both the grouped copy and the ZenvaBex copy unchanged.
			if (pStatus == "") return;

			// An empty status was already rejected above. Invisible is stored as Offline, so
			// "Invisible" becomes "Offline" on the ZenvaBex contact.
			var _c = ZenvaBex.ContactsManager.GetContact(pUserId, (ZenvaBex.AccountType)pType);
            if (null != _c)
            {
                if (pStatus == ((object)(ContactStatus.Invisible)).ToString())
                    pStatus = ((object)(ContactStatus.Offline)).ToString();
                _c.Status = pStatus;         
            }



			// pStatus may already be mapped by the block above. The repeated check matters when no
			// ZenvaBex contact was found. Here pType selects the slot in the grouped contact's
			// per-account Status array.
			Contact  _contactGroupedObject =FindContact(pUserId, pType);
			if (_contactGroupedObject != null)
			{
				if (pStatus == ((object)(ContactStatus.Invisible)).ToString())
					pStatus = ((object)(ContactStatus.Offline)).ToString();
				_contactGroupedObject.Status[pType] = pStatus;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="_pContact"></param>
		/// <param name="_oldContact"></param>
		/// <param name="_pState"></param>
		/// <returns></returns>
		public Contact UpdateContact(Contact _pContact, Contact _oldContact, ContactState _pState)
		{
			try
			{
				// The criteria string holds groups separated by '|'. Each group is a ';'-separated
				// list of ids with one slot per AccountType index, and blank groups are skipped.
				// For example, "a;b;|c;;" yields ["a","b",""] and ["c","",""].
				string[] _criteria = _groupContactsCriteria.Split('|');

				ArrayList _contactGroupItems = new ArrayList();
				int _count = 0;
				foreach (string _s in _criteria)
				{
					if (_s.Trim().Length > 0)
					{
						_contactGroupItems.Add(_s.Split(';'));
						_count++;
					}
				}

				//remove the updating contact in the ContactGroupItems
				if (_pState == ContactState.Update)
				{
					// On Update, every id that changed is blanked in all groups, so no group still
					// links the contact's old account.
					for (int _i = 0; _i < Enum.GetNames(typeof(AccountType)).Length; _i++)
					{
						if (_oldContact.ContactID[_i] != _pContact.ContactID[_i])
						{
							foreach (string[] _temp_contact in _contactGroupItems)
							{
								if (_oldContact.ContactID[_i] == _temp_contact[_i])
									_temp_contact[_i] = "";
							}
						}
					}
				}

			

				// The contact's current ids are then blanked from every group, so it drops out of
				// its old grouping before being re-added at the front.
				foreach (string[] _temp_contact in _contactGroupItems)
				{
					for (int _i = 0; _i < Enum.GetNames(typeof(AccountType)).Length; _i++)
					{
						if (_pContact.ContactID[_i] == _temp_contact[_i])
							_temp_contact[_i] = "";
					}
				}

				//removing items with same account type
				ArrayList _cloneContactGroupItems = (ArrayList)_contactGroupItems.Clone();
				// The loop runs over a shallow clone because removing from an ArrayList while
				// enumerating it throws. A group left with one or no non-empty id no longer links
				// anything and is dropped; for example, ["","b",""] has a count of 1.
				foreach (string[] _temp_contact in _cloneContactGroupItems)
				{
					int _count_item_has_same_account = 0;

					for (int _i = 0; _i < Enum.GetNames(typeof(AccountType)).Length; _i++)
					{
						if (_temp_contact[_i].ToString().Length > 0)
							_count_item_has_same_account++;
					}

					if (_count_item_has_same_account <= 1)
						_contactGroupItems.Remove(_temp_contact);

				}

				//Add the new contact
				string _new_criteria = "";

				// A new group is written for the contact only when more than one of its Type flags
				// is set. Ids "a", "" and "c" give "a;;c;".
				int _count_contact_has_accounts = 0;
				for (int _j = 0; _j < _pContact.Type.Length; ++_j)
				{
					if (_pContact.Type[_j]) _count_contact_has_accounts++;
				}

				if (_count_contact_has_accounts > 1)
				{
					for (int _i = 0; _i < Enum.GetNames(typeof(AccountType)).Length; _i++)
					{
						_new_criteria = _new_criteria + _pContact.ContactID[_i] + ";";
					}
				}

				// Surviving groups follow after '|', so the updated contact's group always comes
				// first in the new criteria.
				foreach (string[] _temp_contact in _contactGroupItems)
				{
					if (_new_criteria != "")
						_new_criteria = _new_criteria + "|";
					for (int _i = 0; _i < Enum.GetNames(typeof(AccountType)).Length; _i++)
					{
						_new_criteria = _new_criteria + _temp_contact[_i] + ";";
					}
				}

				// The criteria is stored under "GroupCriteria" for the own Daltalor user id before
				// the local copy is replaced. If the store throws, _groupContactsCriteria keeps
				// its old value.
				Communication.Messenger.XmppStorePrivateData("GroupCriteria", Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId, _new_criteria);

				_groupContactsCriteria = _new_criteria;


			

				//Store the phone & mobile numbers
				string _new_contact_string = "";
				// The details string holds "daltalorId;phone;mobile" entries separated by '|'.
				// Only contacts that have a Daltalor id and at least one number are included. For
				// example: "a;111;;|b;;222".
				foreach (Contact _temp_contact in GroupedContactCollection)
				{
					if (_temp_contact.PhoneNumber != "" || _temp_contact.MobileNumber != "")
					{
						if (_temp_contact.ContactID[(int)AccountType.Daltalor] != "")
							_new_contact_string = _new_contact_string + _temp_contact.ContactID[(int)AccountType.Daltalor] + ";" + _temp_contact.PhoneNumber + ";" + _temp_contact.MobileNumber + "|";
					}
				}

				if (_new_contact_string.Length > 0)
					_new_contact_string = _new_contact_string.Substring(0, _new_contact_string.Length - 1);

				// "Details" is stored on every call, even as an empty string, so removing the last
				// number also clears the stored list.
				Communication.Messenger.XmppStorePrivateData("Details", Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId, _new_contact_string);

				// Create, Update and AddConfirmed share one path, and only Create marks the added
				// contact as pending. No other state reaches either case.
				switch (_pState)
				{

					case ContactState.Create:
					case ContactState.Update:
					case ContactState.AddConfirmed:
					{
						// Send request to add the contact to the contact list
						bool _isPending = false;
						if (_pState == ContactState.Create)
						{
							_isPending = true;
						}

						// Daltalor messenger
						if (_pContact.ContactID[(int)AccountType.Daltalor] != "" && Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn)
						{

							// The contact is added on the server only when it is not already in
							// the roster and is not the signed-in user. It is then added locally
							// in group "daltalor", where the empty status becomes Offline.
							if (!XmppIsInContactList(_pContact.ContactID[(int)AccountType.Daltalor])
								&& _pContact.ContactID[(int)AccountType.Daltalor] != Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId
								)
							{

                                    XmppAddContact(_pContact.ContactID[(int)AccountType.Daltalor], _pContact.FirstName, _pContact.LastName, _pContact.DisplayName, "daltalor");
                               AddContact(_pContact.ContactID[(int)AccountType.Daltalor], (int)AccountType.Daltalor, _pContact.DisplayName, "", "daltalor", true, _isPending);
							}

							// The roster is checked again after a possible add, so a newly added
							// contact also gets its display name set.
							if (_pContact.ContactID[(int)AccountType.Daltalor] != ""
								&& Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn
								&& XmppIsInContactList(_pContact.ContactID[(int) AccountType.Daltalor]))
							{
								XmppSetContactDisplayName(_pContact.ContactID[(int) AccountType.Daltalor],
								                          _pContact.DisplayName);
							}
						}

						// The primary collection is updated for every non-delete state, even when
						// not signed in to Daltalor.
						ContactCollection.UpdateDisplayName(_pContact);

						ContactCollection.UpdatePhoneNumber(_pContact);
						break;
					}

					case ContactState.Delete:
					{

						// Delete removes each non-empty id from the primary collection by (id,
						// type index). The server contact is removed only while signed in, and the
						// grouped collection is not touched.
						for (int _i = 0; _i < Enum.GetNames(typeof(AccountType)).Length; _i++)
						{
							if (_pContact.ContactID[_i].Length > 0)
							{
								int _index = _contactCollection.IndexOf(_pContact.ContactID[_i], _i);
								if (_index != -1)
									_contactCollection.RemoveAt(_index);
							}
						}

						if (_pContact.ContactID[(int)AccountType.Daltalor] != "" && Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn)
							XmppRemoveContact(_pContact.ContactID[(int)AccountType.Daltalor]);

						break;
					}
				}

				// The same instance passed in is returned.
				return _pContact;
				
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ContactCollection ContactCollection
		{
			get
			{
				// Recreated lazily if the field is ever null, so callers always get a collection.
				if (_contactCollection == null)
				{
					_contactCollection = new ContactCollection();
				}

				return _contactCollection;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ContactCollection GroupedContactCollection
		{
			get
			{
				if (_groupedContactCollection == null)
				{
					// Like ContactCollection, this never returns null; FindContact depends on
					// that.
					_groupedContactCollection = new ContactCollection();
				}

				return _groupedContactCollection;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public string GroupContactsCriteria
		{
			get
			{
				return _groupContactsCriteria;
			}
			set
			{
				// Replaces the criteria that UpdateContact starts from, without storing anything
				// on the server.
				_groupContactsCriteria = value;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public ContactCollection IgnoreCollection
		{
			get
			{
				if (_ignoreCollection == null)
				{
					// The ignore collection is first created here; ClearContacts skips it until
					// this has run.
					_ignoreCollection = new ContactCollection();
				}
				return _ignoreCollection;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public Contact Contact
		{
			get
			{
				if (_contact == null)
				{
					// In this class _contact is assigned only here, so this returns an empty
					// Contact created on first read.
					_contact = new Contact();
				}
				return _contact;
			}
		}

		#endregion Properties



		#region Functions


		private void ParseContactList(string fedIMContactList, int contactType)
		{
			try
			{

				// The list text holds blocks separated by '+'. In each block, the first line is
				// the group name and each later line is "id:displayName:status". Lines with fewer
				// than three ':' parts are skipped and extra parts are ignored. For example,
				// "Friends\nbob:Bob:online" adds bob, shown as Bob and online, in group Friends.
				string[] _fedIMContactLists = fedIMContactList.Split('+');
				foreach (string fedIMContactList_ in _fedIMContactLists)
				{
					if (fedIMContactList_ != "")
					{
						string[] _lines = fedIMContactList_.Split('\n');
						string _groupName = _lines[0];

						for (int _i = 1; _i < _lines.Length; _i++)
						{
							if (_lines[_i] != "")
							{
								string[] _properties = _lines[_i].Split(':');

								if (_properties.Length >= 3)
								{
									AddContact(_properties[0].Trim(), contactType, _properties[1].Trim(), _properties[2].Trim(),
									           _groupName.Trim(), true, false);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pContactID"></param>
		/// <param name="pContactType"></param>
		/// <param name="pDispayName"></param>
		/// <param name="pStatus"></param>
		/// <param name="pGroup"></param>
		/// <param name="pAllowViewMyState"></param>
		/// <param name="pSubscritionPending"></param>
		public void AddContact(string pContactID, int pContactType, string pDispayName, string pStatus, string pGroup, bool pAllowViewMyState, bool pSubscritionPending)
		{
			try
			{
				//trim any daltalor messenger id or @fed... or @fedd... part from pContactID
				pContactID = ZenvaBex.Contact.TrimMessengerId(pContactID.Trim(), (ZenvaBex.AccountType)pContactType);

				// The id is matched after trimming, so "bob" and "bob@host" forms that trim to the
				// same id update one entry.
				int _index_in_contactCollection = _contactCollection.IndexInContactList(pContactID, pContactType);

				if (_index_in_contactCollection == -1)
				{
					// A new contact gets Offline when the status is blank. An existing one only
					// gets its id and group for this type replaced; its display name, status and
					// pending flag are left as they were.
					Contact _new_item = new Contact();
					_new_item.ContactID[pContactType] = pContactID;
					_new_item.DisplayName = pDispayName.Trim();
					_new_item.GroupNames[pContactType] = pGroup;
					_new_item.Status[pContactType] = ((pStatus.Trim().Length > 0)
					                                  	? pStatus.Trim()
					                                  	: ((object) (ContactStatus.Offline)).ToString());
					_new_item.Blocked = false;
					_new_item.AllowViewMyState = pAllowViewMyState;
					_new_item.IsSubscriptionPending = pSubscritionPending;

					_contactCollection.Add(_new_item);
				}
				else
				{
					Contact _temp = _contactCollection[_index_in_contactCollection];
					_temp.ContactID[pContactType] = pContactID;
					_temp.GroupNames[pContactType] = pGroup;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="array"></param>
		/// <param name="type"></param>
		public void AddToIgnoreList(string[] array, int type)
		{

			try
			{
            
				// Each id is looked up as a Daltalor contact whatever the type passed in. A
				// missing one is built only to obtain its ID and is never added to
				// ContactsManager. Ids already present in IgnoredContacts are skipped, and the
				// local ignore collection is not changed.
				foreach (var id in array)
				{
					// Note that contacts listed in the ignore list are NOT a normal "contacts", they are considered a "guest" contact
					// ther contact type SHOULD always be user type

					var cnt = ZenvaBex.ContactsManager.GetContact(id, ZenvaBex.AccountType.Daltalor);
					if (null == cnt)
					{
						cnt = new ZenvaBex.Contact(id,(ZenvaBex.AccountType) type, "ignore");
					}

					if (false==ZenvaBex.ContactsManager.IgnoredContacts.Contains(cnt.ID))
					{
						ZenvaBex.ContactsManager.IgnoredContacts.Add(cnt.ID);
					}

				}

        }
			catch (Exception ex)
			{
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
				throw ex;
			}
		}




		/// <summary>
		/// 
		/// </summary>
		/// <param name="type"></param>
		/// <param name="pContact"></param>
		/// <param name="_groupContactsCriteria"></param>
		/// <param name="groups"></param>
		/// <param name="contactGroupItems"></param>
		/// <returns></returns>
		private int SearchContactGroups(int type, Contact pContact, string _groupContactsCriteria, string groups, ArrayList contactGroupItems)
		{
			//Determine the group for this contact
			int _z = type;
			// Returns the index of the first group whose slot for this type equals the contact's
			// id. It returns -1 when groups already contains "type:id;", and -2 when the id is
			// absent from the criteria or no group matches. The Contains test is a substring
			// check, so id "ab" also passes for criteria holding "xaby".
			if (_groupContactsCriteria.Contains(pContact.ContactID[_z]))
			{
				//Make sure the group is not existed
				if (groups.Contains(_z + ":" + pContact.ContactID[_z] + ";") == false)
				{
					for (int _i = 0; _i < contactGroupItems.Count; _i++)
					{
						string[] _temp_grp = (string[])contactGroupItems[_i];
						if (_temp_grp.Length > 1)
						{
							for (int _j = 0; _j < Enum.GetNames(typeof(AccountType)).Length; _j++)
							{
								if (_temp_grp[_j] == pContact.ContactID[_z] && _z == _j)
									return _i;
							}
						}
					}
				}
				else
				{
					return -1; //exit

				}
			}
			return -2;
		}

		#endregion Functions


		#region FedIM

		/// <summary>
		/// The federated contact events; payloads are object arrays with [0] the account type and
		/// [1] the own user id.
		/// </summary>
		private void InitializeFedIMEvents()
		{
			// Each handler is removed before being added, so repeated Init calls leave one
			// subscription per event.
			Communication.FedIM.OnSessionBuddylistReceive -= FedIM_OnSessionBuddylistReceive;
			Communication.FedIM.OnSessionBuddylistReceive += FedIM_OnSessionBuddylistReceive;
			Communication.FedIM.OnSessionIgnorelistReceive -= FedIM_OnSessionIgnorelistReceive;
			Communication.FedIM.OnSessionIgnorelistReceive += FedIM_OnSessionIgnorelistReceive;
			Communication.FedIM.OnSessionBuddyStatusChanged -= FedIM_OnSessionBuddyStatusChanged;
			Communication.FedIM.OnSessionBuddyStatusChanged += FedIM_OnSessionBuddyStatusChanged;
			Communication.FedIM.OnAddUserRequest -= FedIM_OnAddUserRequest;
			Communication.FedIM.OnAddUserRequest += FedIM_OnAddUserRequest;
		}

		/// <summary>
		/// Passes straight to the control with no tracing or catch.
		/// </summary>
		public void IMSetStatus(int type, string status, string statusText)
		{
			Communication.FedIM.SetStatus(type, status, statusText);
		}

		public void IMAcceptNAddBuddy(int type, string contactId, string groupName)
		{
			// The request is accepted before the buddy is added to groupName; both calls use the
			// same account type.
			Communication.FedIM.AcceptAddUser(type, contactId, true);
			Communication.FedIM.AddBuddy(type, contactId, groupName);
		}

		private void FedIM_OnSessionBuddylistReceive(object sender, AxFEDIMLib._IFedIMControlEvents_OnSessionBuddylistReceiveEvent e)
		{
			try
			{
				// Payload [0] is the account type and [2] the list text. The parsed buddies are
				// copied into ZenvaBex only when no contact with that id and type exists there
				// yet.
				object[] args = (object[])e.v;
				int type = Convert.ToInt32(args[0]);
				ParseContactList(args[2].ToString(), type);
				// The contacts tree shows the ZenvaBex contacts, so the parsed buddies go there too.
				foreach (Contact c in _contactCollection)
				{
					if (c.ContactID[type] != "" && ZenvaBex.ContactsManager.GetContact(c.ContactID[type], (ZenvaBex.AccountType)type) == null)
					{
						var cnt = new ZenvaBex.Contact(c.ContactID[type], (ZenvaBex.AccountType)type, c.GroupNames[type]);
						cnt.Name = c.DisplayName;
						cnt.Status = c.Status[type];
						ZenvaBex.ContactsManager.AddContact(cnt);
					}
				}
				// Listeners receive the account type as the sender. A failure anywhere above is
				// reported through Communication.OnErrorMessage and not rethrown.
				OnImMessengerListReceive(type, null);
			}
			catch (Exception ex)
			{
				Communication.OnErrorMessage(ex, null);
			}
		}

		private void FedIM_OnSessionIgnorelistReceive(object sender, AxFEDIMLib._IFedIMControlEvents_OnSessionIgnorelistReceiveEvent e)
		{
			try
			{
				object[] args = (object[])e.v;
				int type = Convert.ToInt32(args[0]);
				// Payload [2] is an object array whose entries are converted to strings before
				// being ignored under this type.
				AddToIgnoreList(Array.ConvertAll((object[])args[2], Convert.ToString), type);
				OnImMessengerIgnorelistReceive(type, null);
			}
			catch (Exception ex)
			{
				Communication.OnErrorMessage(ex, null);
			}
		}

		private void FedIM_OnSessionBuddyStatusChanged(object sender, AxFEDIMLib._IFedIMControlEvents_OnSessionBuddyStatusChangedEvent e)
		{
			try
			{
				object[] args = (object[])e.v;
				int type = Convert.ToInt32(args[0]);
				// Payload [2] is the contact id and [3] the status. The event repeats the raw
				// status, so an Invisible buddy is stored as Offline but reported to listeners as
				// Invisible.
				UpdateContactStatus(args[2].ToString(), args[3].ToString(), type);
				OnContactUpdated(new string[] { type.ToString(), args[2].ToString(), "", args[3].ToString() }, null);
			}
			catch (Exception ex)
			{
				Communication.OnErrorMessage(ex, null);
			}
		}

		private void FedIM_OnAddUserRequest(object sender, AxFEDIMLib._IFedIMControlEvents_OnAddUserRequestEvent e)
		{
			object[] args = (object[])e.v;
			int type = Convert.ToInt32(args[0]);
			// Builds the same six-slot layout as the XMPP request handler, with slot 0 set to this
			// type and slot 4 taken from payload [3]. This handler has no catch, so payload errors
			// escape it.
			OnAddContactRequest(new object[] { type, args[1], args[2], ((AccountType)type).ToString(), args[3], "" }, null);
		}

		#endregion FedIM


		#region Event

		/// <summary>
		/// 
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ImMessengerListReceive;
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnImMessengerListReceive(object sender, EventArgs e)
		{
			// Each On* method raises its event only when a handler is attached. The payload array
			// travels as the sender, and the EventArgs passed by this class are null.
			if (ImMessengerListReceive != null)
			{
				ImMessengerListReceive(sender, e);

			}

		}

		/// <summary>
		/// 
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ImMessengerIgnorelistReceive;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnImMessengerIgnorelistReceive(object sender, EventArgs e)
		{
			if (ImMessengerIgnorelistReceive != null)
			{
				ImMessengerIgnorelistReceive(sender, e);

			}
		}

		/// <summary>
		/// This event occurs when a contact updates his status
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ContactUpdated;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnContactUpdated(object sender, EventArgs e)
		{
			// The sender is a four-slot string array: [0] account type as text, [1] messenger id,
			// [2] "" or a deletion marker, and [3] the new status, an Agenda id or null.
			if (ContactUpdated != null)
			{
				ContactUpdated(sender, e);

			}
		}


		/// <summary>
		/// This event occurs when a contact updates his avatar
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler AvatarUpdated;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnAvatarUpdated(object sender, EventArgs e)
		{
			if (AvatarUpdated != null)
			{
				// Receives the same four-slot status array as ContactUpdated, where slot 3 may be
				// null.
				AvatarUpdated(sender, e);

			}
		}




		/// <summary>
		/// 
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ContactAcceptedInvitationEvent;

		/// <summary>
		/// 
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler AddContactRequest;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnAddContactRequest(object sender, EventArgs e)
		{
			if (AddContactRequest != null)
			{
				// The sender is the six-slot object array built by both request handlers, with the
				// requester id in slot 2.
				AddContactRequest(sender, e);

			}
		}

		#endregion Event

	}
}
