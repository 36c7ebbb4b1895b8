/*
 * A borderless splash window that closes itself a fixed time after it loads. The Windows Forms
 * timer ticks on the UI thread, so its handler can call Close directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GraphUI
{
	/// <summary>
	/// Shows the program's name while it starts, and closes itself after 2.5 s.
	/// </summary>
	public class frmSplash : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Timer timerClose;

		public frmSplash()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.timerClose = new System.Windows.Forms.Timer();
			this.lblName.Dock = DockStyle.Fill;
			this.lblName.Font = new Font("Verdana", 24F, FontStyle.Bold);
			this.lblName.ForeColor = Color.White;
			this.lblName.Text = "GraphUI";
			this.lblName.TextAlign = ContentAlignment.MiddleCenter;
			// The interval is in milliseconds, so 2500 means 2.5 seconds.
			this.timerClose.Interval = 2500;
			this.timerClose.Tick += new EventHandler(this.timerClose_Tick);
			this.BackColor = Color.SteelBlue;
			this.ClientSize = new Size(360, 160);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "GraphUI";
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The timer starts at load rather than at construction, so the delay is counted from
			// when the window appears.
			this.timerClose.Start();
		}

		private void timerClose_Tick(object sender, EventArgs e)
		{
			// The timer is stopped first so it cannot tick again and call Close a second time.
			this.timerClose.Stop();
			this.Close();
		}
	}
}
