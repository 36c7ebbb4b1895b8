using System;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GraphLibrary;
using GraphUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GraphUI.Tests
{
	/// <summary>
	/// Drives the program as a user would: Form1's own handlers, mouse events on a page, and
	/// Windows Forms events pumped until they arrive.
	/// </summary>
	static class UI
	{
		private static Form1 m_form;

		/// <summary>
		/// The pages and the connection status of the Form1 as it came from its constructor.
		/// </summary>
		public static int StartPages;
		public static string StartStatus;

		/// <summary>
		/// One Form1, built as Main builds it, for the tests that need the whole window. Only one
		/// is built: Mono cannot show two splash windows on two threads at once.
		/// </summary>
		public static Form1 Form
		{
			get
			{
				if (m_form == null)
				{
					UseFormsContext();
					m_form = new Form1();
					StartPages = m_form.multiPageControl.Pages.Count;
					StartStatus = Field<StatusBarPanel>(m_form, "statusBarPanel3").Text;
					// The splash closes itself on its own thread. Under Mono, a file dialog that
					// opens while the splash is still up can keep it, and the process, open.
					WaitFor(() => !Application.OpenForms.OfType<frmSplash>().Any());
				}
				return m_form;
			}
		}

		public static void UseFormsContext()
		{
			if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
				SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
		}

		public static object Call(object target, string method, params object[] args)
		{
			Type t = target.GetType();
			while (t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) == null)
				t = t.BaseType;
			return t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).Invoke(target, args);
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		public static void Click(object form, string handler)
		{
			Call(form, handler, form, EventArgs.Empty);
		}

		public static void ToolBar(Form1 form, string button, string handler)
		{
			Call(form, handler, form, new ToolBarButtonClickEventArgs(Field<ToolBarButton>(form, button)));
		}

		public static void Mouse(Page page, string what, int x, int y, int clicks = 1)
		{
			Call(page, "OnMouse" + what, new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0));
		}

		public static void Drag(Page page, int x1, int y1, int x2, int y2)
		{
			Mouse(page, "Down", x1, y1);
			Mouse(page, "Move", (x1 + x2) / 2, (y1 + y2) / 2);
			Mouse(page, "Move", x2, y2);
			Mouse(page, "Up", x2, y2);
		}

		/// <summary>
		/// Clicks Cancel on the next file dialog that opens.
		/// </summary>
		public static void CancelNextDialog()
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.Modal)
					{
						timer.Dispose();
						f.CancelButton.PerformClick();
						return;
					}
				}
			};
			timer.Start();
		}

		public static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(condition(), "timed out");
		}
	}
}
