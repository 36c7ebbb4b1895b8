using System;
using System.Drawing;
using GraphLibrary;

namespace GraphUI
{
	/// <summary>
	/// The connection of the shape strip: a line between two ends.
	/// </summary>
	public class SimpleConnection : ConnectionBase
	{
		public SimpleConnection(Page page, Point from, Point to) : base(page, from, to)
		{
		}
	}
}
