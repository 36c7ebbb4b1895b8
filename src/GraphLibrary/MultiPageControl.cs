using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoRenderer;

namespace GraphLibrary
{
	public class OnPageCreatedEventArgs : EventArgs
	{
		public Page page;
	}

	public delegate void OnPageCreatedEventHandler(object sender, OnPageCreatedEventArgs e);

	/// <summary>
	/// Holds the pages of a drawing, one tab each, and the video renderer.
	/// </summary>
	public class MultiPageControl : UserControl
	{
		#region Klassenvariablen

		private TabControl m_tabs = new TabControl();
		private MVControl m_mvControl = new MVControl();

		public event OnPageCreatedEventHandler OnPageCreatedChanged;

		#endregion

		#region Eigenschaften

		/// <summary>
		/// The page of the selected tab.
		/// </summary>
		public Page ActivePage
		{
			get { return m_tabs.SelectedTab == null ? null : (Page)m_tabs.SelectedTab.Controls[0]; }
		}

		public List<Page> Pages
		{
			get
			{
				List<Page> pages = new List<Page>();
				foreach (TabPage tp in m_tabs.TabPages)
					pages.Add((Page)tp.Controls[0]);
				return pages;
			}
		}

		public MVControl MVControl
		{
			get { return m_mvControl; }
		}

		#endregion

		public MultiPageControl()
		{
			m_tabs.Dock = DockStyle.Fill;
			Controls.Add(m_tabs);
		}

		#region Methoden

		/// <summary>
		/// Adds a page on a new tab and makes it the active one.
		/// </summary>
		public Page CreatePage()
		{
			TabPage tp = new TabPage("Page " + (m_tabs.TabPages.Count + 1));
			Page p = new Page();
			p.Dock = DockStyle.Fill;
			tp.Controls.Add(p);
			m_tabs.TabPages.Add(tp);
			m_tabs.SelectedTab = tp;
			if (OnPageCreatedChanged != null)
			{
				OnPageCreatedEventArgs e = new OnPageCreatedEventArgs();
				e.page = p;
				OnPageCreatedChanged(this, e);
			}
			return p;
		}

		public void ClearPages()
		{
			List<TabPage> old = new List<TabPage>();
			foreach (TabPage tp in m_tabs.TabPages)
				old.Add(tp);
			// The focus leaves the pages first: Mono fails when it moves away from a page removed.
			m_tabs.Focus();
			m_tabs.TabPages.Clear();
			foreach (TabPage tp in old)
				tp.Dispose();
		}

		public void StartVideo()
		{
			m_mvControl.Start();
		}

		public void StopVideo()
		{
			m_mvControl.Stop();
		}

		#endregion
	}
}
