/*
 * Declares, inside MessagesManager, a handler type that takes a System.Drawing.Image, and a
 * private enum whose values equal EServerType constants, used to pick NAT traversal server slots.
 */
using System.Drawing.Imaging;
using ZenvaBex;

namespace Daltalor.BO
{
    public partial class MessagesManager
    {
        public delegate void UpdateAvatarHandler(System.Drawing.Image img);

        /// <summary>
        /// The NAT traversal server slots of SetNATTraversalServer.
        /// </summary>
        private enum kConnectionType
        {
            http = (int)EServerType.eServerHttpProxy,
            udp = (int)EServerType.eServerStunUdp,
            relayUdp = (int)EServerType.eServerStunRelayUdp,
            relayTcp = (int)EServerType.eServerStunRelayTcp,
            pass = (int)EServerType.eServerStunPass
        }
    }
}
