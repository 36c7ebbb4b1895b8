using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GraphLibrary
{
	/// <summary>
	/// A drawing area of a shape. Its rectangle is relative to the shape; the canvas is drawn at
	/// its top-left corner. A stroke drawn with the mouse goes as a RectImage to the shape's method
	/// named in the constructor, which puts it on the canvas.
	/// </summary>
	public class PaintControl
	{
		#region Klassenvariablen

		private Page m_page;
		private ShapeBase m_shape;
		private string m_methodName;
		private Rectangle m_picRect;
		private Color m_picFieldColor = Color.White;
		private Image m_image;
		private List<Point> m_stroke;
		private Pen m_strokePen = new Pen(Color.Black, 2);

		#endregion

		#region Eigenschaften

		public Image Image
		{
			get { return m_image; }
		}

		public Rectangle PicRect
		{
			get { return m_picRect; }
			set { m_picRect = value; }
		}

		public Color PicFieldColor
		{
			get { return m_picFieldColor; }
			set { m_picFieldColor = value; }
		}

		/// <summary>
		/// The drawing area in page coordinates.
		/// </summary>
		public Rectangle AbsoluteRect
		{
			get { return new Rectangle(m_shape.Rectangle.X + m_picRect.X, m_shape.Rectangle.Y + m_picRect.Y, m_picRect.Width, m_picRect.Height); }
		}

		#endregion

		public PaintControl(Page page, int imageWidth, int imageHeight, Rectangle rect, ShapeBase shape, string methodName)
		{
			m_page = page;
			m_image = new Bitmap(imageWidth, imageHeight);
			m_picRect = rect;
			m_shape = shape;
			m_methodName = methodName;
		}

		#region Methoden

		public void Paint(Graphics g)
		{
			Rectangle r = AbsoluteRect;
			using (Brush b = new SolidBrush(m_picFieldColor))
				g.FillRectangle(b, r);
			GraphicsState state = g.Save();
			g.SetClip(r, CombineMode.Intersect);
			g.DrawImageUnscaled(m_image, r.Location);
			if (m_stroke != null && m_stroke.Count > 1)
				g.DrawLines(m_strokePen, m_stroke.ToArray());
			g.Restore(state);
			g.DrawRectangle(Pens.LightGray, r);
		}

		public void BeginStroke(Point p)
		{
			m_stroke = new List<Point>();
			m_stroke.Add(p);
		}

		public void AddStrokePoint(Point p)
		{
			m_stroke.Add(p);
			m_page.Invalidate();
		}

		/// <summary>
		/// Draws the stroke into an image of its bounds and hands it, with its offset on the
		/// canvas, to the shape's method.
		/// </summary>
		public void EndStroke()
		{
			List<Point> stroke = m_stroke;
			m_stroke = null;
			if (stroke.Count < 2)
				return;
			Point origin = AbsoluteRect.Location;
			int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
			foreach (Point p in stroke)
			{
				left = Math.Min(left, p.X); top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X); bottom = Math.Max(bottom, p.Y);
			}
			int margin = (int)m_strokePen.Width + 1;
			Rectangle bounds = Rectangle.FromLTRB(left - margin, top - margin, right + margin + 1, bottom + margin + 1);
			Bitmap bmp = new Bitmap(bounds.Width, bounds.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.TranslateTransform(-bounds.X, -bounds.Y);
				g.DrawLines(m_strokePen, stroke.ToArray());
			}
			RectImage ri = new RectImage();
			ri.m_Image = bmp;
			ri.m_X = bounds.X - origin.X;
			ri.m_Y = bounds.Y - origin.Y;
			m_shape.GetType().GetMethod(m_methodName).Invoke(m_shape, new object[] { ri });
			m_shape.Invalidate();
		}

		#endregion
	}
}
