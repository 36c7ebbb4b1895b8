/*
 * Tests editing shape text and drawing sketch strokes through the page's own mouse and key
 * handlers. Each test adds shapes by type name to a fresh remote control's active page. A
 * double-click opens an edit box as the page's first control, and the result is read back from the
 * shape's fields. Sketch strokes are checked on pixels of the shape's canvas bitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GraphLibrary;
using GraphUI;
using p2p;
using Xunit;

namespace GraphUI.Tests
{
	public class TextTests
	{
		private GLRemoteControl m_rc;
		private Page m_page;

		/// <summary>
		/// xUnit builds a new instance for each test, so no test shares shapes with another.
		/// </summary>
		public TextTests()
		{
			m_rc = Drawing.NewRemoteControl(new ConnectionControl());
			m_page = m_rc.MultiPageControl.ActivePage;
		}

		/// <summary>
		/// Double-clicks at p, types into the edit box and ends with the key.
		/// </summary>
		private TextBox Edit(int x, int y, string text, Keys key)
		{
			UI.Mouse(m_page, "Down", x, y);
			UI.Mouse(m_page, "Up", x, y);
			UI.Mouse(m_page, "DoubleClick", x, y, 2);
			TextBox box = (TextBox)m_page.Controls[0];
			box.Text = text;
			// Enter commits single-line fields and Escape cancels, but other keys, and Enter in a
			// multi-line field, leave the box open until OnLeave.
			UI.Call(box, "OnKeyDown", new KeyEventArgs(key));
			return box;
		}

		[Fact]
		public void DoubleClickEditsEachTitleAndText()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			Note note = (Note)m_rc.AddShape("GraphUI.Note", new Point(250, 50));
			Cloud cloud = (Cloud)m_rc.AddShape("GraphUI.Cloud", new Point(450, 50));
			Sketch sketch = (Sketch)m_rc.AddShape("GraphUI.Sketch", new Point(50, 300));

			UI.Mouse(m_page, "Down", 100, 60);
			UI.Mouse(m_page, "DoubleClick", 100, 60, 2);
			Assert.Equal("Funktion", m_page.Controls[0].Text);
			m_page.Controls[0].Text = "Pump";
			UI.Call(m_page.Controls[0], "OnKeyDown", new KeyEventArgs(Keys.Enter));
			// Committing removes the edit box from the page.
			Assert.Empty(m_page.Controls);
			Assert.Equal("Pump", box.Title);
			Assert.Equal("Pump", box.TextControlAt(new Point(100, 60)).Text);

			// A multi-line text field commits when the edit box is left.
			TextBox desc = Edit(100, 120, "runs", Keys.Enter);
			Assert.True(desc.Multiline);
			Assert.Null(box.Text);
			UI.Call(desc, "OnLeave", EventArgs.Empty);
			Assert.Equal("runs", box.Text);

			Edit(300, 60, "Ideas", Keys.Enter);
			// Keys.A neither commits nor cancels, so only OnLeave stores these values.
			UI.Call(Edit(300, 120, "more", Keys.A), "OnLeave", EventArgs.Empty);
			UI.Call(Edit(550, 120, "cloudy", Keys.A), "OnLeave", EventArgs.Empty);
			Edit(120, 310, "Plan", Keys.Enter);
			Assert.Equal("Ideas", note.Title);
			Assert.Equal("more", note.Text);
			Assert.Equal("cloudy", cloud.Title);
			Assert.Equal("Plan", sketch.Title);
		}

		[Fact]
		public void EscapeKeepsTheOldTextAndAnEmptyEditEmptiesTheField()
		{
			Note note = (Note)m_rc.AddShape("GraphUI.Note", new Point(50, 50));
			Edit(100, 60, "changed", Keys.Escape);
			Assert.Empty(m_page.Controls);
			// Escape leaves Title null, and the field keeps showing its default text.
			Assert.Null(note.Title);
			Assert.Equal("Notizen", note.TextControlAt(new Point(100, 60)).Text);
			// An empty commit stores "" rather than null, and the default text is not shown again.
			Edit(100, 60, "", Keys.Enter);
			Assert.Equal("", note.Title);
			Assert.Equal("", note.TextControlAt(new Point(100, 60)).Text);
		}

		[Fact]
		public void StrokesInTheDrawingAreaLandOnTheCanvas()
		{
			Sketch sketch = (Sketch)m_rc.AddShape("GraphUI.Sketch", new Point(50, 50));
			UI.Drag(m_page, 70, 100, 120, 100);
			Assert.Equal(new Point(50, 50), sketch.Rectangle.Location);
			Bitmap canvas = (Bitmap)sketch.Image;
			// The area starts at (7,40) in the shape: page (70,100) is (13,10) on the canvas.
			Assert.Equal(255, canvas.GetPixel(40, 10).A);
			Assert.Equal(Color.Black.ToArgb(), canvas.GetPixel(40, 10).ToArgb());
			Assert.Equal(0, canvas.GetPixel(40, 30).A);
			int ink = Drawing.Ink(canvas);
			// This stroke runs from canvas (23,30) to (23,50), so (23,40) is its midpoint.
			UI.Drag(m_page, 80, 120, 80, 140);
			Assert.True(Drawing.Ink(canvas) > ink);
			Assert.Equal(255, canvas.GetPixel(23, 40).A);

			// Outside the drawing area the sketch moves as usual.
			UI.Drag(m_page, 100, 60, 150, 70);
			// Page (100,60) is (50,10) in the shape, above the area's top at 40, so the drag by
			// (50,10) moves the shape.
			Assert.Equal(new Point(100, 60), sketch.Rectangle.Location);
		}
	}
}
