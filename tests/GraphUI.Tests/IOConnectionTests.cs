/*
 * Checks how IO shapes attach to a Box, keep an order and come loose, that a Box takes no other
 * shapes, and how connection ends bind to connectors. xUnit makes a new instance per test, so each
 * test gets a fresh control with one empty page from the constructor. DropIOOnBox adds an IO away
 * from the Box and drags it to a point 20 right of and 60 below the Box's corner.
 */
using System;
using System.Drawing;
using GraphLibrary;
using GraphUI;
using p2p;
using Xunit;

namespace GraphUI.Tests
{
	public class IOConnectionTests
	{
		private GLRemoteControl m_rc;
		private Page m_page;

		public IOConnectionTests()
		{
			m_rc = Drawing.NewRemoteControl(new ConnectionControl());
			m_page = m_rc.MultiPageControl.ActivePage;
		}

		private IO DropIOOnBox(Box box)
		{
			IO io = (IO)m_rc.AddShape("GraphUI.IO", new Point(400, 400));
			UI.Drag(m_page, 410, 410, box.Rectangle.X + 20, box.Rectangle.Y + 60);
			return io;
		}

		[Fact]
		public void DroppedIOsStackAtTheBoxAndReorderWithTheArrows()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			IO first = DropIOOnBox(box);
			IO second = DropIOOnBox(box);
			Assert.Same(box, first.AttachedToShape);
			// The Box spans x 50 to 170, so 173 lies three pixels right of its edge; the second IO
			// sits 35 lower, the IO height 30 plus 5.
			Assert.Equal(new Point(173, 90), first.Rectangle.Location);
			Assert.Equal(new Point(173, 125), second.Rectangle.Location);
			// The Box's height after attaching is at least its starting 110.
			Assert.True(box.Height >= 110);

			// The selected second IO: its up arrow moves it up; the first place has no way up.
			UI.Mouse(m_page, "Down", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			UI.Mouse(m_page, "Up", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			Assert.Equal(0, box.AttachedShapes.getShapeIndex(second));
			Assert.Equal(new Point(173, 90), second.Rectangle.Location);
			Assert.True(second.IsSelected);
			Assert.False(first.IsSelected);
			// A second up click at index 0 changes nothing.
			UI.Mouse(m_page, "Down", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			UI.Mouse(m_page, "Up", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			Assert.Equal(0, box.AttachedShapes.getShapeIndex(second));
			// Its down arrow moves it back; the last place has no way down.
			UI.Mouse(m_page, "Down", second.Rectangle.Right - 20, second.Rectangle.Top + 20);
			UI.Mouse(m_page, "Up", second.Rectangle.Right - 20, second.Rectangle.Top + 20);
			Assert.Equal(1, box.AttachedShapes.getShapeIndex(second));
			UI.Mouse(m_page, "Down", second.Rectangle.Right - 20, second.Rectangle.Top + 20);
			UI.Mouse(m_page, "Up", second.Rectangle.Right - 20, second.Rectangle.Top + 20);
			Assert.Equal(1, box.AttachedShapes.getShapeIndex(second));
		}

		[Fact]
		public void DraggingOutOfTheStripDetachesAndTheRestCloseUp()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			IO first = DropIOOnBox(box);
			IO second = DropIOOnBox(box);
			// Dropped inside the strip right of the Box: it stays in its place.
			UI.Drag(m_page, 200, 100, 300, 100);
			Assert.Same(box, first.AttachedToShape);
			Assert.Equal(new Point(173, 90), first.Rectangle.Location);
			// The drop at (400,300) lies outside the strip, so the first IO comes loose and the
			// second moves up to y 90 and index 0.
			UI.Drag(m_page, 200, 100, 400, 300);
			Assert.Null(first.AttachedToShape);
			Assert.Single(box.AttachedShapes);
			Assert.Equal(new Point(173, 90), second.Rectangle.Location);
			Assert.Equal(0, second.AttachedToShapeIndex);
		}

		[Fact]
		public void ABoxTakesOnlyIOs()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			foreach (string type in new string[] { "GraphUI.Box", "GraphUI.Note", "GraphUI.Cloud" })
			{
				ShapeBase s = m_rc.AddShape(type, new Point(400, 400));
				// Each shape is dropped at (100,100), well inside the Box, and must stay
				// unattached.
				UI.Drag(m_page, 410, 410, 100, 100);
				Assert.Null(s.AttachedToShape);
				UI.Mouse(m_page, "Down", 110, 110);
				// The shape is selected and deleted before the next one comes, so the next drop
				// does not land on a leftover shape.
				m_page.OnDelete(this, EventArgs.Empty);
			}
			Assert.Empty(box.AttachedShapes);
		}

		[Fact]
		public void AConnectionEndDroppedOnAConnectorFollowsItsShape()
		{
			SimpleRectangle rect = (SimpleRectangle)m_rc.AddShape("GraphLibrary.SimpleRectangle", new Point(300, 50));
			ConnectionBase c = m_rc.AddConnection("GraphUI.SimpleConnection", new Point(50, 50), new Point(150, 150));
			// (100,100) is the midpoint of the line from (50,50) to (150,150), so the press
			// selects the connection.
			UI.Mouse(m_page, "Down", 100, 100);
			Assert.True(c.IsSelected);
			UI.Drag(m_page, 50, 50, 60, 70);
			Assert.Equal(new Point(60, 70), c.From);
			// (60,70) is on no connector, so the end stays loose.
			Assert.Null(c.GetConnector(0));
			// The left connector of the rectangle sits at (300,80).
			UI.Drag(m_page, 150, 150, 303, 83);
			// The drop three pixels off the connector still snaps exactly onto it.
			Assert.Equal(new Point(300, 80), c.To);
			rect.MoveTo(new Point(400, 200));
			// The connector stays at the left edge and half the height: 30 below the top at height
			// 60, then 50 below at height 100.
			Assert.Equal(new Point(400, 230), c.To);
			rect.Resize(100, 100, false);
			Assert.Equal(new Point(400, 250), c.To);
			// Dragged away, the end comes loose.
			UI.Mouse(m_page, "Down", 230, 160);
			UI.Drag(m_page, 400, 250, 500, 500);
			Assert.Null(c.GetConnector(1));
			rect.MoveTo(new Point(0, 0));
			Assert.Equal(new Point(500, 500), c.To);

			// (300,300) lies near the line from (60,70) to (500,500) and off the rectangle, now at
			// (0,0), so only the connection is deleted.
			UI.Mouse(m_page, "Down", 300, 300);
			m_page.OnDelete(this, EventArgs.Empty);
			Assert.Empty(m_page.Connections);
			Assert.Single(m_page.Shapes);
		}
	}
}
