using System;
using System.Collections.Generic;
using System.Drawing;

namespace GraphLibrary
{
	public enum Orientations { Top, Bottom, Left, Right };

	/// <summary>
	/// A point on a shape where a connection end can be attached. Attached ends follow it.
	/// </summary>
	public class Connector
	{
		#region Klassenvariablen

		private Page m_page;
		private ShapeBase m_owner;
		private Point m_location;
		private string m_name = "";
		private Orientations m_orientation;
		// Each attached end: the connection and which of its ends (0 start, 1 end).
		private List<KeyValuePair<ConnectionBase, int>> m_ends = new List<KeyValuePair<ConnectionBase, int>>();

		#endregion

		#region Eigenschaften

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public Orientations Orientation
		{
			get { return m_orientation; }
			set { m_orientation = value; }
		}

		public Point Location
		{
			get { return m_location; }
		}

		public ShapeBase Owner
		{
			get { return m_owner; }
		}

		#endregion

		public Connector(Page page, ShapeBase owner, Point location)
		{
			m_page = page;
			m_owner = owner;
			m_location = location;
		}

		#region Methoden

		public void MoveTo(Point p)
		{
			if (p == m_location)
				return;
			m_location = p;
			foreach (KeyValuePair<ConnectionBase, int> end in m_ends.ToArray())
			{
				end.Key.SetEndPoint(end.Value, p);
			}
			if (m_ends.Count > 0)
				m_page.Invalidate();
		}

		internal void AttachEnd(ConnectionBase connection, int end)
		{
			m_ends.Add(new KeyValuePair<ConnectionBase, int>(connection, end));
		}

		internal void DetachEnd(ConnectionBase connection, int end)
		{
			m_ends.Remove(new KeyValuePair<ConnectionBase, int>(connection, end));
		}

		public void Paint(Graphics g)
		{
			Rectangle r = new Rectangle(m_location.X - 3, m_location.Y - 3, 6, 6);
			g.FillEllipse(Brushes.White, r);
			g.DrawEllipse(Pens.Black, r);
		}

		#endregion
	}
}
