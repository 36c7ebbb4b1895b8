using System;
using System.Drawing;

namespace GraphLibrary
{
	/// <summary>
	/// A line between two ends. Each end can be dragged; dropped on a Connector it stays attached
	/// and follows the connector's shape.
	/// </summary>
	public class ConnectionBase
	{
		#region Klassenvariablen

		protected Page page;
		protected Point[] ends = new Point[2];
		protected Connector[] endConnectors = new Connector[2];
		protected bool isSelected;
		protected Pen linePen = new Pen(Color.Black, 2);
		private string m_id = Guid.NewGuid().ToString();

		#endregion

		#region Eigenschaften

		public string ID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public Point From
		{
			get { return ends[0]; }
		}

		public Point To
		{
			get { return ends[1]; }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected == value)
					return;
				isSelected = value;
				page.OnItemChanged("Select", this);
				page.Invalidate();
			}
		}

		#endregion

		public ConnectionBase(Page page, Point from, Point to)
		{
			this.page = page;
			ends[0] = from;
			ends[1] = to;
		}

		#region Methoden

		public Connector GetConnector(int end)
		{
			return endConnectors[end];
		}

		/// <summary>
		/// Moves an end and detaches it from its connector.
		/// </summary>
		public void MoveEnd(int end, Point p)
		{
			Attach(end, null);
			SetEndPoint(end, p);
		}

		/// <summary>
		/// Attaches an end to a connector (or detaches it with null); an attached end sits on it.
		/// </summary>
		public void Attach(int end, Connector connector)
		{
			if (endConnectors[end] != null)
				endConnectors[end].DetachEnd(this, end);
			endConnectors[end] = connector;
			if (connector != null)
			{
				connector.AttachEnd(this, end);
				SetEndPoint(end, connector.Location);
			}
		}

		internal void SetEndPoint(int end, Point p)
		{
			ends[end] = p;
			page.Invalidate();
		}

		/// <summary>
		/// The end whose grip is at p, or -1.
		/// </summary>
		public int HitEnd(Point p)
		{
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(ends[i].X - p.X) <= 5 && Math.Abs(ends[i].Y - p.Y) <= 5)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// True when p lies within 4 px of the line.
		/// </summary>
		public virtual bool Hit(Point p)
		{
			double dx = ends[1].X - ends[0].X, dy = ends[1].Y - ends[0].Y;
			double len = dx * dx + dy * dy;
			double t = len == 0 ? 0 : ((p.X - ends[0].X) * dx + (p.Y - ends[0].Y) * dy) / len;
			t = Math.Max(0, Math.Min(1, t));
			double x = ends[0].X + t * dx - p.X, y = ends[0].Y + t * dy - p.Y;
			return x * x + y * y <= 16;
		}

		public virtual void Paint(Graphics g)
		{
			g.DrawLine(linePen, ends[0], ends[1]);
			if (isSelected)
			{
				foreach (Point p in ends)
				{
					g.FillRectangle(Brushes.White, p.X - 4, p.Y - 4, 8, 8);
					g.DrawRectangle(Pens.Black, p.X - 4, p.Y - 4, 8, 8);
				}
			}
		}

		#endregion
	}
}
