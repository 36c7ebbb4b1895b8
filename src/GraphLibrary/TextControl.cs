using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GraphLibrary
{
	/// <summary>
	/// A text field of a shape. Its rectangle is relative to the shape. An edit box over the field
	/// changes it; the new text goes to the shape's method named in the constructor.
	/// </summary>
	public class TextControl
	{
		#region Klassenvariablen

		private Page m_page;
		private ShapeBase m_shape;
		private string m_methodName;
		private Rectangle m_textRect;
		private string m_text = "";
		private Font m_textFont = new Font("Arial Narrow", 10);
		private Color m_textFieldColor = Color.White;
		private StringAlignment m_strAlignment = StringAlignment.Near;
		private StringAlignment m_strTopAlignment = StringAlignment.Near;
		private EditBox m_editBox;

		#endregion

		#region Eigenschaften

		public string Text
		{
			get { return m_text; }
			set { m_text = value == null ? "" : value; }
		}

		public Font TextFont
		{
			get { return m_textFont; }
			set { m_textFont = value; }
		}

		public Color TextFieldColor
		{
			get { return m_textFieldColor; }
			set { m_textFieldColor = value; }
		}

		public StringAlignment StrAlignment
		{
			get { return m_strAlignment; }
			set { m_strAlignment = value; }
		}

		public StringAlignment StrTopAlignment
		{
			get { return m_strTopAlignment; }
			set { m_strTopAlignment = value; }
		}

		public Rectangle TextRect
		{
			get { return m_textRect; }
			set { m_textRect = value; }
		}

		/// <summary>
		/// The field in page coordinates.
		/// </summary>
		public Rectangle AbsoluteRect
		{
			get { return new Rectangle(m_shape.Rectangle.X + m_textRect.X, m_shape.Rectangle.Y + m_textRect.Y, m_textRect.Width, m_textRect.Height); }
		}

		#endregion

		public TextControl(Page page, Rectangle rect, ShapeBase shape, string methodName)
		{
			m_page = page;
			m_textRect = rect;
			m_shape = shape;
			m_methodName = methodName;
		}

		#region Methoden

		public void Paint(Graphics g)
		{
			Rectangle r = AbsoluteRect;
			StringFormat format = new StringFormat();
			format.Alignment = m_strAlignment;
			format.LineAlignment = m_strTopAlignment;
			g.DrawString(m_text, m_textFont, Brushes.Black, r, format);
			format.Dispose();
			if (m_page.AktiveTextControl == this)
			{
				// The field that the format toolbar changes is framed.
				Pen p = new Pen(Color.DimGray, 1);
				p.DashStyle = DashStyle.Dot;
				g.DrawRectangle(p, r);
				p.Dispose();
			}
		}

		/// <summary>
		/// Opens an edit box over the field with the current text.
		/// </summary>
		public void BeginEdit()
		{
			if (m_editBox != null)
				return;
			Rectangle r = AbsoluteRect;
			r.Offset(m_page.AutoScrollPosition);
			m_editBox = new EditBox();
			m_editBox.Multiline = m_textRect.Height > 30;
			m_editBox.Font = m_textFont;
			m_editBox.BackColor = m_textFieldColor;
			m_editBox.Bounds = r;
			m_editBox.Text = m_text;
			m_editBox.KeyDown += new KeyEventHandler(editBox_KeyDown);
			m_editBox.Leave += new EventHandler(editBox_Leave);
			m_page.Controls.Add(m_editBox);
			m_editBox.Focus();
			m_editBox.SelectAll();
		}

		/// <summary>
		/// Closes the edit box and hands its text to the shape's method.
		/// </summary>
		public void EndEdit(bool commit)
		{
			TextBox box = m_editBox;
			if (box == null)
				return;
			m_editBox = null;
			string text = box.Text;
			m_page.Controls.Remove(box);
			box.Dispose();
			m_page.Focus();
			if (commit)
			{
				m_shape.GetType().GetMethod(m_methodName).Invoke(m_shape, new object[] { text });
			}
			m_shape.Invalidate();
		}

		private void editBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				e.SuppressKeyPress = true;
				EndEdit(false);
			}
			else if (e.KeyCode == Keys.Enter && !m_editBox.Multiline)
			{
				e.SuppressKeyPress = true;
				EndEdit(true);
			}
		}

		private void editBox_Leave(object sender, EventArgs e)
		{
			EndEdit(true);
		}

		#endregion

		/// <summary>
		/// The edit box keeps the Delete key, which the form's menu would take as its shortcut.
		/// </summary>
		private class EditBox : TextBox
		{
			protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
			{
				if (keyData == Keys.Delete)
					return false;
				return base.ProcessCmdKey(ref msg, keyData);
			}
		}
	}
}
