using System.Runtime.InteropServices;
using System.Threading;

namespace VideoWindowLib
{
    [ComImport, CoClass(typeof(VideoWindowCtlClass)), Guid("AC3164DD-0290-4174-A421-075D1288F564")]
    public interface VideoWindowCtl : IVideoWindow, _IVideoWindowEvents_Event
    {
    }

    /// <summary>
    /// Marker only: the event provider exposes add_/remove_ methods rather than events.
    /// </summary>
    [ComEventInterface(typeof(_IVideoWindowEvents), typeof(_IVideoWindowEvents_EventProvider)), ComVisible(false)]
    public interface _IVideoWindowEvents_Event
    {
    }

    internal sealed partial class _IVideoWindowEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected; the connection point is released only when it is a COM object.
        /// </summary>
        private void Cleanup()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IVideoWindowEvents_SinkHelper helper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    if (Marshal.IsComObject(m_ConnectionPoint))
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
