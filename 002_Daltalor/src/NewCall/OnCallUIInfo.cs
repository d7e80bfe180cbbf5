/*
 * Holds per-call UI details; the display name is looked up from the id on each call to name().
 */
namespace Daltalor.NewCall
{
    public class OnCallUIInfo
    {
        /// <summary>
        /// The warning flag filled in by the lookup is discarded.
        /// </summary>
        public string name() { bool isWarn = false;  return Client.Utils.DaltalorContactTitle(id, ref isWarn); }
        public bool isVideo = false;
        public bool isPSTN = false;
        public int line = -1;
        public string id = "";
    }
}
