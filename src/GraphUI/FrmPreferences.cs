/*
 * A modal dialog that edits the listening port of the owning Form1's connection. OnLoad copies the
 * current port into the spin box, and OK writes the chosen value back. The dialog must be shown
 * with a Form1 as its Owner, because both steps cast Owner to Form1. Cancel leaves the port
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GraphUI
{
	/// <summary>
	/// Shows and sets the port on which the owner's connection listens.
	/// </summary>
	public class FrmPreferences : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.NumericUpDown nudPort;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public FrmPreferences()
		{
			this.lblPort = new System.Windows.Forms.Label();
			this.nudPort = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblPort.Location = new Point(10, 12);
			this.lblPort.Size = new Size(100, 20);
			this.lblPort.Text = "Listening port:";
			this.nudPort.Location = new Point(115, 10);
			this.nudPort.Size = new Size(90, 20);
			// These bounds keep the value inside the valid TCP port range of 1 to 65535. A current
			// port outside that range would make the assignment in OnLoad throw.
			this.nudPort.Minimum = 1;
			this.nudPort.Maximum = 65535;
			this.btnOK.Location = new Point(50, 45);
			this.btnOK.Size = new Size(75, 25);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(130, 45);
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(220, 80);
			this.Controls.AddRange(new Control[] { this.lblPort, this.nudPort, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Preferences";
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The Owner is read in OnLoad rather than in the constructor because it is assigned
			// only when the dialog is shown. A null or non-Form1 owner makes this line throw.
			this.nudPort.Value = ((Form1)this.Owner).m_ConnControl.Port;
		}

		/// <summary>
		/// Assigning Port makes the connection stop its listener and start listening again on the
		/// new port. This happens even when the value has not changed.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			((Form1)this.Owner).m_ConnControl.Port = (int)this.nudPort.Value;
		}
	}
}
