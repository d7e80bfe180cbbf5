using System.Collections.Generic;
using System.Windows.Forms;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Client
{
    /// <summary>
    /// Keeps the open video controls, one per contact and one (without contact) for the own webcam.
    /// </summary>
    public class VideoManager
    {
        private static VideoManager instance = new VideoManager();
        private List<VideoControl> controls = new List<VideoControl>();

        public static VideoManager Instance
        {
            get { return instance; }
        }

        public VideoControl GetVideoControl(Contact contact)
        {
            foreach (VideoControl c in controls)
            {
                if (c.Contact == null ? contact == null : contact != null && c.Contact.MessengerID == contact.MessengerID)
                    return c;
            }
            return null;
        }

        internal void AddVideoControl(VideoControl control)
        {
            if (!controls.Contains(control))
                controls.Add(control);
        }

        /// <summary>
        /// Forgets the control, disposes it and closes the video window that showed it.
        /// </summary>
        public void DeleteVideoControl(VideoControl control)
        {
            if (!controls.Remove(control))
                return;
            VideoWindow window = control.FindForm() as VideoWindow;
            control.Dispose();
            if (window != null && !window.closing)
                window.Close();
        }
    }
}
