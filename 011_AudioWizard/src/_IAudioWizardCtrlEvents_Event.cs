using System.Runtime.InteropServices;
using System.Threading;

namespace AudioWizard
{
    /// <summary>
    /// Marker only: a declared event here would have to be declared by the [ComImport] CAudioWizardCtrlClass as well.
    /// </summary>
    [ComEventInterface(typeof(_IAudioWizardCtrlEvents), typeof(_IAudioWizardCtrlEvents_EventProvider)), ComVisible(false)]
    public interface _IAudioWizardCtrlEvents_Event
    {
    }

    internal sealed partial class _IAudioWizardCtrlEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected; the connection point is released only when it is a COM object.
        /// </summary>
        private void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IAudioWizardCtrlEvents_SinkHelper helper in m_aEventSinkHelpers)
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
