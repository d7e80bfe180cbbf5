using System;

namespace Daltalor.NewCall
{
    /// <summary>
    /// What one SIP line holds at the moment CallHelper.GetCallLine read it.
    /// </summary>
    public class CallLine
    {
        /// <summary>
        /// The engine's line states; the capitalised names are the same states as the UI calls them.
        /// </summary>
        public enum StatusType
        {
            idle,
            calling,
            proceeding,
            ringing,
            established,
            onHold,
            onHoldByRemote,
            onHoldByBoth,
            invalid,
            Idle = idle,
            RemoteRinging = proceeding,
            Ringing = ringing,
            Connected = established,
            HoldLocal = onHold,
            HoldRemote = onHoldByRemote,
            Hold = onHoldByBoth
        }

        public CallLine(int line, int id, String partner, bool isPhone, bool isAudio, bool isVideo, StatusType status, bool isPartOfConference, bool isIncoming)
        {
            Line = line;
            ID = id;
            Partner = partner;
            IsPhone = isPhone;
            IsAudio = isAudio;
            IsVideo = isVideo;
            Status = status;
            IsPartOfConference = isPartOfConference;
            IsIncoming = isIncoming;
        }

        public int Line { get; private set; }
        public int ID { get; private set; }
        public String Partner { get; private set; }
        public bool IsPhone { get; private set; }
        public bool IsAudio { get; private set; }
        public bool IsVideo { get; private set; }
        public StatusType Status { get; private set; }
        public bool IsPartOfConference { get; private set; }
        public bool IsIncoming { get; private set; }

        /// <summary>
        /// A call is being set up on the line: dialled, ringing here or ringing at the partner.
        /// </summary>
        public bool IsRinging()
        {
            return Status == StatusType.calling || Status == StatusType.proceeding || Status == StatusType.ringing;
        }

        /// <summary>
        /// The line carries a call in any state.
        /// </summary>
        public bool IsStarted()
        {
            return Status != StatusType.idle && Status != StatusType.invalid;
        }
    }
}
