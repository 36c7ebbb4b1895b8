/*
 * Checks that saving a whole drawing to XML and opening it again rebuilds it exactly. The saved
 * and the opened drawing are compared through Drawing.Describe. The test also moves the loaded Box
 * to show that a loaded connection end is still bound to its connector.
 */
using System;
using System.Drawing;
using System.IO;
using GraphLibrary;
using GraphUI;
using p2p;
using Xunit;

namespace GraphUI.Tests
{
	public class FileTests
	{
		[Fact]
		public void SaveAndOpenGiveBackTheWholeDrawing()
		{
			GLRemoteControl saved = Drawing.NewRemoteControl(new ConnectionControl());
			Drawing.Build(saved);
			string path = Path.GetTempFileName();
			new XMLDataHandler(saved).SaveAll(path);

			GLRemoteControl opened = Drawing.NewRemoteControl(new ConnectionControl());
			// The Cloud is there before loading, so equal texts show that LoadAll replaces the
			// drawing rather than adding to it.
			opened.AddShape("GraphUI.Cloud", new Point(5, 5));
			new XMLDataHandler(opened).LoadAll(path);
			File.Delete(path);

			string expected = Drawing.Describe(saved.MultiPageControl);
			Assert.Contains("Box {X=50,Y=50,Width=120,Height=110} Title=Pump Text=runs", expected);
			Assert.Contains("Type=Output in Box #0", expected);
			Assert.Contains("end1 on Box.Left connector", expected);
			Assert.DoesNotContain("ink 0", expected);
			Assert.Equal(expected, Drawing.Describe(opened.MultiPageControl));

			// The loaded connection end still follows its Box.
			Box box = (Box)opened.MultiPageControl.Pages[0].Shapes[0];
			box.MoveTo(new Point(150, 150));
			// The Box's left edge is now at x 150, and Connectors[1] is the left connector that
			// end 1 was saved on.
			Assert.Equal(150, opened.MultiPageControl.Pages[0].Connections[0].To.X);
			Assert.Equal(box.Connectors[1].Location, opened.MultiPageControl.Pages[0].Connections[0].To);
		}
	}
}
