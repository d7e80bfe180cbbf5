/*
 * Holds one shared record of the session's calls and SMS messages, keyed by unique call id.
 * SetCallHelper must run before any CallHelper event or UpdateSms call, since both go through
 * helper. Each call event maps its line to a CallLine through the helper, then updates the
 * matching Call, which CallByID creates on demand. SMS updates get call keys from
 * helper.NextUniqueID through smsIdToCallId. A second list, refreshSMS, holds the last progress
 * shown, so the SMS table is redrawn only on a new message or a progress change.
 */
#region Using Directives

using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

using Daltalor.Client;

#endregion

namespace Daltalor.NewCall.History
{
	/// <summary>
	/// Keeps the calls and SMS messages of the current session.
	/// </summary>
	public class CallCollection
	{
		#region Fields
		CallHelper helper = null;
		SortedList<int, Call> calls = new SortedList<int, Call>();
		SortedList<int, Call> refreshSMS = new SortedList<int, Call>();
		SortedList<int, int> smsIdToCallId = new SortedList<int, int>();
		#endregion

		#region Instance
		static private CallCollection inst = new CallCollection();
		CallCollection() {}

		static public CallCollection Instance
		{
			get { return inst; }
		}
		#endregion

		#region Setter
		/// <summary>
		/// Subscribes to every call event. Calling it again adds another set of handlers alongside
		/// the old ones.
		/// </summary>
		public void SetCallHelper(CallHelper helper_)
		{
			helper = helper_;
			helper.OnCallStarted += new CallHelper.OnCallFunc(OnCallStarted);
			helper.OnCallAnswered += new CallHelper.OnCallFunc(OnCallAnswered);
			helper.OnCallProgress += new CallHelper.OnCallFunc(OnCallProgress);
			helper.OnCallEnded += new CallHelper.OnCallFunc(OnCallEnded);
			helper.OnCallRequest += new CallHelper.OnCallRequestFunc(OnCallRequest);
			helper.OnCallRejected += new CallHelper.OnCallRejectedFunc(OnCallRejected);
			helper.OnSipLogin += new CallHelper.VoidFunc(OnSipLogin);
			helper.OnError += new CallHelper.OnErrorFunc(OnError);
		}

		public void Clear()
		{
			calls.Clear();
		}
		#endregion
		#region Getter

		/// <summary>
		/// A lookup miss inserts an empty Call, so merely asking for an id grows Count.
		/// </summary>
		public Call CallByID(int id)
		{
			if (!calls.ContainsKey(id))
				calls[id] = new Call();
			return calls[id];
		}
		public Call RefreshSMSByKey(int id)
		{
			if (!refreshSMS.ContainsKey(id))
				return null;
			return refreshSMS[id];
		}

		/// <summary>
		/// Indexes follow ascending id order, because calls is a SortedList.
		/// </summary>
		public Call CallByIndex(int index)
		{
			return calls.Values[index];
		}

		public int Count
		{
			get { return calls.Count; }
		}

		public void DelByID(int id)
		{
			calls.Remove(id);
		}

		/// <summary>
		/// Scans from the highest id down, so the most recent non-SMS call on that line wins.
		/// </summary>
		public Call CallByLine(int line)
		{
			for (int i = calls.Count - 1; i >= 0; i--)
			{
                if (calls.Values[i].Info != null && calls.Values[i].Info.Line == line && !calls.Values[i].IsSMS)
                    return calls.Values[i];
			}
			return null;
		}
		#endregion

		#region Events
		private void OnSipLogin() {
			calls.Clear();
			refreshSMS.Clear();
			Messenger.Instance.ClearHistoryRows();
		}

		/// <summary>
		/// For example, the first update for smsID 7 takes key 15 from NextUniqueID and records
		/// 7→15. Later updates for 7 reuse 15. The call's Info is rebuilt on every update.
		/// </summary>
		public void UpdateSms(string number, SmsProgress progress, int smsID)
		{
			number = number.Trim();
			int key = -1;
			if (smsIdToCallId.ContainsKey(smsID))
			{
				key = smsIdToCallId[smsID];
			}
			else
			{
				key = helper.NextUniqueID;
				smsIdToCallId[smsID] = key;
			}

			Call call = CallByID(key);
			call.IsSMS = true;
			call.Info = new CallLine(
				0, key, number,
				false, false, false,
				CallLine.StatusType.Idle, false, false);
			call.SmsProgress = progress;
			call.SMSID = smsID;
			call.IsDirty = true;

			Call secCall = RefreshSMSByKey(key);
			// The copy shares the same Info object as the call.
			if ( secCall == null )
			{
				Call newc = new Call();
				newc.IsSMS = call.IsSMS;
				newc.SmsProgress = call.SmsProgress;
				newc.SMSID = call.SMSID;
				newc.Info = call.Info;
				refreshSMS.Add(key, newc);

				Messenger.Instance.SmsTrimite.RefreshSMSTable();
			}
			else if ( call.SmsProgress != secCall.SmsProgress )
			{
				secCall.SmsProgress = call.SmsProgress;
				Messenger.Instance.SmsTrimite.RefreshSMSTable();
			}
		}

		private void OnCallStarted(int line, string id, bool isVideo)
		{
			CallLine callLine = helper.GetCallLine(line);

			Call call = CallByID(callLine.ID);
			call.StartTime = DateTime.Now;
			call.Started = true;
		}

		private void OnCallProgress(int line, string id, bool isVideo)
		{
			CallLine callLine = helper.GetCallLine(line);

			Call call = CallByID(callLine.ID);
			if (call.Info == null) call.Info = callLine;
			// Progress events mark the call as dialed, whereas OnCallRequest always replaces Info
			// with the line's current CallLine.
			call.Type = CallType.Dialed;
		}

		private void OnCallAnswered(int line, string id, bool isVideo)
		{
			CallLine callLine = helper.GetCallLine(line);

			Call call = CallByID(callLine.ID);
			if (call.Info == null) call.Info = callLine;
		}
		private void OnCallEnded(int line, string id, bool isVideo)
		{
			CallLine callLine = helper.GetCallLine(line);

			Call call = CallByID(callLine.ID);
			call.EndTime = DateTime.Now;

			Messenger.Instance.GetBalanceFromEyeball();
			Messenger.Instance.PhoneControl.RefreshCallTable();
		}
		private void OnCallRequest(int line, string id, bool isVideo, int account)
		{
			CallLine callLine = helper.GetCallLine(line);

			Call call = CallByID(callLine.ID);
			call.Info = callLine;
		}

		private void OnCallRejected(int line, string id, SipStatusCode rejectCode)
		{
			CallLine callLine = helper.GetCallLine(line);

			Call call = CallByID(callLine.ID);
			call.Started = false;
			call.EndTime = DateTime.Now;
			Messenger.Instance.PhoneControl.RefreshCallTable();
		}

		private void OnError(CallHelper.ErrorType err, int line, string extraInfo)
		{
			// A negative line means the error is not tied to a call line.
			if (line < 0) 
				return;

			CallLine callLine = helper.GetCallLine(line);

			Call call = CallByID(callLine.ID);
			if (call.Info == null) call.Info = callLine;
			call.EndTime = DateTime.Now;
			
			Messenger.Instance.PhoneControl.RefreshCallTable();

			Messenger.Instance.GetBalanceFromEyeball();
		}

		#endregion
	}

}
