/*
 * Draws a fixed 140 by 30 rounded block with a shadow, a coloured 40-pixel tab holding the title
 * text, and the main text to its right. The tab is green for Input and red for Output while
 * selected, and grey otherwise. Each property setter applies the value locally and then raises
 * OnShapePropChange, naming a RemoteSet method and passing the value. The receiver calls that
 * RemoteSet method, which applies the value without raising the event again. When the block is
 * selected and attached to a Box, a hit test near its upper-right or lower-right corner asks that
 * Box to move the block one position up or down.
 */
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
    public class IO : ShapeBase
    {
        #region private members
        /// <summary>
        /// The type of IO.
        /// </summary>
        public IOTypes type = IOTypes.Input;
        /// <summary>
        /// DrawFigure overwrites this on every paint (black when selected, grey otherwise), so a
        /// value set through ShapeLineColor only lasts until the next paint.
        /// </summary>
        protected Color shapeLineColor;
        
        protected int shapeLineWidth;
        /// <summary>
        /// Created and disposed inside DrawFigure on each paint; no font is kept between paints.
        /// </summary>
        protected Font titleFont;
        protected Color titleColor;
        protected Font mainFont;
        #endregion
        #region properties
        #region ShapeType

        /// <summary>
        /// The type of this block.
        /// </summary>
        [Browsable(true)]
        [Category("Layout")]
        [Description("The type of this IO")]
        public IOTypes Type
        {
            get { return type; }
            set
            {
                // The value is applied before the event is raised, so the local block is already
                // redrawn when listeners replicate the change.
                this.SetShapeType(value);

                OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
                // Receivers call the method named here with PValue as its argument; the name must
                // match the public method below.
                e.RemoteSetMethod = "RemoteSetType";
                e.PValue = value;
                OnShapePropChange(this, e);
            }
        }
        /// <summary>
        /// Applies the value without raising OnShapePropChange, so a replicated change is not
        /// announced again.
        /// </summary>
        public void RemoteSetType(IOTypes ft)
        {
            this.SetShapeType(ft);
        }
        private void SetShapeType(IOTypes ft)
        {
            type = ft;
            Invalidate();
        }
        #endregion
        #region ShapeLineColor
        /// <summary>
        /// The shape line color.
        /// </summary>
        [Category("Layout")]
        [Description("The type of this Box")]
        [Browsable(false)]
        public Color ShapeLineColor
        {
            get { return shapeLineColor; }
            set
            {
                this.SetShapeLineColor(value);

                OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
                e.RemoteSetMethod = "RemoteSetShapeLineColor";
                e.PValue = value;
                OnShapePropChange(this, e);
            }
        }
        public void RemoteSetShapeLineColor(Color c)
        {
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
            set
            {
                this.SetShapeLineWidth(value);

                OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
                e.RemoteSetMethod = "RemoteSetShapeLineWidth";
                e.PValue = value;
                OnShapePropChange(this, e);
            }
        }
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
        #endregion
        #region constructor

        /// <summary>
        /// Creates a new IO instance.
        /// </summary>
        public IO(Page pg)
            : base(pg)
        {
            // The default size is 140 by 30. blockSize and minSize are taken from the size once
            // the rectangle has been set.
            m_rectangle.Width = 140;
            m_rectangle.Height = 30;
            blockSize = new Size(Width, Height);
            minSize = BlockSize;

            //set the default colors      
            this.shapeLineColor = Color.White;
            this.shapeBrush = Brushes.SteelBlue;
            this.shapeColor = Color.White;

            shapeLineWidth = 2;

            // The block cannot be resized, so its 30-pixel height fixes where the tab, the texts
            // and the index zones appear.
            resizable = false;
            titleText = "0.0";
            mainText = "Address";


        }
        #endregion
        #region public methods

        /// <summary>
        /// Two 40 by 18 zones sit against the right edge: up covers Top-3 to Top+15, down covers
        /// Top+15 to Top+33. The zones meet but do not overlap, so at most one of them can fully
        /// contain r. Example: with Right=240 and Top=100, the rect (220,105,5,5) lies inside the
        /// up zone, so the Box moves this block to index-1. The first index cannot move up and the
        /// last index cannot move down. The casts require the attached shape to be a Box.
        /// </summary>
        private void changeIndex(Rectangle r)
        {
            Rectangle upRect = new Rectangle(new Point(this.m_rectangle.Right - 40, this.m_rectangle.Top - 3), new Size(40, 18));
            Rectangle downRect = new Rectangle(new Point(this.m_rectangle.Right - 40, this.m_rectangle.Top + 15), new Size(40, 18));
            if (upRect.Contains(r) && this.attachedToShapeIndex != 0)
            {
                Box box = (Box)this.attachedToShape;
                box.ChangedIndex(this, this.attachedToShapeIndex - 1);
            }
            if (downRect.Contains(r) && this.attachedToShapeIndex != this.AttachedToShape.AttachedShapes.Count - 1)
            {
                Box box = (Box)this.attachedToShape;
                box.ChangedIndex(this, this.attachedToShapeIndex + 1);
            }
        }


        /// <summary>
        /// This method will response when it is hit by the mouse.
        /// </summary>
        /// <param name="p">The mouse point.</param>
        /// <returns>If it is hit.</returns>
        public override bool Hit(Point p)
        {
            // The hit counts only if this whole 5 by 5 square lies inside the block. Points within
            // the last four pixels of the right or bottom edge therefore miss.
            Rectangle rect = new Rectangle(p, new Size(5, 5));

            // Reordering happens as a side effect of hit testing. It applies only to a block that
            // is already selected and attached, and it happens before the hit result is returned.
            if (this.IsSelected && attachedToShape != null)
            {
                changeIndex(rect);
            }


            return m_rectangle.Contains(rect);
        }

        public override void Paint(Graphics g)
        {
            // The brush is reset before each paint, so the value set in the constructor is always
            // the one in effect.
            this.shapeBrush = Brushes.SteelBlue;

            this.DrawFigure(g);

            base.Paint(g);
        }
        public override void Invalidate()
        {
            base.Invalidate();
        }

        public override void Resize(int width, int height, bool RaiseEvent)
        {
            base.Resize(width, height, RaiseEvent);
            // Redraws after the base class has applied the new size.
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

            // Layers are painted back to front: shadow, fill, tab, outline, texts, glyphs, then
            // the remote-edit marker. Each layer covers the ones painted before it.
            ExtendedGraphics egs = new ExtendedGraphics(g);

            Rectangle rect = m_rectangle;

            Rectangle r;

            // Black at alpha 50 gives a translucent shadow, offset 5 pixels right and down.
            Brush shadowbrush = new SolidBrush(Color.FromArgb(50, Color.Black.R, Color.Black.G, Color.Black.B));
        
            // shadow
            r = new Rectangle(rect.X + 5, rect.Y + 5, rect.Width, rect.Height);
            egs.FillRoundRectangle(shadowbrush, r.X, r.Y, r.Width, r.Height, 10);
            shadowbrush.Dispose();

        
            // rectangle
            r = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
            using (Brush shapeFill = new SolidBrush(shapeColor))
                egs.FillRoundRectangle(shapeFill, r.X, r.Y, r.Width, r.Height, 10);

            Color c1, c2;

            // Selection decides the colour family. The IO type only matters while the block is
            // selected.
            if (this.isSelected)
            {
                if (this.type == IOTypes.Input)
                {
                    c1 = Color.FromArgb(0, 153, 0);
                    c2 = Color.FromArgb(102, 255, 102);
                }
                else
                {
                    c1 = Color.FromArgb(165, 0, 33);
                    c2 = Color.FromArgb(255, 0, 0);
                }
            }
            else
            {
                c1 = Color.FromArgb(90, 90, 90);
                c2 = Color.FromArgb(190, 190, 190);
            }
           
            // The gradient runs at 10 degrees across the 40-pixel tab.
            r = new Rectangle(rect.X, rect.Y, 40, rect.Height);
            Brush blackwhitebrush = new System.Drawing.Drawing2D.LinearGradientBrush(r, c1, c2, 10);
            egs.FillRoundRectangle(blackwhitebrush, r.X, r.Y, r.Width, r.Height, 9);
            // This plain rectangle over x+30 to x+40 squares off the tab's right side, so only its
            // left corners stay rounded against the block outline.
            egs.Graphics.FillRectangle(blackwhitebrush, r.X + 30, r.Y, 10, r.Height);
            blackwhitebrush.Dispose();


            //outline
            if (this.isSelected)
            {
                shapeLineColor = Color.Black;
            }
            else
            {
                shapeLineColor = Color.FromArgb(90, 90, 90);
            }
            Pen p = new Pen(shapeLineColor, shapeLineWidth);
            egs.DrawRoundRectangle(p, m_rectangle.X, m_rectangle.Y, m_rectangle.Width, m_rectangle.Height, 10);
            p.Dispose();


            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Far;
            drawFormat.LineAlignment = StringAlignment.Near;
            titleFont = new Font("Arial Narrow", 14, FontStyle.Bold);
            // The title is right-aligned at the top of the 40-pixel tab, shifted 5 pixels down.
            g.DrawString(titleText, titleFont, Brushes.Black, new Rectangle(new Point(m_rectangle.X , m_rectangle.Y + 5), new Size(40, m_rectangle.Height)), drawFormat);
            titleFont.Dispose();
            drawFormat.Dispose();

            StringFormat drawFormat2 = new StringFormat();
            drawFormat2.Alignment = StringAlignment.Near;
            drawFormat2.LineAlignment = StringAlignment.Far;
            mainFont = new Font("Arial Narrow", 10);
            // The main text starts 42 pixels in, just past the tab, and is 50 pixels narrower than
            // the block. It is bottom-aligned in a box shifted 5 pixels up, so for a 30-pixel
            // block its baseline sits near Y+25.
            g.DrawString(mainText, mainFont, Brushes.Black, new Rectangle(new Point(m_rectangle.X + 42, m_rectangle.Y - 5), new Size(m_rectangle.Width - 50, m_rectangle.Height)), drawFormat2);
            mainFont.Dispose();

         
            
            // These glyphs are drawn under the same condition Hit uses to call changeIndex, 25
            // pixels from the right edge inside the 40-pixel zones.
            if (this.isSelected && attachedToShape != null)
            {
                mainFont = new Font("Webdings", 16, FontStyle.Bold);
                // drawFormat2 is reused for the glyphs, so it is disposed only after the last
                // DrawString.
                drawFormat2.Alignment = StringAlignment.Near;
                drawFormat2.LineAlignment = StringAlignment.Near;
                g.DrawString("5", mainFont, Brushes.Gray, m_rectangle.Right - 25, m_rectangle.Top, drawFormat2);
                g.DrawString("6", mainFont, Brushes.Gray, m_rectangle.Right - 25, m_rectangle.Bottom - 20, drawFormat2);
                mainFont.Dispose();
            }
            

            //draw the "in edit" gizmo if it's up.
            if (isRemoteSelected)
            {
                // This 30 by 30 marker covers the bottom-right corner; on a 30-pixel block it
                // spans the full height.
                egs.FillRoundRectangle(Brushes.Orange, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, 10);
                using (Pen redPen = new Pen(Color.Red, 3))
                    egs.DrawRoundRectangle(redPen, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, 10);
                mainFont = new Font("Wingdings", 16, FontStyle.Bold);
                drawFormat2.Alignment = StringAlignment.Near;
                drawFormat2.LineAlignment = StringAlignment.Near;
                g.DrawString("I", mainFont, Brushes.Red, m_rectangle.Right - 27, m_rectangle.Bottom - 25, drawFormat2);
                mainFont.Dispose();
            }
            drawFormat2.Dispose();


        }




        /// <summary>
        /// Stacks attached shapes down the right edge, starting 20 pixels below the top with no
        /// gap, and grows Height whenever a shape would overrun it. Example: two 30-pixel shapes
        /// land at Top+20 and Top+50, and Height grows to 80.
        /// </summary>
        private void StructAttachedShapes()
        {
            int count = attachedShapes.Count;
            int space = 0;
            int top = 20;
            int newTop = 0;
            foreach (ShapeBase shape in this.attachedShapes)
            {
                if (base.Height < newTop + top + space + shape.Height)
                {
                    base.Height = newTop + top + space + shape.Height;
                }
                shape.MoveTo(new Point(Rectangle.Right, Rectangle.Top + top + newTop));
                newTop += shape.Height + space;
            }
        }


        /// <summary>
        /// Change the minSize of this block.
        /// Rely on the sizes of the attached shapes.
        /// </summary>
        public override void ChangeMinSize()
        {


            // The minimum height is 20 plus the sum of the attached shapes' heights, never less
            // than blockSize.Height. Example: with blockSize height 30 and no attached shapes, 20
            // is raised to 30; with two 30-pixel shapes attached it becomes 80.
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

            // Always rejects a dragged-in shape, so nothing can be attached to this block by
            // dragging.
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
        /// A double-click does nothing and does not call the base implementation.
        /// </summary>
        public override void DoubleClick(Point p)
        {
          
        }

        #endregion




    }

    #region public types
    /// <summary>
    /// types of IO.
    /// </summary>
    public enum IOTypes { Input, Output };
    #endregion
}
