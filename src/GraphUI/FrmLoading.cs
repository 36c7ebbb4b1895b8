using System;
using System.Windows.Forms;

namespace GraphUI
{
	/// <summary>
	/// A "loading" window; only Form1's unused menuItem27_Click refers to it.
	/// </summary>
	public class FrmLoading : System.Windows.Forms.Form
	{
	}
}
