/*
 * Keeps two copies of a drawing in step over a ConnectionControl. Local additions go through
 * AddPage, AddShape and AddConnection, and local edits arrive as page ItemChanged and shape
 * ShapePropChanged events. Each becomes an operation line, which Send escapes and passes to the
 * connection. Incoming lines are split back into fields and applied with m_applying set, so the
 * events they trigger are not echoed back. Items are matched by their ID across all pages, and a
 * whole drawing is exchanged as XML through XMLDataHandler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using GraphLibrary;

namespace p2p
{
	/// <summary>
	/// Creates pages, shapes and connections by type name, sends what a user changes in the
	/// drawing to the peer, and applies the peer's changes without sending them back.
	/// An operation is one line: its name and arguments separated by '|'.
	/// </summary>
	public class GLRemoteControl
	{
		#region Klassenvariablen

		public ConnectionControl m_connection;
		private MultiPageControl m_multiPageControl;
		/// <summary>
		/// All shape and connection types are looked up in this assembly. GetType is called with
		/// throwOnError, so an unknown type name throws.
		/// </summary>
		private Assembly m_shapeAssembly;
		// Set while a received operation or a loaded file is applied: nothing is sent then.
		private bool m_applying;

		#endregion

		#region Eigenschaften

		public MultiPageControl MultiPageControl
		{
			get { return m_multiPageControl; }
		}

		#endregion

		/// <summary>
		/// Pages that already exist are subscribed here, and pages created later are subscribed
		/// through OnPageCreated.
		/// </summary>
		public GLRemoteControl(MultiPageControl multiPageControl, ConnectionControl connection, string shapeAssemblyName)
		{
			m_multiPageControl = multiPageControl;
			m_connection = connection;
			m_shapeAssembly = Assembly.Load(shapeAssemblyName);
			foreach (Page p in multiPageControl.Pages)
				p.ItemChanged += new PageItemChangedEventHandler(OnItemChanged);
			multiPageControl.OnPageCreatedChanged += new OnPageCreatedEventHandler(OnPageCreated);
			connection.OperationReceived += new OperationReceivedEventHandler(OnOperationReceived);
		}

		#region Erzeugen

		public Page AddPage()
		{
			Page p = m_multiPageControl.CreatePage();
			// The peer appends a page of its own, so page indices stay the same on both sides only
			// if pages are added in the same order.
			Send("AddPage");
			return p;
		}

		public ShapeBase AddShape(string typeName, Point p)
		{
			Page page = m_multiPageControl.ActivePage;
			ShapeBase s = CreateShape(page, typeName, null, p);
			// The line has the form AddShape|page index|id|type|x|y. The local ID is sent so the
			// peer's copy gets the same ID, because every later operation finds its target by ID.
			Send("AddShape", PageIndex(page).ToString(), s.ID, typeName, p.X.ToString(), p.Y.ToString());
			return s;
		}

		public ConnectionBase AddConnection(string typeName, Point p1, Point p2)
		{
			Page page = m_multiPageControl.ActivePage;
			ConnectionBase c = CreateConnection(page, typeName, null, p1, p2);
			Send("AddConnection", PageIndex(page).ToString(), c.ID, typeName, p1.X.ToString(), p1.Y.ToString(), p2.X.ToString(), p2.Y.ToString());
			return c;
		}

		internal ShapeBase CreateShape(Page page, string typeName, string id, Point location)
		{
			// The type needs a constructor that takes a Page. A null id keeps the ID the shape
			// gave itself, which is the local case, while a given id, from the peer or a file,
			// replaces it.
			ShapeBase s = (ShapeBase)Activator.CreateInstance(m_shapeAssembly.GetType(typeName, true), page);
			if (id != null)
				s.ID = id;
			s.MoveTo(location);
			// Only shapes get a ShapePropChanged subscription. Connections report their changes
			// only through the page's ItemChanged event.
			s.ShapePropChanged += new OnShapePropChangeEventHandler(OnShapePropChanged);
			page.AddShape(s);
			return s;
		}

		internal ConnectionBase CreateConnection(Page page, string typeName, string id, Point p1, Point p2)
		{
			ConnectionBase c = (ConnectionBase)Activator.CreateInstance(m_shapeAssembly.GetType(typeName, true), page, p1, p2);
			if (id != null)
				c.ID = id;
			page.AddConnection(c);
			return c;
		}

		/// <summary>
		/// Asks the peer for its whole drawing, which then replaces this one.
		/// </summary>
		public void RequestUpdate()
		{
			Send("RequestUpdate");
		}

		/// <summary>
		/// Replaces the pages with a saved drawing and, if send, hands it to the peer too.
		/// </summary>
		internal void LoadDrawing(XmlDocument doc, bool send)
		{
			// The previous flag is restored instead of being cleared, because this method also
			// runs from Apply while the flag is already set.
			bool applying = m_applying;
			m_applying = true;
			try
			{
				new XMLDataHandler(this).Read(doc);
			}
			finally
			{
				m_applying = applying;
			}
			if (send)
				Send("Update", doc.OuterXml);
		}

		#endregion

		#region Senden

		private void OnPageCreated(object sender, OnPageCreatedEventArgs e)
		{
			e.page.ItemChanged += new PageItemChangedEventHandler(OnItemChanged);
		}

		private void OnItemChanged(object sender, PageItemChangedEventArgs e)
		{
			// For a connection, only "Delete" and "End" are sent and every other kind is dropped.
			// For a shape, kinds not listed in the switch send nothing.
			ShapeBase s = e.Item as ShapeBase;
			if (e.Item is ConnectionBase)
			{
				ConnectionBase c = (ConnectionBase)e.Item;
				if (e.Kind == "Delete")
					Send("Delete", c.ID);
				else if (e.Kind == "End")
					Send("End", c.ID, EndText(c, 0), EndText(c, 1));
				return;
			}
			switch (e.Kind)
			{
				case "Select":
					// The receiver sets IsRemoteSelected from this value and leaves its own
					// selection alone.
					Send("Select", s.ID, s.IsSelected.ToString());
					break;
				case "Move":
					Send("Move", s.ID, s.Rectangle.X.ToString(), s.Rectangle.Y.ToString());
					break;
				case "Resize":
					Send("Resize", s.ID, s.Width.ToString(), s.Height.ToString());
					break;
				case "Attach":
					List<string> ids = new List<string>();
					foreach (ShapeBase a in s.AttachedShapes)
						ids.Add(a.ID);
					// The attached IDs are joined with commas. An empty list sends an empty field,
					// which makes the receiver detach everything.
					Send("Attach", s.ID, string.Join(",", ids.ToArray()));
					break;
				case "Delete":
					Send("Delete", s.ID);
					break;
			}
		}

		private void OnShapePropChanged(object sender, OnShapePropChangeEventArgs e)
		{
			// The receiver calls the method with this name by reflection, passing the value
			// decoded from text.
			Send("Prop", ((ShapeBase)sender).ID, e.RemoteSetMethod, EncodeValue(e.PValue));
		}

		/// <summary>
		/// An end as "x,y" or "x,y,shape id,connector index" when it is attached.
		/// </summary>
		private static string EndText(ConnectionBase c, int end)
		{
			// For example, an end at (10,20) attached to connector 2 of shape "s1" gives
			// "10,20,s1,2", and a free end at the same point gives "10,20".
			Point p = end == 0 ? c.From : c.To;
			string text = p.X + "," + p.Y;
			Connector connector = c.GetConnector(end);
			if (connector != null)
				text += "," + connector.Owner.ID + "," + connector.Owner.Connectors.IndexOf(connector);
			return text;
		}

		private void Send(params string[] fields)
		{
			if (m_applying)
				return;
			StringBuilder sb = new StringBuilder();
			// Each field is escaped before it is joined with '|'. For example, the fields "a|b"
			// and "c" become a\|b|c. Line breaks are escaped as well, so the peer's line reader
			// receives each operation as one line.
			for (int i = 0; i < fields.Length; i++)
			{
				if (i > 0)
					sb.Append('|');
				foreach (char ch in fields[i])
				{
					switch (ch)
					{
						case '\\': sb.Append("\\\\"); break;
						case '|': sb.Append("\\|"); break;
						case '\n': sb.Append("\\n"); break;
						case '\r': sb.Append("\\r"); break;
						default: sb.Append(ch); break;
					}
				}
			}
			// The connection drops the line when no peer is connected.
			m_connection.send(sb.ToString());
		}

		#endregion

		#region Empfangen

		/// <summary>
		/// This reverses Send's escaping. An unescaped '|' ends a field, a backslash takes the next
		/// character literally, and "\n" and "\r" map back to line breaks. A trailing lone
		/// backslash is kept as it is. An empty line gives one empty field, so f[0] always exists.
		/// </summary>
		private static string[] SplitOperation(string operation)
		{
			List<string> fields = new List<string>();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < operation.Length; i++)
			{
				char ch = operation[i];
				if (ch == '|')
				{
					fields.Add(sb.ToString());
					sb.Length = 0;
				}
				else if (ch == '\\' && i + 1 < operation.Length)
				{
					ch = operation[++i];
					sb.Append(ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch);
				}
				else
					sb.Append(ch);
			}
			fields.Add(sb.ToString());
			return fields.ToArray();
		}

		private void OnOperationReceived(object sender, OperationReceivedEventArgs e)
		{
			string[] f = SplitOperation(e.OperationString);
			// While the flag is set, any ItemChanged or ShapePropChanged event raised by applying
			// the operation reaches Send, which returns without sending.
			m_applying = true;
			try
			{
				Apply(f);
			}
			finally
			{
				m_applying = false;
			}
			// The reply is sent after the flag is cleared, because Send would otherwise drop it.
			// Apply itself does nothing for "RequestUpdate", since that line has only one field.
			if (f[0] == "RequestUpdate")
				Send("Update", new XMLDataHandler(this).Write().OuterXml);
		}

		private void Apply(string[] f)
		{
			List<Page> pages = m_multiPageControl.Pages;
			if (f[0] == "AddPage")
				m_multiPageControl.CreatePage();
			else if (f[0] == "AddShape" || f[0] == "AddConnection")
			{
				// A page the peer has and this copy has not (before an update) takes nothing.
				int index = int.Parse(f[1]);
				// An index past the last page is ignored rather than failing.
				if (index >= pages.Count)
					return;
				if (f[0] == "AddShape")
					CreateShape(pages[index], f[3], f[2], new Point(int.Parse(f[4]), int.Parse(f[5])));
				else
					CreateConnection(pages[index], f[3], f[2], new Point(int.Parse(f[4]), int.Parse(f[5])), new Point(int.Parse(f[6]), int.Parse(f[7])));
			}
			else if (f[0] == "Update")
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(f[1]);
				// The drawing is loaded with send set to false so it is not sent back to the peer
				// that sent it.
				LoadDrawing(doc, false);
			}
			else if (f[0] == "End")
			{
				ConnectionBase c = FindConnection(f[1]);
				if (c != null)
				{
					ApplyEnd(c, 0, f[2]);
					ApplyEnd(c, 1, f[3]);
				}
			}
			else if (f[0] == "Delete")
			{
				// The ID may name either a connection or a shape, so both are searched for and
				// removed from whichever page holds them.
				ConnectionBase c = FindConnection(f[1]);
				ShapeBase d = FindShape(f[1]);
				foreach (Page p in pages)
				{
					if (c != null && p.Connections.Contains(c))
						p.RemoveConnection(c);
					if (d != null && p.Shapes.getShapeIndex(d) >= 0)
						p.RemoveShape(d);
				}
			}
			else if (f.Length > 1)
			{
				// Any other operation names a shape in f[1]. An unknown ID is ignored.
				ShapeBase s = FindShape(f[1]);
				if (s != null)
					ApplyToShape(s, f);
			}
		}

		private void ApplyToShape(ShapeBase s, string[] f)
		{
			switch (f[0])
			{
				case "Select":
					s.IsRemoteSelected = bool.Parse(f[2]);
					break;
				case "Move":
					s.MoveTo(new Point(int.Parse(f[2]), int.Parse(f[3])));
					break;
				case "Resize":
					s.Resize(int.Parse(f[2]), int.Parse(f[3]), false);
					// The shape is invalidated so that it repaints at its new size.
					s.Invalidate();
					break;
				case "Attach":
					// The current attachments are cleared first, then each listed ID that is found
					// is dragged in again. IDs that are not found are skipped.
					foreach (ShapeBase a in s.AttachedShapes)
					{
						s.AttachedShapes.Remove(a);
						a.AttachedToShape = null;
					}
					foreach (string id in f[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					{
						ShapeBase a = FindShape(id);
						if (a != null)
							s.DragIn(a, s, a.Rectangle.Location);
					}
					s.ChangeMinSize();
					s.Invalidate();
					break;
				case "Prop":
					CallRemoteSet(s, f[2], f[3]);
					break;
			}
		}

		private void ApplyEnd(ConnectionBase c, int end, string text)
		{
			// Coordinates are used only when there is no shape ID or the ID is not found. For
			// example, "10,20,s1,2" attaches the end to connector 2 of "s1", while "10,20" moves
			// the end to (10,20).
			string[] parts = text.Split(',');
			ShapeBase s = parts.Length > 2 ? FindShape(parts[2]) : null;
			if (s != null)
				c.Attach(end, s.Connectors[int.Parse(parts[3])]);
			else
				c.MoveEnd(end, new Point(int.Parse(parts[0]), int.Parse(parts[1])));
		}

		/// <summary>
		/// Calls a shape's RemoteSet method with the value given as text.
		/// </summary>
		internal static void CallRemoteSet(ShapeBase s, string method, string value)
		{
			// The method must be public and found by name. The type of its first parameter decides
			// how the text is decoded.
			MethodInfo m = s.GetType().GetMethod(method);
			m.Invoke(s, new object[] { DecodeValue(value, m.GetParameters()[0].ParameterType) });
			s.Invalidate();
		}

		/// <summary>
		/// Pages are searched in order and the first match is returned. The result is null when no
		/// page has the ID.
		/// </summary>
		public ShapeBase FindShape(string id)
		{
			foreach (Page p in m_multiPageControl.Pages)
			{
				ShapeBase s = p.FindShape(id);
				if (s != null)
					return s;
			}
			return null;
		}

		public ConnectionBase FindConnection(string id)
		{
			foreach (Page p in m_multiPageControl.Pages)
			{
				ConnectionBase c = p.FindConnection(id);
				if (c != null)
					return c;
			}
			return null;
		}

		private int PageIndex(Page page)
		{
			// The result is -1 when the page is not in the list.
			return m_multiPageControl.Pages.IndexOf(page);
		}

		#endregion

		#region Werte

		/// <summary>
		/// A property value as text: a colour as its ARGB number, a RectImage as "x,y,PNG in
		/// base 64", anything else as its invariant string.
		/// </summary>
		internal static string EncodeValue(object value)
		{
			if (value is Color)
				return ((Color)value).ToArgb().ToString();
			if (value is RectImage)
			{
				RectImage ri = (RectImage)value;
				MemoryStream ms = new MemoryStream();
				ri.m_Image.Save(ms, ImageFormat.Png);
				// Base 64 uses no commas, so the reader's split on ',' gives exactly three parts.
				return ri.m_X + "," + ri.m_Y + "," + Convert.ToBase64String(ms.ToArray());
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		internal static object DecodeValue(string text, Type type)
		{
			if (type == typeof(Color))
				return Color.FromArgb(int.Parse(text));
			if (type == typeof(RectImage))
			{
				string[] parts = text.Split(',');
				RectImage ri = new RectImage();
				ri.m_X = int.Parse(parts[0]);
				ri.m_Y = int.Parse(parts[1]);
				ri.m_Image = new Bitmap(new MemoryStream(Convert.FromBase64String(parts[2])));
				return ri;
			}
			// Convert.ToString writes an enum as its name, and Enum.Parse reads that name back.
			if (type.IsEnum)
				return Enum.Parse(type, text);
			// Other types are converted from invariant text; for example, "True" becomes a bool.
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
