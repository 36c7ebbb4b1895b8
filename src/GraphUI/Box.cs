/*
 * Draws a rounded box made of a drop shadow, a white body, a gradient title band and a border,
 * with title and description text controls and one connector at each edge midpoint. The box
 * collects attached shapes whose ToString text is "GraphUI.IO", stacks them down its right side,
 * and grows its height to fit them. Setting Title, Text or ShapeLineWidth applies the value
 * locally and raises OnShapePropChange with the name of a RemoteSet method and the value. Those
 * RemoteSet methods apply the same change without raising the event. Invalidate restacks attached
 * shapes and recomputes minSize before the base runs. Resize calls base.Invalidate, which skips
 * that step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Extended;
using System.Drawing.Drawing2D;
using GraphLibrary;

namespace GraphUI
{ 
    public class Box : ShapeBase
    {

            #region Klassenvariablen

            /// <summary>
            /// Used as the corner radius of the shadow, body, border and remote marker. It is also
            /// passed as the gradient angle of the title band.
            /// </summary>
            protected int boxCornerRadius = 10; // Standardwert

            #region TextControls

            /// <summary>
            /// Both controls are added to textControls in the constructor. DrawFigure resets their
            /// TextRect on every paint, so they follow the current width and height.
            /// </summary>
            TextControl boxTCTitle;
            TextControl boxTCText;

            #endregion



            //---------------Title
            private string title;
            //---------------Text
            private string text;
            //---------------SimpleRectangle
            protected int shapeLineWidth;
            protected Font titleFont;
            protected Color titleColor;
            /// <summary>
            /// Set and disposed inside the remote-marker block of DrawFigure, so after a paint it
            /// refers to a disposed font.
            /// </summary>
            protected Font mainFont;

            protected Connector cBottom;
            protected Connector cLeft;
            protected Connector cRight;
            protected Connector cTop;

            #endregion

            #region Properties

            /// <summary>
            /// The setter applies the value, then raises OnShapePropChange naming
            /// RemoteSetShapeLineWidth. Browsable(false) keeps it out of a property grid.
            /// </summary>
            [Description("The type of this Function"),
            Category("Layout")]
            [Browsable(false)]
            public int ShapeLineWidth
            {
             get { return shapeLineWidth; }
             set 
             { 
               SetShapeLineWidth(value); 
               OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
               e.RemoteSetMethod = "RemoteSetShapeLineWidth";
               e.PValue = value;
               OnShapePropChange(this, e);
             }
            }

            /// <summary>
            /// Applies the width without raising the change event. SetShapeLineWidth invalidates,
            /// so the border is redrawn at the new pen width.
            /// </summary>
            public void RemoteSetShapeLineWidth(int i)
            {
                SetShapeLineWidth(i);
            }
            private void SetShapeLineWidth(int i)
            {
                shapeLineWidth = i;
                Invalidate();
            }

            /// <summary>
            /// Copies the state read back from isSelected after the base setter onto every attached
            /// shape, so attached shapes are selected and deselected together with the box.
            /// </summary>
            public override bool IsSelected
            {
                set 
                { 
                  base.IsSelected = value;

                  if (isSelected == true)
                  {
                     foreach (ShapeBase shape in attachedShapes)
                     {
                         shape.IsSelected = true;
                     }
                  }
                  else 
                  {
                      foreach (ShapeBase shape in attachedShapes)
                      {
                          shape.IsSelected = false;
                      }
                  }
  
                }
                get { return base.IsSelected; }
            }

            /// <summary>
            /// Every assignment goes through SetTitleEvent, so it always raises the change event.
            /// The title field starts null, while the control shows the constructor's default text
            /// until the first set.
            /// </summary>
            [Description("The title of this Function"),
            Category("Layout"), Browsable(true)]
            public string Title
            {
                get 
                {
                    return title; 
                }
                set 
                { 
                   SetTitleEvent(value); 
                   
                }

            }

            /// <summary>
            /// Unlike SetTitle, this also invalidates, so a remotely applied title is redrawn.
            /// </summary>
            public void RemoteSetTitle(string s)
            {
                SetTitle(s);
                Invalidate();
            }

            /// <summary>
            /// Keeps the title field and the title control in step. Nothing here invalidates or
            /// raises an event.
            /// </summary>
            public void SetTitle(String s)
            {
                title=s;
                boxTCTitle.Text = s;
            }

            /// <summary>
            /// Its name is the string the title TextControl is constructed with.
            /// </summary>
            public void SetTitleEvent(String s)
            {
                SetTitle(s);
                OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
                e.RemoteSetMethod="RemoteSetTitle";
                e.PValue=s;
                OnShapePropChange(this,e);
            }


            /// <summary>
            /// Same pattern as Title: the setter always raises the change event through
            /// SetTextEvent, and the text field is null until first set.
            /// </summary>
            [Description("The title of this Function"),
           Category("Layout"), Browsable(true)]
            public string Text
            {
                get 
                { 
                    return text; 
                }
                set 
                { 
                   SetTextEvent(value); 
                }

            }
  

            public void RemoteSetText(string s)
            {
                SetText(s);
                Invalidate();
            }

            public void SetText(String s)
            {
                text=s;
                boxTCText.Text = s;
            }

            public void SetTextEvent(String s)
            {
                SetText(s);
                OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
                e.RemoteSetMethod = "RemoteSetText";
                e.PValue = s;
                OnShapePropChange(this, e);
            }

            #endregion

            /// <summary>
            /// The box starts at 120x100. blockSize keeps that starting size as the lower bound
            /// that ChangeMinSize applies to minSize.
            /// </summary>
            public Box(Page s) : base(s)
            {
                m_rectangle.Width = 120;
                m_rectangle.Height = 100;
                blockSize = new Size(Width, Height);
                minSize = BlockSize;
                shapeBrush = Brushes.SteelBlue;
                shapeColor = Color.SteelBlue;
                shapeBorderColor = Color.Black;
                shapeLineWidth = 3;

 

                // Standardverbindungspunkte des SimpleRectangle erstellen und zur Liste hinzufügen

                cBottom = new Connector(s, this, new Point(m_rectangle.Left+m_rectangle.Width/2, m_rectangle.Bottom));
                cBottom.Name = "Bottom connector";
                connectors.Add(cBottom);
                cBottom.Orientation=Orientations.Bottom;

                cLeft = new Connector(s, this, new Point(m_rectangle.Left, m_rectangle.Top+m_rectangle.Height/2));
                cLeft.Name = "Left connector";
                connectors.Add(cLeft);
                cLeft.Orientation=Orientations.Left;

                cRight = new Connector(s, this, new Point(m_rectangle.Right, m_rectangle.Top+m_rectangle.Height/2));
                cRight.Name = "Right connector";
                connectors.Add(cRight);
                cRight.Orientation=Orientations.Right;

                cTop = new Connector(s, this, new Point(m_rectangle.Left+m_rectangle.Width/2, m_rectangle.Top));
                cTop.Name = "Top connector";
                connectors.Add(cTop);
                cTop.Orientation=Orientations.Top;

                #region Erstelle Text Controls

                // The title rect is inset 7 px with width Width-14 and height 20. The body rect
                // starts at y 40 with height Height-47, so a 120x100 box gives 106x20 and 106x53.
                boxTCTitle = new TextControl(s, new Rectangle(new Point(7,7), new Size(Rectangle.Width-14, 20)), this, "SetTitleEvent");
                boxTCTitle.TextFont = new Font("Arial Narrow", 14, FontStyle.Regular);
                boxTCTitle.TextFieldColor = ShapeColor;
                boxTCTitle.StrAlignment = StringAlignment.Center;
                boxTCTitle.StrTopAlignment = StringAlignment.Center;
                boxTCTitle.Text = "Funktion";
                textControls.Add(boxTCTitle);

                boxTCText = new TextControl(s, new Rectangle(new Point(7, 40), new Size(Rectangle.Width - 14, Rectangle.Height - 47)), this, "SetTextEvent");
                boxTCText.TextFont = new Font("Arial Narrow", 12, FontStyle.Regular);
                boxTCText.TextFieldColor = Color.White;
                boxTCText.StrAlignment = StringAlignment.Near;
                boxTCText.StrTopAlignment = StringAlignment.Near;
                boxTCText.Text = "Beschreibung...";
                textControls.Add(boxTCText);

                #endregion
            }

            /// <summary>
            /// Same 5x5 containment test as the rectangle shape, so the last 5 px at the right and
            /// bottom edges do not count as a hit.
            /// </summary>
            public override bool Hit(Point p)
            {
                Rectangle r= new Rectangle(p,new Size(5,5));
                return m_rectangle.Contains(r);
            }


            public override void Paint(Graphics g)
            {
              DrawFigure(g);
              base.Paint(g); // Zeichnet überflüssige Textcontrols zuletzt

            }


            /// <summary>
            /// Restacking comes first because it may raise Height. minSize is then rebuilt from the
            /// current attached shapes before the base invalidation.
            /// </summary>
            public override void Invalidate()
            {
                StructAttachedShapes();
                ChangeMinSize();
                base.Invalidate();
            }

            /// <summary>
            /// Calls base.Invalidate directly, so a resize neither restacks attached shapes nor
            /// recomputes minSize until the next Invalidate.
            /// </summary>
            public override void Resize(int width, int height, bool RaiseEvent)
            {
                base.Resize(width, height, RaiseEvent);
                base.Invalidate();
            }


            /// <summary>
            /// Moves an attached item to a new position and renumbers every item so
            /// AttachedToShapeIndex equals its list position. Only the moved item is left selected.
            /// </summary>
            public void ChangedIndex(ShapeBase selectedShape,int index)
            {
                // Change Index
               attachedShapes.Remove(selectedShape);
               // The index refers to the list after removal. For example, moving A to 2 in [A,B,C]
               // gives [B,C,A], and the loop then numbers them 0, 1, 2.
               attachedShapes.insertShapeAt(selectedShape, index);
                                        
               foreach (ShapeBase sB in attachedShapes)
               {
                   sB.AttachedToShapeIndex = attachedShapes.getShapeIndex(sB);
                   sB.IsSelected = false;  
               }
            
               selectedShape.IsSelected = true;

               Invalidate();
                   
            }
                               
            /// <summary>
            /// Layers are painted back to front: shadow, white body, title band, border, remote
            /// marker. The connectors are moved to the edge midpoints on every paint, so they track
            /// m_rectangle even when Resize was not called.
            /// </summary>
            private void DrawFigure(Graphics g)
            {
                //Move TextRect to right position
                boxTCTitle.TextRect = new Rectangle(new Point(7, 7), new Size(Rectangle.Width - 14, 20));
                boxTCText.TextRect = new Rectangle(new Point(7, 40), new Size(Rectangle.Width - 14, Rectangle.Height - 47));

                ExtendedGraphics exg = new ExtendedGraphics(g);
                Rectangle r = m_rectangle;

                #region Erzeuge Schatten

                Rectangle shadowRect;
                // Black at alpha 50, offset 5 px right and down. The body drawn next covers it
                // except for that offset strip.
                Brush brush = new SolidBrush
                     (
                        (Color.FromArgb
                            (
                            50,
                            Color.Black.R,
                            Color.Black.G,
                            Color.Black.B
                            ))
                     );
                
                //move rectangle a little
                shadowRect = new Rectangle( r.X + 5, r.Y + 5, r.Width, r.Height);
                
                //draw shadow
                exg.FillRoundRectangle(brush, shadowRect.X, shadowRect.Y, shadowRect.Width, shadowRect.Height, boxCornerRadius);
                brush.Dispose();

                #endregion

                #region Erzeuge weissen Hintergrund

                shadowRect = new Rectangle(r.X, r.Y, r.Width, r.Height);
                
                //draw white background
                exg.FillRoundRectangle(Brushes.White, shadowRect.X, shadowRect.Y, shadowRect.Width, shadowRect.Height, boxCornerRadius);

                #endregion

                #region Färbe Titelleiste

                Color color1 = new Color();
                Color color2 = new Color();

                // When selected, the gradient runs from the opaque shape colour to a lighter tone
                // with 110 added to each channel. Channels above 145 go straight to 255, keeping
                // the sum within a byte: R 100 becomes 210, R 150 becomes 255.
                if (isSelected)
                {
                    color1 = Color.FromArgb(shapeColor.R, shapeColor.G, shapeColor.B);

                    int tempR, tempG, tempB;
                    if (ShapeColor.R > 145)
                        tempR = 255;
                    else
                        tempR = ShapeColor.R + 110;
                    if (ShapeColor.G > 145)
                        tempG = 255;
                    else
                        tempG = ShapeColor.G + 110;
                    if (ShapeColor.B > 145)
                        tempB = 255;
                    else
                        tempB =ShapeColor.B + 110;


                    // Färbt die obere Titel Leiste in Ausnahmefällen hell (Verlaufseffekt)
                  
                    color2 = Color.FromArgb(tempR, tempG, tempB);
                }
                else
                {
                    color1 = Color.FromArgb(90, 90, 90);
                    color2 = Color.FromArgb(190, 190, 190);
                }

                shadowRect = new Rectangle(r.X, r.Y, r.Width, r.Height);
                // The title band is a 30 px rounded rectangle with radius 8. The square fill below
                // covers y+20 to y+35 to square off its lower corners, so the band ends 35 px
                // down.
                Brush titleLinearGradientBrush = new LinearGradientBrush(shadowRect, color1, color2, boxCornerRadius);
                exg.FillRoundRectangle(titleLinearGradientBrush, shadowRect.X, shadowRect.Y, shadowRect.Width, 30, 8);
                // Fills the lower half of the title rectangle wiht a sharp angle
                exg.Graphics.FillRectangle(titleLinearGradientBrush, shadowRect.X, shadowRect.Y + 20, shadowRect.Width, 15);
                titleLinearGradientBrush.Dispose();

                #endregion

                #region Zeichne Rahmenlinien

                // shapeBorderColor is overwritten on every paint from the selection state,
                // replacing the constructor value or any earlier assignment.
                if (isSelected)
                {
                    shapeBorderColor = Color.Black;
                }
                else
                {
                    shapeBorderColor = Color.FromArgb(90, 90, 90);
                }

                using (Pen borderPen = new Pen(shapeBorderColor, shapeLineWidth))
                    exg.DrawRoundRectangle(borderPen, shadowRect.X, shadowRect.Y, shadowRect.Width, shadowRect.Height, boxCornerRadius);

                #endregion

                // Stays set on g for the rest of this paint, including the marker text and the
                // drawing done in base.Paint.
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                #region Remote selection marker

                // Adds a 30x30 orange rounded square with a red border and a Wingdings glyph in
                // the bottom-right corner of the box.
                if (isRemoteSelected)
                {
                    StringFormat strFmt = new StringFormat();
                    strFmt.Alignment = StringAlignment.Near;
                    strFmt.LineAlignment = StringAlignment.Near;
                    exg.FillRoundRectangle(Brushes.Orange, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, boxCornerRadius);
                    using (Pen redPen = new Pen(Color.Red, 3))
                        exg.DrawRoundRectangle(redPen, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, boxCornerRadius);
                    mainFont = new Font("Wingdings", 16, FontStyle.Bold);
                    g.DrawString("I", mainFont, Brushes.Red, m_rectangle.Right - 27, m_rectangle.Bottom - 25, strFmt);
                    mainFont.Dispose();
                    strFmt.Dispose();

                }

                #endregion
 
                //Connectors always in center of the figure
                #region Connector Positions

                cBottom.MoveTo(new Point(m_rectangle.Left + m_rectangle.Width / 2, m_rectangle.Bottom));
                cLeft.MoveTo(new Point(m_rectangle.Left, m_rectangle.Top + m_rectangle.Height / 2));
                cRight.MoveTo(new Point(m_rectangle.Right, m_rectangle.Top + m_rectangle.Height / 2));
                cTop.MoveTo(new Point(m_rectangle.Left + m_rectangle.Width / 2, m_rectangle.Top));

                #endregion

                
            }

            /// <summary>
            /// Stacks attached shapes from 40 px below the top, 3 px right of the box, with a 5 px
            /// gap between them. Height only grows. For example, shapes 30 and 20 high sit at
            /// Top+40 and Top+75, and require a height of at least 75, then 100.
            /// </summary>
            private void StructAttachedShapes()
            {
                int minHeight = 5; // Zwischenraum zwischen den Anhängsel GADIA-Figuren 
                int boxTitleHeight = 40;
                int i = 0;
                int attachLineWidth = 3;

                // Moves attached shapes into the correct position
                foreach (ShapeBase t in attachedShapes)
                {
                        
                        if(Height  < i+boxTitleHeight+minHeight+t.Height)
                        {
                            Height = i + boxTitleHeight + minHeight + t.Height;
                        }
                         t.MoveTo(new Point(Rectangle.Right+attachLineWidth, Rectangle.Top + boxTitleHeight + i));
                         i = i + t.Height + minHeight;
                }
            }

            /// <summary>
            /// minSize.Height is 40 plus each attached height plus 5, but never below
            /// blockSize.Height. For example, shapes 30 and 20 give 40+35+25=100. The width of
            /// minSize is left unchanged.
            /// </summary>
            public override void ChangeMinSize()
            {
                minSize.Height = 40; // (Box_TITLE_HEIGHT + BOXEMPTYSPAARCE)
               
                foreach (ShapeBase attShape in attachedShapes)
                {
                    minSize.Height = minSize.Height + attShape.Height + 5;
                }

                if (minSize.Height < blockSize.Height)
                    minSize.Height = blockSize.Height;

            }

            /// <summary>
            /// The shape is appended before it is removed from any previous owner, which is then
            /// invalidated. Its index is taken from its new list position, which is the last. The
            /// method returns true only when the shape was taken.
            /// </summary>
            public override bool DragIn(ShapeBase selectedShape, ShapeBase hitShape ,Point pt)
            {
                if (selectedShape.ToString() == ("GraphUI.IO"))
                {
                    attachedShapes.Add(selectedShape);
                    if (selectedShape.AttachedToShape != null)
                    {
                        selectedShape.AttachedToShape.AttachedShapes.Remove(selectedShape);
                        selectedShape.AttachedToShape.Invalidate();
                    }
                    selectedShape.AttachedToShape = this;
                    selectedShape.AttachedToShapeIndex = attachedShapes.getShapeIndex(selectedShape);
                    ChangeMinSize();
                    Invalidate();
                    return true;
                }
                else
                    return false;
                
                        
            }
            public override void DragOut(ShapeBase selectedShape, Point p)
            {
                // The shape is detached only when the point is above, below or left of the box, or
                // beyond Right plus the shape's width. With Right 220 and width 50, X up to 270
                // keeps it attached.
                if (p.X > (this.Rectangle.Right + selectedShape.Rectangle.Width) || p.X < this.Rectangle.Left || p.Y > this.Rectangle.Bottom || p.Y < this.Rectangle.Top)
                {
                    attachedShapes.Remove(selectedShape);
                    selectedShape.AttachedToShape = null;
                    // The items left are renumbered, so their arrows reorder from the right place.
                    foreach (ShapeBase sB in attachedShapes)
                        sB.AttachedToShapeIndex = attachedShapes.getShapeIndex(sB);
                    ChangeMinSize();
                }
                // Runs whether or not the shape was detached, so the remaining shapes are
                // restacked and the height is rechecked either way.
                Invalidate();
                 
                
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
