using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Daltalor.BO;
using TorneLix.ZenvaBex;
using Comm = Daltalor.BO.Communication;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Client
{
    /// <summary>
    /// Call forward (follow-me) of the phone number: on OK the new state is sent to the server on
    /// a pool thread; IsStopSuccess is false until that request is over, and the main window's
    /// timer then reads the state back.
    /// </summary>
    public class CallForward : BaseForm
    {
        private static volatile bool isStopSuccess = true;
        private CheckBox chkActive;
        private TextBox txtNumber = new TextBox();

        public static bool IsStopSuccess
        {
            get { return isStopSuccess; }
        }

        public CallForward()
        {
            chkActive = DialogLayout.Named(new CheckBox(), "_CallForwardActive");
            // The server's state wins over the one remembered here; no reply leaves the remembered one.
            bool active;
            if (bool.TryParse(Utils.IsFollowMeActivated(Comm.Settings.Credentials[(int)AccountType.DaltalorPhone].UserId), out active))
                FollowMe.IsActive = active;
            chkActive.Checked = FollowMe.IsActive;
            txtNumber.Text = FollowMe.FollowMeNumber;
            FollowMe.oldFollowMeNumber = new FollowMeNumberInfo();
            FollowMe.oldFollowMeNumber.ForwardNumber = FollowMe.FollowMeNumber;
            FollowMe.oldFollowMeNumber.Active = FollowMe.IsActive;
            DialogLayout.Build(this, "_CallForward", 320, 100, new object[] { null, chkActive, "_ForwardNumber", txtNumber },
                DialogLayout.Button("_Cancel", DialogResult.Cancel, null),
                DialogLayout.Button("_OK", DialogResult.OK, new EventHandler(btnOK_Click)));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string number = txtNumber.Text.Trim();
            if (chkActive.Checked && !Utils.IsValidNumber(number))
            {
                new MessageDetails(MessageType.Warning, DialogLayout.L("_InvalidPhoneNumber"), string.Empty);
                DialogLayout.Stay(this);
                return;
            }
            FollowMe.newFollowMeNumber = new FollowMeNumberInfo();
            FollowMe.newFollowMeNumber.ForwardNumber = number;
            FollowMe.newFollowMeNumber.Active = chkActive.Checked;
            isStopSuccess = false;
            ThreadPool.QueueUserWorkItem(new WaitCallback(SaveForward), FollowMe.newFollowMeNumber);
            Messenger.Instance.StartTimerSaveFollowMe();
        }

        /// <summary>
        /// The local state follows only a non-empty server reply; IsStopSuccess is set back in any case.
        /// </summary>
        private static void SaveForward(object state)
        {
            FollowMeNumberInfo info = (FollowMeNumberInfo)state;
            try
            {
                string reply = Utils.SetFollowMe(Comm.Settings.Credentials[(int)AccountType.DaltalorPhone].UserId,
                    info.ForwardNumber, info.Active ? "true" : "false");
                if (!string.IsNullOrEmpty(reply))
                {
                    FollowMe.FollowMeNumber = info.ForwardNumber;
                    FollowMe.IsActive = info.Active;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
            }
            finally
            {
                isStopSuccess = true;
            }
        }
    }
}
