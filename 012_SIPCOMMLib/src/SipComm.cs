using System.Runtime.InteropServices;
using System.Threading;

namespace SIPCOMMLib
{
    /// <summary>
    /// Coclass interface: "new SipComm()" creates SipCommClass.
    /// </summary>
    [ComImport, CoClass(typeof(SipCommClass)), Guid("9B7F3F80-5040-467E-AC1D-B7BCD2F4D1FD")]
    public interface SipComm : ISipComm, _ISipCommEvents_Event
    {
    }

    internal sealed partial class _ISipCommEvents_EventProvider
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
                    foreach (_ISipCommEvents_SinkHelper helper in m_aEventSinkHelpers)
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
