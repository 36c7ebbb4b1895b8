using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using GraphLibrary;
using System.Drawing.Extended;

namespace GraphUI
{
    /// <summary>
    /// Represents a block in a function-chart.
    /// </summary>
    public class Note : ShapeBase
    {
        #region private members
        private TextControl tct, tc;
        private string title, text;
        protected Color shapeLineColor;
        protected int shapeLineWidth;
        protected Font titleFont;
        protected Color titleColor;
        protected Font mainFont;
        private OCRControl.OCR ocr1;
        private Page pg;

        #endregion
        #region properties

        #region ShapeLineColor

        /// <summary>
        /// The shape line color.
        /// </summary>
        [Category("Layout")]
        [Browsable(false)]
        [Description("The Color of this Note")]
        public Color ShapeLineColor
        {
            get { return shapeLineColor; }
            // Applies the colour locally first, then raises OnShapePropChange naming
            // "RemoteSetShapeLineColor" so peers can repeat the change on their copies.
            set
            {
                //init whatever needed, then announce the change.
                this.SetShapeLineColor(value);

                //create an event that can be raised
                OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
                //tell the client what method to call to replicate the change
                e.RemoteSetMethod = "RemoteSetShapeLineColor";
                //give the client some params that can be passed to the method above
                e.PValue = value;
                //Invoke the event that gets trapped by shapeManager.
                OnShapePropChange(this, e);
            }
        }

        /// <summary>
        /// Call this from the client to replicate the change from the opposite client.
        /// </summary>
        /// <param name="c"></param>
        public void RemoteSetShapeLineColor(Color c)
        {
            // Applies the change without raising OnShapePropChange; raising it here would send the
            // change back to the peers and bounce it between clients.
            this.SetShapeLineColor(c);
        }

        private void SetShapeLineColor(Color c)
        {
            shapeLineColor = c;
            Invalidate();
        }

        #endregion
        #region ShapeType

        /// <summary>
        /// The width of the shape line.
        /// </summary>
        [Browsable(false)]
        [Category("Layout")]
        [Description("The type of this Function")]
        public int ShapeLineWidth
        {
            get { return shapeLineWidth; }
            // Applies the width locally, then announces it to peers under the name of the remote
            // setter.
            set
            {
                this.SetShapeLineWidth(value);

                OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
                e.RemoteSetMethod = "RemoteSetShapeLineWidth";
                e.PValue = value;
                OnShapePropChange(this, e);
            }
        }
        /// <summary>
        /// Entry point for peers; it must not raise OnShapePropChange or the change would echo
        /// back.
        /// </summary>
        public void RemoteSetShapeLineWidth(int i)
        {
            this.SetShapeLineWidth(i);
        }
        private void SetShapeLineWidth(int i)
        {
            shapeLineWidth = i;
            Invalidate();
        }
        #endregion
        #region Title

        /// <summary>
        /// The title of this block.
        /// </summary>
        [Category("Layout")]
        [Browsable(true)]
        [Description("The title of this Function")]
        public string Title
        {
            get { return title; }
            set
            {
                // The title setter always broadcasts; peers apply the change through
                // RemoteSetTitle, which does not broadcast again.
                this.SetTitleEvent(value);
            }
        }
        public void RemoteSetTitle(string s)
        {
            this.SetTitle(s);

            Invalidate();
        }
        /// <summary>
        /// Keeps the title field and the title TextControl in step, but does not repaint and does
        /// not notify peers.
        /// </summary>
        public void SetTitle(string s)
        {
            title = s;
            tct.Text = s;
        }
        /// <summary>
        /// The title TextControl is built with this method's name, so edits made in the control are
        /// set locally and then broadcast; renaming it breaks that link.
        /// </summary>
        public void SetTitleEvent(string s)
        {
            this.SetTitle(s);

            OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
            e.RemoteSetMethod = "RemoteSetTitle";
            e.PValue = s;
            OnShapePropChange(this, e);
        }
        #endregion
        #region Text

        /// <summary>
        /// The text of this block.
        /// </summary>
        [Category("Layout")]
        [Description("The title of this Function")]
        [Browsable(true)]
        public string Text
        {
            get { return text; }
            set
            {
                // The text setter always broadcasts; peers apply the change through RemoteSetText,
                // which does not broadcast again.
                this.SetTextEvent(value);                
            }
        }
        public void RemoteSetText(string s)
        {
            this.SetText(s);

            Invalidate();
        }
        /// <summary>
        /// Keeps the text field and the body TextControl in step, without repainting or notifying
        /// peers.
        /// </summary>
        public void SetText(string s)
        {
            text = s;
            tc.Text = s;
        }
        /// <summary>
        /// The body TextControl is built with this method's name, so edits in the control come back
        /// here and are broadcast to peers.
        /// </summary>
        public void SetTextEvent(string s)
        {
            this.SetText(s);

            OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
            e.RemoteSetMethod = "RemoteSetText";
            e.PValue = s;
            OnShapePropChange(this, e);
        }
        #endregion


        #endregion
        #region constructor

        /// <summary>
        /// Creates a new Note instance.
        /// </summary>
        public Note(Page s) : base(s)
        {
            pg = s;
            m_rectangle.Width = 150;
            m_rectangle.Height = 150;
            // Takes the size just set on m_rectangle (150 x 150), which becomes the base height
            // used by ChangeMinSize.
            blockSize = new Size(Width, Height);
            minSize = BlockSize;

            //set the default colors      
            this.shapeLineColor = Color.Black;
            this.shapeBrush = Brushes.Yellow;
            this.shapeColor = Color.Yellow;

            shapeLineWidth = 1;


            // Title strip: 7 px inset on each side, so for a 150 px note it is 136 px wide and 20
            // px high.
            tct = new TextControl(pg, new Rectangle(new Point(7, 7), new Size(Rectangle.Width - 14, 20)), this, "SetTitleEvent");
            tct.TextFont = new Font("Arial Narrow", 12);
            tct.TextFieldColor = ShapeColor;
            tct.StrAlignment = StringAlignment.Center;
            tct.StrTopAlignment = StringAlignment.Center;
            // Sets the control directly, so the title field stays unset until SetTitle runs.
            tct.Text = "Notizen";
            textControls.Add(tct);

            // Body area starts at y = 40, below the divider at y = 33; on a 150 x 150 note it is
            // 136 x 103 (150 - 47).
            tc = new TextControl(pg, new Rectangle(new Point(7, 40), new Size(Rectangle.Width - 14, Rectangle.Height - 47)), this, "SetTextEvent");
            tc.TextFont = new Font("Arial Narrow", 10);
            tc.TextFieldColor = ShapeColor;
            tc.StrAlignment = StringAlignment.Near;            
            tc.StrTopAlignment = StringAlignment.Near;
            tc.Text = "Hier schreiben...";
            textControls.Add(tc);

        }
        #endregion
        #region public methods
        /// <summary>
        /// This method will response when it is hit by the mouse.
        /// </summary>
        /// <param name="p">The mouse point.</param>
        /// <returns>If it is hit.</returns>
        public override bool Hit(Point p)
        {           
            // A 5 x 5 box at the pointer must lie fully inside the note, so points within 4 px of
            // the right or bottom edge do not count as a hit.
            Rectangle rect = new Rectangle(p, new Size(5, 5));
            return m_rectangle.Contains(rect);
        }

        public override void Paint(Graphics g)
        {
            this.DrawFigure(g);

            base.Paint(g);
        }
        public override void Invalidate()
        {
            // Recomputes layout and the minimum size before the base repaint, so the repaint uses
            // the current sizes.
            StructAttachedShapes();
            ChangeMinSize();
            base.Invalidate();
        }

        public override void Resize(int width, int height, bool RaiseEvent)
        {
            base.Resize(width, height, RaiseEvent);
            Invalidate();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Draw the figure.
        /// </summary>
        /// <param name="g">The GDI+ Graphics object.</param>
        private void DrawFigure(Graphics g)
        {
            // Both text areas are rebuilt from the current size on every paint, so after a resize
            // they track the new width and height.
            tc.TextRect = new Rectangle(new Point(7, 40), new Size(Rectangle.Width - 14, Rectangle.Height - 47));
            tct.TextRect = new Rectangle(new Point(7, 7), new Size(Rectangle.Width - 14, 20));
            
            ExtendedGraphics egs = new ExtendedGraphics(g);

            Rectangle rect = m_rectangle;

            Rectangle r;

            // Black at alpha 50 gives a faint shadow, offset 5 px down and to the right, under the
            // note body.
            Brush shadowbrush = new SolidBrush(Color.FromArgb(50, Color.Black.R, Color.Black.G, Color.Black.B));
        
            // shadow
            r = new Rectangle(rect.X + 5, rect.Y + 5, rect.Width, rect.Height);
            egs.FillRoundRectangle(shadowbrush, r.X, r.Y, r.Width, r.Height, 20);
            shadowbrush.Dispose();

        
            // rectangle
            r = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
            using (Brush shapeFill = new SolidBrush(shapeColor))
                egs.FillRoundRectangle(shapeFill, r.X, r.Y, r.Width, r.Height, 20);

            //outline
            Pen p = new Pen(shapeLineColor, shapeLineWidth);
            egs.DrawRoundRectangle(p, r.X, r.Y, r.Width, r.Height, 20);
            p.Dispose();

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
       
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Near;
            drawFormat.LineAlignment = StringAlignment.Near;

            // Divider between the title and the body, inset 10 px from each side.
            g.DrawLine(Pens.Black, new Point(r.X + 10, r.Y + 33), new Point(r.X + r.Width - 10, r.Y + 33));

  
            //draw the "in edit" gizmo if it's up.
            if (isRemoteSelected)
            {
                // 30 x 30 badge in the bottom-right corner, shown while another user is editing
                // this shape.
                egs.FillRoundRectangle(Brushes.Orange, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, 10);
                using (Pen redPen = new Pen(Color.Red, 3))
                    egs.DrawRoundRectangle(redPen, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, 10);
                mainFont = new Font("Wingdings", 16, FontStyle.Bold);
                // Draws the glyph for "I" in the Wingdings symbol font, not a letter.
                g.DrawString("I", mainFont, Brushes.Red, m_rectangle.Right - 27, m_rectangle.Bottom - 25, drawFormat);
                mainFont.Dispose();
            }
            drawFormat.Dispose();

        }

        /// <summary>
        /// Arrange the sizes and the rects of the attached shapes.
        /// </summary>
        private void StructAttachedShapes()
        {
        }


        /// <summary>
        /// Change the minSize of this block.
        /// Rely on the sizes of the attached shapes.
        /// </summary>
        public override void ChangeMinSize()
        {


            // Minimum height is 20 plus the height of every attached shape, but never less than
            // the 150 px base height.
            minSize.Height = 20;
            foreach (ShapeBase shape in this.attachedShapes)
            {
                minSize.Height += shape.Height;
            }
            if (minSize.Height < blockSize.Height)
                minSize.Height = blockSize.Height;
        }

        /// <summary>
        /// This method will be called when another block is dragged in.
        /// </summary>
        /// <param name="hitShape">The selected block.</param>
        /// <param name="p">The mouse point.</param>
        /// <returns>If the dragin-block has been accepted.</returns>
        public override bool DragIn(ShapeBase selectedShape, ShapeBase hitShape, Point pt)
        {

            // Notes never accept a shape dragged into them.
            return false;
        }

        /// <summary>
        /// This method will be called when the block is changed.
        /// </summary>
        /// <param name="p">The mouse point.</param>
        public override void DragOut(ShapeBase selectedShape, Point p)
        {
        }

        /// <summary>
        /// This method will response for the doubleclick of mouse.
        /// </summary>
        public override void DoubleClick(Point p)
        {
            base.DoubleClick(p);
        }

        public override void Click()
        {
            base.Click();
        }
        #endregion

    }

    
}
