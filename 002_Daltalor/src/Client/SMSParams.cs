/*
 * Holds one SMS request's data as public fields: a count, two identifier strings, a list of
 * numbers and text, with no behavior.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Daltalor.BO;


using static Daltalor.BO.Communication;



namespace Daltalor.Client
{
    public class SMSParams
    {
        public int SMSCount;
        public string MessengerID = "";
        public string PSTNNumber = "";
        public List<string> SendNumbers = new List<string>();
        public string Text = "";
    }
}
