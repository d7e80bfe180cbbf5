using System;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// A small popup at the bottom right of the screen, for a contact signing in or out or a new
	/// e-mail. It shows itself shortly after it is made, without taking the focus, and closes after
	/// a few seconds or on a click.
	/// </summary>
	public class NotificationWindow : Form
	{
		public enum NotificationType
		{
			SignIn,
			SignOut
		}

		Label lblAccount = new Label();
		Label lblText = new Label();
		Timer timer = new Timer();
		int ticks = 0;

		/// <param name="accountType">the contact's account type, as a number</param>
		public NotificationWindow(int accountType, NotificationType type, string contactTitle)
			: this(((ZenvaBex.AccountType)accountType).ToString(), contactTitle + (type == NotificationType.SignIn
				? _ctrChatControl.L("_UserSignedIn", " has signed in") : _ctrChatControl.L("_UserHasSignOut", " has signed out")))
		{
		}

		public NotificationWindow(Daltalor.BO.AccountType accountType, string message)
			: this(accountType.ToString(), message)
		{
		}

		NotificationWindow(string account, string message)
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			BackColor = Color.White;
			Size = new Size(240, 110);
			Text = "Daltalor";
			lblAccount.Dock = DockStyle.Top;
			lblAccount.Font = new Font("Arial", 9F, FontStyle.Bold);
			lblAccount.ForeColor = Program.color2;
			lblAccount.Text = account;
			lblText.Dock = DockStyle.Fill;
			lblText.Font = new Font("Arial", 9F);
			lblText.TextAlign = ContentAlignment.MiddleCenter;
			lblText.Text = message;
			Controls.Add(lblText);
			Controls.Add(lblAccount);
			lblText.Click += delegate { Close(); };
			timer.Interval = 100;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		void timer_Tick(object sender, EventArgs e)
		{
			ticks++;
			if (ticks == 1)
			{
				Rectangle area = Screen.PrimaryScreen.WorkingArea;
				Location = new Point(area.Right - Width - 4, area.Bottom - Height - 4);
				Show();
				timer.Interval = 5000;
			}
			else
			{
				timer.Stop();
				// Dispose, not Close: Mono ignores the close of a form that a modal dialog has disabled.
				Dispose();
			}
		}
	}
}
