using System;
using System.Collections;
using System.Collections.Generic;

namespace GraphLibrary
{
	/// <summary>
	/// Ordered list of shapes: the shapes of a page (painted first to last) or the shapes attached
	/// to a shape.
	/// </summary>
	public class ShapeCollection : IEnumerable<ShapeBase>
	{
		private List<ShapeBase> m_shapes = new List<ShapeBase>();

		public int Count
		{
			get { return m_shapes.Count; }
		}

		public ShapeBase this[int index]
		{
			get { return m_shapes[index]; }
		}

		public void Add(ShapeBase shape)
		{
			m_shapes.Add(shape);
		}

		public void Remove(ShapeBase shape)
		{
			m_shapes.Remove(shape);
		}

		public void insertShapeAt(ShapeBase shape, int index)
		{
			m_shapes.Insert(index, shape);
		}

		public int getShapeIndex(ShapeBase shape)
		{
			return m_shapes.IndexOf(shape);
		}

		public IEnumerator<ShapeBase> GetEnumerator()
		{
			// A copy, so that a shape may leave the list while it is walked.
			return new List<ShapeBase>(m_shapes).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
