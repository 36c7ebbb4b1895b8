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
			Form1 form = UI.Form;
			Assert.Single(form.multiPageControl.Pages);
			Assert.Same(form.multiPageControl.Pages[0], form.multiPageControl.ActivePage);
			Assert.Equal("Disconnected", UI.Field<StatusBarPanel>(form, "statusBarPanel3").Text);
			Assert.Same(form, UI.Field<ToolBar>(form, "toolBar1").Parent);
		}
	}
}
