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
			MultiPageControl mpc = new MultiPageControl();
			m_rc = new GLRemoteControl(mpc, new ConnectionControl(), typeof(Box).Assembly.FullName);
			m_page = m_rc.AddPage();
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
			Assert.Equal(new Point(173, 90), first.Rectangle.Location);
			Assert.Equal(new Point(173, 125), second.Rectangle.Location);
			Assert.True(box.Height >= 110);

			// The selected second IO: its up arrow moves it up; the first place has no way up.
			UI.Mouse(m_page, "Down", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			UI.Mouse(m_page, "Up", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			Assert.Equal(0, box.AttachedShapes.getShapeIndex(second));
			Assert.Equal(new Point(173, 90), second.Rectangle.Location);
			Assert.True(second.IsSelected);
			Assert.False(first.IsSelected);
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
	}
}
