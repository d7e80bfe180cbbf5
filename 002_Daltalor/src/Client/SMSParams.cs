using System.Collections.Generic;
using System.Windows.Forms;
using Daltalor.BO;


using Daltalor.BO.Communication;
using Daltalor.BO.Libraries;
using Daltalor.ClassLibrary;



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
