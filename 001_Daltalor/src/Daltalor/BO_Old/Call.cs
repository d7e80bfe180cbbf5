using System;
using Daltalor.BO;

namespace Daltalor.BO_Old
{
    /// <summary>
    /// One entry of CallManager's call history; Line is -1 once the call has ended.
    /// </summary>
    public class Call
    {
        public Call(int line)
        {
            Line = line;
        }

        public int Line;
        public int Account;
        public CallType CallType;
        public string ContactID = "";
        public DateTime StartTime = DateTime.MaxValue;
        public DateTime EndTime = DateTime.MaxValue;
        public bool IsVideoCall;

        /// <summary>
        /// Phone numbers are shown in their dialled form, other ids as they are.
        /// </summary>
        public string ContactName
        {
            get { return boUtils.IsPhoneValid(ContactID) ? boUtils.FormatPhone(ContactID) : ContactID; }
        }

        /// <summary>
        /// Detaches the call from its line, ending it now if it had started.
        /// </summary>
        public void ResetLine()
        {
            if (StartTime != DateTime.MaxValue && EndTime == DateTime.MaxValue)
                EndTime = DateTime.Now;
            Line = -1;
        }
    }
}
