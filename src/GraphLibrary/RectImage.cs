using System;
using System.Drawing;

namespace GraphLibrary
{
	/// <summary>
	/// An image and the offset at which it is drawn onto a PaintControl's canvas.
	/// </summary>
	[Serializable]
	public class RectImage
	{
		public Image m_Image;
		public int m_X = 0;
		public int m_Y = 0;
	}
}
