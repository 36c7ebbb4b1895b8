/*
 * Checks the Form1 built once by UI.Form: one page, a Disconnected status, and both toolbars
 * placed directly on the form.
 */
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
			// StartPages and StartStatus are read only when UI.Form first builds the form, so
			// later tests cannot change them.
			Assert.Equal(1, UI.StartPages);
			Assert.Equal("Disconnected", UI.StartStatus);
			Assert.Same(form, UI.Field<ToolBar>(form, "toolBar1").Parent);
			Assert.Same(form, UI.Field<ToolBar>(form, "toolBar2").Parent);
			Assert.True(form.Controls.GetChildIndex(UI.Field<ToolBar>(form, "toolBar1")) > form.Controls.GetChildIndex(UI.Field<ToolBar>(form, "toolBar2")));
		}
	}
}
