/*
 * Checks mouse handling on one fresh Page: selecting, moving, hovering, hit testing and resizing
 * by the grip. Each test gets a new remote control and page from the constructor, and shapes are
 * placed by AddShape at known points.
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
	public class PageTests
	{
		private GLRemoteControl m_rc;
		private Page m_page;

		public PageTests()
		{
			m_rc = Drawing.NewRemoteControl(new ConnectionControl());
			m_page = m_rc.MultiPageControl.ActivePage;
		}

		[Fact]
		public void ClickSelectsDragMovesEmptyPageDeselects()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			SimpleRectangle rect = (SimpleRectangle)m_rc.AddShape("GraphLibrary.SimpleRectangle", new Point(300, 50));
			UI.Drag(m_page, 60, 60, 160, 260);
			Assert.True(box.IsSelected);
			// The drag is 100 across and 200 down, so the Box moves from (50,50) to (150,250).
			Assert.Equal(new Point(150, 250), box.Rectangle.Location);
			UI.Mouse(m_page, "Down", 310, 60);
			Assert.True(rect.IsSelected);
			Assert.False(box.IsSelected);
			UI.Mouse(m_page, "Up", 310, 60);
			UI.Mouse(m_page, "Down", 600, 600);
			Assert.False(rect.IsSelected);

			UI.Mouse(m_page, "Move", 320, 70);
			Assert.True(rect.Hovered);
			UI.Mouse(m_page, "Move", 600, 600);
			Assert.False(rect.Hovered);
		}

		[Fact]
		public void HitNeedsTheWholePointerSquareInside()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			// The Box spans x 50 to 170; at x 165 the pointer square still fits inside, and at 166
			// it reaches past the right edge.
			UI.Mouse(m_page, "Down", 165, 145);
			Assert.True(box.IsSelected);
			UI.Mouse(m_page, "Down", 166, 100);
			Assert.False(box.IsSelected);
			UI.Mouse(m_page, "Down", 49, 100);
			Assert.False(box.IsSelected);
		}

		[Fact]
		public void AnIOHasNoGripAndMovesInstead()
		{
			IO io = (IO)m_rc.AddShape("GraphUI.IO", new Point(50, 50));
			UI.Mouse(m_page, "Down", 60, 60);
			UI.Mouse(m_page, "Up", 60, 60);
			// The IO spans x 50 to 190; a drag from near its lower right corner moves it by
			// (70,50) instead of resizing it.
			UI.Drag(m_page, 180, 70, 250, 120);
			Assert.Equal(new Size(140, 30), io.Rectangle.Size);
			Assert.Equal(new Point(120, 100), io.Rectangle.Location);
		}

		[Fact]
		public void GripResizesNeverBelowTheMinimum()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			// The Box must be selected for its grip to be there.
			UI.Mouse(m_page, "Down", 100, 60);
			UI.Mouse(m_page, "Up", 100, 60);
			UI.Drag(m_page, 166, 146, 220, 190);
			Assert.Equal(new Size(170, 140), box.Rectangle.Size);
			// Dragging far up and left stops at 120x100; the width cannot go below the starting
			// 120, but the height can shrink below the starting 110.
			UI.Drag(m_page, 216, 186, 60, 60);
			Assert.Equal(new Size(120, 100), box.Rectangle.Size);
		}
	}
}
