/*
 * Keeps follow-me forwarding settings as process-wide static state, read and written through plain
 * properties with no checks. A small holder class pairs a forward number with an active flag. The
 * static class keeps two such holders, old and new, as public fields that any caller may replace.
 * Nothing here keeps those holders in step with FollowMeNumber or FollowMeNumberIsActive.
 */
using Daltalor.BO;

namespace TorneLix.ZenvaBex
{
    /// <summary>
    /// Static, so every caller in the process shares the same values, with no locking around them.
    /// </summary>
    public static class FollowMe
    {
        private static int timeout = 0;
        /// <summary>
        /// Starts null, unlike FollowMeNumber, which starts empty.
        /// </summary>
        private static string followMeType;
        private static bool isActive = false;
        private static string followMeNumber = string.Empty;
        private static bool followMeNumberIsActive = false;

        /// <summary>
        /// Both start null, so callers must check them before reading ForwardNumber or Active.
        /// </summary>
        public static FollowMeNumberInfo oldFollowMeNumber = null;
        public static FollowMeNumberInfo newFollowMeNumber = null;

        public static int Timeout
        {
            get { return FollowMe.timeout; }
            set { FollowMe.timeout = value; }
        }
        public static string FollowMeType
        {
            get { return FollowMe.followMeType; }
            set { FollowMe.followMeType = value; }
        }
        public static bool IsActive
        {
            get { return FollowMe.isActive; }
            set { FollowMe.isActive = value; }
        }
        public static string FollowMeNumber
        {
            get { return FollowMe.followMeNumber; }
            set { FollowMe.followMeNumber = value; }
        }
        public static bool FollowMeNumberIsActive
        {
            get { return FollowMe.followMeNumberIsActive; }
            set { FollowMe.followMeNumberIsActive = value; }
        }

    }

    /// <summary>
    /// A new instance has an empty forward number and Active false.
    /// </summary>
    public class FollowMeNumberInfo
    {
        private string _forwardNumber = "";
        private bool _active = false;

        public string ForwardNumber
        {
            get { return _forwardNumber; }
            set { _forwardNumber = value; }
        }
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
    }
}
