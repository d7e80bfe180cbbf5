/*
 * Holds a scheduled SMS and a record of a sent SMS, each able to turn its recipient numbers into
 * one display string through Utils.FriendlyContactNumbers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Daltalor.Client;
using static Daltalor.BO.Communication;

namespace Daltalor.Client
{
	public class ScheduledSmsInfo
	{
		public int id = 0;
		public string Text = "";
		public List<string> SendTo = new List<string>();
		public DateTime CreateTime = DateTime.Now;
		public DateTime StartTime = DateTime.Now.AddHours(1);
		public DateTime EndTime = DateTime.Now;
		public bool UseEndTime = false;
		public ScheduledSmsInfoType Type = ScheduledSmsInfoType.Create;

		/// <summary>
		/// SendTo is rebuilt item by item, so editing the copy's list leaves the original's alone;
		/// CreateTime is not copied, so the copy gets the time Copy ran.
		/// </summary>
		public ScheduledSmsInfo Copy()
		{
			ScheduledSmsInfo ret = new ScheduledSmsInfo();
			ret.id = id;
			ret.Text = Text;
			foreach (string c in SendTo)
				ret.SendTo.Add(c);
			ret.StartTime = StartTime;
			ret.EndTime = EndTime;
			ret.UseEndTime = UseEndTime;
			ret.Type = Type;
			return ret;
		}

		public string FriendlySendTo()
		{
			string ret = "";
			foreach (string s in Utils.FriendlyContactNumbers(SendTo))
			{
				// The separator goes before every item but the first, so ["A","B"] gives "A, B"
				// and an empty list gives "".
				if (ret != "")
					ret += ", ";
				ret += s;
			}
			return ret;
		}


	}

	public class SentScheduledSmsInfo
	{
		public int ID = 0;
		public string Text = "";
		public List<string> SentTo = new List<string>();
		public DateTime AtTime = DateTime.Now;
		public bool Success = true;

		public string FriendlySentTo()
		{
			string ret = "";
			foreach (string s in Utils.FriendlyContactNumbers(SentTo))
			{
				if (ret != "")
					ret += ", ";
				ret += s;
			}
			return ret;
		}
	}

}
