using System;
using System.Windows.Forms;
using GraphUI;
using Xunit;

namespace GraphUI.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsOnePageAndDisconnected()
		{
			UI.UseFormsContext();
			Form1 form = new Form1();
			Assert.Single(form.multiPageControl.Pages);
			Assert.Same(form.multiPageControl.Pages[0], form.multiPageControl.ActivePage);
			Assert.Equal("Disconnected", UI.Field<StatusBarPanel>(form, "statusBarPanel3").Text);
			Assert.Same(form, UI.Field<ToolBar>(form, "toolBar1").Parent);
		}
	}
}
