using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GraphLibrary;

namespace GraphUI
{
	/// <summary>
	/// The connection of the shape strip: a line with an arrow at its end.
	/// </summary>
	public class SimpleConnection : ConnectionBase
	{
		public SimpleConnection(Page page, Point from, Point to) : base(page, from, to)
		{
			linePen = new Pen(Color.Black, 2);
			linePen.CustomEndCap = new AdjustableArrowCap(4, 4);
		}
	}
}
