// Stand-in for the outside "ToolBarManager" component (namespace ToolBarManagerProj), which no
// package registry serves. The original made toolbars floatable; this one only docks each toolbar
// it is given along the top of the dock station, one row each, in the order they were added.
using System.Collections.Generic;
using System.Windows.Forms;

namespace ToolBarManagerProj
{
	public class ToolBarManager
	{
		private ScrollableControl m_dockStation;
		private Form m_owner;
		private List<Control> m_toolBars = new List<Control>();

		public ToolBarManager(ScrollableControl dockStation, Form owner)
		{
			m_dockStation = dockStation;
			m_owner = owner;
		}

		public void AddControl(ToolBar toolBar)
		{
			toolBar.Dock = DockStyle.Top;
			m_dockStation.Controls.Add(toolBar);
			// Docking runs from the end of the collection, so a later toolbar goes in front of the
			// earlier ones to be laid out below them.
			if (m_toolBars.Count > 0)
			{
				m_dockStation.Controls.SetChildIndex(toolBar, m_dockStation.Controls.GetChildIndex(m_toolBars[m_toolBars.Count - 1]));
			}
			m_toolBars.Add(toolBar);
		}
	}
}
