/*
 * Names the two roles a pipe endpoint can take: Client or Server.
 */
using System.IO.Pipes;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using SCallType = Daltalor.NewCall.History.CallType;

namespace Daltalor.Client
{
    public enum ManagedPipeType
    {
        Client,
        Server
    }
}
