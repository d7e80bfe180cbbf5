/*
 * Contract for a view that reacts to call events: it carries an OnCallUIInfo and has one callback
 * per stage, from request through ringing to end, plus an error callback taking a message.
 */
using System.Data.SqlClient;
using System.Media;
using System.Windows.Forms;
using System.Xml.Serialization;
using SCallType = Daltalor.NewCall.History.CallType;
using Daltalor.NewCall;

namespace Daltalor.NewCall
{
    public interface IOnCallUI
    {
        OnCallUIInfo Info { get; set; }

        void OnCallRequestUI();

        void OnCallInitiatedUI();

        void OnRingingUI();

        void OnTryingUI();

        void OnCallEndedUI();

        void OnCallErrorUI(string msg);
    }
}
