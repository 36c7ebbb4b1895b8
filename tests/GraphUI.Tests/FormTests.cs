/*
 * Drives the main window through its private handlers, called by name through the UI helper, on
 * the one form that UI.Form returns. Because every test shares that form, the constructor first
 * calls menuItem20_Click, which adds a new page and makes it active (the first test checks this).
 * Each test therefore starts on an empty page, although pages, the palette, the saved path and the
 * port carry over from earlier tests. Painting and printing are checked by rendering the active
 * page into a bitmap and reading single pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using GraphLibrary;
using GraphUI;
using p2p;
using ShapeControl;
using Xunit;

namespace GraphUI.Tests
{
	/// <summary>
	/// The jobs of the main window, through Form1's own handlers. Each test starts on a new page.
	/// </summary>
	public class FormTests
	{
		private Form1 m_form;

		public FormTests()
		{
			// One form is shared by all tests, so counts here are measured relative to what
			// earlier tests left behind.
			m_form = UI.Form;
			UI.Click(m_form, "menuItem20_Click");
		}

		private Page ActivePage
		{
			get { return m_form.multiPageControl.ActivePage; }
		}

		[Fact]
		public void NewPageFromMenuAndToolbarIsMadeActive()
		{
			// The page count is read after the constructor's new page, so the active page must be
			// the last one.
			int count = m_form.multiPageControl.Pages.Count;
			Page fromMenu = ActivePage;
			Assert.Same(m_form.multiPageControl.Pages[count - 1], fromMenu);
			UI.ToolBar(m_form, "tbbNew", "toolBar1_ButtonClick");
			Assert.Equal(count + 1, m_form.multiPageControl.Pages.Count);
			Assert.NotSame(fromMenu, ActivePage);
			UI.Click(m_form, "tsbBox_Click");
			Assert.Single(ActivePage.Shapes);
			// The Box goes onto the toolbar's new page only, so the page made from the menu stays
			// empty.
			Assert.Empty(fromMenu.Shapes);
		}

		[Fact]
		public void StripButtonsPutEachShapeAt50()
		{
			// Index i of handlers matches index i of types, and shape i on the page because the
			// page starts empty.
			string[] handlers = { "tsbBox_Click", "tsbIO_Click", "tsbCloud_Click", "tsbSketch_Click", "tsbNote_Click" };
			Type[] types = { typeof(Box), typeof(IO), typeof(Cloud), typeof(Sketch), typeof(Note) };
			for (int i = 0; i < handlers.Length; i++)
			{
				UI.Click(m_form, handlers[i]);
				Assert.IsType(types[i], ActivePage.Shapes[i]);
				Assert.Equal(new Point(50, 50), ActivePage.Shapes[i].Rectangle.Location);
			}
			// Shapes[1] is the IO, which has the fixed size 140x30.
			Assert.Equal(new Size(140, 30), ActivePage.Shapes[1].Rectangle.Size);
			UI.Click(m_form, "tsbConnection_Click");
			Assert.IsType<SimpleConnection>(ActivePage.Connections[0]);
			Assert.Equal(new Point(150, 150), ActivePage.Connections[0].To);
		}

		[Fact]
		public void DeleteKeyRemovesOnlyTheSelection()
		{
			UI.Click(m_form, "tsbNote_Click");
			UI.Click(m_form, "tsbCloud_Click");
			// Shapes[0] is the Note; moving it away leaves only the Cloud under the press at
			// (100,100), so the Cloud alone is selected.
			ActivePage.Shapes[0].MoveTo(new Point(400, 50));
			UI.Mouse(ActivePage, "Down", 100, 100);
			// A key other than Delete must leave both shapes.
			UI.Call(m_form, "activeGraphControl_KeyDown", ActivePage, new KeyEventArgs(Keys.A));
			Assert.Equal(2, ActivePage.Shapes.Count);
			UI.Call(m_form, "activeGraphControl_KeyDown", ActivePage, new KeyEventArgs(Keys.Delete));
			Assert.IsType<Note>(ActivePage.Shapes[0]);
			Assert.Equal(1, ActivePage.Shapes.Count);
		}

		/// <summary>
		/// The page paints onto any Graphics through OnPaint, so no shown window is needed; the
		/// bitmap is 300x300, so x and y must stay below 300.
		/// </summary>
		private Color PixelAt(int x, int y)
		{
			Bitmap bmp = new Bitmap(300, 300);
			using (Graphics g = Graphics.FromImage(bmp))
				ActivePage.OnPaint(g);
			return bmp.GetPixel(x, y);
		}

		[Fact]
		public void WindowMenuSwitchesGridAndBackground()
		{
			UI.Click(m_form, "menuItem23_Click");
			Assert.True(ActivePage.ShowGrid);
			// With the grid on, the pixel at (40,33) is expected to be a grid line; the same menu
			// item turns the grid off again.
			Assert.Equal(Color.LightGray.ToArgb(), PixelAt(40, 33).ToArgb());
			UI.Click(m_form, "menuItem23_Click");
			Assert.False(ActivePage.ShowGrid);
			Assert.NotEqual(Color.LightGray.ToArgb(), PixelAt(40, 33).ToArgb());

			UI.Click(m_form, "menuItem14_Click");
			// menuItem14_Click sets a green background, and menuItem15_Click sets it back to
			// (224,224,224).
			Assert.Equal(Color.Green.ToArgb(), PixelAt(5, 5).ToArgb());
			UI.Click(m_form, "menuItem15_Click");
			Assert.Equal(Color.FromArgb(224, 224, 224).ToArgb(), PixelAt(5, 5).ToArgb());

			// The shapes see-through and solid again (Objects > Transparent).
			UI.Click(m_form, "tsbNote_Click");
			// The new Note sits at (50,50), so (100,150) lies inside it and is pure yellow while
			// the shape is solid.
			Assert.Equal(Color.Yellow.ToArgb(), PixelAt(100, 150).ToArgb());
			UI.Click(m_form, "menuItem27_Click_1");
			Color seeThrough = PixelAt(100, 150);
			// Yellow has no blue, so a blue value above 100 means the background shows through the
			// Note.
			Assert.True(seeThrough.B > 100 && seeThrough.R > 200);
			UI.Click(m_form, "menuItem27_Click_1");
			Assert.Equal(Color.Yellow.ToArgb(), PixelAt(100, 150).ToArgb());
		}

		[Fact]
		public void PrintDrawsTheActivePageWithItsShapes()
		{
			UI.Click(m_form, "tsbNote_Click");
			Bitmap sheet = new Bitmap(300, 300);
			using (Graphics g = Graphics.FromImage(sheet))
				UI.Call(m_form, "pd_Printpage", null, new PrintPageEventArgs(g, new Rectangle(0, 0, 300, 300), new Rectangle(0, 0, 300, 300), new PageSettings()));
			Assert.Equal(Color.Yellow.ToArgb(), sheet.GetPixel(100, 150).ToArgb());
		}

		[Fact]
		public void FormatToolbarChangesTheActiveTextField()
		{
			UI.Click(m_form, "tsbBox_Click");
			Box box = (Box)ActivePage.Shapes[0];
			// The press at (100,100) lands in the Box's text field, which becomes the page's
			// active text control.
			UI.Mouse(ActivePage, "Down", 100, 100);
			TextControl text = ActivePage.AktiveTextControl;
			Assert.Same(box.TextControlAt(new Point(100, 100)), text);
			string[] buttons = { "tbbRight", "tbbBottom", "tbbBold", "tbbItalic", "tbbUnderlined" };
			// Bold, italic and underline add up, so all three are set; pressing tbbBold again
			// below removes bold only.
			foreach (string b in buttons)
				UI.ToolBar(m_form, b, "toolBar2_ButtonClick");
			Assert.Equal(StringAlignment.Far, text.StrAlignment);
			Assert.Equal(StringAlignment.Far, text.StrTopAlignment);
			Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline, text.TextFont.Style);
			UI.ToolBar(m_form, "tbbBold", "toolBar2_ButtonClick");
			Assert.Equal(FontStyle.Italic | FontStyle.Underline, text.TextFont.Style);
			UI.ToolBar(m_form, "tbbCenter", "toolBar2_ButtonClick");
			UI.ToolBar(m_form, "tbbMiddle", "toolBar2_ButtonClick");
			Assert.Equal(StringAlignment.Center, text.StrAlignment);
			Assert.Equal(StringAlignment.Center, text.StrTopAlignment);
			// The title keeps its own format.
			Assert.Equal(FontStyle.Regular, box.TextControlAt(new Point(100, 60)).TextFont.Style);
		}

		[Fact]
		public void PaletteAddsByDoubleClickAndByDrop()
		{
			UI.ToolBar(m_form, "tbbShapes", "toolBar1_ButtonClick");
			Assert.True(m_form.sc.Visible);
			ListView list = UI.Field<ListView>(m_form.sc, "lvShapes");
			// Item 5 adds a SimpleRectangle and item 6 a plain ConnectionBase (the exact type is
			// checked), and a dropped item 0 gives a Box.
			list.Items[5].Selected = true;
			UI.Call(m_form.sc, "lvShapes_DoubleClick", list, EventArgs.Empty);
			Assert.IsType<SimpleRectangle>(ActivePage.Shapes[0]);
			list.Items[5].Selected = false;
			list.Items[6].Selected = true;
			UI.Call(m_form.sc, "lvShapes_DoubleClick", list, EventArgs.Empty);
			Assert.Equal(typeof(ConnectionBase), ActivePage.Connections[0].GetType());

			// A drop of an item adds it where it lands, also on a scrolled page; other data adds
			// nothing.
			Point screen = ActivePage.PointToScreen(new Point(300, 200));
			UI.Call(m_form, "activeGraphControl_DragDrop", ActivePage, new DragEventArgs(new DataObject(list.Items[0]), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
			Assert.IsType<Box>(ActivePage.Shapes[1]);
			Assert.Equal(new Point(300, 200), ActivePage.Shapes[1].Rectangle.Location);
			// The window is not shown here, so the page sets up its scroll bars on request.
			ActivePage.PerformLayout();
			ActivePage.AutoScrollPosition = new Point(100, 80);
			// Setting AutoScrollPosition with positive values reads back negated, as Windows Forms
			// does.
			Assert.Equal(new Point(-100, -80), ActivePage.AutoScrollPosition);
			UI.Call(m_form.sc, "lvShapes_DoubleClick", list, EventArgs.Empty);
			// The expected points are the palette's right and top edges plus the scroll (100,80)
			// plus 30 on each axis, and the end lies 50 further on each axis.
			Assert.Equal(new Point(m_form.sc.Right + 130, m_form.sc.Top + 110), ActivePage.Connections[1].From);
			Assert.Equal(new Point(m_form.sc.Right + 180, m_form.sc.Top + 160), ActivePage.Connections[1].To);
			UI.Call(m_form, "activeGraphControl_DragDrop", ActivePage, new DragEventArgs(new DataObject(list.Items[6]), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
			// The same screen point now lies on a scrolled page, so the connection's start is
			// further right and down than the unscrolled Box drop at (300,200).
			Assert.Equal(new Point(380, 260), ActivePage.Connections[2].From);
			UI.Call(m_form, "activeGraphControl_DragDrop", ActivePage, new DragEventArgs(new DataObject("text"), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
			// Data that is no palette item adds nothing: the counts stay at two shapes and three
			// connections.
			Assert.Equal(2, ActivePage.Shapes.Count);
			Assert.Equal(3, ActivePage.Connections.Count);

			// Closing hides the palette but leaves it undisposed, so the toolbar can show it
			// again.
			m_form.sc.Close();
			Assert.False(m_form.sc.Visible);
			Assert.False(m_form.sc.IsDisposed);
		}

		[Fact]
		public void SaveWritesTheCurrentFileAndACancelledDialogChangesNothing()
		{
			// With a file already chosen, no dialog opens.
			string file = System.IO.Path.GetTempFileName();
			// The private path field holds the current file; with a path set, the Save button
			// writes there without a dialog.
			FieldInfo path = typeof(Form1).GetField("path", BindingFlags.Instance | BindingFlags.NonPublic);
			path.SetValue(m_form, file);
			UI.Click(m_form, "tsbCloud_Click");
			UI.ToolBar(m_form, "tbbSave", "toolBar1_ButtonClick");
			string saved = System.IO.File.ReadAllText(file);
			Assert.Contains("GraphUI.Cloud", saved);

			// A cancelled Save as writes nothing, and a cancelled Open keeps the drawing.
			UI.Click(m_form, "tsbNote_Click");
			// CancelNextDialog is called before each handler that opens a file dialog, so that
			// dialog returns cancel.
			UI.CancelNextDialog();
			UI.Click(m_form, "menuItem6_Click");
			// The Note added since the save must not reach the file.
			Assert.Equal(saved, System.IO.File.ReadAllText(file));
			UI.CancelNextDialog();
			UI.Click(m_form, "menuItem5_Click");
			Assert.Equal(2, ActivePage.Shapes.Count);
			// The path is cleared because the form is shared and the file is deleted next; a later
			// save would otherwise target it.
			path.SetValue(m_form, "");
			System.IO.File.Delete(file);
		}

		[Fact]
		public void ConnectedMenusFollowTheStateAndRole()
		{
			UI.UseFormsContext();
			ConnectionControl master = new ConnectionControl();
			master.Port = NetworkTests.FreePort();
			// The form's own connection control connects to a listener on loopback, so the form
			// takes the MasterClient role.
			m_form.m_ConnControl.StartConnecting("127.0.0.1:" + master.Port);
			StatusBarPanel state = UI.Field<StatusBarPanel>(m_form, "statusBarPanel3");
			// The status bar text changes only once the connection is made, so the test polls for
			// it.
			UI.WaitFor(() => state.Text == "Connected as MasterClient");
			// While connected, menuItem9, Open, Save as and the Connect button are off, and
			// menuItem16 and menuItem25 are on.
			Assert.False(UI.Field<MenuItem>(m_form, "menuItem9").Enabled);
			Assert.True(UI.Field<MenuItem>(m_form, "menuItem16").Enabled);
			Assert.False(UI.Field<MenuItem>(m_form, "menuItem5").Enabled);
			Assert.False(UI.Field<MenuItem>(m_form, "menuItem6").Enabled);
			Assert.True(UI.Field<MenuItem>(m_form, "menuItem25").Enabled);
			Assert.False(UI.Field<ToolBarButton>(m_form, "tbbConnect").Enabled);

			// menuItem16_Click disconnects, and the enabled states then flip back.
			UI.Click(m_form, "menuItem16_Click");
			UI.WaitFor(() => state.Text == "Disconnected");
			Assert.True(UI.Field<MenuItem>(m_form, "menuItem9").Enabled);
			Assert.False(UI.Field<MenuItem>(m_form, "menuItem16").Enabled);
			Assert.True(UI.Field<MenuItem>(m_form, "menuItem6").Enabled);
			Assert.False(UI.Field<MenuItem>(m_form, "menuItem25").Enabled);
			Assert.True(UI.Field<ToolBarButton>(m_form, "tbbConnect").Enabled);
		}

		[Fact]
		public void PreferencesSetTheListeningPort()
		{
			int port = NetworkTests.FreePort();
			FrmPreferences dlg = new FrmPreferences();
			dlg.Owner = m_form;
			// The dialog is never shown, so OnLoad is called directly; it fills nudPort from the
			// owner's current port.
			UI.Call(dlg, "OnLoad", EventArgs.Empty);
			Assert.Equal(m_form.m_ConnControl.Port, (int)UI.Field<NumericUpDown>(dlg, "nudPort").Value);
			UI.Field<NumericUpDown>(dlg, "nudPort").Value = port;
			UI.Call(dlg, "btnOK_Click", dlg, EventArgs.Empty);
			Assert.Equal(port, m_form.m_ConnControl.Port);
			// After OK the form's connection control listens on the new port, so a second listener
			// on it fails with a SocketException.
			Assert.Throws<System.Net.Sockets.SocketException>(() => new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, port).Start());
		}

		[Fact]
		public void VideoButtonsDriveTheRenderer()
		{
			UI.Click(m_form, "tspPlay_Click");
			// The play and stop buttons switch the renderer's Playing flag.
			Assert.True(m_form.multiPageControl.MVControl.Playing);
			UI.Click(m_form, "tspStop_Click");
			Assert.False(m_form.multiPageControl.MVControl.Playing);
			UI.Click(m_form, "local1024x768ToolStripMenuItem_Click");
			// Each resolution menu item picks its own configuration file, named after the size.
			Assert.EndsWith("Local_1024.mvp", m_form.multiPageControl.MVControl.ConfigFile);
			UI.Click(m_form, "local1280x1024ToolStripMenuItem_Click");
			Assert.EndsWith("Local_1280.mvp", m_form.multiPageControl.MVControl.ConfigFile);
		}
	}
}
