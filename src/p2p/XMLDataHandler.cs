/*
 * Turns the drawing held by a GLRemoteControl into an XmlDocument, and rebuilds it from one. Write
 * lists each page's shapes, with their size, kept properties and attachment, followed by its
 * connections, with their two ends. Read clears every page, then recreates the pages in document
 * order, creating shapes through the remote control so they keep their saved IDs. Attachments and
 * connection ends are restored only after all of a page's shapes exist. LoadAll hands the result
 * to the remote control, which also sends it to the peer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Xml;
using GraphLibrary;

namespace p2p
{
	/// <summary>
	/// Writes the whole drawing (every page, shape and connection) as XML, and reads it back in
	/// place of the pages there are.
	/// </summary>
	public class XMLDataHandler
	{
		// The shape properties kept; each is set back through its RemoteSet method.
		private static readonly string[] m_properties = { "Title", "Text", "Type", "Image" };

		private GLRemoteControl m_remoteControl;

		public XMLDataHandler(GLRemoteControl remoteControl)
		{
			m_remoteControl = remoteControl;
		}

		public void SaveAll(string path)
		{
			Write().Save(path);
		}

		/// <summary>
		/// LoadDrawing is called with send set to true, so a loaded file replaces the peer's
		/// drawing as well.
		/// </summary>
		public void LoadAll(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			m_remoteControl.LoadDrawing(doc, true);
		}

		internal XmlDocument Write()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement drawing = doc.CreateElement("Drawing");
			// The structure is Drawing, then Page, then Shape and Connection. Page order is what
			// gives pages their indices on reading.
			doc.AppendChild(drawing);
			foreach (Page page in m_remoteControl.MultiPageControl.Pages)
			{
				XmlElement pe = doc.CreateElement("Page");
				drawing.AppendChild(pe);
				foreach (ShapeBase s in page.Shapes)
				{
					XmlElement se = doc.CreateElement("Shape");
					// The full type name is stored so that CreateShape can find the type again in
					// the shape assembly.
					se.SetAttribute("type", s.GetType().FullName);
					se.SetAttribute("id", s.ID);
					se.SetAttribute("x", s.Rectangle.X.ToString());
					se.SetAttribute("y", s.Rectangle.Y.ToString());
					se.SetAttribute("width", s.Width.ToString());
					se.SetAttribute("height", s.Height.ToString());
					foreach (string name in m_properties)
					{
						PropertyInfo pi = s.GetType().GetProperty(name);
						object value = pi == null ? null : pi.GetValue(s, null);
						// An Image property is wrapped in a RectImage whose m_X and m_Y keep their
						// defaults, so it is written in EncodeValue's "x,y,base 64" form.
						if (value is Image)
						{
							RectImage ri = new RectImage();
							ri.m_Image = (Image)value;
							value = ri;
						}
						if (value != null)
							se.SetAttribute(name, GLRemoteControl.EncodeValue(value));
					}
					if (s.AttachedToShape != null)
					{
						se.SetAttribute("owner", s.AttachedToShape.ID);
						// The position within the owner's attached list is saved so that Read can
						// restore the same order.
						se.SetAttribute("index", s.AttachedToShape.AttachedShapes.getShapeIndex(s).ToString());
					}
					pe.AppendChild(se);
				}
				foreach (ConnectionBase c in page.Connections)
				{
					XmlElement ce = doc.CreateElement("Connection");
					ce.SetAttribute("type", c.GetType().FullName);
					ce.SetAttribute("id", c.ID);
					// Ends 0 and 1 become attributes x0, y0, x1 and y1, plus shapeN and connectorN
					// when the end is attached.
					for (int end = 0; end < 2; end++)
					{
						Point p = end == 0 ? c.From : c.To;
						ce.SetAttribute("x" + end, p.X.ToString());
						ce.SetAttribute("y" + end, p.Y.ToString());
						Connector connector = c.GetConnector(end);
						if (connector != null)
						{
							ce.SetAttribute("shape" + end, connector.Owner.ID);
							ce.SetAttribute("connector" + end, connector.Owner.Connectors.IndexOf(connector).ToString());
						}
					}
					pe.AppendChild(ce);
				}
			}
			return doc;
		}

		internal void Read(XmlDocument doc)
		{
			MultiPageControl mpc = m_remoteControl.MultiPageControl;
			// All existing pages are removed first, so a read replaces the drawing rather than
			// merging with it.
			mpc.ClearPages();
			foreach (XmlElement pe in doc.DocumentElement.SelectNodes("Page"))
			{
				Page page = mpc.CreatePage();
				// The key is index × 100000 + count of entries so far. It sorts by saved index and
				// keeps document order on ties; for example, index 2 found as the third entry
				// gives 200002. Adding the count keeps keys distinct, because SortedList.Add
				// throws on a duplicate key.
				SortedList<int, XmlElement> attached = new SortedList<int, XmlElement>();
				foreach (XmlElement se in pe.SelectNodes("Shape"))
				{
					ShapeBase s = m_remoteControl.CreateShape(page, se.GetAttribute("type"), se.GetAttribute("id"), new Point(Int(se, "x"), Int(se, "y")));
					s.Resize(Int(se, "width"), Int(se, "height"), false);
					foreach (string name in m_properties)
					{
						// Each kept property is set through the shape's "RemoteSet" method of the
						// same name.
						if (se.HasAttribute(name))
							GLRemoteControl.CallRemoteSet(s, "RemoteSet" + name, se.GetAttribute(name));
					}
					if (se.HasAttribute("owner"))
						attached.Add(Int(se, "index") * 100000 + attached.Count, se);
				}
				// Attached shapes go back to their owners in their order.
				foreach (XmlElement se in attached.Values)
				{
					// This second pass runs only after every shape on the page exists, so an owner
					// that appears later in the document is still found.
					ShapeBase owner = page.FindShape(se.GetAttribute("owner"));
					ShapeBase s = page.FindShape(se.GetAttribute("id"));
					owner.DragIn(s, owner, s.Rectangle.Location);
				}
				// Connections are read after the shapes, so their attached ends can find shapes on
				// the same page by ID.
				foreach (XmlElement ce in pe.SelectNodes("Connection"))
				{
					ConnectionBase c = m_remoteControl.CreateConnection(page, ce.GetAttribute("type"), ce.GetAttribute("id"), new Point(Int(ce, "x0"), Int(ce, "y0")), new Point(Int(ce, "x1"), Int(ce, "y1")));
					for (int end = 0; end < 2; end++)
					{
						if (ce.HasAttribute("shape" + end))
							c.Attach(end, page.FindShape(ce.GetAttribute("shape" + end)).Connectors[Int(ce, "connector" + end)]);
					}
				}
			}
		}

		private static int Int(XmlElement e, string name)
		{
			// A missing attribute reads as an empty string, which int.Parse rejects with a
			// FormatException.
			return int.Parse(e.GetAttribute(name));
		}
	}
}
