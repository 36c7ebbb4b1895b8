using System;
using System.Windows.Forms;

namespace GraphUI
{
	/// <summary>
	/// The type of Form1's transForm field, which nothing shows.
	/// </summary>
	public class Transparent_Form : System.Windows.Forms.Form
	{
	}
}
