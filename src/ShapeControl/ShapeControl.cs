/*
 * A tool window that lists the available shapes and reports the user's choices through the
 * OnShapeAdd event. Each list item carries a fully qualified type name in its Tag. A double-click
 * raises the event with that name, and a drag hands the ListViewItem itself to the drop target.
 * When the user closes the window it is only hidden, and the event fires with type "Close".
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShapeControl
{
	/// <summary>
	/// type is "Shape", "Connection" or "Close"; name is the type name of the item.
	/// </summary>
	public class OnShapeAddEventArgs : EventArgs
	{
		public string type;
		public string name;
	}

	public delegate void OnShapeAddEventHandler(object sender, OnShapeAddEventArgs e);

	/// <summary>
	/// Tool window listing the shapes. A double-click on an item adds it; an item can be dragged
	/// onto a page. Closing only hides the window.
	/// </summary>
	public class ShapeControl : Form
	{
		private ListView lvShapes;

		public event OnShapeAddEventHandler OnShapeAdd;

		public ShapeControl()
		{
			this.lvShapes = new ListView();
			this.lvShapes.Dock = DockStyle.Fill;
			this.lvShapes.View = View.List;
			this.lvShapes.MultiSelect = false;
			AddItem("Box", "GraphUI.Box");
			AddItem("IO", "GraphUI.IO");
			AddItem("Cloud", "GraphUI.Cloud");
			AddItem("Note", "GraphUI.Note");
			AddItem("Sketch", "GraphUI.Sketch");
			AddItem("Rectangle", "GraphLibrary.SimpleRectangle");
			AddItem("Connection", "GraphLibrary.ConnectionBase");
			this.lvShapes.DoubleClick += new EventHandler(this.lvShapes_DoubleClick);
			this.lvShapes.ItemDrag += new ItemDragEventHandler(this.lvShapes_ItemDrag);
			this.Controls.Add(this.lvShapes);
			this.ClientSize = new Size(150, 180);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Location = new Point(100, 150);
			this.Text = "Shapes";
		}

		/// <summary>
		/// The Tag stores the full type name, which is what double-click handlers and drop targets
		/// receive.
		/// </summary>
		private void AddItem(string text, string typeName)
		{
			ListViewItem item = new ListViewItem(text);
			item.Tag = typeName;
			this.lvShapes.Items.Add(item);
		}

		private void RaiseShapeAdd(string type, string name)
		{
			// When nothing is subscribed, the event is not raised at all.
			if (OnShapeAdd != null)
			{
				OnShapeAddEventArgs e = new OnShapeAddEventArgs();
				e.type = type;
				e.name = name;
				OnShapeAdd(this, e);
			}
		}

		private void lvShapes_DoubleClick(object sender, EventArgs e)
		{
			if (this.lvShapes.SelectedItems.Count == 0)
				return;
			string name = (string)this.lvShapes.SelectedItems[0].Tag;
			// Only the ConnectionBase entry is reported as "Connection"; every other entry is
			// reported as "Shape" with its type name.
			RaiseShapeAdd(name == "GraphLibrary.ConnectionBase" ? "Connection" : "Shape", name);
		}

		private void lvShapes_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// The drag data is the ListViewItem itself, so a drop target reads the type name from
			// its Tag.
			this.lvShapes.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Only a close started by the user is cancelled and turned into a hide. Other reasons,
			// such as the application exiting, close the window for real.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
				// The "Close" notification carries a null name, so the owner can react to the
				// window being hidden.
				RaiseShapeAdd("Close", null);
			}
		}
	}
}
