/*
 * Draws a resizable cloud figure with an editable text box inset 7 pixels on each side. Every
 * title change goes through SetTitleEvent, which stores the text and raises OnShapePropChange
 * carrying "RemoteSetTitle" and the value. RemoteSetTitle applies a value without raising the
 * event and then invalidates.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.ComponentModel;
using GraphLibrary;
namespace GraphUI
{
   public class Cloud:ShapeBase
   {
      private string title;
      TextControl tc;
      [Category("Layout"), Description("The title of this Function"), Browsable(true)]
      public string Title
      {
         get { return title; }
         set
         {
            // Routing through SetTitleEvent means every assignment to Title also raises the change
            // event.
            SetTitleEvent(value);
         }
      }
      public void RemoteSetTitle(string s)
      {
         // Unlike SetTitleEvent, this raises no OnShapePropChange.
         SetTitle(s);
         Invalidate();
      }
      public void SetTitle(string s)
      {
         // Keeps the field and the text box in step; tc is only set in the constructor, so it must
         // have run first.
         title = s;
         tc.Text = s;
      }
      public void SetTitleEvent(string s)
      {
         SetTitle(s);
         OnShapePropChangeEventArgs e = new OnShapePropChangeEventArgs();
         // The event names the method and value so the receiver can replay the change through
         // RemoteSetTitle.
         e.RemoteSetMethod = "RemoteSetTitle";
         e.PValue = s;
         OnShapePropChange(this, e);
      }
      public Cloud(Page p)
         : base(p)
      {
         this.m_rectangle.Width = 200;
         this.m_rectangle.Height = 140;
         shapeBrush = Brushes.White;
         shapeColor = Color.White;
         resizable = true;
         // The text box is inset 7 pixels on each side, so at the default 200x140 it is 186x126.
         this.tc = new TextControl(p,new Rectangle(new Point(7, 7),new Size(this.Rectangle.Width -14,this.Rectangle.Height-14)),this,"SetTitleEvent");
         this.tc.TextFont = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular);
         this.tc.TextFieldColor = this.ShapeColor;
         this.tc.StrAlignment = System.Drawing.StringAlignment.Center;
         this.tc.StrTopAlignment = System.Drawing.StringAlignment.Center;
         this.tc.Text = "Hier schreiben...";
         
         this.textControls.Add(this.tc);
      }
      public override bool Hit(Point p)
      {
         // The whole 5x5 square starting at p must lie inside, so with Left 0 and Width 200, x 195
         // hits but x 196 misses.
         Rectangle r = new Rectangle(p, new Size(5, 5));
         return m_rectangle.Contains(r);
      }
     
      public override void Paint(Graphics g)
      {
         
         drawFigure(g);
         base.Paint(g);
      }
      public override void Invalidate()
      {
         base.Invalidate();
      }
      public override void Resize(int width, int height, bool RaiseEvent)
      {

         base.Resize(width, height, RaiseEvent);
         Invalidate();
      }
      private void drawFigure(Graphics g)
      {
         // Recomputed on every paint so the text box follows Resize.
         this.tc.TextRect = new Rectangle(new Point(7, 7), new Size(this.Rectangle.Width - 14, this.Rectangle.Height - 14));
         System.Drawing.Extended.ExtendedGraphics eGraphics = new System.Drawing.Extended.ExtendedGraphics(g);
         Rectangle r = m_rectangle;
         Rectangle r1;
         Pen p = new Pen(Color.Red, 4);
          // Each lobe is half the width and 10/14 of the height. Offsets are scaled by /200 and
          // /140, so at the default size they are plain pixels; the second lobe sits at +71, +5.
          r1 = new Rectangle(r.Left + r.Width/8, r.Top, r.Width / 2, r.Height*10/14);
         g.DrawEllipse(p,r1);g.FillEllipse(shapeBrush,r1);
         r1 = new Rectangle(r.Left +r.Width*71/200 , r.Top+r.Height*5/140, r.Width / 2, r.Height * 10 / 14);
         g.DrawEllipse(p,r1);g.FillEllipse(shapeBrush,r1);
         r1 = new Rectangle(r.Left +r.Width*101/200 , r.Top+r.Height*21/140, r.Width / 2, r.Height * 10 / 14);
         g.DrawEllipse(p,r1);g.FillEllipse(shapeBrush,r1);
         r1 = new Rectangle(r.Left + r.Width*49/200, r.Top+r.Height*39/140, r.Width / 2, r.Height * 10 / 14);
         g.DrawEllipse(p,r1);g.FillEllipse(shapeBrush,r1);
         r1 = new Rectangle(r.Left, r.Top+r.Height*29/140, r.Width / 2, r.Height * 10 / 14);
         g.DrawEllipse(p,r1);g.FillEllipse(shapeBrush,r1);
         p.Dispose();
         // This borderless fill covers the inner parts of the lobe outlines; at the default size
         // it is 148x116 at +27, +12.
         r1 = new Rectangle(r.Left + r.Width*27/200, r.Top+r.Height*12/140, r.Width *148/200, r.Height * 116/140);
         g.FillEllipse(shapeBrush,r1);
         
         StringFormat st;
         // mainText is centred in the inner ellipse and drawn only when it is not empty.
         if (mainText != string.Empty)
         {
            st = new StringFormat();
            st.Alignment = StringAlignment.Center;
            st.LineAlignment = StringAlignment.Center;
            g.DrawString(mainText, font, Brushes.Black, r1, st);
            st.Dispose();
         }
         StringFormat s;
         Font f;
         // When remote-selected, a 30x30 orange rounded square with a red border and a red glyph
         // is drawn in the bottom-right corner.
         if (isRemoteSelected)
         {
            s = new StringFormat();
            s.Alignment = StringAlignment.Near;
            s.LineAlignment = StringAlignment.Near;
            eGraphics.FillRoundRectangle(Brushes.Orange, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, 10);
            using (Pen redPen = new Pen(Color.Red, 3))
               eGraphics.DrawRoundRectangle(redPen, m_rectangle.Right - 30, m_rectangle.Bottom - 30, 30, 30, 10);

            f = new Font("Wingdings", 16, FontStyle.Bold);
            g.DrawString("I", f, Brushes.Red, m_rectangle.Right - 27, m_rectangle.Bottom - 25, s);
            f.Dispose();
            s.Dispose();
         }
      }
   }
}
