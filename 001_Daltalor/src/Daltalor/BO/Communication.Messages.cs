using System.Drawing.Imaging;
using ZenvaBex;

namespace Daltalor.BO
{
    public partial class MessagesManager
    {
        /// <summary>
        /// Receives the avatar image restored from stored private data.
        /// </summary>
        public delegate void UpdateAvatarHandler(System.Drawing.Image img);
    }
}
