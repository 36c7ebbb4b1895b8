// Stand-in for the outside "ExtendedGraphics" helper (namespace System.Drawing.Extended), which
// no package registry serves: it wraps a Graphics and draws rounded rectangles as GraphicsPaths.
using System.Drawing.Drawing2D;

namespace System.Drawing.Extended
{
	public class ExtendedGraphics
	{
		private Graphics m_graphics;

		public ExtendedGraphics(Graphics graphics)
		{
			m_graphics = graphics;
		}

		public Graphics Graphics
		{
			get { return m_graphics; }
		}

		public void FillRoundRectangle(Brush brush, float x, float y, float width, float height, float radius)
		{
			using (GraphicsPath path = RoundRectangle(x, y, width, height, radius))
			{
				m_graphics.FillPath(brush, path);
			}
		}

		public void DrawRoundRectangle(Pen pen, float x, float y, float width, float height, float radius)
		{
			using (GraphicsPath path = RoundRectangle(x, y, width, height, radius))
			{
				m_graphics.DrawPath(pen, path);
			}
		}

		private static GraphicsPath RoundRectangle(float x, float y, float width, float height, float radius)
		{
			// The corner arcs are at most half of the shorter side wide.
			float d = Math.Min(radius * 2, Math.Min(width, height));
			GraphicsPath path = new GraphicsPath();
			if (d <= 0)
			{
				path.AddRectangle(new RectangleF(x, y, width, height));
				return path;
			}
			path.AddArc(x, y, d, d, 180, 90);
			path.AddArc(x + width - d, y, d, d, 270, 90);
			path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
			path.AddArc(x, y + height - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}
	}
}
