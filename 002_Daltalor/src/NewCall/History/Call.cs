using System;
using System.Text;
using static Daltalor.BO.Communication;
using System.Windows.Forms;
using Daltalor.Client;
using Messenger = Daltalor.Client.Messenger;

#if(!UMPC)
#endif
namespace Daltalor.NewCall.History
{
	public class Call
	{
		public CallLine Info = null;
		public DateTime StartTime = DateTime.Now;
		public DateTime EndTime = DateTime.Now.AddSeconds(-1);
		public bool IsSMS = false;
		public bool Started;
		public SmsProgress SmsProgress = SmsProgress.ongoing;

		public bool IsCallInProgress { get { return EndTime < StartTime; } }

		public string Name
		{
			get
			{
				if (Type == CallType.SMS)
				{
					if (Info == null) return "";
					return Utils.DaltalorContactTitleSMS(Info.Partner);
				}
				else
				{
					bool owner = false;
					string ret = Info != null ? Utils.DaltalorContactTitle(Info.Partner, ref owner) : "";
					return ret;
				}
			}
		}

		public void MsgAddNumberInContactList()
		{
			bool owner = false;
			string ret = Info != null ? Utils.DaltalorContactTitle(Info.Partner, ref owner) : "";

			if (!owner && !string.IsNullOrEmpty(ret))
			{
				// dynamic contact
				if (
					!Settings.NeverShowAddContact
					&& 
					Info.IsPhone
					&&
					Info.Partner != "anonymous"
					&&
					Settings.Credentials[(int)BO.AccountType.DaltalorPhone].SignIn

					)
				{
					MessageOutput3 mo =
						new MessageOutput3(Messenger.Instance.Language.GetString("_Do you want to add this number in your contact list"));
					mo.Text = Messenger.Instance.Language.GetString("_Save number");
					if (mo.ShowDialog() == DialogResult.OK)
					{
						// show contact dialog
						ContactDialog cd = new ContactDialog();
						cd.TopMost = true ;
						cd.TopLevel = true ;
						cd.BringToFront() ;
						cd.SetMobileNumber(ret);
						if( cd.ShowDialog() == DialogResult.OK
							&&
							cd.TreeNeedsRefresh)
						{
							Messenger.Instance.RefreshContactsTree();
						}
					}
					if (mo.neverShow)
					{
						Settings.NeverShowAddContact = true;
						Messenger.Instance.SaveSettings();
					}
				}
			}


		}

		private CallType type = CallType.none;
		public CallType Type { 
			get
			{
				return IsSMS ? CallType.SMS :type!=CallType.none? type: CallType.Received;
			}
			set
			{
				this.type = value;
			}
		}

		public string Duration
		{ 
			get
			{
				if(Type!=CallType.SMS)
				{
					if (!Started) return "00:00";

					TimeSpan ts = EndTime - StartTime;
					string strHours = (ts.Hours > 0) ? MakeTime(ts.Hours) + ":" : "";
					string str = strHours + MakeTime(ts.Minutes) + ":" + MakeTime(ts.Seconds);
					return str;
				}
				else
				{
					switch(this.SmsProgress)
					{
						case SmsProgress.ongoing :
							return Messenger.Instance.Language.GetString("_SmsOngoing");
						case SmsProgress.sentSuccess:
							return Messenger.Instance.Language.GetString("_SmsSentSuccess");
						case SmsProgress.sentFailure1:
							return Messenger.Instance.Language.GetString("_SmsSentFailure1");
						case SmsProgress.sentFailure2:
							return Messenger.Instance.Language.GetString("_SmsSentFailure2");
						case SmsProgress.sentFailure3:
							return Messenger.Instance.Language.GetString("_SmsSentFailure3");
						case SmsProgress.received:
							return Messenger.Instance.Language.GetString("_SmsReceived");
						default:
							return "";
					}
				}
			}
		}

		public string DurationUntilNow
		{
			get
			{
				TimeSpan ts = DateTime.Now - StartTime;
				string strHours = (ts.Hours > 0) ? MakeTime(ts.Hours) + ":" : "";
				string str = strHours + MakeTime(ts.Minutes) + ":" + MakeTime(ts.Seconds);
				return str;
			}
		}

		private static string MakeTime(int pTime)
		{
			if (pTime < 10) return "0" + pTime;
			else return pTime.ToString();
		}
		public bool IsDirty = true;
		public int SMSID = -1;
	}
}
