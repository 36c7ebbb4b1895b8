/*
 * Builds a sample drawing and turns any drawing into comparable text for the file and network
 * tests. NewRemoteControl gives a GLRemoteControl over a new MultiPageControl with one page. Build
 * fills it as a user would: it adds items through the control, then moves, reorders, draws and
 * attaches with mouse drags on the page, and it ends on a second page. Describe writes one line
 * per shape and per connection, page by page, so two drawings match when their texts are equal.
 * Ink counts the drawn pixels of a Sketch.
 */
using System;
using System.Drawing;
using System.Text;
using GraphLibrary;
using GraphUI;
using p2p;

namespace GraphUI.Tests
{
	/// <summary>
	/// Builds a drawing with every kind of item, as a user would, and describes a drawing as text
	/// so that two can be compared.
	/// </summary>
	static class Drawing
	{
		public static GLRemoteControl NewRemoteControl(ConnectionControl connection)
		{
			// The third argument is the full name of the assembly that holds Box; Build and the
			// tests name their shapes by type-name strings such as "GraphUI.Box".
			GLRemoteControl rc = new GLRemoteControl(new MultiPageControl(), connection, typeof(Box).Assembly.FullName);
			// The control starts with no page here, so one is added for Build and the tests to
			// draw on.
			rc.AddPage();
			return rc;
		}

		public static void Build(GLRemoteControl rc)
		{
			Page page = rc.MultiPageControl.ActivePage;
			Box box = (Box)rc.AddShape("GraphUI.Box", new Point(50, 50));
			box.Title = "Pump";
			box.Text = "runs";
			// Each IO is added away from the Box at (400,400) and then dragged by its body onto
			// the Box at (80,110), which attaches it there.
			IO first = (IO)rc.AddShape("GraphUI.IO", new Point(400, 400));
			UI.Drag(page, 410, 410, 80, 110);
			IO second = (IO)rc.AddShape("GraphUI.IO", new Point(400, 400));
			// The second IO is made an Output before it is attached, so the files can tell the two
			// apart by Type.
			second.Type = IOTypes.Output;
			UI.Drag(page, 410, 410, 80, 110);
			// The second goes first.
			UI.Mouse(page, "Down", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			// A press and release near the IO's top right corner hits its up arrow, as
			// IOConnectionTests shows, and moves the Output to index 0.
			UI.Mouse(page, "Up", second.Rectangle.Right - 20, second.Rectangle.Top + 2);
			Note note = (Note)rc.AddShape("GraphUI.Note", new Point(400, 50));
			note.Text = "remember\nmilk";
			rc.AddShape("GraphUI.Cloud", new Point(600, 50));
			Sketch sketch = (Sketch)rc.AddShape("GraphUI.Sketch", new Point(50, 300));
			// The drag across the Sketch draws ink, so FileTests can check that the image survives
			// a save ("ink 0" must not appear).
			UI.Drag(page, 70, 350, 120, 380);
			ConnectionBase c = rc.AddConnection("GraphUI.SimpleConnection", new Point(300, 300), new Point(350, 350));
			c.IsSelected = true;
			// Selecting the connection lets its end at (350,350) be dragged onto the Box;
			// FileTests expects this end to be on the Box's "Left connector".
			UI.Drag(page, 350, 350, 50, 100);
			// A second page with a shape from the other assembly makes Describe cover more than
			// one page and more than one namespace.
			rc.AddPage();
			rc.AddShape("GraphLibrary.SimpleRectangle", new Point(70, 80));
		}

		public static string Describe(MultiPageControl mpc)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Page page in mpc.Pages)
			{
				sb.Append("page\n");
				foreach (ShapeBase s in page.Shapes)
				{
					// Rectangle formats itself as "{X=..,Y=..,Width=..,Height=..}", which is the
					// form FileTests asserts.
					sb.Append(s.GetType().Name + " " + s.Rectangle);
					foreach (string name in new string[] { "Title", "Text", "Type" })
					{
						// The properties are found by reflection, so each shape type prints only
						// those of the three that it has.
						if (s.GetType().GetProperty(name) != null)
							sb.Append(" " + name + "=" + s.GetType().GetProperty(name).GetValue(s, null));
					}
					if (s.AttachedToShape != null)
						sb.Append(" in " + s.AttachedToShape.GetType().Name + " #" + s.AttachedToShape.AttachedShapes.getShapeIndex(s));
					if (s is Sketch)
						sb.Append(" ink " + Ink((Bitmap)((Sketch)s).Image));
					sb.Append("\n");
				}
				foreach (ConnectionBase c in page.Connections)
				{
					sb.Append(c.GetType().Name + " " + c.From + " " + c.To);
					// Ends 0 and 1 belong to From and To; GetConnector gives null for a loose end,
					// and that end then prints nothing.
					for (int end = 0; end < 2; end++)
					{
						if (c.GetConnector(end) != null)
							sb.Append(" end" + end + " on " + c.GetConnector(end).Owner.GetType().Name + "." + c.GetConnector(end).Name);
					}
					sb.Append("\n");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// How many pixels of an image are drawn on.
		/// </summary>
		public static int Ink(Bitmap image)
		{
			int n = 0;
			// A shape with no image counts as having no ink.
			if (image == null)
				return 0;
			// Every pixel with any alpha above zero counts, so a fully transparent background adds
			// nothing; one opaque line of 10 pixels on a clear 10x10 bitmap gives 10.
			for (int x = 0; x < image.Width; x++)
				for (int y = 0; y < image.Height; y++)
					if (image.GetPixel(x, y).A > 0)
						n++;
			return n;
		}
	}
}
