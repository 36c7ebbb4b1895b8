/*
 * Draws a filled rectangle shape with a connector at the middle of each edge, an outline that
 * shows hover and selection state, and an optional centred text. The constructor places the
 * connectors from m_rectangle, and Resize moves them back to the edge midpoints after the base has
 * applied the new size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GraphLibrary;

namespace GraphLibrary
{
    public class SimpleRectangle : ShapeBase
    {
        protected Connector cBottom;
        protected Connector cLeft;
        protected Connector cRight;
        protected Connector cTop;

        /// <summary>
        /// Connector points are halved with integer division, so they round down. For example, a
        /// rectangle at (0,0) sized 80x40 gives Bottom (40,40), Left (0,20), Right (80,20) and Top
        /// (40,0).
        /// </summary>
        public SimpleRectangle(Page s) : base(s)
        {
            // Standardverbindungspunkte des SimpleRectangle erstellen und zur Liste hinzufügen

            cBottom = new Connector(s, this, new Point(m_rectangle.Left + m_rectangle.Width / 2, m_rectangle.Bottom));
            cBottom.Name = "Bottom connector";
            connectors.Add(cBottom);

            cLeft = new Connector(s, this, new Point(m_rectangle.Left, m_rectangle.Top + m_rectangle.Height / 2));
            cLeft.Name = "Left connector";
            connectors.Add(cLeft);

            cRight = new Connector(s, this, new Point(m_rectangle.Right, m_rectangle.Top + m_rectangle.Height / 2));
            cRight.Name = "Right connector";
            connectors.Add(cRight);

            cTop = new Connector(s, this, new Point(m_rectangle.Left + m_rectangle.Width / 2, m_rectangle.Top));
            cTop.Name = "Top connector";
            connectors.Add(cTop);

            shapeBrush = Brushes.SteelBlue;
            shapeColor = Color.SteelBlue;
        }


        /// <summary>
        /// Builds a 5x5 square from p and requires it to lie wholly inside m_rectangle. A point
        /// closer than 5 px to the right or bottom edge misses: with Right at 100, X 95 hits and X
        /// 96 does not.
        /// </summary>
        public override bool Hit(Point p)
        {
            Rectangle r = new Rectangle(p, new Size(5, 5));
            return m_rectangle.Contains(r);
        }


        public override void Paint(Graphics g)
        {
            g.FillRectangle(shapeBrush, m_rectangle);

            if (hovered || isSelected || IsRemoteSelected)  // Highlight if hovered
            {
                // Hovered or selected gives a red outline when isRemoteSelected is set, otherwise
                // black. Remote selection alone gives yellow. None of these gives the plain
                // blackPen outline.
                if (isSelected || hovered)
                {
                    if (isRemoteSelected)
                    {
                        using (Pen p = new Pen(Color.Red, 2))
                            g.DrawRectangle(p, m_rectangle);
                    }
                    else
                    {
                        using (Pen p = new Pen(Color.Black, 2))
                            g.DrawRectangle(p, m_rectangle);
                    }
                }
                else
                {
                    using (Pen p = new Pen(Color.Yellow, 2))
                        g.DrawRectangle(p, m_rectangle);
                }
            }
            else
                g.DrawRectangle(blackPen, m_rectangle);


            // Paint connectionpoints
                for (int i = 0; i < connectors.Count; i++)
                {
                    connectors[i].Paint(g);
                }

            //Paint the Text in the middle
            if ((mainText != String.Empty))
                g.DrawString(mainText, font, Brushes.Black, m_rectangle);

            base.Paint(g);

        }

        public override void Invalidate()
        {
            base.Invalidate();
        }

        public override void Resize(int width, int height, bool RaiseEvent)
        {
            // The base call comes first because the connector positions below are read from
            // m_rectangle afterwards.
            base.Resize(width, height, RaiseEvent);
            cBottom.MoveTo(new Point(m_rectangle.Left + m_rectangle.Width / 2, m_rectangle.Bottom));
            cLeft.MoveTo(new Point(m_rectangle.Left, m_rectangle.Top + m_rectangle.Height / 2));
            cRight.MoveTo(new Point(m_rectangle.Right, m_rectangle.Top + m_rectangle.Height / 2));
            cTop.MoveTo(new Point(m_rectangle.Left + m_rectangle.Width / 2, m_rectangle.Top));
            Invalidate();
        }

    }
}
