/*
 * Wraps a Win32 named manual-reset event in a ManualResetEvent, so processes using the same name
 * can signal and wait on one kernel object.
 */
using System;
using System.Runtime.InteropServices ;
using Microsoft.Win32.SafeHandles ;
using System.Threading ;

namespace Daltalor.Client
{
	public class NamedEvent
	{
		public enum SyncObjectAccess : uint
		{
			DELETE = 0x10000,
			READ_CONTROL = 0x20000,
			WRITE_DAC = 0x40000,
			WRITE_OWNER =0x80000,
			SYNCHRONIZE = 0x100000,

			EVENT_ALL_ACCESS = 0x1F0003,
			EVENT_MODIFY_STATE = 2,
			MUTEX_ALL_ACCESS = 0x1F0001,
			MUTEX_MODIFY_STATE = 1,
			SEMAPHORE_ALL_ACCESS = 0x1F0003,
			SEMAPHORE_MODIFY_STATE = 2,
			TIMER_ALL_ACCESS = 0x1F0003,
			TIMER_MODIFY_STATE = 2,       
			TIMER_QUERY_STATE = 1,
		}

		[DllImport("Kernel32.dll", SetLastError=true)]
		private static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

		public static ManualResetEvent new_(string name)
			{
				// The event is manual-reset and starts unsignaled; if one with this name already
				// exists, Windows opens that one instead and keeps its current state.
				IntPtr h = CreateEvent(IntPtr.Zero, true, false, name);
				int err = Marshal.GetLastWin32Error();
				if (err != 0 && err != 183 // 183 = ERROR_ALREADY_EXISTS
						&& err != 997) // 997 = IO_PENDING
					throw new Exception("cannot create manual named event");

				ManualResetEvent ret = new ManualResetEvent(false);
				// The SafeWaitHandle owns h (true), so disposing the returned event closes the
				// kernel handle.
				ret.SafeWaitHandle = new SafeWaitHandle(h, true);
				return ret;
			}
	}
}
