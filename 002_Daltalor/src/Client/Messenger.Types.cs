/*
 * Declares shared static state and helper types for the Messenger form: an instance slot, startup
 * and shutdown flags, an invite record, tab hit-test data and a parameterless delegate.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using static Daltalor.BO.Communication;

namespace Daltalor.Client
{
	public partial class Messenger : Daltalor.Client.BaseForm
	{
		#region Variables
		private static Messenger instance = null;

		static string dummy = new string(' ', 1);
		/// <summary>
		/// Every field starts non-null: the account type is AccountAll and the strings are empty.
		/// </summary>
		class InviteDetails
		{
			public ZenvaBex.AccountType type = ZenvaBex.AccountType.AccountAll;
			public string messengerID = string.Empty;
			public string displayName = string.Empty;
			public string inviteText = string.Empty;
		}

		static bool isInitialized = false;

		static bool systemShutdown = false;
		#endregion

		#region Structures and enums
		[Flags]
			private enum TCHITTESTFLAGS 
		{
			TCHT_NOWHERE	= 0x01,
			TCHT_ONITEMICON	= 0x02,
			TCHT_ONITEMLABEL	= 0x04,
			/// <summary>
			/// Combines the icon and label bits, so 0x02 | 0x04 gives 0x06.
			/// </summary>
			TCHT_ONITEM		= (TCHT_ONITEMICON | TCHT_ONITEMLABEL)
		}

		private struct TCHITTESTINFO
		{
			/// <summary>
			/// Flags start as TCHT_ONITEM, not TCHT_NOWHERE.
			/// </summary>
			public TCHITTESTINFO(int x, int y) 
			{ 
				pt = new System.Drawing.Point(x, y); flags = TCHITTESTFLAGS.TCHT_ONITEM;
			}

			public System.Drawing.Point pt;
			public TCHITTESTFLAGS flags;
		}
		#endregion

		#region Delegates
		public delegate void VoidFunc();
		#endregion
	}
}
