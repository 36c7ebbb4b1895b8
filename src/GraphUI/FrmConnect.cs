/*
 * A modal dialog that reads one peer address from a text box. Pressing OK or Enter stores the
 * trimmed text in ipAddress before the dialog closes with DialogResult.OK. Cancel or Escape closes
 * it without touching the field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GraphUI
{
	/// <summary>
	/// Asks for the peer's address, "host" or "host:port". ipAddress is null after Cancel or
	/// when the box is empty.
	/// </summary>
	public class FrmConnect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		public string ipAddress;

		public FrmConnect()
		{
			this.lblAddress = new System.Windows.Forms.Label();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblAddress.Location = new Point(10, 12);
			this.lblAddress.Size = new Size(80, 20);
			this.lblAddress.Text = "Address:";
			this.txtAddress.Location = new Point(95, 10);
			this.txtAddress.Size = new Size(180, 20);
			this.btnOK.Location = new Point(115, 45);
			this.btnOK.Size = new Size(75, 25);
			this.btnOK.Text = "OK";
			// Setting a DialogResult on the button closes the modal dialog after the Click handler
			// has run, so ipAddress is already set when ShowDialog returns.
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(200, 45);
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(290, 80);
			this.Controls.AddRange(new Control[] { this.lblAddress, this.txtAddress, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			// Manual placement means the dialog opens at whatever Location is set on it; it is not
			// centred.
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Connect";
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The text is trimmed before it is tested and before it is stored, so "  host:5006 "
			// becomes "host:5006", and blank or whitespace-only input becomes null.
			this.ipAddress = this.txtAddress.Text.Trim() == "" ? null : this.txtAddress.Text.Trim();
		}
	}
}
