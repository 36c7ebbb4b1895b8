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
			m_rc = new GLRemoteControl(new MultiPageControl(), new ConnectionControl(), typeof(Box).Assembly.FullName);
			m_page = m_rc.AddPage();
		}

		[Fact]
		public void GripResizesNeverBelowTheMinimum()
		{
			Box box = (Box)m_rc.AddShape("GraphUI.Box", new Point(50, 50));
			UI.Mouse(m_page, "Down", 100, 60);
			UI.Mouse(m_page, "Up", 100, 60);
			UI.Drag(m_page, 166, 146, 220, 190);
			Assert.Equal(new Size(170, 140), box.Rectangle.Size);
			UI.Drag(m_page, 216, 186, 60, 60);
			Assert.Equal(new Size(120, 100), box.Rectangle.Size);
		}
	}
}
