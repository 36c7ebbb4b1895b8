using System;
using System.Collections.Generic;
using System.Drawing;

namespace GraphLibrary
{
	/// <summary>
	/// Base of every shape on a page: bounds, connectors, text and paint controls, selection and
	/// attachment to another shape. Changes a user makes are reported to the page, property
	/// changes through OnShapePropChange.
	/// </summary>
	public abstract class ShapeBase
	{
		#region Klassenvariablen

		protected Page page;
		protected Rectangle m_rectangle = new Rectangle(0, 0, 100, 60);
		protected List<Connector> connectors = new List<Connector>();
		protected Brush shapeBrush = Brushes.White;
		protected Color shapeColor = Color.White;
		protected Color shapeBorderColor = Color.Black;
		protected Pen blackPen = new Pen(Color.Black, 1);
		protected bool hovered;
		protected bool isSelected;
		protected bool isRemoteSelected;
		protected string mainText = String.Empty;
		protected string titleText = String.Empty;
		protected Font font = new Font("Arial", 10);
		protected List<TextControl> textControls = new List<TextControl>();
		protected List<PaintControl> paintControls = new List<PaintControl>();
		protected ShapeCollection attachedShapes = new ShapeCollection();
		protected ShapeBase attachedToShape;
		protected int attachedToShapeIndex = -1;
		protected Size blockSize = new Size(100, 60);
		protected Size minSize = new Size(40, 40);
		protected bool resizable = true;
		private string m_id = Guid.NewGuid().ToString();

		public event OnShapePropChangeEventHandler ShapePropChanged;

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Names the shape alike on every copy of the drawing.
		/// </summary>
		public string ID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public Rectangle Rectangle
		{
			get { return m_rectangle; }
		}

		public int Width
		{
			get { return m_rectangle.Width; }
			set { m_rectangle.Width = value; }
		}

		public int Height
		{
			get { return m_rectangle.Height; }
			set { m_rectangle.Height = value; }
		}

		public Color ShapeColor
		{
			get { return shapeColor; }
		}

		public Size BlockSize
		{
			get { return blockSize; }
		}

		public bool Resizable
		{
			get { return resizable; }
		}

		public bool Hovered
		{
			get { return hovered; }
			set { hovered = value; }
		}

		public virtual bool IsSelected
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

		public bool IsRemoteSelected
		{
			get { return isRemoteSelected; }
			set
			{
				isRemoteSelected = value;
				page.Invalidate();
			}
		}

		public ShapeCollection AttachedShapes
		{
			get { return attachedShapes; }
		}

		public ShapeBase AttachedToShape
		{
			get { return attachedToShape; }
			set { attachedToShape = value; }
		}

		public int AttachedToShapeIndex
		{
			get { return attachedToShapeIndex; }
			set { attachedToShapeIndex = value; }
		}

		public List<Connector> Connectors
		{
			get { return connectors; }
		}

		/// <summary>
		/// The resize grip at the bottom-right corner, in page coordinates.
		/// </summary>
		public Rectangle GripRect
		{
			get { return new Rectangle(m_rectangle.Right - 10, m_rectangle.Bottom - 10, 12, 12); }
		}

		#endregion

		protected ShapeBase(Page page)
		{
			this.page = page;
		}

		#region Methoden

		public virtual bool Hit(Point p)
		{
			return m_rectangle.Contains(p);
		}

		/// <summary>
		/// Draws the text and paint controls on top of the figure, and the resize grip of a
		/// selected shape.
		/// </summary>
		public virtual void Paint(Graphics g)
		{
			foreach (TextControl tc in textControls)
				tc.Paint(g);
			foreach (PaintControl pc in paintControls)
				pc.Paint(g);
			if (isSelected && resizable)
			{
				Point[] grip = { new Point(m_rectangle.Right, m_rectangle.Bottom - 9), new Point(m_rectangle.Right, m_rectangle.Bottom), new Point(m_rectangle.Right - 9, m_rectangle.Bottom) };
				g.FillPolygon(Brushes.Black, grip);
			}
		}

		public virtual void Invalidate()
		{
			page.Invalidate();
		}

		/// <summary>
		/// Sets the size, never below minSize; RaiseEvent reports the change to the page.
		/// </summary>
		public virtual void Resize(int width, int height, bool RaiseEvent)
		{
			m_rectangle.Width = Math.Max(width, minSize.Width);
			m_rectangle.Height = Math.Max(height, minSize.Height);
			if (RaiseEvent)
				page.OnItemChanged("Resize", this);
		}

		public virtual void ChangeMinSize()
		{
		}

		public virtual bool DragIn(ShapeBase selectedShape, ShapeBase hitShape, Point pt)
		{
			return false;
		}

		public virtual void DragOut(ShapeBase selectedShape, Point p)
		{
		}

		/// <summary>
		/// Starts editing the text field under p.
		/// </summary>
		public virtual void DoubleClick(Point p)
		{
			TextControl tc = TextControlAt(p);
			if (tc != null)
				tc.BeginEdit();
		}

		public virtual void Click()
		{
		}

		/// <summary>
		/// Moves the shape and its connectors, then invalidates it.
		/// </summary>
		public void MoveTo(Point p)
		{
			int dx = p.X - m_rectangle.X, dy = p.Y - m_rectangle.Y;
			m_rectangle.Location = p;
			foreach (Connector c in connectors)
				c.MoveTo(new Point(c.Location.X + dx, c.Location.Y + dy));
			Invalidate();
		}

		public TextControl TextControlAt(Point p)
		{
			foreach (TextControl tc in textControls)
			{
				if (tc.AbsoluteRect.Contains(p))
					return tc;
			}
			return null;
		}

		public PaintControl PaintControlAt(Point p)
		{
			foreach (PaintControl pc in paintControls)
			{
				if (pc.AbsoluteRect.Contains(p))
					return pc;
			}
			return null;
		}

		/// <summary>
		/// Raises ShapePropChanged, which GLRemoteControl sends to the peer.
		/// </summary>
		protected void OnShapePropChange(object sender, OnShapePropChangeEventArgs e)
		{
			if (ShapePropChanged != null)
				ShapePropChanged(sender, e);
		}

		#endregion
	}
}
