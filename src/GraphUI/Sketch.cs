/*
 * Sketch is a rounded-rectangle shape on a Page that holds a title text field above a paint area.
 * Edits go through SetTitleEvent and SetImageEvent, which apply the value locally and then raise
 * OnShapePropChange with the value and the name of the matching RemoteSet method. The RemoteSet
 * methods apply a value and call Invalidate without raising that event. Painting draws the
 * shadowed body, then the base content, then a marker when the shape is remote-selected.
 */
using System;
using System.Drawing;
using System.Drawing.Extended;
using System.Windows.Forms;
using System.ComponentModel;
using GraphLibrary;


namespace GraphUI
{
    public class Sketch : ShapeBase
    {
        private TextControl tct;
        private string title;
        protected Color shapeLineColor;
        protected int shapeLineWidth;
        protected Font titleFont;
        protected Color titleColor;
        //////////// Form Settings /////////////
        protected Font mainFont;

        private PaintControl pct;
        private PictureBox m_PB;
        private Image m_Image;
        private Page pg;

        [Browsable(true),
        Description("The title of this Function"),
        Category("Layout")]
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // Assigning the property goes through SetTitleEvent, so a local edit both updates
                // the title and raises the property-change event.
                SetTitleEvent(value);
            }

        }

        public void RemoteSetTitle(string s)
        {
            SetTitle(s);
            Invalidate();
        }

        public void SetTitle(string s)
        {
            title = s;
            // The title field and the text control are kept in step, and tct must already exist,
            // which the constructor guarantees.
            tct.Text = s;
        }

        public void SetTitleEvent(string s)
        {
            SetTitle(s);
            GraphLibrary.OnShapePropChangeEventArgs ce = new GraphLibrary.OnShapePropChangeEventArgs();
            // The string matches the name of RemoteSetTitle in this class, so it must be kept in
            // step if that method is renamed.
            ce.RemoteSetMethod = "RemoteSetTitle";
            ce.PValue = s;
            OnShapePropChange(this, ce);
        }

        [Browsable(true),
        Description("The title of this Function"),
        Category("Layout")]
        public Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                // Only the image is set on the new RectImage, so the draw offset is whatever
                // RectImage's own initialisation leaves in m_X and m_Y.
                RectImage ri = new RectImage();
                ri.m_Image = value;
                SetImageEvent(ri);
            }
        }

        public void RemoteSetImage(RectImage s)
        {
            SetImage(s);
            Invalidate();
        }


        public void SetImage(RectImage s)
        {
            // The image is drawn onto the existing canvas rather than replacing it, so reading
            // Image afterwards returns pct.Image with the drawing added, not the value that was
            // assigned.
            Graphics g = Graphics.FromImage(pct.Image);
            g.DrawImage(s.m_Image, new Point(s.m_X, s.m_Y));
            g.Dispose();
            m_Image = pct.Image;
        }

        public void SetImageEvent(RectImage s)
        {
            SetImage(s);
            GraphLibrary.OnShapePropChangeEventArgs ce = new GraphLibrary.OnShapePropChangeEventArgs();
            ce.RemoteSetMethod = "RemoteSetImage";
            ce.PValue = s;
            OnShapePropChange(this, ce);
        }

        public Sketch(Page s)
            : base(s)
        {
            pg = s;
            m_rectangle.Width = 150;
            m_rectangle.Height = 150;

            // blockSize is read after the rectangle is set to 150 by 150, and minSize starts out
            // equal to it.
            blockSize = new Size(Width, Height);
            minSize = BlockSize;

            shapeLineColor = Color.Black;
            shapeBrush = Brushes.White;
            shapeColor = Color.White;
            shapeLineWidth = 1;
            // The paint area is inset 7 px on each side and starts at y 40, below the divider at
            // 33; with a 150 px shape it is 136 wide and 96 high.
            pct = new PaintControl(pg, 300, 200, new Rectangle(new Point(7,40), new Size(Rectangle.Width - 14,Rectangle.Height - 54)), this, "SetImageEvent");
            pct.PicFieldColor = ShapeColor;
            paintControls.Add(pct);

            // The title field sits at (7,7) and is 20 px high, above the divider line drawn in
            // DrawFigure.
            tct = new TextControl(pg, new Rectangle(new Point(7, 7), new Size(Rectangle.Width - 14, 20)), this, "SetTitleEvent");
            tct.TextFont = new Font("Arial Narrow", 12, FontStyle.Regular);
            tct.TextFieldColor = ShapeColor;
            tct.StrAlignment = StringAlignment.Center;
            tct.StrTopAlignment = StringAlignment.Center;
            tct.Text = "Skizzenblatt";
            textControls.Add(tct);
        }

        public override bool Hit(Point p)
        {
            // Hit succeeds only when the whole 5 by 5 square fits inside the shape. For a shape at
            // X 0 with width 150, p.X 145 hits, but p.X 146 misses because the square reaches 151.
            Rectangle temp = new Rectangle(p, new Size(5, 5));
            return m_rectangle.Contains(temp);
        }


        public override void Paint(Graphics g)
        {
            // Because of this order, whatever base.Paint draws lands on top of the body, and the
            // marker lands on top of both.
            DrawFigure(g);
            base.Paint(g);
            DrawRemoteSelected(g);

        }

        public override void Invalidate()
        {
            StructAttachedShapes();
            // The minimum height is recomputed before the base invalidation runs.
            ChangeMinSize();
            base.Invalidate();
        }

        public override void Resize(int width, int height, bool RaiseEvent)
        {
            base.Resize(width, height, RaiseEvent);
            // Invalidate runs after the base resize so that minSize reflects the new size.
            Invalidate();
        }

        private void DrawFigure(Graphics g)
        {
            ExtendedGraphics gr = new ExtendedGraphics(g);
            Rectangle r = m_rectangle;
            Rectangle rr;

            //draw shadow
            Brush sb = new SolidBrush(Color.FromArgb(50, Color.Black.R, Color.Black.G, Color.Black.B));
            // The shadow is the same rounded rectangle offset 5 px down and right, drawn at alpha
            // 50.
            rr = new Rectangle(r.X + 5, r.Y + 5, r.Width, r.Height);
            gr.FillRoundRectangle(sb, rr.X, rr.Y, rr.Width, rr.Height, 20);
            sb.Dispose();

            //main shape part
            rr = new Rectangle(r.X, r.Y, r.Width, r.Height);
            using (Brush shapeFill = new SolidBrush(shapeColor))
                gr.FillRoundRectangle(shapeFill, rr.X, rr.Y, rr.Width, rr.Height, 20);

            Pen shapeLine = new Pen(shapeLineColor, shapeLineWidth);
            gr.DrawRoundRectangle(shapeLine, rr.X, rr.Y, rr.Width, rr.Height, 20);
            shapeLine.Dispose();

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // The divider at y+33 separates the title field (y 7 to 27) from the paint area, which
            // starts at y 40.
            g.DrawLine(Pens.Black, new Point(rr.X + 10, rr.Y + 33), new Point(rr.X + rr.Width - 10, rr.Y + 33));

            // PicRect is recomputed on every paint so the paint area follows resizes; a width of
            // 200 gives a paint area 186 px wide.
            pct.PicRect = new Rectangle(new Point(7,40), new Size(Rectangle.Width - 14,Rectangle.Height - 54));
            
        }

        private void DrawRemoteSelected(Graphics g)
        {
            if (isRemoteSelected)
            {
                ExtendedGraphics gr = new ExtendedGraphics(g);
                StringFormat drawFormat = new StringFormat();
                drawFormat.Alignment = StringAlignment.Near;
                drawFormat.LineAlignment = StringAlignment.Near;

                //button
                gr.FillRoundRectangle(Brushes.Orange, this.m_rectangle.Right - 30, this.m_rectangle.Bottom - 30, 30, 30, 10);
                using (Pen redPen = new Pen(Color.Red, 3))
                    gr.DrawRoundRectangle(redPen, this.m_rectangle.Right - 30, this.m_rectangle.Bottom - 30, 30, 30, 10);

                mainFont = new Font("Wingdings", 16, FontStyle.Bold);
                g.DrawString("I", mainFont, Brushes.Red, this.m_rectangle.Right - 27, this.m_rectangle.Bottom - 25, drawFormat);
                mainFont.Dispose();
                drawFormat.Dispose();
            }
        }

        private void StructAttachedShapes()
        {
        }


        public override void ChangeMinSize()
        {
            // The minimum height is 20 plus the heights of all attached shapes, and it never drops
            // below blockSize. Attached shapes of 40 and 50 give 110, which is raised to 150;
            // attached shapes of 100 and 80 give 200.
            minSize.Height = 20;
            foreach (ShapeBase sb in attachedShapes)
            {
                minSize.Height += sb.Height;
            }

            if (minSize.Height < blockSize.Height) minSize.Height = blockSize.Height;
        }


        public override bool DragIn(ShapeBase selectedShape, ShapeBase hitShape, Point pt)
        {
            // Returning false means this shape accepts no shape dragged onto it.
            return false;
        }

        public override void DragOut(ShapeBase selectedShape, Point p)
        {
        }

        public override void DoubleClick(Point p)
        {
            base.DoubleClick(p);
        }

        public override void Click()
        {
            base.Click();
        }

    }
}
